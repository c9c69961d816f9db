using System.Collections.Generic;

/// <summary>
/// Count of items per type: a level's goal, or what has been burned so far.
/// </summary>
public class Match3Score {

	Dictionary<Match3Item.Type, int> score;

	public Match3Score() {

		score = new Dictionary<Match3Item.Type, int>();
	}

	public Match3Score( Dictionary<Match3Item.Type, int> score ) {

		this.score = score;
	}

	/// <summary>
	/// Counts the result's burned items (not the persons it creates).
	/// </summary>
	public void Add( Match3Result result ) {

		if( result != null && result.items != null ) {

			foreach( Match3Item item in result.items ) {

				if( item != null ) Add( item.type );
			}
		}
	}

	public void Add( Match3Item.Type type ) {

		if( type == Match3Item.Type.NONE ) return;

		score[type] = GetScore( type ) + 1;
	}

	public void Add( Match3Score other ) {

		if( other != null ) {

			foreach( KeyValuePair<Match3Item.Type, int> kv in other.score ) {

				score[kv.Key] = GetScore( kv.Key ) + kv.Value;
			}
		}
	}

	public int GetScore( Match3Item.Type type ) {

		int n;

		return score.TryGetValue( type, out n ) ? n : 0;
	}

	public Dictionary<Match3Item.Type, int> GetScore() {

		return score;
	}

	/// <summary>
	/// One point an item.
	/// </summary>
	public int GetTotalScore() {

		return GetItemsCount();
	}

	public int GetItemsCount() {

		int n = 0;

		foreach( int v in score.Values ) n += v;

		return n;
	}

	public List<Match3Item.Type> GetItemsTypes() {

		return new List<Match3Item.Type>( score.Keys );
	}
}

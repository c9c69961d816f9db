using System.Collections.Generic;

/// <summary>
/// Picks indices 0..count-1 at random without repeats until every index has come out once, then
/// starts over, so successive picks spread over the range.
/// </summary>
public class Randomizer {

	int count;
	List<int> left = new List<int>();

	public Randomizer( int count ) {

		this.count = count;
	}

	public int GetRandom() {

		if( left.Count < 1 ) {

			for( int i = 0; i < count; i++ ) left.Add( i );
		}

		int n = UnityEngine.Random.Range( 0, left.Count );
		int res = left[n];

		left.RemoveAt( n );

		return res;
	}
}

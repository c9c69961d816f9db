using System.Collections.Generic;

/// <summary>
/// CATERPILLAR: scared off like a frog, and each move it crawls onto a neighbouring piece of
/// harvest and eats it.
/// </summary>
public class Match3Item_Caterpillar : Match3Item_Frog {

	public override bool HasAutoStep() {

		return true;
	}

	/// <summary>
	/// Returns the cell it moved to, or null when no harvest is beside it.
	/// </summary>
	public override List<Match3Cell> DoAutoStep() {

		Index index = cell.GetIndex();
		List<Match3Cell> food = new List<Match3Cell>();

		foreach( Index n in new Index[] { new Index( index.i - 1, index.j ), new Index( index.i + 1, index.j ), new Index( index.i, index.j - 1 ), new Index( index.i, index.j + 1 ) } ) {

			Match3Cell c = cell.matrix.GetCell( n );

			if( c != null && c.GetItemType() >= Type.SQUASH && c.GetItemType() <= Type.LEAF ) food.Add( c );
		}

		if( food.Count < 1 ) return null;

		Match3Cell to = food[ UnityEngine.Random.Range( 0, food.Count ) ];
		Match3Item eaten = to.EjectItem();

		if( eaten.item != null ) UnityEngine.Object.Destroy( eaten.item );

		cell.EjectItem();
		to.LinkItem( this );

		return new List<Match3Cell>() { to };
	}
}

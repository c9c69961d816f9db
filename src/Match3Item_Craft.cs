/// <summary>
/// CRAFT: a lost thing to carry out; no line or burn takes it, and it counts once it reaches the
/// bottom of the board (no cell under it).
/// </summary>
public class Match3Item_Craft : Match3Item {

	public override bool IsCombinable() {

		return false;
	}

	public override bool IsBurnable() {

		return false;
	}

	public override Match3Result TicStep() {

		Index index = cell.GetIndex();

		if( cell.matrix.GetCell( index.i, index.j + 1 ) != null ) return null;

		Match3Result res = new Match3Result();

		res.AddItem( cell.EjectItem() );

		return res;
	}
}

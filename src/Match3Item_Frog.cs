/// <summary>
/// FROG: never part of a line; a burn beside it scares it off the board, and it counts.
/// </summary>
public class Match3Item_Frog : Match3Item {

	public override bool IsCombinable() {

		return false;
	}

	public override Match3Result OnNearBurn() {

		Match3Result res = new Match3Result();

		res.AddItem( cell.EjectItem() );

		return res;
	}
}

/// <summary>
/// LOCKED1..3: held in place; each burn beside it opens one level, and the last one frees the cell.
/// </summary>
public class Match3Item_Locked : Match3Item {

	public override bool IsMovable() {

		return false;
	}

	public override bool IsCombinable() {

		return false;
	}

	public override Match3Result OnNearBurn() {

		if( type != Type.LOCKED1 ) {

			type--;

			return null;
		}

		Match3Result res = new Match3Result();

		res.AddItem( cell.EjectItem() );

		return res;
	}
}

/// <summary>
/// DRY: a dried plant that goes with a burn beside it.
/// </summary>
public class Match3Item_Dry : Match3Item {

	public override Match3Result OnNearBurn() {

		return OnBurn();
	}
}

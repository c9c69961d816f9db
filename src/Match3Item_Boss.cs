/// <summary>
/// BOSS_*: a frog that holds its place (never moves nor burns) and leaves after three burns beside it.
/// </summary>
public class Match3Item_Boss : Match3Item_Frog {

	int life = 3;

	public override bool IsMovable() {

		return false;
	}

	public override Match3Result OnNearBurn() {

		life--;

		return life > 0 ? null : base.OnNearBurn();
	}
}

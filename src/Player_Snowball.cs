/// <summary>
/// The player rolled into a snowball: hitting a hazard breaks the snowball (raising
/// BreakOnCollision) instead of slowing down.
/// </summary>
public class Player_Snowball : Player
{
	public static System.Action<Player_Snowball> BreakOnCollision;

	public override void Hit(Hazard hazard)
	{
		if (BreakOnCollision != null)
			BreakOnCollision(this);

		base.Hit(hazard);
	}
}

/// <summary>
/// The player's body once the avalanche has caught them: it slows to a stop and cannot die again.
/// </summary>
public class Player_Dead : Player
{
	public override bool CanDieByAvalanche()
	{
		return false;
	}

	protected override void Awake()
	{
		base.Awake();
		Actor.basePhysics.maxSpeed = 0.0f;
	}
}

/// <summary>
/// A booster usable only before the run has covered any distance; its copy ignites the player at
/// SuperBlue on waking and lives while that flame level lasts, with progress taken from the flame
/// ratio.
/// </summary>
public class Item_SuperBlueBoost : Item_Booster
{
	public override bool CanUse
	{
		get
		{
			return base.CanUse && !(Mission.Instance.CurrentDistance > 0);
		}
	}

	public override float CurrentProgress
	{
		get
		{
			if (Player.Instance && Player.Instance.IgnitionLevel == FlamePowerup.Level.SuperBlue)
			{
				return Player.Instance.FlamePowerup.FlameRatio;
			}
			return 0f;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		Player.Instance.Ignite(FlamePowerup.Level.SuperBlue);
	}
}

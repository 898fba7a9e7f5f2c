/// <summary>
/// Coins: count is added to the run's pending coins when collected.
/// </summary>
public class Collectable_Coin : Collectable
{
	public static System.Action<Collectable_Coin> Collected;

	public int count = 1;

	/// <summary>
	/// Number of coins this pickup is worth, shown as "+N" when above one.
	/// </summary>
	public int coinCount
	{
		get { return count; }
	}

	protected override void OnCollected(Player player)
	{
		if (Collected != null)
			Collected(this);
	}
}

/// <summary>
/// Tokens: count is added to the run's pending tokens when collected.
/// </summary>
public class Collectable_Token : Collectable
{
	public static System.Action<Collectable_Token> Collected;

	public int count = 1;

	protected override void OnCollected(Player player)
	{
		if (Collected != null)
			Collected(this);
	}
}

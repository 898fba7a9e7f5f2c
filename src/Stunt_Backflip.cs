/// <summary>
/// Reports landed backflips: the count landed in one jump and the category of the player who did
/// them. The points themselves are added by the player through the stunt manager.
/// </summary>
public class Stunt_Backflip : Stunt
{
	public static System.Action<int, string> OnBackflipLanded;

	public static void RaiseBackflipLanded(int consecutiveCount, string mountCategory)
	{
		if (OnBackflipLanded != null)
			OnBackflipLanded(consecutiveCount, mountCategory);
	}

	protected override void OnEnable()
	{
	}

	protected override void OnDisable()
	{
	}
}

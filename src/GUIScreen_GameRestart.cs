/// <summary>
/// Covers the screen between runs; once it has opened it reports ReadyToRestart so the mission can
/// reload behind it.
/// </summary>
public class GUIScreen_GameRestart : GUIScreen
{
	public System.Action ReadyToRestart;

	public override void OnOpened()
	{
		base.OnOpened();

		if (ReadyToRestart != null)
			ReadyToRestart();
	}
}

/// <summary>
/// Covers the screen between runs; once it has opened and the screen change is over it reports
/// ReadyToRestart so the mission can reload behind it (and change screens again).
/// </summary>
public class GUIScreen_GameRestart : GUIScreen
{
	public System.Action ReadyToRestart;

	bool m_isReadyToRestartPending;

	public override void OnOpened()
	{
		base.OnOpened();
		m_isReadyToRestartPending = true;
	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		if (m_isReadyToRestartPending && !GUIScreenManager.IsBlocked)
		{
			m_isReadyToRestartPending = false;

			if (ReadyToRestart != null)
				ReadyToRestart();
		}
	}
}

/// <summary>
/// Fetches the save game stored on the server under a token. A save of the same profile is merged
/// with the changes made on this device; a save of another profile is an id conflict, which waits
/// for ResolveIdConflict to switch to the downloaded save.
/// </summary>
public class OnlineTask_DownloadSaveGame : OnlineTask
{
	private string m_token;
	private byte[] m_downloadedBytes;
	private bool m_hasIdConflict;

	public override OnlineTaskPriority Priority { get { return OnlineTaskPriority.DownloadSaveGame; } }

	public override string Url { get { return "/savegame/load?token=" + m_token; } }

	public bool HasIdConflict { get { return m_hasIdConflict; } }

	protected override void DoHandleRequestSuccess()
	{
		m_downloadedBytes = ResultObj as byte[];
		SaveGame downloaded = new SaveGame();

		// Loading works on the bytes in place, so each load is given its own copy.
		if (m_downloadedBytes == null || !downloaded.Load((byte[])m_downloadedBytes.Clone()))
		{
			Abort(OnlineClient.Result.UnexpectedResponse);
			return;
		}

		SaveGame current = SaveGameManager.CurrentSaveGame;
		if (!string.IsNullOrEmpty(current.Id) && current.Id != downloaded.Id)
		{
			m_hasIdConflict = true;
			return;
		}

		// The downloaded save takes the place of the current one, and the changes made on this
		// device are merged back into it.
		byte[] localBytes = current.CompressedBytes;
		current.Load((byte[])m_downloadedBytes.Clone());
		if (localBytes != null)
		{
			SaveGame local = new SaveGame();
			local.Load((byte[])localBytes.Clone());
			current.ApplyLocalChanges(local);
		}
		SaveGameManager.Save();

		Finish();
	}

	/// <summary>
	/// Switches to the downloaded save, leaving the other profile's save behind.
	/// </summary>
	public void ResolveIdConflict()
	{
		if (!m_hasIdConflict)
		{
			return;
		}

		m_hasIdConflict = false;
		SaveGameManager.CurrentSaveGame.Load((byte[])m_downloadedBytes.Clone());
		SaveGameManager.Save();

		Finish();
	}
}

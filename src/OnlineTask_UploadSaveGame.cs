/// <summary>
/// Uploads the current save game's compressed bytes as the raw request body, with the token in the
/// query string. If there are no bytes, the task aborts with Aborted. On success, the
/// x-game-save-token response header replaces the token, so Token and Url then carry the new value.
/// Missing headers, or a missing token header, abort with UnexpectedResponse.
/// </summary>
public class OnlineTask_UploadSaveGame : OnlineTask
{
	private string m_token;

	public OnlineTask_UploadSaveGame(string token)
	{
		m_token = token;
	}

	public override OnlineTaskPriority Priority { get { return OnlineTaskPriority.UploadSaveGame; } }

	public override string Url { get { return "/savegame/store?token=" + m_token; } }

	public string Token { get { return m_token; } }

	protected override void DoProcess()
	{
		byte[] saveGameBytes = SaveGameManager.CurrentSaveGame.CompressedBytes;

		if (saveGameBytes == null)
		{
			Abort(OnlineClient.Result.Aborted);
			return;
		}

		OnlineClient.Instance.Post(Url, saveGameBytes, OnRequestFinished);
	}

	protected override void DoHandleRequestSuccess()
	{
		if (ResponseHeaders == null)
		{
			Abort(OnlineClient.Result.UnexpectedResponse);
			return;
		}

		if (!ResponseHeaders.ContainsKey("x-game-save-token"))
		{
			Abort(OnlineClient.Result.UnexpectedResponse);
			return;
		}

		m_token = ResponseHeaders["x-game-save-token"];

		Finish();
	}
}

/*
 * Links an account by posting its type, id, name and the chosen resolution. If a successful answer
 * carries "conflict_player" while no resolution is chosen, the task stores both players and stays
 * unfinished, so HasConflict turns true. ResolveConflict then aborts the task or restarts the
 * request, which now posts the chosen resolution. If the answer carries "player", the manager
 * switches to that profile and the task finishes. A success without a usable table or player
 * aborts with UnexpectedResponse.
 */
using System.Collections;

/// <summary>
/// Links a signed-in account to the player's profile. When the server already has the account on
/// another profile, the task waits for ResolveConflict: keep the current profile (the account moves
/// to it), switch to the other profile, or abort.
/// </summary>
public class OnlineTask_LinkAccount : OnlineTask
{
	public enum ConflictResolution
	{
		None,
		Abort,
		CurrentPlayer,
		OtherPlayer,
	}

	private OnlineAccount m_account;
	private string m_accountId;
	private string m_accountName;
	private ConflictResolution m_resolution = ConflictResolution.None;
	private OnlinePlayer m_currentConflictPlayer;
	private OnlinePlayer m_otherConflictPlayer;
	private OnlinePlayer m_linkedPlayer;

	public override OnlineTaskPriority Priority { get { return OnlineTaskPriority.LinkAccount; } }

	public override string Url { get { return "/players/link"; } }

	public OnlineAccount Account { get { return m_account; } }

	public bool HasConflict { get { return m_otherConflictPlayer != null && !IsDone; } }

	public OnlinePlayer CurrentConflictPlayer { get { return m_currentConflictPlayer; } }

	public OnlinePlayer OtherConflictPlayer { get { return m_otherConflictPlayer; } }

	public ConflictResolution CurrentConflictResolution { get { return m_resolution; } }

	public void ResolveConflict(ConflictResolution resolution)
	{
		// Only one resolution is taken per task. HasConflict stays true during the restarted
		// request, so this check keeps later calls from changing the choice.
		if (!HasConflict || m_resolution != ConflictResolution.None)
		{
			return;
		}

		m_resolution = resolution;

		if (resolution == ConflictResolution.Abort)
		{
			Abort(OnlineClient.Result.Aborted);
		}
		else
		{
			Restart();
		}
	}

	protected override Hashtable GetPostData()
	{
		var postData = new Hashtable();
		postData["acc_type"] = m_account.accountType;
		postData["acc_id"] = m_accountId;
		postData["acc_name"] = m_accountName;
		// The enum is sent by name: "None" on the first send, then for example "CurrentPlayer"
		// after ResolveConflict.
		postData["resolution"] = m_resolution.ToString();
		return postData;
	}

	protected override void DoHandleRequestSuccess()
	{
		Hashtable result = ResultObj as Hashtable;
		if (result == null)
		{
			Abort(OnlineClient.Result.UnexpectedResponse);
			return;
		}

		Hashtable conflictPlayer = HashtableUtils.GetHashtable(result, "conflict_player");
		// A conflict reported after a resolution was chosen falls through and is read as a normal
		// answer, so the task cannot wait twice.
		if (conflictPlayer != null && m_resolution == ConflictResolution.None)
		{
			m_currentConflictPlayer = OnlineManager.Instance.Player;
			m_otherConflictPlayer = new OnlinePlayer(conflictPlayer);
			return;
		}

		Hashtable player = HashtableUtils.GetHashtable(result, "player");
		if (player == null)
		{
			Abort(OnlineClient.Result.UnexpectedResponse);
			return;
		}

		m_linkedPlayer = new OnlinePlayer(player);
		OnlineManager.Instance.SwitchPlayer(m_linkedPlayer);

		Finish();
	}
}

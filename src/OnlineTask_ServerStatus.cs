/*
 * Fetches the server status string; a reply without "status" gives an empty string.
 */
using System;
using System.Collections;


public class OnlineTask_ServerStatus : OnlineTask
{
	private string m_serverStatus;

	public string ServerStatus { get { return m_serverStatus; } }

	public override OnlineTaskPriority Priority { get { return OnlineTaskPriority.ServerStatus; } }

	public override string Url { get { return "/serverstatus"; } }

	protected override void DoHandleRequestSuccess()
	{
		try
		{
			Hashtable result = (Hashtable)ResultObj;
			m_serverStatus = HashtableUtils.GetString(result, "status", String.Empty);;
			Finish();
		}
		catch (Exception)
		{
			Abort(OnlineClient.Result.UnexpectedResponse);
		}
	}

	/// <summary>
	/// An error finishes the task instead of using base handling, leaving ServerStatus null.
	/// </summary>
	protected override void DoHandleRequestError()
	{
		Finish();
	}
}

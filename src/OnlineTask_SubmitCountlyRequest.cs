/*
 * Sends a GET-style request to a URL supplied by the caller.
 */
using System;


public class OnlineTask_SubmitCountlyRequest : OnlineTask
{
	private string m_url;

	public OnlineTask_SubmitCountlyRequest(string url)
	{
		m_url = url;
	}

	public override OnlineTaskPriority Priority { get { return OnlineTaskPriority.SubmitCountlyRequest; } }

	public override string Url { get { return m_url; } }

	/// <summary>
	/// The error is reported to OnlineManager, and the task is then finished rather than failed.
	/// </summary>
	protected override void DoHandleRequestError()
	{
		OnlineManager.Instance.HandleRequestError(this);

		// don't mark any failures as final result
		Finish();
	}

	public override string ToString()
	{
		return base.ToString() + String.Format(" - {0}", Url);
	}
}

using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One request to the game's server, queued by OnlineManager and run one at a time in priority
/// order. A task without post data is sent as a GET of its Url, otherwise its post data is sent as
/// JSON. The answer lands in LastResult, ResultObj and ResponseHeaders and is handed to
/// DoHandleRequestSuccess or DoHandleRequestError; each task ends with Finish or Abort.
/// </summary>
public abstract class OnlineTask
{
	private OnlineTaskStatus m_status = OnlineTaskStatus.OnlineTaskStatus_Pending;
	private OnlineClient.Result m_lastResult;
	private object m_resultObj;
	private Dictionary<string, string> m_responseHeaders;

	/// <summary>
	/// Fired when the task finishes or aborts.
	/// </summary>
	public Action<OnlineTask> Finished;

	/// <summary>
	/// Fired when the task is sent again from the start.
	/// </summary>
	public Action<OnlineTask> Restarted;

	public abstract OnlineTaskPriority Priority { get; }

	public abstract string Url { get; }

	public OnlineTaskStatus Status { get { return m_status; } }

	public bool IsDone
	{
		get { return m_status == OnlineTaskStatus.OnlineTaskStatus_Finished || m_status == OnlineTaskStatus.OnlineTaskStatus_Aborted; }
	}

	public OnlineClient.Result LastResult { get { return m_lastResult; } }

	public object ResultObj { get { return m_resultObj; } }

	public Dictionary<string, string> ResponseHeaders { get { return m_responseHeaders; } }

	/// <summary>
	/// Called by the manager when the task's turn comes.
	/// </summary>
	public void Start()
	{
		m_status = OnlineTaskStatus.OnlineTaskStatus_Processing;
		DoStart();
	}

	/// <summary>
	/// Sends the request again from the start, keeping the task's place.
	/// </summary>
	public void Restart()
	{
		m_lastResult = null;
		m_resultObj = null;
		m_responseHeaders = null;

		if (Restarted != null)
		{
			Restarted(this);
		}

		Start();
	}

	public void Process()
	{
		m_status = OnlineTaskStatus.OnlineTaskStatus_Processing;
		DoProcess();
	}

	public void Finish()
	{
		if (IsDone)
		{
			return;
		}

		m_status = OnlineTaskStatus.OnlineTaskStatus_Finished;

		if (m_lastResult == null)
		{
			m_lastResult = OnlineClient.Result.OK;
		}

		if (Finished != null)
		{
			Finished(this);
		}
	}

	public void Abort(OnlineClient.Result result)
	{
		if (IsDone)
		{
			return;
		}

		m_status = OnlineTaskStatus.OnlineTaskStatus_Aborted;
		m_lastResult = result;

		if (Finished != null)
		{
			Finished(this);
		}
	}

	/// <summary>
	/// The answer of the request; the client calls it on the main thread.
	/// </summary>
	public void OnRequestFinished(OnlineClient.Result result, object resultObj, Dictionary<string, string> responseHeaders)
	{
		if (IsDone)
		{
			return;
		}

		m_lastResult = result;
		m_resultObj = resultObj;
		m_responseHeaders = responseHeaders;

		if (result == OnlineClient.Result.OK)
		{
			DoHandleRequestSuccess();
		}
		else
		{
			DoHandleRequestError();
		}
	}

	protected virtual void DoStart()
	{
		Process();
	}

	protected virtual void DoProcess()
	{
		Hashtable postData = GetPostData();

		if (postData == null)
		{
			OnlineClient.Instance.Get(Url, OnRequestFinished);
		}
		else
		{
			OnlineClient.Instance.Post(Url, postData, OnRequestFinished);
		}
	}

	protected virtual Hashtable GetPostData()
	{
		return null;
	}

	protected virtual void DoHandleRequestSuccess()
	{
		Finish();
	}

	/// <summary>
	/// Reports the error to the manager and aborts with it; what the task was for stays marked as
	/// unsent in the save game, so it is queued again later.
	/// </summary>
	protected virtual void DoHandleRequestError()
	{
		if (OnlineManager.Instance)
		{
			OnlineManager.Instance.HandleRequestError(this);
		}

		Abort(m_lastResult);
	}

	public override string ToString()
	{
		return GetType().Name + " (" + m_status + ")";
	}
}

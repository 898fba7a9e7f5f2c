using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the commentator's messages one after another through GUIPiece_Commentator. Missions
/// load their comment bags for a run and unload them when it stops.
/// </summary>
public class CommentManager : MonoBehaviour
{
	public static CommentManager Instance { get; private set; }

	readonly Queue<CommentMessage> m_queue = new Queue<CommentMessage>();
	readonly List<CommentMessageBag> m_loadedComments = new List<CommentMessageBag>();
	CommentMessage m_currentMessage;
	float m_messageTime;

	public void ShowMessage(CommentMessage message)
	{
		if (message == null)
		{
			return;
		}
		m_queue.Enqueue(message);
		if (m_currentMessage == null)
		{
			ShowNext();
		}
	}

	/// <summary>
	/// Replaces whatever is showing or queued with these messages, shown in order.
	/// </summary>
	public void ShowMessages(IList<CommentMessage> messages)
	{
		m_queue.Clear();
		m_currentMessage = null;
		if (messages != null)
		{
			foreach (CommentMessage message in messages)
			{
				if (message != null)
				{
					m_queue.Enqueue(message);
				}
			}
		}
		ShowNext();
	}

	public void Hide()
	{
		m_queue.Clear();
		m_currentMessage = null;
		GUIPiece_Commentator commentator = GUIPiece.Get<GUIPiece_Commentator>();
		if (commentator)
		{
			commentator.Hide();
		}
	}

	/// <summary>
	/// Drops what is still queued from before, so the commentary starts in step with a new run.
	/// </summary>
	public void SyncComments()
	{
		Hide();
	}

	public void LoadComments(IList<CommentMessageBag> comments)
	{
		if (comments == null)
		{
			return;
		}
		foreach (CommentMessageBag comment in comments)
		{
			if (comment && !m_loadedComments.Contains(comment))
			{
				m_loadedComments.Add(comment);
			}
		}
	}

	public void UnloadComments(IList<CommentMessageBag> comments)
	{
		if (comments == null)
		{
			return;
		}
		foreach (CommentMessageBag comment in comments)
		{
			m_loadedComments.Remove(comment);
		}
	}

	void ShowNext()
	{
		GUIPiece_Commentator commentator = GUIPiece.Get<GUIPiece_Commentator>();
		if (m_queue.Count == 0)
		{
			m_currentMessage = null;
			if (commentator)
			{
				commentator.Hide();
			}
			return;
		}
		m_currentMessage = m_queue.Dequeue();
		m_messageTime = 0f;
		if (commentator)
		{
			commentator.SetMessage(GUIUtils.GetTermTranslation(m_currentMessage.term));
			commentator.Show(string.Empty);
		}
		if (m_currentMessage.sound && SoundManager.Instance)
		{
			SoundManager.Instance.PlaySound(m_currentMessage.sound, SoundGroup.UI);
		}
	}

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		if (m_currentMessage == null)
		{
			return;
		}
		m_messageTime += Time.unscaledDeltaTime;
		if (m_messageTime >= m_currentMessage.duration)
		{
			ShowNext();
		}
	}
}

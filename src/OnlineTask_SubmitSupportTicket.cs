/*
 * Posts a support ticket's id, category and body. Reply handling is left to OnlineTask, and
 * ToString appends all three fields.
 */
using System.Collections;


public class OnlineTask_SubmitSupportTicket : OnlineTask
{
	private string m_ticketId;
	private string m_category;
	private string m_body;

	public OnlineTask_SubmitSupportTicket(string ticketId, string category, string body)
	{
		m_ticketId = ticketId;
		m_category = category;
		m_body = body;
	}

	public override OnlineTaskPriority Priority { get { return OnlineTaskPriority.SubmitSupportTicket; } }

	public override string Url { get { return "/support/submit"; } }

	protected override Hashtable GetPostData()
	{
		var postData = new Hashtable();
		postData["ticket_id"] = m_ticketId;
		postData["category"] = m_category;
		postData["body"] = m_body;
		return postData;
	}

	public override string ToString()
	{
		return base.ToString() + " - " + m_ticketId + ", " + m_category + ", " + m_body;
	}
}

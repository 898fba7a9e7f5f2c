/*
 * Posts a rating for a mission under the key "category"; on success the rating is marked as
 * submitted in the save game.
 */
using System;
using System.Collections;


public class OnlineTask_SubmitMissionRating : OnlineTask
{
	public OnlineTask_SubmitMissionRating(string missionId, int rating)
	{
		MissionId = missionId;
		Rating = rating;
	}

	public string MissionId { get; private set; }
	public int Rating { get; set; }

	public override OnlineTaskPriority Priority { get { return OnlineTaskPriority.SubmitRating; } }

	public override string Url { get { return "/ratings/submit"; } }

	protected override Hashtable GetPostData()
	{
		var postData = new Hashtable();
		postData["category"] = MissionId;
		postData["rating"] = Rating;
		return postData;
	}

	/// <summary>
	/// The reply is not parsed, so any success response counts as submitted.
	/// </summary>
	protected override void DoHandleRequestSuccess()
	{
		SaveGameManager.SetMissionRatingSubmitted(MissionId, Rating);
		Finish();
	}

	public override string ToString()
	{
		return base.ToString() + String.Format(" - {0}, {1}", MissionId, Rating);
	}
}

/// <summary>
/// Order in which queued online tasks run: a lower value runs first; equal values keep the order
/// they were added in.
/// </summary>
public enum OnlineTaskPriority
{
	ServerStatus,
	NetworkTime,
	UpdateProfile,
	LinkAccount,
	DownloadSaveGame,
	UploadSaveGame,
	UpdateDevice,
	LookupFriends,
	LookupFriendsById,
	SubmitHighScore,
	RankPrediction,
	SubmitRating,
	SubmitSupportTicket,
	SubmitCountlyRequest,
}

/// <summary>
/// Where an online task is in its life: queued, waiting for its request, or done.
/// </summary>
public enum OnlineTaskStatus
{
	OnlineTaskStatus_Pending,
	OnlineTaskStatus_Processing,
	OnlineTaskStatus_Finished,
	OnlineTaskStatus_Aborted,
}

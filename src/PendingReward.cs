/// <summary>
/// A reward waiting to be shown and given, with the transaction that gives it and why.
/// </summary>
public class PendingReward
{
	public Reward reward;

	public string transactionId;

	public string reason;
}

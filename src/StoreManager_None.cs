/// <summary>
/// The store of builds without billing: nothing can be bought or restored.
/// </summary>
public class StoreManager_None : StoreManager
{
	public override bool IsBillingSupported
	{
		get { return false; }
	}

	public override bool IsRestoreTransactionsSupported
	{
		get { return false; }
	}

	public override void RestorePayment()
	{
	}
}

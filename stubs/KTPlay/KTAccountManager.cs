// Stand-in for KTPlay's KTAccountManager: there is no community service here, so no one is ever logged in.
public static class KTAccountManager
{
	public static bool isLoggedIn()
	{
		return false;
	}

	/// <summary>
	/// The logged-in account; none.
	/// </summary>
	public static KTUser CurrentAccount()
	{
		return null;
	}
}

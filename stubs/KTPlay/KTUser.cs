// Stand-in for KTPlay's KTUser: a community account.
public class KTUser
{
	public string userId;
}

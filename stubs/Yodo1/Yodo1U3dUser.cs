// Stand-in for the publisher SDK's Yodo1U3dUser: the player the game reports to the SDK.
public class Yodo1U3dUser
{
	public string PlayerId;
}

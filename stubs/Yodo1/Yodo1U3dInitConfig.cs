// Stand-in for the publisher SDK's Yodo1U3dInitConfig: the settings the SDK is started with.
public class Yodo1U3dInitConfig
{
	public string AppKey;
	public string RegionCode;
	public Yodo1U3dConstants.GameType GameType;
}

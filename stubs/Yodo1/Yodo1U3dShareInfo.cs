// Stand-in for the publisher SDK's Yodo1U3dShareInfo: what a social share posts.
public class Yodo1U3dShareInfo
{
	public Yodo1U3dConstants.Yodo1SNSType SNSType;
	public string Title;
	public string Desc;
	public string Image;
	public string QrLogo;
	public string QrText;
	public string Url;
	public string GameLogo;
	public float GameLogoX;
	public float QrTextX;
	public float QrImageX;
}

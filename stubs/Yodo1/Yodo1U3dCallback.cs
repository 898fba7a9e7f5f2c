// Stand-in for the publisher SDK's Yodo1U3dCallback: the callback shape of its dialogs (a JSON result string).
public class Yodo1U3dCallback
{
	public delegate void onResult(string result);
}

/// <summary>
/// Names a button's sound kind; Normal and Back are the two.
/// </summary>
public enum ButtonSoundType
{
	Normal,
	Back
}

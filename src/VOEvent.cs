/// <summary>
/// The moments a character's voice reacts to.
/// </summary>
public enum VOEvent
{
	Select
}

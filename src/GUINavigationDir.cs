/// <summary>
/// Four directions GUI focus navigation moves in, passed to custom button navigation.
/// </summary>
public enum GUINavigationDir
{
	Up,
	Down,
	Left,
	Right
}

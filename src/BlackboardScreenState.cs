/// <summary>
/// The screen a multiplayer match wants its players on.
/// </summary>
public enum BlackboardScreenState
{
	None,
	Game
}

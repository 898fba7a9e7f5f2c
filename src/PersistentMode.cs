/// <summary>
/// Whether a challenge's progress is kept in the save game.
/// </summary>
public enum PersistentMode
{
	Save,
	DoNotSave
}

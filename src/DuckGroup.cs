/// <summary>
/// Two sound groups, Music and World, with values 0 and 1.
/// </summary>
public enum DuckGroup
{
	Music,
	World
}

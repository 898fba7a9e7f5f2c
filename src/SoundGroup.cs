/// <summary>
/// Selects SoundManager's one-shot source; only World follows ducking volume.
/// </summary>
public enum SoundGroup
{
	UI,
	World
}

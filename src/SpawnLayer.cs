/// <summary>
/// Independent spawn queues: game objects along the route, and non-player characters.
/// </summary>
public enum SpawnLayer
{
	Game,
	NPCs
}

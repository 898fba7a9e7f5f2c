/// <summary>
/// Which foot of an animated character touched the ground.
/// </summary>
public enum FootstepType
{
	Front,
	Back
}

/// <summary>
/// Where a target score shown during a run comes from.
/// </summary>
public enum TargetScoreSource
{
	Friend,
	Medal
}

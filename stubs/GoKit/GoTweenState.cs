// Stand-in for GoKit's GoTweenState: the life stages of a tween.
public enum GoTweenState
{
	Running,
	Paused,
	Complete,
	Destroyed,
}

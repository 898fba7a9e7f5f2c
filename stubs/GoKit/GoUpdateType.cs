// Stand-in for GoKit's GoUpdateType: which frame step (and which clock) advances a tween.
public enum GoUpdateType
{
	Update,
	LateUpdate,
	FixedUpdate,
	TimeScaleIndependentUpdate,
}

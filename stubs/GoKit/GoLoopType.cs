// Stand-in for GoKit's GoLoopType: how a tween with several iterations repeats.
public enum GoLoopType
{
	RestartFromBeginning,
	PingPong,
}

/// <summary>
/// Four swipe directions a GUI gesture can take: left, right, up or down.
/// </summary>
public enum GUIGestureType
{
	SwipeLeft,
	SwipeRight,
	SwipeUp,
	SwipeDown
}

using UnityEngine;

/// <summary>
/// Something the controller can move through: it answers a direction and says whether it used it.
/// </summary>
public interface IGUINavigatable
{
	Transform GetTransform();
	bool Navigate(GUINavigationDir navigationDir, bool isRepeat);
}

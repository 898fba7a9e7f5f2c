using UnityEngine;

/// <summary>
/// Base for the entries of a GUIElementList. SizeOffset is the room the entry takes in a list
/// laid out with Custom alignment.
/// </summary>
public class GUIElement_Base : MonoBehaviour
{
	public virtual Vector2 SizeOffset
	{
		get { return Vector2.zero; }
	}
}

using System;
using UnityEngine;

/// <summary>
/// Passes the presses and drags the UI camera sends to this object on to its listeners.
/// </summary>
public class GUIDragProxy : MonoBehaviour
{
	public Action<bool> Pressed;
	public Action<Vector2> Dragged;

	void OnPress(bool isPressed)
	{
		if (Pressed != null)
		{
			Pressed(isPressed);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (Dragged != null)
		{
			Dragged(delta);
		}
	}
}

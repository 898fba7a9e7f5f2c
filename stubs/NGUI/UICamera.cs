// Stand-in for NGUI's UICamera: the UI's input state (control scheme, selection, fall-through) and the delivery of a touch to an object.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ControlScheme
	{
		Mouse,
		Touch,
		Controller,
	}

	/// <summary>
	/// One touch: where it went down and what it is over now.
	/// </summary>
	public class MouseOrTouch
	{
		public GameObject pressed;
		public GameObject current;
		public int clickCount;
	}

	static List<UICamera> s_list = new List<UICamera>();
	static GameObject s_selectedObject;

	public static ControlScheme currentScheme = ControlScheme.Touch;
	public static GameObject fallThrough;
	public static GameObject hoveredObject;
	public static MouseOrTouch currentTouch;

	public bool useController = true;

	void Awake()
	{
		s_list.Add(this);
	}

	void OnDestroy()
	{
		s_list.Remove(this);
	}

	/// <summary>
	/// The camera of the first UI camera in the scene, else the main camera.
	/// </summary>
	public static Camera mainCamera
	{
		get
		{
			s_list.RemoveAll(c => c == null);
			foreach (UICamera uiCamera in s_list)
			{
				Camera cam = uiCamera.GetComponent<Camera>();
				if (cam != null) return cam;
			}
			return Camera.main;
		}
	}

	/// <summary>
	/// Changing the selection tells the old object OnSelect(false) and the new one OnSelect(true).
	/// </summary>
	public static GameObject selectedObject
	{
		get
		{
			if (s_selectedObject == null) s_selectedObject = null;
			return s_selectedObject;
		}
		set
		{
			if (s_selectedObject == value) return;
			GameObject previous = s_selectedObject;
			s_selectedObject = value;
			if (previous != null)
			{
				Notify(previous, "OnSelect", false);
			}
			if (value != null)
			{
				Notify(value, "OnSelect", true);
			}
		}
	}

	/// <summary>
	/// Sends funcName (with obj, or no argument when obj is null) to every component of go when go
	/// is active; nothing requires a receiver.
	/// </summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (!NGUITools.GetActive(go)) return;
		if (obj == null)
		{
			go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// A tap on target as the UI delivers it: the touch goes down on it (OnPress(true), which
	/// selects it), comes up (OnPress(false)) and clicks (OnClick). An inactive target gets
	/// nothing; a missing one sends the touch to the fall-through object.
	/// </summary>
	public static void Click(GameObject target)
	{
		if (target == null) target = fallThrough;
		if (!NGUITools.GetActive(target)) return;

		currentTouch = new MouseOrTouch();
		currentTouch.pressed = target;
		currentTouch.current = target;
		currentTouch.clickCount = 1;
		hoveredObject = target;

		Notify(target, "OnPress", true);
		selectedObject = target;
		Notify(target, "OnPress", false);
		Notify(target, "OnClick", null);

		currentTouch = null;
	}
}

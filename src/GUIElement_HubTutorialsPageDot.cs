using UnityEngine;

/// <summary>
/// Page indicator dot. The write-only IsSelected toggles only selectedObject.
/// </summary>
public class GUIElement_HubTutorialsPageDot : GUIElement_Base
{
	public GameObject selectedObject;
	public GameObject unselectedObject;
	public GUIButton button;

	#region Properties

	public bool IsSelected
	{
		set
		{
			selectedObject.SetActive(value);
		}
	}

	#endregion
}

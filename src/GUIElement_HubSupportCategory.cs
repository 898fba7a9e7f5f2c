/*
 * Holds the name label and button of one support category entry.
 */
using UnityEngine;

public class GUIElement_HubSupportCategory : GUIElement_Base
{
	public UILabel nameLabel;
	public GUIButton button;
}

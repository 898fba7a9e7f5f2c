/*
 * Tracks the enabled equipment in a static Instance, which is set when the equipment is enabled
 * and cleared to null when it is disabled.
 */
using UnityEngine;

public class Item_Equipment : Item
{
	public static Item_Equipment Instance;

	[Tooltip("The resource found in Resources/Common/Players/ that gives the default player when not mounted")]
	public string playerReferenceName;

	public string modelBooleanName = "ski";

	protected override void OnEnable()
	{
		base.OnEnable();
		Instance = this;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		Instance = null;
	}
}

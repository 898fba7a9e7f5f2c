using UnityEngine;

/// <summary>
/// A model asset: its mesh is linked in when the bundle holding it loads, and unlinked when the
/// bundle unloads.
/// </summary>
public class Model : ScriptableObject
{
	public ModelMesh mesh;
}

using System;
using UnityEngine;

/// <summary>
/// The mesh prefab of a model, with the character's voice when it has one. A ModelRenderer makes
/// a copy of it and passes model events on to that copy.
/// </summary>
public class ModelMesh : MonoBehaviour
{
	[Serializable]
	public class ModelEvent
	{
	}

	public VOSource VO;
}

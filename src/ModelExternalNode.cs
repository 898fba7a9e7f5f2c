using UnityEngine;

/// <summary>
/// An object kept outside a model (such as a board) that attaches itself to the model's node of
/// the same name when the model takes it up.
/// </summary>
public class ModelExternalNode : MonoBehaviour
{
	public string nodeName;

	public void AttachToModel(string modelBooleanName)
	{
		ModelRenderer modelRenderer = GetComponentInParent<ModelRenderer>();
		if (modelRenderer == null)
		{
			return;
		}
		Transform node = modelRenderer.FindNode(nodeName, false);
		if (node == null || node == transform)
		{
			return;
		}
		transform.parent = node;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
	}
}

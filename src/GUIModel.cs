/*
 * Drives a displayed model by passing each call to every ModelRenderer under it (effects,
 * animation, look-at, parameters, events). Renderer and external-node arrays are found once,
 * inactive children included, and cached. ResetRenderers drops only the renderer cache. When
 * UseCameraDepthOffset is set, LateUpdate moves the model cameraDepthOffset units toward the UI
 * camera from its parent's depth and keeps the resulting x/y shift.
 */
using UnityEngine;

public class GUIModel : MonoBehaviour
{	
	public GameObject[] effects;
	
	public Bounds localBounds;
	
	public Vector3 pivotOffset;
	
	private ModelRenderer[] m_modelRenderers;

	public ModelRenderer[] ModelRenderers
	{
		get
		{
			if (m_modelRenderers == null)
			{
				m_modelRenderers = GetComponentsInChildren<ModelRenderer>(true);
			}
			return m_modelRenderers;
		}
	}

	private ModelExternalNode[] m_nodes;

	public ModelExternalNode[] nodes
	{
		get
		{
			if (m_nodes == null)
			{
				m_nodes = GetComponentsInChildren<ModelExternalNode>(true);
			}
			return m_nodes;
		}
	}
	
	public bool UseCameraDepthOffset { get; set; }

	public float cameraDepthOffset = 100;

	public void ResetRenderers()
	{
		m_modelRenderers = null;
	}
	
	public void SetEffectsEnabled(bool value)
	{
		foreach (GameObject effect in effects)
		{
			effect.SetActive(value);
		}
		
		// These lookups are not cached and skip inactive children.
		foreach (Hover hover in GetComponentsInChildren<Hover>())
		{
			hover.enabled = value;
		}
		
		foreach (UVScroller scroller in GetComponentsInChildren<UVScroller>())
		{	
			scroller.enabled = value;
		}
		
		foreach (ModelRenderer modelRenderer in ModelRenderers)
		{
			modelRenderer.SetDecorationsEnabled(value, ModelDecorationCategoryMask.Effects);
		}
	}
	
	public void SetBasicAnimationEnabled(bool value)
	{
		foreach (ModelRenderer modelRenderer in ModelRenderers)
		{
			if (!value)
			{
				modelRenderer.StopAnimating();
			}
			else
			{
				modelRenderer.ResumeAnimating();
			}
		}
	}
	
	public void SetLookAtEnabled(bool value)
	{
		foreach (ModelRenderer modelRenderer in ModelRenderers)
		{
			modelRenderer.SetLookAtEnabled(value);
		}
	}

	public void SetBool(string parameter, bool value)
	{
		foreach (ModelRenderer modelRenderer in ModelRenderers)
		{
			modelRenderer.SetBool(parameter, value);
		}
	}
	
	public void SetInteger(string parameter, int value)
	{
		foreach (ModelRenderer modelRenderer in ModelRenderers)
		{
			modelRenderer.SetInteger(parameter, value);
		}
	}

	public void SendEvents(params ModelMesh.ModelEvent[] modelEvents)
	{
		foreach (ModelRenderer modelRenderer in ModelRenderers)
		{
			modelRenderer.SendEvents(modelEvents);
		}
	}

	public void SendVOEvent2D(VOEvent voEvent, bool ignoreChance = true)
	{
		foreach(ModelRenderer modelRenderer in ModelRenderers)
		{
			modelRenderer.SendVOEvent2D(voEvent, true);
		}
	}
	
	public Bounds CalculateBounds()
	{
		// Starts as a zero-size box at the model's position, so the result always contains that
		// point; only active renderers are added.
		Bounds bounds = new Bounds(transform.position, Vector3.zero);
		foreach (ModelRenderer modelRenderer in GetComponentsInChildren<ModelRenderer>())
		{
			bounds.Encapsulate(modelRenderer.Bounds);
		}
		return bounds;
	}
	
	public GUIModel Instantiate(UIWidget modelNode, bool isInFront = true, bool pooled = true)
	{
		GUIModel model = GUIUtils.Instantiate(this, modelNode, true, false);
		model.transform.localScale = Vector3.one;

		// Applies the depth adjustment at once, so the first frame is not drawn at the parent's
		// position.
		model.AdjustPositionForCamera();
		
		return model;
	}
	
	void LateUpdate()
	{
		AdjustPositionForCamera();
	}
	
	private void AdjustPositionForCamera()
	{
		if(UseCameraDepthOffset)
		{
			Vector3 position = UICamera.mainCamera.WorldToViewportPoint(transform.parent.position);
			// Viewport z is distance from the camera, so subtracting moves toward it. Only the x/y
			// change of the converted point is kept, because z is zeroed before it becomes the
			// offset from the parent.
			position.z -= cameraDepthOffset;
			
			Vector3 newPosition = UICamera.mainCamera.ViewportToWorldPoint(position);
			newPosition.z = 0;
			
			transform.localPosition = newPosition - transform.parent.position;
		}
	}

	public void AttachToModel(string modelBooleanName)
	{
		if(string.IsNullOrEmpty(modelBooleanName))
		{
			return;
		}

		foreach(ModelExternalNode currentNode in nodes)
		{
			// Acts only for the name "football", and then only on nodes named "board".
			if(currentNode.nodeName.Equals("board") && (modelBooleanName.Equals("football")))
			{
				currentNode.AttachToModel(modelBooleanName);
			}
		}
	}
}

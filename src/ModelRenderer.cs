using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a model: it keeps a copy of the model's mesh under this object (rebuilt when the mesh
/// is linked or changed), holds the animation parameters and hands them to the copy's animator,
/// turns decorations on and off by category and can point a look-at node at the main camera.
/// </summary>
public class ModelRenderer : MonoBehaviour
{
	[Serializable]
	public class Decoration
	{
		public GameObject decorationObject;
		public ModelDecorationCategoryMask category = ModelDecorationCategoryMask.Effects;
	}

	public Model model;
	public Transform lookAtNode;
	public List<Decoration> decorations = new List<Decoration>();

	ModelMesh m_meshSource;
	ModelMesh m_meshInstance;
	bool m_isAnimating = true;
	bool m_isLookAtEnabled = true;
	readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
	readonly Dictionary<string, int> m_integers = new Dictionary<string, int>();

	public ModelMesh Mesh
	{
		get
		{
			UpdateMesh();
			return m_meshInstance;
		}
	}

	public Bounds Bounds
	{
		get
		{
			Bounds bounds = new Bounds(transform.position, Vector3.zero);
			foreach (Renderer meshRenderer in GetComponentsInChildren<Renderer>())
			{
				bounds.Encapsulate(meshRenderer.bounds);
			}
			return bounds;
		}
	}

	/// <summary>
	/// Finds the node with the given name among the objects under this one, active or not.
	/// </summary>
	public Transform FindNode(string nodeName, bool logIfMissing = true)
	{
		UpdateMesh();
		Transform node = FindNode(transform, nodeName);
		if (node == null && logIfMissing)
		{
			Debug.LogError("Model node not found: " + nodeName);
		}
		return node;
	}

	public void SetBool(string parameter, bool value)
	{
		m_bools[parameter] = value;
		Animator animator = GetAnimator();
		if (animator && m_isAnimating)
		{
			animator.SetBool(parameter, value);
		}
	}

	public void SetInteger(string parameter, int value)
	{
		m_integers[parameter] = value;
		Animator animator = GetAnimator();
		if (animator && m_isAnimating)
		{
			animator.SetInteger(parameter, value);
		}
	}

	public void StopAnimating()
	{
		m_isAnimating = false;
		Animator animator = GetAnimator();
		if (animator)
		{
			animator.speed = 0f;
		}
	}

	public void ResumeAnimating()
	{
		m_isAnimating = true;
		Animator animator = GetAnimator();
		if (animator)
		{
			animator.speed = 1f;
			ApplyParameters(animator);
		}
	}

	/// <summary>
	/// Passes each event to the mesh copy, whose components may act on it.
	/// </summary>
	public void SendEvents(params ModelMesh.ModelEvent[] modelEvents)
	{
		UpdateMesh();
		if (modelEvents == null || !m_meshInstance)
		{
			return;
		}
		foreach (ModelMesh.ModelEvent modelEvent in modelEvents)
		{
			if (modelEvent != null)
			{
				m_meshInstance.gameObject.SendMessage("OnModelEvent", modelEvent, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void SendVOEvent2D(VOEvent voEvent, bool ignoreChance)
	{
		ModelMesh mesh = Mesh;
		if (mesh && mesh.VO)
		{
			mesh.VO.Say(voEvent, ignoreChance);
		}
	}

	public void SetLookAtEnabled(bool enabled)
	{
		m_isLookAtEnabled = enabled;
	}

	public void SetDecorationsEnabled(bool enabled, ModelDecorationCategoryMask mask)
	{
		foreach (Decoration decoration in decorations)
		{
			if (decoration.decorationObject && (decoration.category & mask) != 0)
			{
				decoration.decorationObject.SetActive(enabled);
			}
		}
	}

	Animator GetAnimator()
	{
		UpdateMesh();
		return GetComponentInChildren<Animator>();
	}

	void ApplyParameters(Animator animator)
	{
		foreach (KeyValuePair<string, bool> parameter in m_bools)
		{
			animator.SetBool(parameter.Key, parameter.Value);
		}
		foreach (KeyValuePair<string, int> parameter in m_integers)
		{
			animator.SetInteger(parameter.Key, parameter.Value);
		}
	}

	/// <summary>
	/// Makes a fresh copy of the mesh when the model's mesh has been linked, swapped or unlinked.
	/// </summary>
	void UpdateMesh()
	{
		ModelMesh source = model ? model.mesh : null;
		if (source == m_meshSource && (m_meshInstance || !source))
		{
			return;
		}
		if (m_meshInstance)
		{
			Destroy(m_meshInstance.gameObject);
		}
		m_meshSource = source;
		m_meshInstance = null;
		if (source)
		{
			m_meshInstance = Instantiate(source);
			m_meshInstance.name = source.name;
			m_meshInstance.transform.parent = transform;
			m_meshInstance.transform.localPosition = Vector3.zero;
			m_meshInstance.transform.localRotation = Quaternion.identity;
			Animator animator = m_meshInstance.GetComponentInChildren<Animator>();
			if (animator && m_isAnimating)
			{
				ApplyParameters(animator);
			}
		}
	}

	static Transform FindNode(Transform parent, string nodeName)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.name == nodeName)
			{
				return child;
			}
			Transform found = FindNode(child, nodeName);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	void Update()
	{
		UpdateMesh();
	}

	void LateUpdate()
	{
		if (lookAtNode && m_isLookAtEnabled && MainCamera.Instance && MainCamera.Instance.EnableModelLookAt)
		{
			Vector3 direction = MainCamera.Instance.transform.position - lookAtNode.position;
			if (direction.magnitude > Mathf.Epsilon)
			{
				lookAtNode.rotation = Quaternion.LookRotation(direction);
			}
		}
	}
}

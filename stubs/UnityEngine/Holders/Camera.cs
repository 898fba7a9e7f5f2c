// Stand-in for the Unity engine: Camera. Holds its settings and projects points between world and viewport;
// Render() has no scene to draw, so it clears its target texture to the background colour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Color = 2,
		Depth = 3,
		Nothing = 4
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
		public RenderTexture targetTexture { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> result = new List<Camera>();
				foreach (Camera camera in FindObjectsOfType<Camera>())
				{
					if (camera.isActiveAndEnabled) result.Add(camera);
				}
				return result.ToArray();
			}
		}

		// The first enabled camera tagged "MainCamera"; else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera[] cameras = allCameras;
				foreach (Camera camera in cameras)
				{
					if (camera.CompareTag("MainCamera")) return camera;
				}
				// Falls back to the first enabled camera when none is tagged MainCamera, unlike
				// Unity, which then returns null.
				return cameras.Length > 0 ? cameras[0] : null;
			}
		}

		int TargetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		int TargetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		public int pixelWidth { get { return (int)(TargetWidth * rect.width); } }
		public int pixelHeight { get { return (int)(TargetHeight * rect.height); } }

		float m_aspect = -1f;
		public float aspect
		{
			get { return m_aspect > 0f ? m_aspect : (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); }
			set { m_aspect = value; }
		}

		public void Render()
		{
			// Only clears the target texture, using the background colour even for Skybox, unlike
			// Unity, which draws the scene and the skybox.
			if (targetTexture != null && clearFlags != CameraClearFlags.Depth && clearFlags != CameraClearFlags.Nothing)
				targetTexture.Clear(backgroundColor);
		}

		// Half the view's height and width at distance 1 (perspective) or in world units (orthographic).
		void HalfExtents(out float halfWidth, out float halfHeight)
		{
			halfHeight = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			halfWidth = halfHeight * aspect;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfWidth, halfHeight;
			HalfExtents(out halfWidth, out halfHeight);
			float divisor = orthographic ? 1f : local.z;
			if (divisor == 0f) divisor = 1e-6f;
			float nx = local.x / (divisor * halfWidth);
			float ny = local.y / (divisor * halfHeight);
			return new Vector3((nx + 1f) * 0.5f, (ny + 1f) * 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfWidth, halfHeight;
			HalfExtents(out halfWidth, out halfHeight);
			float nx = position.x * 2f - 1f;
			float ny = position.y * 2f - 1f;
			float scale = orthographic ? 1f : position.z;
			Vector3 local = new Vector3(nx * halfWidth * scale, ny * halfHeight * scale, position.z);
			return transform.position + transform.rotation * local;
		}
	}
}

// Stands in for the engine's Camera: holds its view settings and converts between screen and world points with plain camera maths; nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum DepthTextureMode
	{
		None = 0,
		Depth = 1,
		DepthNormals = 2,
		MotionVectors = 4
	}

	public class Camera : Behaviour
	{
		private static readonly List<Camera> enabledCameras = new List<Camera>();

		[SerializeField] private bool m_Orthographic;
		[SerializeField] private float m_OrthographicSize = 5f;
		[SerializeField] private float m_FieldOfView = 60f;
		[SerializeField] private float m_NearClipPlane = 0.3f;
		[SerializeField] private float m_FarClipPlane = 1000f;
		[SerializeField] private float m_Depth;
		[SerializeField] private int m_CullingMask = -1;
		[SerializeField] private Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		[SerializeField] private RenderTexture m_TargetTexture;

		private float aspectOverride = -1f;

		/// <summary>The first enabled camera tagged "MainCamera", as the engine picks it.</summary>
		public static Camera main
		{
			get
			{
				for (int i = 0; i < enabledCameras.Count; i++)
				{
					var camera = enabledCameras[i];
					if (camera != null && camera.gameObject.CompareTag("MainCamera"))
					{
						return camera;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Always null here; in Unity it is the camera being rendered while rendering callbacks
		/// run, and this stub never runs them.
		/// </summary>
		public static Camera current { get { return null; } }
		public static int allCamerasCount { get { return enabledCameras.Count; } }
		public static Camera[] allCameras { get { return enabledCameras.ToArray(); } }

		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
		public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
		public float depth { get { return m_Depth; } set { m_Depth = value; } }
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
		public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
		public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }
		public DepthTextureMode depthTextureMode { get; set; }

		/// <summary>
		/// pixelWidth and pixelHeight always span the whole target texture or screen, because this
		/// stub has no viewport rect; in Unity the camera's rect narrows them.
		/// </summary>
		public int pixelWidth { get { return m_TargetTexture != null ? m_TargetTexture.width : Screen.width; } }
		public int pixelHeight { get { return m_TargetTexture != null ? m_TargetTexture.height : Screen.height; } }
		public Rect pixelRect { get { return new Rect(0f, 0f, pixelWidth, pixelHeight); } }

		public float aspect
		{
			get
			{
				if (aspectOverride > 0f)
				{
					return aspectOverride;
				}
				return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;
			}
			set { aspectOverride = value; }
		}

		public void ResetAspect()
		{
			aspectOverride = -1f;
		}

		/// <summary>A screen point in pixels (z: distance in front of the camera) to a world point.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		/// <summary>A world point to a screen point in pixels (z: distance in front of the camera).</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			float w = Math.Max(1, pixelWidth);
			float h = Math.Max(1, pixelHeight);
			return new Vector3(position.x / w, position.y / h, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
		}

		/// <summary>The camera looks along its local +z; viewport (0,0) is the lower left and (1,1) the upper right of the view.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfHeight = HalfHeightAt(position.z);
			float halfWidth = halfHeight * aspect;
			var local = new Vector3((position.x * 2f - 1f) * halfWidth, (position.y * 2f - 1f) * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = HalfHeightAt(local.z);
			float halfWidth = halfHeight * aspect;
			float x = halfWidth != 0f ? (local.x / halfWidth + 1f) * 0.5f : 0.5f;
			float y = halfHeight != 0f ? (local.y / halfHeight + 1f) * 0.5f : 0.5f;
			return new Vector3(x, y, local.z);
		}

		private float HalfHeightAt(float distance)
		{
			if (m_Orthographic)
			{
				return m_OrthographicSize;
			}
			return Math.Abs(distance) * (float)Math.Tan(m_FieldOfView * 0.5f * Math.PI / 180.0);
		}

		/// <summary>
		/// Render does nothing in this stub, unlike Unity, where it renders the camera's view into
		/// its target at once; nothing here is ever drawn.
		/// </summary>
		public void Render()
		{
		}

		private void OnEnable()
		{
			if (!enabledCameras.Contains(this))
			{
				enabledCameras.Add(this);
			}
		}

		private void OnDisable()
		{
			enabledCameras.Remove(this);
		}
	}
}

// Stands in for the engine's TrailRenderer: holds the trail's settings; no trail is built or drawn.
namespace UnityEngine
{
	public class TrailRenderer : Renderer
	{
		[SerializeField] private float m_Time = 5f;
		[SerializeField] private float m_StartWidth = 1f;
		[SerializeField] private float m_EndWidth = 1f;
		[SerializeField] private float m_MinVertexDistance = 0.1f;
		[SerializeField] private bool m_Autodestruct;
		[SerializeField] private bool m_Emitting = true;
		[SerializeField] private Color m_StartColor = new Color(1f, 1f, 1f, 1f);
		[SerializeField] private Color m_EndColor = new Color(1f, 1f, 1f, 1f);

		public float time { get { return m_Time; } set { m_Time = value; } }
		public float startWidth { get { return m_StartWidth; } set { m_StartWidth = value; } }
		public float endWidth { get { return m_EndWidth; } set { m_EndWidth = value; } }
		public float widthMultiplier { get; set; } = 1f;
		public float minVertexDistance { get { return m_MinVertexDistance; } set { m_MinVertexDistance = value; } }
		public bool autodestruct { get { return m_Autodestruct; } set { m_Autodestruct = value; } }
		public bool emitting { get { return m_Emitting; } set { m_Emitting = value; } }
		public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
		public Color endColor { get { return m_EndColor; } set { m_EndColor = value; } }
		/// <summary>
		/// Always 0 here, because no trail points are ever recorded; Unity counts the trail's
		/// current points.
		/// </summary>
		public int positionCount { get { return 0; } }

		/// <summary>
		/// Empty in this stub, since there are no trail points to remove.
		/// </summary>
		public void Clear()
		{
		}
	}
}

// Stands in for the engine's Light: holds its colour, intensity and shadow setting; nothing is lit.
namespace UnityEngine
{
	public enum LightShadows
	{
		None = 0,
		Hard = 1,
		Soft = 2
	}

	public class Light : Behaviour
	{
		[SerializeField] private Color m_Color = new Color(1f, 1f, 1f, 1f);
		[SerializeField] private float m_Intensity = 1f;
		[SerializeField] private float m_Range = 10f;
		[SerializeField] private LightShadows m_Shadows;

		public Color color { get { return m_Color; } set { m_Color = value; } }
		public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
		public float range { get { return m_Range; } set { m_Range = value; } }
		public LightShadows shadows { get { return m_Shadows; } set { m_Shadows = value; } }
	}
}

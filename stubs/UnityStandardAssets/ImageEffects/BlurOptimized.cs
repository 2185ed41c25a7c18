// Stands in for the standard assets' BlurOptimized camera effect: holds its settings; nothing is blurred.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : MonoBehaviour
	{
		[SerializeField] private int m_Downsample = 1;
		[SerializeField] private float m_BlurSize = 3f;
		[SerializeField] private int m_BlurIterations = 2;
		[SerializeField] private float m_Blend = 1f;

		public int downsample { get { return m_Downsample; } set { m_Downsample = value; } }
		public float blurSize { get { return m_BlurSize; } set { m_BlurSize = value; } }
		public int blurIterations { get { return m_BlurIterations; } set { m_BlurIterations = value; } }

		/// <summary>How much of the blurred image is mixed over the sharp one, 0 to 1.</summary>
		public float blend { get { return m_Blend; } set { m_Blend = value; } }
	}
}

// Stands in for the engine's Renderer: holds its materials and draw settings; nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] private bool m_Enabled = true;
		[SerializeField] private Material[] m_Materials = new Material[0];
		[SerializeField] private int m_SortingOrder;
		[SerializeField] private int m_SortingLayerID;
		[SerializeField] private bool m_ReceiveShadows = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		/// <summary>
		/// Always false here; in Unity it is true while any camera renders the object.
		/// </summary>
		public bool isVisible { get { return false; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
		public int sortingLayerID { get { return m_SortingLayerID; } set { m_SortingLayerID = value; } }
		/// <summary>
		/// Kept apart from sortingLayerID here, whereas in Unity setting either changes the other.
		/// </summary>
		public string sortingLayerName { get; set; } = "Default";
		public bool receiveShadows { get { return m_ReceiveShadows; } set { m_ReceiveShadows = value; } }

		/// <summary>The first shared material, as assigned (no copy is made).</summary>
		public Material sharedMaterial
		{
			get { return m_Materials != null && m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				EnsureSlots(1);
				m_Materials[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return m_Materials == null ? new Material[0] : (Material[])m_Materials.Clone(); }
			set
			{
				m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
			}
		}

		/// <summary>This renderer's own copy of its first material, made on first use as the engine does
		/// (a blank material when none is assigned).</summary>
		public Material material
		{
			get
			{
				EnsureSlots(1);
				return OwnCopy(0);
			}
			set
			{
				EnsureSlots(1);
				m_Materials[0] = value;
				if (value != null)
				{
					value.m_OwnerRenderer = this;
				}
			}
		}

		public Material[] materials
		{
			get
			{
				EnsureSlots(0);
				var result = new Material[m_Materials.Length];
				for (int i = 0; i < result.Length; i++)
				{
					result[i] = OwnCopy(i);
				}
				return result;
			}
			set
			{
				m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
				foreach (var m in m_Materials)
				{
					if (m != null)
					{
						m.m_OwnerRenderer = this;
					}
				}
			}
		}

		private void EnsureSlots(int count)
		{
			if (m_Materials == null)
			{
				m_Materials = new Material[0];
			}
			if (m_Materials.Length < count)
			{
				var grown = new Material[count];
				m_Materials.CopyTo(grown, 0);
				m_Materials = grown;
			}
		}

		private Material OwnCopy(int index)
		{
			var current = m_Materials[index];
			if (current == null || !ReferenceEquals(current.m_OwnerRenderer, this))
			{
				var source = m_Materials[index];
				var copy = source == null ? new Material() : new Material(source);
				copy.name = (source == null ? "Default-Material" : source.name) + " (Instance)";
				copy.m_OwnerRenderer = this;
				m_Materials[index] = copy;
			}
			return m_Materials[index];
		}
	}
}

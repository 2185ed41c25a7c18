// Stands in for the engine's LayoutElement: the minimum and preferred sizes a layout group would give an element; -1 means unset.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Only stores the sizes; unlike Unity's LayoutElement, setting one marks no layout for
    /// rebuild.
    /// </summary>
    public class LayoutElement : UIBehaviour
    {
        [SerializeField]
        private float m_MinWidth = -1f;

        [SerializeField]
        private float m_MinHeight = -1f;

        [SerializeField]
        private float m_PreferredWidth = -1f;

        [SerializeField]
        private float m_PreferredHeight = -1f;

        public virtual float minWidth
        {
            get { return m_MinWidth; }
            set { m_MinWidth = value; }
        }

        public virtual float minHeight
        {
            get { return m_MinHeight; }
            set { m_MinHeight = value; }
        }

        public virtual float preferredWidth
        {
            get { return m_PreferredWidth; }
            set { m_PreferredWidth = value; }
        }

        public virtual float preferredHeight
        {
            get { return m_PreferredHeight; }
            set { m_PreferredHeight = value; }
        }
    }
}

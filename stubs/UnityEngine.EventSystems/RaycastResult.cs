// Stands in for the engine's RaycastResult: one UI object found under a pointer.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        private GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
            set { m_GameObject = value; }
        }

        public bool isValid
        {
            get { return m_GameObject != null; }
        }
    }
}

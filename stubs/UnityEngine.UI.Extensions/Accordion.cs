// Stands in for the UI extensions' Accordion: the group of accordion elements and how they open (at once or animated).
namespace UnityEngine.UI.Extensions
{
    public class Accordion : MonoBehaviour
    {
        public enum Transition
        {
            Instant,
            Tween
        }

        [SerializeField]
        private Transition m_Transition = Transition.Instant;

        public Transition transition
        {
            get { return m_Transition; }
            set { m_Transition = value; }
        }
    }
}

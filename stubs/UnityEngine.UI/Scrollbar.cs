// Stands in for the engine's UI Scrollbar: a Selectable the scroll view shows or hides; nothing else of it is used.
namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
    }
}

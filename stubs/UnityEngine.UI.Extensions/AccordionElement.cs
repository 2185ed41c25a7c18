// Stands in for the UI extensions' AccordionElement: a Toggle whose isOn opens or closes one section of an accordion.
namespace UnityEngine.UI.Extensions
{
    public class AccordionElement : Toggle
    {
    }
}

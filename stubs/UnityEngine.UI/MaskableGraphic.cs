// Stands in for the engine's MaskableGraphic: a Graphic that masks can clip; the base of images and text.
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}

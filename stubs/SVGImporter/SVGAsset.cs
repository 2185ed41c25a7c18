// Stands in for the vector-image package's SVGAsset: an imported vector picture, always a blank placeholder here since art is never shipped.
namespace SVGImporter
{
    public class SVGAsset : UnityEngine.Object
    {
    }
}

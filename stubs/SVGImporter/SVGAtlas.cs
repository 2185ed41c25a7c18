// Stands in for the vector-image package's SVGAtlas: the cache of generated meshes and textures, of which only the clearing is called.
namespace SVGImporter
{
    public class SVGAtlas : UnityEngine.Object
    {
        /// <summary>Frees the generated meshes and textures; nothing is generated here, so nothing is freed.</summary>
        public static void ClearCache()
        {
        }
    }
}

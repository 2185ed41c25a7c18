// Stands in for the vector-image package's SVGRenderer: a component showing a vector picture in the world; nothing is drawn.
using UnityEngine;

namespace SVGImporter
{
    public class SVGRenderer : MonoBehaviour
    {
        [SerializeField]
        private SVGAsset _vectorGraphics;

        public SVGAsset vectorGraphics
        {
            get { return _vectorGraphics; }
            set { _vectorGraphics = value; }
        }
    }
}

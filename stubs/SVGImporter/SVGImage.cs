// Stands in for the vector-image package's SVGImage: a UI Graphic showing a vector picture; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace SVGImporter
{
    public class SVGImage : MaskableGraphic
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

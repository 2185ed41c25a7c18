// Stands in for the text package's world-space text component: text placed in the world rather than on a canvas.
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }
}

// Stands in for the text package's TextMeshProUGUI: text on a UI canvas.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}

/*
 * Sets a catalog cover's date, title, colours and vector art from the issue's day. Days up to the
 * coma start use style 1 with grey text, and days after the second blackout start use style 3 with
 * white text. Days in between use style 2 with grey text. Date and Title are each null-checked.
 */
using UnityEngine;
using SVGImporter;
using TMPro;
using UnityEngine.UI;

public class CatalogCover : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI Title;
    [SerializeField] private TextMeshProUGUI Date;
    [SerializeField] private SVGImage CoverVectorImage;
    [SerializeField] private Graphic TitleImage;

    public void Initialize(int issueNumber)
    {
        if (Date != null)
        {
            // "MMMM d" gives the full month name and day, such as "March 5", in the current
            // culture.
            string dateText = VinylCatalogDatabase.Instance.GetIssueDate(issueNumber).ToString("MMMM d");
            Date.text = dateText;
        }

        var day = VinylCatalogDatabase.Instance.GetIssueDay(issueNumber);

        // The comparisons are inclusive at the coma start and exclusive at the blackout start, so
        // a day equal to SecondBlackoutStartDay still gets style 2.
        if(day <= GameParametersDatabase.Instance.ComaStartDay)
        {
            if(Title != null)
            {
                Title.text = TextDatabase.GetLocalizedText("CatalogTitle1");
                Title.color = new Color(0.3f, 0.3f, 0.3f);
                TitleImage.color = new Color(0.3f, 0.3f, 0.3f);
                Date.color = new Color(0.3f, 0.3f, 0.3f);
            }

            CoverVectorImage.vectorGraphics = Resources.Load<SVGAsset>("Vinyls/CatalogCovers/CatalogCover1");
        }
        else if(day > GameParametersDatabase.Instance.SecondBlackoutStartDay)
        {
            if(Title != null)
            {
                Title.text = TextDatabase.GetLocalizedText("CatalogTitle3");
                Title.color = new Color(1f, 1f, 1f);
                TitleImage.color = new Color(1f, 1f, 1f);
                Date.color = new Color(1f, 1f, 1f);
            }

            CoverVectorImage.vectorGraphics = Resources.Load<SVGAsset>("Vinyls/CatalogCovers/CatalogCover3");
        }
        else
        {
            if(Title != null)
            {
                Title.text = TextDatabase.GetLocalizedText("CatalogTitle2");
                Title.color = new Color(0.3f, 0.3f, 0.3f);
                TitleImage.color = new Color(0.3f, 0.3f, 0.3f);
                Date.color = new Color(0.3f, 0.3f, 0.3f);
            }
            CoverVectorImage.vectorGraphics = Resources.Load<SVGAsset>("Vinyls/CatalogCovers/CatalogCover2");
        }
    }
}

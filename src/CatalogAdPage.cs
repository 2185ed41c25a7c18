/*
 * Picks an ad image from Resources. Side-by-side pages alternate two double ads by page number,
 * and single pages alternate two single ads by issue plus page number.
 */
using UnityEngine;
using UnityEngine.UI;

public class CatalogAdPage : MonoBehaviour
{
    const int numSingleAds = 2;

    [SerializeField] private Image Image;

    public void Initialize(int issueNumber, int pageNumber, bool sideBySide)
    {
        if (sideBySide)
        {
            // For example, page 3 loads DoubleAd2 and page 4 loads DoubleAd1.
            int index = pageNumber % 2 + 1;
            Image.sprite = Resources.Load<Sprite>("Vinyls/Ads/DoubleAd" + index);
        }
        else
        {
            // For example, issue 2 and page 3 sum to 5, which loads SingleAd2.
            int sum = issueNumber + pageNumber;
            int index = sum % 2 + 1;

            Image.sprite = Resources.Load<Sprite>("Vinyls/Ads/SingleAd" + index);
        }
    }
}

/*
 * Plays the shopping-day messages as a coroutine. After 3 seconds it chains item messages 1 to 4
 * through close callbacks, then shows one closing message, and fades out once that closes.
 */
using System.Collections;
using UnityEngine;
using SVGImporter;
using System.Collections.Generic;

public class ShoppingDayScreen : MonoBehaviour
{
    [SerializeField]
    SVGAsset[] ItemImages;
    [SerializeField]
    ShoppingItemMessageWindow ShoppingWindowPrefab;
    [SerializeField]
    ShoppingMessageWindow ShoppingMessageWindowPrefab;

    /// <summary>
    /// Set by DoShopping and cleared only by the final message's callback, which lets the coroutine
    /// continue.
    /// </summary>
    bool showingMessages;

    ShoppingItemMessageWindow shoppingWindow;

    public IEnumerator DoShopping()
    {
        yield return new WaitForSeconds(3f);

        showingMessages = true;
        ShowMessage(1);

        yield return new WaitWhile(()=>showingMessages);

        ScreenFade.FadeOut();
        yield return new WaitForSeconds(0.5f);
    }

    void ShowMessage(int item)
    {
        if (item < 5)
        {
            string description = TextDatabase.GetLocalizedText(string.Format("ShoppingDayItem{0}Description", item));
            // One item window is created and reused for all four items.
            if (shoppingWindow == null)
            {
                shoppingWindow = Instantiate(ShoppingWindowPrefab);
                DayStartScreen.PutOnOverlayCanvas(shoppingWindow.transform, true);
            }
            // Item numbers start at 1, so item 4 uses ItemImages[3], and its close callback calls
            // ShowMessage(5), which shows the final window.
            shoppingWindow.Show(ItemImages[item - 1], description, () =>
            {
                ShowMessage(item + 1);
            });
        }
        else
        {
            var window = Instantiate(ShoppingMessageWindowPrefab);
            DayStartScreen.PutOnOverlayCanvas(window.transform, true);
            window.Show(() =>
            {
                showingMessages = false;
            });
        }
    }


}

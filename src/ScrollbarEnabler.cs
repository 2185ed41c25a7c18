/*
 * Every frame, shows the ScrollRect's vertical scrollbar only while the content is taller than the
 * ScrollRect's own rect, and hides it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ScrollbarEnabler : MonoBehaviour
{
    private ScrollRect scrollrect;

    private void Awake()
    {
        scrollrect = GetComponent<ScrollRect>();
    }

    private void Update()
    {
        // The check compares against the ScrollRect's rect rather than the viewport, so any inset
        // of the viewport is ignored.
        if (scrollrect.content.rect.height > scrollrect.GetComponent<RectTransform>().rect.height)
        {
            scrollrect.verticalScrollbar.gameObject.SetActive(true);
        }
        else
        {
            scrollrect.verticalScrollbar.gameObject.SetActive(false);
        }
    }
}

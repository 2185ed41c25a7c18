/*
 * Scrolls the enclosing ScrollRect so that this item becomes visible when it is selected, for
 * example by keyboard or gamepad navigation. On the first selection after each enable, it caches
 * the content height, the ScrollRect height and the difference between them. It then measures the
 * item's offset from the content's top edge in canvas units. If the item's top or bottom edge,
 * widened by Padding, lies outside the visible band, it asks the parent SmoothScroll to ease to a
 * normalized position that shows the item. Start must have run first, because it fills rect,
 * canvas and uiCamera.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollToSelectedItem : MonoBehaviour, ISelectHandler
{
    [Tooltip("How many pixels in the top or bottom of the scroll area will be snapped when scrolling to this item.")]
    [SerializeField] private float SnapPixels = 50;
    [Tooltip("How many pixels around this item sould also be visible when selected.")]
    [SerializeField] private float Padding = 10;

    private RectTransform rect;
    private Canvas canvas;
    private Camera uiCamera;

    private float h;
    /// <summary>
    /// The cache is refreshed only while this flag is true, so content resized while the item stays
    /// enabled is not measured again until OnEnable sets the flag back.
    /// </summary>
    private bool dataNeedsUpdate = true;
    private ScrollRect scroll;
    private SmoothScroll smoothScroll;
    private float hContent;
    private float hScroll;
    /// <summary>
    /// This is the scrollable distance in pixels: with 1000 of content and a 400 high ScrollRect,
    /// it is 600.
    /// </summary>
    private float hDelta;

    void ISelectHandler.OnSelect(BaseEventData eventData)
    {
        ScrollToThis();
    }

    private void Start()
    {
        rect = GetComponent<RectTransform>();
        canvas = GetComponentInParent<Canvas>();
        uiCamera = canvas.worldCamera;
    }

    private void OnEnable()
    {
        dataNeedsUpdate = true;
    }

    private void ScrollToThis()
    {
        UpdateScrollData();
        if (scroll == null || rect == null)
            return;
        // Zero or less means the content fits without scrolling, and it also keeps the divisions
        // by hDelta below from dividing by zero.
        if (hDelta <= 0)
            return;

        h = rect.rect.height;
        float y = GetYRelativeToContent();

        // The top edge is checked first, so an item taller than the view aligns to its top.
        if (!IsInView(y - Padding))
        {
            float v = y - Padding;
            // A normalized value of 1 is the top of the content. For example, y 250, Padding 10
            // and hDelta 600 give v 240 and n = 1 - 0.4 = 0.6.
            float n = Mathf.Clamp01(1 - v / hDelta);

            n = SnapScrollToTop(n, hDelta);
            smoothScroll.ScrollTo(n);
        }
        else if (!IsInView(y + h + Padding))
        {
            // v is the distance from the padded bottom edge to the end of the content. For
            // example, hContent 1000, y 900, h 50 and Padding 10 give v 40 and n ≈ 0.067; the snap
            // threshold of 50/600 ≈ 0.083 then sets n to 0.
            float v = hContent - (y + h + Padding);
            float n = Mathf.Clamp01(v / hDelta);

            n = SnapScrollToBottom(n, hDelta);
            smoothScroll.ScrollTo(n);
        }
    }

    private void UpdateScrollData()
    {
        if (!dataNeedsUpdate)
            return;
        dataNeedsUpdate = false;
        scroll = transform.GetComponentInParent<ScrollRect>();
        if (scroll == null)
            return;
        // Scrolling needs a SmoothScroll on this object or on one of its ancestors, and it is
        // looked up only when the cache refreshes.
        smoothScroll = transform.GetComponentInParent<SmoothScroll>();
        hContent = scroll.content.rect.height;
        hScroll = scroll.GetComponent<RectTransform>().rect.height;
        hDelta = hContent - hScroll;
    }

    private float SnapScrollToTop(float v, float hDelta)
    {
        float snapPercent = SnapPixels / hDelta;
        if (v > 1 - snapPercent)
            v = 1;
        return v;
    }

    private float SnapScrollToBottom(float v, float hDelta)
    {
        float snapPercent = SnapPixels / hDelta;
        if (v < snapPercent)
            v = 0;
        return v;
    }

    /// <summary>
    /// Screen y grows upward, so the content pivot's y minus the item's y is how far below the
    /// content pivot the item sits. Dividing by scaleFactor turns screen pixels into canvas units.
    /// </summary>
    private float GetYRelativeToContent()
    {
        Vector3 worldPos = transform.position;
        Vector2 thisScreenPos = RectTransformUtility.WorldToScreenPoint(uiCamera, worldPos);

        worldPos = scroll.content.transform.position;
        Vector2 contentScreenPos = RectTransformUtility.WorldToScreenPoint(uiCamera, worldPos);

        float dY = contentScreenPos.y - thisScreenPos.y;
        dY /= canvas.scaleFactor;
        // Subtracting half of h, which ScrollToThis sets just before this call, gives the top edge
        // when the item's pivot is centred vertically.
        return dY - h * 0.5f;
    }

    private bool IsInView(float y)
    {
        float v = scroll.verticalNormalizedPosition;
        // topClipped is the number of content pixels hidden above the view. With v 0.6 and hDelta
        // 600 it is 240, so the visible band is [240, 640) with a 1 pixel tolerance on each side.
        float topClipped = (1 - v) * (hContent - hScroll);
        float bottomClipped = hContent - hScroll - topClipped;

        return y >= topClipped - 1
            && y < hContent - bottomClipped + 1;
    }
}

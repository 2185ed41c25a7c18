/*
 * Eases a ScrollRect's vertical normalized position toward a target, advancing each frame in
 * Update. ScrollTo, called from the mouse wheel or from other scripts, restarts the ease from the
 * current position. A ScrollRect must sit on the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SmoothScroll : MonoBehaviour, IScrollHandler
{

    /// <summary>
    /// time falls from 1 to 0 at this rate per second, so each ease takes 1/5 = 0.2 seconds.
    /// </summary>
    private const float scrollSpeed = 5;

    private ScrollRect scroll;
    private float startV;
    private float targetV;
    private float time;

    void IScrollHandler.OnScroll(PointerEventData eventData)
    {
        float hDelta = scroll.content.rect.height - scroll.viewport.rect.height;
        // Each wheel step moves 300 content pixels, expressed as a normalized step: with hDelta
        // 600 that is 0.5. A positive delta moves toward 1, the top.
        float sensitivity = 300 / hDelta;
        float v = scroll.verticalNormalizedPosition;
        if (eventData.scrollDelta.y > 0)
        {
            v += sensitivity;
        }
        else
        {
            v -= sensitivity;
        }
        v = Mathf.Clamp01(v);
        ScrollTo(v);
    }

    private void Awake()
    {
        scroll = GetComponent<ScrollRect>();
    }

    public bool IsScrolling
    {
        get
        {
            return time > 0;
        }
    }

    public void ScrollTo(float newV)
    {
        startV = scroll.verticalNormalizedPosition;
        targetV = newV;
        time = 1;
    }

    private void Update()
    {
        if (time <= 0)
            return;
        time -= Time.deltaTime * scrollSpeed;
        if (time <= 0)
        {
            scroll.verticalNormalizedPosition = targetV;
        }
        else
        {
            // The value eases linearly, from startV when time is 1 to targetV when time is 0.
            scroll.verticalNormalizedPosition = Mathf.Lerp(startV, targetV, 1 - time);
        }
    }
}

/*
 * Replaces the Button's built-in state visuals with its own timed blend of an overlay colour and a
 * uniform scale. DoStateTransition only records the starting colour and scale, picks the targets
 * for the new state and arms the blend. LateUpdate then moves both values from start to target
 * over BlendTime and snaps them to the target at the end. The overlay object is switched off
 * whenever its alpha is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardButton : Button
{
    [SerializeField]
    private Image Overlay;

    [SerializeField]
    private float BlendTime = 0.2f;

    [SerializeField]
    private float HighlightedScale = 1.1f;

    [SerializeField]
    private float HighlightedOverlay = 0.2f;

    [SerializeField]
    private float DisabledOverlay = 0.4f;

    /// <summary>
    /// The last state handled; a repeat call for the same state returns early, so a running blend
    /// is not restarted.
    /// </summary>
    private SelectionState cState;

    private Color initialColor;

    private float initialScale;

    private Color targetColor;

    private float targetScale;

    private bool transitioning;

    private float duration;

    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        if (this.Overlay == null)
        {
            return;
        }
        if (state == this.cState)
        {
            return;
        }
        this.cState = state;
        // An instant change sets duration to 0, so the next LateUpdate snaps straight to the
        // targets. A BlendTime of 0 behaves the same way.
        this.duration = instant ? 0f : this.BlendTime;
        this.initialColor = this.Overlay.color;
        // Only the x scale is read, because this class always writes all three axes with the same
        // value.
        this.initialScale = base.transform.localScale.x;
        this.transitioning = true;
        switch (state)
        {
            case SelectionState.Normal:
                this.targetColor = new Color(1f, 1f, 1f, 0f);
                this.targetScale = 1f;
                return;
            case SelectionState.Highlighted:
                this.targetColor = new Color(1f, 1f, 1f, this.HighlightedOverlay);
                this.targetScale = this.HighlightedScale;
                return;
            case SelectionState.Pressed:
                // Pressed uses the same overlay and scale as Highlighted.
                this.targetColor = new Color(1f, 1f, 1f, this.HighlightedOverlay);
                this.targetScale = this.HighlightedScale;
                return;
            case SelectionState.Disabled:
                this.targetColor = new Color(0f, 0f, 0f, this.DisabledOverlay);
                this.targetScale = 1f;
                return;
            default:
                // Any other state keeps the previous targets, but the blend is still armed and
                // runs again from the current look.
                return;
        }
    }

    private void LateUpdate()
    {
        if (!this.transitioning)
        {
            return;
        }
        this.duration -= Time.deltaTime;
        if (this.duration <= 0f)
        {
            base.transform.localScale = new Vector3(this.targetScale, this.targetScale, this.targetScale);
            this.Overlay.color = this.targetColor;
            // An overlay with zero alpha is deactivated instead of being left on as an invisible
            // object.
            this.Overlay.gameObject.SetActive(this.targetColor.a > 0f);
            this.transitioning = false;
            return;
        }
        // num falls from 1 to 0, so Lerp(target, initial, num) starts at the initial value and
        // ends at the target. Example: BlendTime 0.2 with 0.05 s gone leaves num 0.75, and a scale
        // going from 1 to 1.1 is 1.025. This line is reached only while duration is still
        // positive, so BlendTime is never 0 here.
        float num = this.duration / this.BlendTime;
        float scale = Mathf.Lerp(this.targetScale, this.initialScale, num);
        base.transform.localScale = new Vector3(scale, scale, scale);
        Color color = Color.Lerp(this.targetColor, this.initialColor, num);
        this.Overlay.color = color;
        this.Overlay.gameObject.SetActive(color.a > 0f);
    }
}

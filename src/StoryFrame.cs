/*
 * Animates a shown frame's stacked layers with a zoom or a pan, and each layer gets a different
 * amount of motion for a depth effect. Start records each layer's starting position and scale, and
 * every animation writes relative to those. Update turns elapsed time into progress from 0 to 1
 * over animationDuration. Once visibleDuration has passed, the frame hides itself. A frame with a
 * choice also fades in the custom cursor and keeps the picked value in ChoiceResult.
 */
using System;
using UnityEngine;

public class StoryFrame : BaseStoryElement
{
    [SerializeField]
    private GameObject[] Layers;

    [SerializeField]
    private Animator[] AnimatedObjects;

    [SerializeField]
    private bool hasChoice;

    private bool playing;
    private float visibleDuration;
    private StoryFrameAnimationTypes anim;

    private RectTransform rect;
    private RectTransform rootRect;
    private Vector2[] positions;
    private Vector3[] scales;
    private float time = 0;
    private float animationDuration = 10;

    public bool HasChoice
    {
        get
        {
            return hasChoice;
        }
    }

    public int ChoiceResult
    {
        get;
        private set;
    }

    public void Show(float visibleDuration, StoryFrameAnimationTypes animation, float animationDuration, Action callback = null)
    {
        // Calls the overridden Show, so the cursor fade-in, activation and the show animation
        // start first.
        Show(callback);
        this.visibleDuration = visibleDuration;
        this.animationDuration = animationDuration;
        this.anim = animation;
        time = 0;
        playing = true;
        ChoiceResult = 0;

        foreach (var animator in AnimatedObjects)
        {
            // Animator speed is a multiplier, so with animationDuration 10 the child animations
            // run ten times slower.
            animator.speed = 1f / animationDuration;
        }
    }

    public override void Show(Action callback = null)
    {
        if (HasChoice)
            CustomCursor.FadeIn();

        base.Show(callback);
    }

    public void OnChoice(int choice)
    {
        ChoiceResult = choice;
    }

    private void Start()
    {
        rect = GetComponent<RectTransform>();
        rootRect = Layers[0].transform.parent.GetComponent<RectTransform>();

        scales = new Vector3[Layers.Length];
        positions = new Vector2[Layers.Length];

        for (int i = 0; i < Layers.Length; i++)
        {
            positions[i] = Layers[i].transform.localPosition;
            scales[i] = Layers[i].transform.localScale;
        }
    }

    private void Update()
    {
        if (!playing)
            return;

        time += Time.deltaTime;
        // At 5 of 10 seconds progress is 0.5. After 10 seconds it stays at 1, holding the final
        // pose.
        var f = Mathf.Clamp01(time / animationDuration);
        SetFrames(f);

        // A visibleDuration of zero or less keeps the frame up until it is hidden elsewhere. The
        // timer includes the show transition.
        if (visibleDuration > 0 && time >= visibleDuration)
        {
            playing = false;

            Hide();
        }
    }

    private void SetFrames(float f)
    {
        switch (anim)
        {
            case StoryFrameAnimationTypes.ZoomIn:
                UpdateZoomInAnimation(f);
                break;

            case StoryFrameAnimationTypes.ZoomOut:
                // Zoom out plays zoom in backwards, starting scaled up and easing back to the
                // recorded scale.
                UpdateZoomInAnimation(1 - f);
                break;

            case StoryFrameAnimationTypes.PanLeft:
                UpdatePanAnimation(new Vector3(1, 0, 0), f);
                break;

            case StoryFrameAnimationTypes.PanRight:
                UpdatePanAnimation(new Vector3(-1, 0, 0), f);
                break;

            case StoryFrameAnimationTypes.PanUp:
                UpdatePanAnimation(new Vector3(0, -1, 0), f);
                break;

            case StoryFrameAnimationTypes.PanDown:
                UpdatePanAnimation(new Vector3(0, 1, 0), f);
                break;

            default:
                break;
        }
    }

    private void UpdateZoomInAnimation(float f)
    {
        var minScale = 1.1f;
        var maxScale = 1.3f;

        for (int i = 0; i < Layers.Length; i++)
        {
            var layer = Layers[i];

            // The layer weight runs from 0 on the first layer to 1 on the last; three layers get
            // 0, 0.5 and 1, and a single layer gets 1.
            var curveT = Layers.Length == 1 ? 1 : i / (Layers.Length - 1f);
            var scale = Mathfx.Lerp(minScale, maxScale, curveT);
            // Eases from the original scale at progress 0 to the layer's target at progress 1.
            scale = Mathf.SmoothStep(1, scale, f);

            layer.transform.localScale = Vector3.Scale(scales[i], new Vector3(scale, scale, scale));
        }
    }

    private void UpdatePanAnimation(Vector2 direction, float f)
    {
        var scale = 1.2f;

        // Travel is half the overhang from scaling by 1.2. A 1000-wide frame panning horizontally
        // moves from -100 to 100, so the layer's edge stays hidden.
        var dirX = Mathf.Abs(rect.rect.width * direction.x) * (scale - 1) * 0.5f;
        var dirY = Mathf.Abs(rect.rect.height * direction.y) * (scale - 1) * 0.5f;
        var dir = Mathf.Max(dirX, dirY);

        var from = -dir;
        var to = dir;

        // Make sure the frame is always covered by its larger than the screen width and height
        if (rootRect.rect.height > rect.rect.height && direction.y != 0)
        {
            scale = 1;

            var heiDiff = rootRect.rect.height - rect.rect.height;
            from = -heiDiff * 0.5f;
            to = heiDiff * 0.5f;
        }

        if (rootRect.rect.width > rect.rect.width && direction.x != 0)
        {
            scale = 1;

            var widDiff = rootRect.rect.width - rect.rect.width;
            from = -widDiff * 0.5f;
            to = widDiff * 0.5f;
        }

        for (int i = 0; i < Layers.Length; i++)
        {
            var layer = Layers[i];

            var curveT = Layers.Length == 1 ? 1 : i / (Layers.Length - 1f);

            var hermite = Mathfx.Hermite(from, to, f);
            // The weight scales the offset, so the first layer stays put and later layers travel
            // further.
            hermite = Mathf.SmoothStep(0, hermite, curveT);

            layer.transform.localPosition = positions[i] + (direction * hermite);
            layer.transform.localScale = Vector3.Scale(scales[i], new Vector3(scale, scale, scale));
        }
    }
}

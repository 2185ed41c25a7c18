using UnityEngine;

/// <summary>
/// Handles the car hand movement animation.  
/// </summary>
[ExecuteInEditMode]
public class CarHandAnimation : MonoBehaviour
{

    /// <summary>
    /// The hand glyphs.
    /// </summary>
    /// <remarks>
    /// When the value is (0, 1), the animation shows these glyphs sequentially.
    /// </remarks>
    [SerializeField]
    GameObject[] Frames;

    /// <summary>
    /// The position of the glyph in the (0, 1) interval.
    /// </summary>
    [SerializeField, Range(0, 1)]
    float Position;

    /// <summary>
    /// -1 means no frame has been applied yet, which forces the first SetFrame to run.
    /// </summary>
    int currentFrame = -1;

    void OnEnable()
    {
        currentFrame = -1;
        SetFrame(0);
    }

    void LateUpdate()
    {
        if (Frames == null) return;

        Position = Mathf.Clamp01(Position);
        // Position is spread across the frames with rounding. For example, with 5 frames, 0.6
        // gives round(2.4) = frame 2.
        int frame = Mathf.RoundToInt(Mathf.Lerp(0f, Frames.Length - 1, Position));
        SetFrame(frame);
    }

    void SetFrame(int frame)
    {
        if (Frames == null) return;
        if (frame == currentFrame) return;

        for (int i = 0; i < Frames.Length; ++i)
        {
            Frames[i].gameObject.SetActive(i == frame);
        }
        currentFrame = frame;
    }
}

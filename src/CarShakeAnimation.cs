using UnityEngine;

/// <summary>
/// Handles car shake animation.
/// </summary>
public class CarShakeAnimation : MonoBehaviour
{
    /// <summary>
    /// The object which's transform will be used to shake the car.
    /// </summary>
    [SerializeField]
    Transform RootTransform;

    /// <summary>
    /// The speed of the shake. 
    /// </summary>
    [SerializeField, Range(0, 100)]
    float Frequency = 1;

    /// <summary>
    /// The minimum lateral offset of the shake.
    /// </summary>
    [SerializeField]
    float MinOffset = -5;

    /// <summary>
    /// The maximum lateral offset of the shake.
    /// </summary>
    [SerializeField]
    float MaxOffset = 5;

    /// <summary>
    /// The car shaking animation.
    /// </summary>
    /// <remarks>
    /// Recommended but not required to use 0 value.
    /// </remarks>
    [SerializeField, Range(0, 1)]
    float Amount;

    /// <summary>
    /// If greater than 0, the car shakes to the right side, to the left side otherwise. Changes with every update.
    /// </summary>
    /// <remarks>
    /// The initial value can change effect's starting position.
    /// </remarks>
    float direction = 1f; 

    /// <summary>
    /// If true, it previews the animation in the Editor.
    /// </summary>
    /// <remarks>
    /// The assignment is still required, may not be disabled in the release build.
    /// </remarks>
    [SerializeField]
    bool PreviewInEditor = false;

    float previousValue;

    void LateUpdate()
    {
        if (!Application.isPlaying && !PreviewInEditor) return;
        if (RootTransform == null) return;

        float frequency = Frequency;
        bool onePositionFrame = false;
        // When Frequency exceeds the frame rate, each frame jumps between the two extremes instead
        // of stepping.
        float frameRate = 1f / Time.deltaTime;

        // Не можем смещать окно быстрее, чем обновляем UI
        if(frequency > frameRate)
        {
            frequency = frameRate;
            onePositionFrame = true;
        }
            

        // Вычисляем следующее положение
        float value = 0;
        if (onePositionFrame)
        {
            value = direction > 0 ? 1 : 0;
            direction = -direction;
        }
        else
        {
            // value bounces between 0 and 1 as a triangle wave, and overshoot is reflected. For
            // example, 0.9 + 0.3 becomes 0.8 and the direction flips.
            value = previousValue + direction * Time.deltaTime * frequency;
            // отзеркаливаем значение, когда оно выходит за пределы (0, 1)
            if (value >= 1f)
            {
                value = 2f - value;
                direction = -direction;
            }
            if (value <= 0)
            {
                value = -value;
                direction = -direction;
            }
        }

        // Интерполяция смещения к заданному положению
        float offset = Mathf.SmoothStep(MinOffset, MaxOffset, value) * Amount;
        RootTransform.transform.localPosition = new Vector3(0, offset, 0);

        previousValue = value;
    }
}

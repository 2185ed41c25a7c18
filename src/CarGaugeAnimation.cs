using UnityEngine;

/// <summary>
/// Handles car gauge animation movement.
/// </summary>
[ExecuteInEditMode]
public class CarGaugeAnimation : MonoBehaviour
{
    /// <summary>
    /// The indicator sprite.
    /// </summary>
    [SerializeField]
    Transform Pin;

    /// <summary>
    /// The value that indicates the arrow position.
    /// </summary>
    [SerializeField, Range(0, 1)]
    float PinPosition;

    /// <summary>
    /// The angle of the arrow when its position is 0.
    /// </summary>
    [SerializeField]
    float MinRotation = -30f;

    /// <summary>
    /// The angle of the arrow when its position is 1.
    /// </summary>
    [SerializeField]
    float MaxRotation = 30f;

    void LateUpdate()
    {
        // Maps PinPosition linearly onto the angle range. With the defaults, 0.5 gives 0° and 0.75
        // gives 15°. This sets the world rotation, not the local one.
        Pin.transform.eulerAngles = new Vector3(0f, 0f, Mathf.Lerp(MinRotation, MaxRotation, PinPosition));
    }
}

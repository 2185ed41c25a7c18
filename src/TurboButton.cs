/*
 * Repeats a UI Button's click while it is held by pointer or by an arrow direction, starting
 * slowly and speeding up. A press resets the delay to InitialDelay. Each frame the delay shrinks
 * by Acceleration × InitialDelay per second down to MinDelay, and a click fires whenever the time
 * since the last one exceeds the delay. Arrow input clicks once on the press and starts repeating
 * from the next frame it is still held.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TurboButton : MonoBehaviour, IPointerDownHandler, IPointerClickHandler, IPointerUpHandler
{
    [SerializeField]
    private Button Button;
    [SerializeField]
    private float InitialDelay = 0.2f;
    [SerializeField]
    private float MinDelay = 0.03f;
    [SerializeField]
    private float Acceleration = 1;
    [SerializeField]
    private ArrowKeys ActivationKey;

    private float currentDelay;
    private bool wasKeyBeingPressed;
    private bool isPressing;
    private float timeSinceLastActivation;
    private PointerEventData eventData;

    /// <summary>
    /// A plain click only restarts the repeat timer.
    /// </summary>
    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        timeSinceLastActivation = 0;
    }

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        isPressing = true;
        timeSinceLastActivation = 0;
        currentDelay = InitialDelay;
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        isPressing = false;
    }

    void Reset()
    {
        Button = GetComponent<Button>();
    }

    void Update()
    {
        // With InitialDelay 0.2 and Acceleration 1, the delay drops by 0.2 per second and reaches
        // MinDelay 0.03 after about 0.85 seconds. Unscaled time keeps this running even when the
        // time scale is zero.
        currentDelay -= Acceleration * InitialDelay * Time.unscaledDeltaTime;
        currentDelay = Mathf.Clamp(currentDelay, MinDelay, InitialDelay);

        UpdateInput();

        if (isPressing)
        {
            timeSinceLastActivation += Time.unscaledDeltaTime;
            if (timeSinceLastActivation > currentDelay)
            {
                RaiseClick();
            }
        }
    }

    private void UpdateInput()
    {
        var keyPressed = KeyPressed();
        if (keyPressed)
        {
            RaiseClick();
        }

        var keyBeingPressed = KeyBeingPressed();
        // Holding starts only if the key was already down on the previous frame, so the first
        // click comes from KeyPressed and repeats begin after InitialDelay. Releasing the key also
        // ends a hold begun by the pointer.
        if (wasKeyBeingPressed)
        {
            if (keyBeingPressed)
            {
                if (!isPressing)
                {
                    isPressing = true;
                    timeSinceLastActivation = 0;
                    currentDelay = InitialDelay;
                }
            }
            else
            {
                isPressing = false;
            }
        }
        wasKeyBeingPressed = keyBeingPressed;
    }

    private bool KeyPressed()
    {
        if (ActivationKey == ArrowKeys.None)
            return false;

        // Both key checks need the axis to pass 0.25 in the key's direction.
        var axis = InputManager.GetAxis2DDown();
        switch (ActivationKey)
        {
            case ArrowKeys.Left:
                return axis.x < -0.25f;
            case ArrowKeys.Right:
                return axis.x > 0.25f;
            case ArrowKeys.Up:
                return axis.y > 0.25f;
            case ArrowKeys.Down:
                return axis.y < -0.25f;
            default:
                return false;
        }
    }

    private bool KeyBeingPressed()
    {
        if (ActivationKey == ArrowKeys.None)
            return false;

        switch (ActivationKey)
        {
            case ArrowKeys.Left:
                return Input.GetAxisRaw("Horizontal") < -0.25f;
            case ArrowKeys.Right:
                return Input.GetAxisRaw("Horizontal") > 0.25f;
            case ArrowKeys.Up:
                return Input.GetAxisRaw("Vertical") > 0.25f;
            case ArrowKeys.Down:
                return Input.GetAxisRaw("Vertical") < -0.25f;
            default:
                return false;
        }
    }

    /// <summary>
    /// Does nothing when the button isn't interactable. Otherwise it reuses one PointerEventData
    /// for the button's click and restarts the repeat timer.
    /// </summary>
    private void RaiseClick()
    {
        if (!Button.IsInteractable())
            return;

        if (eventData == null)
            eventData = new PointerEventData(EventSystem.current);
        Button.OnPointerClick(eventData);
        timeSinceLastActivation = 0;
    }
}

/*
 * Image-based cursor that follows the mouse across a canvas and fades in or out. The static
 * methods let any code set the fade direction and mouse state, which all instances share.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomCursor : MonoBehaviour
{
    public float FadeSpeed = 2;

    private static bool isEnabled;
    private static float fadeDirection = 1;

    public static void MouseInputEnabled()
    {
        isEnabled = true;
    }

    public static void MouseInputDisabled()
    {
        isEnabled = false;
    }

    public static void FadeIn()
    {
        fadeDirection = 1;
    }

    public static void FadeOut()
    {
        fadeDirection = -1;
    }

    private Canvas canvas;
    private Image image;
    private float alpha = 1;

    private void Start()
    {
        // On Android and iOS players the cursor object turns itself off; on other platforms
        // outside the editor the system cursor is hidden.
        if (!Application.isEditor &&
            (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.IPhonePlayer))
        {
            gameObject.SetActive(false);
            return;
        }

        if (!Application.isEditor)
        {
            Cursor.visible = false;
        }

        canvas = GetComponentInParent<Canvas>();
        image = GetComponent<Image>();
    }

    private void Update()
    {
        // The screen position is mapped through the canvas camera, and z is set to 0.
        Vector3 mousePosition = canvas.worldCamera.ScreenToWorldPoint(Input.mousePosition);
        mousePosition.z = 0f;
        transform.position = mousePosition;
        float fadeDirection = CustomCursor.fadeDirection;
        if (!isEnabled)
        {
            fadeDirection = -1;
        }

        // With mouse input disabled it always fades out.
        alpha += fadeDirection * FadeSpeed * Time.unscaledDeltaTime;
        // Alpha is clamped to 0..1. With FadeSpeed 2 and unscaled time, a full fade takes 0.5 s
        // even when the time scale is 0.
        alpha = Mathf.Clamp01(alpha);
        image.color = new Color(1, 1, 1, alpha);
    }
}

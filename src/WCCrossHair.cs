/*
 * Moves the on-screen crosshair with the mouse or a gamepad and fires shots. It tracks the trigger
 * colliders under it while control is on. A shot hits the first tracked object that has a
 * WCCharacterCollider above it. Enable and Disable switch control, and they set the cursor lock.
 */
using UnityEngine;
using System.Collections.Generic;

public class WCCrossHair : MonoBehaviour
{
    [SerializeField]
    GameObject Image;
    [SerializeField]
    AudioSource AudioSource;
    [SerializeField]
    AudioClip ShootSound;
    [SerializeField]
    float GamePadControlSpeed = 1;

    bool controlling;

    Canvas canvas;
    Rigidbody2D body;
    bool wasGamepad;

    /// <summary>
    /// Overlaps seen while control was on; destroyed entries are removed after each shot.
    /// </summary>
    List<Collider2D> colliders = new List<Collider2D>();

    public void EnableControl()
    {
        Image.SetActive(true);
        controlling = true;
        UnityEngine.Cursor.lockState = CursorLockMode.None;
    }

    public void DisableControl()
    {
        // Moves the body back to the world origin and forgets every overlap, so a stale target
        // cannot be hit once control returns.
        body.MovePosition(Vector2.zero);
        Image.SetActive(false);
        controlling = false;
        colliders.Clear();
        UnityEngine.Cursor.lockState = CursorLockMode.Locked;
    }

    void Awake()
    {
        Image.SetActive(false);
        canvas = GetComponentInParent<Canvas>();
        body = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        // While control is off, or while any window is open, the cursor is unlocked only if a
        // window is open, and no movement or shot is processed.
        if (!controlling || WindowManager.AnyWindowOpen)
        {
            if(WindowManager.AnyWindowOpen)
            {
                UnityEngine.Cursor.lockState = CursorLockMode.None;
            }
            else
            {
                UnityEngine.Cursor.lockState = CursorLockMode.Locked;
            }
            return;
        }

        UpdatePosition();
        UpdateShot();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (!controlling)
            return;

        colliders.Add(col);
    }

    void OnTriggerStay2D(Collider2D col)
    {
        // Picks up overlaps that began while control was off.
        if (controlling && !colliders.Contains(col))
            colliders.Add(col);
    }

    void OnTriggerExit2D(Collider2D col)
    {
        colliders.Remove(col);
    }

    void UpdatePosition()
    {
        Vector2 pos = Vector2.zero;
        if (InputManager.UsingGamepad)
        {
            // A gamepad moves the crosshair relative to where it is. On the first gamepad frame
            // after mouse use, it starts from (0,0) instead.
            if (wasGamepad)
            {
                pos = transform.position;
            }
            pos.x += InputManager.GetAxis("Horizontal") * GamePadControlSpeed;
            pos.y += InputManager.GetAxis("Vertical") * GamePadControlSpeed;
        }
        else
        {
            pos = canvas.worldCamera.ScreenToWorldPoint(UnityEngine.Input.mousePosition);
        }

        pos = LimitPosition(pos);

        body.MovePosition(pos);

        wasGamepad = InputManager.UsingGamepad;
    }

    /// <summary>
    /// Clamps to a box centred on the screen. Its height comes from a 16:9 height worked out from
    /// the width. For a 1920x1080 screen the half sizes are 864 and 432 pixels, so the box runs
    /// from (96,108) to (1824,972) before it is converted to world space.
    /// </summary>
    Vector2 LimitPosition(Vector2 pos)
    {
        Vector2 center = new Vector2(UnityEngine.Screen.width * 0.5f, UnityEngine.Screen.height * 0.5f);
        int x = UnityEngine.Screen.width;
        float y = UnityEngine.Screen.width * 0.5625f;

        Vector3 lowerLeft = canvas.worldCamera.ScreenToWorldPoint(center - new Vector2(x * 0.45f, y * 0.4f));
        Vector3 upperRight = canvas.worldCamera.ScreenToWorldPoint(center + new Vector2(x * 0.45f, y * 0.4f));

        pos.x = Mathf.Clamp(pos.x, lowerLeft.x, upperRight.x);
        pos.y = Mathf.Clamp(pos.y, lowerLeft.y, upperRight.y);

        return pos;
    }

    void UpdateShot()
    {
        if (!InputManager.GetButtonDown("Submit") && !InputManager.GetMouseButtonDown(0))
            return;

        AudioSource.PlayOneShot(ShootSound);

        // The loop stops at the first hit, so one shot hits at most one character even when
        // targets overlap.
        if (colliders.Count > 0)
        {
            for (int i = 0; i < colliders.Count; i++)
            {
                if (colliders[i] != null)
                {
                    var hit = colliders[i].GetComponentInParent<WCCharacterCollider>();
                    if (hit != null)
                    {
                        hit.Hit();
                        break;
                    }
                }
            }
        }

        CleanupColliders();
    }

    void CleanupColliders()
    {
        // A destroyed collider compares equal to null in Unity, so this drops targets destroyed
        // while still overlapped.
        colliders.RemoveAll((c) => c == null);
    }


    /// <summary>
    /// Unlocks the cursor so it is not left locked after the crosshair goes away.
    /// </summary>
    void OnDestroy()
    {
        UnityEngine.Cursor.lockState = CursorLockMode.None;
    }
}

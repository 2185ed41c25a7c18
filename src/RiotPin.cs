/*
 * Places a marker for an Assignment by mapping its location into anchored UI coordinates inside
 * the parent rect. Each frame it mirrors the call's critical state into the Animator. Once
 * officers are sent or the call times out, it plays an exit animation and destroys itself.
 * Initialize must run before the first Update, which reads call.
 */
using UnityEngine;
using UnityEngine.UI;

public class RiotPin : MonoBehaviour
{
    private Assignment call;
    private Animator animator;
    private bool removing;

    private static int EndingParameter = Animator.StringToHash("Ending");
    private static int ExitParameter = Animator.StringToHash("Exit");

    public void Initialize(Assignment call)
    {
        this.call = call;
        SetPosition(call.Location.Position);
    }

    // The call location is in the range [(0,0),(4000,3200)], with (0,0)
    // corresponding to the bottom left.
    private void SetPosition(Vector3 position)
    {
        // Range x:[-0.5,+0.5], y:[+0.5,-0.5].
        float relativeX = position.x / 4000.0f - 0.5f;
        // Example: position (1000,800) gives relativeX -0.25 and relativeY +0.25.
        float relativeY = 0.5f - position.y / 3200.0f;

        Rect map = (transform.parent.GetComponent<RectTransform>()).rect;
        // With an 800-wide parent rect, relativeX -0.25 becomes x = -200.
        float x = relativeX * map.width;
        float y = relativeY * map.height;

        this.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
    }

    void Awake()
    {
        this.animator = this.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        animator.SetBool(EndingParameter, call.IsCritical);

        RemoveIfNeeded();
    }

    private void RemoveIfNeeded()
    {
        // This guard stops Exit and Destroy from being requested again on every later frame while
        // the exit animation plays.
        if (removing)
        {
            return;
        }

        if (call.OfficersSent || call.TimedOut)
        {
            removing = true;

            GetComponent<Animator>().SetBool(ExitParameter, true);

            // The one-second delay leaves time for the exit animation before the object is
            // removed.
            Destroy(gameObject, 1.0f);
        }
    }
}

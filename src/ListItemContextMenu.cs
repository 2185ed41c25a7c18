/*
 * Context menu that, when shown, takes exclusive input focus and after a short delay moves under
 * the root transform to draw on top. When hidden, it returns to its original parent, sibling
 * index, local position and scale, then deactivates. Parent and index are recorded in Awake, and
 * position and scale on the first Show. Timed steps use Invoke with method names, so renaming
 * those methods stops them from running.
 */
using UnityEngine;

public class ListItemContextMenu : MonoBehaviour
{
    public bool IsVisisble { get; private set; } = false;

    private Animator animator;
    private Transform parent;
    private int siblingIndex;
    private bool initialized;

    private Vector3 position;
    private Vector3 scale;

    private bool hiding;

    private static int isVisibleHandle = Animator.StringToHash("IsVisible");

    private void Awake()
    {
        animator = GetComponent<Animator>();
        parent = transform.parent;
        siblingIndex = transform.GetSiblingIndex();
    }

    private void Initialize()
    {
        if (initialized)
        {
            return;
        }

        initialized = true;
        position = transform.localPosition;
        scale = transform.localScale;
    }

    public void Show()
    {
        if (IsVisisble)
        {
            return;
        }

        InputManager.GetExclusiveFocus(gameObject);

        IsVisisble = true;
        hiding = false;
        Initialize();
        // A Show during a hide in progress returns early, because IsVisisble stays true until
        // FinishHiding, so the menu still ends hidden.
        Invoke("StartAnimation", 0.15f);
    }

    private void StartAnimation()
    {
        animator.SetBool(isVisibleHandle, true);
        DetachFromParent();
    }

    public void Hide()
    {
        if (!IsVisisble || hiding)
        {
            return;
        }

        hiding = true;
        animator.SetBool(isVisibleHandle, false);

        // Focus is released only if this menu still holds it.
        if (InputManager.ExclusiveFocusHolder == gameObject)
        {
            InputManager.ReleaseExclusiveFocus();
        }

        Invoke("FinishHiding", 0.2f);
    }

    private void DetachFromParent()
    {
        transform.SetParent(transform.root);
        transform.SetAsLastSibling();
    }

    private void FinishHiding()
    {
        hiding = false;
        IsVisisble = false;
        transform.SetParent(parent);
        transform.SetSiblingIndex(siblingIndex);
        transform.localPosition = position;
        transform.localScale = scale;
        gameObject.SetActive(false);
    }
}

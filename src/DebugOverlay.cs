using UnityEngine;

/// <summary>
/// The debug tools shown over the game. Hide takes them off the screen, e.g. before a story scene
/// plays; it does nothing when no overlay exists.
/// </summary>
public class DebugOverlay : MonoBehaviour
{
    [SerializeField]
    private GameObject Root;

    private static DebugOverlay instance;

    public static void Hide()
    {
        if (instance == null)
        {
            return;
        }

        instance.Root.SetActive(false);
    }

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }
}

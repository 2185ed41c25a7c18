using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Skips a story scene or a video: a click on its button raises OnSkip while the button is enabled.
/// </summary>
public class SkipButton : MonoBehaviour
{
    [SerializeField]
    private Button Button;

    [SerializeField]
    private UnityEvent OnSkip;

    private bool isEnabled = true;

    public void Enable()
    {
        isEnabled = true;
        Button.interactable = true;
    }

    public void Disable()
    {
        isEnabled = false;
        Button.interactable = false;
    }

    public void Skip()
    {
        if (!isEnabled)
            return;

        OnSkip.Invoke();
    }

    private void Awake()
    {
        Button.onClick.AddListener(Skip);
    }
}

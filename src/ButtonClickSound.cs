/*
 * Plays a select sound when the button is selected or hovered and a click sound when it is
 * pressed, both through one AudioSource. The select sound is skipped while the source is still
 * playing, so a hover and a selection that come together play it once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonClickSound : MonoBehaviour, ISelectHandler, IPointerEnterHandler
{
    [SerializeField]
    private Button button;

    [SerializeField]
    private AudioSource audioSource;

    [SerializeField]
    private AudioClip ClickSound;

    [SerializeField]
    private AudioClip SelectSound;

    private bool isNoFocus;

    void ISelectHandler.OnSelect(BaseEventData eventData)
    {
        if (!button.IsInteractable())
            return;

        // Buttons with a NoFocusButton component play no select sound on selection, only on hover.
        if (!isNoFocus && SelectSound != null && button.interactable && !audioSource.isPlaying)
        {
            SoundUtility.Play(SelectSound, audioSource);
        }
    }

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        if (!button.IsInteractable())
            return;

        if (SelectSound != null && button.interactable && !audioSource.isPlaying)
        {
            SoundUtility.Play(SelectSound, audioSource);
        }
    }

    private void Awake()
    {
        isNoFocus = GetComponent<NoFocusButton>() != null;
        button.onClick.AddListener(OnClick);
    }

    private void Reset()
    {
        button = GetComponent<Button>();
        audioSource = GetComponent<AudioSource>();

        // Reset adds an AudioSource when none exists and turns playOnAwake off, so it stays silent
        // until a sound is requested.
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.playOnAwake = false;
        }
    }

    private void OnClick()
    {
        // No click sound plays when the object is inactive in the hierarchy.
        if (gameObject.activeInHierarchy)
        {
            SoundUtility.Play(ClickSound, audioSource);
        }
    }
}

/*
 * A list item that drives a Toggle: switching it on plays a sound, invokes OnSelected and sets the
 * animator's IsOn. Navigation switches on whichever item the event reports as selected. On enable,
 * only the item at sibling index 1 starts switched on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using TMPro;

public class ToggleListItem : ListUIItem, IMoveHandler
{
    [SerializeField] TextMeshProUGUI Target;
    [SerializeField] UnityEvent OnSelected;
    [SerializeField] AudioSource SelectSound;
    [SerializeField] Animator Animator;

    private Toggle toggle;
    private static int IsOnHash = Animator.StringToHash("IsOn");

    void IMoveHandler.OnMove(AxisEventData eventData)
    {
        ToggleListItem item = eventData.selectedObject.GetComponent<ToggleListItem>();
        // An item whose selected object has no ToggleListItem is left unchanged.
        if (item != null)
            item.toggle.isOn = true;
    }

    protected override void Awake()
    {
        base.Awake();
        toggle = GetComponent<Toggle>();
        // The listener is added in Awake, so OnEnable's change to isOn already triggers the sound
        // and OnSelected.
        toggle.onValueChanged.AddListener(OnValueChanged);
    }

    private void OnEnable()
    {
        toggle.isOn = transform.GetSiblingIndex() == 1;
        Animator.SetBool(IsOnHash, toggle.isOn);
    }

    private void OnValueChanged(bool value)
    {
        if (value)
            SelectSound.Play();
        if (value && OnSelected != null)
            OnSelected.Invoke();
        Animator.SetBool(IsOnHash, value);
    }
}

/*
 * List entry for one climax note. Initialize fills the title and short description, can trigger an
 * instant-enter animation, and stores a click callback. A click runs that callback first and then
 * the OnClicked event. IsNew reads and sets the active state of the new-icon object.
 */
using System;
using TMPro;
using UnityEngine;

public class ClimaxNoteItem : MapListItem
{
    [SerializeField]
    Animator Animator;
    [SerializeField]
    TextMeshProUGUI TitleText;
    [SerializeField]
    TextMeshProUGUI MessageText;
    [SerializeField]
    GameObject NewIcon;

    /// <summary>
    /// The animator parameter names are hashed once and shared by every item.
    /// </summary>
    static int EnterInstantlyParameter = Animator.StringToHash("EnterInstantly");
    static int NotifyParameter = Animator.StringToHash("Notify");

    public event MessageItemDelegate OnClicked;

    Action clickCallback;

    public bool IsNew
    {
        get
        {
            return NewIcon.activeSelf;
        }
        set
        {
            NewIcon.SetActive(value);
        }
    }

    public void Initialize(ClimaxNote note, bool enterInstantly, Action clickCallback)
    {
        TitleText.text = note.Name;
        MessageText.text = note.ShortDescription;
        this.clickCallback = clickCallback;

        // The instant-enter trigger is set only when asked for; otherwise the animator is left in
        // its normal state.
        if(enterInstantly)
            Animator.SetTrigger(EnterInstantlyParameter);

        HasMiHeight = true;
    }

    public void PlayNotify()
    {
        Animator.SetTrigger(NotifyParameter);
    }

    protected override void OnClick()
    {
        if (clickCallback != null)
            clickCallback();

        // The event is raised only if it has subscribers, after the stored callback has run.
        if(OnClicked != null)
            OnClicked();
    }
}

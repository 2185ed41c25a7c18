/*
 * Base class for the affairs window entries. Each of its three status flags is stored and also
 * copied into the Animator bool of the same name. Every time the entry is enabled, a subclass sets
 * the flags through CheckStatus, and the button is then made clickable only if none of them is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

public class AffairsButtonBase : ListUIItem
{
    [SerializeField]
    private Animator Animator;
    [SerializeField]
    private Button Button;

    private bool isUnknown;
    public bool IsUnknown
    {
        get { return isUnknown; }
        set
        {
            isUnknown = value;
            Animator.SetBool("Unknown", value);
        }
    }

    private bool isMissed;
    public bool IsMissed
    {
        get { return isMissed; }
        set
        {
            isMissed = value;
            Animator.SetBool("Missed", value);
        }
    }

    private bool isDefeated;
    public bool IsDefeated
    {
        get { return isDefeated; }
        set
        {
            isDefeated = value;
            Animator.SetBool("Defeated", value);
        }
    }

    protected virtual void CheckStatus()
    {
    }

    /// <summary>
    /// Unity calls this editor Reset callback, which fills both serialized references from
    /// components on the same GameObject.
    /// </summary>
    private void Reset()
    {
        Animator = GetComponent<Animator>();
        Button = GetComponent<Button>();
    }

    private void OnEnable()
    {
        CheckStatus();

        Button.interactable = (!IsUnknown && !IsMissed && !IsDefeated);
    }
}

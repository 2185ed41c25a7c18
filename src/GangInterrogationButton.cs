/*
 * An answer option in the interrogation list, animated through Animator triggers. The first
 * accepted click runs its callback once, plays Select and tells every sibling button under the
 * same parent to hide. Hidden buttons then shrink their layout height to zero over half a second
 * in Update. Further clicks, and clicks on hiding buttons, are ignored.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GangInterrogationButton : ListUIItem
{
    [SerializeField] private TextMeshProUGUI Text;
    [SerializeField] private Animator Animator;

    private Action callback;

    private LayoutElement element;
    private float initialHeight;

    private bool clicked;
    private bool isHiding;
    private float hideTimer;

    public int AnswerIndex { get; private set; }

    public void Initialize(string text, Action callback)
    {
        this.callback = callback;

        Text.text = text;

        element = GetComponent<LayoutElement>();
        // The height captured here is where the shrink starts.
        initialHeight = element.preferredHeight;

        Enter();
    }
    
    public void Exit()
    {
        Animator.SetTrigger("Exit");
    }
    
    protected override void OnClick()
    {
        // Only one click per button counts, and a hiding button cannot be chosen.
        if (clicked == true || isHiding == true)
        {
            return;
        }

        clicked = true;

        if (callback != null)
        {
            callback();
            callback = null;
        }

        Animator.SetTrigger("Select");

        // The parent's search also finds this button, so it is skipped.
        foreach (var button in transform.parent.GetComponentsInChildren<GangInterrogationButton>())
        {
            if (button != this)
            {
                button.Hide();
            }
        }
    }

    private void Enter()
    {
        Animator.SetTrigger("Enter");
    }

    private void Hide()
    {
        Animator.SetTrigger("Hide");

        isHiding = true;
    }

    private void Update()
    {
        if (isHiding == true && hideTimer < 1.0f)
        {
            // The timer grows by 2 per second, so it goes from 0 to 1 in 0.5 s. After 0.25 s the
            // height is half its start value. The clamp stops the timer at 1, which leaves the
            // height at exactly zero and ends the updates.
            hideTimer += Time.deltaTime * 2.0f;
            hideTimer = Mathf.Clamp01(hideTimer);

            element.preferredHeight = Mathf.Lerp(initialHeight, 0.0f, hideTimer);
        }
    }
}

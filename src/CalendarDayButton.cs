/*
 * A calendar cell that shows its day number in both text fields. It forwards select and click
 * events, with the stored day, to the callbacks given to Initialize.
 */
using System;
using TMPro;
using UnityEngine;

public class CalendarDayButton : ListUIItem
{
    [SerializeField]
    private TextMeshProUGUI Text1;
    [SerializeField]
    private TextMeshProUGUI Text2;

    private int day;
    private Action<int> selectCallback;
    private Action<int> clickCallback;

    /// <summary>
    /// Must run before the button is used. A null callback makes the matching event do nothing, and
    /// enabled only sets whether the Button can be pressed.
    /// </summary>
    public void Initialize(int day, bool enabled, Action<int> selectCallback, Action<int> clickCallback)
    {
        this.day = day;
        this.selectCallback = selectCallback;
        this.clickCallback = clickCallback;

        Text1.text = Text2.text = day.ToString();
        GetComponent<UnityEngine.UI.Button>().interactable = enabled;
    }

    protected override void OnClick()
    {
        if (clickCallback != null)
            clickCallback(day);
    }

    protected override void OnSelect()
    {
        if (selectCallback != null)
            selectCallback(day);
    }
}

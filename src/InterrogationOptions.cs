using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The answer buttons of a dialogue, all under ButtonsRoot, which GangInterrogationButton needs to
/// hide the others when one is chosen.
/// </summary>
public class InterrogationOptions : MonoBehaviour
{
    [SerializeField]
    private GangInterrogationButton ButtonTemplate;

    [SerializeField]
    private Transform ButtonsRoot;

    private List<GangInterrogationButton> buttons = new List<GangInterrogationButton>();

    /// <summary>
    /// The button enters below the others; callback runs once, when it is clicked.
    /// </summary>
    public void AddNewButton(string text, Action callback)
    {
        var button = Instantiate(ButtonTemplate.gameObject).GetComponent<GangInterrogationButton>();
        button.transform.SetParent(ButtonsRoot);
        button.transform.localScale = Vector3.one;
        button.gameObject.SetActive(true);
        button.Initialize(text, callback);
        buttons.Add(button);
    }

    /// <summary>
    /// Selects the first button, so the answers can be chosen without a mouse.
    /// </summary>
    public void SelectList()
    {
        if (buttons.Count > 0)
        {
            buttons[0].Select();
        }
    }

    /// <summary>
    /// Plays every button's exit animation; ClearButtons removes them afterwards.
    /// </summary>
    public void ExitAllButtons()
    {
        foreach (var button in buttons)
        {
            button.Exit();
        }
    }

    public void ClearButtons()
    {
        foreach (var button in buttons)
        {
            Destroy(button.gameObject);
        }
        buttons.Clear();
    }
}

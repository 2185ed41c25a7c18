/*
 * Shows a two-option text quest for a Riot at half game speed. The answers are shuffled, and on
 * close the callback receives the answer index behind the chosen option. A Show made while the
 * window is open is chained after the pending callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RiotTextQuestWindow : BaseWindowSingleton<RiotTextQuestWindow>
{
    [SerializeField]
    private TextMeshProUGUI Title;
    [SerializeField]
    private TextMeshProUGUI Description;
    [SerializeField]
    private Image QuestImage;
    [SerializeField]
    private TextMeshProUGUI[] OptionTexts;

    private Action<int> callback = null;
    private int selectedIndex = 0;

    private int[] answers = new int[2];

    public void Show(Riot quest, Action<int> callback)
    {
        if (gameObject.activeInHierarchy)
        {
            // The pending callback runs first when the current quest closes, then this Show is
            // called again; several queued calls nest in order.
            var tempCallback = this.callback;

            this.callback = (answer) =>
            {
                if (tempCallback != null)
                    tempCallback(answer);

                Show(quest, callback);
            };

            return;
        }


        this.callback = callback;
        Initailize(quest);
        Open();
    }

    protected override void OnOpen()
    {
        GameManager.TimeScale = 0.5f;
    }

    public void OnOptionSelected(int index)
    {
        selectedIndex = index;
        Close();
    }

    protected override void OnClose()
    {
        GameManager.TimeScale = 1f;

        var tempCallback = callback;
        if (tempCallback != null)
        {
            // The displayed slot is mapped back: if answers is {1,0}, picking option 0 reports
            // answer 1.
            tempCallback(answers[selectedIndex]);
            // If running the callback replaced it, for example through a queued Show, the
            // replacement is kept.
            if (callback == tempCallback)
                callback = null;
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    void Initailize(Riot riot)
    {
        Title.text = riot.Title;
        Description.text = riot.QuestText;
        QuestImage.sprite = riot.TextQuestImage;

        RandomizeAnswers();

        for (int i = 0; i < answers.Length; i++)
        {
            OptionTexts[i].text = riot.GetAnswerText(answers[i]);
        }
    }

    void RandomizeAnswers()
    {
        // Draws without replacement: if the first draw picks position 1, answers becomes {1,0}.
        var availableIndices = new List<int>(3) { 0, 1 };
        for (int i = 0; i < answers.Length; i++)
        {
            var index = UnityEngine.Random.Range(0, availableIndices.Count);
            answers[i] = availableIndices[index];
            availableIndices.RemoveAt(index);
        }
    }
}

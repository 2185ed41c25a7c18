/*
 * Presents a text quest with three answer options in shuffled order and returns the chosen answer
 * through a callback on close. A Show that arrives while the window is already active is queued by
 * wrapping the current callback, so the next quest opens after the current answer is delivered. A
 * tutorial popup appears once, on day 2, when tutorials are enabled.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TextQuestWindow : BaseWindowSingleton<TextQuestWindow>
{
    [SerializeField]
    TextMeshProUGUI Title;

    [SerializeField]
    TextMeshProUGUI Description;

    [SerializeField]
    Image QuestImage;

    [SerializeField]
    SVGImporter.SVGImage QuestVector;

    [SerializeField]
    TextMeshProUGUI[] OptionTexts;



    Action<TextQuestAnswers> callback;
    int selectedIndex;

    TextQuestAnswers[] answers = new TextQuestAnswers[3];

    bool shownTutorial;

    public void Show(TextQuest quest, Action<TextQuestAnswers> callback)
    {
        if (gameObject.activeInHierarchy)
        {
            Action<TextQuestAnswers> tempCallback = this.callback;
            // The wrapper first delivers the current quest's answer, then shows the queued quest.
            // Several queued quests nest in arrival order.
            this.callback = (answer) =>
            {
                if (tempCallback != null)
                    tempCallback(answer);
                Show(quest, callback);
            };
        }
        else
        {
            this.callback = callback;
            Initailize(quest);
            Open();
            ShowTutorial();
        }
    }
    public void OnOptionSelected(int index)
    {
        selectedIndex = index;
        Close();
    }

    protected override void OnClose()
    {
        var tempCallback = callback;
        if (tempCallback != null)
        {
            tempCallback(answers[selectedIndex]);
            // If the invoked callback installed a new callback, for example through a queued Show,
            // that one is kept.
            if (callback == tempCallback)
                callback = null;
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    private void Initailize(TextQuest quest)
    {
        Title.text = quest.Title + ": " + quest.Location.Name;
        // If the title with the location appended is longer than 30 characters, the title alone is
        // used.
        if(Title.text.Length > 30)
        {
            Title.text = quest.Title;
        }
        Description.text = quest.Description;


        // A vector image takes precedence. The sprite is set only when no vector image is given.
        if (quest.VectorImage != null)
        {
            QuestVector.enabled = true;
            QuestVector.vectorGraphics = quest.VectorImage;
        }
        else
        {
            QuestVector.enabled = false;
            QuestImage.sprite = quest.Image;
        }

        RandomizeAnswers();

        for (int i = 0; i < answers.Length; ++i)
        {
            OptionTexts[i].text = quest.GetAnswerText(answers[i]);
        }
    }

    private void RandomizeAnswers()
    {
        List<TextQuestAnswers> possibleAnswers = new List<TextQuestAnswers>(3);
        possibleAnswers.Add(TextQuestAnswers.Neutral);
        possibleAnswers.Add(TextQuestAnswers.Right);
        possibleAnswers.Add(TextQuestAnswers.Wrong);
        // Draws without replacement, so each of the three answers lands in exactly one option
        // slot. Option i shows answers[i], and selecting index i returns it.
        for (int i = 0; i < answers.Length; ++i)
        {
            int index = UnityEngine.Random.Range(0, possibleAnswers.Count);
            answers[i] = possibleAnswers[index];
            possibleAnswers.RemoveAt(index);
        }
    }

    private void ShowTutorial()
    {
        if (!GameSettings.Current.Tutorial.IsEnabled) return;
        if (GameManager.State.Day != 2) return;
        if (shownTutorial) return;
        shownTutorial = true;

        string title = TextDatabase.GetLocalizedText("TextQuestTutorialTitle");
        string text = TextDatabase.GetLocalizedText("TextQuestTutorial");
        string button = TextDatabase.GetLocalizedText("Proceed");
        GenericTutorialSingletonWindow.Instance.Show(title, text, button, null);
    }
}

/*
 * Drives the final day: it starts the day, stretches game time so the day lasts as long as the
 * music clip, and spawns short-lived fake assignments while the music plays. When the clip stops,
 * it shows one closing message chosen by the climax assault plan, and closing that leads to
 * loading the DayStart scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LastDayManager : MonoBehaviour
{
    public static LastDayManager Instance { get; private set; }

    [SerializeField]
    private AudioSource MusicSource;

    private List<FakeAssignment> assignments = new List<FakeAssignment>();

    private float time;

    private void Awake()
    {
        Instance = this;
    }

    private IEnumerator Start()
    {
        GameManager.StartTheDay();
        
        // Example: a 600-second day and a 150-second clip give a TimeScale of 4, so game time ends
        // together with the music.
        GameManager.TimeScale = GameManager.State.ActualDayLengthInSeconds / MusicSource.clip.length;

        while(MusicSource.isPlaying)
        {
            // The integer Range excludes the max, so each wait lasts 1 to 4 seconds; no more than
            // 5 fake assignments exist at once.
            yield return new WaitForSeconds(UnityEngine.Random.Range(1, 5));
            if (assignments.Count < 5)
            {
                FakeAssignment assignment = new FakeAssignment(false, null);
                assignments.Add(assignment);
            }
        }

        ShowMessages();
    }

    private void Update()
    {
        time += Time.deltaTime;
        // When Unity time runs faster than normal, the music jumps to the elapsed time, held 0.01
        // seconds short of the clip's end.
        if (Time.timeScale > 1)
        {
            MusicSource.time = Mathf.Clamp(time, 0, MusicSource.clip.length - 0.01f);
        }

        foreach(FakeAssignment assignment in assignments)
        {
            assignment.Update(Time.deltaTime * GameManager.TimeScale);
        }

        // Finished assignments are dropped after the loop, since removing inside the foreach would
        // break the enumeration.
        assignments.RemoveAll(item => item.IsFinished);
    }

    private void ShowMessages()
    {
        if (GameManager.State.Climax.AssaultPlan == AssaultPlans.CityHall)
        {
            string title = TextDatabase.GetLocalizedText("FinalMessageChaffeeTitle");
            string from = TextDatabase.GetLocalizedText("ChaffeeSenderName");
            string text = TextDatabase.GetLocalizedText("FinalMessageChaffee");

            // The reward is earned only when the first window's callback runs, and the money
            // window then loads the next scene.
            BaseWindowSingleton<GenericMessageWindow>.Instance.Show(title, from, text, "Messages/Climax/Chaffe Message", string.Empty, false, () =>
            {
                string reward = TextDatabase.GetLocalizedText("FinalMessageChaffeeMoney");

                GameManager.State.Jack.Earn(GameParametersDatabase.Instance.ClimaxChaffeReward);
                BaseWindowSingleton<MoneyRecievedWindow>.Instance.Show(title, from, reward, "Messages/Climax/Chaffe Money", GameParametersDatabase.Instance.ClimaxChaffeReward, string.Empty, LoadNextScene);
            });
        }
        else
        {
            string title = TextDatabase.GetLocalizedText("FinalMessageRogersTitle");
            string from = TextDatabase.GetLocalizedText("RogersSenderName");
            string text = TextDatabase.GetLocalizedText("FinalMessageRogers");

            BaseWindowSingleton<GenericMessageWindow>.Instance.Show(title, from, text, "Messages/Climax/Rogers Message", string.Empty, false, LoadNextScene);
        }
    }

    private void LoadNextScene()
    {
        GameLevelManager.LoadLevel("DayStart", true, null);
    }
}

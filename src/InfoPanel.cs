/*
 * Refreshes the HUD's day, clock and money each frame, rewriting text only when the tracked value
 * changes. The clock's colour also signals pause, shift end or slow motion.
 */
using UnityEngine;
using TMPro;

public class InfoPanel : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI Day;
    [SerializeField] TextMeshProUGUI Time;
    [SerializeField] TextMeshProUGUI Money;

    [SerializeField] Color SlowmoColor = Color.gray;
    [SerializeField] Color PausedColor = Color.red;

    int previousSeconds = -1;
    /// <summary>
    /// Nullable so the first comparison against the current language fails, forcing the initial
    /// write.
    /// </summary>
    SystemLanguage? language;
    /// <summary>
    /// Starts at 0, so a starting balance of exactly 0 leaves the Money text as set in the scene
    /// until it changes.
    /// </summary>
    int previousMoney;

    void Start()
    {
        UpdateDay();
    }

    void Update()
    {
        UpdateDay();
        UpdateTime();
        UpdateMoney();
    }
    
    void UpdateDay()
    {
        // The day label is rebuilt only on the first call or a language change, so it shows the
        // day current at that moment.
        if (language == GameSettings.Current.Language)
        {
            return;
        }
        
        language = GameSettings.Current.Language;
        Day.text = TextDatabase.GetLocalizedText("Day") + " " + GameManager.State.Day + ",";
    }
    
    void UpdateTime()
    {
        // Paused or finished takes priority over slow motion when choosing the clock colour.
        if (GameManager.IsPaused || GameManager.State.ShiftFinished)
        {
            Time.color = PausedColor;
        }
        else if (GameManager.TimeScale < 1f)
        {
            Time.color = SlowmoColor;
        }
        else
        {
            Time.color = Color.black;
        }
        
        var time = GameManager.State.TimeOfDay;
        var seconds = time.Second;

        // The text is rewritten only when the seconds component changes; the initial -1 forces the
        // first write.
        if (seconds != previousSeconds)
        {
            Time.text = time.ToString("HH:mm");
        }

        previousSeconds = seconds;
    }

    void UpdateMoney()
    {
        var money = GameManager.State.Jack.Money;
        if (money != previousMoney)
        {
            Money.text = TextFormatter.Money(money);
        }
        previousMoney = money;
    }
}

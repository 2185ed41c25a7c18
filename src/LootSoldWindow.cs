/*
 * Shows the sale price of loot sold through the mafia. The player either takes everything or
 * shares with personnel, and both choices are delegated to the loot before closing.
 */
using UnityEngine;
using TMPro;

public class LootSoldWindow : BaseWindowSingleton<LootSoldWindow>
{
    [SerializeField]
    private TextMeshProUGUI Message;
    [SerializeField]
    private TextMeshProUGUI Money;
    [SerializeField]
    private TextMeshProUGUI ShareButtonText;

    private Loot loot;

    public void Show(Loot loot)
    {
        this.loot = loot;
        Open();
        Initialize();
    }

    public void TakeEverything()
    {
        loot.TakeEverything();
        Close();
    }

    public void ShareWithPersonnel()
    {
        loot.ShareWithPersonnel();
        Close();
    }

    private void Initialize()
    {
        Message.text = string.Format(TextDatabase.GetLocalizedText("LootSoldMessage"), "<b>" + loot.Name + "</b>");
        Money.text = TextFormatter.Money(loot.SellPrice);
        // The share button shows the configured share percentage in its localized text.
        ShareButtonText.text = string.Format(TextDatabase.GetLocalizedText("LootShareButton"), GameParametersDatabase.Instance.LootSharePercentage);
    }
}

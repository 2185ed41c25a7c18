/*
 * Offers the player found loot: BringToStation just closes, while GiveToMafiaForSale hands the
 * loot to the mafia to sell. Show must store the loot before Initialize fills the title, image and
 * message.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LootFoundWindow : BaseWindowSingleton<LootFoundWindow>
{
    [SerializeField]
    private TextMeshProUGUI Title;
    [SerializeField]
    private Image LootImage;
    [SerializeField]
    private TextMeshProUGUI Message;
    [SerializeField]
    private Button SellButton;

    private Loot loot;

    public void Show(Loot loot)
    {
        this.loot = loot;
        Open();
        Initialize();
    }

    public void BringToStation()
    {
        Close();
    }

    public void GiveToMafiaForSale()
    {
        GameManager.State.Mafia.GiveLootToSell(loot);
        Close();
    }

    private void Initialize()
    {
        Title.text = loot.Name;
        LootImage.sprite = loot.Image;
        Message.text = string.Format(TextDatabase.GetLocalizedText("LootFoundMessage"), "<b>" + loot.Name + "</b>");
        // Selling is disabled while an official investigation is running.
        SellButton.interactable = !GameManager.State.OfficialInvestigation;
    }
}

/*
 * Debug buttons that raise or lower the player's money by a fixed Step and refresh the shown
 * amount; each does nothing until the game is initialized.
 */
using TMPro;
using UnityEngine;

public class DebugMoneyChanger : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI ValueText;
    [SerializeField] private int Step = 100;

    public void Add()
    {
        if (!GameManager.GameInitialized)
        {
            return;
        }

        var money = GameManager.State.Jack.Money + Step;
        money = Mathf.Clamp(money, 0, int.MaxValue);
        GameManager.State.Jack.Money = money;
        UpdateText();
    }

    public void Subtract()
    {
        if (!GameManager.GameInitialized)
        {
            return;
        }

        var money = GameManager.State.Jack.Money - Step;
        // Clamping at zero stops money going negative; with 50 and a Step of 100, -50 becomes 0.
        money = Mathf.Clamp(money, 0, int.MaxValue);
        GameManager.State.Jack.Money = money;
        UpdateText();
    }

    /// <summary>
    /// Start shows the amount once; after that the text changes only through Add or Subtract.
    /// </summary>
    private void Start()
    {
        UpdateText();
    }

    private void UpdateText()
    {
        if (!GameManager.GameInitialized)
        {
            return;
        }

        ValueText.text = TextFormatter.Money(GameManager.State.Jack.Money);
    }
}

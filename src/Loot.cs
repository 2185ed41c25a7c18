/*
 * A saved piece of mafia loot whose sell price is rolled once and kept. The player either keeps
 * the whole price or shares it for a team loyalty bonus. Either choice reports illegal activity
 * and removes the item from the mafia's loot list.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class Loot
{
    LootData data;

    /// <summary>
    /// Used by serialization. OnDeserialization must then be called to restore the data and the
    /// image.
    /// </summary>
    public Loot()
    {
    }

    public Loot(string lootId)
    {
        Initialize(LootDatabase.Instance[lootId]);
        DayFound = GameManager.State.Day;
    }

    public string Id { get; set; }
    public int DayFound { get; set; }

    public string Name
    {
        get
        {
            return TextDatabase.GetLocalizedText(Id + "_NAME");
        }
    }

    public int PriceMin
    {
        get
        {
            return data.PriceMin;
        }
    }

    public int PriceMax
    {
        get
        {
            return data.PriceMax;
        }
    }

    public int SellPrice { get; set; }

    [XmlIgnore]
    public Sprite Image { get; private set; }

    public void OnDeserialization()
    {
        Initialize(LootDatabase.Instance[Id]);
    }

    public void Initialize(LootData data)
    {
        this.data = data;
        Id = data.Id;
        Image = LootDatabase.GetImage(Id);

        // A zero price means it has not been rolled yet, so a loaded price is kept. Int Range
        // excludes the maximum, hence the +1 to make PriceMax reachable.
        if (SellPrice == 0)
        {
            SellPrice = UnityEngine.Random.Range(data.PriceMin, data.PriceMax + 1);
        }
    }

    public void TakeEverything()
    {
        GameManager.State.LabourUnion.ReportIllegalActivity();
        GameManager.State.Jack.Earn(SellPrice);
        GameManager.State.Employees.TeamLoyalty += GameParametersDatabase.Instance.LootNoShareTLPenalty;
        GameManager.State.Mafia.Loots.Remove(this);
    }

    public void ShareWithPersonnel()
    {
        GameManager.State.LabourUnion.ReportIllegalActivity();
        // Multiplying before dividing means integer division rounds only once: a price of 500 at
        // 40 percent earns 200.
        GameManager.State.Jack.Earn(SellPrice * GameParametersDatabase.Instance.LootSharePercentage / 100);
        GameManager.State.Employees.TeamLoyalty += GameParametersDatabase.Instance.LootShareTLBonus;
        GameManager.State.Mafia.Loots.Remove(this);
    }
}

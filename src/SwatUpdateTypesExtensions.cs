/*
 * Gives each SWAT upgrade type its localized description for a given level and applies the upgrade
 * to the SWAT state. Both methods throw for any type other than Effectiveness and Endurance.
 */
using System;

public static class SwatUpdateTypesExtensions
{
    public static string GetDescription(this SwatUpdateTypes upgrade, int level)
    {
        switch (upgrade)
        {
            case SwatUpdateTypes.Effectiveness:
                // The shown bonus grows linearly: at level 2, with SwatEffectivenessUpgrade at 5,
                // the text gets 10.
                return string.Format(TextDatabase.GetLocalizedText("SwatUpgradeEffectivenessDescription"), level * GameParametersDatabase.Instance.SwatEffectivenessUpgrade);
            case SwatUpdateTypes.Endurance:
                // The endurance text shows the value after this level, so level 2 displays 3.
                return string.Format(TextDatabase.GetLocalizedText("SwatUpgradeEnduranceDescription"), level + 1);
            default:
                throw new ApplicationException("Invalid Swat upgrade: " + upgrade);
        }
    }

    public static void Execute(this SwatUpdateTypes upgrade)
    {
        switch (upgrade)
        {
            case SwatUpdateTypes.Effectiveness:
                GameManager.State.Swat.UpgradePower();
                break;
            case SwatUpdateTypes.Endurance:
                GameManager.State.Swat.UpgradeEndurance();
                break;
            default:
                throw new ApplicationException("Invalid Swat upgrade: " + upgrade);
        }
    }
}

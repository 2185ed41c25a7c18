/*
 * Maps each mafia service to its price parameter and to its localized title and description; each
 * of the three switches covers CrimeTrap, InvestigationTrap and Threaten and throws
 * ApplicationException for any other value.
 */
using System;

public static class MafiaServicesExtensions
{
    /// <summary>
    /// Prices come from the parameters database at call time, so CanBuyService and BuyService see
    /// the same current value.
    /// </summary>
    public static int GetPrice(this MafiaServices service)
    {
        switch (service)
        {
            case MafiaServices.CrimeTrap:
                return GameParametersDatabase.Instance.MafiaCrimeTrapPrice;

            case MafiaServices.InvestigationTrap:
                return GameParametersDatabase.Instance.MafiaInvestigationTrapPrice;

            case MafiaServices.Threaten:
                return GameParametersDatabase.Instance.MafiaThreatenPrice;

            // An unlisted enum value, such as a cast integer, ends here.
            default:
                throw new ApplicationException("Invalid mafia service: " + service);
        }
    }

    /// <summary>
    /// Returns localized text looked up by key on each call; nothing is cached.
    /// </summary>
    public static string GetTitle(this MafiaServices service)
    {
        switch (service)
        {
            case MafiaServices.CrimeTrap:
                return TextDatabase.GetLocalizedText("MafiaCrimeTrapTitle");

            case MafiaServices.InvestigationTrap:
                return TextDatabase.GetLocalizedText("MafiaInvestigationTrapTitle");

            case MafiaServices.Threaten:
                return TextDatabase.GetLocalizedText("MafiaThreatenTitle");

            default:
                throw new ApplicationException("Invalid mafia service: " + service);
        }
    }

    /// <summary>
    /// Same key lookup as GetTitle, using the description keys.
    /// </summary>
    public static string GetDescription(this MafiaServices service)
    {
        switch (service)
        {
            case MafiaServices.CrimeTrap:
                return TextDatabase.GetLocalizedText("MafiaCrimeTrapDescription");

            case MafiaServices.InvestigationTrap:
                return TextDatabase.GetLocalizedText("MafiaInvestigationTrapDescription");

            case MafiaServices.Threaten:
                return TextDatabase.GetLocalizedText("MafiaThreatenDescription");

            default:
                throw new ApplicationException("Invalid mafia service: " + service);
        }
    }
}

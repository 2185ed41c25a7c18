/*
 * Maps each deputy service to its price from game parameters and to localized title and
 * description text. Text keys are built from the enum name plus a suffix, so PoliceAcademy looks
 * up "PoliceAcademyTitle" and "PoliceAcademyDescription". Each method throws ApplicationException
 * for a value outside the five listed services, so a new service needs a case in every method.
 */
using System;
using UnityEngine;

public static class DeputyServicesExtensions
{
    public static int GetPrice(this DeputyServices service)
    {
        switch (service)
        {
            case DeputyServices.PoliceAcademy: return GameParametersDatabase.Instance.PoliceAcademyPrice;
            case DeputyServices.Barbecue: return GameParametersDatabase.Instance.BarbecuePrice;
            case DeputyServices.HireSnitch: return GameParametersDatabase.Instance.HireSnitchPrice;
            case DeputyServices.BuyNames: return GameParametersDatabase.Instance.BuyNamesPrice;
            case DeputyServices.BuySilence: return GameParametersDatabase.Instance.BuySilencePrice;
            default:
                throw new ApplicationException("Invalid deputy service: " + service);
        }
    }

    public static string GetTitle(this DeputyServices service)
    {
        switch (service)
        {
            case DeputyServices.PoliceAcademy:
            case DeputyServices.Barbecue:
            case DeputyServices.HireSnitch:
            case DeputyServices.BuyNames:
            case DeputyServices.BuySilence:
                // The explicit case list stops unknown values from reaching the text lookup, and
                // the concatenation uses the enum's name, not its number.
                return TextDatabase.GetLocalizedText(service + "Title");
            default:
                throw new ApplicationException("Invalid deputy service: " + service);
        }
    }

    public static string GetDescription(this DeputyServices service)
    {
        switch (service)
        {
            case DeputyServices.PoliceAcademy:
            case DeputyServices.Barbecue:
            case DeputyServices.HireSnitch:
            case DeputyServices.BuyNames:
            case DeputyServices.BuySilence:
                return TextDatabase.GetLocalizedText(service + "Description");
            default:
                throw new ApplicationException("Invalid deputy service: " + service);
        }
    }
}

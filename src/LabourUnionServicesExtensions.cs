/*
 * Maps each labour union service to its configured price and to its localized title, description
 * and buy-message texts.
 */
using System;

public static class LabourUnionServicesExtensions
{
    public static int GetPrice(this LabourUnionServices service)
    {
        // Every enum value has a price here, and any other value throws. CanBuySerive and
        // BuyService both call this before their own switches.
        switch (service)
        {
            case LabourUnionServices.PoliticalViews:
                return GameParametersDatabase.Instance.LabourUnionServicePoliticalViewsPrice;

            case LabourUnionServices.NoMunicipal:
                return GameParametersDatabase.Instance.LabourUnionServiceNoMunicipalPrice;

            case LabourUnionServices.FireIllegally:
                return GameParametersDatabase.Instance.LabourUnionServiceFireIllegallyPrice;

            case LabourUnionServices.HireSnitch:
                return GameParametersDatabase.Instance.LabourUnionServiceHireSnitchPrice;

            default:
                throw new ApplicationException("Invalid service: " + service);
        }
    }

    public static string GetTitle(this LabourUnionServices service)
    {
        // The key uses the enum name, so PoliticalViews reads
        // LabourUnionServicePoliticalViewsTitle. The description and buy message follow the same
        // pattern.
        return TextDatabase.GetLocalizedText("LabourUnionService" + service + "Title");
    }

    public static string GetDescription(this LabourUnionServices service)
    {
        return TextDatabase.GetLocalizedText("LabourUnionService" + service + "Description");
    }

    public static string GetBuyMessage(this LabourUnionServices service)
    {
        return TextDatabase.GetLocalizedText("LabourUnionService" + service + "BuyMessage");
    }
}

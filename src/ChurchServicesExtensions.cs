/*
 * Maps ChurchServices values to prices from GameParametersDatabase and to localized title,
 * description and buy-message text. Only GetPrice validates the value and throws
 * ApplicationException for an unknown service. The text methods build a key for any value, so Pray
 * with "Title" gives "ChurchServicePrayTitle".
 */
using System;


public static class ChurchServicesExtensions
{
    public static int GetPrice( this ChurchServices service )
	{
		switch( service )
		{
		case ChurchServices.Bless:
			return GameParametersDatabase.Instance.ChurchServiceBlessPrice;
		case ChurchServices.ForgiveSins:
            return GameParametersDatabase.Instance.ChurchServiceForgiveSinsPrice;
		case ChurchServices.Burial:
            return GameParametersDatabase.Instance.ChurchServiceBurialPrice;
        case ChurchServices.BurialInAbsentia:
            return GameParametersDatabase.Instance.ChurchServiceBurialInAbsentiaPrice;
        case ChurchServices.Pray:
            return GameParametersDatabase.Instance.ChurchServicePrayPrice;
		case ChurchServices.TouchRelic:
            return GameParametersDatabase.Instance.ChurchServiceTouchRelicPrice;
		case ChurchServices.Homily:
			return GameParametersDatabase.Instance.ChurchServiceHomilyPrice;
		default:
			throw new ApplicationException( "Invalid service: " + service );
		}
	}


	public static string GetTitle( this ChurchServices service )
	{
		// There is no switch here, so an undefined numeric enum value puts its number in the key,
		// for example "ChurchService7Title".
		return TextDatabase.GetLocalizedText( "ChurchService" + service + "Title" );
	}


	public static string GetDescription( this ChurchServices service )
	{
		return TextDatabase.GetLocalizedText( "ChurchService" + service + "Description" );
	}


	public static string GetBuyMessage( this ChurchServices service )
	{
		return TextDatabase.GetLocalizedText( "ChurchService" + service + "BuyMessage" );
	}
}

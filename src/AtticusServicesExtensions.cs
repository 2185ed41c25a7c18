/*
 * Maps each AtticusServices value to a price read from GameParametersDatabase and to localized
 * title, description, hint and buy-message text. The text methods build the lookup key from a
 * fixed prefix, the enum member name and a suffix, so BigParty with "Title" gives
 * "AtticusServiceBigPartyTitle". Every method throws ApplicationException for any value outside
 * the five listed members, so adding an enum member means adding a case to each switch.
 */
using System;
using UnityEngine;


public static class AtticusServicesExtensions
{
	/// <summary>
	/// The price is read from the parameters singleton on every call rather than stored, so a
	/// changed parameter value shows up on the next call.
	/// </summary>
	public static int GetPrice( this AtticusServices service )
	{
		switch( service )
		{
		case AtticusServices.BigParty:
			return GameParametersDatabase.Instance.AtticusServiceBigPartyPrice;
		case AtticusServices.SafeFiring:
			return GameParametersDatabase.Instance.AtticusServiceSafeFiringPrice;
		case AtticusServices.OfficerSlot:
			return GameParametersDatabase.Instance.AtticusServiceOfficerSlotPrice;
		case AtticusServices.DetectiveSlot:
			return GameParametersDatabase.Instance.AtticusServiceDetectiveSlotPrice;
		case AtticusServices.SecretAccount:
			// SecretAccount is the only service whose price is a fixed 0 and not a database value.
			return 0;
		default:
			throw new ApplicationException( "Invalid Atticus service: " + service );
		}
	}


	public static string GetTitle( this AtticusServices service )
	{
		switch( service )
		{
			case AtticusServices.BigParty:
			case AtticusServices.SafeFiring:
			case AtticusServices.OfficerSlot:
			case AtticusServices.DetectiveSlot:
			case AtticusServices.SecretAccount:
				// The key depends on the enum member's name, so renaming a member changes the key
				// and needs a matching text entry.
				return TextDatabase.GetLocalizedText( "AtticusService" + service + "Title" );
 			default:
				throw new ApplicationException( "Invalid Atticus service: " + service );
		}
	}


	public static string GetDescription( this AtticusServices service )
	{
		switch( service )
		{
			case AtticusServices.BigParty:
			case AtticusServices.SafeFiring:
			case AtticusServices.OfficerSlot:
			case AtticusServices.DetectiveSlot:
			case AtticusServices.SecretAccount:
				return TextDatabase.GetLocalizedText( "AtticusService" + service + "Description" );
			default:
				throw new ApplicationException( "Invalid Atticus service: " + service );
		}
	}


	public static string GetHint( this AtticusServices service )
	{
		switch( service )
		{
			case AtticusServices.BigParty:
			case AtticusServices.SafeFiring:
			case AtticusServices.OfficerSlot:
			case AtticusServices.DetectiveSlot:
			case AtticusServices.SecretAccount:
				return TextDatabase.GetLocalizedText( "AtticusService" + service + "Hint" );
			default:
				throw new ApplicationException( "Invalid Atticus service: " + service );
		}
	}


	public static string GetBuyMessage( this AtticusServices service )
	{
		switch( service )
		{
			case AtticusServices.BigParty:
			case AtticusServices.SafeFiring:
			case AtticusServices.OfficerSlot:
			case AtticusServices.DetectiveSlot:
			case AtticusServices.SecretAccount:
				return TextDatabase.GetLocalizedText( "AtticusService" + service + "BuyMessage" );
			default:
				throw new ApplicationException( "Invalid Atticus service: " + service );
		}
	}
}

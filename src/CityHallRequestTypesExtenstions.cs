/*
 * Applies an accepted city hall request to the game state and supplies localized title,
 * description and approval text for each request type. ExecuteRequest adds one officer or
 * detective slot or raises Jack's salary by 10 percent. SwatUpgrade is not executed here and
 * throws ApplicationException, as does any value outside the four listed types. The text methods
 * map each type to a fixed key, so the keys do not follow the enum names.
 */
using System;
using UnityEngine;

public static class CityHallRequestTypesExtenstions 
{
    public static void ExecuteRequest( this CityHallRequestTypes request )
    {
        switch( request )
        {
            case CityHallRequestTypes.NewOfficer:
                GameManager.State.Employees.CopSlots++;
                break;
            case CityHallRequestTypes.NewDetective:
                GameManager.State.Employees.DetectivesSlots++;
                break;
            case CityHallRequestTypes.SwatUpgrade:
                // Callers need to handle SwatUpgrade through the Swat object's own methods instead
                // of calling this method for it.
                throw new ApplicationException( "Should upgrade SWAT buy explicitly using the methods on Swat object." );
            case CityHallRequestTypes.SalaryIncrease:
                // A 10 percent raise rounded to an int: a salary of 1234 gains 123.4, rounded to
                // 123, giving 1357.
                GameManager.State.Jack.Salary += Mathf.RoundToInt( 10.0f / 100.0f * GameManager.State.Jack.Salary );
                break;
            default:
                throw new ApplicationException( "Invalid City Hall request: " + request );
        }
    }

	/// <summary>
	/// Unlike the other text methods in this document, the keys here are written out in full for
	/// each case and are not built from the enum member's name.
	/// </summary>
	public static string GetTitle( this CityHallRequestTypes request )
	{
		switch( request )
		{
		case CityHallRequestTypes.NewOfficer:
			return TextDatabase.GetLocalizedText( "CityHallRequestVacancyOfficerTitle" );
		case CityHallRequestTypes.NewDetective:
			return TextDatabase.GetLocalizedText( "CityHallRequestVacancyDetectiveTitle" );
		case CityHallRequestTypes.SwatUpgrade:
			return TextDatabase.GetLocalizedText( "CityHallRequestSwatTitle" );
		case CityHallRequestTypes.SalaryIncrease:
			return TextDatabase.GetLocalizedText( "CityHallRequestSalaryTitle" );
		default:
			throw new ApplicationException( "Invalid City Hall request: " + request );
		}
	}

	public static string GetDescription( this CityHallRequestTypes request )
	{
		switch( request )
		{
		    case CityHallRequestTypes.NewOfficer:
			    return TextDatabase.GetLocalizedText( "CityHallRequestVacancyOfficerDescription" );
		    case CityHallRequestTypes.NewDetective:
			    return TextDatabase.GetLocalizedText( "CityHallRequestVacancyDetectiveDescription" );
		    case CityHallRequestTypes.SwatUpgrade:
			    return TextDatabase.GetLocalizedText( "CityHallRequestSwatDescription" );
		    case CityHallRequestTypes.SalaryIncrease:
			    return TextDatabase.GetLocalizedText( "CityHallRequestSalaryDescription" );
		    default:
			    throw new ApplicationException( "Invalid City Hall request: " + request );
		}
	}

	public static string GetApproveMessage( this CityHallRequestTypes request )
	{
		switch( request )
		{
		case CityHallRequestTypes.NewOfficer:
			return TextDatabase.GetLocalizedText( "CityHallRequestVacancyOfficerApproved" );
		case CityHallRequestTypes.NewDetective:
			return TextDatabase.GetLocalizedText( "CityHallRequestVacancyDetectiveApproved" );
		case CityHallRequestTypes.SwatUpgrade:
			return TextDatabase.GetLocalizedText( "CityHallRequestSwatApproved" );
		case CityHallRequestTypes.SalaryIncrease:
			return TextDatabase.GetLocalizedText( "CityHallRequestSalaryApproved" );
		default:
			throw new ApplicationException( "Invalid City Hall request: " + request );
		}
	}
}

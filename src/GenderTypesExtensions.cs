/*
 * Turns a gender into localized text, throwing for anything other than Male or Female.
 */
using System;
using UnityEngine;

public static class GenderTypesExtensions
{

    public static string GetText(this GenderTypes gender)
    {
        switch (gender) {
        case GenderTypes.Male:
            return TextDatabase.GetLocalizedText("GenderMale");
        case GenderTypes.Female:
            return TextDatabase.GetLocalizedText("GenderFemale");
        default:
            throw new ApplicationException("Invalid gender: " + gender);
        }
    }
}

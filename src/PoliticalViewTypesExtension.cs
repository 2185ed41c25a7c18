/*
 * Gives each political view its localized label and display color, and pairs the two non-neutral
 * views as opposites. Any value outside the listed cases throws an ApplicationException.
 */
using System;
using UnityEngine;

public static class PoliticalViewTypesExtension
{

    public static string GetText(this PoliticalViewTypes view)
    {
        switch (view) {
        case PoliticalViewTypes.Neutral:
            // Neutral uses the unknown-view text, so a neutral view is shown as unknown.
            return TextDatabase.GetLocalizedText("PoliticalViewUnknow");
        case PoliticalViewTypes.PoliticalView1:
            return TextDatabase.GetLocalizedText("PoliticalView1");
        case PoliticalViewTypes.PoliticalView2:
            return TextDatabase.GetLocalizedText("PoliticalView2");
        default:
            throw new ApplicationException("Unsupported political view: " + view);
        }
    }

    public static Color GetColor(this PoliticalViewTypes view)
    {
        switch (view) {
        case PoliticalViewTypes.Neutral:
            // Colors come from GameParametersDatabase, so that singleton must be loaded.
            return GameParametersDatabase.Instance.PolitivalViewUnknownColor;
        case PoliticalViewTypes.PoliticalView1:
            return GameParametersDatabase.Instance.PolitivalView1Color;
        case PoliticalViewTypes.PoliticalView2:
            return GameParametersDatabase.Instance.PolitivalView2Color;
        default:
            throw new ApplicationException("Unsupported political view: " + view);
        }
    }

    /// <summary>
    /// Neutral has no opposite and throws, so only PoliticalView1 or PoliticalView2 may be passed.
    /// </summary>
    public static PoliticalViewTypes GetOpposingView(this PoliticalViewTypes view)
    {
        switch (view) {
        case PoliticalViewTypes.PoliticalView1:
            return PoliticalViewTypes.PoliticalView2;
        case PoliticalViewTypes.PoliticalView2:
            return PoliticalViewTypes.PoliticalView1;
        default:
            throw new ApplicationException("Unsupported political view: " + view);
        }
    }
}

/*
 * Mafia entry. On each enable it shows the current family name and the new or old mafia image,
 * then sets the unknown and defeated flags. Clicking it opens the mafia services window.
 */
using TMPro;
using UnityEngine;

public class AffairsWindowMafiaButton : AffairsButtonBase
{
    [SerializeField]
    private TextMeshProUGUI Text;
    [SerializeField]
    private SVGImporter.SVGImage Image;
    [SerializeField]
    private SVGImporter.SVGAsset OldMafiaImage;
    [SerializeField]
    private SVGImporter.SVGAsset NewMafiaImage;

    protected override void CheckStatus()
    {
        Text.text = GameManager.State.Mafia.FamilyName;
        // The image is chosen again on every enable, so a switch to the new mafia appears the next
        // time this entry is enabled.
        if (GameManager.State.Mafia.IsNewMafia)
        {
            Image.vectorGraphics = NewMafiaImage;
        }
        else
        {
            Image.vectorGraphics = OldMafiaImage;
        }
        IsUnknown = !GameManager.State.Mafia.IsIntroduced;
        IsDefeated = GameManager.State.Mafia.IsEliminated;
    }

    protected override void OnClick()
    {
        BaseWindowSingleton<MafiaServicesWindow>.Instance.Open();
    }
}

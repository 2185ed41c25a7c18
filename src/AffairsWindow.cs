/*
 * Opens the affairs window and, when tutorials are enabled, shows the tutorial overlay for the
 * current day: the police station, city hall or mafia introduction.
 */
using UnityEngine;

public class AffairsWindow : BaseWindowSingleton<AffairsWindow>
{
    [SerializeField]
    private TutorialOverlay PoliceStationTutorialOverlay;
    [SerializeField]
    private TutorialOverlay CityHallTutorialOverlay;
    [SerializeField]
    private TutorialOverlay MafiaTutorialOverlay;

    /// <summary>
    /// The first overlay shown sets this flag, and nothing in this class clears it, so one window
    /// instance shows at most one of the three overlays. If two introduction days were equal, the
    /// earlier check wins (police station first, then city hall).
    /// </summary>
    private bool shownTutorial;

    public override void Open()
    {
        base.Open();
        ShowTutorial();
    }

    private void ShowTutorial()
    {
        if (!GameSettings.Current.Tutorial.IsEnabled)
        {
            return;
        }

        if (GameManager.State.Day == GameParametersDatabase.Instance.PoliceStationIntroductionDay &&
            !shownTutorial)
        {
            shownTutorial = true;
            PoliceStationTutorialOverlay.Show(null);
        }

        if (GameManager.State.Day == GameParametersDatabase.Instance.CityHallIntroductionDay &&
            !shownTutorial)
        {
            shownTutorial = true;
            CityHallTutorialOverlay.Show(null);
        }

        if (GameManager.State.Day == GameParametersDatabase.Instance.MafiaIntroductionDay &&
            !shownTutorial)
        {
            shownTutorial = true;
            MafiaTutorialOverlay.Show(null);
        }
    }
}

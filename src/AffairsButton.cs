/// <summary>
/// Each frame enables the affairs button only while the day has started, the shift is unfinished
/// and the current day is at least the police station introduction day. It starts disabled in
/// Awake, preloads the affairs window once when first allowed, and opens it on click.
/// </summary>
public class AffairsButton : NoFocusButton
{
    protected override void Awake()
    {
        base.Awake();

        Button.interactable = false;
    }

    protected override void OnClick()
    {
        BaseWindowSingleton<AffairsWindow>.Instance.Open();
    }

    private bool preloaded;

    private void Update()
    {
        Button.interactable = GameManager.DayStarted && !GameManager.State.ShiftFinished && CanBeShown;

        if (CanBeShown && !preloaded)
        {
            BaseWindowSingleton<AffairsWindow>.PreloadWindow();
            preloaded = true;
        }
    }

    public bool CanBeShown
    {
        get
        {
            return (GameManager.State.Day >= GameParametersDatabase.Instance.PoliceStationIntroductionDay);
        }
    }
}

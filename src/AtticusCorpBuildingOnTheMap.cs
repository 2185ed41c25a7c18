/// <summary>
/// Map building for Atticus Corp, clickable while Atticus is available. Enabling it also preloads
/// the Atticus services window that a click opens.
/// </summary>
public class AtticusCorpBuildingOnTheMap : ClickableBuildingSingleton<AtticusCorpBuildingOnTheMap>
{
    protected override bool IsAvailable
    {
        get { return GameManager.State.Atticus.IsAvailable; }
    }

    public override void Enable()
    {
        base.Enable();

        BaseWindowSingleton<AtticusServicesWindow>.PreloadWindow();
    }

    protected override void OnClick()
    {
        BaseWindowSingleton<AtticusServicesWindow>.Instance.Open();
    }
}

/// <summary>
/// Map building for the church, available only while the church is available and not eliminated.
/// Enabling it preloads the church mission dispatch window, while a click opens the church services
/// window.
/// </summary>
public class ChurchBuildingOnTheMap : ClickableBuildingSingleton<ChurchBuildingOnTheMap>
{
    protected override bool IsAvailable
    {
        get { return GameManager.State.Church.IsAvailable && !GameManager.State.Church.IsEliminated; }
    }

    public override void Enable()
    {
        base.Enable();

        DispatchWindowSingletone<ChurchMissionDispatchWindow>.PreloadWindow();
    }

    protected override void OnClick()
    {
        BaseWindowSingleton<ChurchServicesWindow>.Instance.Open();
    }
}

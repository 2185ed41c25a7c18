/*
 * Map building for city hall, available once city hall is introduced. Enabling it preloads the
 * requests window, and a click opens that window.
 */
using UnityEngine;

public class CityHallBuildingOnMap : ClickableBuildingSingleton<CityHallBuildingOnMap>
{
    [SerializeField]
    private Animator Notification;

    /// <summary>
    /// The hash is computed once and shared by all instances, so the per-frame SetBool does not
    /// hash the parameter name each time.
    /// </summary>
    private static int IsVisibleHash = Animator.StringToHash("IsVisible");

    protected override bool IsAvailable
    {
        get { return GameManager.State.CityHall.IsIntroduced; }
    }

    public override void Enable()
    {
        base.Enable();

        BaseWindowSingleton<CityHallRequestsWindow>.PreloadWindow();
    }

    protected override void OnClick()
    {
        BaseWindowSingleton<CityHallRequestsWindow>.Instance.Open();
    }

    private void Update()
    {
        UpdateNotification();
    }
    private void UpdateNotification()
    {
        // Checked every frame: the notification is visible only while a request can be sent and
        // the building is also interactable.
        var showNotification = GameManager.State.CityHall.CanSendARequest;
        Notification.SetBool(IsVisibleHash, showNotification && Interactable);
    }
}

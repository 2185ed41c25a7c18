/// <summary>
/// Singleton window that adds nothing to its base window.
/// </summary>
public class LabourUnionServicesWindow : BaseWindowSingleton<LabourUnionServicesWindow>
{
}

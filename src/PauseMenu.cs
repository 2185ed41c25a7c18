/// <summary>
/// The pause menu. PauseMenuActivator creates it once from "Prefabs/PauseMenu" and keeps it across
/// scenes.
/// </summary>
public class PauseMenu : BaseWindowSingleton<PauseMenu>
{
}

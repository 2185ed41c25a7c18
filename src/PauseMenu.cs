/// <summary>
/// The pause menu. PauseMenuActivator creates it once from "Prefabs/PauseMenu" and keeps it across
/// scenes.
/// </summary>
public class PauseMenu : BaseWindowSingleton<PauseMenu>
{
    /// <summary>
    /// The menu is kept across scenes, so it closes as the main menu loads.
    /// </summary>
    public void GoToMainMenu()
    {
        Close();
        GameLevelManager.LoadLevel("MainMenu");
    }
}

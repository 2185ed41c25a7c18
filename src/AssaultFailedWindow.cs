/*
 * Asks the player to retry or quit after a failed assault, fades the screen out, then closes and
 * hands the choice to the callback given to Show.
 */
using System;

public class AssaultFailedWindow : BaseWindowSingleton<AssaultFailedWindow>
{
    Action<bool> callback;
    /// <summary>
    /// Null until a choice is made; Retry and Quit ignore repeat clicks once it is set, so a second
    /// click during the fade does nothing.
    /// </summary>
    bool? retry;

    public void Show(Action<bool> callback)
    {
        this.callback = callback;
        retry = null;
        Open();
    }

    protected override void OnOpen()
    {
        ScreenFade.FadeIn();
        base.OnOpen();
    }

    protected override void OnClose()
    {
        base.OnClose();

        callback(retry.Value);
    }

    public void Retry()
    {
        if (retry != null)
            return;

        retry = true;
        ScreenFade.FadeOut(() =>
        {
            Close();
        });
    }

    public void Quit()
    {
        if (retry != null)
            return;

        retry = false;
        ScreenFade.FadeOut(() =>
        {
            Close();
            GameManager.GameOver();
            MusicManager.Instance.StopMusic(0f);
            GameLevelManager.LoadLevel("MainMenu", false, null);
        });
    }

}

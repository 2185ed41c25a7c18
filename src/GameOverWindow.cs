/*
 * Shows the game-over window with a message and an optional banner, fading the screen in as it
 * opens. GoToMainMenu ends the game, stops the music and loads the main menu only after the
 * fade-out finishes.
 */
using UnityEngine;
using TMPro;

public class GameOverWindow : BaseWindowSingleton<GameOverWindow>
{
    [SerializeField] TextMeshProUGUI Message;
    [SerializeField] GameObject GameOver;

    public void Show(string message, bool showGameOver)
    {
        Open();
        Message.text = message;
        GameOver.SetActive(showGameOver);
    }
    
    protected override void OnOpen()
    {
        ScreenFade.FadeIn();
        base.OnOpen();
    }

    public void GoToMainMenu()
    {
        // The teardown and scene load wait for the fade-out callback, so the screen is dark when
        // the level changes.
        ScreenFade.FadeOut(() =>
        {
            GameManager.GameOver();
            MusicManager.Instance.StopMusic(0f);
            GameLevelManager.LoadLevel("MainMenu", false, null);
        });        
    }
}

/*
 * Shows the menu options after a one-second delay and starts the game once when an item is chosen.
 * The crosshair is switched on or off every frame to match the current input device.
 */
using UnityEngine;
using System.Collections;

public class WCMenu : WCScreen
{
    [SerializeField]
    GameObject Options;

    bool startingGame;
    bool menuVisible;

    public void ItemSelected()
    {
        // Guards against a second selection starting the game twice.
        if (startingGame)
            return;
        startingGame = true;
        StartCoroutine(StartGameCoroutine());
    }

    void Awake()
    {
        Options.SetActive(false);
    }

    protected override IEnumerator DoScreenCoroutine()
    {
        yield return new WaitForSeconds(1);

        menuVisible = true;
        Options.SetActive(true);
    }

    void Update()
    {
        // Once the game is starting, Update returns here, so the crosshair stays as
        // StartGameCoroutine left it.
        if (startingGame || !menuVisible)
            return;

        if (InputManager.CurrentDevice == InputDevices.MouseAndKeyboard)
        {
            WildCorruptionist.CrossHair.EnableControl();
        }
        else
        {
            WildCorruptionist.CrossHair.DisableControl();
        }
    }

    IEnumerator StartGameCoroutine()
    {
        WildCorruptionist.CrossHair.DisableControl();
        GetComponent<CanvasGroup>().interactable = false;
        yield return new WaitForSeconds(1);
        WildCorruptionist.CrossHair.DisableControl();
        WildCorruptionist.GoToNextScreen(0);
    }
}

/*
 * Asks whether to play the tutorial and saves the choice, with Yes also resetting tutorial
 * progress. On close it either passes the callback on to the next tutorial window or calls it
 * directly.
 */
using UnityEngine;

public class TutorialStartWindow : BaseWindowSingleton<TutorialStartWindow> {
    [SerializeField]
    private GenericTutorialWindow NextWindow;
    private System.Action callback;

    public void Show(System.Action callback) {
        this.callback = callback;
        this.Open();
    }

    public void OnYes() {
        GameSettings.Current.Tutorial.IsEnabled = true;
        GameSettings.Current.Tutorial.ResetTutorials();
        GameSettings.Current.Save();
        this.Close();
    }

    public void OnNo() {
        GameSettings.Current.Tutorial.IsEnabled = false;
        GameSettings.Current.Save();
        this.Close();
    }

    protected override void OnClose() {
        base.OnClose();

        if (GameSettings.Current.Tutorial.IsEnabled) {
            NextWindow.Show(this.callback);
        } else {
            // No null check is made here, so Show must have received a non-null callback.
            this.callback();
        }
    }
}

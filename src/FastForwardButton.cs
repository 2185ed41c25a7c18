/*
 * Clicking toggles game time between normal speed and 30x. In the editor or in debug builds, F7
 * does the same and F6 toggles 0.2x slow motion. Each toggle returns to 1 from any other speed.
 */
using Rewired;
using UnityEngine;

public class FastForwardButton : NoFocusButton {
  protected override void OnClick() {
    ToggleFastForwrd();
  }

  private void Update() {
    if (!Application.isEditor && !Debug.isDebugBuild) {
      return;
    }

    if (Input.GetKeyDown(KeyCode.F6)) {
      ToggleSlowMo();
    }

    if (Input.GetKeyDown(KeyCode.F7)) {
      ToggleFastForwrd();
    }
  }

  private static void ToggleSlowMo() {
    if (Time.timeScale == 1) {
      Time.timeScale = 0.2f;
    } else {
      Time.timeScale = 1;
    }
  }

  private static void ToggleFastForwrd() {
    // Only an exact speed of 1 speeds up; from slow motion, a press restores normal speed first.
    if (Time.timeScale == 1) {
      if (StoryScenePlayer.IsPlaying) {
        Time.timeScale = 30;
      } else {
        Time.timeScale = 30;
      }
    } else {
      Time.timeScale = 1;
    }
  }
}

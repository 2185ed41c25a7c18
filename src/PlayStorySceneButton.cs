/*
 * Debug button that fills a dropdown with every story scene id at start. On click it hides the
 * debug overlay and plays the selected scene, fading the screen in when the scene finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayStorySceneButton : NoFocusButton {
  [SerializeField] private Dropdown DropDown;

  private void Start() {
    Initialize();
  }

  private void Initialize() {
    DropDown.ClearOptions();
    var options = new List<Dropdown.OptionData>();
    var storyScenes = StorySceneDatabase.Instance.GetAllStorySceneIds();
    foreach (var id in storyScenes) {
      var newOption = new Dropdown.OptionData();
      newOption.text = id;
      options.Add(newOption);
    }
    DropDown.AddOptions(options);
  }

  protected override void OnClick() {
    DebugOverlay.Hide();
    // The selected option's text is the scene id, since Initialize used each id as an option
    // label.
    var sceneId = DropDown.options[DropDown.value].text;
    StoryScenePlayer.PlayScene(sceneId, result => ScreenFade.FadeIn());
  }

  private void Update() {
    // The dropdown's last child is taken as its open list; when it has a Canvas, that canvas is
    // put on the "Overlay" sorting layer every frame.
    var canvas = DropDown.transform.GetChild(DropDown.transform.childCount - 1).GetComponent<Canvas>();
    if (canvas != null) {
      canvas.sortingLayerName = "Overlay";
    }
  }
}

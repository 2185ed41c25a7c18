/*
 * Plays the story scene named by SceneId at start, with no callback.
 */
using UnityEngine;

public class SceneTester : MonoBehaviour
{
    [SerializeField]
    private string SceneId = "S01";

    private void Start()
    {
        StoryScenePlayer.PlayScene(SceneId, null);
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button that loads another level when clicked; with SaveGame set the finished day is saved as the
/// level changes. A click is taken only once.
/// </summary>
[RequireComponent(typeof(Button))]
public class LoadLevelButton : MonoBehaviour
{
    [SerializeField]
    protected string LevelName;

    [SerializeField]
    protected bool SaveGame;

    private bool loading;

    protected Button Button { get; private set; }

    protected virtual void Awake()
    {
        Button = GetComponent<Button>();
        Button.onClick.AddListener(OnClick);
    }

    protected virtual void Update()
    {
    }

    protected virtual void OnClick()
    {
        OnClick(LevelName);
    }

    /// <summary>
    /// JustBeforeLoadLevel runs once the screen has faded out, right before the level loads.
    /// </summary>
    public void OnClick(string level)
    {
        if (loading)
        {
            return;
        }

        loading = true;
        Button.interactable = false;
        GameLevelManager.LoadLevel(level, SaveGame, JustBeforeLoadLevel);
    }

    protected virtual void JustBeforeLoadLevel()
    {
    }
}

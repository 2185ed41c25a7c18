/*
 * Scrolls the credits from position 0 toward 1 over ScrollTime seconds, then loads the main menu;
 * the public End is guarded so it loads only once.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsScreen : MonoBehaviour
{
    [SerializeField]
    private Credits Credits;

    [SerializeField]
    private float ScrollTime = 300f;

    private float time;
    private bool ended;

	public void Awake()
	{
		Credits.Initialize();
		Credits.SetPosition(0f);
	}

	void Update()
    {
        time += Time.deltaTime;

        // With the default 300 s, the position is 0.5 after 150 s. On the frame that ends the
        // scroll, the value can be slightly above 1.
        Credits.SetPosition(time / ScrollTime);

        if (time >= ScrollTime)
        {
            End();
        }
    }

    public void End()
    {
        if (ended)
        {
            return;
        }

        ended = true;
        GameLevelManager.LoadLevel("MainMenu");
    }
}

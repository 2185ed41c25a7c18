/// <summary>
/// Button that opens the investigations window. Each frame it is enabled only while a day is
/// running, the shift isn't finished, and either the introduction day has passed or an
/// investigation exists. The first time it becomes enabled, it preloads the window once.
/// </summary>
public class InvestigationsButton : NoFocusButton
{
	private bool preloaded;

	protected override void Awake()
	{
		base.Awake();
		Button.interactable = false;
	}

	protected override void OnClick()
	{
		InvestigationsWindow.Instance.Open();
	}

	private void Update()
	{
		Button.interactable = GameManager.DayStarted && !GameManager.State.ShiftFinished && (GameManager.State.Day > GameParametersDatabase.Instance.InvestigationIntroductionDay || GameManager.State.Investigations.Investigations.Count > 0);
		if (Button.interactable && !preloaded)
		{
			InvestigationsWindow.PreloadWindow();
			preloaded = true;
		}
	}
}

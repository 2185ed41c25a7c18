using UnityEngine;

/// <summary>
/// Sends detectives to an investigation; the first card sent becomes the lead detective.
/// </summary>
public class InvestigationDispatchWindow : DispatchWindowSingletone<InvestigationDispatchWindow>
{
	[SerializeField]
	private DetectiveCardList CardList;

	public override bool UsesDetectiveCardList
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// Detectives already working on a case are not listed.
	/// </summary>
	protected override void OnOpen()
	{
		CardList.Show(Assignment as Investigation, null, false);
	}

	/// <summary>
	/// Waits for the card list's hide to finish before the base close runs.
	/// </summary>
	public override void Close()
	{
		CardList.Hide(delegate
		{
			base.Close();
		});
	}
}

/*
 * Runs the arrest tutorial once, the first time the arrest window opens after tutorials apply. It
 * hides the card list while the tutorial shows. On close, it restores the list and recalls
 * returning detectives until two are available.
 */
using System;
using UnityEngine;

public class ArrestTutorials : MonoBehaviour
{
	[SerializeField]
	private ArrestDispatchWindow ArrestWindow;

	[SerializeField]
	private GenericTutorialWindow ArrestTutorialWindow;

	private void Awake()
	{
		// Only subscribes when tutorials are on, this one is unseen, and the day has reached the
		// investigation day.
		if (!GameSettings.Current.Tutorial.IsEnabled || GameSettings.Current.Tutorial.ShownArrest || GameManager.State.Day < GameParametersDatabase.Instance.InvestigationIntroductionDay)
		{
			return;
		}
		ArrestWindow.OnOpenEvent += new WindowEvent(this.ArrestWindowOpened);
	}

	private void ArrestWindowOpened()
	{
		if (GameSettings.Current.Tutorial.ShownArrest)
		{
			return;
		}
		// Marked and saved before showing, so later opens hit the early return above.
		GameSettings.Current.Tutorial.ShownArrest = true;
		GameSettings.Current.Save();
		ArrestWindow.DeactivateCardList();
		ArrestTutorialWindow.Show(new Action(()=>
		{
			DispatchWindowSingletone<ArrestDispatchWindow>.Instance.ActivateCardList();
		    var count = 0;
		    // Walks the shift in order: idle detectives count as-is, returning ones are brought
		    // back instantly; with one idle and one returning, the returning one is recalled.
		    foreach (var employee in GameManager.State.Employees.CurrentShift)
		    {
		        if (employee.IsDead || employee.Type != ResourceTypes.Detective)
		        {
		            continue;
		        }

		        if (employee.TravelTimer == 0f)
		        {
		            ++count;
		        }
		        else if (employee.TravelTimer > 0f && employee.IsGoingBack)
		        {
		            employee.GoBackInstantly();
                    ++count;
		        }

		        if (count >= 2)
		        {
		            break;
		        }
		    }
        }));
	}
}

/*
 * Shows the mafia war score as two piles of physics chips, one chip per point for each family,
 * plus a leader chip for whichever family is ahead. Start runs as a coroutine. It writes both
 * scores, and on the war's first day it shows a tutorial for the supported side and waits for it
 * to close. It then launches both throwing coroutines side by side. Two seconds later it either
 * shows the winner's message, whose confirmation loads the shift end level, or enables the
 * continue button that Awake disabled. TestMode overwrites the scores with 12 and 5.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class MafiaWarsScreen : MonoBehaviour
{
	[SerializeField]
	private GameObject SandsChipTemplate;

	[SerializeField]
	private Transform SandsEmittPoint;

	[SerializeField]
	private Transform SandsLeaderChipPosition;

	[SerializeField]
	private TextMeshProUGUI SandsPoints;

	[Space(20)]
	[SerializeField]
	private GameObject VargasChipTemplate;

	[SerializeField]
	private Transform VargasEmittPoint;

	[SerializeField]
	private Transform VargaLeaderChipPosition;

	[SerializeField]
	private TextMeshProUGUI VargasPoints;

	[Space(20)]
	[SerializeField]
	private GameObject LeaderChipTemplate;

	[SerializeField]
	private Button ContinueButton;

	[SerializeField]
	private bool TestMode;

	[SerializeField]
	private DeputyGenericTutorialWindow TutorialWindow;

	[SerializeField]
	private Vector3 PositionRandness = new Vector3(1f, 1f, 0f);

	public void GoToShift()
	{
		GameLevelManager.LoadLevel("ShiftEnd");
	}

	void Awake()
	{
		// The button is visible at once but stays disabled until Start finishes, and on the last
		// day of the wars it stays disabled while the message window takes over.
		ContinueButton.gameObject.SetActive(true);
		ContinueButton.interactable = false;
	}

	IEnumerator Start()
	{
		if (TestMode)
		{
			GameManager.State.Mafia.Wars.OldMafiaPoints = 12;
			GameManager.State.Mafia.Wars.NewMafiaPoints = 5;
		}

		SandsPoints.text = GameManager.State.Mafia.Wars.OldMafiaPoints.ToString();
		VargasPoints.text = GameManager.State.Mafia.Wars.NewMafiaPoints.ToString();

		if (GameManager.State.Day == GameParametersDatabase.Instance.MafiaWarsStartDay)
		{
			yield return new WaitForSeconds(1f);

			yield return StartCoroutine(ShowTutorial());
		}

		yield return new WaitForSeconds(1f);

		StartCoroutine(ThrowOldMafiaChips());

		StartCoroutine(ThrowNewMafiaChips());

		// This wait does not wait for the throwing coroutines. With 12 chips at up to 0.3 s each
		// plus 0.5 s, throwing can still be running when the message or button appears.
		yield return new WaitForSeconds(2f);

		if (GameManager.State.Mafia.Wars.IsLastDayOfWars)
        {
			string title;
			string message;
			string image;

			if (GameManager.State.Mafia.Wars.NewMafiaWon)
            {
				title = TextDatabase.GetLocalizedText("MafiaWarsVargasWonTitle");
				message = TextDatabase.GetLocalizedText("MafiaWarsVargasWonMessage");
				image = "Messages/MafiaWars/VargasWon";
			} else
            {
				title = TextDatabase.GetLocalizedText("MafiaWarsSandsWonTitle");
				message = TextDatabase.GetLocalizedText("MafiaWarsSandsWonMessage");
				image = "Messages/MafiaWars/SandsWon";
			}

			BaseWindowSingleton<GenericMessageWindow>.Instance.Show(title, image: image, message: message, confirmationCallback: GoToShift);
		} else
        {
			ContinueButton.interactable = true;
		}
	}

	private IEnumerator ShowTutorial()
	{
		var message = string.Empty;

		if (GameManager.State.Mafia.Wars.SupportingNewMafia)
		{
			message = TextDatabase.GetLocalizedText("MafiaWarsVargasTutorial");
		} else
		{
			message = TextDatabase.GetLocalizedText("MafiaWarsSandsTutorial");
		}
		
		bool showingTutorials = true;

		TutorialWindow.Show(message, true, 
			() => 
			{
				showingTutorials = false;
			});

		// Suspends until the tutorial's close callback clears the flag.
		yield return new WaitWhile(() => showingTutorials);
    }

	IEnumerator ThrowOldMafiaChips()
	{
		for (var i = 0; i < GameManager.State.Mafia.Wars.OldMafiaPoints; i++)
		{
			CreateChip(SandsChipTemplate, GetRandomPosition(SandsEmittPoint.position), speed: 0.7f);

			yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));
		}

		yield return new WaitForSeconds(0.5f);

		// Both sides use a strict comparison, so a tie produces no leader chip.
		if (GameManager.State.Mafia.Wars.OldMafiaPoints > GameManager.State.Mafia.Wars.NewMafiaPoints)
		{
			CreateChip(LeaderChipTemplate, SandsLeaderChipPosition.position);
		}
	}

	IEnumerator ThrowNewMafiaChips()
	{
		for (var i = 0; i < GameManager.State.Mafia.Wars.NewMafiaPoints; i++)
		{
			CreateChip(VargasChipTemplate, GetRandomPosition(VargasEmittPoint.position), speed: 0.7f);

			yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));
		}

		yield return new WaitForSeconds(0.5f);

		if (GameManager.State.Mafia.Wars.NewMafiaPoints > GameManager.State.Mafia.Wars.OldMafiaPoints)
		{
			CreateChip(LeaderChipTemplate, VargaLeaderChipPosition.position);
		}
	}

	private void CreateChip(GameObject template, Vector3 position, float speed = 0)
	{
		var instance = Instantiate(template);
		// SetParent keeps the world position, and the spawn position is then set explicitly.
		instance.transform.SetParent(transform);
		instance.transform.position = position;

		var rigidbody = instance.GetComponent<Rigidbody>();
		// Aims from the spawn point toward a random point within PositionRandness.x of the world
		// origin, scaled by speed. A spawn at (5, 0, 0) with speed 0.7 moves at roughly (-3.5, 0,
		// 0), and leader chips use speed 0, so they start still.
		rigidbody.velocity = (Random.insideUnitSphere * PositionRandness.x - position) * speed;
		// Random spin of up to 20 radians per second.
		rigidbody.angularVelocity = Random.insideUnitSphere * 20f;
	}

	private Vector3 GetRandomPosition(Vector3 position)
	{
		var randomPosition = Random.insideUnitSphere;

		// Each axis is scaled separately, so a zero component keeps all chips on that plane.
		position.x += randomPosition.x * PositionRandness.x;
		position.y += randomPosition.y * PositionRandness.y;
		position.z += randomPosition.z * PositionRandness.z;

		return position;
	}
}

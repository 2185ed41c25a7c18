/*
 * One murder of the event, built from SerialKillerData by Initialize and re-linked by Id after
 * load. It spawns a crime-scene assignment that sets FramesFound. Once its clue message is
 * received, it also spawns evidence assignments for the unchecked candidate locations in random
 * order. Image getters use the preloaded async requests when done and otherwise load
 * synchronously. StartTheDay clears the spawn flags so pins are offered again each day.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SVGImporter;

[Serializable]
public class SerialKillerMurder
{
	/// <summary>
	/// Private and restored from Id in OnDeserialization.
	/// </summary>
	private SerialKillerData data;

	private bool spawnedMurderPins;

	private bool spawnedEvidencePins;

	private ResourceRequest murderImageRequest;

	private ResourceRequest cardRequest;

	private ResourceRequest evidenceRequest;

	private ResourceRequest[] framesRequests;

	public SerialKillerMurder()
	{
		LocationsChecked = new List<bool>();
	}

	public string Id { get; set; }

	public int Number { get; set; }

	public Location Location { get { return new Location(LocationDatabase.Instance[data.LocationId]); } }

	public bool ClueFound { get; set; }

	public bool FramesFound { get; set; }

	public int RightFrameIndex { get { return data.RightFrameIndex; } }

	public int SelectedFrameIndex { get; set; }

	public int FrameOrderInSequence { get { return data.FrameOrder; } }

	public bool EvidenceFound { get; set; }

	public int EvidenceDay { get; set; }

	public float EvidenceTimeOfDay { get; set; }

	/// <summary>
	/// The search lasts until about the same hour next day, 0.1 hour early: evidence on day 4 at
	/// hour 6 times out on day 5 from hour 5.9, and on any day from 6 on.
	/// </summary>
	public bool EvidenceTimedOut { get { return GameManager.State.Day > EvidenceDay + 1 || (GameManager.State.Day > EvidenceDay && GameManager.State.HoursPassed >= EvidenceTimeOfDay - 0.1f); } }

	/// <summary>
	/// One flag per evidence location, set once a wrong location has been visited.
	/// </summary>
	public List<bool> LocationsChecked { get; set; }

	public string Message
	{
		get
		{
			return TextDatabase.GetLocalizedText(Id + "_MESSAGE");
		}
	}

	public SVGAsset MurderImage
	{
		get
		{
			// A request still loading falls back to a synchronous load.
			if (murderImageRequest != null && murderImageRequest.isDone)
			{
				return murderImageRequest.asset as SVGAsset;
			}

			return SerialKillerDatabase.GetMurderImage(Id);
		}
	}

	public SVGAsset CardImage
	{
		get
		{
			if (cardRequest != null && cardRequest.isDone)
			{
				return cardRequest.asset as SVGAsset;
			}

			return SerialKillerDatabase.GetCardImage(Id);
		}
	}

	public SVGAsset EvidenceImage
	{
		get
		{
			if (evidenceRequest != null && evidenceRequest.isDone)
			{
				return evidenceRequest.asset as SVGAsset;
			}

			return SerialKillerDatabase.GetEvidenceImage(Id);
		}
	}

	public string EvidenceText
	{
		get
		{
			if (Id == "MURDER5")
			{
				return TextDatabase.GetLocalizedText("SerialKillerEvidence5Text");
			}

			return string.Empty;
		}
	}

	/// <summary>
	/// Frames are numbered 1 to 3 and map to request slots 0 to 2.
	/// </summary>
	public SVGAsset GetFrame(int index)
	{
		if (framesRequests != null && framesRequests[index - 1].isDone)
		{
			return framesRequests[index - 1].asset as SVGAsset;
		}

		return SerialKillerDatabase.GetFrameImage(Id, index);
	}

	public void StartTheDay()
	{
		spawnedEvidencePins = false;
		spawnedMurderPins = false;

		SpawnInvestigationPin();
		SpawnEvidencePins();
	}

	public void Initialize(SerialKillerData data)
	{
		this.data = data;
		this.Id = data.Id;
		for (int i = 0; i < data.EvidenceLocationIds.Count; i++)
		{
			LocationsChecked.Add(false);
		}
	}

	public void OnMessageRecieved()
	{
		ClueFound = true;
		// An EvidenceDay of 0 means unset, so only the first message starts the evidence timer.
		if (EvidenceDay == 0)
		{
			EvidenceDay = GameManager.State.Day;
			EvidenceTimeOfDay = GameManager.State.HoursPassed;
			SpawnEvidencePins();
		}
	}

	public void OnDeserialization()
	{
		data = SerialKillerDatabase.Instance[Id];
	}

	public void SpawnInvestigationPin()
	{
		if (FramesFound || spawnedMurderPins)
		{
			return;
		}

		spawnedMurderPins = true;
		SerialKillerMurderAssignment assignment = new SerialKillerMurderAssignment(this, () =>
			{
				FramesFound = true;
			});
		DayManager.Instance.AddAssignmentInstanly(assignment);
	}

	public void SpawnEvidencePins()
	{
		if (EvidenceFound || !ClueFound || GameManager.State.SerialKiller.IsCollaboaratingWithFeds || EvidenceTimedOut || spawnedEvidencePins)
		{
			return;
		}

		spawnedEvidencePins = true;
		List<SerialKillerEvidenceAssignment> assignments = new List<SerialKillerEvidenceAssignment>();
		for (int i = 0; i < data.EvidenceLocationIds.Count; i++)
		{
			// Visited wrong locations are not offered again, and location numbers are 1-based, so
			// i = 0 is location 1.
			if (LocationsChecked[i]) continue;

			int locationIndex = i + 1;
			SerialKillerEvidenceAssignment assignment = new SerialKillerEvidenceAssignment(this, locationIndex, locationIndex == data.RightLocationIndex, OnDetectivesArrived);
			assignments.Add(assignment);
		}

		// Pins are added in shuffled order.
		while (assignments.Count > 0)
		{
			int randomIndex = UnityEngine.Random.Range(0, assignments.Count);
			SerialKillerEvidenceAssignment assignment = assignments[randomIndex];
			assignments.RemoveAt(randomIndex);
			DayManager.Instance.AddAssignmentInstanly(assignment);
		}

		ShowStartTutorial();
	}

	public void PreloadAssets()
	{
		murderImageRequest = SerialKillerDatabase.GetMurderImageAsync(Id);
		cardRequest = SerialKillerDatabase.GetCardImageAsync(Id);
		evidenceRequest = SerialKillerDatabase.GetEvidenceImageAsync(Id);
		framesRequests = new ResourceRequest[3];
		for (int i = 0; i < 3; ++i)
		{
			framesRequests[i] = SerialKillerDatabase.GetFrameImageAsync(Id, i + 1);
		}
	}

	private void OnDetectivesArrived(int index)
	{
		if (index == data.RightLocationIndex)
		{
			EvidenceFound = true;
		}
		else
		{
			// A wrong location is marked so later spawns skip it.
			LocationsChecked[index - 1] = true;
		}
	}

	public Location GetLocation(int index)
	{
		return new Location(LocationDatabase.Instance[data.EvidenceLocationIds[index - 1]]);
	}

	private void ShowStartTutorial()
	{
		// The tutorial prompt appears only on the event's start day, a tenth of an hour later, and
		// the answer is saved to settings.
		if (GameManager.State.Day != GameParametersDatabase.Instance.SerialKillerStartDay)
		{
			return;
		}

		DayManager.Instance.ScheduleAction(GameManager.State.HoursPassed + 0.1f, () =>
		{
			string message = TextDatabase.GetLocalizedText("SerialKillerTutorial1Message");
			BaseWindowSingleton<DeputyTutorialStartWindow>.Instance.Show(message,
				(answer) =>
				{
					GameSettings.Current.Tutorial.SerialKillerEnabled = answer;
					GameSettings.Current.Tutorial.SerialKillerNotebookShown = false;
					GameSettings.Current.Save();
				});
		});
	}
}

/*
 * Board where found evidence frames are arranged into a crime sequence. The row starts with a
 * begin frame, holds one slot per entry of the investigation's wall list and ends with an end
 * frame; a grid below holds the remaining found frames. Show stores the investigation and starts
 * the Initialize coroutine, which builds both lists and only then sets initialized, so Update
 * ignores input until it finishes. While the sequence is unsolved, each frame Update handles group
 * switching and the bulk return, then copies the row's frame ids back into the investigation and
 * checks the solution. Frames move between the lists only through ChangeListCoroutine, which the
 * changingLists flag limits to one move at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InvestigationScreen : BaseWindowSingleton<InvestigationScreen>
{
	[Space(20f)]
	[SerializeField]
	private Image MainImage;

	[SerializeField]
	private TextMeshProUGUI Title;

	[SerializeField]
	private TextMeshProUGUI Description;

	[Space(20f)]
	[SerializeField]
	private GameObject GangInfoRoot;

	[SerializeField]
	private Image GangLogo;

	[SerializeField]
	private Image GangMemberPortrait;

	[Space(20f)]
	[SerializeField]
	private TextMeshProUGUI[] Witnesses;

	[SerializeField]
	private TextMeshProUGUI ClueText;

	[SerializeField]
	private Toggle FirstClueOption;

	[Space(20f)]
	[SerializeField]
	private InvestigationFrame FrameTemplate;

	[SerializeField]
	private Transform FrameSlotTemplate;

	[SerializeField]
	private Transform CrimeSequenceList;

	[SerializeField]
	private Transform FramesGrid;

	[SerializeField]
	private SequenceSolvedWindow SolvedWindow;

	/// <summary>
	/// Navigation groups cycled by Next and Previous. UpdateHints treats index 0 as the frames grid
	/// and index 1 as the sequence row.
	/// </summary>
	[SerializeField]
	private UIGroupNavigation[] Groups;

	[SerializeField]
	private GameObject PutOnSequenceHint;

	[SerializeField]
	private GameObject PutBackHint;

	[SerializeField]
	private GameObject ClearAllHint;

	[SerializeField]
	private AudioSource FramePickSound;

	[SerializeField]
	private AudioSource FramePutSound;

	[NonSerialized]
	private Investigation investigation;

	private Action closeCallback;

	private int currentGroup;

	/// <summary>
	/// Stays false from Show until Initialize ends, so frames revealed with delays are never read
	/// or moved half built.
	/// </summary>
	private bool initialized;

	/// <summary>
	/// True for the whole of a move, including the frame it waits. A move started meanwhile does
	/// nothing in ChangeListCoroutine, or waits in SendFrameWhenFree.
	/// </summary>
	private bool changingLists;

	public Investigation Investigation
	{
		get
		{
			return investigation;
		}
	}

	public void Show(Investigation investigation, Action callback = null)
	{
		closeCallback = callback;
		initialized = false;
		this.investigation = investigation;
		currentGroup = 0;
		Open();
		StartCoroutine(Initialize());
	}

	/// <summary>
	/// The index comes straight from the clue toggles and is used as-is, so it must lie within
	/// Clues.
	/// </summary>
	public void SelectedClueChanged(int index)
	{
		if (investigation != null)
		{
			ClueText.text = investigation.Clues[index];
		}
	}

	public void ActivateCurrentGroup()
	{
		Groups[currentGroup].Activate(false);
		UpdateHints();
	}

	public void DeactivateCurrentGroup()
	{
		Groups[currentGroup].Deactivate();
	}

	public void SendFrameToOtherList(InvestigationFrameSlot slot)
	{
		StartCoroutine(ChangeListCoroutine(slot));
	}

	public void UpdateNavigationGroups()
	{
		StartCoroutine(UpdateNavigationGroupsInternal());
	}

	private IEnumerator UpdateNavigationGroupsInternal()
	{
		// Waiting one frame lets reparenting and Destroy calls take effect before navigation is
		// rebuilt and the hints are refreshed.
		yield return 0;
		CrimeSequenceList.GetComponent<UIGroupNavigation>().ForceFixNavigation();
		CrimeSequenceList.GetComponent<UIGroupNavigation>().FixSelection();
		FramesGrid.GetComponent<UIGroupNavigation>().ForceFixNavigation();
		FramesGrid.GetComponent<UIGroupNavigation>().FixSelection();
		UpdateHints();
	}

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Update()
	{
		base.Update();
		// Once the sequence is solved, input handling and solution checks stop for this screen.
		if (investigation != null && initialized && !investigation.SequenceIsSolved)
		{
			UpdateInput();
			UpdateSolution();
		}
	}

	private void UpdateInput()
	{
		if (InputManager.GetButtonDown("Next"))
		{
			DeactivateCurrentGroup();
			currentGroup++;
			// Groups wrap around: with three groups, Next from 2 goes to 0 and Previous from 0
			// goes to 2.
			if (currentGroup > Groups.Length - 1)
			{
				currentGroup = 0;
			}
			ActivateCurrentGroup();
		}
		else if (InputManager.GetButtonDown("Previous"))
		{
			DeactivateCurrentGroup();
			currentGroup--;
			if (currentGroup < 0)
			{
				currentGroup = Groups.Length - 1;
			}
			ActivateCurrentGroup();
		}
		else if (InputManager.GetButtonDown("Action1"))
		{
			// Child 0 is the begin frame and the last child is the end frame, so only children 1
			// to childCount-2 are slots. Each filled slot gets its own coroutine, and these wait
			// on changingLists so they move one after another.
			for (int i = 1; i < CrimeSequenceList.childCount - 1; i++)
			{
				InvestigationFrameSlot component = CrimeSequenceList.GetChild(i).GetComponent<InvestigationFrameSlot>();
				if (component.Frame != null)
				{
					StartCoroutine(SendFrameWhenFree(component));
				}
			}
		}
	}

	private IEnumerator SendFrameWhenFree(InvestigationFrameSlot slot)
	{
		// Polls once per frame until no move is in progress.
		while (changingLists)
		{
			yield return null;
		}
		// A frame moved meanwhile, by a click or an earlier press, leaves nothing to send.
		if (slot.Frame != null)
		{
			yield return StartCoroutine(ChangeListCoroutine(slot));
		}
	}

	private void UpdateSolution()
	{
		// Wall entry i maps to child i+1 because child 0 is the begin frame, and the bound of
		// childCount-1 keeps the end frame out. Example: 4 entries give 6 children, and i runs
		// from 0 to 3 reading children 1 to 4. An empty slot writes 0.
		for (int i = 0; i < investigation.FramesOnTheWall.Count && i < CrimeSequenceList.childCount - 1; i++)
		{
			InvestigationFrameSlot component = CrimeSequenceList.GetChild(i + 1).GetComponent<InvestigationFrameSlot>();
			if (component == null)
			{
				continue;
			}
			if (component.Frame != null)
			{
				investigation.FramesOnTheWall[i] = component.Frame.FrameId;
			}
			else
			{
				investigation.FramesOnTheWall[i] = 0;
			}
		}
		// The solved window's callback closes both this screen and the investigations list.
		if (investigation.CheckSolution())
		{
			SolvedWindow.Show(investigation, delegate
			{
				Close();
				InvestigationsWindow.Instance.Close();
			});
		}
	}

	/// <summary>
	/// The callback is cleared after the call, so it fires at most once per Show.
	/// </summary>
	protected override void OnClose()
	{
		if (closeCallback != null)
		{
			closeCallback();
		}
		closeCallback = null;
	}

	private IEnumerator Initialize()
	{
		PutBackHint.SetActive(false);
		PutOnSequenceHint.SetActive(false);
		MainImage.sprite = investigation.Image;
		// A negative mip bias makes the texture sample sharper mip levels, so the main image looks
		// crisper.
		MainImage.sprite.texture.mipMapBias = -0.5f;
		Title.text = investigation.Title;
		Description.text = investigation.Description;
		GangInfoRoot.SetActive(investigation.IsInvestigatingGangMember);
		if (investigation.IsInvestigatingGangMember)
		{
			GangLogo.sprite = investigation.Gang.Logo;
			GangMemberPortrait.sprite = investigation.InvestigatingGangMember.Portrait;
		}
		// Exactly five witness rows are filled, so WitnessNames and Witnesses need at least five
		// entries. An empty name hides that row's parent.
		for (int i = 0; i < 5; i++)
		{
			string witnessName = investigation.WitnessNames[i];
			Witnesses[i].text = witnessName;
			Witnesses[i].transform.parent.gameObject.SetActive(!string.IsNullOrEmpty(witnessName));
		}
		// Turning on the first clue toggle and showing clue 0 keeps the toggle and the text in
		// agreement.
		FirstClueOption.isOn = true;
		ClueText.text = investigation.Clues[0];
		ClearSequence();
		CreateBeginFrame(CrimeSequenceList);
		// One slot is created per wall entry, in order between the begin and end frames; an id of
		// 0 leaves the slot empty.
		for (int i = 0; i < investigation.FramesOnTheWall.Count; i++)
		{
			InvestigationFrameSlot slot = CreateFrameSlot();
			if (investigation.FramesOnTheWall[i] != 0)
			{
				CreateFrame(investigation.FramesOnTheWall[i], false, slot);
			}
		}
		CreateEndFrame(CrimeSequenceList);
		// Grid slots are fixed children of the grid, so only the frames on them are destroyed,
		// unlike the row, which is rebuilt.
		ClearGrid();
		int slotIndex = 0;
		// Frames already on the wall are skipped, and the rest fill grid slots in order, so the
		// grid needs at least that many slots. The last NewFramesCount found frames count as new.
		// Example: 10 found with 3 new makes i = 7, 8 and 9 new, each revealed after a 0.3 s wait.
		for (int i = 0; i < investigation.FramesFound.Count; i++)
		{
			int frameId = investigation.FramesFound[i];
			if (investigation.FramesOnTheWall.Contains(frameId))
			{
				continue;
			}
			bool isNew = i >= investigation.FramesFound.Count - investigation.NewFramesCount;
			if (isNew)
			{
				yield return new WaitForSeconds(0.3f);
			}
			CreateFrame(frameId, isNew, FramesGrid.GetChild(slotIndex).GetComponent<InvestigationFrameSlot>());
			slotIndex++;
		}
		ActivateCurrentGroup();
		// NewFramesCount is reset after the reveal so the same frames are not flagged as new on
		// the next Show.
		investigation.NewFramesCount = 0;
		initialized = true;
	}

	private void ClearSequence()
	{
		foreach (Transform item in CrimeSequenceList.transform)
		{
			UnityEngine.Object.Destroy(item.gameObject);
		}
	}

	private void ClearGrid()
	{
		foreach (Transform item in FramesGrid.transform)
		{
			InvestigationFrameSlot component = item.GetComponent<InvestigationFrameSlot>();
			if (component != null)
			{
				InvestigationFrame investigationFrame = component.ClearSlot();
				if (investigationFrame != null)
				{
					UnityEngine.Object.Destroy(investigationFrame.gameObject);
				}
			}
		}
	}

	private void CreateBeginFrame(Transform list)
	{
		InvestigationFrame investigationFrame = UnityEngine.Object.Instantiate(FrameTemplate);
		investigationFrame.InitializeBeginFrame(investigation.Id);
		investigationFrame.transform.SetParent(list);
		// SetParent keeps the world transform by default, which can change the local scale, so the
		// scale is reset to 1.
		investigationFrame.transform.localScale = new Vector3(1f, 1f, 1f);
	}

	private InvestigationFrameSlot CreateFrameSlot()
	{
		// New slots are appended after the existing children, so creation order (begin, slots,
		// end) is the child order that the index loops rely on.
		InvestigationFrameSlot component = UnityEngine.Object.Instantiate(FrameSlotTemplate).GetComponent<InvestigationFrameSlot>();
		component.transform.SetParent(CrimeSequenceList);
		component.transform.localScale = new Vector3(1f, 1f, 1f);
		return component;
	}

	private void CreateFrame(int frameId, bool isNew, InvestigationFrameSlot slot)
	{
		InvestigationFrame component = UnityEngine.Object.Instantiate(FrameTemplate).GetComponent<InvestigationFrame>();
		component.InitializeFrame(investigation.Id, frameId, isNew, true);
		slot.PutFrameOnThisSlot(component);
	}

	private void CreateEndFrame(Transform list)
	{
		InvestigationFrame investigationFrame = UnityEngine.Object.Instantiate(FrameTemplate);
		investigationFrame.InitializeEndFrame(investigation.Id);
		investigationFrame.transform.SetParent(list);
		investigationFrame.transform.localScale = new Vector3(1f, 1f, 1f);
	}

	private void UpdateHints()
	{
		bool gridSlotSelected = false;
		bool sequenceSlotSelected = false;
		if (EventSystem.current.currentSelectedGameObject != null)
		{
			Selectable component = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>();
			if (component != null && component.interactable)
			{
				if (EventSystem.current.currentSelectedGameObject.transform.parent == FramesGrid)
				{
					gridSlotSelected = true;
				}
				if (EventSystem.current.currentSelectedGameObject.transform.parent == CrimeSequenceList)
				{
					sequenceSlotSelected = true;
				}
			}
		}
		// The put-on hint shows only while group 0 is active and an interactable grid child is
		// selected; the put-back hint shows only with group 1 and a row child selected.
		PutOnSequenceHint.SetActive(currentGroup == 0 && gridSlotSelected);
		PutBackHint.SetActive(currentGroup == 1 && sequenceSlotSelected);
		bool sequenceHasFrames = false;
		// The same slot range is used as in UpdateInput. The clear-all hint shows if any row slot
		// holds a frame.
		for (int i = 1; i < CrimeSequenceList.childCount - 1; i++)
		{
			InvestigationFrameSlot sequenceSlot = CrimeSequenceList.GetChild(i).GetComponent<InvestigationFrameSlot>();
			if (sequenceSlot != null && sequenceSlot.Frame != null)
			{
				sequenceHasFrames = true;
				break;
			}
		}
		ClearAllHint.SetActive(sequenceHasFrames);
	}

	/// <summary>
	/// A grid frame goes to the first empty row slot, and a row frame goes to the first empty grid
	/// slot. If none is free, the frame stays put and no sound plays. After one frame, selection
	/// moves to the first filled slot of the list the frame left.
	/// </summary>
	private IEnumerator ChangeListCoroutine(InvestigationFrameSlot slot)
	{
		if (!changingLists)
		{
			changingLists = true;
			if (slot.transform.parent == FramesGrid)
			{
				for (int i = 1; i < CrimeSequenceList.childCount - 1; i++)
				{
					InvestigationFrameSlot sequenceSlot = CrimeSequenceList.GetChild(i).GetComponent<InvestigationFrameSlot>();
					if (sequenceSlot.Frame == null)
					{
						InvestigationFrame frame = slot.ClearSlot();
						sequenceSlot.PutFrameOnThisSlot(frame);
						FramePickSound.Play();
						break;
					}
				}
				// Waiting a frame lets the move settle before a remaining grid frame is selected.
				// If the grid is now empty, the selection is left unchanged.
				yield return 0;
				for (int i = 0; i < FramesGrid.childCount; i++)
				{
					InvestigationFrameSlot gridSlot = FramesGrid.GetChild(i).GetComponent<InvestigationFrameSlot>();
					if (gridSlot.Frame != null)
					{
						EventSystem.current.SetSelectedGameObject(gridSlot.gameObject);
						break;
					}
				}
			}
			else
			{
				for (int i = 0; i < FramesGrid.childCount; i++)
				{
					InvestigationFrameSlot gridSlot = FramesGrid.GetChild(i).GetComponent<InvestigationFrameSlot>();
					if (gridSlot.Frame == null)
					{
						InvestigationFrame frame = slot.ClearSlot();
						gridSlot.PutFrameOnThisSlot(frame);
						FramePutSound.Play();
						break;
					}
				}
				yield return 0;
				for (int i = 1; i < CrimeSequenceList.childCount - 1; i++)
				{
					InvestigationFrameSlot sequenceSlot = CrimeSequenceList.GetChild(i).GetComponent<InvestigationFrameSlot>();
					if (sequenceSlot.Frame != null)
					{
						EventSystem.current.SetSelectedGameObject(sequenceSlot.gameObject);
						break;
					}
				}
				// The begin frame is selected only when nothing at all is selected, for example
				// after the row has been emptied.
				if (EventSystem.current.currentSelectedGameObject == null)
				{
					EventSystem.current.SetSelectedGameObject(CrimeSequenceList.GetChild(0).gameObject);
				}
			}
			changingLists = false;
		}
	}
}

/*
 * Window in which the player assigns resource cards to an assignment's slots and sends them.
 * `Show` opens the window for an assignment and fills in its title, address, description, image
 * and requirement text. `AddResource` places a card in the first fitting slot. Every frame,
 * `Update` enables the Send button only when all active mandatory slots are filled and at least
 * one officer or detective card is placed. `Close` always reports the outcome to the assignment,
 * sending the selected resources if `Send` was used and refusing otherwise. The cards then go back
 * to their list. A generic subclass provides a single instance that is loaded lazily.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using TMPro;

public class DispatchWindow : BaseWindow
{
	[SerializeField, Space(20)]
	private Image Image;
	[SerializeField]
	private SVGImporter.SVGImage SVGImage;
	[SerializeField]
	private TextMeshProUGUI Title;
	[SerializeField]
	private TextMeshProUGUI Address;
	[SerializeField]
	private TextMeshProUGUI Description;
	[SerializeField]
	private TextMeshProUGUI Requirements;
	[SerializeField]
	private Button SendButton;
	[SerializeField, Space(20)]
	protected ResourceSlot[] Slots;
	[SerializeField]
	private UIGroupNavigation CardsList;

	public Assignment Assignment {get; private set;}

	public ResourceSlot SwatSlot
	{
		get
		{
			return GetFirstSlot(ResourceTypes.Swat);
		}
	}

	public ResourceSlot PaddyWagonSlot
	{
		get
		{
			return GetFirstSlot(ResourceTypes.PaddyWagon);
		}
	}

	/// <summary>
	/// Points to the open dispatch window between `Open` and `Close`, and is null otherwise.
	/// </summary>
	public static DispatchWindow CurrentDispatch {get; private set;}
	public bool Sent { get; private set; }
	/// <summary>
	/// Decides where removed cards go: to the detective list when true, to the map list otherwise.
	/// </summary>
	public virtual bool UsesDetectiveCardList { get { return false; } }
	protected virtual bool CanSend { get { return true; } }

	public void Show(Assignment assignment)
	{
		this.Assignment = assignment;
		if (CardsList == null)
		{
			// If no group was set in the inspector, the map card list's navigation group is used.
			CardsList = MapCardList.Instance.NavigationGroup;
		}
		// Cleared on every show, so a new assignment is refused on close unless it is sent.
		Sent = false;
		Open();
		Initialize();
	}

	/// <summary>
	/// Returns false when no slot fits. A slot fits only if it is active, enabled, empty and of the
	/// card's type. For example, with two officer slots and the first already full, an officer card
	/// goes into the second.
	/// </summary>
	public bool AddResource(ResourceCard card)
	{
		for (int i = 0; i < Slots.Length; i++)
		{
			ResourceSlot slot = Slots[i];
			if (!slot.gameObject.activeSelf || !slot.SlotEnabled || slot.Card != null || slot.SlotType != card.SlotType)
			{
				continue;
			}
			slot.PutCard(card);
			card.Deselect();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Only the first slot holding the card is cleared; the card goes back to the detective list or
	/// the map list.
	/// </summary>
	public void RemoveResource(ResourceCard card)
	{
		for (int i = 0; i < Slots.Length; i++)
		{
			if (Slots[i].Card == card)
			{
				if (UsesDetectiveCardList)
				{
					RemoveDetectiveCard(i);
				}
				else
				{
					MapCardList.Instance.PutBack(Slots[i].ClearCard(), true);
				}
				break;
			}
		}
	}

	public override void Open()
	{
		CurrentDispatch = this;
		base.Open();
	}

	public override void Close()
	{
		// Runs while `Assignment` is still set, because `OnClose` clears it.
		SendResources();
		CurrentDispatch = null;
		base.Close();
	}

	/// <summary>
	/// Sent must be true before Close, because Close reads it to choose between sending and
	/// refusing. Only what the Send button allows is sent: a Send with the button off would leave
	/// Sent set with nothing to send, and every later close would send nothing.
	/// </summary>
	public void Send()
	{
		if (SendButton.interactable && OnSendPressed())
		{
			Sent = true;
			Close();
			MapSoundManager.OnCopsDeparted();
		}
	}

	public void PutBackAllCards()
	{
		for (int i = 0; i < Slots.Length; i++)
		{
			if (Slots[i].Card != null)
			{
				if (UsesDetectiveCardList)
				{
					RemoveDetectiveCard(i);
				}
				else
				{
					MapCardList.Instance.PutBack(Slots[i].ClearCard(), true);
				}
			}
		}
		// The card list is reactivated after half a second, and only when the window is fully
		// open.
		if (CompletelyOpen)
		{
			this.InvokeAction(ActivateCardList, 0.5f);
		}
	}

	protected virtual bool OnSendPressed()
	{
		return true;
	}

	/// <summary>
	/// Skips disabled slots, but does not check whether a slot is active.
	/// </summary>
	protected List<Resource> GetSelectedResources()
	{
		List<Resource> resources = new List<Resource>();
		for (int i = 0; i < Slots.Length; i++)
		{
			if (!Slots[i].SlotEnabled)
			{
				continue;
			}
			if (Slots[i].Card != null)
			{
				resources.Add(Slots[i].Card.Resource);
			}
		}
		return resources;
	}

	public void ActivateCardList()
	{
		CardsList.ForceActivate();
	}

	public void DeactivateCardList()
	{
		CardsList.Deactivate();
	}

	private void Initialize()
	{
		OnInitialize(Assignment);
		// Starts off; `Update` turns it on once the slots meet the requirements.
		SendButton.interactable = false;
		SetImage();

		if (Title != null)
		{
			Title.text = Assignment.Title;
		}
		if (Address != null)
		{
			Address.text = Assignment.Location.Name;
		}
		if (Description != null)
		{
			Description.text = Assignment.Description;
		}
		if (Requirements != null)
		{
			Requirements.text = GenerateRequirementText();
		}
	}

	/// <summary>
	/// A vector image is used when both the SVG component and the assignment's vector are present,
	/// and the raster image is hidden then. Otherwise the raster image shows the assignment's
	/// sprite, or the location's sprite when the assignment has none.
	/// </summary>
	private void SetImage()
	{
		if (SVGImage != null && Assignment.VectorImage != null)
		{
			if (Image != null)
			{
				Image.gameObject.SetActive(false);
			}
			SVGImage.vectorGraphics = Assignment.VectorImage;
		}
		else if (Image != null)
		{
			if (SVGImage != null)
			{
				SVGImage.vectorGraphics = null;
			}
			Image.gameObject.SetActive(true);
			if (Assignment.Image != null)
			{
				Image.sprite = Assignment.Image;
			}
			else
			{
				Image.sprite = Assignment.Location.Image;
			}
		}
	}

	/// <summary>
	/// Counts the enabled, mandatory officer and detective slots; the officer part is always
	/// included. With SWAT and paddy wagon also required, the text reads "A, B and C."; with one
	/// extra, "A and B."; with none, "A.", where each part is localized.
	/// </summary>
	protected virtual string GenerateRequirementText()
	{
		int numOfficersRequired = 0;
		for (int i = 0; i < Slots.Length; i++)
		{
			if (!Slots[i].SlotEnabled)
			{
				continue;
			}
			if (Slots[i].SlotType == ResourceTypes.Officer || Slots[i].SlotType == ResourceTypes.Detective)
			{
				if (Slots[i].IsMandatory)
				{
					numOfficersRequired++;
				}
			}
		}
		List<string> parts = new List<string>();
		string officer = string.Format(TextDatabase.GetLocalizedText("DispatchRequirementOfficer"), numOfficersRequired);
		parts.Add(officer);

		// `SwatSlot` is the first slot of that type whether or not it is enabled, so it is checked
		// here as well.
		if (SwatSlot != null && SwatSlot.SlotEnabled && SwatSlot.IsMandatory)
		{
			string swat = TextDatabase.GetLocalizedText("DispatchRequirementSwat");
			parts.Add(swat);
		}
		if (PaddyWagonSlot != null && PaddyWagonSlot.SlotEnabled && PaddyWagonSlot.IsMandatory)
		{
			string paddy = TextDatabase.GetLocalizedText("DispatchRequirementPaddyWagon");
			parts.Add(paddy);
		}

		string text = parts[0];
		if (parts.Count > 2)
		{
			text += ", " + parts[1] + " " + TextDatabase.GetLocalizedText("DispatchRequirementAnd") + " " + parts[2];
		}
		else if (parts.Count > 1)
		{
			text += " " + TextDatabase.GetLocalizedText("DispatchRequirementAnd") + " " + parts[1];
		}
		text += ".";
		return text;
	}

	protected virtual void OnInitialize(Assignment assignment)
	{
		
	}

	protected override void Update()
	{
		base.Update();

		if (Assignment == null)
		{
			return;
		}
		// A subclass can block sending regardless of the slots.
		if (!CanSend)
		{
			SendButton.interactable = false;
			return;
		}

		bool ready = true;
		bool hasAResourceForDetectiveAssignment = false;
		for (int i = 0; i < Slots.Length; i++)
		{
			// Disabled or inactive slots neither block sending nor count as filled.
			if (!Slots[i].SlotEnabled || !Slots[i].gameObject.activeSelf)
			{
				continue;
			}
			// For example, with two mandatory officer slots and only one filled, the loop stops
			// here and Send stays off.
			if (Slots[i].IsMandatory && Slots[i].Card == null)
			{
				ready = false;
				break;
			}

			if (Slots[i].SlotType == ResourceTypes.Detective || Slots[i].SlotType == ResourceTypes.Officer)
			{
				if (Slots[i].Card != null)
				{
					hasAResourceForDetectiveAssignment = true;
				}
			}
		}

		SendButton.interactable = ready && hasAResourceForDetectiveAssignment;
	}

	protected override void OnOpen()
	{
		base.OnOpen();
		// The card list is activated only when this window is on top, so a window underneath does
		// not take the navigation.
		if (WindowManager.TopMostWindow == this)
		{
			CardsList.ForceActivate();
		}
	}

	protected override void OnClose()
	{
		// When `Assignment` is null, the method returns before returning cards or clearing
		// anything.
		if (Assignment == null)
		{
			return;
		}
		PutBackAllCards();
		Assignment = null;
	}

	private void SendResources()
	{
		if (Sent)
		{
			// Only cards in enabled slots are sent, as `GetSelectedResources` collects them.
			Assignment.SendOfficers(GetSelectedResources());
		}
		else
		{
			Assignment.RefuseToSendOfficers();
		}
	}

	/// <summary>
	/// Returns null when no slot has the type.
	/// </summary>
	private ResourceSlot GetFirstSlot(ResourceTypes type)
	{
		for (int i = 0; i < Slots.Length; i++)
		{
			if (Slots[i].SlotType == type)
			{
				return Slots[i];
			}
		}
		return null;
	}

	private void RemoveDetectiveCard(int index)
	{
		// When the window is not fully open, the card is deactivated and destroyed instead of
		// being animated back into the detective list.
		if (CompletelyOpen)
		{
			DetectiveCardList.Current.PutBack(Slots[index].ClearCard(), true);
		}
		else
		{
			GameObject cardObject = Slots[index].ClearCard().gameObject;
			cardObject.SetActive(false);
			Destroy(cardObject);
		}
	}
}

/// <summary>
/// Gives each dispatch window type a single instance. It is created on first access through a
/// `WindowLoadable`, or it registers itself in `Awake`.
/// </summary>
public class DispatchWindowSingletone<T> : DispatchWindow where T : DispatchWindowSingletone<T>
{
	private static T instance;
	private static WindowLoadable<T> loadable;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				if (loadable == null)
				{
					loadable = new WindowLoadable<T>();
				}
				// Once an instance exists, the loader is dropped, and later reads return the
				// stored instance.
				instance = loadable.Instance;
				loadable = null;
			}
			return instance;
		}
	}

	/// <summary>
	/// Does nothing if the instance already exists; otherwise it reuses or creates the loader and
	/// starts a preload.
	/// </summary>
	public static void PreloadWindow()
	{
		if (instance != null)
		{
			return;
		}
		if (loadable == null)
		{
			loadable = new WindowLoadable<T>();
		}
		loadable.Preload();
	}

	protected override void Awake()
	{
		base.Awake();
		// The type constraint makes `this as T` the instance itself.
		instance = this as T;
	}

	private void OnDestroy()
	{
		instance = null;
		loadable = null;
	}
}

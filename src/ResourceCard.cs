/*
 * A card for one dispatchable resource (an officer, detective, SWAT unit or paddy wagon) that can
 * be dragged between lists and clicked into windows. Each frame, Update resolves the resource,
 * ends drags whose mouse button was released, draws the travel timer overlays and siren, jumps on
 * return, plays the exit animation and destroys the card once the resource should be removed, and
 * sets the button's interactivity against the current dispatch. LateUpdate eases the layout width
 * toward the target size plus a growth for selection. A drag moves the card to the root and drops
 * it into another CardList, back into a starting ResourceSlot, or back to its old parent. A click
 * goes to the first open window among dispatch, investigation and cop selection; if none is open,
 * it shows employee info.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ResourceCard : ListUIItem, IDragHandler, IEndDragHandler, IEventSystemHandler, IBeginDragHandler
{
    /// <summary>
    /// cardWidth is the layout width at size 1; maxSize caps size plus selection growth, so the
    /// widest a card gets is about 130.
    /// </summary>
    public const float cardWidth = 120f;
    public const float cardSpacing = 10f;
    public const float maxSize = 1.0833334f;

    [SerializeField]
    private ResourceTypes slotType;

    [SerializeField]
    private Image TimerOvelay;

	[SerializeField]
	private Image TimerOvelay2;

    [SerializeField]
    private Animator Animator;

    [SerializeField]
    private Button Button;

    [SerializeField]
    private LayoutElement Layout;

    [SerializeField]
    private AudioSource AudioSource;

    [SerializeField]
    private AudioClip EnterSound;

    [SerializeField]
    private AudioClip ExitSound;

    [SerializeField]
    private AudioClip PickSound;

    [SerializeField]
    private AudioClip PutSound;

	[SerializeField]
	private SirenAnimation Siren;

    [SerializeField]
    private EmployeeCard EmployeeCard;

    /// <summary>
    /// Found among the parents in Start and replaced when the card is dropped onto a different
    /// list.
    /// </summary>
    private CardList cardList;

    private float size = 1f;
    /// <summary>
    /// Set through SetListElementSize; the private size eases toward it in LateUpdate.
    /// </summary>
    public float targetSize = 1f;
    private Action exitCallback;
    /// <summary>
    /// Ensures Update starts the exit-and-destroy sequence only once.
    /// </summary>
    private bool isRemoving;

    private static int JumpHash = Animator.StringToHash("Jump");
	private static int exitHash = Animator.StringToHash("Exit");
	private static int enterHash = Animator.StringToHash("Enter");

	/// <summary>
	/// Last frame's timer, used to detect the frame on which a resource arrives back.
	/// </summary>
	private float previousTraverlTimer;

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        if (!CanBeDragged())
        {
            return;
        }

        // ScreenToWorldPoint needs this camera during the drag, so if the event supplies none the
        // drag never starts.
        canvasCamera = eventData.enterEventCamera;
        if (canvasCamera == null)
        {
            return;
        }

        dragging = true;
        startingParent = transform.parent;
        // Moving to the root lifts the card out of its layout so it can follow the pointer;
        // startingParent remembers where it came from.
        transform.SetParent(transform.root);
        // With raycasts off, the drop raycast hits whatever lies under the card instead of the
        // card itself.
        GetComponent<CanvasGroup>().blocksRaycasts = false;

        SoundUtility.Play(PickSound, AudioSource);
    }

    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        if (!dragging || canvasCamera == null)
        {
            return;
        }

		// Follows the raw mouse position rather than the event's position, with z flattened to the
		// canvas plane.
		Vector3 smoothedPosition = canvasCamera.ScreenToWorldPoint(Input.mousePosition);
		smoothedPosition.z = 0;
		transform.position = smoothedPosition;

        transform.rotation = draggingRotation;
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        if (!dragging)
        {
            return;
        }

        dragging = false;
        GetComponent<CanvasGroup>().blocksRaycasts = true;

        // Dropping onto a CardList other than the one the drag started in moves the card into it;
        // dropping on the same list falls through to the return path below.
        if (eventData.pointerCurrentRaycast.gameObject != null)
        {
            CardList cardList = eventData.pointerCurrentRaycast.gameObject.GetComponentInParent<CardList>();
            if (cardList != null && startingParent != null && startingParent.GetComponentInParent<CardList>() != cardList)
            {
                cardList.PutBack(this, false);
                this.cardList = cardList;
            }
        }

        // Still parented to the root means no list took the card, so it returns to its
        // ResourceSlot, or otherwise to its old parent; OnAddedToList then regrows it from size 0.
        if (transform.parent == transform.root)
        {
            var resourceSlot = startingParent.GetComponent<ResourceSlot>();
            if (resourceSlot != null)
            {
                resourceSlot.PutCard(this);
            }
            else
            {
                transform.SetParent(startingParent);
            }

            OnAddedToList();
        }

        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        RectTransform rectTransform = GetComponent<RectTransform>();
        // actualWidth is the width LateUpdate saw before its latest resize, so the dropped card
        // keeps its list width instead of its selected size.
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, actualWidth);

        if (cardList != null)
        {
            // Sorts whichever list now owns the card, which may be the one just dropped onto.
            cardList.SortCards();
        }

        SoundUtility.Play(PutSound, AudioSource);
    }

    public ResourceTypes SlotType
    {
        get
        {
            return slotType;
        }
    }

    /// <summary>
    /// SWAT and paddy wagon slots map to single game-state resources. Officer and detective slots
    /// return the card's employee and overwrite slotType with that employee's real type, or return
    /// null with no employee. Any other slot type throws.
    /// </summary>
    public Resource Resource
    {
        get
        {
            switch (slotType)
            {
                case ResourceTypes.Officer:
                    break;
                case ResourceTypes.Detective:
                    break;
                case ResourceTypes.Swat:
                    return GameManager.State.Swat;
                case ResourceTypes.PaddyWagon:
                    return GameManager.State.PaddyWagon;
                default:
                    throw new ApplicationException("Invalid resource slot type: " + slotType);
            }
            if (EmployeeCard.Employee != null)
            {
                // For example, an Officer slot holding a detective becomes Detective, and Update's
                // interactivity switch uses the corrected type.
                slotType = EmployeeCard.Employee.Type;
                return EmployeeCard.Employee;
            }
            
            return null;
        }
    }

    public bool DraggingDisabled { get; set; }
    public bool DontShowFullTimerIfWorkingOnACase { get; set; }
    public bool AllowDragDropEvenIfBusy { get; set; }

    public void PutBackToList(bool withAnimation)
    {
        cardList.PutBack(this, withAnimation);
        SoundUtility.Play(PutSound, AudioSource);
    }

    /// <summary>
    /// Values below 1 are held to the range 0 to 0.8, so 0.9 becomes 0.8 and 0.5 stays 0.5; values
    /// of 1 or more are kept, and LateUpdate later caps the total at maxSize.
    /// </summary>
    public void SetListElementSize(float size)
    {
        targetSize = size;
        if (targetSize < 1f)
        {
            targetSize = Mathf.Clamp(targetSize, 0f, 0.8f);
        }
    }

    public void OnAddedToList()
    {
        // Starting from 0 makes a newly placed card grow into its slot.
        size = 0f;
    }

	public void OnEnterAnimationEnded()
	{
		// Once the animation ends, LateUpdate goes back to computing minWidth from cardWidth, and
		// the child visual is restored to its rest pose.
		Animator.enabled = false;
        ResetCardPosition();
	}

    public void OnExitAnimationEnded()
    {
        Animator.enabled = false;

        // Cleared before invoking, so a callback that calls Exit again can register a new callback
        // that is not wiped.
        var callback = exitCallback;
        exitCallback = null;

        if (callback != null)
        {
            callback();
        }
    }

    public void OnJumpAnimationEnded()
    {
        Animator.enabled = false;
        ResetCardPosition();
    }

    /// <summary>
    /// The callback runs when OnExitAnimationEnded is called; a second Exit before then replaces
    /// the first callback.
    /// </summary>
    public void Exit(Action callback)
    {
        exitCallback = callback;

        Animator.enabled = true;
        Animator.SetTrigger(exitHash);

        SoundUtility.Play(ExitSound, AudioSource);
    }

    public void Enter()
    {
        Animator.enabled = true;
        Animator.SetTrigger(enterHash);

        SoundUtility.Play(EnterSound, AudioSource);
    }

    public void PlayEnterSound()
    {
        SoundUtility.Play(EnterSound, AudioSource);
    }

    private void Start()
    {
        cardList = transform.GetComponentInParent<CardList>();
    }

    private void Update()
    {
		// Without a resource nothing runs, not even the check that ends a released drag.
		if (Resource == null)
		{
			return;
		}

		DropIfNotHolding();

        float travelTimer = Resource.TravelTimer;

        Employee employee = Resource as Employee;
        // A live employee on a case shows a full timer of 1 even while TravelTimer is 0, unless
        // DontShowFullTimerIfWorkingOnACase is set; a dead employee always shows 0.
        if (!DontShowFullTimerIfWorkingOnACase && employee != null && employee.IsWorkingOnACase)
        {
            travelTimer = 1f;
        }

        if (employee != null && employee.IsDead)
        {
            travelTimer = 0f;
        }

        TimerOvelay.fillAmount = travelTimer;

        if (TimerOvelay2 != null)
        {
            Color active = TimerOvelay2.color;

            // Fades in at 2 alpha per second while the timer is positive and out otherwise, capped
            // at 0.5, so a full fade takes 0.25 seconds.
            if (travelTimer > 0f)
            {
                active.a += Time.deltaTime * 2f;
            }
            else
            {
                active.a -= Time.deltaTime * 2f;
            }

            active.a = Mathf.Clamp(active.a, 0f, 0.5f);
            TimerOvelay2.color = active;

            //If unit is daed no return animation
            if (employee == null || !employee.IsDead)
            {
                // The return jump is checked only when the second overlay is assigned, because the
                // check sits inside that branch.
                JumpIfReturend(travelTimer);
            }
        }

        // Uses the raw TravelTimer rather than the adjusted value: the siren shows while a
        // resource travels out, not while it goes back, and for employees only when they are alive
        // and not staying on call.
        bool isSirenActive = (Resource.TravelTimer > 0f && (employee == null || (!employee.IsDead && !employee.IsStayingOnCall)) && !Resource.IsGoingBack);
        Siren.IsVisible = isSirenActive;

        if (Resource.ShouldBeRemoved && !isRemoving)
        {
            isRemoving = true;
            Exit(delegate
            {
                Destroy(gameObject);
            });
        }      

        // Interactivity is managed only while the cop selection window exists and is closed. With
        // a dispatch open, cards must be idle by the adjusted timer and free of a call; SWAT and
        // wagon cards also need the dispatch's matching slot to exist and be enabled. With no
        // dispatch, the card is clickable.
        if (CopSelectionWindow.Instance != null && !CopSelectionWindow.Instance.IsOpen)
        {
            if (DispatchWindow.CurrentDispatch != null)
            {
                switch (slotType)
                {
                    case ResourceTypes.Officer:
                    case ResourceTypes.Detective:
                        // employee is non-null here, because for these slot types Resource
                        // returned the card's employee and a null Resource returned earlier.
                        Button.interactable = (!employee.IsDead && travelTimer == 0f && employee.Call == null);
                        break;
                    case ResourceTypes.Swat:
                        Button.interactable = (DispatchWindow.CurrentDispatch.SwatSlot != null && DispatchWindow.CurrentDispatch.SwatSlot.SlotEnabled && travelTimer == 0f && Resource.Call == null);
                        break;
                    case ResourceTypes.PaddyWagon:
                        Button.interactable = (DispatchWindow.CurrentDispatch.PaddyWagonSlot != null && DispatchWindow.CurrentDispatch.PaddyWagonSlot.SlotEnabled && travelTimer == 0f && Resource.Call == null);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                Button.interactable = true;
            }
        }
    }

    private void JumpIfReturend(float travelTimer)
    {
        // Fires once, on the frame the timer drops from positive to zero.
        if (previousTraverlTimer > 0f && travelTimer == 0f)
        {
            Animator.enabled = true;
            Animator.SetTrigger(JumpHash);
        }

        previousTraverlTimer = travelTimer;
    }

    private void LateUpdate()
    {
        // Eases 10% of the remaining gap each frame: growing from 0 toward 1 gives 0.1, then 0.19,
        // then 0.271, and so on, so the speed depends on frame rate.
        size = Mathf.Lerp(size, targetSize, 0.1f);

        if (IsSelected)
        {
            // Grows by 3 per second while the card is selected and shrinks by 3 per second
            // otherwise, held between 0 and maxSize.
            selectionFactor += Time.deltaTime * 3f;
        }
        else
        {
            selectionFactor -= Time.deltaTime * 3f;
        }
        selectionFactor = Mathf.Clamp(selectionFactor, 0f, maxSize);

        // For example, a card of size 1 that has been selected for a while sums to more than 2 but
        // is capped at maxSize, giving a width of about 130.
        float sizeMultiply = Mathf.Clamp(size + selectionFactor, 0f, maxSize);
        actualWidth = Layout.minWidth;
        if (Animator.enabled)
        {
            // While the Animator runs, the multiplier scales whatever minWidth currently holds
            // instead of being applied to cardWidth.
            Layout.minWidth *= sizeMultiply;
        }
        else
        {
            Layout.minWidth = cardWidth * sizeMultiply;
        }
    }

    private void ResetCardPosition()
    {
        // Treats the first child as the card's visual root and returns it to unit scale, no
        // rotation and a fixed anchored offset.
        Transform root = transform.GetChild(0);

        root.localScale = Vector3.one;
        root.rotation = Quaternion.identity;

        RectTransform rect = root.GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(60f, -90f);
    }

    /// <summary>
    /// The Button must be interactable and dragging must not be disabled. AllowDragDropEvenIfBusy
    /// then skips the remaining checks; otherwise a travelling resource or a dead employee cannot
    /// be dragged.
    /// </summary>
    private bool CanBeDragged()
    {
        if (DraggingDisabled || !GetComponent<Button>().IsInteractable())
        {
            return false;
        }

        if (AllowDragDropEvenIfBusy)
        {
            return true;
        }

        if (Resource.TravelTimer != 0f)
        {
            return false;
        }

        Employee employee = Resource as Employee;
        if (employee != null && employee.IsDead)
        {
            return false;
        }

        return true;
    }

    private void DropIfNotHolding()
    {
        if (!dragging)
        {
            return;
        }
        // A release is detected by polling, so a drag also ends when no end-drag event arrives.
        // The synthetic event carries no raycast hit, so this path always takes the return branch
        // in OnEndDrag.
        if (!Input.GetMouseButton(0))
        {
            PointerEventData pointerData = new PointerEventData(EventSystem.current);
            pointerData.position = Input.mousePosition;
            (this as IEndDragHandler).OnEndDrag(pointerData);
        }
    }

    /// <summary>
    /// Checks the windows in a fixed priority order. Inside each window, a card sitting in a
    /// CardList is added and any other card is removed. The sibling index and parent are captured
    /// first so that selection can move to the item that takes the card's old place.
    /// </summary>
    protected override void OnClick()
    {
        base.OnClick();

        if (DispatchWindow.CurrentDispatch!= null)
        {
            if (transform.GetComponentInParent<CardList>() != null)
            {
                int siblingIndex = transform.GetSiblingIndex();
                Transform parent = transform.parent;
                if (DispatchWindow.CurrentDispatch.AddResource(this))
                {
                    LayoutUtils.SelectNextObjectInParentAfterRemoval(parent, siblingIndex);
                    SoundUtility.Play(PutSound, AudioSource);
                }
            }
            else
            {
                // Removing a card from a dispatch plays no sound and does not move the selection.
                DispatchWindow.CurrentDispatch.RemoveResource(this);
            }
        }
        else if (InvestigationDetectivesWindow.Instance.IsOpen)
        {
            int siblingIndex = transform.GetSiblingIndex();
            Transform parent = transform.parent;
            if (GetComponentInParent<CardList>() != null)
            {
                if (InvestigationDetectivesWindow.Instance.AddResource(this))
                {
                    LayoutUtils.SelectNextObjectInParentAfterRemoval(parent, siblingIndex);
                    SoundUtility.Play(PutSound, AudioSource);
                }
            }
            else if (InvestigationDetectivesWindow.Instance.RemoveResource(this))
            {
                LayoutUtils.SelectNextObjectInParentAfterRemoval(parent, siblingIndex);
            }
        }
        else if (CopSelectionWindow.Instance.IsOpen)
        {
            int siblingIndex = transform.GetSiblingIndex();
            Transform parent = transform.parent;
            if (GetComponentInParent<CardList>() != null)
            {
                if (CopSelectionWindow.Instance.AddCopToSlots(this))
                {
                    LayoutUtils.SelectNextObjectInParentAfterRemoval(parent, siblingIndex);
                    SoundUtility.Play(PutSound, AudioSource);
                }
            }
            else if (CopSelectionWindow.Instance.RemoveCopFromSlots(this))
            {
                LayoutUtils.SelectNextObjectInParentAfterRemoval(parent, siblingIndex);
            }
        }
        else if (this.Resource is Employee)
        {
            // An info window that is already open is left as it is instead of being refilled.
            if (!EmployeeInfoWindow.Instance.IsOpen)
            {
                EmployeeInfoWindow.Instance.Show(this.Resource as Employee);
            }
        }
    }

    private bool dragging;
    private Camera canvasCamera;
    private float selectionFactor;
    /// <summary>
    /// A fixed 7-degree clockwise tilt applied while the card is dragged; OnEndDrag resets it.
    /// </summary>
    private static Quaternion draggingRotation = Quaternion.Euler(0, 0, -7);
    private float actualWidth;

    private Transform startingParent;

	/// <summary>
	/// When the component is reset in the editor, the serialized references are filled from
	/// components on the same object.
	/// </summary>
	private void Reset()
    {
        AudioSource = GetComponent<AudioSource>();
        Animator = GetComponent<Animator>();
        Button = GetComponent<Button>();
        Layout = GetComponent<LayoutElement>();
    }
}

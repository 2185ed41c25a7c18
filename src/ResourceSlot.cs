/*
 * A drop target that holds at most one resource card. OnDrop filters the dragged card by slot
 * type, travel, death, work and firing rules, swaps out any card already held, and parents the new
 * one under the slot. Update then notices when the card has been re-parented elsewhere and marks
 * the slot empty. The slot's enabled state lives on its Button, which is fetched in Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ResourceSlot : ListUIItem, IDropHandler
{
    [SerializeField]
    bool AcceptAllResources = false;
    [SerializeField]
    ResourceTypes slotType;

    [SerializeField]
    GameObject MandatoryObject;

    [SerializeField]
    public bool IsMandatory = false;

    [SerializeField]
    bool AcceptOccupiedEmployee = false;

    [SerializeField]
    bool AcceptOnTheRoadEmployee = false;

    [SerializeField]
    bool AcceptFiredEmployee = true;

    Button button;

    Animator animator;

    /// <summary>
    /// The hash is computed once, so animator calls avoid hashing the string each time.
    /// </summary>
    static int isFilledAnimationVar = Animator.StringToHash("SlotFilled");

    void IDropHandler.OnDrop(PointerEventData eventData)
    {
        if (!SlotEnabled)
        {
            return;
        }
        var card = eventData.pointerDrag.GetComponent<ResourceCard>();
        if (card == null)
        {
            return;
        }
        if (!card.IsInteractable)
        {
            return;
        }
        // Type is ignored when AcceptAllResources is set, and travel is ignored when
        // AcceptOnTheRoadEmployee is set. Either failing check rejects the drop.
        if (!AcceptAllResources && slotType != card.SlotType
            || !AcceptOnTheRoadEmployee && card.Resource.TravelTimer > 0f
            )
        {
            return;
        }

        // Only employees face the dead, busy and fired checks. Other resources pass straight
        // through.
        Employee employee = card.Resource as Employee;
        if(employee != null)
        {
            if (employee.IsDead)
            {
                return;
            }
            if (!AcceptOccupiedEmployee && employee.IsWorkingOnACase)
            {
                return;
            }
            if(!AcceptFiredEmployee && employee.IsFired)
            {
                return;
            }
        }


        // The previous card goes back to its list before the new one is placed, keeping a single
        // card per slot.
        if (Card != null)
        {
            ClearCard().PutBackToList(false);
        }
        PutCard(card);
    }



    public ResourceTypes SlotType
    {
        get { return slotType; }
        private set { slotType = value; }
    }
    public bool SlotEnabled
    {
        get { return button.interactable; }
        set { button.interactable = value; }
    }

    public ResourceCard Card
    {
        private set;
        get;
    }
    public ResourceCard ClearCard()
    {
        ResourceCard card = Card;
        Card.transform.SetParent(this.transform.root);
        Card = null;
        return card;
    }
    public void PutCard(ResourceCard card)
    {
        Card = card;
        animator.SetBool(isFilledAnimationVar, true);
        card.transform.SetParent(this.transform);
        card.transform.localPosition = Vector3.zero;
    }

    private void Update()
    {
        if (Card != null)
        {
            //other scripts might take the card anytime, so we check for its existence
            if (Card.transform.parent != this.transform)
            {
                Card = null;
                animator.SetBool(isFilledAnimationVar, false);
            }
            else
            {
                //card is always 120 in width
                Card.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, ResourceCard.cardWidth);
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();
        button = GetComponent<Button>();
        animator = GetComponent<Animator>();
        if(MandatoryObject != null)
        {
            // The mandatory marker mirrors IsMandatory as it is at Awake. Later changes to the
            // field are not reflected.
            MandatoryObject.SetActive(IsMandatory);
        }
    }
}

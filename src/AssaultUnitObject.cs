/*
 * A draggable UI token for one assault unit already placed on the plan. Initialize must run before
 * any drag, because drag start and drag end both go through the stored plan object. Starting a
 * drag hands this token to the plan with no return callback, and ending the drag asks the plan to
 * drop it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AssaultUnitObject : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField]
    AssaultUnits UnityType;
    [SerializeField]
    bool IsPrivateSWAT;
    [SerializeField]
    CanvasGroup CanvasGroup;
    [SerializeField]
    Animator Animator;

    bool isDragging;
    AssaultPlanUI plan;

    static int IsDraggingHash = Animator.StringToHash("IsDragging");

    public AssaultUnit Unit { get; private set; }
    public bool IsDragging
    {
        get { return isDragging;}
        set
        {
            isDragging = value;
            Animator.SetBool(IsDraggingHash, value);
            // Turning off raycast blocking while dragging lets pointer events pass through the
            // token, so a drop target under it can be hit.
            CanvasGroup.blocksRaycasts = !value;
        }
    }
    public AssaultMarker Marker { get; set; }

    public void Initialize(AssaultUnit unit, AssaultPlanUI plan)
    {
        Unit = unit;
        this.plan = plan;
    }


    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        // The null callback means nothing is notified when this token is dropped, unlike a pick-up
        // from the squad list.
        plan.StartDragging(this, null);
    }

    void IDragHandler.OnDrag(PointerEventData eventData)
    {
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        plan.Drop();
    }
}

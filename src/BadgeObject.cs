/*
 * A draggable badge that can be dropped onto an employee card to attempt a promotion. Beginning a
 * drag plays a sound, reparents the badge to the root and stops it blocking raycasts, so the drop
 * raycast hits whatever lies beneath it. While dragging, the badge follows the mouse; on release
 * it looks for an EmployeeCard under the pointer, calls TryPromote on its ShiftEmployeeCard, then
 * returns home. The dragging flag keeps begin and end from running twice.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BadgeObject : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler
{
    [SerializeField]
    private AudioSource PickupSound;

    private CanvasGroup group;
    private Transform originalParent;

    private bool dragging;


    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        // Ignoring a repeat begin keeps originalParent from being overwritten with the root.
        if(dragging)
        {
            return;
        }

        dragging = true;
        PickupSound.Play();

        originalParent = transform.parent;
        transform.SetParent(transform.root);
        group.blocksRaycasts = false;
    }

    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        if(!dragging)
        {
            return;
        }

        if (eventData.enterEventCamera == null)
        {
            return;
        }

        
        Vector3 point = eventData.enterEventCamera.ScreenToWorldPoint(Input.mousePosition);

        // Zeroing z keeps the badge on the world z=0 plane.
        point.z = 0;
        transform.position = point;
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        if(!dragging)
        {
            return;
        }

        EmployeeCard card = null;
        if(eventData.pointerCurrentRaycast.gameObject != null)
        {
            card = eventData.pointerCurrentRaycast.gameObject.GetComponentInParent<EmployeeCard>();
        }

        if (card != null)
        {
            ShiftEmployeeCard shift = card.GetComponent<ShiftEmployeeCard>();
            shift.TryPromote();
        }

        PutBack();
    }

    // Use this for initialization
    void Awake ()
    {
        group = GetComponent<CanvasGroup>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        DropIfNotHolding();
	}

    private void DropIfNotHolding()
    {
        if(!dragging)
        {
            //not currently holding.
            return;
        }

        // The synthetic pointer carries no raycast result, so this path finds no card and only
        // puts the badge back.
        if(!Input.GetMouseButton(0))
        {
            //button is no longer being held.
            PointerEventData pointer = new PointerEventData(EventSystem.current);

            pointer.position = Input.mousePosition;

            ((IEndDragHandler)this).OnEndDrag(pointer);
        }
    }

    private void PutBack()
    {
        transform.SetParent(originalParent);
        // The badge returns to its parent's origin at unit scale.
        transform.localPosition = new Vector3();
        transform.localScale = new Vector3(1, 1, 1);
        group.blocksRaycasts = true;
        dragging = false;
    }
}

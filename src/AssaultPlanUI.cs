/*
 * Drag-and-drop controller that moves assault units between a squad list and the plan's markers,
 * using the mouse or a gamepad. StartDragging moves the unit under the root canvas, takes it off
 * its previous marker and grabs exclusive input focus. Each frame, Update then cancels the drag
 * with PutBack, drops the unit, or advances UpdateDragging. While dragging, the nearest allowed
 * marker within a canvas-scaled distance reserves a slot, and the unit eases toward it. Drop tries
 * the hovered marker first, then the squad list if the pointer is over it, then the original
 * marker, and hides the unit if none takes it.
 */
using UnityEngine;
using System;

public class AssaultPlanUI : MonoBehaviour
{
    [SerializeField]
    private AssaultMarkerList Markers;

    [SerializeField]
    private SquadList SquadList;

    [SerializeField]
    private AudioSource AudioSource;

    [SerializeField]
    private AudioClip PickupSound;

    [SerializeField]
    private AudioClip TouchSound;

    [SerializeField]
    private AudioClip PutDownSound;

    /// <summary>
    /// In canvas units; it is multiplied by the canvas x scale before being compared with world
    /// distances.
    /// </summary>
    [SerializeField]
    private float MarkerStickyDistance = 50;

    /// <summary>
    /// Canvas units per second at full stick deflection, also multiplied by the canvas x scale.
    /// </summary>
    [SerializeField]
    private float GamepadMovementSpeed = 750;

    [SerializeField]
    private RectTransform DragArea;

    /// <summary>
    /// Runs once when the drag ends through Drop or PutBack, and is then cleared.
    /// </summary>
    private Action dropCallback;

    /// <summary>
    /// Tilt of a freely carried unit; hovering a marker eases the unit back to no rotation.
    /// </summary>
    private Quaternion dragRotation = Quaternion.Euler(0, 0, -20);

    /// <summary>
    /// Marker the unit was lifted from, or null if it came from the squad list; used as the
    /// fallback destination.
    /// </summary>
    private AssaultMarker originalMarker;
    private AssaultUnitObject draggingUnit;
    private bool usingGamepad;
    /// <summary>
    /// Logical pointer position in world space. The unit's drawn position lags behind it while
    /// easing.
    /// </summary>
    private Vector3 currentPosition;
    private Canvas canvas;
    /// <summary>
    /// The unit's pose captured when the hovered marker changes; the easing blends from it toward
    /// the new target.
    /// </summary>
    private Vector3 lastPosition;
    private Quaternion lastRotation;

    private AssaultMarker nearestMarker;
    private Transform nearestMarkerReservedSlot;

    /// <summary>
    /// Weight of the captured pose. It is set to 1 on a marker change and drops by 6 per second.
    /// </summary>
    private float stickTime;

    private RectTransform squadRect;
    /// <summary>
    /// Reused buffers for GetWorldCorners, which writes bottom-left, top-left, top-right and
    /// bottom-right in that order.
    /// </summary>
    private Vector3[] squadCorners = new Vector3[4];
    private Vector3[] dragAreaCorners = new Vector3[4];

    public bool IsDragging {
        get { return this.draggingUnit != null; }
    }

    public void StartDragging(AssaultUnitObject unit, Action dropCallback) {
        this.dropCallback = dropCallback;
        this.draggingUnit = unit;
        // As the canvas's last child, the unit is drawn above the rest of the UI while it is
        // carried.
        this.draggingUnit.transform.SetParent(canvas.transform);
        this.draggingUnit.transform.SetAsLastSibling();
        this.draggingUnit.transform.localScale = Vector3.one;
        this.draggingUnit.IsDragging = true;
        // Only units lifted from a marker start tilted. Units from the squad list get dragRotation
        // on their first UpdateDragging frame.
        if (this.draggingUnit.Marker != null) {
            this.draggingUnit.transform.rotation = dragRotation;
        }
        // The input mode is fixed for the whole drag. Gamepad drags start from the unit's own
        // position; mouse drags jump to the cursor.
        this.usingGamepad = InputManager.UsingGamepad;
        if (this.usingGamepad) {
            this.currentPosition = this.draggingUnit.transform.position;
        } else {
            this.currentPosition = this.GetWorldPosition(InputManager.MousePosition);
            this.draggingUnit.transform.position = this.currentPosition;
        }
        this.originalMarker = unit.Marker;
        // Removing the unit frees its slot, so it can be dropped back onto the same marker.
        if (this.originalMarker != null) {
            this.originalMarker.RemoveUnit(this.draggingUnit);
        }
        SoundUtility.PlayOneShot(PickupSound, AudioSource);
        // A zero stick time means the first frame shows the target pose with no easing.
        this.stickTime = 0;
        this.nearestMarker = null;
        this.lastPosition = this.currentPosition;
        this.lastRotation = this.draggingUnit.transform.rotation;
        // Held until Update finds no unit being dragged and releases it.
        InputManager.GetExclusiveFocus(this.gameObject);
    }


    public void Drop() {
        if (this.draggingUnit == null) {
            Debug.Log("We're not dragging anything!");
            return;
        }
        this.draggingUnit.transform.rotation = Quaternion.identity;
        this.draggingUnit.IsDragging = false;
        bool success = false;
        if(nearestMarker != null) {
            success = this.nearestMarker.AddUnit(this.draggingUnit);
        }
        // Putting the unit back on the squad list leaves success false, so the dragged object is
        // also deactivated below in that case.
        if (!success) {
            if (IsOverSquadList(this.currentPosition)) {
                this.SquadList.PutBack(this.draggingUnit);
            } else if (this.originalMarker != null) {
                success = this.originalMarker.AddUnit(this.draggingUnit);
            }            
        }
        if (!success) {            
            this.draggingUnit.gameObject.SetActive(false);
        }
        if (this.dropCallback != null) {
            this.dropCallback();
        }
        this.dropCallback = null;
        this.draggingUnit = null;
        SoundUtility.PlayOneShot(PutDownSound, AudioSource);
    }

    /// <summary>
    /// Cancel path. It returns the unit to where it was lifted from, ignores the hovered marker and
    /// plays no sound.
    /// </summary>
    private void PutBack() {
        this.draggingUnit.transform.rotation = Quaternion.identity;
        this.draggingUnit.IsDragging = false;
        if (this.originalMarker != null) {
            this.originalMarker.AddUnit(this.draggingUnit);
        } else {
            this.SquadList.PutBack(this.draggingUnit);
        }
        if (this.dropCallback != null) {
            this.dropCallback();
        }
        this.dropCallback = null;
        this.draggingUnit = null;
    }

    public void PutOnSlot(AssaultUnitObject unit, AssaultSlots slot) {
        Markers.PutOnSlot(unit, slot);
    }

    public void ClearAllMarkers() {
        Markers.ClearAll();
        this.SquadList.UpdateAll();
    }

    private void Start() {
        // The root Canvas supplies the camera for screen-to-world conversion and the scale used
        // for distances and speeds.
        this.canvas = transform.root.GetComponent<Canvas>();
    }
  
    private void Update() {
        if (this.draggingUnit != null) {
            // A drag is cancelled if the assault screen closes or loses focus, or on Cancel.
            // Submit drops only while a marker is hovered, so a gamepad drag ends only on a marker
            // or by cancelling.
            if (!BaseWindowSingleton<AssaultScreen>.Instance.IsOpen
                || !BaseWindowSingleton<AssaultScreen>.Instance.HasFocus
                || InputManager.GetButton("Cancel")) {
                PutBack();
            } else if(this.nearestMarker != null && InputManager.GetButton("Submit")) {
                Drop();
            } else {
                UpdateDragging();
            }
        } else if (InputManager.ExclusiveFocusHolder == this.gameObject) {
            InputManager.ReleaseExclusiveFocus();
        }
    }

    private void UpdateDragging() {
        if (this.usingGamepad) {
            // Example: speed 750, a 1/60 s frame and a canvas scale of 0.01 give 0.125 world units
            // per frame at full deflection.
            float movement = GamepadMovementSpeed * Time.deltaTime * this.canvas.transform.localScale.x;
            this.currentPosition.x += InputManager.GetAxisRaw("Horizontal") * movement;
            this.currentPosition.y += InputManager.GetAxisRaw("Vertical") * movement;
            // The gamepad pointer cannot leave the DragArea rectangle.
            this.currentPosition = ConstraintToDragArea(this.currentPosition);         
        } else {
            // For the mouse, releasing the left button ends the drag with whatever marker is
            // hovered.
            if (!InputManager.GetMouseButton(0)) {
                Drop();
                return;
            }
            this.currentPosition = GetWorldPosition(InputManager.MousePosition);
        }
        bool isVehicle = draggingUnit.Unit.UnitType == AssaultUnits.ArmoredVehicle;
        AssaultMarker newNearestMarker = this.Markers.GetNearestMarker(this.currentPosition, isVehicle, MarkerStickyDistance * this.canvas.transform.localScale.x);
        // Only a change of hovered marker restarts the easing and moves the reservation, so
        // staying over one marker keeps its reserved slot.
        if (newNearestMarker != this.nearestMarker) {
            if (this.nearestMarker != null) {
                this.nearestMarker.ReleaseSlot();
            }
            this.stickTime = 1.0f; ;
            this.lastPosition = this.draggingUnit.transform.position;
            this.lastRotation = this.draggingUnit.transform.rotation;
            this.nearestMarker = newNearestMarker;
            if (this.nearestMarker != null) {
                this.nearestMarkerReservedSlot = this.nearestMarker.ReserveSlot();
                SoundUtility.PlayOneShot(TouchSound, AudioSource);
            } else {
                this.nearestMarkerReservedSlot = null;
            }
        }
        // Example: at 60 fps, stickTime goes from 1 to 0.9 on the first frame, so t = 0.81 of the
        // old pose. After ten frames t is 0 and the unit sits on the target.
        this.stickTime -= Time.deltaTime * 6.0f;
        float t = Mathf.Clamp01(this.stickTime);
        // Squaring makes the move toward the target fast at first and slow near the end.
        t *= t;
        if (nearestMarker != null) {            
            // Assigning a Vector2 sets z to 0.
            this.draggingUnit.transform.position = Vector2.Lerp(this.nearestMarkerReservedSlot.position, this.lastPosition, t);
            this.draggingUnit.transform.rotation = Quaternion.Lerp(Quaternion.identity, this.lastRotation, t);
        } else {
            this.draggingUnit.transform.position = Vector2.Lerp(this.currentPosition, this.lastPosition, t);
            this.draggingUnit.transform.rotation = Quaternion.Lerp(dragRotation, this.lastRotation, t);
        }
    }

    private Vector3 GetWorldPosition(Vector3 screenPosition) {
        // z is zeroed to match the z = 0 placement used while dragging.
        Vector3 worldPosition = canvas.worldCamera.ScreenToWorldPoint(screenPosition);
        worldPosition.z = 0;
        return worldPosition;
    }

    private Vector3 GetScreenPosition(Vector3 worldPosition) {
        Vector3 screenPosition = canvas.worldCamera.WorldToScreenPoint(worldPosition);
        screenPosition.z = 0;
        return screenPosition;
    }

    private bool IsOverSquadList(Vector2 worldPosition) {
        if (this.squadRect == null) {
            this.squadRect = this.SquadList.GetComponent<RectTransform>();
        }        
        this.squadRect.GetWorldCorners(this.squadCorners);
        // Corner 0 is bottom-left and corner 2 is top-right; points on the edges count as inside.
        return worldPosition.x >= squadCorners[0].x
            && worldPosition.x <= squadCorners[2].x
            && worldPosition.y >= squadCorners[0].y
            && worldPosition.y <= squadCorners[2].y;
    }

    private Vector3 ConstraintToDragArea(Vector2 worldPosition) {
        this.DragArea.GetWorldCorners(this.dragAreaCorners);
        worldPosition.x = Mathf.Clamp(worldPosition.x, this.dragAreaCorners[0].x, this.dragAreaCorners[2].x);
        worldPosition.y = Mathf.Clamp(worldPosition.y, this.dragAreaCorners[0].y, this.dragAreaCorners[2].y);
        return worldPosition;
    }
}

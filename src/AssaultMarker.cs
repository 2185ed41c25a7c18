/*
 * Holds up to Slots.Length assault units at one map point, parenting each unit's transform to the
 * slot at its list index and firing an Animator trigger that shows one, two or three slots. A drag
 * controller can call ReserveSlot to count one extra, not yet filled slot and ReleaseSlot to drop
 * it; AddUnit also ends a reservation. Every change to the unit list or the reservation goes
 * through UpdateSlots, which re-picks the trigger and re-parents all units so they stay packed
 * from slot 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssaultMarker : MonoBehaviour
{
    [SerializeField]
    private AssaultSlots slotType;

    [SerializeField]
    private Transform Graphics;

    [SerializeField]
    private Animator Animator;

    [SerializeField]
    private Transform[] Slots;

    private bool isReserving;

    /// <summary>
    /// Indexed by visible slot count minus one, so a count above three would fall outside this
    /// array.
    /// </summary>
    private static int[] SlotHashes = new int[]{
        Animator.StringToHash("OneSlot"),
        Animator.StringToHash("TwoSlots"),
        Animator.StringToHash("ThreeSlots")
    };

    private List<AssaultUnitObject> units = new List<AssaultUnitObject>();
    
    public AssaultSlots SlotType {
        get { return slotType; }
    }

    public bool IsFull {
        get { return units.Count == Slots.Length; }
    }

    public void SnapToGraphics() {
        if (Graphics != null) {
            this.transform.position = Graphics.position;
        }
    }

    public bool AddUnit(AssaultUnitObject unit) {
        if (IsFull) {
            return false;
        }
        if(isReserving) {
            isReserving = false;
        }
        unit.Unit.CurrentSlot = this.slotType;
        unit.Marker = this;
        this.units.Add(unit);
        // The new unit is last in the list, so it takes the slot at index Count - 1.
        unit.transform.SetParent(Slots[units.Count - 1]);
        unit.transform.localScale = Vector3.one;
        unit.transform.localPosition = Vector3.zero;
        UpdateSlots();
        return true;
    }

    public void RemoveUnit(AssaultUnitObject unit) {
        this.units.Remove(unit);
        unit.Marker = null;
        UpdateSlots();
    }

    /// <summary>
    /// Precondition: the marker must not be full, because the returned slot is Slots[units.Count],
    /// the first empty one.
    /// </summary>
    public Transform ReserveSlot() {
        this.isReserving = true;
        UpdateSlots();
        return Slots[units.Count];
    }

    public void ReleaseSlot() {
        this.isReserving = false;
        UpdateSlots();
    }

    public void ClearSlots() {
        for (var i = 0; i < units.Count; i++) {
            var unit = units[i];
            // CurrentSlot is reset first so the shared unit state reads as undeployed. Only the
            // AssaultUnitObject component is destroyed; its object is just deactivated.
            unit.Unit.CurrentSlot = AssaultSlots.None;
            unit.gameObject.SetActive(false);
            Destroy(unit);
        }
        isReserving = false;
        units.Clear();
        UpdateSlots();
    }

    private void UpdateSlots() {
        int slotCount = units.Count;
        if (isReserving) {
            slotCount++;
        }
        // Example: two units plus a reservation give 3, which fires "ThreeSlots". With nothing
        // placed or reserved the one-slot state is still shown, so the index never goes negative.
        if (slotCount == 0) {
            slotCount = 1;
        }
        // Triggers are set only while the object is active in the hierarchy; changes made while it
        // is hidden still re-parent units but leave the animation as it was.
        if (this.gameObject.activeInHierarchy) {
            Animator.SetTrigger(SlotHashes[slotCount - 1]);
        }      
        // Re-parenting every unit by list index closes the gap that RemoveUnit leaves.
        for(var i = 0; i < units.Count; i++) {
            var unit = units[i];
            unit.transform.SetParent(Slots[i]);
            unit.transform.localScale = Vector3.one;
            unit.transform.localPosition = Vector3.zero;
        }
    }
}

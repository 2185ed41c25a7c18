/*
 * Owns the fixed array of markers for one assault plan and answers the drag controller's query for
 * the closest marker a unit may use. Array order is tied to the slot enum: the marker at index i
 * must have SlotType i + 1. PutOnSlot relies on this, and the Verify context menu checks it.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssaultMarkerList : MonoBehaviour
{
    [SerializeField]
    private AssaultMarker[] Markers;

    /// <summary>
    /// Run from the Inspector context menu. It snaps markers to their graphics, logs each marker
    /// whose SlotType is not index + 1, and reorders sibling transforms by height.
    /// </summary>
    [ContextMenu("Verify")]
    private void VerifyMarkers() {
        for (var i = 0; i < Markers.Length; i++) {
            Markers[i].SnapToGraphics();
            if ((int)Markers[i].SlotType != i + 1) {
                Debug.LogError("Item is not correct, index: " + i);
            }
        }
        var sortedMarkers = new List<AssaultMarker>(this.Markers);
        sortedMarkers.Sort(
            delegate (AssaultMarker a, AssaultMarker b) {
                // The sign of b.y - a.y sorts by descending world y, so the highest marker gets
                // sibling index 0.
                return (int)Mathf.Sign(b.transform.position.y - a.transform.position.y);
            }
        );
        for (var i = 0; i < sortedMarkers.Count; i++) {
            sortedMarkers[i].transform.SetSiblingIndex(i);
        }
        Debug.Log("Verification Complete");
    }

    public AssaultMarker GetNearestMarker(Vector3 worldPos, bool isVehicle, float maxDistance) {
        AssaultMarker bestMarker = null;
        float minDistance = float.MaxValue;
        for (var i = 0; i < Markers.Length; i++) {
            var current = Markers[i];
            if (current.IsFull) {
                continue;
            }
            // Slot types from ArmoredVehicle1 up are for vehicles. A vehicle may use only those,
            // and any other unit only the ones below.
            if (isVehicle && Markers[i].SlotType < AssaultSlots.ArmoredVehicle1) {                
                continue;
            }
            if (!isVehicle && Markers[i].SlotType >= AssaultSlots.ArmoredVehicle1) {
                continue;
            }
            // Vector2.Distance ignores z. A marker must be strictly closer than maxDistance, and
            // strictly closer than the best found so far, to be chosen.
            float distance = Vector2.Distance(current.transform.position, worldPos);
            if (distance < minDistance && distance < maxDistance) {
                minDistance = distance;
                bestMarker = current;
            }
        }
        return bestMarker;
    }

    public void PutOnSlot(AssaultUnitObject unit, AssaultSlots slot) {
        // Slot values start at 1, so slot N maps to Markers[N - 1]. The result of AddUnit is
        // ignored, so a full marker leaves the unit unplaced.
        var marker = Markers[(int)slot - 1];
        marker.AddUnit(unit);
    }

    public void ClearAll() {
        foreach(var marker in Markers) {
            marker.ClearSlots();
        }
    }
}

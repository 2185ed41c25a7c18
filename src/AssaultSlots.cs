/// <summary>
/// The markers of the assault map. Slot n is parsed as "Slot" + n from the climax assault sheet ids;
/// a marker's index in AssaultMarkerList is the value minus one, and vehicles fit only the slots
/// from ArmoredVehicle1 upward. None means a unit not yet placed.
/// </summary>
public enum AssaultSlots
{
    None,
    Slot1,
    Slot2,
    Slot3,
    Slot4,
    ArmoredVehicle1
}

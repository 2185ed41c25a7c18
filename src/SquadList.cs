/*
 * Holds one squad list item per assault unit type and routes units back to the item for their
 * type. Activate and Deactivate switch the title highlight and list navigation together and ignore
 * repeated calls. IsActivated is read by the tooltip to choose which hint to show. UpdateAll
 * recounts the available units of each type from the game state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI.Extensions;

public class SquadList : MonoBehaviour 
{
    [SerializeField]
    ListTitle Title;
    [SerializeField]
    UIGroupNavigation List;
    [SerializeField]
    SquadListItem TeamLead;
    [SerializeField]
    SquadListItem Assault;
    [SerializeField]
    SquadListItem Breacher;
    [SerializeField]
    SquadListItem Sniper;
    [SerializeField]
    SquadListItem WaterAssault;
    [SerializeField]
    SquadListItem ArmoredVehicle;
    
    public bool IsActivated { get; private set; }

    public void Activate()
    {
        if (IsActivated)
            return;

        IsActivated = true;
        Title.IsActivated = true;
        List.ForceActivate();
    }

    public void Deactivate()
    {
        if (!IsActivated)
            return;

        IsActivated = false;
        Title.IsActivated = false;
        List.Deactivate();
    }
    
    public void PutBack(AssaultUnitObject unit)
    {
        // Each unit type maps to exactly one item. A type without a case throws, so a new unit
        // type needs both a field and a case here.
        switch (unit.Unit.UnitType)
        {
            case AssaultUnits.TeamLead:
                TeamLead.PutBack(unit);
                break;
            case AssaultUnits.Assault:
                Assault.PutBack(unit);
                break;
            case AssaultUnits.Breacher:
                Breacher.PutBack(unit);
                break;
            case AssaultUnits.Sniper:
                Sniper.PutBack(unit);
                break;
            case AssaultUnits.WaterAssault:
                WaterAssault.PutBack(unit);
                break;
            case AssaultUnits.ArmoredVehicle:
                ArmoredVehicle.PutBack(unit);
                break;
            default:
                throw new ApplicationException("Invalid unit type: " + unit.Unit.UnitType);
        }
    }

    public void UpdateAll()
    {
        // Passing false makes each item rebuild its pool from game state instead of only
        // redrawing.
        TeamLead.UpdateCounter(false);
        Assault.UpdateCounter(false);
        Breacher.UpdateCounter(false);
        Sniper.UpdateCounter(false);

        // The water assault and armored vehicle items may be left unassigned, so they are checked
        // before use.
        if (WaterAssault != null)
            WaterAssault.UpdateCounter(false);

        if (ArmoredVehicle != null)
            ArmoredVehicle.UpdateCounter(false);
    }
}

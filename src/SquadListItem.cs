/*
 * List entry for one assault unit type that lets the player drag unplaced units of that type onto
 * the plan. On Awake it creates tokens for units of its type that already hold a slot and puts
 * them on the plan. Its pool holds the units of its type whose slot is None, rebuilt from game
 * state by UpdateCounter. Picking up pops the first pooled unit into a reused token and starts a
 * plan drag. The drag-end callback recounts if the unit came back unplaced, or drops its reference
 * to the token if the unit was placed.
 */
using System;
using System.Collections.Generic;
using SVGImporter;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SquadListItem : ListUIItem, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField]
    AssaultUnits UnitType;
    [SerializeField]
    bool IsPrivateSWAT;
    [SerializeField]
    SVGImage Image;
    [SerializeField]
    TextMeshProUGUI Count;
    [SerializeField]
    AssaultUnitObject UnitPrefab;
    [SerializeField]
    AssaultPlanUI Plan;

    AssaultUnitObject draggingObject;
    List<AssaultUnit> units = new List<AssaultUnit>();

    protected override void Awake()
    {
        base.Awake();
        
        foreach (var unit in GameManager.State.Climax.Units)
        {
            // Only units of this type that already hold a slot get a token here; unplaced units
            // are counted by UpdateCounter instead.
            if (unit.UnitType != UnitType || unit.CurrentSlot == AssaultSlots.None)
                continue;

            var unitObject = Instantiate(UnitPrefab);
            unitObject.Initialize(unit, Plan);

            Plan.PutOnSlot(unitObject, unit.CurrentSlot);
        }
    }

    void OnEnable()
    {
        UpdateCounter(false);
    }

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        PickUp();
    }

    void IDragHandler.OnDrag(PointerEventData eventData)
    {
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        Plan.Drop();
    }

    public void PickUp()
    {
        if (!CanDrag)
            return;

        // A token left from a cancelled drag or from PutBack stays in draggingObject and is reused
        // instead of creating a new one.
        if(draggingObject == null)
            draggingObject = Instantiate(UnitPrefab);

        draggingObject.gameObject.SetActive(true);
        // Popping index 0 removes the unit from the pool, so the shown count drops at once.
        // CanDrag ensures the pool is not empty.
        draggingObject.Initialize(units.PopItemAt(0), Plan);

        draggingObject.transform.position = transform.position;

        Plan.StartDragging(draggingObject, () =>
        {
            // If the unit is still unplaced after the drop, the pool is rebuilt from state, which
            // returns the unit to it, and the token is kept for the next pick-up. If it was
            // placed, the token now stays on the plan, so a new one is needed next time.
            if (draggingObject.Unit.CurrentSlot == AssaultSlots.None)
            {
                UpdateCounter(false);
            }
            else
            {
                draggingObject = null;
            }
        });

        // Passing true only redraws from the already shortened pool; for example, 3 available
        // units show as 2 while one is dragged.
        UpdateCounter(true);
    }

    public void PutBack(AssaultUnitObject unit)
    {
        // Clearing the slot before recounting lets UpdateCounter count this unit again. The token
        // is hidden and kept for reuse.
        unit.Unit.CurrentSlot = AssaultSlots.None;
        draggingObject = unit;
        unit.gameObject.SetActive(false);

        UpdateCounter(false);
    }

    public void ShowInfo()
    {
        BaseWindowSingleton<AssaultUnitDescriptionWindow>.Instance.Show(Image.vectorGraphics, Image.color, UnitType.GetDescription(IsPrivateSWAT));
    }

    public void ShowInfo(Action openCallback, Action closeCallback)
    {
        BaseWindowSingleton<AssaultUnitDescriptionWindow>.Instance.Show(Image.vectorGraphics, Image.color, UnitType.GetDescription(IsPrivateSWAT), openCallback, closeCallback);
    }

    public void UpdateCounter(bool onlyVisuals)
    {
        if (!onlyVisuals)
        {
            // A full update rebuilds the pool from game state. A visuals-only update keeps the
            // current pool, including any unit popped for a drag.
            units.Clear();

            foreach (var unit in GameManager.State.Climax.Units)
            {
                if (unit.UnitType != UnitType || unit.CurrentSlot != AssaultSlots.None)
                    continue;

                units.Add(unit);
            }
        }
        Count.text = units.Count.ToString();

        var color = Image.color;
        // An empty pool dims the icon to half opacity, and any available unit restores full
        // opacity.
        if (units.Count == 0)
            color.a = 0.5f;
        else
            color.a = 1.0f;

        Image.color = color;
    }

    bool CanDrag
    {
        get { return units.Count > 0; }
    }

    protected override void OnClick()
    {
        // Clicks are ignored during a drag. With a gamepad a click picks up a unit; otherwise it
        // opens the unit description.
        if (Plan.IsDragging)
            return;

        if (InputManager.UsingGamepad)
        {
            PickUp();
        }
        else
        {
            ShowInfo();
        }
    }
}

/*
 * Asks whether to send reinforcements to a running crime and shows its location, current cops and
 * support units. Show hands the crime's reinforcement to the base dispatch window, stores three
 * callbacks and starts Initialize. Initialize enables as many dispatch slots as the crime allows
 * and fills the card rows. The player leaves by sending (the base Sent flag), refusing or
 * retreating. OnClose then clears the cards and invokes the callback for each flag that is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ReinforcementsDispatchWindow : DispatchWindowSingletone<ReinforcementsDispatchWindow>
{
    [SerializeField]
    [Space(20f)]
    private GameObject CurrentCopsWindow;

    [SerializeField]
    private Image LocationImage;
    [SerializeField]
    private GameObject ReinforcementImage;

    [SerializeField]
    private TextMeshProUGUI WindowTitle;
    [SerializeField]
    private TextMeshProUGUI Message;

    [SerializeField]
    private Transform CurrentCopsRoot;
    [SerializeField]
    private EmployeeCard CopCardTemplate;

    [SerializeField]
    private Transform SupportRoot;
    [SerializeField]
    private GameObject SwatCardTemplate;
    [SerializeField]
    private GameObject PaddyWagonCardTemplate;
    [SerializeField]
    private GameObject EmptySlotTemplate;

    private Crime crime;
    private Action sendCallback;
    private Action refuseCallback;
    private Action retreatCallback;

    private bool refused;
    private bool retreated;

    /// <summary>
    /// Flags are reset on each Show, so a choice from an earlier dispatch never fires again.
    /// </summary>
    public void Show(Crime crime, Action sendCallback, Action refuseCallback, Action retreatCallback)
    {
        base.Show(crime.Reinforcement);
        this.crime = crime;
        this.sendCallback = sendCallback;
        this.refuseCallback = refuseCallback;
        this.retreatCallback = retreatCallback;
        this.refused = this.retreated = false;
        StartCoroutine(Initialize());
    }

    public void Refuse()
    {
        refused = true;
        Close();
    }

    public void Retreat()
    {
        retreated = true;
        Close();
    }

    private IEnumerator Initialize()
    {
        string title = crime.Title + ": " + crime.Location.Name;
        if (title.Length > 30)
        {
            title = crime.Title;
        }
        WindowTitle.text = title;
        Message.text = TextDatabase.GetLocalizedText("CrimeReinforcementMessage");
        LocationImage.sprite = crime.Location.Image;
        ReinforcementImage.SetActive(false);

        for(int i = 0; i < Slots.Length; i++)
        {
            // Only the first NumReinforcements slots accept units; for example, 2 enables slots 0
            // and 1.
            Slots[i].SlotEnabled = i < crime.NumReinforcements;
        }

        InitiaizeOnCallCards();

        // The reinforcement picture appears 1.5 seconds after opening.
        yield return new WaitForSeconds(1.5f);
        ReinforcementImage.SetActive(true);
    }

    private void AddCopCard(Employee employee)
    {
        EmployeeCard card = AddCard(CopCardTemplate.gameObject, CurrentCopsRoot).GetComponent<EmployeeCard>();
        card.Initialize(employee);
    }

    private GameObject AddCard(GameObject template, Transform root)
    {
        GameObject card = Instantiate(template);
        card.transform.SetParent(root);
        card.transform.localPosition = Vector3.zero;
        card.transform.localScale = new Vector3(1f, 1f, 1f);
        return card;
    }

    /// <summary>
    /// Nothing runs when no crime was ever shown. Each flag set fires its callback.
    /// </summary>
    protected override void OnClose()
    {
        base.OnClose();

        if (crime == null)
            return;

        ClearOnCallCards();

        if (Sent)
        {
            sendCallback.Invoke();
        }
        if (refused)
        {
            refuseCallback.Invoke();
        }
        if(retreated)
        {
            retreatCallback.Invoke();
        }
    }

    /// <summary>
    /// Lays out ten cop positions: the crime's cops first, then empty slots. Empty slots past the
    /// crime's MaxCops have their first child activated. For example, 3 cops with MaxCops 5 gives 7
    /// empty slots; i = 0 and 1 stay plain, and i from 2 to 6 are marked.
    /// </summary>
    private void InitiaizeOnCallCards()
    {
        CurrentCopsWindow.SetActive(true);
        ClearOnCallCards();
        for (int counter = 0; counter < crime.Cops.Count; counter++)
        {
            AddCopCard(crime.Cops[counter]);
        }

        for (int i = 0; i < 10 - crime.Cops.Count; i++)
        {
            GameObject go = AddCard(EmptySlotTemplate, CurrentCopsRoot);
            if (i >= crime.MaxCops - crime.Cops.Count)
            {
                go.transform.GetChild(0).gameObject.SetActive(true);
            }
        }

        int supportCounter = 0;
        if (crime.HasSwat)
        {
            supportCounter++;
            AddCard(SwatCardTemplate, SupportRoot); 
        }
        if (crime.HasPaddyWagon)
        {
            supportCounter++;
            AddCard(PaddyWagonCardTemplate, SupportRoot);
        }

        // Counts the support types the crime may receive. Of the two support slots, the empty ones
        // beyond that count get marked. For example, SWAT present with both types allowed leaves
        // one empty slot; 0 >= 2 - 1 is false, so it stays plain.
        int maxSwat = 0;
        if (crime.CanSendSwat)
        {
            maxSwat++;
        }
        if (crime.CanSendPaddyWagon)
        {
            maxSwat++;
        }
        for (int i = 0; i < 2 - supportCounter; i++)
        {
            GameObject go = AddCard(EmptySlotTemplate, SupportRoot);
            if (i >= maxSwat - supportCounter)
            {
                go.transform.GetChild(0).gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount stays fixed while each loop
    /// runs.
    /// </summary>
    private void ClearOnCallCards()
    {
        for (int counter = 0; counter < CurrentCopsRoot.childCount; counter++)
        {
            Destroy(CurrentCopsRoot.GetChild(counter).gameObject);
        }

        for (int counter = 0; counter < SupportRoot.childCount; counter++)
        {
            Destroy(SupportRoot.GetChild(counter).gameObject);
        }
    }
}

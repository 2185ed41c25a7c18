/*
 * Deals the on-shift resource cards on the map. After a start delay it adds officer cards one by
 * one, then the SWAT card and, if activated, the paddy wagon card, offering the wagon on its
 * giveaway day. Each frame it tracks cards that have started travelling and re-sorts those that
 * turn back or stay on a call. Instance is set in Awake so other code can add cop or wagon cards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MapCardList : CardList
{
    [SerializeField] ResourceCard EmployeeCardTemplate;
    [SerializeField] ResourceCard SwatCardTemplate;
    [SerializeField] ResourceCard PaddyWagonCardTemplate;

    /// <summary>
    /// Cards seen heading out with a nonzero travel timer. Update moves a card out of here when it
    /// turns back or stays on a call.
    /// </summary>
    List<ResourceCard> cardsInTranvel = new List<ResourceCard>();
    List<ResourceCard> animatedCards = new List<ResourceCard>();

    public static MapCardList Instance { get; private set; }

    public override void PutBack(ResourceCard card, bool withAnimation)
    {
        card.OnAddedToList();
        card.transform.localScale = new Vector3(1f, 1f, 1f);

        if (withAnimation)
        {
            // With animation the card is left inactive here; this method does not reactivate it.
            card.gameObject.SetActive(false);
        }

        card.transform.SetParent(List);
        card.transform.localScale = Vector3.one;
        
        SortCards();
    }

    /// <summary>
    /// Does nothing unless the wagon is activated, so it is safe to call unconditionally.
    /// </summary>
    public void AddPaddyWagonCard()
    {
        if (!GameManager.State.PaddyWagon.IsActivated)
        {
            return;
        }
        var newCard = Instantiate(PaddyWagonCardTemplate.gameObject).GetComponent<ResourceCard>();
        newCard.transform.SetParent(List);     
        newCard.transform.localScale = Vector3.one;
        newCard.Enter();        
    }

    public void AddNewCopCard(Employee cop)
    {
        var newCard = Instantiate(EmployeeCardTemplate.gameObject).GetComponent<ResourceCard>();
        newCard.GetComponent<EmployeeCard>().Initialize(cop);
        newCard.transform.SetParent(List);
        newCard.transform.localScale = Vector3.one;
        SortCards();
        newCard.Enter();
        UpdateCardSizes();
    }

    public void UpdateCards()
    {
        // Re-initializes each EmployeeCard with its own employee to refresh the display; children
        // without an EmployeeCard are skipped.
        for (var i = 0; i < List.childCount; i++)
        {
            var card = List.GetChild(i).GetComponent<EmployeeCard>();
            if (card != null)
            {
                card.Initialize(card.Employee);
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    IEnumerator Start()
    {
        // Delay lets the scene settle before cards animate in; officers sent home by the start of
        // the day's answers get none.
        yield return new WaitForSeconds(1f);
        yield return new WaitUntil(() => DayManager.Instance.DayRunning);

        var sortedList = new List<Employee>(GameManager.State.Employees.CurrentShiftCops);
        // b.CompareTo(a) reverses Employee's ordering, so cards are dealt in descending order.
        sortedList.Sort((a, b) => { return b.CompareTo(a); });
        foreach (var cop in sortedList)
        {
            var newCard = Instantiate(EmployeeCardTemplate.gameObject).GetComponent<ResourceCard>();
            newCard.GetComponent<EmployeeCard>().Initialize(cop);
            newCard.transform.SetParent(List);
            newCard.transform.localScale = Vector3.one;
            newCard.Enter();
            UpdateCardSizes();

            // Cards are staggered 0.3 s apart.
            yield return new WaitForSeconds(0.3f);
        }

        yield return new WaitForSeconds(0.3f);

        AddSwatCard();
        UpdateCardSizes();

        yield return new WaitForSeconds(0.3f);

        // On the giveaway day, accepting activates the wagon and adds its card from the callback. It is asked once: a map
        // loaded again that day doesn't ask after a No.
        if (GameManager.State.Day == GameParametersDatabase.Instance.PaddyWagonGiveawayDay && !GameManager.State.PaddyWagon.IsActivated && !GameManager.State.PaddyWagon.IsOffered)
        {
            GameManager.State.PaddyWagon.IsOffered = true;
            var title = TextDatabase.GetLocalizedText("PaddyWagonMessageTitle");
            var text = TextDatabase.GetLocalizedText("PaddyWagonMessageText");
            var image = "Messages/PaddyWagon";

            BaseWindowSingleton<GenericMessageWindow>.Instance.Show(title, message: text, image: image,
                isYesNo: true, yesCallback: () =>
                {
                    GameManager.State.PaddyWagon.IsActivated = true;
                    AddPaddyWagonCard();
                    UpdateCardSizes();
                });
        }

        // Covers a wagon activated on an earlier day. While the offer is open the wagon is not yet
        // activated, so this adds nothing.
        AddPaddyWagonCard();
        UpdateCardSizes();
    }
    
    protected override void Update()
    {
        base.Update();
        // animatedCards is rebuilt every frame.
        animatedCards.Clear();
        for (var i = 0; i < List.childCount; i++)
        {
            // Every child of List must carry a ResourceCard, because card.Resource is read without
            // a null check.
            var card = List.GetChild(i).GetComponent<ResourceCard>();
            // Cards whose timer is exactly 0 are skipped, and their cardsInTranvel entry is kept
            // as it is.
            if (card.Resource.TravelTimer == 0f)
            {
                continue;
            }

            // A card going out is added once; when it turns back or stays on a call it moves to
            // animatedCards and is re-sorted in that frame only.
            if (card.Resource.IsGoingBack || card.Resource.IsStayingOnCall)
            {
                if (cardsInTranvel.Contains(card))
                {
                    animatedCards.Add(card);
                    cardsInTranvel.Remove(card);
                }
            }
            else if (!cardsInTranvel.Contains(card))
            {
                cardsInTranvel.Add(card);
            }
        }

        if (animatedCards.Count > 0)
        {
            SortCards(animatedCards);
        }
    }

    void AddSwatCard()
    {
        var newCard = Instantiate(SwatCardTemplate.gameObject).GetComponent<ResourceCard>();
        newCard.transform.SetParent(List);
        newCard.transform.localScale = Vector3.one;
        newCard.Enter();
    }

    void AddCardCopy(ResourceCard card, bool withAnimation)
    {
        ResourceCard newCard;
        // Officers and detectives share the employee template. Any other unlisted type throws.
        switch (card.Resource.Type)
        {
            case ResourceTypes.Officer:
            case ResourceTypes.Detective:
                newCard = Instantiate(EmployeeCardTemplate.gameObject).GetComponent<ResourceCard>();
                newCard.GetComponent<EmployeeCard>().Initialize(card.Resource as Employee);
                break;
            case ResourceTypes.Swat:
                newCard = Instantiate(SwatCardTemplate.gameObject).GetComponent<ResourceCard>();
                break;
            case ResourceTypes.PaddyWagon:
                newCard = Instantiate(PaddyWagonCardTemplate.gameObject).GetComponent<ResourceCard>();
                break;
            default:
                throw new ApplicationException("Invalid resource type: " + card.Resource.Type);
        }

        newCard.transform.SetParent(List);
        newCard.transform.localScale = Vector3.one;

        if (withAnimation)
        {
            newCard.Enter();
        }
    }
}

/*
 * Rebuilds the gang list from GameManager.State.Gangs whenever the tab is enabled or UpdateGangs
 * is called: earlier cards are destroyed, the NoGangs placeholder shows only when there are no
 * gangs, and each gang gets a fresh copy of CardTemplate.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The investigations window's list of the gangs under investigation, one card each.
/// </summary>
public class GangsTab : MonoBehaviour
{
    [SerializeField] private GangCard CardTemplate;
    [SerializeField] private Transform List;
    [SerializeField] private GameObject NoGangs;

    private List<GangCard> cards = new List<GangCard>();

    private void OnEnable()
    {
        UpdateGangs();
    }

    public void UpdateGangs()
    {
        foreach (var card in cards)
        {
            Destroy(card.gameObject);
        }
        cards.Clear();

        NoGangs.SetActive(GameManager.State.Gangs.Count == 0);

        foreach (var gang in GameManager.State.Gangs)
        {
            var card = Instantiate(CardTemplate.gameObject).GetComponent<GangCard>();
            card.transform.SetParent(List);
            card.transform.localScale = Vector3.one;
            // Clones are activated explicitly, as a copy of an inactive template would start
            // inactive.
            card.gameObject.SetActive(true);
            card.Initialize(gang);
            cards.Add(card);
        }
    }
}

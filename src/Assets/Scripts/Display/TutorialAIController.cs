/*
 * Plays a scripted opponent that always picks the first active card after a random delay. For a
 * stat, it uses Joker on a Joker card and otherwise the value CardMax returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
                                                     
public class TutorialAIController : DisplayController
{
    [Header("TutorialAIController")]
    public Vector2 selectDurationRange;
    
    protected override IEnumerator OnSelectCard(eCardStat stat, Action<Card> onComplete)
    {
        DebugLog("[OnSelectCard]");
        yield return new WaitForSeconds(UnityEngine.Random.Range(selectDurationRange.x, selectDurationRange.y));
        List<CardController> activeCards = cardControllers.FindAll(CardController.FindActive);
        // Requires at least one active card, because index 0 on an empty list throws.
        CardController selectedCard = activeCards[0];
        CardControllerOnSelect(selectedCard);
        yield return StartCoroutine(Coroutines.WaitForAnimation(selectedCard.animator));

        onComplete.Invoke(selectedCard.Card);
        yield break;
    }

    protected override IEnumerator OnSelectCardAndStat(Action<Card, eCardStat> onComplete)
    {
        DebugLog("[OnSelectCardAndStat]");
        yield return new WaitForSeconds(UnityEngine.Random.Range(selectDurationRange.x, selectDurationRange.y));
        List<CardController> activeCards = cardControllers.FindAll(CardController.FindActive);
        CardController selectedCard = activeCards[0];
        // Jokers use the Joker stat. Any other card casts the integer result of CardMax for this
        // card to eCardStat.
        eCardStat stat = selectedCard.Card.type.Is(eCardType.Joker) ? eCardStat.Joker : (eCardStat)CardDatabase.Instance.StatMaximums.CardMax(selectedCard.Card);
        CardControllerOnSelect(selectedCard);
        yield return StartCoroutine(Coroutines.WaitForAnimation(selectedCard.animator));

        onComplete.Invoke(selectedCard.Card, stat);
        yield break;
    }
}

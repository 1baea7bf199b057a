/*
 * Checks the card rules on their own: how Compare ranks two cards for a stat, what the bundled
 * database loads, which stat CardMax picks, and how a player's slots follow hand updates. Rule
 * tests build cards in code, while database tests look cards up by name. The hand test builds its
 * own small hand and destroys it, since the stub engine keeps objects in static lists shared by
 * every test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CardTests
{
    /// <summary>
    /// Builds a card outside any scene; unless given, strength is 50 and generation time 30, and
    /// every other stat keeps its default.
    /// </summary>
    static Card Make(eCardType type, int strength = 50, int generationTime = 30)
    {
        var card = ScriptableObject.CreateInstance<Card>();
        card.type = type;
        card.strength = strength;
        card.generationTime = generationTime;
        return card;
    }

    [Fact]
    public void CompareCountsTheHigherValueAsTheWinner()
    {
        var strong = Make(eCardType.BadBacteria, strength: 80);
        var weak = Make(eCardType.GoodBacteria, strength: 60);
        // The sign names the winner: below zero when the card called on wins, above zero when the
        // argument wins, zero on a tie, so 80 against 60 is negative.
        Assert.True(strong.Compare(weak, eCardStat.Strength) < 0);
        Assert.True(weak.Compare(strong, eCardStat.Strength) > 0);
        Assert.Equal(0, weak.Compare(Make(eCardType.BadBacteria, strength: 60), eCardStat.Strength));
    }

    [Fact]
    public void CompareCountsTheShorterGenerationTimeAsTheWinner()
    {
        var fast = Make(eCardType.BadBacteria, generationTime: 20);
        var slow = Make(eCardType.BadBacteria, generationTime: 1080);
        // For generation time the smaller number wins: 20 against 1080 is negative.
        Assert.True(fast.Compare(slow, eCardStat.GenerationTime) < 0);
        Assert.True(slow.Compare(fast, eCardStat.GenerationTime) > 0);
    }

    [Fact]
    public void JokerBeatsBacteriaUnlessTheyAreInvisibleToImmuneSystems()
    {
        var joker = Make(eCardType.Joker);
        var bacterium = Make(eCardType.GoodBacteria);
        var hidden = Make(eCardType.BadBacteria | eCardType.InvisibleToImmuneSystems);
        Assert.True(joker.Compare(bacterium, eCardStat.Joker) < 0);
        Assert.True(bacterium.Compare(joker, eCardStat.Joker) > 0);
        // The hidden card carries two type flags; against it the joker neither wins nor loses, as
        // between two jokers or two bacteria.
        Assert.Equal(0, joker.Compare(hidden, eCardStat.Joker));
        Assert.Equal(0, hidden.Compare(joker, eCardStat.Joker));
        Assert.Equal(0, joker.Compare(Make(eCardType.Joker), eCardStat.Joker));
        Assert.Equal(0, bacterium.Compare(hidden, eCardStat.Joker));
    }

    [Fact]
    public void BundledCardsLoadWithTheirBestStats()
    {
        var database = CardDatabase.Instance;
        Assert.Equal(17, database.Cards.Count);
        Assert.Equal(2, database.Cards.Count(card => card.type.Is(eCardType.Joker)));
        Assert.Contains(database.Cards, card => card.type.Is(eCardType.GoodBacteria));
        Assert.Contains(database.Cards, card => card.type.Is(eCardType.BadBacteria | eCardType.InvisibleToImmuneSystems));
        var vibrio = database.Cards.Find(card => card.name == "Vibrio cholerae");
        Assert.Equal(new[] { 60, 17, 95, 30, 15 }, new[] { vibrio.strength, vibrio.generationTime, vibrio.speed, vibrio.resistance, vibrio.specialPower });

        var best = database.StatMaximums;
        // Generation time's best, 17, equals Vibrio's own, in line with shorter times winning in
        // Compare.
        Assert.Equal(new[] { 90, 17, 95, 95, 19 }, new[] { best.strength, best.generationTime, best.speed, best.resistance, best.specialPower });
    }

    [Fact]
    public void CardMaxPicksTheStatClosestToTheBest()
    {
        var database = CardDatabase.Instance;
        // CardMax's result is cast to eCardStat; each of the three cards is expected nearest the
        // best in a different stat.
        Assert.Equal(eCardStat.Resistance, (eCardStat)database.StatMaximums.CardMax(database.Cards.Find(card => card.name == "Pseudomonas aeruginosa")));
        Assert.Equal(eCardStat.Speed, (eCardStat)database.StatMaximums.CardMax(database.Cards.Find(card => card.name == "Salmonella enterica")));
        Assert.Equal(eCardStat.GenerationTime, (eCardStat)database.StatMaximums.CardMax(database.Cards.Find(card => card.name == "Escherichia coli")));
    }

    [Fact]
    public void HandUpdatesLayOutTheHand()
    {
        // Built inactive, so the stub engine calls Awake and OnEnable only on activation, after
        // every field below is set.
        var hand = new GameObject("Hand");
        hand.SetActive(false);
        var player = hand.AddComponent<TutorialAIController>();
        player.scoreText = hand.AddComponent<Text>();
        player.showCards = true;
        player.cardControllers = Enumerable.Range(1, 3).Select(i =>
        {
            var slot = new GameObject("Slot " + i);
            slot.transform.SetParent(hand.transform);
            var controller = slot.AddComponent<CardController>();
            controller.animator = slot.AddComponent<Animator>();
            controller.cardDisplay = slot.AddComponent<CardDisplay>();
            controller.cardDisplay.nameText = slot.AddComponent<Text>();
            controller.cardDisplay.statTexts = new Text[0];
            return controller;
        }).ToList();
        hand.SetActive(true);
        var cards = CardDatabase.Instance.Cards;
        var slots = player.cardControllers;
        try
        {
            GameEvents.OnPlayerHandUpdate(player, new List<Card> { cards[0], cards[1], cards[2] });
            UnityHost.Run(1);
            Assert.Equal(new[] { 1, 2, 3 }, slots.Select(slot => slot.Position));
            Assert.Equal(cards[0].name, slots[0].cardDisplay.nameText.text);

            GameEvents.OnPlayerHandUpdate(player, new List<Card> { cards[1], cards[2] });
            UnityHost.Run(1);
            // With one card fewer, the emptied first slot drops to position 0, its name cleared,
            // and the other two renumber to 1 and 2.
            Assert.Equal(new[] { 0, 1, 2 }, slots.Select(slot => slot.Position));
            Assert.Null(slots[0].Card);
            Assert.Equal(string.Empty, slots[0].cardDisplay.nameText.text);

            GameEvents.OnPlayerHandUpdate(player, new List<Card> { cards[1], cards[2], cards[3] });
            UnityHost.Run(1);
            // The new card goes into the freed slot, which takes the next position, 3, and Show is
            // expected true with showCards set.
            Assert.Equal(new[] { 3, 1, 2 }, slots.Select(slot => slot.Position));
            Assert.Equal(cards[3], slots[0].Card);
            Assert.True(slots[0].Show);
        }
        finally
        {
            // Destroying in finally removes the hand even when an assertion fails, so later tests
            // never see it.
            Object.Destroy(hand);
        }
    }
}

/*
 * Checks one hand's UserGameStateInfo: dealing five cards from a shuffled 32-card deck, forcing a
 * requested hand type, swapping chosen cards, picking the shown cards, the single keek per hand,
 * and the wager product. Each test builds a fresh instance and sets its fields directly instead of
 * going through a game.
 */
using System.Collections.Generic;
using Fenvorix;
using Xunit;

namespace Fenvorix.Tests.Fenvorix
{
    public class UserGameStateInfoTests
    {
        /// <summary>
        /// The shuffle draws its randomness from the Next method of the shared Timer random.
        /// </summary>
        static List<int> NewDeck()
        {
            return Card.NewRandomCardList(Li.OnlineGame.Timer.rand.Next);
        }

        [Fact]
        public void DealingTakesFiveCardsOfTheDeckAlsoInARequestedHandType()
        {
            List<int> deck = NewDeck();
            Assert.Equal(32, deck.Count);
            UserGameStateInfo s = new UserGameStateInfo();
            // The top five are copied before dealing, because InitCards is expected to take them
            // out of the deck and leave 27.
            List<int> top = deck.GetRange(0, 5);
            s.InitCards(deck);
            Assert.Equal(top, s.cards);
            Assert.Equal(27, deck.Count);

            foreach (CardsType type in new[] { CardsType.StraightFlush, CardsType.FourOfKind, CardsType.Boat, CardsType.Flush })
            {
                deck = NewDeck();
                // A forced hand type is dealt from the deck as well: 27 cards stay, and none of
                // the dealt cards is still in it.
                s.InitCardsInType(deck, type);
                Assert.Equal(27, deck.Count);
                Assert.All(s.cards, c => Assert.DoesNotContain(c, deck));
                CardsType dealt = s.GetCardsValue().cardsType;
                // For a requested Flush, an evaluation of StraightFlush is also accepted, since
                // five same-suit cards may also run in sequence.
                if (type == CardsType.Flush)
                    Assert.Contains(dealt, new[] { CardsType.Flush, CardsType.StraightFlush });   // five of one suit
                else
                    Assert.Equal(type, dealt);
            }
        }

        [Fact]
        public void ChangeCardsReplacesTheGivenCardsOncePerHand()
        {
            UserGameStateInfo s = new UserGameStateInfo();
            s.cards = new[] { 40, 41, 42, 43, 44 };
            var remain = new List<int> { 20, 21, 22 };
            // Replacements come from the front of remain, in the order of the given cards. 41
            // becomes 20 and 43 becomes 21, and both are removed from remain, which leaves only
            // 22.
            s.ChangeCards(new[] { 41, 43 }, remain);
            Assert.Equal(new[] { 40, 20, 42, 21, 44 }, s.cards);
            Assert.Equal(new[] { 22 }, remain);
            // A second change in the same hand is ignored, so card 0 stays 40.
            s.ChangeCards(new[] { 40 }, remain);
            Assert.Equal(40, s.cards[0]);
        }

        [Fact]
        public void ShowCardsFillUpToThreeInHandOrderAndOneHiddenCardCanBeKeeked()
        {
            UserGameStateInfo s = new UserGameStateInfo();
            s.cards = new[] { 40, 41, 42, 43, 44 };
            // Two cards are chosen but three are shown. The set is filled up to three and kept in
            // hand order, and showCardsIdx points back into cards.
            s.SetShowCards(new[] { 44, 41 });
            Assert.Equal(3, s.showCards.Length);
            Assert.Contains(41, s.showCards);
            Assert.Contains(44, s.showCards);
            Assert.True(s.showCardsIdx[0] < s.showCardsIdx[1] && s.showCardsIdx[1] < s.showCardsIdx[2]);
            for (int i = 0; i < 3; ++i)
                Assert.Equal(s.cards[s.showCardsIdx[i]], s.showCards[i]);

            // With nothing chosen, the first three cards in hand order are shown, at indexes 0, 1
            // and 2.
            s.SetShowCards(new int[0]);
            Assert.Equal(new[] { 40, 41, 42 }, s.showCards);
            Assert.Equal(new[] { 0, 1, 2 }, s.showCardsIdx);
            Assert.True(s.CardVisible(41));
            Assert.False(s.CardVisible(43));
            // Setting hideCard makes a shown card invisible.
            s.hideCard = 41;
            Assert.False(s.CardVisible(41));

            // Keeked takes a hand index, not a card. Index 3 stores card 43 in keekedCard.
            Assert.False(s.Keeked(1));   // shown already
            Assert.True(s.Keeked(3));
            Assert.Equal(43, s.keekedCard);
            Assert.False(s.Keeked(4));   // one keek a hand
        }

        [Fact]
        public void TotalWagerMultipliesTheBaseByBothChipIns()
        {
            UserGameStateInfo s = new UserGameStateInfo();
            // A new state gives back the base unchanged. After that the product runs 10×2 = 20,
            // then 10×2×4 = 80.
            Assert.Equal(10, s.TotalWager(10));
            s.chipIn1 = 2;
            Assert.Equal(20, s.TotalWager(10));
            s.chipIn2 = 4;
            Assert.Equal(80, s.TotalWager(10));
            Assert.False(s.fullBet);
            // fullBet is false at chip-ins of 2 and 4, and true once both are 8.
            s.chipIn1 = 8;
            s.chipIn2 = 8;
            Assert.True(s.fullBet);
        }
    }
}

/*
 * Checks hand evaluation. Card.GetCard builds a card code from a color and a value, 14 being the
 * highest here. CalcCardsValue sorts two to five cards into a CardsType with value1, value2 and
 * the cards to change. CompareCards decides which of two hands wins, and TwoCard rates pairs of
 * remaining cards against shown cards.
 */
using System.Collections.Generic;
using Fenvorix;
using Xunit;

namespace Fenvorix.Tests.Fenvorix
{
    public class CardTests
    {
        /// <summary>
        /// Shorthand for the code of one card of the given color and value.
        /// </summary>
        static int C(CardColor color, int value)
        {
            return Card.GetCard((int)color, value);
        }

        [Fact]
        public void FiveCardsGiveEveryHandType()
        {
            // One sample five-card hand for each CardsType; each hand must be classified as its
            // key.
            var hands = new Dictionary<CardsType, int[]>
            {
                { CardsType.StraightFlush, new[] { C(CardColor.HEI, 14), C(CardColor.HEI, 13), C(CardColor.HEI, 12), C(CardColor.HEI, 11), C(CardColor.HEI, 10) } },
                { CardsType.FourOfKind, new[] { C(CardColor.MEI, 9), C(CardColor.FANG, 9), C(CardColor.HONG, 9), C(CardColor.HEI, 9), C(CardColor.HEI, 7) } },
                { CardsType.Boat, new[] { C(CardColor.MEI, 8), C(CardColor.FANG, 8), C(CardColor.HONG, 8), C(CardColor.HEI, 13), C(CardColor.MEI, 13) } },
                { CardsType.Flush, new[] { C(CardColor.HONG, 14), C(CardColor.HONG, 11), C(CardColor.HONG, 9), C(CardColor.HONG, 8), C(CardColor.HONG, 7) } },
                { CardsType.Straight, new[] { C(CardColor.HONG, 7), C(CardColor.MEI, 8), C(CardColor.HONG, 9), C(CardColor.HONG, 10), C(CardColor.HONG, 11) } },
                { CardsType.ThreeOfKind, new[] { C(CardColor.MEI, 12), C(CardColor.FANG, 12), C(CardColor.HONG, 12), C(CardColor.HEI, 7), C(CardColor.HEI, 9) } },
                { CardsType.TwoPair, new[] { C(CardColor.MEI, 13), C(CardColor.FANG, 13), C(CardColor.HONG, 8), C(CardColor.HEI, 8), C(CardColor.HEI, 14) } },
                { CardsType.OnePair, new[] { C(CardColor.MEI, 14), C(CardColor.FANG, 14), C(CardColor.HONG, 7), C(CardColor.HEI, 9), C(CardColor.HEI, 11) } },
                { CardsType.Offsuit, new[] { C(CardColor.MEI, 14), C(CardColor.FANG, 11), C(CardColor.HONG, 9), C(CardColor.HEI, 8), C(CardColor.HEI, 7) } },
            };
            foreach (var hand in hands)
            {
                CardsValue cv = Card.CalcCardsValue(hand.Value);
                Assert.Equal(hand.Key, cv.cardsType);
            }
            CardsValue boat = Card.CalcCardsValue(hands[CardsType.Boat]);
            // In the full house the three 8s, not the pair of 13s, set value1.
            Assert.Equal(8, boat.value1);
            CardsValue twoPair = Card.CalcCardsValue(hands[CardsType.TwoPair]);
            Assert.Equal(new[] { 13, 8 }, new[] { twoPair.value1, twoPair.value2 });
            // The lone 14 belongs to neither pair, and it is the one card listed for changing.
            Assert.Equal(new[] { C(CardColor.HEI, 14) }, twoPair.cardsNeedChange);
        }

        [Fact]
        public void TwoToFourCardsAndShownCardsWithAKeekedCard()
        {
            // Fewer than five cards are classified too: two unmatched cards are Offsuit, and a
            // pair among three cards gives OnePair with value1 9.
            Assert.Equal(CardsType.Offsuit, Card.CalcCardsValue(new[] { C(CardColor.MEI, 7), C(CardColor.MEI, 9) }).cardsType);
            CardsValue pair = Card.CalcCardsValue(new[] { C(CardColor.MEI, 9), C(CardColor.HEI, 7), C(CardColor.FANG, 9) });
            Assert.Equal(CardsType.OnePair, pair.cardsType);
            Assert.Equal(9, pair.value1);
            Assert.Equal(CardsType.TwoPair, Card.CalcCardsValue(new[] { C(CardColor.MEI, 9), C(CardColor.HEI, 7), C(CardColor.FANG, 9), C(CardColor.HONG, 7) }).cardsType);
            Assert.Equal(CardsType.ThreeOfKind, Card.CalcCardsValue(new[] { C(CardColor.MEI, 9), C(CardColor.HEI, 9), C(CardColor.FANG, 9), C(CardColor.HONG, 7) }).cardsType);

            int[] shown = { C(CardColor.MEI, 10), C(CardColor.HEI, 10), C(CardColor.FANG, 10) };
            // -1 adds no card, so the three shown 10s stay ThreeOfKind; passing a fourth 10 as the
            // extra card makes FourOfKind with value1 10.
            Assert.Equal(CardsType.ThreeOfKind, Card.CalcCardsValue(shown, -1).cardsType);
            CardsValue four = Card.CalcCardsValue(shown, C(CardColor.HONG, 10));
            Assert.Equal(CardsType.FourOfKind, four.cardsType);
            Assert.Equal(10, four.value1);
        }

        [Fact]
        public void EqualTypesAreDecidedByValueThenSecondPairThenSuit()
        {
            int[] acesSpade = { C(CardColor.HEI, 14), C(CardColor.MEI, 14), C(CardColor.MEI, 7), C(CardColor.FANG, 8), C(CardColor.HONG, 9) };
            int[] acesHeart = { C(CardColor.HONG, 14), C(CardColor.FANG, 14), C(CardColor.HEI, 7), C(CardColor.MEI, 8), C(CardColor.FANG, 10) };
            int[] kings = { C(CardColor.HONG, 13), C(CardColor.FANG, 13), C(CardColor.HONG, 7), C(CardColor.HEI, 8), C(CardColor.HEI, 10) };
            // Both pairs of 14s beat the 13s. Between the two pairs of 14s, the one holding HEI
            // beats the one made of HONG and FANG, so color settles equal values.
            Assert.True(Card.CompareCards(acesSpade, kings));
            Assert.False(Card.CompareCards(kings, acesSpade));
            Assert.True(Card.CompareCards(acesSpade, acesHeart));
            Assert.False(Card.CompareCards(acesHeart, acesSpade));

            int[] kingsAndNines = { C(CardColor.MEI, 13), C(CardColor.FANG, 13), C(CardColor.MEI, 9), C(CardColor.FANG, 9), C(CardColor.MEI, 7) };
            int[] kingsAndEights = { C(CardColor.HONG, 13), C(CardColor.HEI, 13), C(CardColor.HONG, 8), C(CardColor.HEI, 8), C(CardColor.HEI, 14) };
            // Both hands have 13s as their top pair, and the second pair of 9s beats the 8s even
            // though the other hand has the 14.
            Assert.True(Card.CompareCards(kingsAndNines, kingsAndEights));
            Assert.False(Card.CompareCards(kingsAndEights, kingsAndNines));

            // the same hand wins neither way
            Assert.False(Card.CompareCards(kings, (int[])kings.Clone()));
            // Equal values make < false as well.
            Assert.False(Card.CalcCardsValue(kings) < Card.CalcCardsValue(kings));
        }

        [Fact]
        public void WinRateAndValuableUnitsAgainstThreeShownCards()
        {
            int[] shown = { C(CardColor.HONG, 7), C(CardColor.FANG, 8), C(CardColor.MEI, 9) };
            var remain = new List<int> { C(CardColor.HEI, 7), C(CardColor.HEI, 10), C(CardColor.HEI, 11) };
            // the enemy ends with a pair of sevens twice and a straight once
            CardsValue three = Card.CalcCardsValue(new[] { C(CardColor.MEI, 12), C(CardColor.FANG, 12), C(CardColor.HONG, 12), C(CardColor.HEI, 8), C(CardColor.HEI, 9) });
            // The three remaining cards give three possible pairs; against the given three 12s,
            // CalcWinRate comes to 2 of those 3.
            Assert.Equal(2.0f / 3.0f, TwoCard.CalcWinRate(shown, remain, three), 5);

            // With the flag true, only the pair of 10 and 11 is returned, which completes a
            // straight with the shown 7, 8 and 9.
            List<TwoCard> beating = TwoCard.GetValuableUnits(shown, remain, three, 5, true);
            Assert.Single(beating);
            Assert.Equal(new[] { C(CardColor.HEI, 10), C(CardColor.HEI, 11) }, new[] { beating[0].card1, beating[0].card2 });
            Assert.Equal(2, TwoCard.GetValuableUnits(shown, remain, three, 5, false).Count);
            // With 5 as the fourth argument two pairs come back, and with 1 only one.
            Assert.Single(TwoCard.GetValuableUnits(shown, remain, three, 1, false));
        }
    }
}

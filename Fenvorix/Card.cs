/*
 * Encodes each of 52 cards as an int from 0 to 51, computed as color * 13 + value - 2. Builds a
 * shuffled 32-card deck holding only 7 through ace, and classifies hands of 2 to 5 cards into a
 * CardsType inside a CardsValue. Every classifier first orders the cards from high to low through
 * Sort and CardCompare, and then reads the hand from fixed positions in that order. Sort,
 * CalcCardsValue234, CalcCardsValue with 2 to 4 cards, and CompareCards reorder the caller's array
 * in place. SortCopyCards and CalcCardsValue5 sort a copy instead.
 */
using System.Collections.Generic;
using System;


namespace Fenvorix
{
	// 0 ~ 12, 梅花2 ~ A
	// 13 ~ 25, 方块2 ~ A
	// 26 ~ 38, 红桃2 ~ A
	// 39 ~ 51, 黑桃2 ~ A

	// 牌型
	public enum CardsType
	{
		/// <summary>
		/// maxType comes after the last type, so its value, 9, is the number of hand types.
		/// </summary>
		Offsuit = 0,		// 散牌
		OnePair,			// 一对
		TwoPair,			// 两对
		ThreeOfKind,		// 三张
		Straight,			// 顺子
		Flush,				// 同花
		Boat,				// 葫芦
		FourOfKind,			// 炸弹
		StraightFlush,		// 同花顺
		maxType,
	}

	// 花色, 同上
	public enum CardColor
	{
		/// <summary>
		/// These numbers equal Card.CardColor(card), which is card / 13, and they index
		/// _cardColorName.
		/// </summary>
		MEI = 0,	// 梅花
		FANG,		// 方块
		HONG,		// 红桃
		HEI,		// 黑桃
	}

	// 牌面 10 ~ A
	public enum CardPoint
	{
		/// <summary>
		/// These numbers equal what Card.CardValue returns, so A is 14.
		/// </summary>
		T = 10,
		J,
		Q,
		K,
		A,
	}


	/// <summary>
	/// The result is used as an insert index into a list of maxValue - 1 items, so it must lie
	/// between 0 and maxValue - 1.
	/// </summary>
	public delegate int RandomGeneratorUInt (int maxValue);


	public class Card
	{
		static string[] _cardColorName = new string[]{"梅花","方块","红桃", "黑桃"};
		static string[] _cardValueName = new string[]{"2","3","4","5","6","7","8","9", "10", "J", "Q", "K", "A"}; 
		/// <summary>
		/// Example: color 2 with a queen (value 12) gives 2 * 13 + 12 - 2 = 36.
		/// </summary>
		public static int GetCard(int color, int value)
		{
			return (color * 13) + value - 2;
		}
		public static int CardColor(int card)
		{
			return card / 13;
		}
		public static string CardColorName(int card)
		{
			return _cardColorName[CardColor(card)];
		}
		public static string CardValueName(int card)
		{
			return _cardValueName[CardValue(card) - 2];
		}
		/// <summary>
		/// Example: card 36 gives 36 % 13 + 2 = 12, a queen, and 36 / 13 gives color 2.
		/// </summary>
		public static int CardValue(int card)
		{
			return card % 13 + 2;
		}

		// 第一个大返回true
		public static bool CardCompare(int c1, int c2)
		{
			// Value decides first, and color only breaks a tie. An identical card returns false.
			if (CardValue(c1) > CardValue(c2)) {
				return true;
			}
			if (CardValue(c1) < CardValue(c2)) {
				return false;
			}
			if (CardColor(c1) > CardColor(c2)) {
				return true;
			}
			return false;
		}
		// 获得一副新的扑克，去掉了2-6，对牌型没有影响
		public static List<int> NewRandomCardList(RandomGeneratorUInt rnd)
		{
			List<int> arr = new List<int>();
			for (int i=0; i<52; i++) {
				// Values 7 to 14 in four colors give 32 cards. Inserting each card at a random
				// index shuffles the list while it is built.
				if (CardValue(i) >= 7) {
					arr.Insert((rnd(arr.Count + 1)), i);
				}
			}
			return arr;
		}
		// 返回位置
		public static int CardInList(int c, int[] arr)
		{
			// Returns the first matching index, or -1 when the card is absent.
			for (int i = 0; i < arr.Length; i++) {
				if (c == arr[i]) {
					return i;
				}
			}
			return -1;
		}
		
		public static string CardString(int card)
		{
			return CardColorName(card) + CardValueName(card);
		}

		public static void PrintCardsName(int[] cardArr)
		{
			for (int i=0; i<cardArr.Length; i++) {
				Console.WriteLine(CardString(cardArr[i]));
			}
		}

		/// <summary>
		/// Unlike Sort, this leaves the caller's array unchanged.
		/// </summary>
		public static int[] SortCopyCards(int[] cards)
		{
			int[] arr = CopyCards(cards);
			Sort(arr);
			return arr;
		}
		public static int[] CopyCards(int[] cards)
		{
			int[] arr = new int[cards.Length];
			for (int i=0; i<cards.Length; i++) {
				arr[i] = cards[i];
			}
			return arr;
		}



		// 计算两到四张牌的牌型
		public static CardsValue CalcCardsValue234(int[] cards)
		{
			// The positions read below depend on this descending order, which is written back into
			// the caller's array.
			Sort(cards);
			CardsValue cv = new CardsValue();

			// count is the number of equal-value card pairs: one pair gives 1, two pairs give 2,
			// three of a kind gives 3, and four of a kind gives 6.
			int count = 0;
			int pos = 0;
			for (int i=1; i<cards.Length; i++) {
				for (int j=0; j<i; j++) {
					if (CardValue(cards[i]) == CardValue(cards[j])) {
						count++;
						// With a single pair, pos ends on the earlier card of that pair, which is
						// the higher color.
						pos = j;
					}
				}
			}
			if (count == 6) {
				cv.cardsType = CardsType.FourOfKind;
				// In 3 or 4 sorted cards, index 2 always falls inside the three or four matching
				// cards.
				cv.value1 = CardValue(cards[2]);
			} else if (count == 3) {
				cv.cardsType = CardsType.ThreeOfKind;
				cv.value1 = CardValue(cards[2]);
			} else if (count == 1) {
				cv.cardsType = CardsType.OnePair;
				cv.value1 = CardValue(cards[pos]);
				cv.color1 = CardColor(cards[pos]);
			} else if (count == 2) {
				cv.cardsType = CardsType.TwoPair;
				// Example: A A 9 9 gives value1 A from cards[1], value2 9 from the last card, and
				// color1 from the first ace.
				cv.value1 = CardValue(cards[1]);
				cv.value2 = CardValue(cards[cards.Length - 1]);
				cv.color1 = CardColor(cards[0]);
			} else {
				cv.cardsType = CardsType.Offsuit;
				cv.value1 = CardValue(cards[0]);
				cv.color1 = CardColor(cards[0]);
			}
			return cv;
		}
		// 根据2-4张牌和keekCard确定牌型， keekCard为-1时只计算2-4张牌的牌型
		public static CardsValue CalcCardsValue(int[] showCards, int keekCard)
		{
			// In this path showCards itself gets sorted when it holds fewer than 5 cards.
			if (keekCard < 0) {
				return CalcCardsValue(showCards);
			}
			// The shown cards are copied together with keekCard, so showCards keeps its order
			// here.
			int[] cards = new int[showCards.Length + 1];
			for (int i=0; i<showCards.Length; i++) {
				cards[i] = showCards[i];
			}
			cards[cards.Length - 1] = keekCard;
			return CalcCardsValue(cards);
		}
		public static CardsValue CalcCardsValue(int[] cards)
		{
			// Arrays longer than 5 cards return null.
			if (cards.Length < 5) {
				return CalcCardsValue234(cards);
			} else if (cards.Length == 5) {
				return CalcCardsValue5(cards);
			}
			return null;
		}

		// cardsInput 输入与输出都是5张牌
		public static CardsValue CalcCardsValue5(int[] cardsInput)
		{
			// arr为次序由大到小的cards
			int[] arr = SortCopyCards(cardsInput);

			// ret中依次记录了主牌、副牌、补足牌，及其他牌
			// 比如两对的情况下，次序为一对更大的、一对小的、剩余牌
			CardsValue ret = new CardsValue();

			// 是否同花
			bool bFlush = true;
			int i = 1;
			// It is a flush only when every card shares the color of arr[0].
			for (i=1; i<arr.Length; i++) {
				if (CardColor(arr[0]) != CardColor(arr[i])) {
					bFlush = false;
					break;
				}
			}
			// 是否顺子
			bool bStraight = true;
			// Values must fall by exactly i at position i; A K Q J T passes. Any pair fails, and
			// there is no ace-low wrap.
			for (i=1; i<arr.Length; i++) {
				if (CardValue(arr[0]) - CardValue(arr[i]) != i) {
					bStraight = false;
					break;
				}
			}
			// 计算一对，两对，三张，炸弹
			int count = 0;
			int pos = 0;
			// Counted as in CalcCardsValue234. Five cards add the full house case, which gives 3 +
			// 1 = 4.
			for (i=1; i<arr.Length; i++) {
				for (int j=0; j<i; j++) {
					if (CardValue(arr[i]) == CardValue(arr[j])) {
						count++;
						pos = j;
					}
				}
			}

			if (bFlush && bStraight) {
				ret.cardsType = CardsType.StraightFlush;
				ret.value1 = CardValue(arr[0]);
				ret.color1 = CardColor(arr[0]);
				for (i=0; i<arr.Length; i++) {
					ret.valCards.Add(arr[i]);
				}
			} else if (bFlush) {
				ret.cardsType = CardsType.Flush;
				ret.value1 = CardValue(arr[0]);
				ret.color1 = CardColor(arr[0]);
				for (i=0; i<arr.Length; i++) {
					ret.valCards.Add(arr[i]);
				}
			} else if (bStraight) {
				ret.cardsType = CardsType.Straight;
				ret.value1 = CardValue(arr[0]);
				ret.color1 = CardColor(arr[0]);
				for (i=0; i<arr.Length; i++) {
					ret.valCards.Add(arr[i]);
				}
			} else if (count == 6) {
				ret.cardsType = CardsType.FourOfKind;
				ret.value1 = CardValue(arr[2]);
				// Whether the quad sits at 0-3 or 1-4, indices 1 to 3 always belong to it.
				for (i=1; i<arr.Length-1; i++) {
					ret.valCards.Add(arr[i]);
				}
				// 比如222235和3222235比较的话，应该直接对最大的一张排序
				if (CardValue(arr[0]) == CardValue(arr[2])) {
					// When arr[0] matches arr[2] the quad is 0-3; otherwise the fourth quad card
					// is arr[4]. Either way the kicker is left out.
					ret.valCards.Add(arr[0]);
				} else {
					ret.valCards.Add(arr[4]);
				}
			} else if (count == 4) { // 葫芦
				ret.cardsType = CardsType.Boat;
				ret.value1 = CardValue(arr[2]);
				// K K K 9 9 is already in trio-first order. A A K K K is reordered to K K K A A.
				if (CardValue(arr[1]) == CardValue(arr[2])) {
					for (i=0; i<arr.Length; i++) {
						ret.valCards.Add(arr[i]);
					}
				} else {
					ret.valCards.Add(arr[2]);
					ret.valCards.Add(arr[3]);
					ret.valCards.Add(arr[4]);
					ret.valCards.Add(arr[0]);
					ret.valCards.Add(arr[1]);
				}
			} else if (count == 3) { // 三张
				ret.cardsType = CardsType.ThreeOfKind;
				ret.value1 = CardValue(arr[2]);
				for (i=0; i<arr.Length; i++) {
					if (CardValue(arr[i]) == CardValue(arr[2])) {
						ret.valCards.Add(arr[i]);
					}
				}
			} else if (count == 2) { // 两对
				ret.cardsType = CardsType.TwoPair;
				// In the layouts PPppk, PPkpp and kPPpp, arr[1] is always in the higher pair and
				// arr[3] in the lower pair.
				ret.value1 = CardValue(arr[1]);
				ret.value2 = CardValue(arr[3]);
				ret.color1 = CardColor(arr[1]);
				if (CardValue(arr[1]) == CardValue(arr[0])) {
					ret.color1 = CardColor(arr[0]);
				}
				ret.valCards.Add(arr[1]);
				ret.valCards.Add(arr[3]);
				// valCards ends up as the four paired cards, higher pair first. Example kPPpp:
				// [1,3], then [1,2,3], then [1,2,3,4].
				if (CardValue(arr[0]) == CardValue(arr[1])) {
					ret.valCards.Insert(0, arr[0]);
					if (CardValue(arr[2]) == CardValue(arr[3])) {
						ret.valCards.Insert(2, arr[2]);
					} else {
						ret.valCards.Add(arr[4]);
					}
				} else {
					ret.valCards.Insert(1, arr[2]);
					ret.valCards.Add(arr[4]);
				}
			} else if (count == 1) {
				ret.cardsType = CardsType.OnePair;
				// valCards keeps only the two pair cards; the other three are left to be changed.
				ret.value1 = CardValue(arr[pos]);
				ret.color1 = CardColor(arr[pos]);
				for (i=0; i<arr.Length; i++) {
					if (CardValue(arr[i]) == ret.value1) {
						ret.valCards.Add(arr[i]);
					}
				}
			} else {
				ret.cardsType = CardsType.Offsuit;
				ret.value1 = CardValue(arr[0]);
				ret.color1 = CardColor(arr[0]);
				// Only the highest card counts as a valued card.
				ret.valCards.Add(arr[0]);
			}

			// The sorted cards not in valCards go into cardsNeedChange, high to low. Example: A K
			// Q Q 9 gives [A, K, 9]. Straights, flushes and full houses use all five cards, so the
			// field is not set for them.
			if (arr.Length - ret.valCards.Count > 0) {
				int j = 0;
				ret.cardsNeedChange = new int[arr.Length - ret.valCards.Count];
				for (i=0; i<arr.Length; i++) {
					int k = 0;
					for (; k<ret.valCards.Count; k++) {
						if (arr[i] == ret.valCards[k]) {
							break;
						}
					}

					if (k >= ret.valCards.Count) {
						ret.cardsNeedChange[j++] = arr[i];
						if (j >= ret.cardsNeedChange.Length) {
							break;
						}
					}
				}
			}

			return ret;
		}


		// 排序牌, 数量可以是2,3,4,5
		// 从大到小排序
		public static void Sort(int[] cards)
		{
			bool bSpare = false;
			// This is a bubble sort that stops early after a pass with no swaps.
			for (int i=1; i<cards.Length && !bSpare; i++)
			{
				bSpare = true;
				for (int j=0; j<cards.Length-i; j++)
				{
					if (!CardCompare(cards[j],cards[j+1]))
					{
						bSpare = false;
						int card = cards[j];
						cards[j] = cards[j+1];
						cards[j+1] = card;
					}
				}
			}
		}

		// arr1胜返回true
		public static bool CompareCards(int[] arr1, int[] arr2)
		{
			// Both caller arrays are sorted in place before the > comparison of CardsValue.
			Sort(arr1);
			Sort(arr2);
			CardsValue cv1 = CalcCardsValue(arr1);
			CardsValue cv2 = CalcCardsValue(arr2);
			return cv1 > cv2;
		}


	}
}

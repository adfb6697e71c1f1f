/*
 * Completes three shown cards with each pair from the remaining cards and scores each five-card
 * hand with Card.CalcCardsValue5 against a reference value.
 */
using System.Collections.Generic;

namespace Fenvorix
{
	public class TwoCard
	{
		public int card1;
		public int card2;
		
		public TwoCard( int c1, int c2 )
		{
			card1 = c1;
			card2 = c2;
		}
		
		/// <summary>
		/// Returns the share of pairs whose hand ranks strictly below val; ties count against it,
		/// and fewer than two remaining cards gives 0 divided by 0, which is NaN.
		/// </summary>
		public static float CalcWinRate(int[] showCards, List<int> remainCards, CardsValue val)
		{
			float ret = 0;
			var all = GetAllUnits( remainCards );
			foreach( var tc in all )
			{
				var cards = new int[5];
				for( var k = 0; k < 3; ++k )
				{
					cards[k] = showCards[k];
				}
				cards[3] = tc.card1;
				cards[4] = tc.card2;
				var curVal = Card.CalcCardsValue5( cards );
				if( curVal < val )
				{
					++ret;
				}
			}
			ret /= all.Count;
			return ret;
		}
		
		public static List<TwoCard> GetValuableUnits(int[] showCards, List<int> remainCards, CardsValue val, int limit, bool win)
		{
			var ret = new List<TwoCard>();
			
			var all = GetAllUnits( remainCards );
			foreach( var tc in all )
			{
				var cards = new int[5];
				for( var k = 0; k < 3; ++k )
				{
					cards[k] = showCards[k];
				}
				cards[3] = tc.card1;
				cards[4] = tc.card2;
				var curVal = Card.CalcCardsValue5( cards );
				if( (win && curVal > val) || (!win && curVal < val) )
				{
					ret.Add( tc );
					// The limit is checked after adding, so a limit of zero or less still returns
					// the first match.
					if( ret.Count >= limit )
					{
						break;
					}
				}
			}
			
			return ret;
		}
		
		public static List<TwoCard> GetAllUnits(List<int> remainCards)
		{
			var ret = new List<TwoCard>();

			// Each unordered pair appears once, n(n-1)/2 in all: four cards give six pairs.
			for( var i = 0; i < remainCards.Count-1; ++i )
			{
				for( var j = i+1; j < remainCards.Count; ++j )
				{
					ret.Add( new TwoCard(remainCards[i], remainCards[j]) );
				}
			}
			return ret;
		}
	}
}

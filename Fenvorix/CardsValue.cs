/*
 * Holds an evaluated poker hand and ranks two hands by cardsType first, then value1, value2 and
 * color1.
 */
using System.Collections.Generic;

namespace Fenvorix
{
	public class CardsValue
	{
		public CardsType cardsType;
		public int value1;
		public int value2;
		public int color1;
		public int[] cardsNeedChange;
		
		public List<int> valCards = new List<int>();
		private static string[] _cardTypeName = 
		{
			"散牌", "对子", "两对", "三条", "顺子", "同花", "葫芦", "四条", "同花顺",
		};
			
		/// <summary>
		/// Returns at the first field that differs, so fully equal hands give false and neither
		/// operator names a winner on a tie.
		/// </summary>
		public static bool operator >(CardsValue v1, CardsValue v2)
		{
			if( v1.cardsType > v2.cardsType )
				return true;
			else if( v1.cardsType < v2.cardsType )
				return false;
			
			if( v1.value1 > v2.value1 )
				return true;
			else if( v1.value1 < v2.value1 )
				return false;

			if( v1.value2 > v2.value2 )
				return true;
			else if( v1.value2 < v2.value2 )
				return false;

			if( v1.color1 > v2.color1 )
				return true;
			else if( v1.color1 < v2.color1 )
				return false;
			
			return false;
		}
		
		public static bool operator <(CardsValue v1, CardsValue v2)
		{
			return v2 > v1;
		}
		
		public string Name()
		{
			// cardsType indexes the nine names, so its value must stay from 0 to 8.
			return _cardTypeName[(int)cardsType];
		}
	}
}

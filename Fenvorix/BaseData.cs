/*
 * Holds the card-game constants, a player's per-hand card state, stream round-trips for table,
 * toplist and bulletin records, a process-wide bulletin queue, and the rows of the upgrade,
 * exchange and reward tables. UserGameStateInfo treats a caller-owned List<int> of remaining card
 * ids as the deck: each dealing or replacing method takes cards from it and removes them. A hand
 * is dealt first with InitCards or InitCardsInType. SetShowCards must run before CardVisible,
 * Keeked or ChangeCardsInHand can see which cards are face up. Each WriteToStream must write
 * fields in the same order its ReadFromStream reads them.
 */
using System;
using System.Collections.Generic;

namespace Fenvorix
{
    /// <summary>
    /// Every field except c_HandCardCount is a mutable static, so a change made at run time is seen
    /// by every reader in the process.
    /// </summary>
    public class Const
    {
        public static int timeOutSeconds = 18;
        public static int maxDelay = 5;
        public static int maxLevel = 9;        //最大段位1-9
        public static int maxRank = 6;         //最大荣誉1-6
        public static int maxG2M = 5;          //用金币兑换钱
        public static int maxD2G = 9;          //用现金兑换金币
        public static int maxIcon = 9;         //最大头像
        public static int maxEmotion = 16;     //最大动作
        public static int maxRoom = 4;

        public static int userInitMoney = 1000;
        public static int maxMoney = 1000000000;

        public static bool verifyPurchase = true;

        public static int maxTopList = 2;
        /// <summary>
        /// 排行榜最后一名上榜，最小达到的数目
        /// </summary>
        public static int[] toplistBottomLine = new int[maxTopList];

        public static int toplistUpdateInterval = 3600;

        public static int maxAlms = 99;

        public static int rankAppAward = 300;

        /// <summary>
        /// UserInfo.GetQuestProgressValue writes this value into toplist positions that are zero or
        /// negative.
        /// </summary>
        public static int InvalidTopPos = 99999;

        /// <summary>
        /// The cards array in UserGameStateInfo is sized with a literal 5, not with this constant.
        /// </summary>
        public const int c_HandCardCount = 5;
    }

    public class Activity
    {
        public int id;
        public string title;
        public string desc;
        public int state;
    }

    /// <summary>
    /// Holds one player's hand: cards holds the five dealt card ids, and showCards and showCardsIdx
    /// hold the three face-up cards and their slots in cards; -1 in keekedCard or hideCard means
    /// none.
    /// </summary>
    public class UserGameStateInfo
    {
        public int chipIn1;
        public int chipIn2;
        public int[] showCards;
        public int[] showCardsIdx;
        public int[] cards = new int[5]; //cardIdx
        public bool cardChanged;
        public bool resultShow;

        public int keekedCard = -1;
        public int hideCard = -1;

        /// <summary>
        /// True only when the two chip-in multipliers multiply to exactly 64, for example 8 and 8
        /// or 4 and 16; if either is still 0 the product is 0.
        /// </summary>
        public bool fullBet
        {
            get
            {
                return chipIn1 * chipIn2 == 64;
            }
        }

        /// <summary>
        /// A card counts as visible only if it is one of the shown cards and is not hideCard;
        /// before SetShowCards runs, showCards is null and every card reads as not visible.
        /// </summary>
        public bool CardVisible(int c)
        {
            if (showCards != null)
            {
                for (int j = 0; j < showCards.Length; ++j)
                {
                    if (c == showCards[j])
                    {
                        if (c == hideCard)
                        {
                            return false;
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Records at most one card per hand. It succeeds only while no card is recorded, the slot
        /// index is in range and that card is not already face up; a second call returns false.
        /// </summary>
        public bool Keeked(int cardIdx)
        {
            if (keekedCard < 0 && cardIdx >= 0 && cardIdx < cards.Length && Card.CardInList(cards[cardIdx], showCards) < 0)
            {
                keekedCard = cards[cardIdx];
                return true;
            }
            return false;
        }

        /// <summary>
        /// Evaluates the result of Card.SortCopyCards rather than cards directly, and does not
        /// reassign cards, so the slot order that showCardsIdx refers to is kept.
        /// </summary>
        public CardsValue GetCardsValue()
        {
            return Card.CalcCardsValue5(Card.SortCopyCards(cards));
        }

        /// <summary>
        /// The multipliers apply in stages: with base 10, chipIn1 0 gives 10; chipIn1 2 and chipIn2
        /// 0 gives 20; chipIn1 2 and chipIn2 4 gives 80.
        /// </summary>
        public int TotalWager(int baseWager)
        {
            if (chipIn1 == 0)
            {
                return baseWager;
            }
            else if (chipIn2 == 0)
            {
                return baseWager * chipIn1;
            }
            return baseWager * chipIn1 * chipIn2;
        }

        /// <summary>
        /// Takes the five front cards of remainCards in list order, so the caller must shuffle
        /// beforehand; with fewer than five cards left, the list indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void InitCards(List<int> remainCards)
        {
            for (int i = 0; i < cards.Length; ++i)
            {
                cards[i] = remainCards[0];
                remainCards.RemoveAt(0);
            }
        }

        /// <summary>
        /// Searches remainCards for a hand of the requested type. If no such hand exists, or the
        /// type is not one of the four handled here, each case breaks out to the plain InitCards
        /// deal at the end.
        /// </summary>
        public void InitCardsInType(List<int> remainCards, CardsType cardsType)
        {
            switch (cardsType)
            {
                case CardsType.StraightFlush:
                    {
                        List<int> listColor = new List<int>();
                        for (int i = 0; i < 4; ++i)
                        {
                            // Inserting each colour 0-3 at a random position gives a random order
                            // in which the colours are tried.
                            listColor.Insert(Li.OnlineGame.Timer.rand.Next(listColor.Count + 1), i);
                        }
                        while (listColor.Count > 0)
                        {
                            int color = listColor[0];
                            listColor.RemoveAt(0);
                            // A run is only started from a colour that has both its value-10 and
                            // value-11 cards still in the deck.
                            List<int> tenAndBoyCards = new List<int>();
                            foreach (int card in remainCards)
                            {
                                if (Card.CardColor(card) != color)
                                {
                                    continue;
                                }
                                if (Card.CardValue(card) == 10 || Card.CardValue(card) == 11)
                                {
                                    tenAndBoyCards.Add(card);
                                }
                            }
                            // The run grows by card ids one below its first or one above its last,
                            // in the same colour. Up to three passes are made because a neighbour
                            // may come earlier in the list than the end it extends; a pass can add
                            // several cards.
                            if (tenAndBoyCards.Count == 2)
                            {
                                tenAndBoyCards.Sort();
                                System.Console.WriteLine("{0},{1}", tenAndBoyCards[0], tenAndBoyCards[1]);
                                for (int i = 0; i < 3; ++i)
                                {
                                    foreach (int card in remainCards)
                                    {
                                        if (Card.CardColor(card) == color)
                                        {
                                            if (card == tenAndBoyCards[0] - 1)
                                            {
                                                tenAndBoyCards.Insert(0, card);
                                            }
                                            else if (card == tenAndBoyCards[tenAndBoyCards.Count - 1] + 1)
                                            {
                                                tenAndBoyCards.Add(card);
                                            }
                                        }
                                        if (tenAndBoyCards.Count == 5)
                                        {
                                            break;
                                        }
                                    }
                                    if (tenAndBoyCards.Count == 5)
                                    {
                                        // Deals the five run cards into random slots and removes
                                        // each one from the deck.
                                        for (int cardIdx = 0; cardIdx < cards.Length; ++cardIdx)
                                        {
                                            int idx = Li.OnlineGame.Timer.rand.Next(0, tenAndBoyCards.Count);
                                            cards[cardIdx] = tenAndBoyCards[idx];
                                            tenAndBoyCards.RemoveAt(idx);
                                            remainCards.Remove(cards[cardIdx]);
                                        }
                                        return;
                                    }
                                }
                            }
                            // Reached when this colour cannot complete five cards; the loop moves
                            // on to the next colour.
                            System.Console.WriteLine("can not find straight in color {0}.", color);
                        }
                        System.Console.WriteLine("can not find straight.");
                        break;
                    }
                case CardsType.FourOfKind:
                    {
                        // Values 7 to 14 are tried in random order; a value qualifies only when
                        // all four of its cards are still in the deck.
                        List<int> listValue = new List<int>();
                        for (int value = 7; value <= 14; ++value)
                        {
                            listValue.Insert(Li.OnlineGame.Timer.rand.Next(0, listValue.Count + 1), value);
                        }
                        while (listValue.Count > 0)
                        {
                            int value = listValue[0];
                            listValue.RemoveAt(0);
                            List<int> fourCards = new List<int>();
                            foreach (int card in remainCards)
                            {
                                if (Card.CardValue(card) == value)
                                {
                                    fourCards.Add(card);
                                }
                            }
                            if (fourCards.Count == 4)
                            {
                                foreach (int c in fourCards)
                                {
                                    remainCards.Remove(c);
                                }
                                // The fifth card is whatever is at the front of the deck after the
                                // four are removed; it is put at a random position among the five.
                                fourCards.Insert(Li.OnlineGame.Timer.rand.Next(0, 5), remainCards[0]);
                                remainCards.RemoveAt(0);
                                for (int cardIdx = 0; cardIdx < 5; ++cardIdx)
                                {
                                    cards[cardIdx] = fourCards[cardIdx];
                                }
                                return;
                            }
                        }
                        break;
                    }
                case CardsType.Boat:
                    {
                        // Values are tried in random order. The first value whose third card is
                        // found becomes the triple; the break stops the scan at that third card,
                        // so the triple is exactly three cards.
                        List<int> listValue = new List<int>();
                        for (int value = 7; value <= 14; ++value)
                        {
                            listValue.Insert(Li.OnlineGame.Timer.rand.Next(0, listValue.Count + 1), value);
                        }
                        List<int> threeCards = null;
                        List<int> twoCards = null;
                        while (listValue.Count > 0)
                        {
                            int value = listValue[0];
                            listValue.RemoveAt(0);
                            List<int> sameValueCards = new List<int>();
                            foreach (int card in remainCards)
                            {
                                if (Card.CardValue(card) == value)
                                {
                                    sameValueCards.Add(card);
                                    if (threeCards == null && sameValueCards.Count >= 3)
                                    {
                                        // The same value cannot also supply the pair, because the
                                        // break ends this value's scan; the pair must come from a
                                        // later value in listValue.
                                        threeCards = sameValueCards;
                                        break;
                                    }
                                    else if (threeCards != null && twoCards == null && sameValueCards.Count >= 2)
                                    {
                                        twoCards = sameValueCards;
                                        foreach (int card2 in threeCards)
                                        {
                                            // Scatters the triple's three cards at random
                                            // positions in the two-card pair list, giving five
                                            // cards.
                                            twoCards.Insert(Li.OnlineGame.Timer.rand.Next(0, twoCards.Count + 1), card2);
                                        }
                                        for (int cardIdx = 0; cardIdx < 5; ++cardIdx)
                                        {
                                            cards[cardIdx] = twoCards[cardIdx];
                                            // Removing from remainCards inside the foreach over it
                                            // is tolerated only because the method returns before
                                            // that enumeration advances again.
                                            remainCards.Remove(cards[cardIdx]);
                                        }
                                        return;
                                    }
                                }
                            }
                        }
                        break;
                    }
                case CardsType.Flush:
                    {
                        // Colours are tried in random order; the first five cards of a colour, in
                        // deck order, become the hand.
                        List<int> listColor = new List<int>();
                        for (int color = 0; color < 4; ++color)
                        {
                            listColor.Insert(Li.OnlineGame.Timer.rand.Next(listColor.Count + 1), color);
                        }
                        while (listColor.Count > 0)
                        {
                            int color = listColor[0];
                            listColor.RemoveAt(0);
                            List<int> sameColorCards = new List<int>();
                            foreach (int card in remainCards)
                            {
                                if (color == Card.CardColor(card))
                                {
                                    sameColorCards.Add(card);
                                    if (sameColorCards.Count == 5)
                                    {
                                        for (int cardIdx = 0; cardIdx < cards.Length; ++cardIdx)
                                        {
                                            cards[cardIdx] = sameColorCards[cardIdx];
                                            // As in the full-house case, the return comes before
                                            // the enclosing foreach over remainCards moves on, so
                                            // these removals do not break its enumeration.
                                            remainCards.Remove(cards[cardIdx]);
                                        }
                                        return;
                                    }
                                }
                            }
                        }
                        break;
                    }
            }
            InitCards(remainCards);
        }

        /// <summary>
        /// Allowed once per hand. cardChanged is set before the null check, so a call with null
        /// still uses up the change.
        /// </summary>
        public void ChangeCards(int[] cs, List<int> remainCards)
        {
            if (cardChanged)
            {
                return;
            }
            cardChanged = true;
            if (cs == null)
            {
                return;
            }
            // Each requested id found in the hand is replaced by the next card from the front of
            // the deck. Ids that are not in the hand take no card, and at most five ids are
            // considered.
            for (int o = 0; o < cs.Length && o < cards.Length; ++o)
            {
                for (int i = 0; i < cards.Length; ++i)
                {
                    if (cards[i] == cs[o])
                    {
                        cards[i] = remainCards[0];
                        remainCards.RemoveAt(0);
                        break;
                    }
                }
            }
        }

        // 0 <= cs.Length <= 3
        public void SetShowCards(int[] cs)
        {
            // An empty array shows the first three slots. A null array shows three slots picked at
            // random. Otherwise the named cards are shown and random slots fill the rest.
            if (cs != null && cs.Length == 0)
            {
                cs = new int[3];
                cs[0] = cards[0];
                cs[1] = cards[1];
                cs[2] = cards[2];
            }
            // Keying by slot index makes the output follow hand order whatever order cs gave;
            // chooseIdx keeps the slots not yet shown.
            SortedDictionary<int, int> show = new SortedDictionary<int, int>();
            List<int> chooseIdx = new List<int>();
            for (int i = 0; i < cards.Length; ++i)
            {
                chooseIdx.Add(i);
            }
            if (cs != null)
            {
                foreach (int card in cs)
                {
                    for (int j = 0; j < cards.Length; ++j)
                    {
                        if (cards[j] == card)
                        {
                            show[j] = card;
                            chooseIdx.Remove(j);
                        }
                    }
                }
            }
            // Example: if cs names only cards[4], slot 4 is shown and two of slots 0-3 are picked
            // at random; the result is then listed by ascending slot.
            while (show.Count < 3)
            {
                int randIdx = Li.OnlineGame.Timer.rand.Next(0, chooseIdx.Count);
                show[chooseIdx[randIdx]] = cards[chooseIdx[randIdx]];
                chooseIdx.RemoveAt(randIdx);
            }
            showCards = new int[3];
            showCardsIdx = new int[3];
            int idx = 0;
            // If cs named more than three cards in the hand, only the three lowest slots are kept.
            foreach (var pair in show)
            {
                showCards[idx] = pair.Value;
                showCardsIdx[idx] = pair.Key;
                ++idx;
                if (idx >= 3)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Overwrites the first hidden slot with card1 and the second with card2, and returns once
        /// both are placed. showCards must be set first. The deck list is not touched.
        /// </summary>
        public void ChangeCardsInHand(TwoCard twoCard)
        {
            System.Console.WriteLine("change cards in hand to {0},{1}", Card.CardString(twoCard.card1), Card.CardString(twoCard.card2));
            bool badd = false;
            for (int i = 0; i < cards.Length; ++i)
            {
                int k = 0;
                for (; k < showCards.Length; ++k)
                {
                    if (cards[i] == showCards[k])
                    {
                        break;
                    }
                }
                if (k >= showCards.Length)
                {
                    if (badd)
                    {
                        cards[i] = twoCard.card2;
                        return;
                    }
                    else
                    {
                        cards[i] = twoCard.card1;
                        badd = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The two names are written as BinaryWriter strings, which throw ArgumentNullException on
    /// null, and must be read back in the same order.
    /// </summary>
    public class TableStateInfo//for observer
    {
        public int tableIdx;
        public string name0;
        public string name1;

        public void WriteToStream(System.IO.BinaryWriter bw)
        {
            bw.Write(tableIdx);
            bw.Write(name0);
            bw.Write(name1);
        }

        public void ReadFromStream(System.IO.BinaryReader br)
        {
            tableIdx = br.ReadInt32();
            name0 = br.ReadString();
            name1 = br.ReadString();
        }
    }

    public class TopListInfo
    {
        public int listType;
        public long datetime;
        public List<UserShortInfo> toplist;

        /// <summary>
        /// The wire order is ticks, list type, entry count, then each entry as UserShortInfo writes
        /// it.
        /// </summary>
        public void WriteToStream(System.IO.BinaryWriter bw)
        {
            bw.Write(datetime);
            bw.Write(listType);
            int cnt = toplist.Count;
            bw.Write(cnt);
            for (int i = 0; i < cnt; ++i)
            {
                toplist[i].WriteToStream(bw);
            }
        }

        public void ReadFromStream(System.IO.BinaryReader br)
        {
            // A new list replaces any previous one, so reading never appends to old entries.
            toplist = new List<UserShortInfo>();
            datetime = br.ReadInt64();
            listType = br.ReadInt32();
            int cnt = br.ReadInt32();
            for (int i = 0; i < cnt; ++i)
            {
                UserShortInfo usi = new UserShortInfo();
                usi.ReadFromStream(br);
                toplist.Add(usi);
            }
        }

        /// <summary>
        /// datetime is read as DateTime ticks and compared with UtcNow, so it must hold UTC ticks.
        /// The list is stale once it is more than 660 seconds (11 minutes) old.
        /// </summary>
        public bool Expired()
        {
            DateTime dt = new DateTime(datetime);
            double seconds = (DateTime.UtcNow - dt).TotalSeconds;
            return seconds > 660;
        }

        /// <summary>
        /// List type 0 ranks by money and type 1 by win; any other type gives -1. The serial search
        /// only runs if the user's value reaches the last entry's. It returns a 1-based position
        /// and expects a non-empty list.
        /// </summary>
        public int UserInList(UserInfo info)
        {
            if (listType == 0)
            {
                if (info.money >= toplist[toplist.Count - 1].money)
                {
                    for (int i = toplist.Count - 1; i >= 0; --i)
                    {
                        if (info.serial == toplist[i].serial)
                        {
                            return i + 1;
                        }
                    }
                }
            }
            else if (listType == 1)
            {
                if (info.win >= toplist[toplist.Count - 1].win)
                {
                    for (int i = toplist.Count - 1; i >= 0; --i)
                    {
                        if (info.serial == toplist[i].serial)
                        {
                            return i + 1;
                        }
                    }
                }
            }
            return -1;
        }
    }

    public class Bulletin
    {
        public int id;
        public string strparam;
        public int nParam;
        /// <summary>
        /// dt is not written or read by the stream methods, so a bulletin read from a stream keeps
        /// the default DateTime.
        /// </summary>
        public DateTime dt;

        /// <summary>
        /// The wire order is id, nParam, strparam; ReadFromStream must keep the same order.
        /// </summary>
        public void WriteToStream(System.IO.BinaryWriter bw)
        {
            bw.Write(id);
            bw.Write(nParam);
            bw.Write(strparam);
        }

        public void ReadFromStream(System.IO.BinaryReader br)
        {
            id = br.ReadInt32();
            nParam = br.ReadInt32();
            strparam = br.ReadString();
        }
    }

    /// <summary>
    /// A static FIFO of bulletins shared by the whole process. Only AddBulletin applies the
    /// maxBulletinCount cap; AddToFirst and PushBulletin add without checking it.
    /// </summary>
    public class BulletinBoard
    {
        private static List<Bulletin> board = new List<Bulletin>();
        public static int maxBulletinCount = 3;

        public static int Count()
        {
            return board.Count;
        }

        /// <summary>
        /// When the board is full, the oldest entry at index 0 is dropped before the new one is
        /// appended, so the count stays at maxBulletinCount. The timestamp uses local time.
        /// </summary>
        public static void AddBulletin(BulletinId id, string strParam, int nParam)
        {
            lock (((System.Collections.ICollection)board).SyncRoot)
            {
                if (board.Count >= maxBulletinCount)
                {
                    board.RemoveAt(0);
                }
                Bulletin bul = new Bulletin();
                bul.id = (int)id;
                bul.dt = DateTime.Now;
                bul.strparam = strParam;
                bul.nParam = nParam;
                board.Add(bul);
            }
        }

        public static void AddToFirst(Bulletin bul)
        {
            board.Insert(0, bul);
        }

        public static void PushBulletin(Bulletin bul)
        {
            board.Add(bul);
        }

        /// <summary>
        /// Returns null when the board is empty rather than throwing.
        /// </summary>
        public static Bulletin PopFirstBulletin()
        {
            Bulletin ret = null;
            if (board.Count > 0)
            {
                ret = board[0];
                board.RemoveAt(0);
            }
            return ret;
        }

        /// <summary>
        /// Returns a new list holding the same Bulletin references, or null if copying throws.
        /// </summary>
        public static List<Bulletin> SnapBoard()
        {
            List<Bulletin> ret = null;
            try
            {
                ret = new List<Bulletin>(board);
            }
            catch (Exception)
            {
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// Removes from the front while entries are not newer than dt, and stops at the first newer
        /// one. It depends on entries being in time order. dt must be local time to match
        /// AddBulletin.
        /// </summary>
        public static void RemoveExpiredBulletin(DateTime dt)
        {
            lock (((System.Collections.ICollection)board).SyncRoot)
            {
                while (board.Count > 0)
                {
                    if (board[0].dt > dt)
                    {
                        break;
                    }
                    board.RemoveAt(0);
                }
            }
        }
    }

    /// <summary>
    /// A castle upgrade row. UserInfo uses upgradeItemType minus one as the index into its items
    /// array, so item types count from 1.
    /// </summary>
    public class CastleInfo
    {
        public int product;
        public int upgradeMoney;
        public int upgradeItemType;
        public int upgradeItemCount;
        public int upgradeGold;

        public CastleInfo(int p, int um, int uit, int uic, int ug)
        {
            product = p;
            upgradeMoney = um;
            upgradeItemType = uit;
            upgradeItemCount = uic;
            upgradeGold = ug;
        }
    }

    /// <summary>
    /// A rank upgrade row. UserInfo compares upgradeFight with its win plus lose count.
    /// </summary>
    public class RankInfo
    {
        public int upgradeMoney;
        public int upgradeFight;
        public int upgradeGold;

        public RankInfo(int m, int f, int g)
        {
            upgradeMoney = m;
            upgradeFight = f;
            upgradeGold = g;
        }

        /// <summary>
        /// Returns true for every rank and room.
        /// </summary>
        public static bool CanEnterRoom(int rank, int roomId)
        {
            return true;
        }
    }

    public class G2MInfo
    {
        public int gold;
        public int money;
        public int tag;

        /// <summary>
        /// The money argument comes first in the parameter list, before gold, unlike the field
        /// order.
        /// </summary>
        public G2MInfo(int m, int g, int t)
        {
            gold = g;
            money = m;
            tag = t;
        }
    }

    public class G2TInfo
    {
        public int gold;
        public ToolType tool;
        public int cnt;
        public int tag;

        public G2TInfo(int g, ToolType t, int c, int tg)
        {
            gold = g;
            tool = t;
            cnt = c;
            tag = tg;
        }
    }

    public class RoomAwardInfo
    {
        public int awardRate;
        public int itemType;
        public int itemCountMin;
        public int itemCountMax;

        public RoomAwardInfo(int r, int t, int cmin, int cmax)
        {
            awardRate = r;
            itemType = t;
            itemCountMin = cmin;
            itemCountMax = cmax;
        }
    }

    public class D2GInfo
    {
        public int productId;
        public float dollar;
        public int gold;
        public int money;
        public int tag;

        /// <summary>
        /// productId, dollar, gold, money and tag are stored unchanged.
        /// </summary>
        public D2GInfo(int id, float d, int g, int m, int t)
        {
            productId = id;
            dollar = d;
            gold = g;
            money = m;
            tag = t;
        }
    }
}

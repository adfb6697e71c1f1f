/*
 * Defines the player records: a short form used in toplists and a full form with gold, items,
 * tools, quest progress and daily counters, both with binary stream round-trips. Operations that
 * spend or grant resources first reset deltaGold and deltaMoney, then set them to the signed
 * change applied, so callers read them after the call. Costs and quest data come from the
 * StaticData tables. Quest state is split: a received award lives only in questAwardTime with its
 * tick, and other states live in questState. RecalcQuestList derives the visible quest and award
 * lists from these two.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Li.OnlineGame;

namespace Fenvorix
{
    public class UserShortInfo : IStreamable
    {
        public string nickName = "";
        public int money;
        public int win;
        public int lose;
        public int serial;
        public byte icon;
        public byte level;
        public byte rank;

        /// <summary>
        /// Returns 0 when no games have been played; for example, 3 wins and 1 loss give 0.75.
        /// </summary>
        public float winRate
        {
            get
            {
                if (win + lose < 1)
                {
                    return 0.0f;
                }
                return (float)win / (float)(win + lose);
            }
        }

        /// <summary>
        /// The wire order is money, win, lose, serial, nickName, icon, level, rank. UserInfo
        /// overrides this method and appends its own fields after these.
        /// </summary>
        virtual public void WriteToStream(BinaryWriter bw)
        {
            bw.Write(money);
            bw.Write(win);
            bw.Write(lose);
            bw.Write(serial);
            bw.Write(nickName);
            bw.Write(icon);
            bw.Write(level);
            bw.Write(rank);
        }

        virtual public void ReadFromStream(BinaryReader br)
        {
            money = br.ReadInt32();
            win = br.ReadInt32();
            lose = br.ReadInt32();
            serial = br.ReadInt32();
            nickName = br.ReadString();
            icon = br.ReadByte();
            level = br.ReadByte();
            rank = br.ReadByte();
        }
    }

    public class UserInfo : UserShortInfo
    {
        public string userId;
        public int gold;
        public string lastGetProduct;
        public int flag;
        public string day_rec;
        public int day_win;
        public int day_fullbet;
        public int day_online;
        public int continue_days;
        public int day_flag;
        public int combo;
        public int curComboWin;
        public int chargeTimes;
        public int chargeFailTimes;

        /// <summary>
        /// Returns an empty string once the UTC expiry has passed; otherwise returns the remaining
        /// TimeSpan in its default text form.
        /// </summary>
        public string AmuletRemainString()
        {
            TimeSpan ts = dtAmuletExpire - DateTime.UtcNow;
            if (ts.TotalSeconds <= 0.0)
            {
                return "";
            }
            return ts.ToString();
        }

        public bool AmuletRemain()
        {
            TimeSpan ts = dtAmuletExpire - DateTime.UtcNow;
            return (ts.TotalSeconds > 0.0);
        }

        /// <summary>
        /// Four item counts. Castle upgrades index it by upgradeItemType minus one, and quests by
        /// the target type's offset from Item0.
        /// </summary>
        public int[] items = new int[4];
        //ho. thong ke
        public int[] winWithType = new int[6];

        //lich su. giai dau
        public int[] topPos = new int[Const.maxTopList];

        /// <summary>
        /// Tick 0 puts the expiry in the past, so AmuletRemain is false until an amulet is bought.
        /// </summary>
        public DateTime dtAmuletExpire = new DateTime(0, DateTimeKind.Utc);
        /// <summary>
        /// Both arrays are indexed by (int)ToolType. Only toolsRemain goes through the stream
        /// methods.
        /// </summary>
        public int[] toolsRemain = new int[6];
        public int[] toolsTotal = new int[6];

        public DateTime chargeFailDatetime = new DateTime(2012, 1, 1);

        /// <summary>
        /// Maps quest id to the DateTime.Now ticks when its award was first received.
        /// RecalcQuestList uses the ticks to order the award list newest first.
        /// </summary>
        public SortedDictionary<int, long> questAwardTime = new SortedDictionary<int, long>();
        public Dictionary<int, QuestState> questState = new Dictionary<int, QuestState>();
        public List<int> waitShowAward = new List<int>();
        /// <summary>
        /// One list per quest type: type 1 goes to index 0 and type 2 to index 1. The constructor
        /// creates both lists.
        /// </summary>
        public List<int>[] showQuestList = new List<int>[2];
        public List<int> showAwardList = new List<int>();

        public UserInfo()
            : base()
        {
            showQuestList[0] = new List<int>();
            showQuestList[1] = new List<int>();
        }

        /// <summary>
        /// Returns the player's current value for the quest's target. Win counts are capped at the
        /// target, so 12 wins against a target of 10 gives 10. Castle level counts from 1. Target
        /// types not listed give 0.
        /// </summary>
        public int GetQuestProgressValue(QuestInfo qInfo)
        {
            int ret = 0;
            switch (qInfo.targetType)
            {
                case QuestTargetType.CastleLevel:
                    ret = level + 1;
                    break;
                case QuestTargetType.Rank:
                    ret = rank;
                    break;
                case QuestTargetType.WinTimes:
                    ret = win;
                    if (ret > qInfo.targetValue)
                    {
                        ret = qInfo.targetValue;
                    }
                    break;
                case QuestTargetType.FinishTutorial:
                    ret = (GetQuestState(qInfo.id) == QuestState.AwardReceived) ? 1 : 0;
                    break;
                case QuestTargetType.WinWithStraightFlush:
                case QuestTargetType.WinWithFour:
                case QuestTargetType.WinWithBoat:
                case QuestTargetType.WinWithFlush:
                case QuestTargetType.WinWithStraight:
                case QuestTargetType.WinWithThree:
                    ret = winWithType[(int)qInfo.targetType - (int)QuestTargetType.WinWithStraightFlush];
                    if (ret > qInfo.targetValue)
                    {
                        ret = qInfo.targetValue;
                    }
                    break;
                case QuestTargetType.Item0:
                case QuestTargetType.Item1:
                case QuestTargetType.Item2:
                case QuestTargetType.Item3:
                    ret = items[(int)qInfo.targetType - (int)QuestTargetType.Item0];
                    break;
                case QuestTargetType.InToplist0:
                case QuestTargetType.InToplist1:
                    // Reading a toplist target also writes InvalidTopPos into an unset (zero or
                    // negative) position, so this getter can change topPos.
                    if (topPos[(int)qInfo.targetType - (int)QuestTargetType.InToplist0] <= 0)
                    {
                        topPos[(int)qInfo.targetType - (int)QuestTargetType.InToplist0] = Const.InvalidTopPos;
                    }
                    ret = topPos[(int)qInfo.targetType - (int)QuestTargetType.InToplist0];
                    break;
                case QuestTargetType.Money:
                    ret = money;
                    break;
                case QuestTargetType.Gold:
                    ret = gold;
                    break;
                case QuestTargetType.ComboWin:
                    ret = combo;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException when the quest id is not in
        /// StaticData.dictQuest.
        /// </summary>
        public int GetQuestProgressValue(int questId)
        {
            QuestInfo qInfo = StaticData.dictQuest[questId];
            return GetQuestProgressValue(qInfo);
        }

        /// <summary>
        /// An entry in questAwardTime takes precedence over any entry in questState.
        /// </summary>
        public QuestState GetQuestState(int questId)
        {
            if (questAwardTime.ContainsKey(questId))
            {
                return QuestState.AwardReceived;
            }
            if (questState.ContainsKey(questId))
            {
                return questState[questId];
            }
            return QuestState.NotFinished;
        }

        /// <summary>
        /// Recording AwardReceived keeps the first receipt tick and drops the questState entry.
        /// Because questAwardTime is never cleared here, a later call with another state is hidden
        /// by GetQuestState.
        /// </summary>
        public QuestState SetQuestState(int questId, QuestState state)
        {
            if (state == QuestState.AwardReceived)
            {
                if (!questAwardTime.ContainsKey(questId))
                {
                    questAwardTime.Add(questId, DateTime.Now.Ticks);
                }
                questState.Remove(questId);
                return state;
            }
            if (questState.ContainsKey(questId))
            {
                questState[questId] = state;
            }
            else
            {
                questState.Add(questId, state);
            }
            return state;
        }

        public int deltaGold
        {
            get;
            private set;
        }

        public int deltaMoney
        {
            get;
            private set;
        }

        public override string ToString()
        {
            string ret = "";
            ret += nickName;
            ret += ",Lv=" + level.ToString();
            ret += ",Gold=" + gold.ToString();
            ret += ",Money=" + money.ToString();
            ret += ",Rank=" + rank.ToString();
            ret += ",Win=" + win.ToString();
            ret += ",Lose=" + lose.ToString();
            return ret;
        }

        /// <summary>
        /// Writes the base fields first. Of this class's own fields, only those written here
        /// survive a round-trip; userId, lastGetProduct, day_rec, curComboWin, chargeFailTimes,
        /// chargeFailDatetime, toolsTotal, questState and showQuestList do not.
        /// </summary>
        public override void WriteToStream(BinaryWriter bw)
        {
            base.WriteToStream(bw);
            bw.Write(gold);
            for (int i = 0; i < items.Length; ++i)
            {
                bw.Write(items[i]);
            }
            bw.Write(flag);
            for (int i = 0; i < winWithType.Length; ++i)
            {
                bw.Write(winWithType[i]);
            }
            for (int i = 0; i < topPos.Length; ++i)
            {
                bw.Write(topPos[i]);
            }
            bw.Write(day_win);
            bw.Write(day_fullbet);
            bw.Write(day_online);
            bw.Write(continue_days);
            bw.Write(day_flag);
            bw.Write(combo);
            bw.Write(questAwardTime.Count);
            foreach (var pair in questAwardTime)
            {
                bw.Write(pair.Key);
                bw.Write(pair.Value);
            }
            bw.Write(waitShowAward.Count);
            foreach (int qid in waitShowAward)
            {
                bw.Write(qid);
            }
            bw.Write(showAwardList.Count);
            foreach (int qid in showAwardList)
            {
                bw.Write(qid);
            }
            for (int i = 0; i < toolsRemain.Length; ++i)
            {
                bw.Write(toolsRemain[i]);
            }
            bw.Write(dtAmuletExpire.Ticks);
            bw.Write(chargeTimes);
        }

        /// <summary>
        /// Reads in exactly the order WriteToStream writes. The quest entries are added without
        /// clearing first, so it expects a fresh instance; SortedDictionary.Add throws on a
        /// duplicate id.
        /// </summary>
        public override void ReadFromStream(BinaryReader br)
        {
            base.ReadFromStream(br);
            gold = br.ReadInt32();
            for (int i = 0; i < items.Length; ++i)
            {
                items[i] = br.ReadInt32();
            }
            flag = br.ReadInt32();
            for (int i = 0; i < winWithType.Length; ++i)
            {
                winWithType[i] = br.ReadInt32();
            }
            for (int i = 0; i < topPos.Length; ++i)
            {
                topPos[i] = br.ReadInt32();
            }
            day_win = br.ReadInt32();
            day_fullbet = br.ReadInt32();
            day_online = br.ReadInt32();
            continue_days = br.ReadInt32();
            day_flag = br.ReadInt32();
            combo = br.ReadInt32();
            int cnt = br.ReadInt32();
            for (int i = 0; i < cnt; ++i)
            {
                int qid = br.ReadInt32();
                long tick = br.ReadInt64();
                questAwardTime.Add(qid, tick);
            }
            cnt = br.ReadInt32();
            for (int i = 0; i < cnt; ++i)
            {
                int q = br.ReadInt32();
                waitShowAward.Add(q);
            }
            cnt = br.ReadInt32();
            for (int i = 0; i < cnt; ++i)
            {
                int q = br.ReadInt32();
                showAwardList.Add(q);
            }
            for (int i = 0; i < toolsRemain.Length; ++i)
            {
                toolsRemain[i] = br.ReadInt32();
            }
            // The expiry is rebuilt as UTC so the UtcNow comparisons in AmuletRemain stay correct
            // after a round-trip.
            dtAmuletExpire = new DateTime(br.ReadInt64(), DateTimeKind.Utc);
            chargeTimes = br.ReadInt32();
        }

        /// <summary>
        /// Each gift id owns one bit of flag; for example, gift id 3 tests mask 8. Ids must stay
        /// within 0 to 31 to map to distinct bits.
        /// </summary>
        public bool GiftReceived(GiftId giftId)
        {
            return (0 != (flag & (1 << (int)giftId)));
        }

        public void GetGift(GiftId giftId)
        {
            flag |= 1 << (int)giftId;
        }

        public void AddTool(ToolType tt, int cnt)
        {
            toolsRemain[(int)tt] += cnt;
            toolsTotal[(int)tt] += cnt;
        }

        /// <summary>
        /// Adds the same count of each of the three card tools; Amulet is not included.
        /// </summary>
        public void AddTools(int cnt)
        {
            AddTool(ToolType.KeekCard, cnt);
            AddTool(ToolType.HideCard, cnt);
            AddTool(ToolType.ChangeCard, cnt);
        }

        public bool CanEnterRoom(RoomInfo roomInfo)
        {
            if (money < roomInfo.minMoneyLimit)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the next rank's fight and money thresholds without spending anything. The rank
        /// stops at maxRank minus 1 (5), which keeps rankInfo lookups at index 5 or below.
        /// </summary>
        public bool CanUpgradeRank()
        {
            if (rank < Const.maxRank - 1 && win + lose >= StaticData.rankInfo[rank + 1].upgradeFight && money >= StaticData.rankInfo[rank + 1].upgradeMoney)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The gold path checks and spends only gold and ignores the fight count. The money path
        /// needs both the fight count and the money, and spends only the money. Example:
        /// upgradeGold 50 with gold 80 leaves gold 30, rank plus one and deltaGold -50.
        /// </summary>
        public bool UpgradeRank(bool bUseGold)
        {
            deltaGold = 0;
            deltaMoney = 0;
            if (rank < Const.maxRank - 1)
            {
                if (bUseGold)
                {
                    if (gold >= StaticData.rankInfo[rank + 1].upgradeGold)
                    {
                        deltaGold = -StaticData.rankInfo[rank + 1].upgradeGold;
                        gold += deltaGold;
                        ++rank;
                        return true;
                    }
                }
                else if (win + lose >= StaticData.rankInfo[rank + 1].upgradeFight && money >= StaticData.rankInfo[rank + 1].upgradeMoney)
                {
                    deltaMoney = -StaticData.rankInfo[rank + 1].upgradeMoney;
                    money += deltaMoney;
                    ++rank;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Mirrors the money path of UpgradeLevel without spending anything; level stops at
        /// maxLevel minus 1 (8).
        /// </summary>
        public bool CanUpgradeLevel()
        {
            if (level < Const.maxLevel - 1)
            {
                CastleInfo nextCastleInfo = StaticData.castleInfo[level + 1];
                if (money >= nextCastleInfo.upgradeMoney && items[nextCastleInfo.upgradeItemType - 1] >= nextCastleInfo.upgradeItemCount)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The gold path spends only gold and consumes no items. The money path spends both the
        /// money and upgradeItemCount of the required item.
        /// </summary>
        public bool UpgradeLevel(bool bUseGold)
        {
            deltaGold = 0;
            deltaMoney = 0;
            if (level < Const.maxLevel - 1)
            {
                if (bUseGold)
                {
                    if (gold >= StaticData.castleInfo[level + 1].upgradeGold)
                    {
                        deltaGold = -StaticData.castleInfo[level + 1].upgradeGold;
                        gold += deltaGold;
                        ++level;
                        return true;
                    }
                }
                else
                {
                    CastleInfo nextCastleInfo = StaticData.castleInfo[level + 1];
                    if (money >= nextCastleInfo.upgradeMoney && items[nextCastleInfo.upgradeItemType - 1] >= nextCastleInfo.upgradeItemCount)
                    {
                        deltaMoney = -nextCastleInfo.upgradeMoney;
                        money += deltaMoney;
                        items[nextCastleInfo.upgradeItemType - 1] -= nextCastleInfo.upgradeItemCount;
                        ++level;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// type must be 0 to maxG2M minus 1. For example, a row costing 10 gold for 5000 money
        /// turns gold 25 and money 100 into 15 and 5100.
        /// </summary>
        public bool Gold2Money(int type)
        {
            deltaGold = 0;
            deltaMoney = 0;
            if (type >= 0 && type < Const.maxG2M && gold >= StaticData.g2mInfo[type].gold)
            {
                deltaGold = -StaticData.g2mInfo[type].gold;
                gold += deltaGold;
                deltaMoney = StaticData.g2mInfo[type].money;
                money += deltaMoney;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stored as text with the minutes and seconds dropped, so setting 14:37 stores 14:00 of
        /// that day; the getter parses that text back.
        /// </summary>
        public DateTime dtLastGetProduct
        {
            get
            {
                return DateTime.Parse(lastGetProduct);
            }
            set
            {
                lastGetProduct = value.ToString("yyyy-MM-dd HH:") + "00";
            }
        }

        /// <summary>
        /// Time left until the next full local hour: at 14:37:20 it gives about 22 minutes 40
        /// seconds. The milliseconds of the first clock reading are not removed.
        /// </summary>
        public TimeSpan tsNextProduct
        {
            get
            {
                DateTime dtNext = DateTime.Now;
                dtNext = dtNext.AddHours(1);
                dtNext = dtNext.AddMinutes(-dtNext.Minute);
                dtNext = dtNext.AddSeconds(-dtNext.Second);
                return dtNext - DateTime.Now;
            }
        }

        /// <summary>
        /// Works only while the quest is Finished. For type-2 quests with a money, gold or item
        /// target, targetValue is deducted and the call fails if the player has too little. Every
        /// other quest succeeds without deducting. The quest state is left for the caller to
        /// update.
        /// </summary>
        public bool GetQuestAward(QuestInfo questInfo)
        {
            deltaGold = 0;
            deltaMoney = 0;
            if (GetQuestState(questInfo.id) == QuestState.Finished)
            {
                if (questInfo.type == 2)
                {
                    switch (questInfo.targetType)
                    {
                        case QuestTargetType.Money:
                            if (money >= questInfo.targetValue)
                            {
                                deltaMoney = -questInfo.targetValue;
                                money += deltaMoney;
                                return true;
                            }
                            return false;
                        case QuestTargetType.Gold:
                            if (gold >= questInfo.targetValue)
                            {
                                deltaGold = -questInfo.targetValue;
                                gold -= questInfo.targetValue;
                                return true;
                            }
                            return false;
                        case QuestTargetType.Item0:
                        case QuestTargetType.Item1:
                        case QuestTargetType.Item2:
                        case QuestTargetType.Item3:
                            if (items[(int)questInfo.targetType - (int)QuestTargetType.Item0] >= questInfo.targetValue)
                            {
                                items[(int)questInfo.targetType - (int)QuestTargetType.Item0] -= questInfo.targetValue;
                                return true;
                            }

                            return false;
                        default:
                            break;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds both quest lists and the award list from StaticData.dictQuest and the received
        /// awards; call it after any quest state change.
        /// </summary>
        public void RecalcQuestList()
        {
            showQuestList[0].Clear();
            showQuestList[1].Clear();
            foreach (var pair in StaticData.dictQuest)
            {
                QuestInfo qInfo = pair.Value;
                // A quest is shown when it has no dependency, its dependency's award was received,
                // or its own award was received.
                if (qInfo.dependId == 0 || GetQuestState(qInfo.dependId) == QuestState.AwardReceived || GetQuestState(qInfo.id) == QuestState.AwardReceived)
                {
                    showQuestList[qInfo.type - 1].Add(qInfo.id);
                    // Removes the dependency from the same list, so a chain shows only its latest
                    // step; this only works if the dependency was added earlier in the
                    // dictionary's iteration.
                    if (qInfo.dependId > 0)
                    {
                        for (int i = 0; i < showQuestList[qInfo.type - 1].Count; ++i)
                        {
                            if (qInfo.dependId == showQuestList[qInfo.type - 1][i])
                            {
                                showQuestList[qInfo.type - 1].RemoveAt(i);
                                break;
                            }
                        }
                    }
                }
            }
            showAwardList.Clear();
            
            // A received quest is left out of the award list when another received quest depends
            // on it.
            foreach (var pair in questAwardTime)
            {
                bool remove = false;
                foreach (var pair2 in questAwardTime)
                {
                    QuestInfo qInfo = StaticData.dictQuest[pair2.Key];
                    if (qInfo.dependId == pair.Key)
                    {
                        remove = true;
                        break;
                    }
                }
                if (!remove)
                {
                    // Inserts before the first entry with an older tick, giving newest first:
                    // ticks 100, 300, 200 end up as 300, 200, 100, and equal ticks keep arrival
                    // order.
                    int j = 0;
                    for (; j < showAwardList.Count; ++j)
                    {
                        if (pair.Value > questAwardTime[showAwardList[j]])
                        {
                            break;
                        }
                    }
                    showAwardList.Insert(j, pair.Key);
                }
            }
        }

        /// <summary>
        /// Called by BuyTool after a purchase has been applied, with the buyer and the tool bought.
        /// </summary>
        public delegate void BuyToolDelegate(UserInfo userInfo, ToolType tool);

        /// <summary>
        /// idx selects a row in StaticData.g2tInfo. When there is enough gold, the gold is spent
        /// and the tool count is added to both counters before the optional callback runs.
        /// </summary>
        public bool BuyTool(int idx, BuyToolDelegate callback = null)
        {
            deltaGold = 0;
            deltaMoney = 0;
            if (idx >= 0 && idx < StaticData.g2tInfo.Count)
            {
                G2TInfo g2tInfo = StaticData.g2tInfo[idx];
                if (gold >= g2tInfo.gold)
                {
                    deltaGold = -g2tInfo.gold;
                    gold += deltaGold;
                    toolsRemain[(int)g2tInfo.tool] += g2tInfo.cnt;
                    toolsTotal[(int)g2tInfo.tool] += g2tInfo.cnt;
                    // An amulet is kept as an expiry time instead of a count. Its remaining count
                    // is reset to 0 and seven days are added from now, or from the current expiry
                    // if it is still active; toolsTotal keeps the added count.
                    if (g2tInfo.tool == ToolType.Amulet)
                    {
                        toolsRemain[(int)ToolType.Amulet] = 0;
                        if (dtAmuletExpire < DateTime.UtcNow)
                        {
                            dtAmuletExpire = DateTime.UtcNow.AddDays(7.0);
                        }
                        else
                        {
                            dtAmuletExpire = dtAmuletExpire.AddDays(7.0);
                        }
                    }
                    if (callback != null)
                    {
                        callback(this, g2tInfo.tool);
                    }
                    return true;
                }
            }
            return false;
        }
    }
}

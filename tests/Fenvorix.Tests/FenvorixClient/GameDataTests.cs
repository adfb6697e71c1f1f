/*
 * Tests GameData, the client's user-data layer, through the shared Game test helpers. Each test
 * sets up the user, calls GameData actions, and then checks the resulting UserInfo fields,
 * bulletins, view calls and the packets that Game.Sent() returns. The constructor gives every test
 * a fresh UserInfo named Ann, empties the bulletin board and discards the packets sent during
 * setup, so counts and lists start from nothing. The economy test traces the costs noted in its
 * comments to exact totals. The refusal test checks that refused actions send no packet, and the
 * fight test feeds server packets through Game.FromServer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenvorix;
using FenvorixClient;
using Li.Ios;
using Li.OnlineGame;
using Xunit;

namespace Fenvorix.Tests.FenvorixClient
{
    public class GameDataTests
    {
        readonly GameData d;

        public GameDataTests()
        {
            Game.Init();
            d = Game.Data;
            d.info = new UserInfo();
            d.info.nickName = "Ann";
            // DateTime.MaxValue treats every bulletin as expired, which clears those left by
            // earlier tests; the refusal test's Count of 0 depends on this.
            BulletinBoard.RemoveExpiredBulletin(DateTime.MaxValue);
            // The result is discarded so that a test's later Game.Sent() holds only the packets
            // from its own actions.
            Game.Sent();
        }

        [Fact]
        public void EconomyActionsChangeTheUserAndSendTheirPacket()
        {
            d.info.gold = 30;
            d.info.money = 300;
            d.info.items[0] = 10;
            d.info.toolsRemain[(int)ToolType.ChangeName] = 1;
            d.info.toolsRemain[(int)ToolType.ChangeCard] = 1;
            d.info.SetQuestState(3, QuestState.Finished);
            // With a null toplist nothing is cached, so LoadTopList(0) below sends a TopList
            // request rather than showing a cache.
            d.toplists[0].toplist = null;
            IapPurchaseInfo iap = new IapPurchaseInfo();
            iap.productId = "p";
            iap.receipt = "r";
            iap.transactionId = "t";

            Assert.True(d.BuyTool(2));          // 10 hide cards for 3 gold
            Assert.True(d.Gold2Money(0));       // 10 gold for 5000 money
            Assert.True(d.UpgradeCastle());     // 200 money and 10 of item 0
            Assert.True(d.UpgradeRank(true));   // 10 gold
            Assert.True(d.GetQuestAward(3));    // donates 500 money
            d.GetGift(GiftId.ChargeGift);
            d.SetRoleInfo(4, "Neo");
            d.Charge(iap);
            d.GetAlms();
            d.LoadTopList(0);
            d.QueryPosInToplist(1);
            d.GetCastleProduct();

            UserInfo u = d.info;
            // Traced from 30 gold and 300 money: BuyTool leaves 27 gold, Gold2Money 17 gold and
            // 5300 money, UpgradeCastle 5100 money and no item 0, UpgradeRank 7 gold, and the
            // quest donation 4600 money.
            Assert.Equal(new[] { 7, 4600, 10, 0, 1, 1, 4 }, new[] { u.gold, u.money, u.toolsRemain[(int)ToolType.HideCard], u.items[0], u.level, u.rank, u.icon });
            Assert.Equal("Neo", u.nickName);
            Assert.Equal(0, u.toolsRemain[(int)ToolType.ChangeName]);   // the rename card is used up
            Assert.Equal(1, u.toolsRemain[(int)ToolType.ChangeCard]);
            Assert.True(u.GiftReceived(GiftId.ChargeGift));
            // Both bulletins carry Ann, the name held before SetRoleInfo changed it to Neo.
            Assert.Equal(new[] { "2 Ann 1", "1 Ann 1" }, BulletinBoard.SnapBoard().Select(b => b.id + " " + b.strparam + " " + b.nParam));

            List<Packet> sent = Game.Sent();
            Assert.Equal(new[] { PacketIdC2S.BuyTool, PacketIdC2S.Gold2Money, PacketIdC2S.UpgradeCastle, PacketIdC2S.UpgradeRank, PacketIdC2S.GetQuestAward,
                PacketIdC2S.GetGift, PacketIdC2S.SetRoleInfo, PacketIdC2S.Charge, PacketIdC2S.GetBaseAlms, PacketIdC2S.TopList, PacketIdC2S.GetSelfPos,
                PacketIdC2S.GetCastleProduct }, sent.Select(pk => (PacketIdC2S)pk.id));
            // SetRoleInfo and Charge send other packet types, so ten of the twelve packets are
            // PacketSimple. Their num values follow the calls above, for example 2 for BuyTool(2),
            // 3 for GetQuestAward(3), 1 for UpgradeRank(true) and 1 for QueryPosInToplist(1).
            Assert.Equal(new[] { 2, 0, 0, 1, 3, 2, 0, 0, 1, 0 }, sent.OfType<PacketSimple>().Select(pk => pk.num));
            PacketSetRoleInfo role = (PacketSetRoleInfo)sent[6];
            Assert.Equal("4 Neo", role.icon + " " + role.nickName);
            Assert.Equal("t", ((PacketCharge)sent[7]).purchaseInfo.transactionId);
        }

        [Fact]
        public void RefusedActionsSendNothing()
        {
            // The New Year gift is marked as received beforehand, so GetGift below sends nothing.
            d.info.GetGift(GiftId.NewYearGift);
            d.toplists[1].toplist = new List<UserShortInfo>();
            // Current ticks make toplist 1 fresh, so LoadTopList(1) reports the cache to the view
            // instead of asking the server.
            d.toplists[1].datetime = DateTime.UtcNow.Ticks;
            // Cleared so that the only view call recorded is the one from LoadTopList.
            Game.View.calls.Clear();

            Assert.False(d.BuyTool(1));
            Assert.False(d.Gold2Money(0));
            Assert.False(d.UpgradeCastle());
            Assert.False(d.UpgradeCastle(true));
            Assert.False(d.UpgradeRank());
            Assert.False(d.UpgradeRank(true));
            Assert.False(d.GetQuestAward(3));
            d.GetGift(GiftId.NewYearGift);
            d.LoadTopList(1);   // fresh, shown from the cache

            Assert.Empty(Game.Sent());
            Assert.Equal(new[] { "OnTopListUpdated 1" }, Game.View.calls);
            Assert.Equal(0, BulletinBoard.Count());
        }

        [Fact]
        public void GiftStateFollowsTheFlagTheRatingAndTheFirstCharge()
        {
            // On a fresh UserInfo the New Year gift is already finished, while the other three
            // each wait on a condition set below.
            Assert.Equal(QuestState.Finished, d.GetGiftState(GiftId.NewYearGift));
            Assert.Equal(QuestState.NotFinished, d.GetGiftState(GiftId.RankAppGift));
            Assert.Equal(QuestState.NotFinished, d.GetGiftState(GiftId.ChargeGift));
            Assert.Equal(QuestState.NotFinished, d.GetGiftState(GiftId.QQGift));
            // Rating the app and a first charge move RankAppGift and ChargeGift to Finished, and
            // taking the QQ gift moves it straight to AwardReceived.
            d.HaveRankThisApp();
            d.info.chargeTimes = 1;
            d.info.GetGift(GiftId.QQGift);
            Assert.Equal(QuestState.Finished, d.GetGiftState(GiftId.RankAppGift));
            Assert.Equal(QuestState.Finished, d.GetGiftState(GiftId.ChargeGift));
            Assert.Equal(QuestState.AwardReceived, d.GetGiftState(GiftId.QQGift));
        }

        /// <summary>
        /// Builds a server FightResult carrying the money won, negative when lost, and an item
        /// award given as type and count.
        /// </summary>
        static Packet Result(int winWager, int itemType, int itemCount)
        {
            PacketFightResult pk = Game.Create<PacketFightResult>(PacketIdS2C.FightResult);
            pk.winWager = winWager;
            pk.itemType = itemType;
            pk.itemCount = itemCount;
            return pk;
        }

        [Fact]
        public void FightResultsBookWinsLossesComboItemsHandTypesAndBulletins()
        {
            RoomInfo room3 = new RoomInfo();
            room3.roomId = 3;
            room3.minMoneyLimit = 100;
            RoomInfo room4 = new RoomInfo();
            room4.roomId = 4;
            room4.minMoneyLimit = 1000;
            d.roomList = new List<RoomInfo> { room3, room4 };
            // The same FightBegin packet starts each of the three hands.
            Packet begin = Game.Simple(PacketIdS2C.FightBegin, 0);

            d.curRoomId = 3;   // a straight flush taking all the table
            Game.FromServer(begin, Game.Cards(PacketIdS2C.CardList, 51, 50, 49, 48, 47), Result(200, 2, 3));
            d.curRoomId = 4;   // four nines
            Game.FromServer(begin, Game.Cards(PacketIdS2C.CardList, 46, 33, 20, 7, 44), Result(50, 0, 0));
            // The same four nines now lose 30, which breaks the win streak.
            Game.FromServer(begin, Game.Cards(PacketIdS2C.CardList, 46, 33, 20, 7, 44), Result(-30, 0, 0));

            UserInfo u = d.info;
            // Money is 200 + 50 - 30 = 220. There are two wins and one loss, a current streak of 0
            // after the loss and a best streak of 2. Item type 2 with count 3 lands in items[1].
            Assert.Equal(new[] { 220, 2, 1, 2, 0, 2, 3 }, new[] { u.money, u.win, u.lose, u.day_win, u.curComboWin, u.combo, u.items[1] });
            // Only the two winning hands are counted in winWithType; the losing four nines add
            // nothing.
            Assert.Equal(new[] { 1, 1, 0, 0, 0, 0 }, u.winWithType);
            Assert.Equal(new[] { "7 33", "8 0", "3 200" }, BulletinBoard.SnapBoard().Select(b => b.id + " " + b.nParam));
            // The first bulletin's 33 is a card, 2*13 + 9 - 2, one of the nines, so its value name
            // is 9.
            Assert.Equal("9", Card.CardValueName(BulletinBoard.SnapBoard()[0].nParam));
        }
    }
}

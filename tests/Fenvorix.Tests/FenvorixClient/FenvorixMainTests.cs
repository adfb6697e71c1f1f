/*
 * Checks that FenvorixMain.Init has attached the test's GameData, chat, fight, view and monitor to
 * the shared client. It then sends a batch of server packets through the TestServer and checks two
 * things: the view calls they cause, in arrival order, and the values they leave in GameData. All
 * tests share one client, so each one resets the user info, bulletins or recorded calls that it
 * depends on.
 */
using System;
using System.Collections.Generic;
using Fenvorix;
using FenvorixClient;
using Li.OnlineGame;
using Xunit;

namespace Fenvorix.Tests.FenvorixClient
{
    public class FenvorixMainTests
    {
        public FenvorixMainTests()
        {
            Game.Init();
        }

        [Fact]
        public void InitAttachesGameDataChatAndFightToTheClient()
        {
            Assert.Same(Game.Data, Game.Client.dataComponent);
            Assert.IsType<ChatComponent>(Game.Client.FindComponent("ChatComponent"));
            Assert.NotNull(Game.Fight);
            Assert.Same(Game.View, Game.Client.view);
            Assert.Same(Game.Monitor, Game.Client.monitor);
        }

        /// <summary>
        /// Builds a QuestState packet carrying one quest id and its new state.
        /// </summary>
        static Packet Quest(int questId, QuestState state)
        {
            PacketQuestState pk = Game.Create<PacketQuestState>(PacketIdS2C.QuestState);
            pk.questId = questId;
            pk.newState = state;
            return pk;
        }

        [Fact]
        public void PacketsFromTheServerReachGameDataAndTheView()
        {
            PacketUserInfo user = Game.Create<PacketUserInfo>(PacketIdS2C.UserInfo);
            user.info = new UserInfo();
            user.info.nickName = "Ann";
            user.info.win = 2;
            PacketToplist top = Game.Create<PacketToplist>(PacketIdS2C.Toplist);
            top.info = new TopListInfo();
            top.info.listType = (int)TopListType.TOPLIST_WIN;
            top.info.datetime = 12345;
            top.info.toplist = new List<UserShortInfo>();
            PacketBulletin bul = Game.Create<PacketBulletin>(PacketIdS2C.Bulletin);
            bul.bul = new Bulletin();
            bul.bul.id = (int)BulletinId.LuckyGold;
            bul.bul.strparam = "Bob";
            PacketResult charge = Game.Create<PacketResult>(PacketIdS2C.ChargeRes);
            charge.resCode = ChargeResult.Success;
            charge.resMsg = "t1";
            // The chat packet is looked up by PacketType, not by PacketIdS2C, so it is built with
            // Packet.CreateById directly.
            PacketChat chat = (PacketChat)Packet.CreateById((ushort)PacketType.Chat);
            chat.speakerName = "Bob";
            chat.content = "hi";
            // Clears bulletins left over from other tests, so that the pop further down returns
            // the one sent here.
            BulletinBoard.RemoveExpiredBulletin(DateTime.MaxValue);
            Game.View.calls.Clear();

            // Everything goes out in one batch, so the expected view calls below also fix the
            // order in which the client handles the packets.
            Game.FromServer(user, Game.Simple(PacketIdS2C.GoldInfo, 55), Game.Simple(PacketIdS2C.MoneyInfo, 2000),
                Game.Simple(PacketIdS2C.CastleProduct, 400), top, Game.Two(PacketIdS2C.PosInList, 1, 7), Game.Simple(PacketIdS2C.BaseAlms, 99),
                bul, Quest(3, QuestState.Finished), Quest(2, QuestState.AwardReceived),
                Game.Simple(PacketIdS2C.GiftReceived, (int)GiftId.NewYearGift), charge, chat);

            // A Finished state shows as OnQuestFinished and an AwardReceived state as
            // OnQuestAward. The successful charge appears with result code 0.
            Assert.Equal(new[] { "OnUserInfo Ann", "OnGoldInfo", "OnMoneyInfo", "OnCastleProduct 400", "OnTopListUpdated 1", "OnPosInToplistUpdated 1 7",
                "OnAlmsReceived 99", "OnBulletin 5 Bob", "OnQuestFinished 3", "OnQuestAward 2", "OnGiftReceived NewYearGift", "OnChargeRes 0 t1", "OnChatMsg Bob hi" },
                Game.View.calls);
            GameData d = Game.Data;
            // The user info arrived with win 2, which meets quest 1's target of two fights.
            Assert.Equal(QuestState.AwardReceived, d.info.GetQuestState(1));   // recalculated on arrival
            // The successful charge counts one charge, and PosInList sets position 7 for list 1.
            Assert.Equal(new[] { 55, 2000, 400, 7, 1 }, new[] { d.info.gold, d.info.money, d.castleProduct, d.posInToplist[1], d.info.chargeTimes });
            Assert.Equal(12345, d.toplists[1].datetime);
            Assert.Equal("Bob", BulletinBoard.PopFirstBulletin().strparam);
            Assert.Equal(QuestState.Finished, d.info.GetQuestState(3));
            Assert.Equal(new[] { 2 }, d.info.waitShowAward);
            Assert.Equal(new[] { 2 }, d.info.showAwardList);
            // Starting from a new UserInfo, the successful charge and the NewYearGift together
            // leave 3 keek-card tools.
            Assert.Equal(3, d.info.toolsRemain[(int)ToolType.KeekCard]);
        }

        [Fact]
        public void AFailedChargeAndARankGiftAddNothing()
        {
            // A new UserInfo, so that the charge and tool counts below start at zero whatever
            // earlier tests did.
            Game.Data.info = new UserInfo();
            PacketResult charge = Game.Create<PacketResult>(PacketIdS2C.ChargeRes);
            charge.resCode = 1;
            charge.resMsg = "t2";
            Game.View.calls.Clear();
            // A failed charge (code 1), a RankAppGift and a NotFinished quest state are sent. The
            // quest state causes no view call, and all six tool slots stay at 0.
            Game.FromServer(charge, Game.Simple(PacketIdS2C.GiftReceived, (int)GiftId.RankAppGift), Quest(3, QuestState.NotFinished));
            Assert.Equal(new[] { "OnChargeRes 1 t2", "OnGiftReceived RankAppGift" }, Game.View.calls);
            Assert.Equal(0, Game.Data.info.chargeTimes);
            Assert.Equal(new int[6], Game.Data.info.toolsRemain);
        }
    }
}

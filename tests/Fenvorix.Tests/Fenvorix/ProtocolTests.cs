/*
 * Round-trips packets through the test rig. Each packet is created by Packet.CreateById from its
 * id and sent on the client's connection. It must then reach the test server as one packet of the
 * same id and type, with its fields intact. Several round trips in one test each expect a single
 * packet, so Game.Sent has to return only what arrived since its previous call. The tests cover
 * the id registry, plain fields, arrays, lists, nested info objects, negative numbers and
 * DateTime.
 */
using System;
using System.Collections.Generic;
using Fenvorix;
using Fenvorix.Tests.FenvorixClient;
using Li.Ios;
using Li.OnlineGame;
using Xunit;

namespace Fenvorix.Tests.Fenvorix
{
    // Each packet goes from the client to the test server and comes out of Packet.CreateById there.
    public class ProtocolTests
    {
        public ProtocolTests()
        {
            Game.Init();
        }

        /// <summary>
        /// Convert.ToUInt16 accepts any of the id enums, so one helper serves the C2S, S2C and GM
        /// ids.
        /// </summary>
        static T New<T>(Enum id) where T : Packet
        {
            return (T)Packet.CreateById(Convert.ToUInt16(id));
        }

        static T RoundTrip<T>(T pk) where T : Packet
        {
            // Assert.Single requires exactly one packet at the server since the last call, and
            // IsType both checks and casts it, so callers read the restored fields.
            Game.Client.netConn.SendPacket(pk);
            Packet got = Assert.Single(Game.Sent());
            Assert.Equal(pk.id, got.id);
            return Assert.IsType<T>(got);
        }

        [Fact]
        public void InitProtocolRegistersEveryGameId()
        {
            foreach (PacketIdC2S id in Enum.GetValues(typeof(PacketIdC2S)))
                Assert.True(id == PacketIdC2S.Invalid || Packet.CreateById((ushort)id) != null, id.ToString());
            foreach (PacketIdS2C id in Enum.GetValues(typeof(PacketIdS2C)))
                Assert.True(id == PacketIdS2C.Invalid || id == PacketIdS2C.Version || Packet.CreateById((ushort)id) != null, id.ToString());
            // GM ids are registered too: OnlineCount maps to the plain PacketSimple and TableList
            // to PacketTableList.
            Assert.IsType<PacketSimple>(Packet.CreateById((ushort)PacketIdGM.OnlineCount));
            Assert.IsType<PacketTableList>(Packet.CreateById((ushort)PacketIdGM.TableList));
        }

        [Fact]
        public void GamePacketsPackAndRestore()
        {
            PacketSetRoleInfo role = New<PacketSetRoleInfo>(PacketIdC2S.SetRoleInfo);
            role.icon = 4;
            role.nickName = "Neo";
            role = RoundTrip(role);
            Assert.Equal(4, role.icon);
            Assert.Equal("Neo", role.nickName);

            PacketCharge charge = New<PacketCharge>(PacketIdC2S.Charge);
            charge.purchaseInfo = new IapPurchaseInfo();
            charge.purchaseInfo.productId = "gold10";
            charge.purchaseInfo.receipt = "r";
            charge.purchaseInfo.transactionId = "t1";
            charge = RoundTrip(charge);
            Assert.Equal(new[] { "gold10", "r", "t1" }, new[] { charge.purchaseInfo.productId, charge.purchaseInfo.receipt, charge.purchaseInfo.transactionId });

            PacketCardList cards = New<PacketCardList>(PacketIdC2S.ChangeCards);
            cards.cards = new[] { 51, 0 };
            Assert.Equal(new[] { 51, 0 }, RoundTrip(cards).cards);

            PacketEnemyShowCardList shown = New<PacketEnemyShowCardList>(PacketIdS2C.EnemyShowCards);
            shown.cards = new[] { 44, 45, 20 };
            // cardsIdx travels next to cards, and both arrays keep their order.
            shown.cardsIdx = new[] { 0, 2, 4 };
            shown = RoundTrip(shown);
            Assert.Equal(new[] { 44, 45, 20 }, shown.cards);
            Assert.Equal(new[] { 0, 2, 4 }, shown.cardsIdx);

            PacketFightResult result = New<PacketFightResult>(PacketIdS2C.FightResult);
            // EnemyGiveUp is 2, as the assertion shows, and winWager -64 checks that negative
            // numbers survive packing.
            result.reason = (int)GameEndReason.EnemyGiveUp;
            result.winWager = -64;
            result.itemType = 2;
            result.itemCount = 5;
            result = RoundTrip(result);
            Assert.Equal(new[] { 2, -64, 2, 5 }, new[] { result.reason, result.winWager, result.itemType, result.itemCount });

            PacketQuestState quest = New<PacketQuestState>(PacketIdS2C.QuestState);
            quest.questId = 3;
            quest.newState = QuestState.Finished;
            quest = RoundTrip(quest);
            Assert.Equal(3, quest.questId);
            Assert.Equal(QuestState.Finished, quest.newState);
        }

        [Fact]
        public void ListsAndBulletinPackAndRestore()
        {
            PacketTableList tables = New<PacketTableList>(PacketIdGM.TableList);
            TableStateInfo table = new TableStateInfo();
            table.tableIdx = 7;
            table.name0 = "Ann";
            table.name1 = "Bob";
            tables.listTable = new List<TableStateInfo> { table };
            // A list of one table must come back as a list of exactly one.
            table = Assert.Single(RoundTrip(tables).listTable);
            Assert.Equal("7 Ann Bob", table.tableIdx + " " + table.name0 + " " + table.name1);

            PacketToplist top = New<PacketToplist>(PacketIdS2C.Toplist);
            top.info = new TopListInfo();
            top.info.listType = 1;
            // The ticks as a long must survive whole; with a time of now, Expired stays false
            // after the trip.
            top.info.datetime = DateTime.UtcNow.Ticks;
            UserShortInfo first = new UserShortInfo();
            first.nickName = "Ann";
            first.win = 9;
            first.serial = 12;
            first.icon = 3;
            // The second entry is left default, which checks that unset fields pack too; the count
            // of 2 shows it came through.
            top.info.toplist = new List<UserShortInfo> { first, new UserShortInfo() };
            TopListInfo info = RoundTrip(top).info;
            Assert.Equal(new[] { 1, 2 }, new[] { info.listType, info.toplist.Count });
            Assert.Equal(top.info.datetime, info.datetime);
            Assert.Equal("Ann 9 12 3", info.toplist[0].nickName + " " + info.toplist[0].win + " " + info.toplist[0].serial + " " + info.toplist[0].icon);
            Assert.False(info.Expired());

            PacketBulletin bul = New<PacketBulletin>(PacketIdS2C.Bulletin);
            bul.bul = new Bulletin();
            bul.bul.id = (int)BulletinId.WinWithFour;
            bul.bul.nParam = 12;
            bul.bul.strparam = "Ann";
            Bulletin b = RoundTrip(bul).bul;
            // WinWithFour is 7, as the assertion shows.
            Assert.Equal("7 12 Ann", b.id + " " + b.nParam + " " + b.strparam);
        }

        [Fact]
        public void UserInfoPacksAndRestores()
        {
            UserInfo u = new UserInfo();
            u.nickName = "Ann";
            u.money = 1234;
            u.win = 5;
            u.lose = 6;
            u.serial = 77;
            u.icon = 2;
            u.level = 3;
            u.rank = 4;
            u.gold = 88;
            // items, winWithType, topPos, questAwardTime and toolsRemain are arrays, each set at
            // one index, so the checks show that entries come back in the same slot.
            u.items[3] = 9;
            u.flag = 5;
            u.winWithType[5] = 10;
            u.topPos[1] = 11;
            u.day_win = 12;
            u.day_fullbet = 13;
            u.day_online = 14;
            u.continue_days = 15;
            u.day_flag = 16;
            u.combo = 17;
            u.questAwardTime[1] = 1000;
            u.waitShowAward.Add(1);
            u.showAwardList.Add(1);
            u.toolsRemain[(int)ToolType.ChangeName] = 18;
            // A UTC time checks that both the instant and its Kind survive the trip.
            u.dtAmuletExpire = new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            u.chargeTimes = 19;
            PacketUserInfo pk = New<PacketUserInfo>(PacketIdS2C.UserInfo);
            pk.info = u;
            UserInfo r = RoundTrip(pk).info;
            // Equal ToString output is a broad check; the explicit values below point to the field
            // that differs when it fails.
            Assert.Equal(u.ToString(), r.ToString());
            Assert.Equal(new[] { 1234, 5, 6, 77, 2, 3, 4, 88, 9, 5, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19 },
                new[] { r.money, r.win, r.lose, r.serial, r.icon, r.level, r.rank, r.gold, r.items[3], r.flag, r.winWithType[5], r.topPos[1],
                    r.day_win, r.day_fullbet, r.day_online, r.continue_days, r.day_flag, r.combo, r.toolsRemain[(int)ToolType.ChangeName], r.chargeTimes });
            Assert.Equal(1000, r.questAwardTime[1]);
            Assert.Equal(new[] { 1 }, r.waitShowAward);
            Assert.Equal(new[] { 1 }, r.showAwardList);
            Assert.Equal(u.dtAmuletExpire, r.dtAmuletExpire);
            Assert.Equal(DateTimeKind.Utc, r.dtAmuletExpire.Kind);
        }
    }
}

/*
 * Drives FightComponent through hands at a table against the TestServer. Client actions go out as
 * packets, read back with Game.Sent, and server answers come in through Game.FromServer. Each test
 * then checks the packet ids and fields that were sent, the recorded view calls, and what is left
 * in GameData. The constructor resets the shared state, because the client and its components live
 * for the whole run. The tool test checks the refusal reason for each state and card index. The
 * win-rate test rebuilds the cards left in order to compare against TwoCard.CalcWinRate.
 */
using System.Collections.Generic;
using System.Linq;
using Fenvorix;
using FenvorixClient;
using Li.OnlineGame;
using Xunit;
using Refuse = FenvorixClient.FightComponent.ToolRefuseReason;

namespace Fenvorix.Tests.FenvorixClient
{
    public class FightComponentTests
    {
        readonly FightComponent f;
        readonly GameData d;

        public FightComponentTests()
        {
            Game.Init();
            f = Game.Fight;
            d = Game.Data;
            d.info = new UserInfo();
            d.curState = GameState.Over;
            // Drains packets sent by earlier tests, so the indexes into sent below count from this
            // test's first action.
            Game.Sent();
        }

        static PacketSimple State(GameState s)
        {
            return Game.Simple(PacketIdS2C.StateChanged, (int)s);
        }

        /// <summary>
        /// The enemy's three shown cards are always 44, 45 and 20; only the indexes they are shown
        /// at vary.
        /// </summary>
        static Packet EnemyShows(params int[] idx)
        {
            PacketEnemyShowCardList pk = Game.Create<PacketEnemyShowCardList>(PacketIdS2C.EnemyShowCards);
            pk.cards = new[] { 44, 45, 20 };
            pk.cardsIdx = idx;
            return pk;
        }

        // a new hand with spade A K Q and heart 7 8
        static void Deal()
        {
            // The state stays as set before, Over in these tests, because no StateChanged is sent
            // here.
            Game.FromServer(Game.Simple(PacketIdS2C.FightBegin, 0), Game.Cards(PacketIdS2C.CardList, 51, 50, 49, 31, 32));
        }

        [Fact]
        public void EachActionAtATableSendsItsPacketAndTheAnswersReachTheView()
        {
            PacketUserInfo enemy = Game.Create<PacketUserInfo>(PacketIdS2C.EnemyInfo);
            enemy.info = new UserInfo();
            enemy.info.nickName = "Bob";
            PacketFightResult result = Game.Create<PacketFightResult>(PacketIdS2C.FightResult);
            result.winWager = -64;
            result.reason = (int)GameEndReason.SelfGiveUp;
            Game.View.calls.Clear();

            // FindTable and Ready are sent under PacketType ids, and the actions during the fight
            // under PacketIdC2S ids, as the expected list below shows.
            f.FindTable();
            f.Ready();
            Game.FromServer(enemy, Game.Simple(PacketIdS2C.EnemyReady, 0));
            Deal();
            Game.FromServer(State(GameState.Deal1));
            f.ChipIn(2);
            // One EnemyChipIn of 4 produces both OnEnemyChipInMore and OnEnemyChipIn. Following
            // then brings my chipIn1 to 4 as well.
            Game.FromServer(Game.Simple(PacketIdS2C.EnemyChipIn, 4), State(GameState.Follow1));
            f.Follow();
            Game.FromServer(State(GameState.ChangeCard));
            // ChangeCards takes hand indexes but sends the cards at them, 31 and 32. The server's
            // new CardList then gives the full hand.
            f.ChangeCards(new List<int> { 3, 4 });
            Game.FromServer(Game.Cards(PacketIdS2C.CardList, 51, 50, 49, 48, 47), State(GameState.ShowCard));
            // Indexes 0, 1 and 2 are likewise sent as the cards 51, 50 and 49.
            f.ShowCards(new List<int> { 0, 1, 2 });
            Game.FromServer(EnemyShows(0, 1, 2), State(GameState.Deal2), Game.Simple(PacketIdS2C.EnemyMoneyInfo, 900), Game.Simple(PacketIdS2C.Emotion, 6));
            f.SendEmotion(5);
            // Giving up moves the client to ShowResult at once, before any server reply.
            f.GiveUp(GiveUpReason.TimeOut);
            Assert.Equal(GameState.ShowResult, d.curState);
            // The result of -64 takes money from 0 to -64 and counts one loss.
            Game.FromServer(Game.Cards(PacketIdS2C.EnemyCards, 44, 45, 20, 22, 10), result, Game.Simple(PacketIdS2C.EnemyLeave, 0),
                Game.Simple(PacketIdS2C.NoEnoughMoneyForCurRoom, 0));
            f.ShowResultFinished();

            List<Packet> sent = Game.Sent();
            Assert.Equal(new ushort[] { (ushort)PacketType.FindTable, (ushort)PacketType.Ready, (ushort)PacketIdC2S.ChipIn, (ushort)PacketIdC2S.Follow,
                (ushort)PacketIdC2S.ChangeCards, (ushort)PacketIdC2S.ShowCards, (ushort)PacketIdC2S.Emotion, (ushort)PacketIdC2S.GiveUp,
                (ushort)PacketIdC2S.ShowResultFinished }, sent.Select(pk => pk.id));
            // The indexes follow the order of the actions: 2 is ChipIn, 4 ChangeCards, 5
            // ShowCards, 6 Emotion and 7 GiveUp.
            Assert.Equal(2, ((PacketSimple)sent[2]).num);
            Assert.Equal(new[] { 31, 32 }, ((PacketCardList)sent[4]).cards);
            Assert.Equal(new[] { 51, 50, 49 }, ((PacketCardList)sent[5]).cards);
            Assert.Equal(5, ((PacketSimple)sent[6]).num);
            Assert.Equal((int)GiveUpReason.TimeOut, ((PacketSimple)sent[7]).num);

            Assert.Equal(new[] {
                "OnEnemyInfo Bob", "OnEnemyReady", "OnFightBegin", "OnCardList 51,50,49,31,32", "OnGameStateChanged Over Deal1",
                "OnEnemyChipInMore 4", "OnEnemyChipIn 4", "OnGameStateChanged Deal1 Follow1", "OnGameStateChanged Follow1 ChangeCard",
                "OnCardList 51,50,49,48,47", "OnGameStateChanged ChangeCard ShowCard", "OnEnemyShowCards 44,45,20", "OnGameStateChanged ShowCard Deal2",
                "OnEnemyMoneyInfo", "OnEnemyEmotion 6", "OnEnemyCards 44,45,20,22,10", "OnFightResult 0 SelfGiveUp 0 0", "OnEnemyLeave",
                "OnNoEnoughMoneyForRoom" }, Game.View.calls);
            Assert.Equal(new[] { 4, 4, 900 }, new[] { d.enemyState.chipIn1, d.myState.chipIn1, d.enemyInfo.money });
            Assert.True(d.enemyLeaveTable);
            Assert.Equal(new[] { -64, 1 }, new[] { d.info.money, d.info.lose });
        }

        [Fact]
        public void ToolsAreRefusedOutsideTheirStateAndCardAndTheirAnswersReachTheView()
        {
            // Each of the three tools used below is used once and its count ends at 0, so
            // AddTools(1) is expected to give one of each.
            d.info.AddTools(1);
            Deal();
            // After Deal the state is still Over, so hiding and changing are refused by state, not
            // by card.
            Assert.Equal(Refuse.WrongState, f.CanUseTool(ToolType.HideCard, 0));
            Assert.Equal(Refuse.WrongState, f.CanUseTool(ToolType.ChangeCard, 3));
            Game.FromServer(State(GameState.ShowCard));
            f.ShowCards(new List<int> { 0, 1, 2 });
            // Indexes 0 to 4 are my hand and 5 to 9 the enemy's, with enemy index i at i+5. So 5
            // is the enemy's index 0, and a keek of 8 is later sent as 3.
            Assert.Equal(Refuse.CanUse, f.CanUseTool(ToolType.HideCard, 0));
            Assert.Equal(Refuse.WrongCard, f.CanUseTool(ToolType.HideCard, 5));
            Assert.Equal(Refuse.WrongState, f.CanUseTool(ToolType.KeekCard, 8));
            // ChangeCard accepts only my own hidden cards: shown card 0 and enemy card 5 are
            // refused, and card 3 is accepted.
            Assert.Equal(Refuse.WrongCard, f.CanUseTool(ToolType.ChangeCard, 0));   // shown
            Assert.Equal(Refuse.WrongCard, f.CanUseTool(ToolType.ChangeCard, 5));
            Assert.Equal(Refuse.CanUse, f.CanUseTool(ToolType.ChangeCard, 3));
            f.UseToolOnCard(ToolType.HideCard, 0);
            Game.View.calls.Clear();
            Game.FromServer(Game.Two(PacketIdS2C.ToolHideCard, 51, 0), EnemyShows(0, 1, 2), State(GameState.Deal2));
            // The hand's one hide has been spent, so TimesOut is reported.
            Assert.Equal(Refuse.TimesOut, f.CanUseTool(ToolType.HideCard, 0));
            Assert.Equal(Refuse.WrongCard, f.CanUseTool(ToolType.KeekCard, 4));     // my own card
            Assert.Equal(Refuse.WrongCard, f.CanUseTool(ToolType.KeekCard, 6));     // shown by the enemy
            Assert.Equal(Refuse.CanUse, f.CanUseTool(ToolType.KeekCard, 8));
            f.UseToolOnCard(ToolType.KeekCard, 8);
            f.UseToolOnCard(ToolType.ChangeCard, 3);
            // Keek (3, 22) shows the enemy's index 3 as 22, and keek (4, 32) records my index 4 as
            // keeked. Change (31, 48) replaces my 31 at index 3 with 48. Change (44, 10) and hide
            // (45, 0) are reported as enemy actions.
            Game.FromServer(Game.Two(PacketIdS2C.ToolKeekCard, 3, 22), Game.Two(PacketIdS2C.ToolKeekCard, 4, 32),
                Game.Two(PacketIdS2C.ToolChangeCard, 31, 48), Game.Two(PacketIdS2C.ToolChangeCard, 44, 10), Game.Two(PacketIdS2C.ToolHideCard, 45, 0),
                State(GameState.ShowResult));
            // The keek has been spent, so TimesOut is given even in ShowResult.
            Assert.Equal(Refuse.TimesOut, f.CanUseTool(ToolType.KeekCard, 9));

            // The ShowCards from earlier comes first, then the three tool uses in the order they
            // were made.
            List<Packet> sent = Game.Sent();
            Assert.Equal(new[] { (ushort)PacketIdC2S.ShowCards, (ushort)PacketIdC2S.UseTool, (ushort)PacketIdC2S.UseTool, (ushort)PacketIdC2S.UseTool },
                sent.Select(pk => pk.id));
            // the tool, then the enemy's card index for a keek, else my card
            Assert.Equal(new[] { "1 51", "0 3", "2 31" }, sent.Skip(1).Select(pk => ((Packet2Int)pk).num1 + " " + ((Packet2Int)pk).num2));
            Assert.Equal(new[] {
                "OnSelfToolHideCard 0 51", "OnEnemyShowCards 44,45,20", "OnGameStateChanged ShowCard Deal2",
                "OnEnemyCardKeeked 3 22", "OnSelfCardKeeked 4 32", "OnSelfToolChangeCard 3 48", "OnEnemyToolChangeCard", "OnEnemyToolHideCard",
                "OnGameStateChanged Deal2 ShowResult" }, Game.View.calls);
            Assert.Equal(new[] { 22, 32, 51, 48 }, new[] { d.enemyState.cards[3], d.myState.keekedCard, d.myState.hideCard, d.myState.cards[3] });
            Assert.Equal(new[] { 0, 0, 0 }, d.info.toolsRemain.Take(3));
        }

        [Fact]
        public void WinRateCountsTheEnemysPossibleHandsFromTheCardsLeft()
        {
            Deal();
            // The rate is 0 before the enemy shows anything.
            Assert.Equal(0.0f, f.CalcWinRate());   // nothing shown yet
            Game.FromServer(EnemyShows(0, 1, 2));
            // The cards left are those with CardValue of 7 or more, minus my five and the enemy's
            // three shown cards.
            int[] mine = { 51, 50, 49, 31, 32 };
            var left = new List<int>();
            for (int c = 0; c < 52; ++c)
                if (Card.CardValue(c) >= 7 && !mine.Contains(c) && c != 44 && c != 45 && c != 20)
                    left.Add(c);
            float rate = f.CalcWinRate();
            Assert.InRange(rate, 0.01f, 0.99f);
            // The comparison is exact, so the component must pass the same shown cards, remaining
            // cards and hand value.
            Assert.Equal(TwoCard.CalcWinRate(new[] { 44, 45, 20 }, left, Card.CalcCardsValue(mine)), rate);
        }
    }
}

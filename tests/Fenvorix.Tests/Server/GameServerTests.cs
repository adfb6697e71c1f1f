using System;
using System.Collections.Generic;
using Fenvorix.Tests.FenvorixClient;
using Fenvorix.Tests.OnlineGame;
using FenvorixClient;
using FenvorixServer;
using Xunit;

namespace Fenvorix.Tests.Server
{
    public class GameServerTests
    {
        // the client as FenvorixMain.Init joins it (Game's), turned from the test server to the stand-in and back
        [Fact]
        public void AClientSessionRunsAgainstTheStandIn()
        {
            Game.Init();
            GameData data = Game.Data;
            GameServer server = new GameServer(0);
            server.Start();
            try
            {
                Connect(server.port);
                PumpUntil(() => Game.Monitor.calls.Contains("VersionResult 0 1.0.6"));

                Game.Monitor.calls.Clear();
                Game.View.calls.Clear();
                Game.Client.loginComponent.Register("device-1", Li.Cryption.getMd5Hash("device-1password"), 0);
                PumpUntil(() => Game.Monitor.calls.Contains("RoomList"));
                Assert.Equal(new[] { "RegisterOk", "RoomList" }, Game.Monitor.calls);
                Assert.Equal(new[] { "OnUserInfo noname" }, Game.View.calls);
                Assert.Equal(Const.userInitMoney, data.info.money);
                Assert.Equal(4, data.roomList.Count);

                data.curState = GameState.Begin;
                Game.View.calls.Clear();
                int roomId = data.CommendRoomId();
                Assert.True(data.ChangeRoom(roomId));
                PumpUntil(() => data.curState == GameState.Deal1);
                Assert.Equal(new[] { "OnEnemyInfo stand-in", "OnFightBegin", "OnCardList " + string.Join(",", data.myState.cards), "OnGameStateChanged Begin Deal1" }, Game.View.calls);

                Game.Fight.ChipIn(2);
                PumpUntil(() => data.curState == GameState.ChangeCard);
                Assert.Equal(2, data.enemyState.chipIn1);
                int[] dealt = (int[])data.myState.cards.Clone();
                Game.Fight.ChangeCards(new List<int> { 3, 4 });
                PumpUntil(() => data.curState == GameState.ShowCard);
                Assert.Equal(dealt[0..3], data.myState.cards[0..3]);
                Assert.Empty(Array.FindAll(data.myState.cards[3..5], c => Array.IndexOf(dealt, c) >= 0));
                Game.Fight.ShowCards(new List<int> { 0, 1, 2 });
                PumpUntil(() => data.curState == GameState.Deal2);
                Assert.Equal(3, data.enemyState.showCards.Length);

                Game.View.calls.Clear();
                Game.Fight.ChipIn(4);
                PumpUntil(() => data.curState == GameState.ShowResult);
                // the better hand takes both wagers, the other loses its own
                int baseWager = data.GetRoomInfo(roomId).baseWager;
                Assert.Equal(2 * 4 * baseWager * 2, data.TotalWager());
                bool win = data.myState.GetCardsValue() > data.enemyState.GetCardsValue();
                int wager = win ? data.TotalWager() : -data.myState.TotalWager(baseWager);
                Assert.Equal(Const.userInitMoney + wager, data.info.money);
                Assert.StartsWith("OnFightResult " + Math.Max(wager, 0) + " Normal", Game.View.calls[Game.View.calls.Count - 2]);

                Game.Monitor.calls.Clear();
                Game.Client.loginComponent.Register("device-1", "another password", 0);
                PumpUntil(() => Game.Monitor.calls.Count > 0);
                Assert.StartsWith("RegisterFail ", Game.Monitor.calls[0]);
            }
            finally
            {
                Connect(Game.Server.port);
                Game.Server.Accept();
                server.Stop();
                PumpUntil(() => Game.Monitor.calls.Contains("Connect"));
            }
        }

        static void Connect(int port)
        {
            Game.Client.StopSocket();
            Game.Monitor.calls.Clear();
            Game.Client.SetServerInfo("127.0.0.1", port);
            Assert.True(Game.Client.StartConnect());
        }

        static void PumpUntil(Func<bool> cond)
        {
            ClientRig.Pump(Game.Client, null, cond);
        }
    }
}

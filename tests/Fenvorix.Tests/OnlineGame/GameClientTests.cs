/*
 * Exercises GameClient end to end over loopback sockets. Each test builds a ClientRig, connects it
 * to a TestServer, drives the client and the server's NetConnection on the test thread, and then
 * reads what reached the RecordingMonitor or the server's per-type packet queues. The connection
 * tests cover host and port parsing, IPv6, a port with no listener and a closed socket. The
 * protocol tests tie the version sign and login encryption to the seed the server sends, and cover
 * the ping timer, echo matching and DataComponent's room and table packets. Every wait goes
 * through PumpUntil or Expect, which fail after five seconds.
 */
using System.Net;
using System.Net.Sockets;
using Li.OnlineGame;
using Li.OnlineGame.Client;
using Xunit;

namespace Fenvorix.Tests.OnlineGame
{
    public class GameClientTests
    {
        [Fact]
        public void ConnectByServerInfoReachesOnConnect()
        {
            using (ClientRig rig = new ClientRig())
            {
                rig.Connect();
                Assert.True(rig.client.NetAvailable);
            }
        }

        [Fact]
        public void AnIPv6AddressConnects()
        {
            // Port 0 lets the OS choose a free port on the IPv6 loopback.
            TcpListener l = new TcpListener(IPAddress.IPv6Loopback, 0);
            l.Start();
            GameClient client = new GameClient();
            try
            {
                client.SetServerInfo("::1", ((IPEndPoint)l.LocalEndpoint).Port);
                Assert.True(client.StartConnect());
                // The server side only accepts the socket and no NetConnection reads from it, so
                // Pump gets null for the server end.
                using (Socket accepted = l.AcceptSocket())
                    ClientRig.Pump(client, null, () => client.NetAvailable);
            }
            finally
            {
                client.StopSocket();
                l.Stop();
            }
        }

        [Fact]
        public void ConnectStringHostPortConnectsAndABadOneIsRefused()
        {
            using (ClientRig rig = new ClientRig())
            {
                // A string with no colon-separated port, or with a port that is not a number, is
                // refused.
                Assert.False(rig.client.SetServerConnectString("127.0.0.1"));
                Assert.False(rig.client.SetServerConnectString("127.0.0.1:port"));
                Assert.True(rig.client.SetServerConnectString("127.0.0.1:" + rig.server.port));
                rig.client.StartConnect();
                rig.server.Accept();
                rig.PumpUntil(() => rig.monitor.calls.Contains("Connect"));
            }
        }

        [Fact]
        public void PortWithNoListenerGivesOnConnectFail()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            // Starting and then stopping a listener gives a port that nothing listens on, so the
            // connect attempt is rejected.
            int freePort = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            using (ClientRig rig = new ClientRig())
            {
                rig.client.SetServerInfo("127.0.0.1", freePort);
                rig.client.StartConnect();
                rig.PumpUntil(() => rig.monitor.calls.Contains("ConnectFail"));
                Assert.False(rig.client.NetAvailable);
            }
        }

        [Fact]
        public void RandomSeedIsAnsweredWithVersionAndSignAndServerVerdictReachesMonitor()
        {
            using (ClientRig rig = new ClientRig())
            {
                rig.Connect();
                // The seed is 123456789, and the sign is checked against 6789, its last four
                // decimal digits.
                rig.server.Send(PacketType.RandomSeed, pk => ((PacketResult)pk).resCode = 123456789);
                PacketResult answer = rig.Expect<PacketResult>(PacketType.VersionResult);
                Assert.Equal(Comm.version, answer.resMsg);
                Assert.True(Li.Cryption.CheckVersionSign(answer.resCode, 6789));

                rig.server.Send(PacketType.VersionResult, pk => { ((PacketResult)pk).resCode = -1; ((PacketResult)pk).resMsg = "update"; });
                // A negative code and its message reach the monitor unchanged.
                rig.PumpUntil(() => rig.monitor.calls.Contains("VersionResult -1 update"));
            }
        }

        // after a RandomSeed, so the keys depend on the seed
        static ClientRig ConnectWithSeed(int seed)
        {
            ClientRig rig = new ClientRig();
            rig.Connect();
            rig.server.Send(PacketType.RandomSeed, pk => ((PacketResult)pk).resCode = seed);
            // Waiting for the VersionResult answer ensures the client has handled the seed before
            // the caller logs in.
            rig.Expect<PacketResult>(PacketType.VersionResult);
            return rig;
        }

        [Fact]
        public void LoginSendsEncryptedNameAndPasswordAndResultReachesMonitor()
        {
            using (ClientRig rig = ConnectWithSeed(54321))
            {
                // 0 means the Login packet was sent; with no connection the call returns 1, as a
                // later test shows.
                Assert.Equal(0, rig.client.loginComponent.Login("alice", "secret", 2));
                PacketLogin pk = rig.Expect<PacketLogin>(PacketType.Login);
                Assert.NotEqual("alice", pk.loginName);
                // The name is decrypted with the iv "iv" plus the seed's last four digits (54321
                // gives 4321) and the key "key" plus the packet's encryptIv.
                Assert.Equal("alice", Li.Cryption.Decrypt(pk.loginName, "iv4321", "key" + pk.encryptIv));
                // The password adds 12345 to that iv number (4321 + 12345 = 16666) and 54321 to
                // encryptIv for the key. The register test, with seed 7, shows that this 54321 is
                // a fixed offset, not the seed.
                Assert.Equal("secret", Li.Cryption.Decrypt(pk.password, "iv" + (4321 + 12345), "key" + (pk.encryptIv + 54321)));
                Assert.Equal(2, pk.languageId);

                rig.server.Send(PacketType.LoginRes, p => { ((PacketResult)p).resCode = 3; ((PacketResult)p).resMsg = "banned"; });
                // Both results are sent in order over one TCP stream, so once LoginOk is seen the
                // earlier failure has already been recorded.
                rig.server.Send(PacketType.LoginRes, p => ((PacketResult)p).resCode = 0);
                rig.PumpUntil(() => rig.monitor.calls.Contains("LoginOk"));
                Assert.Contains("LoginFail 3 banned", rig.monitor.calls);
            }
        }

        [Fact]
        public void RegisterSendsEncryptedNameAndPasswordAndResultReachesMonitor()
        {
            using (ClientRig rig = ConnectWithSeed(7))
            {
                Assert.Equal(0, rig.client.loginComponent.Register("bob", "pw", 1));
                PacketLogin pk = rig.Expect<PacketLogin>(PacketType.Register);
                // Seed 7 has fewer than four digits, so the iv is just iv7.
                Assert.Equal("bob", Li.Cryption.Decrypt(pk.loginName, "iv7", "key" + pk.encryptIv));
                Assert.Equal("pw", Li.Cryption.Decrypt(pk.password, "iv" + (7 + 12345), "key" + (pk.encryptIv + 54321)));

                rig.server.Send(PacketType.RegisterRes, p => { ((PacketResult)p).resCode = 2; ((PacketResult)p).resMsg = "taken"; });
                rig.server.Send(PacketType.RegisterRes, p => ((PacketResult)p).resCode = 0);
                rig.PumpUntil(() => rig.monitor.calls.Contains("RegisterOk"));
                Assert.Contains("RegisterFail 2 taken", rig.monitor.calls);
            }
        }

        [Fact]
        public void WhileOfflineLoginAndRegisterReturnOne()
        {
            GameClient client = new GameClient();
            // Without StartConnect both calls return 1, instead of the 0 they return when the
            // packet goes out.
            Assert.Equal(1, client.loginComponent.Login("alice", "secret", 0));
            Assert.Equal(1, client.loginComponent.Register("alice", "secret", 0));
        }

        [Fact]
        public void UpdateAccountSendsNewNameAndPassword()
        {
            using (ClientRig rig = new ClientRig())
            {
                rig.Connect();
                // No seed is exchanged first, and the packet fields equal the strings as given.
                rig.client.loginComponent.UpdateAccount("newName", "newPw");
                PacketLogin pk = rig.Expect<PacketLogin>(PacketType.UpdateAccount);
                Assert.Equal("newName", pk.loginName);
                Assert.Equal("newPw", pk.password);
            }
        }

        [Fact]
        public void PingComingBackSetsCurPing()
        {
            using (ClientRig rig = new ClientRig())
            {
                rig.Connect();
                // -1 marks that no ping reply has been measured yet; the server then bounces the
                // Ping packet straight back.
                LoginComponent.curPing = -1;
                rig.client.loginComponent.PingServer();
                rig.server.conn.SendPacket(rig.Expect<PacketInt64>(PacketType.Ping));
                rig.PumpUntil(() => LoginComponent.curPing >= 0);
            }
        }

        [Fact]
        public void PingTimerRepeatsEveryFiveSeconds()
        {
            using (ClientRig rig = new ClientRig())
            {
                rig.Connect();
                // Two rounds show that the timer starts over after each Ping.
                for (int i = 0; i < 2; ++i)
                {
                    // an Echo sent after 4999 ms arrives with no Ping before it
                    rig.client.Update(4999);
                    rig.client.loginComponent.EchoServer();
                    rig.Expect<PacketSimple>(PacketType.Echo);
                    Assert.Empty(rig.server.received[PacketType.Ping]);
                    // Update(1) brings the total to 5000 ms, and only then is a Ping sent.
                    rig.client.Update(1);
                    rig.Expect<PacketInt64>(PacketType.Ping);
                }
            }
        }

        [Fact]
        public void OnlyTheCurrentEchoReachesOnServerEcho()
        {
            using (ClientRig rig = new ClientRig())
            {
                rig.Connect();
                rig.client.loginComponent.EchoServer();
                PacketSimple first = rig.Expect<PacketSimple>(PacketType.Echo);
                rig.client.loginComponent.EchoServer();
                PacketSimple second = rig.Expect<PacketSimple>(PacketType.Echo);
                // The server returns both echoes, but the second EchoServer call has replaced the
                // first, and only one ServerEcho is recorded.
                rig.server.conn.SendPacket(first);
                rig.server.conn.SendPacket(second);
                rig.PumpUntil(() => rig.monitor.calls.Contains("ServerEcho"));
                Assert.Single(rig.monitor.calls.FindAll(c => c == "ServerEcho"));
            }
        }

        [Fact]
        public void RoomListFillsRoomListAndReachesOnRoomList()
        {
            using (ClientRig rig = new ClientRig())
            {
                // Added before connecting so the RoomList packet is stored into this component.
                rig.client.AddComponent("DataComponent", new DataComponent());
                rig.Connect();
                rig.server.Send(PacketType.RoomList, pk =>
                {
                    // The list holds one default RoomInfo and room 2; GetRoomInfo(2) below finds
                    // the second by its roomId.
                    RoomInfo ri = new RoomInfo();
                    ri.roomId = 2; ri.minMoneyLimit = 500; ri.baseWager = 50;
                    ((PacketRoomList)pk).roomList.Add(new RoomInfo());
                    ((PacketRoomList)pk).roomList.Add(ri);
                });
                rig.PumpUntil(() => rig.monitor.calls.Contains("RoomList"));
                Assert.Equal(2, rig.client.dataComponent.roomList.Count);
                Assert.Equal(500, rig.client.dataComponent.GetRoomInfo(2).minMoneyLimit);
                Assert.Equal(50, rig.client.dataComponent.GetRoomInfo(2).baseWager);
            }
        }

        /// <summary>
        /// Overrides the room check so that ChangeRoom may enter room 2 only.
        /// </summary>
        class OnlyRoomTwo : DataComponent
        {
            public override bool CanEnterRoom(int roomId) { return roomId == 2; }
        }

        [Fact]
        public void ChangeRoomSendsTheRoomUnlessCanEnterRoomRefuses()
        {
            using (ClientRig rig = new ClientRig())
            {
                rig.client.AddComponent("DataComponent", new OnlyRoomTwo());
                rig.Connect();
                Assert.False(rig.client.dataComponent.ChangeRoom(3));
                Assert.True(rig.client.dataComponent.ChangeRoom(2));
                Assert.Equal(2, rig.client.dataComponent.curRoomId);
                // Had the refused room 3 been sent, Expect would dequeue it first and the check
                // for 2 would fail.
                Assert.Equal(2, rig.Expect<PacketSimple>(PacketType.ChangeRoom).num);
            }
        }

        [Fact]
        public void LeaveTableSendsReasonAndAnswerReachesOnLeaveTable()
        {
            using (ClientRig rig = new ClientRig())
            {
                rig.client.AddComponent("DataComponent", new DataComponent());
                rig.Connect();
                rig.client.dataComponent.LeaveTable(2);
                PacketSimple pk = rig.Expect<PacketSimple>(PacketType.LeaveTable);
                Assert.Equal(2, pk.num);
                // The server answers by sending the same packet back.
                rig.server.conn.SendPacket(pk);
                rig.PumpUntil(() => rig.monitor.calls.Contains("LeaveTable"));
            }
        }

        [Fact]
        public void ClosedConnectionReachesOnDisconnect()
        {
            using (ClientRig rig = new ClientRig())
            {
                rig.Connect();
                // Closing the server's accepted socket ends the connection from the far side.
                rig.server.socket.Close();
                rig.PumpUntil(() => rig.monitor.calls.Contains("Disconnect"));
                Assert.False(rig.client.NetAvailable);
            }
        }
    }
}

/*
 * Supplies the server half and the client harness for the socket tests. TestServer owns a loopback
 * listener and one NetConnection whose handlers sort each packet it receives into a queue per
 * PacketType. ClientRig pairs a TestServer with a GameClient and a RecordingMonitor, which turns
 * each monitor callback into a string the tests match exactly. All progress happens on the test
 * thread: Pump alternates client updates and server processing until a condition holds or five
 * seconds pass.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Li.OnlineGame;
using Li.OnlineGame.Client;
using Xunit;

namespace Fenvorix.Tests.OnlineGame
{
    // The server end of a test: a listener on 127.0.0.1 with an OS-chosen port and one
    // NetConnection for the accepted socket, keeping every base packet it receives.
    public class TestServer : SocketOwner, IDisposable
    {
        public TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        public NetConnection conn;
        public Socket socket;
        public int unregistered;
        public Dictionary<PacketType, Queue<Packet>> received = new Dictionary<PacketType, Queue<Packet>>();

        public TestServer()
        {
            // Packet types are registered before the connection is built, so incoming frames can
            // become packets.
            ProtocolBase.RegisterPackets();
            listener.Start();
            conn = new NetConnection(this);
            // A queue exists for every PacketType, so tests can index received by any type without
            // a missing key; each handler captures its own queue.
            foreach (PacketType t in Enum.GetValues(typeof(PacketType)))
            {
                Queue<Packet> q = new Queue<Packet>();
                received[t] = q;
                conn.AddPacketHandler((ushort)t, pk => q.Enqueue(pk));
            }
        }
        /// <summary>
        /// Reads the OS-assigned port, which exists because the constructor has already started the
        /// listener.
        /// </summary>
        public int port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }
        public void Accept()
        {
            // Blocks until a client connects, so the client must start connecting first.
            socket = listener.AcceptSocket();
            conn.AttachSocket(socket);
        }
        public void Send(PacketType t, Action<Packet> fill)
        {
            // CreateById returns the packet class for the id, which fill casts in order to set its
            // fields.
            Packet pk = Packet.CreateById((ushort)t);
            fill(pk);
            conn.SendPacket(pk);
        }
        public void OnSocketReady() { }
        public void OnSocketClose() { }
        public void OnUnregisterPacket() { unregistered++; }
        public void Dispose()
        {
            // The socket exists only if Accept ran.
            if (socket != null) socket.Close();
            listener.Stop();
        }
    }

    public class RecordingMonitor : IClientStateMonitor
    {
        public List<string> calls = new List<string>();
        public void OnConnect() { calls.Add("Connect"); }
        public void OnConnectFail() { calls.Add("ConnectFail"); }
        public void OnDisconnect() { calls.Add("Disconnect"); }
        public void OnLoginOk() { calls.Add("LoginOk"); }
        public void OnLoginFail(int code, string msg) { calls.Add("LoginFail " + code + " " + msg); }
        public void OnRegisterOk() { calls.Add("RegisterOk"); }
        public void OnRegisterFail(int code, string msg) { calls.Add("RegisterFail " + code + " " + msg); }
        public void OnVersionResult(int code, string msg) { calls.Add("VersionResult " + code + " " + msg); }
        public void OnLeaveTable() { calls.Add("LeaveTable"); }
        public void OnRoomList() { calls.Add("RoomList"); }
        public void OnServerEcho() { calls.Add("ServerEcho"); }
    }

    // A GameClient with a recording monitor, connected to a TestServer.
    public class ClientRig : IDisposable
    {
        public TestServer server = new TestServer();
        public GameClient client = new GameClient();
        public RecordingMonitor monitor = new RecordingMonitor();

        public ClientRig()
        {
            client.monitor = monitor;
        }
        public void Connect()
        {
            client.SetServerInfo("127.0.0.1", server.port);
            // The assertion fails at once when no connect starts, rather than leaving Accept
            // blocked with no client.
            Assert.True(client.StartConnect());
            server.Accept();
            PumpUntil(() => monitor.calls.Contains("Connect"));
        }
        public void PumpUntil(Func<bool> cond)
        {
            Pump(client, server.conn, cond);
        }
        // runs the client (and the server's end, when there is one) on this thread until cond holds
        public static void Pump(GameClient client, NetConnection serverEnd, Func<bool> cond)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!cond())
            {
                // The timeout is checked before each pass, so a condition that never holds fails
                // the test after five seconds.
                Assert.True(sw.ElapsedMilliseconds < 5000, "timed out");
                // Update(0) passes no elapsed time to the client.
                client.Update(0);
                if (serverEnd != null) serverEnd.ProcessReceivedPacket();
                System.Threading.Thread.Sleep(2);
            }
        }
        public T Expect<T>(PacketType t) where T : Packet
        {
            Queue<Packet> q = server.received[t];
            // Waits for the first packet of that type, then removes the oldest and casts it; a
            // packet of another class throws InvalidCastException.
            PumpUntil(() => q.Count > 0);
            return (T)q.Dequeue();
        }
        public void Dispose()
        {
            client.StopSocket();
            server.Dispose();
        }
    }
}

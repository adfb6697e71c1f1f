// A stand-in for the Fenvorix game server: accepts clients on 127.0.0.1 and runs their sessions on one thread, users kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Li.OnlineGame;
using Fenvorix;

namespace FenvorixServer
{
    public class GameServer
    {
        public int port { get; private set; }
        // by login name
        public Dictionary<string, UserInfo> users = new Dictionary<string, UserInfo>();
        public Dictionary<string, string> passwords = new Dictionary<string, string>();
        public List<RoomInfo> rooms = new List<RoomInfo>();
        private TcpListener listener;
        private Thread thread;
        private volatile bool running;
        private List<Session> sessions = new List<Session>();

        public GameServer(int port)
        {
            this.port = port;
            ProtocolBase.RegisterPackets();
            Protocol.InitProtocol();
            StaticData.InitData();
            // the game's own quest table, copied beside the server
            StaticData.InitQuestInfo(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "quest.txt")));
            // a full bet (x8 twice) loses 64 base wagers, which is what a room asks for;
            // rooms 2-4 begin where GameData.CommendRoomId recommends them, room 1 is within the alms
            int[] baseWagers = { 1, 10, 125, 5625 };
            for (int i = 0; i < baseWagers.Length; i++)
            {
                RoomInfo ri = new RoomInfo();
                ri.roomId = i + 1;
                ri.baseWager = baseWagers[i];
                ri.minMoneyLimit = baseWagers[i] * 64;
                rooms.Add(ri);
            }
        } // end of constructor

        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            running = true;
            thread = new Thread(Run);
            thread.Start();
        } // end of Start

        public void Stop()
        {
            running = false;
            thread.Join();
            listener.Stop();
            foreach (Session s in sessions)
                s.Close();
            sessions.Clear();
        } // end of Stop

        private void Run()
        {
            while (running)
            {
                while (listener.Pending())
                    sessions.Add(new Session(this, listener.AcceptSocket()));
                foreach (Session s in sessions.ToArray())
                {
                    try
                    {
                        s.netConn.ProcessReceivedPacket();
                        s.CheckCastleProduct();
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("dropping a session: {0}", e.Message);
                        s.Close();
                    }
                    if (s.closed) sessions.Remove(s);
                }
                Thread.Sleep(20);
            }
        } // end of Run

        // listType 0 ranks by money, 1 by wins
        public TopListInfo TopList(int listType)
        {
            TopListInfo tl = new TopListInfo();
            tl.listType = listType;
            tl.datetime = DateTime.UtcNow.Ticks;
            tl.toplist = new List<UserShortInfo>();
            foreach (UserInfo u in users.Values)
            {
                UserShortInfo usi = new UserShortInfo();
                usi.money = u.money;
                usi.win = u.win;
                usi.lose = u.lose;
                usi.serial = u.serial;
                usi.nickName = u.nickName;
                usi.icon = u.icon;
                usi.level = u.level;
                usi.rank = u.rank;
                tl.toplist.Add(usi);
            }
            tl.toplist.Sort((a, b) => listType == 0 ? b.money - a.money : b.win - a.win);
            return tl;
        } // end of TopList
    } // end of class GameServer
} // end of namespace FenvorixServer

/*
 * Builds the one client that every client test shares. It is connected over loopback to a
 * TestServer, and helpers send packets as the server and read back what the client sent. The
 * static constructor runs FenvorixMain.Init with the recording view and monitor, loads QuestTable,
 * and makes the server connection store every packet id from 1 up to PacketIdGM.TableList in
 * toServer. It then pumps until the monitor has recorded "Connect". FromServer and Sent each
 * finish with a marker round trip, an echo or a ping, and pump until that marker is seen, so all
 * earlier packets have been handled by the time they return.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Fenvorix;
using Fenvorix.Tests.OnlineGame;
using FenvorixClient;
using Li.OnlineGame;
using Xunit;

namespace Fenvorix.Tests.FenvorixClient
{
    // The client as FenvorixMain.Init joins it, connected to a TestServer on 127.0.0.1.
    // GameClientSingleton is static and Init attaches new components to it on every call,
    // so Init runs once for the whole test run, here; each test sets the state it needs.
    public static class Game
    {
        // id, type, dependId, targetType, targetValue, iconId, iconLevel, iconName, targetDesc, awardMoney
        public const string QuestTable =
            "1\t1\t0\t3\t2\t1\t1\t11\t21\t100\n" +      // medal: win 2 fights
            "2\t1\t1\t3\t5\t1\t2\t12\t22\t200\r\n" +    // medal after 1: win 5 fights
            "3\t2\t0\t11\t500\t2\t1\t13\t23\t300\n" +   // donate 500 money
            "4\t2\t0\t5\t3\t3\t1\t14\t24\t400\n" +      // donate 3 of item 0
            "5\t1\t0\tthree\t2\t1\t1\t0\t0\t0\n";       // bad line, skipped

        /// <summary>
        /// View and Monitor are the objects given to Init, so they receive the client's callbacks.
        /// </summary>
        public static readonly RecordingView View = new RecordingView();
        public static readonly RecordingMonitor Monitor = new RecordingMonitor();
        public static readonly TestServer Server = new TestServer();
        public static readonly GameClientSingleton Client;
        /// <summary>
        /// Filled by the server connection's handlers; Sent reads it and empties it.
        /// </summary>
        static readonly List<Packet> toServer = new List<Packet>();

        static Game()
        {
            FenvorixMain.Init(View, Monitor);
            // Loads the quest table that StaticDataTests and UserInfoTests check against.
            StaticData.InitQuestInfo(QuestTable);
            Client = GameClientSingleton.Instance();
            // Sent waits for a Ping to arrive here, so Ping's id has to fall within this range.
            for (int id = 1; id <= (int)PacketIdGM.TableList; ++id)
                Server.conn.AddPacketHandler((ushort)id, toServer.Add);
            Client.SetServerInfo("127.0.0.1", Server.port);
            Client.StartConnect();
            Server.Accept();
            PumpUntil(() => Monitor.calls.Contains("Connect"));
        }

        // touching Game runs the static constructor above
        public static void Init() { }
        /// <summary>
        /// Both properties look the component up by name on each access, so they return whatever
        /// Init attached.
        /// </summary>
        public static GameData Data { get { return (GameData)Client.FindComponent("GameData"); } }
        public static FightComponent Fight { get { return (FightComponent)Client.FindComponent("FightComponent"); } }

        static void PumpUntil(Func<bool> cond)
        {
            ClientRig.Pump(Client, Server.conn, cond);
        }

        // what the client sent since the last call; a ping marks the end
        public static List<Packet> Sent()
        {
            // The ping is sent last, so everything before it in toServer is the client's own
            // traffic. For example, three actions make four entries, and GetRange(0, 3) drops the
            // ping.
            Client.loginComponent.PingServer();
            PumpUntil(() => toServer.Count > 0 && toServer[toServer.Count - 1].id == (ushort)PacketType.Ping);
            List<Packet> sent = toServer.GetRange(0, toServer.Count - 1);
            toServer.Clear();
            return sent;
        }

        // sends the packets as the server, then an echo the client never asked for, and runs the client until it has seen it
        public static void FromServer(params Packet[] pks)
        {
            foreach (Packet pk in pks)
                Server.conn.SendPacket(pk);
            Monitor.calls.Clear();
            // The server ignores any reply to the echo; only the client's handling of it is
            // awaited.
            Server.Send(PacketType.Echo, pk => { });
            PumpUntil(() => Monitor.calls.Contains("ServerEcho"));
        }

        public static T Create<T>(PacketIdS2C id) where T : Packet
        {
            // If the id builds a different packet class, the cast throws InvalidCastException.
            return (T)Packet.CreateById((ushort)id);
        }
        public static PacketSimple Simple(PacketIdS2C id, int num)
        {
            PacketSimple pk = Create<PacketSimple>(id);
            pk.num = num;
            return pk;
        }
        public static Packet2Int Two(PacketIdS2C id, int num1, int num2)
        {
            Packet2Int pk = Create<Packet2Int>(id);
            pk.num1 = num1;
            pk.num2 = num2;
            return pk;
        }
        public static PacketCardList Cards(PacketIdS2C id, params int[] cards)
        {
            PacketCardList pk = Create<PacketCardList>(id);
            pk.cards = cards;
            return pk;
        }
    }

    // A FenvorixView that writes down each call: "OnGameStateChanged Begin Deal1".
    public class RecordingView : FenvorixView
    {
        public List<string> calls = new List<string>();
        /// <summary>
        /// CallerMemberName sets name to the calling On method. Null arguments are skipped, int
        /// arrays are joined with commas, and everything else uses its string form, with enums by
        /// name. So OnCardList(new[] { 51, 50 }) records "OnCardList 51,50".
        /// </summary>
        void Add(object a = null, object b = null, object c = null, object d = null, [CallerMemberName] string name = null)
        {
            foreach (object arg in new[] { a, b, c, d })
                if (arg != null)
                    name += " " + (arg is int[] ? string.Join(",", (int[])arg) : arg);
            calls.Add(name);
        }
        public void OnChatMsg(string name, string content) { Add(name, content); }
        public void OnUserInfo(UserInfo info) { Add(info.nickName); }
        public void OnEnemyInfo(UserInfo info) { Add(info.nickName); }
        public void OnEnemyReady() { Add(); }
        public void OnFightBegin() { Add(); }
        public void OnCardList(int[] cards) { Add(cards); }
        public void OnEnemyShowCards(int[] cards) { Add(cards); }
        public void OnEnemyChipIn(int num) { Add(num); }
        public void OnEnemyCards(int[] cards) { Add(cards); }
        public void OnFightResult(int num, GameEndReason reason, int itemType, int itemCount) { Add(num, reason, itemType, itemCount); }
        public void OnGameStateChanged(GameState oldState, GameState state) { Add(oldState, state); }
        public void OnEnemyChipInMore(int num) { Add(num); }
        public void OnNoEnoughMoneyForRoom() { Add(); }
        public void OnCastleProduct(int num) { Add(num); }
        public void OnLeaveTable() { Add(); }
        public void OnEnemyEmotion(int emotionIdx) { Add(emotionIdx); }
        public void OnGoldInfo() { Add(); }
        public void OnMoneyInfo() { Add(); }
        public void OnEnemyMoneyInfo() { Add(); }
        public void OnEnemyLeave() { Add(); }
        public void OnServerEcho() { Add(); }
        public void OnChargeRes(int resCode, string transactionId) { Add(resCode, transactionId); }
        public void OnTopListUpdated(int listType) { Add(listType); }
        public void OnAlmsReceived(int alms) { Add(alms); }
        public void OnPosInToplistUpdated(int listType, int pos) { Add(listType, pos); }
        /// <summary>
        /// Bulletin.id is an int, so the bulletin type is recorded as a number.
        /// </summary>
        public void OnBulletin(Bulletin bul) { Add(bul.id, bul.strparam); }
        public void OnQuestFinished(int questId) { Add(questId); }
        public void OnQuestAward(int questId) { Add(questId); }
        public void OnSelfCardKeeked(int cardIdx, int card) { Add(cardIdx, card); }
        public void OnEnemyCardKeeked(int cardIdx, int card) { Add(cardIdx, card); }
        public void OnSelfToolChangeCard(int cardIdx, int newCard) { Add(cardIdx, newCard); }
        public void OnEnemyToolChangeCard() { Add(); }
        public void OnSelfToolHideCard(int cardIdx, int card) { Add(cardIdx, card); }
        public void OnEnemyToolHideCard() { Add(); }
        public void OnGiftReceived(GiftId giftId) { Add(giftId); }
    }
}

/*
 * Handles connection status, the version handshake, login, registration, account updates and
 * latency checks for a GameClient. OnAttach subscribes to the client's connection events and
 * server packets and adds a 5000 timer whose callback sends a ping. The handshake is started by
 * the server: a RandomSeed packet sets versionSignBase and triggers a VersionResult reply carrying
 * the client version and a sign derived from it; the same base later feeds the encryption of login
 * and register credentials. Results go to owner.monitor when one is set.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Li.OnlineGame.Client
{
    public class LoginComponent : ClientComponent
    {
        private int versionSignBase = 0;
        /// <summary>
        /// Static, so one value is shared by every instance; holds the last measured round trip in
        /// milliseconds.
        /// </summary>
        static public long curPing = 0;
        /// <summary>
        /// Counter for echo requests; only a reply carrying the latest value is reported.
        /// </summary>
        private int echoValue = 0;
        public override void OnAttach()
        {
            owner.eventMgr.AddEventHandler((int)ClientEventId.Connected, OnConnect);
            owner.eventMgr.AddEventHandler((int)ClientEventId.ConnectFail, OnConnectFail);
            owner.eventMgr.AddEventHandler((int)ClientEventId.Disconnected, OnDisconnect);
            owner.eventMgr.AddEventHandler((int)ClientEventId.UnregisterPacket, OnUnregisterPacket);

            owner.netConn.AddPacketHandler((ushort)PacketType.Ping, OnPkgPing);
            owner.netConn.AddPacketHandler((ushort)PacketType.Echo, OnPkgEcho);
            owner.netConn.AddPacketHandler((ushort)PacketType.RegisterRes, OnPkgRegisterRes);
            owner.netConn.AddPacketHandler((ushort)PacketType.LoginRes, OnPkgLoginRes);
            owner.netConn.AddPacketHandler((ushort)PacketType.UpdateAccountRes, OnPkgUpdateAccountRes);
            owner.netConn.AddPacketHandler((ushort)PacketType.VersionResult, OnPkgVersionResult);
            owner.netConn.AddPacketHandler((ushort)PacketType.RandomSeed, OnPkgRandomSeed);

            owner.timerMgr.AddTimer(5000, OnTimer);
        }
        void OnTimer(int timerId)
        {
            PingServer();
        } // end of OnTimer
        void OnPkgRandomSeed(Packet pk)
        {
            PacketResult pkg = (PacketResult)pk;
            // Keeps the last four decimal digits of the seed, e.g. 123456 gives 3456; a negative
            // seed gives a negative remainder such as -3456.
            versionSignBase = pkg.resCode % 10000;
            PacketResult pkRes = (PacketResult)Packet.CreateById((ushort)PacketType.VersionResult);
            pkRes.resMsg = Comm.version;
            pkRes.resCode = Cryption.GenVersionSign(versionSignBase);
            owner.netConn.SendPacket(pkRes);
        } // end of OnPkgRandomSeed
        void OnConnect(int evt)
        {
            Console.WriteLine("Connect ok.");
            if (owner.monitor != null) owner.monitor.OnConnect();
        }
        void OnConnectFail(int evt)
        {
            Console.WriteLine("Connect failed.");
            if (owner.monitor != null) owner.monitor.OnConnectFail();
        }
        void OnDisconnect(int evt)
        {
            Console.WriteLine("Disconnected.");
            if (owner.monitor != null) owner.monitor.OnDisconnect();
        }
        void OnPkgVersionResult(Packet pk)
        {
            PacketResult pkg = (PacketResult)pk;
            Console.WriteLine("VersionResult {0},{1}", pkg.resCode, pkg.resMsg);
            if (owner.monitor != null)
                owner.monitor.OnVersionResult(pkg.resCode, pkg.resMsg);
        } // end of OnPkgVersionResult
        void OnUnregisterPacket(int evt)
        {
            Console.WriteLine("Unregistered packet.");
        }
        public int Login(string loginName, string password, int language)
        {
            // Returns 1 without sending when the connection is not alive, and 0 after the packet
            // has been handed to SendPacket.
            if (!owner.NetAvailable) return 1;
            PacketLogin pk = (PacketLogin)Packet.CreateById((ushort)PacketType.Login);
            pk.loginName = loginName;
            pk.password = password;
            pk.languageId = language;
            // Encryption reads versionSignBase, so it holds the server's seed only if a RandomSeed
            // packet has arrived first; otherwise it is still 0.
            EncryptLoginPacket(pk);
            owner.netConn.SendPacket(pk);
            return 0;
        } // end of Login

        void EncryptLoginPacket(PacketLogin pk)
        {
            // A fresh seven-digit value per packet, stored in encryptIv; both key strings are
            // built from it and both iv strings from versionSignBase, with the password using
            // fixed offsets on each.
            pk.encryptIv = SecureRandomRange(1000000, 9999999);
            pk.loginName = Cryption.Encrypt(pk.loginName, "iv" + versionSignBase, "key" + pk.encryptIv);
            pk.password = Cryption.Encrypt(pk.password, "iv" + (versionSignBase + 12345), "key" + (pk.encryptIv+54321));
        }
        static int SecureRandomRange(int min, int max)
        {
            byte[] buf = new byte[4];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                rng.GetBytes(buf);
            uint value = BitConverter.ToUInt32(buf, 0);
            // Maps the random uint into [min, max): with min 1000000 and max 9999999 the remainder
            // runs from 0 to 8999998, so results run from 1000000 to 9999998.
            return min + (int)(value % (uint)(max - min));
        }
        public int Register(string loginName, string password, int language)
        {
            if (!owner.NetAvailable) return 1;
            PacketLogin pk = (PacketLogin)Packet.CreateById((ushort)PacketType.Register);
            pk.loginName = loginName;
            pk.password = password;
            pk.languageId = language;
            EncryptLoginPacket(pk);
            owner.netConn.SendPacket(pk);
            return 0;
        } // end of Register
        void OnPkgRegisterRes(Packet pk)
        {
            PacketResult pkg = (PacketResult)pk;
            if (owner.monitor != null)
            {
                // Code 0 means success; any other code goes to OnRegisterFail together with the
                // server's message.
                if (pkg.resCode == 0) owner.monitor.OnRegisterOk();
                else owner.monitor.OnRegisterFail(pkg.resCode, pkg.resMsg);
            }
        } // end of OnPkgRegisterRes
        void OnPkgLoginRes(Packet pk)
        {
            PacketResult pkg = (PacketResult)pk;
            Console.WriteLine("Login result: code={0}, msg={1}", pkg.resCode, pkg.resMsg);
            if (owner.monitor != null)
            {
                if (pkg.resCode == 0) owner.monitor.OnLoginOk();
                else owner.monitor.OnLoginFail(pkg.resCode, pkg.resMsg);
            }
        } // end of OnPkgLoginRes

        public void UpdateAccount(string newAccount, string newPassword)
        {
            PacketLogin pk = (PacketLogin)Packet.CreateById((ushort)PacketType.UpdateAccount);
            pk.loginName = newAccount;
            pk.password = newPassword;
            owner.netConn.SendPacket(pk);
        } // end of UpdateAccount
        void OnPkgUpdateAccountRes(Packet pk)
        {
            PacketResult pkg = (PacketResult)pk;
            Console.WriteLine("Update account result: code={0}, msg={1}", pkg.resCode, pkg.resMsg);
        } // end of OnPkgUpdateAccountRes
        public void PingServer()
        {
            PacketInt64 pk = (PacketInt64)Packet.CreateById((ushort)PacketType.Ping);
            // Sends the current local ticks; the reply's num is treated as that same send time.
            pk.num = DateTime.Now.Ticks;
            owner.netConn.SendPacket(pk);
        } // end of PingServer
        void OnPkgPing(Packet pk)
        {
            PacketInt64 pkInt = (PacketInt64)pk;
            // Round trip in milliseconds: a reply 1,200,000 ticks after sending gives 120, since
            // there are 10,000 ticks per millisecond.
            curPing = (DateTime.Now.Ticks - pkInt.num) / TimeSpan.TicksPerMillisecond;
        } // end of OnPkgPing
        public void EchoServer()
        {
            // Incremented before each send so every echo request carries a new value.
            ++echoValue;
            PacketSimple pk = (PacketSimple)Packet.CreateById((ushort)PacketType.Echo);
            pk.num = echoValue;
            owner.netConn.SendPacket(pk);
        } // end of EchoServer
        void OnPkgEcho(Packet pk)
        {
            PacketSimple pks = (PacketSimple)pk;
            // Replies to earlier echoes no longer match echoValue and are ignored.
            if (pks.num == echoValue && owner.monitor != null)
                owner.monitor.OnServerEcho();
        } // end of OnPkgEcho
    } // end of class LoginComponent
} // end of namespace 

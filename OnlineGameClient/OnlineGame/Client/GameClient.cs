/*
 * Drives one TCP connection to a game server and an update loop shared by its attached components.
 * The server is chosen with SetServerInfo or SetServerConnectString, then StartConnect begins an
 * asynchronous connect whose completion hands the socket to NetConnection. Socket callbacks only
 * queue events in eventMgr; Update later drains events, then timers, then received packets, so
 * component handlers run on whichever thread calls Update, either the caller's own loop or the
 * thread StartInNewThread starts.
 */
using System;
using System.Net.Sockets;
using System.Net;

namespace Li.OnlineGame.Client
{
    public class GameClient : ComponentManager, SocketOwner
    {
        public TimerManager timerMgr = new TimerManager();
        public EventManager eventMgr = new EventManager();
        // socket stuff
        private NetConnection netConn_;
        public NetConnection netConn { get { return netConn_; } }
        private Socket socket;
        public bool authorized { get; private set; }
        private string serverIpAddress;
        private int svrPort;
        public IClientStateMonitor monitor;
        private bool running = true;
        public GameClient()
        {
            // Created before LoginComponent is added, because LoginComponent.OnAttach registers
            // its handlers on owner.netConn.
            netConn_ = new NetConnection(this);
            // RegisterPackets
            ProtocolBase.RegisterPackets();
            loginComponent = new LoginComponent();
            this.AddComponent("LoginComponent", loginComponent);
        } // end of constructor

        public LoginComponent loginComponent { get; private set; }
        /// <summary>
        /// Assigned by DataComponent.OnAttach rather than by this class.
        /// </summary>
        public DataComponent dataComponent { get; set; }

        public void OnSocketReady()
        {
            Console.WriteLine("Connected!");
            eventMgr.AddEvent((int)ClientEventId.Connected);
        } // end of OnSocketReady
        public void OnSocketClose()
        {
            eventMgr.AddEvent((int)ClientEventId.Disconnected);
            Console.WriteLine("connection closed.");
        }
        public void OnUnregisterPacket()
        {
            eventMgr.AddEvent((int)ClientEventId.UnregisterPacket);
        } // end of OnUnregisterPacket
        public void Update(int deltaTime)
        {
            eventMgr.ProcessEvent();
            timerMgr.Update(deltaTime);
            netConn.ProcessReceivedPacket();
        }
        public void SetServerInfo(string serverIp, int serverPort)
        {
            serverIpAddress = serverIp;
            svrPort = serverPort;
        } // end of SetServerInfo
        public bool SetServerConnectString(string connStr)
        {
            try
            {
                // Expects host:port, for example host:9000 gives serverIpAddress host and port
                // 9000; a missing colon or a non-numeric port throws and is reported as false.
                string[] strs = connStr.Split(':');
                serverIpAddress = strs[0];
                svrPort = Convert.ToInt32(strs[1]);
                return true;
            }
            catch(Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
        } // end of SetServerConnectString
        public bool StartInNewThread()
        {
            // The loop thread starts once the connect has been launched, not after it completes; a
            // later failure arrives as a ConnectFail event.
            if (StartConnect())
            {
                System.Threading.Thread thrd = new System.Threading.Thread(this.ThreadProc);
                thrd.Start();
                return true;
            }
            else return false;
        }
        private void ThreadProc()
        {
            int minInterval = 50;
            long prev, elapsed;
            prev = DateTime.Now.Ticks;
            while (running)
            {
                // Milliseconds since the previous iteration began are passed to Update.
                elapsed = (DateTime.Now.Ticks - prev) / TimeSpan.TicksPerMillisecond;
                prev = DateTime.Now.Ticks;
                Update((int)elapsed);
                elapsed = (DateTime.Now.Ticks - prev) / TimeSpan.TicksPerMillisecond;
                // Pads each iteration to at least 50 ms: if Update took 12 ms the thread sleeps 38
                // ms, and slower updates skip the sleep.
                if (elapsed < minInterval)
                    System.Threading.Thread.Sleep(minInterval - (int)elapsed);
            } // end of while
        } // end of ThreadProc
        public void StopThread()
        {
            running = false;
        } // end of StopThread
        public bool StartConnect()
        {
            try
            {
                // Resolves the name and uses the first address returned; resolution and socket
                // errors are caught below and turned into a ConnectFail event.
                IPAddress ipAddress = Dns.GetHostAddresses(serverIpAddress)[0];
                IPEndPoint ep = new IPEndPoint(ipAddress, svrPort);
                socket = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                socket.BeginConnect(ep, ConnectComplete, this);
            }
            catch(Exception e)
            {
                Console.WriteLine(e.Message);
                socket = null;
                eventMgr.AddEvent((int)ClientEventId.ConnectFail);
                return false;
            }
            return true;
        }
        void ConnectComplete(IAsyncResult ar)
        {
            try
            {
                // StopSocket may have cleared the socket before the connect finished, in which
                // case the completion is ignored.
                if (socket == null) return;
                socket.EndConnect(ar);
                netConn.AttachSocket(socket);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                if (socket != null) socket.Close();
                socket = null;
                eventMgr.AddEvent((int)ClientEventId.ConnectFail);
            }
        } // end of ConnectComplete
        public void StopSocket()
        {
            if (socket != null)
            {
                socket.Close();
                socket = null;
            }
        }
        public bool NetAvailable { get { return netConn.alive; } }
    } // end of class GameClient
} // end of namespace Li.OnlineGame.Client

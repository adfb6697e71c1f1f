/*
 * Declares the event ids GameClient queues for connection changes and the callbacks through which
 * client components report results to the application.
 */
namespace Li.OnlineGame.Client
{
    public enum ClientEventId
    {
        /// <summary>
        /// Values 0 to 3 are cast to int when queued and when handlers are registered.
        /// </summary>
        Connected=0,
        ConnectFail,
        Disconnected,
        UnregisterPacket,
    };
    public interface IClientStateMonitor
    {
        void OnConnect();
        void OnConnectFail();
        void OnDisconnect();
        void OnLoginOk();
        void OnLoginFail(int code, string msg);
        void OnRegisterOk();
        void OnRegisterFail(int code, string msg);
        void OnVersionResult(int code, string msg);
        void OnLeaveTable();
        void OnRoomList();
        void OnServerEcho();
    } // end of interface 
} // end of namespace Li.OnlineGame.Client

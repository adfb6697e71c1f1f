/*
 * Keeps the client's room list and current room id, filled from server RoomList packets, and sends
 * room-change and leave-table requests through the owner's connection; OnAttach needs owner
 * already set, since it registers this instance as owner.dataComponent and adds its packet
 * handlers to owner.netConn.
 */
using System.Collections.Generic;

namespace Li.OnlineGame.Client
{
    public class DataComponent : ClientComponent
    {
        public List<RoomInfo> roomList;
        public int curRoomId;
        public override void OnAttach()
        {
            owner.dataComponent = this;
            owner.netConn.AddPacketHandler((ushort)PacketType.RoomList, OnPacketRoomList);
            owner.netConn.AddPacketHandler((ushort)PacketType.LeaveTable, OnPacketLeaveTable);
        } // end of OnAttach
        /// <summary>
        /// Default allows every room; ChangeRoom checks this first, so an override returning false
        /// stops the request before anything is sent.
        /// </summary>
        public virtual bool CanEnterRoom(int roomId) { return true; }
        void OnPacketRoomList(Packet pk)
        {
            PacketRoomList pkg = (PacketRoomList)pk;
            roomList = pkg.roomList;
            if (owner.monitor != null) 
                owner.monitor.OnRoomList();
        } // end of OnPacketRoomList
        public void LeaveTable(int reason)
        {
            PacketSimple pk = (PacketSimple)Packet.CreateById((ushort)PacketType.LeaveTable);
            pk.num = reason;
            owner.netConn.SendPacket(pk);
        } // end of LeaveTable
        void OnPacketLeaveTable(Packet pk)
        {
            if (owner.monitor != null) owner.monitor.OnLeaveTable();
        } // end of OnPacketLeaveTable
        public bool ChangeRoom(int roomId)
        {
            if (!CanEnterRoom(roomId)) return false;
            PacketSimple pk = (PacketSimple)Packet.CreateById((ushort)PacketType.ChangeRoom);
            pk.num = roomId;
            owner.netConn.SendPacket(pk);
            // Set as soon as the request is sent, without waiting for any reply from the server.
            curRoomId = roomId;
            return true;
        }
        public RoomInfo GetRoomInfo(int roomId)
        {
            // roomList stays null until the first RoomList packet has arrived; when no entry
            // matches, the method returns null.
            foreach (RoomInfo ri in roomList)
            {
                if (ri.roomId == roomId) return ri;
            }
            return null;
        } // end of GetRoomInfo
    } // end of class DataComponent
} // end of namespace Li.OnlineGame.Client

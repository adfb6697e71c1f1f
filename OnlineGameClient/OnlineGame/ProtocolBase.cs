/*
 * Numbers the base protocol's packets and binds each id to the packet class that carries its body,
 * so that Packet.CreateById can build the right class for an id read off the wire. Several ids
 * share a class: the results use PacketResult, and the room and table commands use PacketSimple.
 */
namespace Li.OnlineGame
{
    // ids of the base protocol; the game's own packets start at 100
    public enum PacketType
    {
        RandomSeed = 1,
        VersionResult,
        Ping,
        Chat = 4,
        /// <summary>
        /// Members after an explicit value count on from it, so Echo is 5 and Ready is 16.
        /// </summary>
        Echo,
        Register,
        RegisterRes,
        Login,
        LoginRes,
        UpdateAccount,
        UpdateAccountRes,
        RoomList,
        ChangeRoom,
        LeaveTable,
        FindTable,
        Ready,
    };

    public static class ProtocolBase
    {
        /// <summary>
        /// This must run before packets arrive, because NetConnection drops a frame whose id has no
        /// creator and calls the owner's OnUnregisterPacket.
        /// </summary>
        public static void RegisterPackets()
        {
            Packet.RegisterPacket((int)PacketType.RandomSeed, new TemplatePacketCreator<PacketResult>());
            Packet.RegisterPacket((int)PacketType.VersionResult, new TemplatePacketCreator<PacketResult>());
            // Ping alone uses PacketInt64, whose body is a single eight-byte number.
            Packet.RegisterPacket((int)PacketType.Ping, new TemplatePacketCreator<PacketInt64>());
            Packet.RegisterPacket((int)PacketType.Chat, new TemplatePacketCreator<PacketChat>());
            Packet.RegisterPacket((int)PacketType.Echo, new TemplatePacketCreator<PacketSimple>());
            // Register, Login and UpdateAccount all carry the same PacketLogin fields.
            Packet.RegisterPacket((int)PacketType.Register, new TemplatePacketCreator<PacketLogin>());
            Packet.RegisterPacket((int)PacketType.RegisterRes, new TemplatePacketCreator<PacketResult>());
            Packet.RegisterPacket((int)PacketType.Login, new TemplatePacketCreator<PacketLogin>());
            Packet.RegisterPacket((int)PacketType.LoginRes, new TemplatePacketCreator<PacketResult>());
            Packet.RegisterPacket((int)PacketType.UpdateAccount, new TemplatePacketCreator<PacketLogin>());
            Packet.RegisterPacket((int)PacketType.UpdateAccountRes, new TemplatePacketCreator<PacketResult>());
            Packet.RegisterPacket((int)PacketType.RoomList, new TemplatePacketCreator<PacketRoomList>());
            Packet.RegisterPacket((int)PacketType.ChangeRoom, new TemplatePacketCreator<PacketSimple>());
            Packet.RegisterPacket((int)PacketType.LeaveTable, new TemplatePacketCreator<PacketSimple>());
            Packet.RegisterPacket((int)PacketType.FindTable, new TemplatePacketCreator<PacketSimple>());
            Packet.RegisterPacket((int)PacketType.Ready, new TemplatePacketCreator<PacketSimple>());
        } // end of RegisterPackets
    } // end of class ProtocolBase
} // end of namespace Li.OnlineGame

using System.Collections.Generic;
using System.IO;

namespace Li.OnlineGame
{
    public delegate void PacketHandler(Packet pk);

    public abstract class PacketCreator
    {
        public abstract Packet Create();
    } // end of class PacketCreator

    public class TemplatePacketCreator<T> : PacketCreator where T : Packet, new()
    {
        public override Packet Create()
        {
            return new T();
        }
    } // end of class TemplatePacketCreator

    public abstract class Packet
    {
        /// <summary>
        /// Creators are keyed by int but looked up by ushort, so ids outside 0 to 65535 are never
        /// found.
        /// </summary>
        private static Dictionary<int, PacketCreator> creators = new Dictionary<int, PacketCreator>();
        /// <summary>
        /// Only CreateById sets id; a packet made with new keeps 0.
        /// </summary>
        public ushort id { get; private set; }
        protected BinaryWriter bw;
        protected BinaryReader br;
        /// <summary>
        /// The defaults write and read nothing, giving an empty body.
        /// </summary>
        public virtual void Pack() { }
        public virtual void Restore() { }

        // registering an id again replaces its creator
        public static void RegisterPacket(int id, PacketCreator creator)
        {
            lock (creators)
                creators[id] = creator;
        } // end of RegisterPacket
        // a new packet of the class registered for id, or null for an unknown id
        public static Packet CreateById(ushort id)
        {
            PacketCreator creator;
            lock (creators)
            {
                if (!creators.TryGetValue(id, out creator)) return null;
            }
            Packet pk = creator.Create();
            pk.id = id;
            return pk;
        } // end of CreateById
        internal void PackTo(BinaryWriter writer)
        {
            // bw and br are set only while PackTo or RestoreFrom runs; elsewhere they are null.
            bw = writer;
            Pack();
            bw = null;
        } // end of PackTo
        internal void RestoreFrom(BinaryReader reader)
        {
            br = reader;
            Restore();
            br = null;
        } // end of RestoreFrom
    } // end of class Packet
} // end of namespace Li.OnlineGame

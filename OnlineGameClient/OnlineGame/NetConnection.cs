// Framing: every packet on the wire is
//     int32 body length | ushort packet id | body (what Packet.Pack() wrote)
// all little-endian, as BinaryWriter writes them; a body length below 0 or above
// MaxBodySize (1 MB) closes the connection. The client and the server side
// use this same class: one NetConnection per socket, each with its own SocketOwner.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace Li.OnlineGame
{
    public interface SocketOwner
    {
        void OnSocketReady();
        void OnSocketClose();
        void OnUnregisterPacket();
    } // end of interface SocketOwner

    public class NetConnection
    {
        /// <summary>
        /// The header is a 4-byte body length plus a 2-byte packet id.
        /// </summary>
        private const int HeadSize = 6;
        private const int MaxBodySize = 1 << 20;
        private SocketOwner owner;
        private Socket socket;
        private volatile bool alive_;
        public bool alive { get { return alive_; } }
        private object sendLock = new object();
        private Dictionary<ushort, PacketHandler> handlers = new Dictionary<ushort, PacketHandler>();
        // whole frames (id, body) waiting for ProcessReceivedPacket
        private Queue<KeyValuePair<ushort, byte[]>> received = new Queue<KeyValuePair<ushort, byte[]>>();
        /// <summary>
        /// recvBuf takes each socket read, while data holds bytes of frames that are not yet
        /// complete.
        /// </summary>
        private byte[] recvBuf = new byte[8192];
        private byte[] data = new byte[8192];
        private int dataLen;

        public NetConnection(SocketOwner owner)
        {
            this.owner = owner;
        } // end of constructor

        public void AddPacketHandler(ushort id, PacketHandler handler)
        {
            handlers[id] = handler;
        } // end of AddPacketHandler

        public void AttachSocket(Socket s)
        {
            lock (sendLock)
            {
                socket = s;
                // This drops bytes left over from an earlier socket.
                dataLen = 0;
                alive_ = true;
            }
            owner.OnSocketReady();
            BeginReceive(s);
        } // end of AttachSocket

        // may be called from any thread; sends nothing while the connection is not alive
        public void SendPacket(Packet pk)
        {
            Socket s;
            lock (sendLock)
            {
                if (!alive_) return;
                s = socket;
                MemoryStream ms = new MemoryStream();
                BinaryWriter w = new BinaryWriter(ms);
                // This is a length placeholder, overwritten once the size is known: a 10-byte
                // PacketSimple frame gets length 4.
                w.Write(0);
                // id is a ushort, so it takes 2 bytes; a packet not made by CreateById carries id
                // 0.
                w.Write(pk.id);
                pk.PackTo(w);
                w.Seek(0, SeekOrigin.Begin);
                w.Write((int)ms.Length - HeadSize);
                w.Flush();
                byte[] frame = ms.ToArray();
                try
                {
                    // Sending while holding sendLock keeps frames from different threads from
                    // interleaving.
                    s.Send(frame);
                    return;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            SocketClosed(s);
        } // end of SendPacket

        // hands the received packets to their handlers on the calling thread
        public void ProcessReceivedPacket()
        {
            while (true)
            {
                KeyValuePair<ushort, byte[]> frame;
                lock (received)
                {
                    if (received.Count == 0) return;
                    frame = received.Dequeue();
                }
                Packet pk = Packet.CreateById(frame.Key);
                // For an unknown id the owner is told and the frame is skipped; a known id with no
                // handler is restored and then dropped.
                if (pk == null)
                {
                    owner.OnUnregisterPacket();
                    continue;
                }
                pk.RestoreFrom(new BinaryReader(new MemoryStream(frame.Value)));
                PacketHandler handler;
                if (handlers.TryGetValue(frame.Key, out handler))
                    handler(pk);
            }
        } // end of ProcessReceivedPacket

        private void BeginReceive(Socket s)
        {
            try
            {
                s.BeginReceive(recvBuf, 0, recvBuf.Length, SocketFlags.None, ReceiveComplete, s);
            }
            catch (Exception)
            {
                // A failed BeginReceive, as on an already closed socket, counts as a close.
                SocketClosed(s);
            }
        } // end of BeginReceive

        private void ReceiveComplete(IAsyncResult ar)
        {
            Socket s = (Socket)ar.AsyncState;
            int n;
            try
            {
                n = s.EndReceive(ar);
            }
            catch (Exception)
            {
                // An error counts like a zero-byte read, which means the peer closed.
                n = 0;
            }
            if (n <= 0)
            {
                SocketClosed(s);
                return;
            }
            if (!QueueFrames(n))
            {
                SocketClosed(s);
                return;
            }
            // The next receive starts only after QueueFrames, so two callbacks never touch data at
            // once.
            BeginReceive(s);
        } // end of ReceiveComplete

        // appends n new bytes and queues every whole frame they complete;
        // false for a frame whose length is negative or above MaxBodySize
        private bool QueueFrames(int n)
        {
            if (dataLen + n > data.Length)
                Array.Resize(ref data, Math.Max(data.Length * 2, dataLen + n));
            Buffer.BlockCopy(recvBuf, 0, data, dataLen, n);
            dataLen += n;
            int pos = 0;
            while (dataLen - pos >= HeadSize)
            {
                int bodyLen = BitConverter.ToInt32(data, pos);
                // The length is checked before waiting for the body, so a bad length fails at once
                // instead of being buffered.
                if (bodyLen < 0 || bodyLen > MaxBodySize) return false;
                if (dataLen - pos - HeadSize < bodyLen) break;
                ushort id = BitConverter.ToUInt16(data, pos + 4);
                byte[] body = new byte[bodyLen];
                Buffer.BlockCopy(data, pos + HeadSize, body, 0, bodyLen);
                lock (received)
                    received.Enqueue(new KeyValuePair<ushort, byte[]>(id, body));
                pos += HeadSize + bodyLen;
            }
            // A partial frame moves to the front: with 20 bytes held and one 10-byte frame taken,
            // 10 bytes move to index 0.
            Buffer.BlockCopy(data, pos, data, 0, dataLen - pos);
            dataLen -= pos;
            return true;
        } // end of QueueFrames

        // once per attached socket
        private void SocketClosed(Socket s)
        {
            lock (sendLock)
            {
                // A repeat call for the same socket, or one for a replaced socket, does nothing,
                // so Close and OnSocketClose happen once.
                if (s != socket) return;
                socket = null;
                alive_ = false;
            }
            s.Close();
            owner.OnSocketClose();
        } // end of SocketClosed
    } // end of class NetConnection
} // end of namespace Li.OnlineGame

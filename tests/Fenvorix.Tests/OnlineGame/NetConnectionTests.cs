/*
 * Checks how a NetConnection cuts incoming bytes into packets: one packet split over two reads,
 * two packets in one read, a negative body length, and an id with no handler. Each test connects a
 * raw socket to a TestServer, sends hand-built frames, and polls the server's connection until the
 * expected packet reaches its queue.
 */
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Li.OnlineGame;
using Xunit;

namespace Fenvorix.Tests.OnlineGame
{
    // A raw socket writes frames (int32 body length, ushort id, body) into a TestServer's NetConnection.
    public class NetConnectionTests
    {
        /// <summary>
        /// Builds a 10-byte little-endian frame: body length 4, the two-byte id, then num as the
        /// four-byte body.
        /// </summary>
        static byte[] Frame(ushort id, int num)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(4);
            w.Write(id);
            w.Write(num);
            return ms.ToArray();
        }

        static Socket Connect(TestServer server)
        {
            Socket raw = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // NoDelay sends each small write at once instead of letting Nagle's algorithm hold it
            // back.
            raw.NoDelay = true;
            raw.Connect("127.0.0.1", server.port);
            // Accept comes after Connect, which completes against the listener's backlog.
            server.Accept();
            return raw;
        }

        static PacketSimple Next(TestServer server, PacketType t)
        {
            // Polls up to 1000 times at 5 ms, about five seconds; if nothing has arrived, Dequeue
            // throws and the test fails.
            for (int i = 0; i < 1000 && server.received[t].Count == 0; i++)
            {
                server.conn.ProcessReceivedPacket();
                Thread.Sleep(5);
            }
            return (PacketSimple)server.received[t].Dequeue();
        }

        [Fact]
        public void PacketSplitAcrossTwoReadsArrivesWhole()
        {
            using (TestServer server = new TestServer())
            using (Socket raw = Connect(server))
            {
                byte[] frame = Frame((ushort)PacketType.Echo, 0x12345678);
                // The first 7 bytes are the 6-byte header plus one body byte, so no whole packet
                // is available yet.
                raw.Send(frame, 0, 7, SocketFlags.None);
                // The pause lets the partial bytes arrive before they are processed.
                Thread.Sleep(100);
                server.conn.ProcessReceivedPacket();
                Assert.Empty(server.received[PacketType.Echo]);
                raw.Send(frame, 7, frame.Length - 7, SocketFlags.None);
                Assert.Equal(0x12345678, Next(server, PacketType.Echo).num);
            }
        }

        [Fact]
        public void TwoPacketsInOneReadBothArriveInOrder()
        {
            using (TestServer server = new TestServer())
            using (Socket raw = Connect(server))
            {
                MemoryStream both = new MemoryStream();
                both.Write(Frame((ushort)PacketType.ChangeRoom, 1));
                both.Write(Frame((ushort)PacketType.LeaveTable, 2));
                raw.Send(both.ToArray());
                Assert.Equal(1, Next(server, PacketType.ChangeRoom).num);
                Assert.Equal(2, Next(server, PacketType.LeaveTable).num);
            }
        }

        [Fact]
        public void NegativeBodyLengthClosesTheConnection()
        {
            using (TestServer server = new TestServer())
            using (Socket raw = Connect(server))
            {
                byte[] frame = Frame((ushort)PacketType.Echo, 1);
                // Byte 3 is the high byte of the little-endian length, so 0x80 there makes the
                // length negative.
                frame[3] = 0x80;
                raw.Send(frame);
                Assert.True(SpinWait.SpinUntil(() => !server.conn.alive, 5000));
            }
        }

        [Fact]
        public void UnregisteredIdCallsOnUnregisterPacketAndIsSkipped()
        {
            using (TestServer server = new TestServer())
            using (Socket raw = Connect(server))
            {
                MemoryStream both = new MemoryStream();
                // Id 99 has no handler, so its 4-byte body must be skipped for the Echo after it
                // to be read.
                both.Write(Frame(99, 1));
                both.Write(Frame((ushort)PacketType.Echo, 2));
                raw.Send(both.ToArray());
                Assert.Equal(2, Next(server, PacketType.Echo).num);
                Assert.Equal(1, server.unregistered);
            }
        }
    }
}

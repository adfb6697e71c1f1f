/*
 * Defines the base protocol's packet bodies and the RoomInfo record. Each class writes its public
 * fields with the inherited writer in Pack and reads them back in the same order with the reader
 * in Restore. The writer and reader are set only while Packet.PackTo or RestoreFrom runs, so
 * calling Pack or Restore directly meets a null. The field order is the wire format, so any change
 * must be made on both the sending and the receiving side.
 */
using System.Collections.Generic;

namespace Li.OnlineGame
{
    public class PacketSimple : Packet
    {
        public int num;
        public override void Pack()
        {
            bw.Write(num);
        }
        /// <summary>
        /// A body shorter than four bytes makes ReadInt32 throw EndOfStreamException, and any bytes
        /// past the field are left unread.
        /// </summary>
        public override void Restore()
        {
            num = br.ReadInt32();
        }
    } // end of class PacketSimple

    public class Packet2Int : Packet
    {
        public int num1;
        public int num2;
        public override void Pack()
        {
            bw.Write(num1);
            bw.Write(num2);
        }
        public override void Restore()
        {
            num1 = br.ReadInt32();
            num2 = br.ReadInt32();
        }
    } // end of class Packet2Int

    public class PacketInt64 : Packet
    {
        public long num;
        public override void Pack()
        {
            // The value goes out as eight little-endian bytes, where the int packets use four.
            bw.Write(num);
        }
        public override void Restore()
        {
            num = br.ReadInt64();
        }
    } // end of class PacketInt64

    public class PacketResult : Packet
    {
        public int resCode;
        /// <summary>
        /// The field starts empty rather than null because BinaryWriter.Write(string) throws on
        /// null, and the other string fields start empty for the same reason.
        /// </summary>
        public string resMsg = "";
        public override void Pack()
        {
            bw.Write(resCode);
            bw.Write(resMsg);
        }
        public override void Restore()
        {
            resCode = br.ReadInt32();
            resMsg = br.ReadString();
        }
    } // end of class PacketResult

    public class PacketLogin : Packet
    {
        public string loginName = "";
        public string password = "";
        public int languageId;
        public int encryptIv;
        public override void Pack()
        {
            bw.Write(loginName);
            bw.Write(password);
            bw.Write(languageId);
            bw.Write(encryptIv);
        }
        public override void Restore()
        {
            loginName = br.ReadString();
            password = br.ReadString();
            languageId = br.ReadInt32();
            encryptIv = br.ReadInt32();
        }
    } // end of class PacketLogin

    public class RoomInfo
    {
        public int roomId;
        public int minMoneyLimit;
        public int baseWager;
    } // end of class RoomInfo

    public class PacketRoomList : Packet
    {
        public List<RoomInfo> roomList = new List<RoomInfo>();
        public override void Pack()
        {
            // The body is the int32 count followed by twelve bytes per room, so two rooms make 4 +
            // 2 × 12 = 28 bytes.
            bw.Write(roomList.Count);
            foreach (RoomInfo ri in roomList)
            {
                bw.Write(ri.roomId);
                bw.Write(ri.minMoneyLimit);
                bw.Write(ri.baseWager);
            }
        }
        public override void Restore()
        {
            int count = br.ReadInt32();
            // A new list replaces the old one, so a list assigned earlier is left unchanged, and a
            // count of zero or below gives an empty list.
            roomList = new List<RoomInfo>();
            for (int i = 0; i < count; i++)
            {
                RoomInfo ri = new RoomInfo();
                ri.roomId = br.ReadInt32();
                ri.minMoneyLimit = br.ReadInt32();
                ri.baseWager = br.ReadInt32();
                roomList.Add(ri);
            }
        }
    } // end of class PacketRoomList

    public class PacketChat : Packet
    {
        public string speakerName = "";
        public string content = "";
        public override void Pack()
        {
            bw.Write(speakerName);
            bw.Write(content);
        }
        public override void Restore()
        {
            speakerName = br.ReadString();
            content = br.ReadString();
        }
    } // end of class PacketChat
} // end of namespace Li.OnlineGame

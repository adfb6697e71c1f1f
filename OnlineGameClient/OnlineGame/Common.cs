using System;
using System.IO;

namespace Li.OnlineGame
{
    /// <summary>
    /// Readers must take fields back in the order the writer wrote them.
    /// </summary>
    public interface IStreamable
    {
        void WriteToStream(BinaryWriter bw);
        void ReadFromStream(BinaryReader br);
    } // end of interface IStreamable

    public static class Timer
    {
        public static Random rand = new Random();
    } // end of class Timer

    public static class Comm
    {
        // the client version sent in the version handshake, set by Protocol.InitProtocol
        public static string version = "";
    } // end of class Comm
} // end of namespace Li.OnlineGame

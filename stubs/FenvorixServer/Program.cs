// A stand-in for the Fenvorix game server: starts it on 127.0.0.1 at the port given as the first argument (12345 by default).
using System;

namespace FenvorixServer
{
    public class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? Convert.ToInt32(args[0]) : 12345;
            GameServer server = new GameServer(port);
            server.Start();
            Console.WriteLine("Stand-in game server listening on 127.0.0.1:{0}", server.port);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    } // end of class Program
} // end of namespace FenvorixServer

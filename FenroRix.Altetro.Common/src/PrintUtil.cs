/*
 * Sends raw print data to network printers over TCP. Data goes through a fresh socket for each
 * call, and one lock object per printer IP serialises sends to the same IP. Calls to different IPs
 * can run at the same time.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace FenroRix.Altetro.Common
{
    public class PrintUtil
    {
        private static readonly object GetLockObject = new();
        private static Dictionary<string, object> DicLock { get; } = new();

        /// <summary>
        /// Hands out one lock object per IP string, created on first request. The global lock keeps
        /// the dictionary safe across threads, and entries are never removed.
        /// </summary>
        public static object GetLock(string ip)
        {
            lock (GetLockObject)
            {    
                if(!DicLock.ContainsKey(ip))
                {
                    DicLock.Add(ip, new object());
                }

                return DicLock[ip];
            }
        }

        public static void Send(PrinterDto printer, byte[] buffer)
        {
            // A null or empty buffer returns without opening a connection.
            if(buffer == null || buffer.Length == 0)
            {
                return;
            }

            // The lock is held through connect, send and close, so jobs for one printer reach it
            // one at a time.
            lock (GetLock(printer.Ip))
            {
                Socket socket = null;

                try
                {
                    socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)
                    {
                        SendTimeout = 10000
                    };

                    // IPAddress.Parse throws on a malformed Ip, and a failed connect or send
                    // throws to the caller. The finally block still closes the socket.
                    socket.Connect(new IPEndPoint(IPAddress.Parse(printer.Ip), printer.Port));
                    socket.Send(buffer);
                }
                finally
                {
                    socket?.Close();
                }
            }
        }
    }
}

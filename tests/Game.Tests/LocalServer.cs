using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A test whose game link is connected, through GSocket.Connect, to a TCP listener on this
    /// machine that plays the server (mServer is the server's side of the connection).
    /// </summary>
    public abstract class LocalServer : IDisposable
    {
        private TcpListener mListener;
        protected Socket mServer;

        protected LocalServer()
        {
            GSocket.Initialization();
            mListener = new TcpListener(IPAddress.Loopback, 0);
            mListener.Start();
            bool? result = null;
            GSocket.Connect("127.0.0.1", ((IPEndPoint)mListener.LocalEndpoint).Port, true, ok => result = ok);
            mServer = mListener.AcceptSocket();
            Pump(() => result.HasValue);
            Assert.True(result.Value);
        }

        public void Dispose()
        {
            GSocket.Finalization();
            mServer.Close();
            mListener.Stop();
        }

        /// <summary>The next len bytes the game sent, waiting up to five seconds for them.</summary>
        protected byte[] Receive(int len)
        {
            byte[] got = new byte[len];
            int read = 0;
            mServer.ReceiveTimeout = 5000;
            while (read < len)
            {
                read += mServer.Receive(got, read, len - read, SocketFlags.None);
            }
            return got;
        }

        /// <summary>Reads the link, as Main does each frame, until done or five seconds pass.</summary>
        protected static void Pump(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!done() && DateTime.Now < end)
            {
                GSocket.OnSocketRead();
                Thread.Sleep(5);
            }
        }
    }
}

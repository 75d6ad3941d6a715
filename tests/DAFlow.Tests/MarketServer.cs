/*
 * Serves one page of stubs/market on 127.0.0.1, under any address asked of it, plain or through a
 * proxy, with the Content-Type header the test gives, by default text/html with no charset.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DAFlow.Tests
{
    /// <summary>
    /// Answers one connection at a time on a background thread until Dispose stops the listener.
    /// </summary>
    public sealed class MarketServer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port; Port reads it back after Start.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly byte[] page;
        private readonly string contentType;

        public MarketServer(string page, string contentType = "text/html")
        {
            // The page path may contain slashes, as in "item.taobao.com/item.htm", naming a file
            // below market in the output directory.
            this.page = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "market", page));
            this.contentType = contentType;
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public string Url => "http://127.0.0.1:" + Port + "/";

        private void Serve()
        {
            // Dispose makes AcceptTcpClient throw, and a dropped client makes a read or write
            // throw; both end the loop quietly.
            try
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (NetworkStream stream = client.GetStream())
                    {
                        StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                        // The request is read up to its blank line and ignored, so any path, plain
                        // or proxied, gets the same page. At end of stream ReadLine gives null,
                        // which also ends the loop.
                        while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                        // Content-Length counts the page's bytes, and "Connection: close" keeps
                        // the client from sending a second request on a connection this loop has
                        // already finished with.
                        byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: " + contentType +
                            "\r\nContent-Length: " + page.Length + "\r\nConnection: close\r\n\r\n");
                        stream.Write(head, 0, head.Length);
                        stream.Write(page, 0, page.Length);
                    }
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        public void Dispose() => listener.Stop();
    }
}

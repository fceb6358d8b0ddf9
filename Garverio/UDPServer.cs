using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Garverio.Sockets {
    /// <summary>
    /// Receives UDP datagrams on a port and raises DataReceived with each one's UTF-8 text.
    /// </summary>
    public class UDPServer {
        private readonly int _port;
        private UdpClient _client;

        /// <summary>
        /// Raised on the receiving thread with the text of each datagram.
        /// </summary>
        public event Action<string> DataReceived;

        /// <summary>
        /// A server for port; when startListening is false the caller starts it later.
        /// </summary>
        public UDPServer(int port, bool startListening) {
            _port = port;
            if (startListening) {
                Start();
            }
        }

        /// <summary>
        /// Binds the port on all local addresses and receives on a background thread.
        /// </summary>
        public void Start() {
            UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Any, _port));
            _client = client;
            Thread thread = new Thread(() => Receive(client));
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Closes the socket, which ends the receiving thread.
        /// </summary>
        public void Stop() {
            if (_client != null) {
                _client.Close();
                _client = null;
            }
        }

        private void Receive(UdpClient client) {
            IPEndPoint remote = new IPEndPoint(IPAddress.Any, 0);
            try {
                while (true) {
                    byte[] bData = client.Receive(ref remote);
                    Action<string> handler = DataReceived;
                    if (handler != null) {
                        handler(Encoding.UTF8.GetString(bData));
                    }
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }
    }
}

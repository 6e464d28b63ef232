using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace App.Hosting
{
    /// <summary>
    /// The TCP form of the connection: the port name is address:port.
    /// </summary>
    public class SocketSource : DeviceInfo
    {
        private readonly IPEndPoint endPoint;
        private TcpClient client;

        public SocketSource(string portName, uint baudRate) : base(portName, baudRate)
        {
            int colon = portName.LastIndexOf(':');
            endPoint = new IPEndPoint(IPAddress.Parse(portName.Substring(0, colon)), int.Parse(portName.Substring(colon + 1), CultureInfo.InvariantCulture));
        }

        public IPEndPoint GetEndPoint() => endPoint;

        // A peer that has closed leaves the socket readable with nothing to read.
        public override bool IsConnected() => base.IsConnected() && client.Connected && !(client.Client.Poll(0, SelectMode.SelectRead) && client.Available == 0);

        protected override Stream OpenStream()
        {
            client = new TcpClient();
            client.Connect(endPoint);
            return client.GetStream();
        }

        public override void Close()
        {
            client?.Close();
            client = null;
            base.Close();
        }

        public override void Flush()
        {
            byte[] buffer = new byte[256];
            NetworkStream stream = client?.GetStream();
            while (stream != null && stream.DataAvailable) stream.Read(buffer, 0, buffer.Length);
        }
    }
}

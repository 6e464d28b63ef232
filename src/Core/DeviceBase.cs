using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Text;

namespace Core
{
    /// <summary>
    /// Base of the line instruments: a port name and a baud rate, the port with its write, read and
    /// poll calls, and four info text slots. A name of the form address:port reaches the device over
    /// TCP; any other name opens a serial port.
    /// </summary>
    public class DeviceBase : Component
    {
        private string portName;
        private uint baudRate;
        private bool simulated;
        private LinePort port;
        private readonly InfoSlots info = new InfoSlots();

        public DeviceBase(IContainer container, string portName)
        {
            container?.Add(this);
            this.portName = portName;
        }

        /// <summary>
        /// True when the device is simulated: every call then skips its I/O.
        /// </summary>
        public bool IsSimulated() => simulated;
        public bool IsPortOpen() => null != port;
        public string PortName() => portName;
        public InfoSlots Info() => info;
        public LinePort Port() => port;

        public void SetBaudRate(uint baudRate) => this.baudRate = baudRate;
        public void SetPortName(string portName) => this.portName = portName;

        /// <summary>
        /// Opens the port unless it is open already.
        /// </summary>
        public void OpenPort()
        {
            if (null == port) port = new LinePort(portName, baudRate);
        }

        public virtual void Initialize() => OpenPort();
        public virtual void Shutdown() => ClosePort();

        protected virtual void ReleaseResources(bool disposing)
        {
            if (disposing) ClosePort();
        }

        protected override void Dispose(bool disposing)
        {
            ReleaseResources(disposing);
            base.Dispose(disposing);
        }

        private void ClosePort()
        {
            port?.Close();
            port = null;
        }

        /// <summary>
        /// Name, description and two values read from the device.
        /// </summary>
        public class InfoSlots
        {
            private string name, description, value, identity;
            public void SetName(string v) => name = v;
            public string Description() => description;
            public void SetDescription(string v) => description = v;
            public void SetValue(string v) => value = v;
            public string Identity() => identity;
            public void SetIdentity(string v) => identity = v;
        }

        /// <summary>
        /// The open line: writes text, polls for what has arrived without blocking.
        /// </summary>
        public class LinePort
        {
            private readonly string name;
            private readonly SerialPort serial;
            private readonly TcpClient client;
            private readonly Stream stream;

            public LinePort(string name, uint baudRate)
            {
                this.name = name;
                int colon = name.LastIndexOf(':');
                if (0 < colon)
                {
                    client = new TcpClient(name.Substring(0, colon), int.Parse(name.Substring(colon + 1)));
                    stream = client.GetStream();
                }
                else
                {
                    serial = new SerialPort(name, (int)baudRate);
                    serial.Open();
                    stream = serial.BaseStream;
                }
            }

            private int Available() => null != client ? client.Available : serial.BytesToRead;

            public string Name() => name;

            public void Write(string text)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(text);
                stream.Write(bytes, 0, bytes.Length);
            }

            /// <summary>
            /// Discards the pending input and returns it as text.
            /// </summary>
            public string ReadPending()
            {
                TryRead(out List<byte> pending);
                return null == pending ? string.Empty : Encoding.UTF8.GetString(pending.ToArray());
            }

            public bool TryRead(out List<byte> buffer)
            {
                buffer = null;
                int count = Available();
                if (0 == count) return false;
                byte[] bytes = new byte[count];
                System.Array.Resize(ref bytes, stream.Read(bytes, 0, count));
                buffer = new List<byte>(bytes);
                return true;
            }

            public bool TryReadByte(out byte received)
            {
                received = 0;
                if (0 == Available()) return false;
                received = (byte)stream.ReadByte();
                return true;
            }

            public void Close()
            {
                client?.Close();
                serial?.Close();
            }
        }
    }
}

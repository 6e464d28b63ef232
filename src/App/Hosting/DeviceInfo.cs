using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using App.Balance;
using App.Shared;
using Core;

namespace App.Hosting
{
    /// <summary>
    /// The connection of a device client: a port name opens a serial port, a name of the form
    /// address:port opens a TCP connection (SocketSource). Requests and replies are lines (Message);
    /// every failure of the link reaches the caller as PortException.
    /// </summary>
    public class DeviceInfo
    {
        private readonly string portName;
        private readonly uint baudRate;
        private uint timeout = 1000;
        private bool busy;
        private Message lastMessage;
        private SerialPort serialPort;
        private Stream stream;

        protected DeviceInfo(string portName, uint baudRate)
        {
            this.portName = portName;
            this.baudRate = baudRate;
        }

        public static DeviceInfo FromPort(string portName, uint baudRate) => portName?.Contains(":") == true ? new SocketSource(portName, baudRate) : new DeviceInfo(portName, baudRate);

        /// <summary>
        /// The serial ports and the endpoints stored for the settings' name (DeviceRegistry) that answer the identity request
        /// (a request with an empty command) within the settings' timeout.
        /// </summary>
        public static IEnumerable<DeviceInfo> Discover(ConnectionSettings settings)
        {
            List<DeviceInfo> found = new List<DeviceInfo>();
            foreach (string name in SerialPort.GetPortNames().Concat(null == settings.GetName() ? new List<string>() : DeviceRegistry.StoredPortNames(settings.GetName())))
            {
                DeviceInfo device = FromPort(name, settings.GetBaudRate());
                device.SetTimeout(settings.Timeout());
                try
                {
                    device.Open();
                    device.Exchange(new Message(string.Empty), out _);
                    found.Add(device);
                }
                catch (Exception) { }
                finally { device.Close(); }
            }
            return found;
        }

        public string GetPortName() => portName;
        public uint GetBaudRate() => baudRate;
        public uint GetTimeout() => timeout;

        public void SetTimeout(uint timeout)
        {
            this.timeout = timeout;
            if (stream != null) stream.ReadTimeout = (int)timeout;
        }

        public void SetBusy(bool value) => busy = value;
        public Message GetLastMessage() => lastMessage;
        public virtual bool IsConnected() => stream != null;
        public Status GetStatus() => new Status(IsConnected() ? GetPortName() : App.StringTable.GetString995());

        public void Open()
        {
            try
            {
                stream = OpenStream();
                stream.ReadTimeout = (int)timeout;
            }
            catch (Exception ex)
            {
                Close();
                throw new PortException(GetPortName(), ex);
            }
        }

        public virtual void Close()
        {
            serialPort?.Close();
            serialPort = null;
            stream = null;
        }

        protected virtual Stream OpenStream()
        {
            serialPort = new SerialPort(GetPortName(), (int)GetBaudRate());
            serialPort.Open();
            return serialPort.BaseStream;
        }

        /// <summary>
        /// Discards what has arrived and was not read.
        /// </summary>
        public virtual void Flush() => serialPort?.DiscardInBuffer();

        /// <summary>
        /// Sends the request and waits for its reply. Replies left over from earlier requests are
        /// discarded first.
        /// </summary>
        public void Exchange(Message output, out Message input)
        {
            lock (this)
            {
                Flush();
                Write(output.ToLine());
                string line = ReadLine();
                if (line.Length > 0 && line[0] == Message.Failure) throw new PortException(line.Substring(1));
                input = lastMessage = new Message(line);
            }
        }

        /// <summary>
        /// Sends the request without waiting; the device does not answer it.
        /// </summary>
        public void Send(Message output)
        {
            lock (this) Write(Message.NoReply + output.ToLine());
        }

        private void Write(string line)
        {
            if (stream == null) throw new PortException(GetPortName());
            byte[] data = Encoding.UTF8.GetBytes(line + Message.End);
            try { stream.Write(data, 0, data.Length); }
            catch (Exception ex) { throw new PortException(GetPortName(), ex); }
        }

        private string ReadLine()
        {
            List<byte> data = new List<byte>();
            try
            {
                for (int b = stream.ReadByte(); b != Message.End; b = stream.ReadByte())
                {
                    if (b < 0) throw new EndOfStreamException();
                    data.Add((byte)b);
                }
            }
            catch (Exception ex)
            {
                throw new PortException(GetPortName(), ex);
            }
            return Encoding.UTF8.GetString(data.ToArray());
        }
    }
}

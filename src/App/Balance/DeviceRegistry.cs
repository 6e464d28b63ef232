using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using App.Hosting;
using App.Shared;

namespace App.Balance
{
    using DeviceInfo = App.Hosting.DeviceInfo;
    /// <summary>
    /// A device connection the settings name: they list the port names of each configuration name.
    /// A port name opens a serial port at the set rate, a name of the form address:port a TCP
    /// connection. The connection addresses one unit (a group) of the device, which it starts and
    /// stops.
    /// </summary>
    public class DeviceRegistry : DeviceInfo
    {
        private uint baudRate;
        private TcpClient client;
        private SerialPort serialPort;
        private readonly Unit unit;

        public DeviceRegistry(IContainer container, string portName, uint baudRate) : base(portName, baudRate)
        {
            this.baudRate = baudRate;
            unit = new Unit(this);
        }

        /// <summary>
        /// The port names stored in the settings section of the configuration name under the keys
        /// 0, 1, 2 and so on, up to the first key not stored.
        /// </summary>
        public static List<string> StoredPortNames(string configName)
        {
            List<string> names = new List<string>();
            while (true)
            {
                string name = null;
                AppBranding.Settings.Exchange(false, configName, names.Count.ToString(CultureInfo.InvariantCulture), ref name);
                if (null == name) return names;
                names.Add(name);
            }
        }

        /// <summary>
        /// True when the device answers the identity request (a request with an empty command).
        /// </summary>
        public bool IsAlive()
        {
            try
            {
                Exchange(new Message(string.Empty), out _);
                return true;
            }
            catch (PortException)
            {
                return false;
            }
        }

        public void SetBaudRate(uint baudRate) => this.baudRate = baudRate;

        /// <summary>
        /// Addresses the group and starts or stops it.
        /// </summary>
        public void SetGroupActive(Group group, bool active)
        {
            unit.group = group;
            unit.SetActive(active);
        }

        public string GetGroupName() => unit.group.ToString();
        public Unit GetUnit() => unit;

        protected override Stream OpenStream()
        {
            int colon = GetPortName().LastIndexOf(':');
            if (0 < colon)
            {
                client = new TcpClient(GetPortName().Substring(0, colon), int.Parse(GetPortName().Substring(colon + 1), CultureInfo.InvariantCulture));
                return client.GetStream();
            }
            serialPort = new SerialPort(GetPortName(), (int)baudRate);
            serialPort.Open();
            return serialPort.BaseStream;
        }

        public override void Flush()
        {
            serialPort?.DiscardInBuffer();
            byte[] buffer = new byte[256];
            NetworkStream stream = client?.GetStream();
            while (stream != null && stream.DataAvailable) stream.Read(buffer, 0, buffer.Length);
        }

        public override void Close()
        {
            client?.Close();
            client = null;
            serialPort?.Close();
            serialPort = null;
            base.Close();
        }

        /// <summary>
        /// The addressed unit: the device starts it on the start request and stops it on the stop
        /// request of the device family.
        /// </summary>
        public class Unit
        {
            private readonly DeviceRegistry owner;
            internal Group group = Group.None();

            internal Unit(DeviceRegistry owner)
            {
                this.owner = owner;
            }

            public void SetActive(bool active) => owner.Exchange(new Message(group, active ? StringTable.CachedText2059() : StringTable.CachedText2060()), out _);
        }
    }
}

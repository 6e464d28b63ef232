using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using Core;

namespace App.Hosting
{
    /// <summary>
    /// The session of a client: the identity the device reports (name, serial, state, ...), read
    /// with the identity request, a request with an empty command. Built with a port it is a client
    /// of its own and its own session.
    /// </summary>
    public class DeviceSession : DeviceClient
    {
        private readonly DeviceClient owner;
        private string[] identity = new string[0];
        private double[] values = new double[0];
        private uint samples;
        private readonly DeviceDiagnostics diagnostics = new DeviceDiagnostics();

        public DeviceSession(DeviceClient owner)
        {
            this.owner = owner;
        }

        public DeviceSession(IContainer container, string portName, uint baudRate) : base(container, portName, baudRate)
        {
            owner = this;
        }

        /// <summary>
        /// Reads the identity and returns the name.
        /// </summary>
        public string ReadName(int attempts = 1)
        {
            identity = owner.ExchangeByName(string.Empty, attempts).GetFields().ToArray();
            return GetName();
        }

        public string ReadSerial()
        {
            ReadName();
            return GetSerial();
        }

        private string Field(int index) => index < identity.Length ? identity[index] : string.Empty;
        public string GetName() => Field(0);
        public string GetSerial() => Field(1);
        public string GetState() => Field(2);
        public XElement ToXml() => new XElement(StringTable.CachedText591(), GetSerial());

        // Further identity fields, in the order the device lists them: the running version first.
        public string GetRunningVersion() => Field(3);
        public string hfe() => Field(4);
        public string hez() => Field(5);
        public string hfb() => Field(6);
        public string hfc() => Field(7);
        public string hfm() => Field(8);

        // Hardware, variant and accident read from a device profile.
        private string hardware, variant, accident;
        public void SetHardware(string value) => hardware = value;
        public void SetVariant(string value) => variant = value;
        public void SetAccident(string value) => accident = value;

        /// <summary>
        /// Restarts the device so that what was written takes effect: reset, then running again
        /// within the given number of seconds.
        /// </summary>
        public void Configure(int attempts)
        {
            WaitUntilReset();
            WaitUntilResumed(attempts);
        }

        /// <summary>
        /// The connection settings the pages' sessions are chosen with: the balance devices'.
        /// </summary>
        public static ConnectionSettings Settings() => App.Balance.BalanceDevice.BuildDefaultParams();

        /// <summary>
        /// Reads the identity and starts counting samples anew.
        /// </summary>
        public void Initialize()
        {
            ReadName();
            values = new double[0];
            samples = 0;
        }

        /// <summary>
        /// Reads one sample: the reference, the main value and the three channels, in this order
        /// (a value the device does not send reads as 0).
        /// </summary>
        public void Poll()
        {
            values = owner.ExchangeByName(StringTable.CachedText2064(), 1).GetDoubles().ToArray();
            samples++;
            diagnostics.Add(string.Join(StringTable.CachedText242(), values));
        }

        private double Value(int index) => index < values.Length ? values[index] : 0;
        public double ReferenceValue() => Value(0);
        public double MainValue() => Value(1);
        public double ChannelA() => Value(2);
        public double ChannelB() => Value(3);
        public double ChannelC() => Value(4);
        public uint SampleCount() => samples;
        public DeviceDiagnostics Diagnostics() => diagnostics;
    }
}

/*
 * Client for a settings unit: power, lock, channel queries, gain, offset, peak and an enabled
 * flag, each as one named exchange. Readings come back as hex integers, doubles or booleans.
 * Writes append the formatted value to the request name and send it through ExchangeByName, not
 * ExchangeNamed. CreateSettingsList builds a ComponentHost of these clients through
 * ComponentHost.Create, then starts and registers them. BuildParams gives the matching discovery
 * settings with any group.
 */
using App;
using App.Hosting;
using App.Shared;
using Core;
using System.ComponentModel;

namespace App.Balance {
    using DeviceInfo = App.Hosting.DeviceInfo;
    /// <summary>
    /// Client for the settings unit. It can run on its own or as the companion that BalanceDevice
    /// creates.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)] public class DeviceSettings : DeviceClient {
        /// <summary>
        /// The commands from here to SendUnlock send a fixed name and ignore the reply.
        /// </summary>
        public void SendPowerOn() {
            this.ExchangeByName(StringTable.CachedText2077(), 1);
        }
        public void SendPowerOff() {
            this.ExchangeByName(StringTable.CachedText2078(), 1);
        }
        public void SendLock() {
            this.ExchangeByName(StringTable.CachedText2079(), 1);
        }
        public void SendUnlock() {
            this.ExchangeByName(StringTable.CachedText2080(), 1);
        }
        /// <summary>
        /// Hex parsing works as in BalanceDevice.ReadStatusCode. For example, a reply of "FF" gives
        /// 255, and non-hex text throws FormatException.
        /// </summary>
        public uint ReadChannelId() {
            var text = this.ExchangeByName(StringTable.CachedText2081(), 1).GetText();
            return uint.Parse(text, System.Globalization.NumberStyles.HexNumber);
        }
        public uint ReadChannelCount() {
            var text = this.ExchangeByName(StringTable.CachedText2082(), 1).GetText();
            return uint.Parse(text, System.Globalization.NumberStyles.HexNumber);
        }
        /// <summary>
        /// ReadGain and ReadOffset send the same request name. Only the second argument differs, 1
        /// here and 3 in ReadOffset, and that argument is what selects which value comes back.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName] public double ReadGain() {
            return this.ExchangeByName(StringTable.CachedText2083(), 1).GetDouble();
        }
        /// <summary>
        /// The value is formatted with DecimalFormatter and appended directly to the name text, so
        /// the name text carries any separator the device needs. WriteOffset uses the same text
        /// with 3.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName] public void WriteGain(double value) {
            this.ExchangeByName(StringTable.CachedText2084() + (DecimalFormatter.Format(value)), 1);
        }
        [System.Runtime.CompilerServices.SpecialName] public double ReadOffset() {
            return this.ExchangeByName(StringTable.CachedText2083(), 3).GetDouble();
        }
        [System.Runtime.CompilerServices.SpecialName] public void WriteOffset(double value) {
            this.ExchangeByName(StringTable.CachedText2084() + (DecimalFormatter.Format(value)), 3);
        }
        /// <summary>
        /// Returns the reply parsed as a double.
        /// </summary>
        public double ReadPeak() {
            return this.ExchangeByName(StringTable.CachedText2085(), 1).GetDouble();
        }
        /// <summary>
        /// The reply is read with GetBool. SetEnabled writes the flag back as text produced by
        /// BoolConverter.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName] public bool IsEnabled() {
            return this.ExchangeByName(StringTable.CachedText2086(), 1).GetBool();
        }
        [System.Runtime.CompilerServices.SpecialName] public void SetEnabled(bool value) {
            this.ExchangeByName(StringTable.CachedText2087() + (BoolConverter.ToText(value)), 1);
        }
        public DeviceSettings() : base() {
        }
        public DeviceSettings(IContainer container, string portName, uint baudRate) : base(container, portName, baudRate) {
        }
        /// <summary>
        /// Takes its connection details from the discovered device info. This is how BalanceDevice
        /// builds its companion from a DeviceInfo.
        /// </summary>
        public DeviceSettings(IContainer container, DeviceInfo device) : base(container, device) {
        }
        /// <summary>
        /// Uses the default baud rate and the shared flag for the given group, and sets no
        /// auto-connect value.
        /// </summary>
        public static ComponentHost<DeviceSettings> CreateSettingsList(IContainer container, Group group) {
            var builder = new ConnectionSettings();
            builder.SetName(SettingsName());
            builder.SetBaudRate(DefaultBaudRate());
            builder.SetGroup(group);
            builder.SetFlags(GroupFlags.Shared);
            // Unlike BalanceDevice.CreateDevices, discovery and client creation are left to
            // ComponentHost.Create, and every client is started before registering.
            var host = ComponentHost<DeviceSettings>.Create(container, builder);
            host.StartAll();
            host.Register();
            return host;
        }
        /// <summary>
        /// Uses Group.DefaultGroup.
        /// </summary>
        public static ComponentHost<DeviceSettings> CreateSettingsDefault(IContainer container) => CreateSettingsList(container, Group.DefaultGroup());
        [System.Runtime.CompilerServices.SpecialName] public static string SettingsName() => StringTable.CachedText2088();
        /// <summary>
        /// The same number BalanceDevice passes as its baud rate.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName] public static uint DefaultBaudRate() => 1000000;
        /// <summary>
        /// Same settings as the builder in CreateSettingsList, except that it uses Group.AnyGroup.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName] public static ConnectionSettings BuildParams() {
            var parameters = new ConnectionSettings();
            parameters.SetName(SettingsName());
            parameters.SetBaudRate(DefaultBaudRate());
            parameters.SetGroup(Group.AnyGroup());
            parameters.SetFlags(GroupFlags.Shared);
            return parameters;
        }
        /// <summary>
        /// Looks the table up by name. These names are the same ones
        /// TableExtensions.GetPrimaryTable and GetSecondaryTable use.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName] public ItemState PrimaryTable() => this.GetMemoryMap().FindItem(StringTable.CachedText575());
        [System.Runtime.CompilerServices.SpecialName] public ItemState SecondaryTable() => this.GetMemoryMap().FindItem(StringTable.CachedText576());
    }
}

/*
 * Wraps one balance unit as a device client and pairs it with a DeviceSettings companion for its
 * settings unit. Most operations are single named exchanges with the device. Replies are read back
 * as hex integers, lists of doubles or Duration text. The constructors that take a container
 * create the companion and give it DefaultSettingsBlock as its starting group. The static
 * CreateDevices family discovers units and builds one client per discovered port in a
 * ComponentHost. Depending on applyProfile, it then applies the default profile to each client or
 * starts them all, and it always registers the host last.
 */
using App;
using App.Hosting;
using App.Shared;
using Configuration;
using Core;
using System.ComponentModel;
using System.Collections.Generic;
using System;

namespace App.Balance {
    using DeviceInfo = App.Hosting.DeviceInfo;
    /// <summary>
    /// Every command goes through the base client's exchange methods, always with 1 as the second
    /// argument. The companion in settings is the only state this class adds.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)] public class BalanceDevice : DeviceClient {
        /// <summary>
        /// Set only by the constructors that take a container. The parameterless constructor leaves
        /// it null, so Settings() returns null on such an instance.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly DeviceSettings settings;
        /// <summary>
        /// Builds a new one-element array on each call, so callers may change it without affecting
        /// later calls.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName] public static string[] RequiredNames() => new string[] { StringTable.CachedText2057() };
        /// <summary>
        /// The tag browser keeps only the tags whose names match the prefixes in RequiredNames.
        /// </summary>
        public ConfigSection LoadRecords() {
            return GetTagBrowser().BrowseByPrefixes(RequiredNames());
        }
        /// <summary>
        /// The command methods from here on send a fixed name and ignore any reply. The call still
        /// waits for the exchange, and the base client decides how failures surface.
        /// </summary>
        public void SendReset() {
            this.ExchangeByName(StringTable.CachedText2058(), 1);
        }
        public void SendStart() {
            this.ExchangeByName(StringTable.CachedText2059(), 1);
        }
        public void SendStop() {
            this.ExchangeByName(StringTable.CachedText2060(), 1);
        }
        public void SendInit() {
            this.ExchangeByName(StringTable.CachedText2061(), 1);
        }
        /// <summary>
        /// The reply text is read as hexadecimal without a "0x" prefix, so "1A" gives 26. Text that
        /// is not hex throws FormatException, and more than eight significant hex digits throws
        /// OverflowException.
        /// </summary>
        public uint ReadStatusCode() {
            var text = this.ExchangeByName(StringTable.CachedText2062(), 1).GetText();
            return uint.Parse(text, System.Globalization.NumberStyles.HexNumber);
        }
        public uint ReadFlags() {
            var text = this.ExchangeByName(StringTable.CachedText2063(), 1).GetText();
            return uint.Parse(text, System.Globalization.NumberStyles.HexNumber);
        }
        /// <summary>
        /// Returns the reply parsed as a list of doubles. ReadCalibration below does the same with
        /// a different request name.
        /// </summary>
        public IReadOnlyList<double> ReadSamples() {
            return this.ExchangeByName(StringTable.CachedText2064(), 1).GetDoubles();
        }
        public IReadOnlyList<double> ReadCalibration() {
            return this.ExchangeByName(StringTable.CachedText2065(), 1).GetDoubles();
        }
        public void SendClear() {
            this.ExchangeByName(StringTable.CachedText2066(), 1);
        }
        /// <summary>
        /// Sends the config's text form together with the request name through ExchangeNamed, which
        /// differs from the name-only commands.
        /// </summary>
        public void WriteConfig(Duration config) {
            // WriteLimits uses this same parameter-name text in its null check.
            if (config == null) throw new ArgumentNullException(StringTable.CachedText2067());
            this.ExchangeNamed(StringTable.CachedText2068(), config.ToText(), 1);
        }
        /// <summary>
        /// ReadConfig, ReadDefaultConfig and ReadLimits all parse the reply with Duration.Parse, so
        /// a malformed reply throws from there. ResetConfig relies on reading the default with one
        /// name and writing it back with another.
        /// </summary>
        public Duration ReadConfig() {
            return Duration.Parse(this.ExchangeByName(StringTable.CachedText2069(), 1).GetText());
        }
        public Duration ReadDefaultConfig() {
            return Duration.Parse(this.ExchangeByName(StringTable.CachedText2070(), 1).GetText());
        }
        public void SendSave() {
            this.ExchangeByName(StringTable.CachedText2071(), 1);
        }
        public void SendRestore() {
            this.ExchangeByName(StringTable.CachedText2072(), 1);
        }
        /// <summary>
        /// The scale goes out as text through DecimalFormatter, so the device sees whatever format
        /// that formatter produces, not the current culture.
        /// </summary>
        public void WriteScale(float scale) {
            this.ExchangeNamed(StringTable.CachedText2073(), DecimalFormatter.Format(scale), 1);
        }
        /// <summary>
        /// Follows the same pattern as WriteConfig: the value must not be null and is sent as text,
        /// under its own request name.
        /// </summary>
        public void WriteLimits(Duration limits) {
            if (limits == null) throw new ArgumentNullException(StringTable.CachedText2067());
            this.ExchangeNamed(StringTable.CachedText2074(), limits.ToText(), 1);
        }
        public Duration ReadLimits() {
            return Duration.Parse(this.ExchangeByName(StringTable.CachedText2075(), 1).GetText());
        }
        /// <summary>
        /// Creates no settings companion. Use one of the constructors that take a container for
        /// anything that calls Settings().
        /// </summary>
        public BalanceDevice() : base() {
        }
        /// <summary>
        /// The companion is built on the same connection this client opened, so both clients share
        /// one port. It must be created after the base constructor runs, because GetConnection
        /// needs that connection to exist.
        /// </summary>
        public BalanceDevice(IContainer container, string portName, uint baudRate) : base(container, portName, baudRate) {
            this.settings = new DeviceSettings(container, this.GetConnection());
            // The companion starts on a new DefaultSettingsBlock group rather than on this
            // client's active group.
            this.Settings().SetActiveGroup(DefaultSettingsBlock());
        }
        /// <summary>
        /// Uses DefaultBaudRate, 1000000, for the base connection.
        /// </summary>
        public BalanceDevice(IContainer container, string portName) : base(container, portName, DefaultBaudRate()) {
            this.settings = new DeviceSettings(container, this.GetConnection());
            this.Settings().SetActiveGroup(DefaultSettingsBlock());
        }
        public BalanceDevice(IContainer container, DeviceInfo device) : base(container, device) {
            // This constructor builds the companion from the discovered device info instead of
            // sharing a connection object.
            this.settings = new DeviceSettings(container, device);
            this.Settings().SetActiveGroup(DefaultSettingsBlock());
        }
        /// <summary>
        /// Starts this client first and then calls the virtual ApplyDefaultSettings, so a subclass
        /// override runs after the client is started.
        /// </summary>
        public override void ResetToDefaults() {
            base.Start();
            this.ApplyDefaultSettings();
        }
        /// <summary>
        /// Unlike ApplyDefaultSettings, this one does not start the companion. It only moves the
        /// companion to index 1 of this client's active group code. CreateDevices calls it in place
        /// of StartAll.
        /// </summary>
        public void ApplyDefaultProfile() {
            base.Start();
            // A new Group is built from the active group's code, so the client's own group object
            // is never changed.
            var group = new Group(this.GetActiveGroup().GetCode());
            group.SetIndex(1);
            this.Settings().SetActiveGroup(group);
        }
        /// <summary>
        /// The builder serves both as the discovery filter and as the source of the baud rate for
        /// each client. If discovery finds nothing, an empty host is still registered and returned.
        /// </summary>
        public static ComponentHost<BalanceDevice> CreateDevices(IContainer container, Group group, uint baudRate, bool autoConnect = false, bool applyProfile = false) {
            var builder = new ConnectionSettings();
            builder.SetName(ConfigName());
            builder.SetBaudRate(baudRate);
            builder.SetGroup(group);
            builder.SetFlags(GroupFlags.Shared);
            builder.SetAutoConnect(autoConnect);
            // Discovery runs with the name, baud rate, group, shared flag and auto-connect setting
            // set just above.
            var devices = DeviceInfo.Discover(builder);
            var host = new ComponentHost<BalanceDevice>();
            foreach (var device in devices) {
                // The baud rate is read back from the builder, so it is the same value that was
                // passed in.
                var client = new BalanceDevice(container, device.GetPortName(), builder.GetBaudRate());
                // The client is added to the host before its active group is set. The profile step
                // below reads that group through GetActiveGroup, so it must already be set.
                host.Add(client);
                client.SetActiveGroup(builder.GetGroup());
            }
            // Exactly one of the two branches runs. Both end with each client started: through
            // ApplyDefaultProfile's base.Start, or through StartAll.
            if (applyProfile) {
                foreach (var item in host) item.ApplyDefaultProfile();
            }else host.StartAll();
            host.Register();
            return host;
        }
        /// <summary>
        /// Passes DefaultBaudRate to CreateDevices.
        /// </summary>
        public static ComponentHost<BalanceDevice> CreateDevicesDefault(IContainer container, Group group, bool autoConnect = false, bool applyProfile = false) => CreateDevices(container, group, DefaultBaudRate(), autoConnect, applyProfile);
        /// <summary>
        /// Goes through CreateDevicesDefault, so it uses both the default group and
        /// DefaultBaudRate.
        /// </summary>
        public static ComponentHost<BalanceDevice> CreateDevicesFlagged(IContainer container, bool autoConnect = false, bool applyProfile = false) => CreateDevicesDefault(container, Group.DefaultGroup(), autoConnect, applyProfile);
        /// <summary>
        /// Fixes the group to Group.DefaultGroup and keeps the given baud rate.
        /// </summary>
        public static ComponentHost<BalanceDevice> CreateDevicesByBaudRate(IContainer container, uint baudRate, bool autoConnect = false, bool applyProfile = false) => CreateDevices(container, Group.DefaultGroup(), baudRate, autoConnect, applyProfile);
        /// <summary>
        /// Same group step as ApplyDefaultProfile, followed by starting the companion client
        /// itself. ResetToDefaults is the caller shown here.
        /// </summary>
        protected virtual void ApplyDefaultSettings() {
            var group = new Group(this.GetActiveGroup().GetCode());
            group.SetIndex(1);
            Settings().SetActiveGroup(group);
            Settings().Start();
        }
        [System.Runtime.CompilerServices.SpecialName] public static string ConfigName() => StringTable.CachedText2076();
        /// <summary>
        /// DeviceSettings.DefaultBaudRate uses the same value, 1000000, so both kinds of client
        /// get matching connection timing by default.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName] public static uint DefaultBaudRate() => 1000000;
        /// <summary>
        /// Returns a new Group on each call, so no caller shares or changes a common instance.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName] public static Group DefaultSettingsBlock() => new Group(0, 1, 0, 0);
        /// <summary>
        /// Matches the builder in CreateDevices, except that it uses Group.AnyGroup and
        /// DefaultBaudRate and sets no auto-connect value.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName] public static ConnectionSettings BuildDefaultParams() {
            var parameters = new ConnectionSettings();
            parameters.SetName(ConfigName());
            parameters.SetBaudRate(DefaultBaudRate());
            parameters.SetGroup(Group.AnyGroup());
            parameters.SetFlags(GroupFlags.Shared);
            return parameters;
        }
        [System.Runtime.CompilerServices.SpecialName] public DeviceSettings Settings() => this.settings;
        /// <summary>
        /// Looks up the table by name in the memory map. These are the same names that
        /// ReportExtensions.GetPrimaryTable and GetSecondaryTable use.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName] public ItemState PrimaryTable() => this.GetMemoryMap().FindItem(StringTable.CachedText599());
        [System.Runtime.CompilerServices.SpecialName] public ItemState SecondaryTable() => this.GetMemoryMap().FindItem(StringTable.CachedText600());
    }
}

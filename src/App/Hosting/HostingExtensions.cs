/*
 * Helpers built around the two device clients: fixed-text accessors, profile lookup, export paths,
 * and extension methods. The extensions send acknowledgements, keep a per-device data bag in the
 * logger and export device tables as XML. They also adjust BalanceDevice config through a tag-read
 * baseline and turn the device's main table into a ConfigSection report. The table helpers load
 * the memory map if needed, download each table and parse its payload as XML. The report reads
 * several named elements from the main table and adds them as readings in a fixed order.
 */
using App;
using App.Balance;
using App.Imaging;
using Configuration;
using Core;
using System;
using System.Linq;
using System.Xml.Linq;

namespace App.Hosting {
    internal static class VersionInfo {
        internal const string VersionString = "6.03.052";
        /// <summary>
        /// Splits the table text on '.' and joins the first two parts with a separator text,
        /// dropping any later parts. For example, "a.b.c" gives "a", the separator, then "b". Text
        /// without a dot throws IndexOutOfRangeException.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName] internal static string BuildVersionKey() {
            var parts = StringTable.CachedText180().Split('.');
            var key = $"{parts[0]}{StringTable.CachedText181()}{parts[1]}";
            return key;
        }
    }
    public static class FileNameParts {
        /// <summary>
        /// Builds prefix + part + separator + part + separator, with the same middle part used
        /// twice. Infix, Suffix, Header, Footer and Tail are not part of this name.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName] public static string BuildFileName() {
            return $"{Prefix()}{StringTable.CachedText565()}{Separator()}{StringTable.CachedText565()}{Separator()}";
        }
        [System.Runtime.CompilerServices.SpecialName] public static string Prefix() => StringTable.CachedText566();
        [System.Runtime.CompilerServices.SpecialName] public static string Infix() => StringTable.CachedText567();
        [System.Runtime.CompilerServices.SpecialName] public static string Separator() => StringTable.CachedText568();
        [System.Runtime.CompilerServices.SpecialName] public static string Suffix() => StringTable.CachedText569();
        [System.Runtime.CompilerServices.SpecialName] public static string Header() => StringTable.CachedText570();
        [System.Runtime.CompilerServices.SpecialName] public static string Footer() => StringTable.CachedText571();
        [System.Runtime.CompilerServices.SpecialName] public static string Tail() => StringTable.CachedText572();
    }
    public static class AcknowledgeExtensions {
        /// <summary>
        /// Sends through the device info rather than through an exchange. AcknowledgeCommand sends
        /// the same text for BalanceDevice.
        /// </summary>
        public static void Acknowledge(this DeviceSettings device) {
            device.GetDeviceInfo().Send(StringTable.CachedText573(), 1);
        }
    }
    public static class DataBagExtensions {
        /// <summary>
        /// Creates the collection the first time it is asked for, then returns the same instance
        /// from the logger on later calls. A non-ParameterCollection value already stored under
        /// that key makes the cast throw InvalidCastException.
        /// </summary>
        public static ParameterCollection GetDataBag(this DeviceSettings device) {
            string key = StringTable.CachedText574();
            if (device.GetLogger().GetValue(key) == null) device.GetLogger().SetValue(key, new ParameterCollection());
            return (ParameterCollection)device.GetLogger().GetValue(key);
        }
    }
    public static class TableExtensions {
        public static ItemState GetPrimaryTable(this DeviceSettings device) {
            return device.GetMemoryMap().FindItem(StringTable.CachedText575());
        }
        public static ItemState GetSecondaryTable(this DeviceSettings device) {
            return device.GetMemoryMap().FindItem(StringTable.CachedText576());
        }
    }
    public static class Profile {
        /// <summary>
        /// Each accessor builds a new struct on every call, so comparisons use the string fields
        /// and never instance identity.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName] public static ProfileInfo DefaultProfile() => new ProfileInfo(StringTable.CachedText577(), StringTable.CachedText578(), StringTable.CachedText579());
        [System.Runtime.CompilerServices.SpecialName] public static ProfileInfo AlternateProfile() => new ProfileInfo(StringTable.CachedText580(), StringTable.CachedText581(), StringTable.CachedText582());
        [System.Runtime.CompilerServices.SpecialName] public static ProfileInfo ExtendedProfile() => new ProfileInfo(StringTable.CachedText583(), StringTable.CachedText584(), StringTable.CachedText585());
        /// <summary>
        /// Matches against Code(). Unknown values throw ArgumentException
        /// with the value added to the message.
        /// </summary>
        public static ProfileInfo FindByCode(string value) {
            // Checks the profiles in order default, alternate, extended, and the first match wins.
            if (DefaultProfile().Code() == value) return DefaultProfile();
            else if (AlternateProfile().Code() == value) return AlternateProfile();
            else if (ExtendedProfile().Code() == value) return ExtendedProfile();
            else throw new ArgumentException(StringTable.CachedText586() + value);
        }
        /// <summary>
        /// Matches against Title().
        /// </summary>
        public static ProfileInfo FindByTitle(string value) {
            if (DefaultProfile().Title() == value) return DefaultProfile();
            else if (AlternateProfile().Title() == value) return AlternateProfile();
            else if (ExtendedProfile().Title() == value) return ExtendedProfile();
            else throw new ArgumentException(StringTable.CachedText586() + value);
        }
        /// <summary>
        /// Each check compares against the profile in its name: this uses DefaultProfile, and
        /// IsExtendedKey uses ExtendedProfile.
        /// </summary>
        public static bool IsDefaultKey(string value) => DefaultProfile().Key() == value;
        /// <summary>
        /// Compares against AlternateProfile's key, as its name says.
        /// </summary>
        public static bool IsAlternateKey(string value) => AlternateProfile().Key() == value;
        public static bool IsExtendedKey(string value) => ExtendedProfile().Key() == value;
        /// <summary>
        /// An immutable holder whose three strings are set only in the constructor.
        /// </summary>
        public struct ProfileInfo {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private readonly string title;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private readonly string code;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private readonly string key;
            public ProfileInfo(string title, string code, string key) {
                this.title = title;
                this.code = code;
                this.key = key;
            }
            [System.Runtime.CompilerServices.SpecialName] public string Title() => this.title;
            [System.Runtime.CompilerServices.SpecialName] public string Code() => this.code;
            [System.Runtime.CompilerServices.SpecialName] public string Key() => this.key;
        }
    }
    public static class ExportHelpers {
        /// <summary>
        /// Writes the files to a subdirectory named after name under the export directory.
        /// </summary>
        public static void ExportToDirectory(string name, params string[] srcfiles) {
            string directory = System.IO.Path.Combine(GetExportDirectory(), name);
            ArchiveWriter.Write(directory, srcfiles);
        }
        public static void ExportByShortPrefix(string name, params string[] srcfiles) {
            // Substring(0, 5) throws ArgumentOutOfRangeException for names shorter than five
            // characters. For example, "ABCDEFG" gives the directory "ABCDE".
            string prefix = name.Substring(0, 5);
            string directory = System.IO.Path.Combine(GetExportDirectory(), prefix);
            ArchiveWriter.Write(directory, srcfiles);
        }
        public static void ExportBySevenCharPrefix(string name, params string[] srcfiles) {
            // Same as the method above but keeps seven characters, so names shorter than seven
            // throw. For example, "ABCDEFGH" gives "ABCDEFG".
            string prefix = name.Substring(0, 7);
            string directory = System.IO.Path.Combine(GetExportDirectory(), prefix);
            ArchiveWriter.Write(directory, srcfiles);
        }
        /// <summary>
        /// Requires exactly one match. No match throws one message and two or more throw another,
        /// so a caller can tell the two cases apart.
        /// </summary>
        public static ConfigModels.Setting FindSingleItem(ConfigModels.SettingGroup group) {
            var matches = group.FilterByAffix(StringTable.CachedText587(), true);
            if (!matches.Any()) throw new Exception(StringTable.CachedText588());
            if (!(1 == matches.Count())) throw new Exception(StringTable.CachedText589());
            return matches.First();
        }
        [System.Runtime.CompilerServices.SpecialName] public static string GetExportDirectory() => StringTable.CachedText590();
        /// <summary>
        /// Reloads the memory map every time. Each child helper then downloads its own table, so
        /// the document shows the device's current state. Children appear in this order: serial,
        /// main, table, primary, secondary, aux.
        /// </summary>
        public static XDocument ToXmlDocument(this DeviceSettings device) {
            device.GetMemoryMap().Load();
            var document = new XDocument();
            document.Add(new XElement(StringTable.CachedText48(), new XElement(StringTable.CachedText591(), device.GetSession().GetSerial()), device.GetMainTableXml(), device.GetTableXml(), device.GetPrimaryXml(), device.GetSecondaryXml(), device.GetAuxTableXml()));
            return document;
        }
        /// <summary>
        /// Unlike ToXmlDocument, this uses the session's own XML in place of the serial and leaves
        /// out the main table.
        /// </summary>
        public static XElement ToXmlElement(this DeviceSettings device) {
            device.GetMemoryMap().Load();
            return new XElement(StringTable.CachedText592(), device.GetSession().ToXml(), device.GetTableXml(), device.GetPrimaryXml(), device.GetSecondaryXml(), device.GetAuxTableXml());
        }
        /// <summary>
        /// Every Get...Xml helper downloads before reading Payload and returns only the root
        /// element. A payload that is not XML throws XmlException.
        /// </summary>
        public static XElement GetTableXml(this DeviceSettings device) {
            ItemState table = device.GetMemoryMap().GetTable();
            table.Download();
            return XDocument.Parse(table.Payload()).Root;
        }
        public static XElement GetAuxTableXml(this DeviceSettings device) {
            ItemState table = device.GetMemoryMap().GetAuxTable();
            table.Download();
            return XDocument.Parse(table.Payload()).Root;
        }
        public static XElement GetMainTableXml(this DeviceSettings device) {
            ItemState table = device.GetMemoryMap().GetMainTable();
            table.Download();
            return XDocument.Parse(table.Payload()).Root;
        }
        public static XElement GetPrimaryXml(this DeviceSettings device) {
            ItemState table = TableExtensions.GetPrimaryTable(device);
            table.Download();
            return XDocument.Parse(table.Payload()).Root;
        }
        public static XElement GetSecondaryXml(this DeviceSettings device) {
            ItemState table = TableExtensions.GetSecondaryTable(device);
            table.Download();
            return XDocument.Parse(table.Payload()).Root;
        }
        /// <summary>
        /// Loads the map only when it has no items, so repeated calls skip the reload. It downloads
        /// four tables, but not the aux or main table.
        /// </summary>
        public static void RefreshTables(this DeviceSettings device) {
            if (device.GetMemoryMap().Items().Count == 0) device.GetMemoryMap().Load();
            device.GetMemoryMap().GetTable().Download();
            device.GetMemoryMap().GetStatusTable().Download();
            device.PrimaryTable().Download();
            device.SecondaryTable().Download();
        }
    }
    public static class ReadingHelpers {
        /// <summary>
        /// Writes the default config back as the current config, then optionally sends stop.
        /// </summary>
        public static void ResetConfig(BalanceDevice device, bool sendStop) {
            var config = device.ReadDefaultConfig();
            device.WriteConfig(config);
            if (sendStop) device.SendStop();
        }
        /// <summary>
        /// Browses with no prefixes and filters by one tag. Zero or several matches throw, so the
        /// baseline must come from exactly one tag.
        /// </summary>
        public static double ReadBaseline(BalanceDevice device) {
            string tag = StringTable.CachedText593();
            var section = device.GetTagBrowser().BrowseByPrefixes().Filter(tag);
            if (section.Count() != 1) throw new Exception(StringTable.CachedText594());
            return section.GetAt(0).GetValue();
        }
        /// <summary>
        /// Reading the config and the baseline happens outside the try, so failures there still
        /// throw. Only a failed write returns false, and in that case stop is not sent.
        /// </summary>
        public static bool TryApplyOffset(BalanceDevice device, double offset, bool sendStop) {
            var config = device.ReadConfig();
            double baseline = ReadBaseline(device);
            config.SetOffsetBase(baseline);
            config.SetOffset(offset);
            try {
                device.WriteConfig(config);
            } catch { return false; }
            if (sendStop) device.SendStop();
            return true;
        }
        /// <summary>
        /// Mirrors TryApplyOffset, but sets the scale base and scale.
        /// </summary>
        public static bool TryApplyScale(BalanceDevice device, double scale, bool sendStop) {
            var config = device.ReadConfig();
            double baseline = ReadBaseline(device);
            config.SetScaleBase(baseline);
            config.SetScale(scale);
            try {
                device.WriteConfig(config);
            } catch { return false; }
            if (sendStop) device.SendStop();
            return true;
        }
    }
    public static class DeviceCommandExtensions {
        public static void AcknowledgeCommand(this BalanceDevice device) {
            device.GetDeviceInfo().Send(StringTable.CachedText573(), 1);
        }
        public static void EnsureStarted(this BalanceDevice device) {
            // Sends start only when the status query reply differs from the expected text, so
            // repeated calls send no extra start.
            if (StringTable.CachedText595() == device.GetDeviceInfo().Query(1)) return;
            device.SendStart();
        }
        public static Duration ReadConfigBlock(this BalanceDevice device) {
            return Duration.Parse(device.ExchangeByName(StringTable.CachedText596(), 1).GetText());
        }
        /// <summary>
        /// config must not be null, because ToText is called on it with no check. With commit set,
        /// SendCommit runs only after the store exchange has returned.
        /// </summary>
        public static void StoreConfig(this BalanceDevice device, Duration config, bool commit = false) {
            device.ExchangeNamed(StringTable.CachedText597(), config.ToText(), 1);
            if (commit) device.SendCommit();
        }
        public static void SendCommit(this BalanceDevice device) {
            device.ExchangeByName(StringTable.CachedText598(), 1);
        }
    }
    public static class DeviceDataExtensions {
        public static ParameterCollection GetDataBag(this BalanceDevice device) {
            // Uses the same key text as the DeviceSettings version. Each device's own logger holds
            // its bag.
            string key = StringTable.CachedText574();
            if (device.GetLogger().GetValue(key) == null) device.GetLogger().SetValue(key, new ParameterCollection());
            return (ParameterCollection)device.GetLogger().GetValue(key);
        }
    }
    public static class ReportExtensions {
        public static ItemState GetPrimaryTable(this BalanceDevice device) {
            return device.GetMemoryMap().FindItem(StringTable.CachedText599());
        }
        public static ItemState GetSecondaryTable(this BalanceDevice device) {
            return device.GetMemoryMap().FindItem(StringTable.CachedText600());
        }
        /// <summary>
        /// Loads the map only when GetTable returns null. A missing element makes .Value throw
        /// NullReferenceException.
        /// </summary>
        public static ConfigSection BuildReport(this BalanceDevice device) {
            if (device.GetMemoryMap().GetTable() == null) device.GetMemoryMap().Load();
            ItemState table = device.GetMemoryMap().GetTable();
            table.Download();
            var format = System.Globalization.NumberFormatInfo.InvariantInfo;
            var root = XDocument.Parse(table.Payload()).Root;
            // Only this double is parsed with invariant culture. The int.Parse calls below use the
            // current culture.
            double mainValue = double.Parse(root.Element(StringTable.CachedText601()).Value, format);
            int firstCount = int.Parse(root.Element(StringTable.CachedText602()).Value);
            int intervalMs = int.Parse(root.Element(StringTable.CachedText603()).Value);
            int secondCount = int.Parse(root.Element(StringTable.CachedText604()).Value);
            int thirdCount = int.Parse(root.Element(StringTable.CachedText605()).Value);
            int fourthCount = int.Parse(root.Element(StringTable.CachedText606()).Value);
            int fifthCount = int.Parse(root.Element(StringTable.CachedText607()).Value);
            int sixthCount = int.Parse(root.Element(StringTable.CachedText608()).Value);
            int seventhCount = int.Parse(root.Element(StringTable.CachedText609()).Value);
            // Turns milliseconds into seconds. For example, 250 gives 0.25.
            double intervalSeconds = intervalMs / 1000.0;
            // The section title is built from the session name and the port name, joined by fixed
            // texts.
            var section = new ConfigSection(StringTable.CachedText610() + device.GetSession().GetName() + StringTable.CachedText611() + device.GetPortName());
            section.Add(new Reading(StringTable.CachedText612(), mainValue, StringTable.CachedText613(), ReadingUnit.None));
            section.Add(new Reading(StringTable.CachedText614(), firstCount, ReadingUnit.None));
            section.Add(new Reading(StringTable.CachedText615(), intervalSeconds, StringTable.CachedText616(), ReadingUnit.None));
            // The section follows the order of the Add calls, not the order in which the values
            // were parsed, so the third count comes before the second.
            section.Add(new Reading(StringTable.CachedText617(), thirdCount, ReadingUnit.None));
            section.Add(new Reading(StringTable.CachedText618(), secondCount, ReadingUnit.None));
            section.Add(new Reading(StringTable.CachedText619(), fourthCount, ReadingUnit.None));
            section.Add(new Reading(StringTable.CachedText620(), fifthCount, ReadingUnit.None));
            section.Add(new Reading(StringTable.CachedText621(), sixthCount, ReadingUnit.None));
            section.Add(new Reading(StringTable.CachedText622(), seventhCount, ReadingUnit.None));
            return section;
        }
    }
}

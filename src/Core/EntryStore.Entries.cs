using System.Linq;
using System.Xml.Linq;
using App;
using App.Dialogs;
using App.Hosting;
using App.Shared;

namespace Core
{
    /// <summary>
    /// The entry cache of the entry editor: the entries read from the device, the entries as
    /// last read or written (to tell changes apart), and the device's profile name.
    /// </summary>
    public partial class EntryStore
    {
        private XmlItemList loaded;

        public XmlItemList Entries { get; set; } = new XmlItemList();

        public string ProfileName { get; private set; }

        /// <summary>The enable option of a device reset to its defaults.</summary>
        public static bool IsFeatureEnabled => false;

        /// <summary>The scale of a device reset to its defaults.</summary>
        public static double DefaultScale => 1.0;

        public bool HasWorkingDocument => loaded != null;

        /// <summary>Entries changed, added, moved, or marked unused since the last read or write.</summary>
        public bool HasChanges => loaded != null && (Entries.CompareWith(loaded) != 0 || Entries.Any(entry => IsUnused(entry) != IsUnused(loaded.FindByKey(entry.GetDisplay()))));

        public void LoadDocument(DeviceSession session)
        {
            ReadEntries(DeviceFile.Read(DeviceFile.Entries(session)));
            loaded = Entries.Clone();
        }

        public void WriteDocument(DeviceSession session)
        {
            DeviceFile.Write(DeviceFile.Entries(session), ToElement());
            loaded = Entries.Clone();
        }

        /// <summary>Removing the entry file makes the device go back to its default entries.</summary>
        public void ClearPendingState(DeviceSession session) => DeviceFile.Entries(session).Remove();

        /// <summary>Back to the entries as last read or written.</summary>
        public void ResetToDefaults() => Entries = loaded?.Clone() ?? new XmlItemList();

        /// <summary>Takes the catalogue text of each entry from the profile's definitions.</summary>
        public void ApplyLookup(EntryBuilder lookup)
        {
            foreach (CatalogEntry entry in Entries)
            {
                CatalogEntry definition = lookup.FindByKey(entry.GetDisplay());
                if (definition != null) entry.SetSource(definition.GetSource());
            }
        }

        /// <summary>Entries not on the device yet get the tag; with onlyEmpty, only where none is set.</summary>
        public void FillMissingValues(string tag, bool onlyEmpty)
        {
            foreach (CatalogEntry entry in Entries.Where(entry => loaded?.FindByKey(entry.GetDisplay()) == null))
                if (!onlyEmpty || string.IsNullOrEmpty(entry.GetTag())) entry.SetTag(tag);
        }

        /// <summary>Sets the tag of the named entry; without overwrite, only where none is set.</summary>
        public void SetEntryValue(string name, string tag, bool overwrite)
        {
            CatalogEntry entry = Entries.FindByKey(name);
            if (entry != null && (overwrite || string.IsNullOrEmpty(entry.GetTag()))) entry.SetTag(tag);
        }

        public XmlItemList FilterEntriesByValue(string tag) => new XmlItemList(Entries.Where(entry => entry.GetTag() == tag).ToList());

        /// <summary>The entry editor's file: the entries, the active entry's name and the two settings values.</summary>
        public XDocument BuildDocument(string title)
        {
            ConfigDocument settings = ConfigurationHelper.ActiveSettings();
            XElement root = ToElement();
            root.AddFirst(new XElement(StringTable.nle(), title), DeviceFile.ToElement(new object[] { settings?.Enabled ?? IsFeatureEnabled, settings?.Scale ?? DefaultScale }));
            return new XDocument(root);
        }

        /// <summary>
        /// Reads a file of BuildDocument. Its entries replace the list; entries of the list that
        /// the file lacks stay, tagged with unusedTag, so the device drops them on the next write.
        /// A file of another profile is refused.
        /// </summary>
        public void ParseDocument(XDocument document, string unusedTag, out string title, out bool enabled, out double scale, string profileName)
        {
            XElement root = document.Root;
            if (((string)root.Element(StringTable.GetString1028()) ?? string.Empty) != (profileName ?? string.Empty)) throw new System.Exception(StringTable.LoadFailedMessage());
            XmlItemList previous = Entries;
            ReadEntries(root);
            foreach (CatalogEntry entry in previous.Where(entry => Entries.FindByKey(entry.GetDisplay()) == null))
            {
                entry.SetTag(unusedTag);
                Entries.Add(entry);
            }
            title = (string)root.Element(StringTable.nle());
            string[] values = DeviceFile.Values(root.Element(StringTable.CachedText48()), 2);
            enabled = bool.Parse(values[0]);
            scale = double.Parse(values[1], System.Globalization.CultureInfo.InvariantCulture);
        }

        private static bool IsUnused(CatalogEntry entry) => entry?.GetTag() == StringTable.CachedText38();

        private void ReadEntries(XElement root)
        {
            ProfileName = (string)root.Element(StringTable.GetString1028());
            Entries = new XmlItemList();
            Entries.AddFromXElements(root.Elements(StringTable.CachedText43()).ToList());
        }

        /// <summary>The device's entry file: the profile name and each entry, an unused one with its tag as text.</summary>
        private XElement ToElement() => new XElement(StringTable.CachedText48(), new XElement(StringTable.GetString1028(), ProfileName),
            Entries.Select(entry => { XElement element = entry.ToXml(); if (IsUnused(entry)) element.Value = entry.GetTag(); return element; }));
    }
}

/*
 * Holds a list of CatalogEntry records with a title and note, and derives filtered copies of that
 * list. The filters and WithProfile return new EntryBuilder instances over new lists, so this
 * instance's list is left unchanged. Records come from an XML document, read either from a file
 * through XmlStorage or from raw bytes, and are written back to a file the same way. Load chooses,
 * for each profile, between a file in the directory set by SetDirectory and the built-in
 * catalogues. InitData instead flattens all built-in catalogues into this instance's records.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using App;
using App.Shared;
using App.Hosting;

namespace Core
{
    public class EntryBuilder
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<CatalogEntry> records;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string title;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string note;
        /// <summary>
        /// SaveToFile and LoadFromFile pass this same key and name to XmlStorage.TryLoad and Save, so they must
        /// stay paired.
        /// </summary>
        private const uint StorageKey = 637802872u;
        private const string CheckTag = "chk";
        public EntryBuilder(List<CatalogEntry> records)
        {
            SetRecords(records);
        }
        public EntryBuilder()
        {
            SetRecords(new List<CatalogEntry>());
        }
        public List<CatalogEntry> Records() { return records; }
        private void SetRecords(List<CatalogEntry> value) { records = value; }
        public string Title() { return title; }
        protected void SetTitle(string value) { title = value; }
        public string Note() { return note; }
        protected void SetNote(string value) { note = value; }
        public EntryBuilder FilterByName(string name)
        {
            // Exact, case-sensitive match on GetSource. InitData sets that source to the profile
            // key.
            List<CatalogEntry> matches = Records().Where(entry => entry.GetSource() == name).ToList();
            return new EntryBuilder(matches);
        }
        public CatalogEntry FindByKey(string key)
        {
            List<CatalogEntry> matches = Records().Where(entry => entry.GetDisplay() == key).ToList();
            // Zero matches and duplicates both give null, so a key shared by two records is not
            // found.
            if (1 != matches.Count)
                return null;
            return matches[0];
        }
        public EntryBuilder FilterAnyField(string term)
        {
            // A record matches when any of its four non-null fields contains the term, ignoring
            // case. GroupBy then keeps the first match per display value, in original order. For
            // example, with records A and B that both have display "x", only A is kept.
            List<CatalogEntry> matches = Records()
                .Where(entry => (null != entry.GetDisplay() && TextFormatter.Contains(entry.GetDisplay(), term, StringComparison.OrdinalIgnoreCase)) || (null != entry.GetIdent() && TextFormatter.Contains(entry.GetIdent(), term, StringComparison.OrdinalIgnoreCase)) || (null != entry.GetUnit() && TextFormatter.Contains(entry.GetUnit(), term, StringComparison.OrdinalIgnoreCase)) || (null != entry.GetTag() && TextFormatter.Contains(entry.GetTag(), term, StringComparison.OrdinalIgnoreCase)))
                .GroupBy(entry => entry.GetDisplay())
                .Select(group => group.First())
                .ToList();
            return new EntryBuilder(matches);
        }
        private void LoadFromElement(XElement root)
        {
            // Element returns null when the element is absent, so reading Value then throws
            // NullReferenceException.
            SetTitle(root.Element(StringTable.nle()).Value);
            SetNote(root.Element(StringTable.GetString1028()).Value);

            // Records are replaced, not appended. A fresh list is set before the record elements
            // are added, so any list passed to the constructor is left untouched.
            SetRecords(new List<CatalogEntry>());
            List<XElement> elements = root.Elements(StringTable.CachedText43()).ToList();
            elements.ForEach(AddRecord);
        }
        public bool LoadFromFile(string path)
        {
            // A failed load returns false at once; a good one only after its elements are loaded.
            bool loaded = XmlStorage.TryLoad(path, StringTable.CachedText0(), StorageKey, out XDocument document);
            if (!loaded) return false;
            XElement root = document.Root;

            LoadFromElement(root);
            return loaded;
        }
        public void LoadFromBytes(byte[] data)
        {
            // Parses the bytes directly, without XmlStorage, so no key or name is involved.
            MemoryStream stream = new MemoryStream(data);
            XDocument document = XDocument.Load(stream);
            XElement root = document.Root;
            LoadFromElement(root);
        }
        public void SaveToFile(string path, string title, DateTime date)
        {
            XDocument document = new XDocument();
            // The root holds the title, then the date formatted by TimeFormatter.ForLog in the
            // element that LoadFromElement reads into Note, then one element per record from
            // ToDetailedXml.
            document.Add(
                new XElement(StringTable.CachedText48(),
                new XElement(StringTable.nle(), title),
                new XElement(StringTable.GetString1028(), TimeFormatter.ForLog(date)),
                Records().Select(record => record.ToDetailedXml())
                )
            );
            XmlStorage.Save(document, path, StringTable.CachedText0(), StorageKey);
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string directory;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IDictionary<string, CatalogBase> catalogues = new Dictionary<string, CatalogBase>();
        public void SetDirectory(string value) { directory = value; }
        /// <summary>
        /// The catalogue of a profile: a file of the profile's name in the directory, otherwise
        /// the built-in catalogue of that profile.
        /// </summary>
        public EntryBuilder Load(string name)
        {
            // SetDirectory must come first, because a null directory makes Path.Combine throw. A
            // null name becomes empty, so the path is the directory itself. File.Exists is false
            // for a directory, so the built-in branch is taken.
            string path = Path.Combine(directory, name ?? string.Empty);
            if (!File.Exists(path))
            {
                // Replaces the held catalogues with AppConfig.GetDefaults() before the lookup,
                // discarding any set through WithCatalog.
                WithCatalog(AppConfig.GetDefaults());
                return WithProfile(name);
            }
            EntryBuilder loaded = new EntryBuilder();
            // The result of LoadFromFile is ignored, so a file that fails to load yields a builder
            // with no records.
            loaded.LoadFromFile(path);
            return loaded;
        }
        /// <summary>
        /// All built-in entries, each marked with its profile as source, so FilterByName picks a
        /// profile's entries.
        /// </summary>
        public void InitData(IDictionary<string, CatalogBase> defaults)
        {
            // Each copy takes the display, ident, both factors and unit from the built-in entry.
            // It uses the profile key as source, and passes null and an empty string as the
            // remaining two arguments.
            SetRecords(defaults.SelectMany(pair => pair.Value.Entries().Select(entry => new CatalogEntry(entry.GetDisplay(), entry.GetIdent(), entry.GetFactorPpm(), entry.GetFactorMgm3(), pair.Key, entry.GetUnit(), null, string.Empty))).ToList());
        }
        public void WithCatalog(IDictionary<string, CatalogBase> definitions) { catalogues = definitions; }
        public EntryBuilder WithProfile(string name)
        {
            CatalogBase catalogue;
            // Unknown or null names yield an empty list. A known name gets a new list copied from
            // the catalogue's entries, so adding to it leaves the catalogue unchanged.
            return new EntryBuilder(catalogues.TryGetValue(name ?? string.Empty, out catalogue) ? new List<CatalogEntry>(catalogue.Entries()) : new List<CatalogEntry>());
        }
        private void AddRecord(XElement element)
        {
            Records().Add(new CatalogEntry(element));
        }
    }
}

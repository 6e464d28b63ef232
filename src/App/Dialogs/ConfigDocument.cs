using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using App.Hosting;
using Core;

namespace App.Dialogs
{
    /// <summary>
    /// The device configuration being edited: one value per field, read from and written to the
    /// device's configuration file. The values loaded last are kept to tell edits apart.
    /// </summary>
    public class ConfigDocument
    {
        private const int Count = 24;
        private string[] values = new string[Count];
        private string[] loaded;

        public void LoadFrom(DeviceSession session)
        {
            values = DeviceFile.Values(DeviceFile.Read(DeviceFile.Configuration(session)), Count);
            loaded = (string[])values.Clone();
        }

        public void SaveTo(DeviceSession session)
        {
            DeviceFile.Write(DeviceFile.Configuration(session), DeviceFile.ToElement(values));
            loaded = (string[])values.Clone();
        }

        /// <summary>Removing the file makes the device restore its default configuration, which is then read.</summary>
        public void ReloadFrom(DeviceSession session)
        {
            DeviceFile.Configuration(session).Remove();
            LoadFrom(session);
        }

        public void RevertDocument()
        {
            if (loaded != null) values = (string[])loaded.Clone();
        }

        public void ImportDocument(XDocument document) => values = DeviceFile.Values(document.Root, Count);

        public XDocument ExportDocument() => new XDocument(DeviceFile.ToElement(values));

        public bool HasDocument() => loaded != null;

        public bool IsModified() => loaded != null && !values.SequenceEqual(loaded);

        public bool HasPendingChanges() => IsModified();

        public string Title() => values[0];
        public void SetTitle(string v) => values[0] = v;
        public bool Enabled { get => bool.Parse(values[1]); set => Set(1, value); }
        public double Scale { get => Number(2); set => Set(2, value); }
        public ChannelKind Mode() => (ChannelKind)Number(3);
        public void SetMode(ChannelKind v) => Set(3, (int)v);
        public CategoryKind Category() => (CategoryKind)Number(4);
        public void SetCategory(CategoryKind v) => Set(4, (int)v);
        public uint Revision() => (uint)Number(5);
        public void SetRevision(uint v) => Set(5, v);
        public bool Visible() => bool.Parse(values[6]);
        public void SetVisible(bool v) => Set(6, v);
        public EncodingKind Encoding() => (EncodingKind)Number(7);
        public void SetEncoding(EncodingKind v) => Set(7, (int)v);
        public QualityKind Quality() => (QualityKind)Number(8);
        public void SetQuality(QualityKind v) => Set(8, (int)v);
        public bool Muted() => bool.Parse(values[9]);
        public void SetMuted(bool v) => Set(9, v);
        public uint Width() => (uint)Number(10);
        public void SetWidth(uint v) => Set(10, v);
        public uint Height() => (uint)Number(11);
        public void SetHeight(uint v) => Set(11, v);
        public bool ShowHints() => bool.Parse(values[12]);
        public void SetShowHints(bool v) => Set(12, v);
        public double OffsetX() => Number(13);
        public void SetOffsetX(double v) => Set(13, v);
        public double OffsetY() => Number(14);
        public void SetOffsetY(double v) => Set(14, v);
        public byte Level() => (byte)Number(15);
        public void SetLevel(byte v) => Set(15, v);
        public double Delay() => Number(16);
        public void SetDelay(double v) => Set(16, v);
        public double Duration() => Number(17);
        public void SetDuration(double v) => Set(17, v);
        public double Volume() => Number(18);
        public void SetVolume(double v) => Set(18, v);
        public string Author() => values[19];
        public void SetAuthor(string v) => values[19] = v;
        public string Language() => values[20];
        public void SetLanguage(string v) => values[20] = v;
        public string Theme() => values[21];
        public void SetTheme(string v) => values[21] = v;
        public string Locale() => values[22];
        public void SetLocale(string v) => values[22] = v;
        public string Region() => values[23];
        public void SetRegion(string v) => values[23] = v;

        private double Number(int index) => double.Parse(values[index], CultureInfo.InvariantCulture);

        private void Set(int index, object value) => values[index] = Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The device files behind the editor documents. A document is a root element whose children
    /// hold one value each, in field order.
    /// </summary>
    internal static class DeviceFile
    {
        internal static ItemState Configuration(DeviceSession session) => session.GetMemoryMap().GetMainTable();

        internal static ItemState Settings(DeviceSession session) => session.GetMemoryMap().GetAuxTable();

        internal static ItemState Entries(DeviceSession session) => session.GetMemoryMap().GetStatusTable();

        internal static XElement Read(ItemState item)
        {
            item.Download();
            return item.GetXmlRoot();
        }

        internal static void Write(ItemState item, XElement root)
        {
            item.SetPayload(root.ToString());
            item.Upload();
        }

        internal static string[] Values(XElement root, int count)
        {
            string[] result = new string[count];
            List<XElement> elements = root.Elements().ToList();
            for (int i = 0; i < count && i < elements.Count; i++) result[i] = elements[i].Value;
            return result;
        }

        internal static XElement ToElement(IEnumerable<object> values) => new XElement(StringTable.CachedText48(), values.Select((value, i) => new XElement(string.Format(StringTable.GetString1038(), i), value)));
    }
}

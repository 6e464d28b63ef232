/*
 * Represents one named item on a device reached through a DeviceClient, and moves its text to and
 * from the device. The constructor splits the name into a base and an extension at the first dot,
 * and derives three flags from substrings of the base name. Two of those flags gate Upload and
 * Remove. Download rebuilds the item's text from indexed hex chunks, storing it in Content and in
 * Payload (pretty-printed for the XML extension). Upload sends Payload back in chunks sized to the
 * client's frame limits. The comparison methods measure how Payload differs from Content.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using App;
using App.Shared;
using App.Diagnostics;
using App.Hosting;

namespace Core
{
    [DebuggerDisplay("Name: {Name}, {Options}")]
    public class ItemState
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly DeviceClient owner;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string path;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly uint version;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string extension = StringTable.GetString1004();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string fullName = StringTable.CachedText84();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string baseName = StringTable.GetString1005();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly bool firstFlag = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly bool writable = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly bool removable = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool dirty = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int retryDelay = 0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string content = string.Empty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string payload = string.Empty;
        internal ItemState(DeviceClient owner, string path, string fullName, uint version)
        {
            this.owner = owner;
            this.path = path;
            this.fullName = fullName;
            // Split at most once: "a.b.c" gives base "a" and extension "b.c". A name without a dot
            // keeps the default extension from StringTable.
            string[] parts = fullName.Split(new char[] { '.' }, 2);
            baseName = parts[0];
            extension = parts.Length > 1 ? parts[1] : StringTable.GetString1004();
            firstFlag = BaseName().Contains(StringTable.GetString1006());
            writable = BaseName().Contains(StringTable.GetString1007());
            removable = BaseName().Contains(StringTable.GetString1008());
            this.version = version;
        }
        public DeviceClient Owner() { return owner; }
        public string Path() { return path; }
        public string Extension() { return extension; }
        public string DefaultExtension() { return StringTable.GetString1004(); }
        public string XmlExtension() { return StringTable.GetString1009(); }
        public string DefaultKey() { return StringTable.GetString1010(); }
        public string FullName() { return fullName; }
        public string BaseName() { return baseName; }
        public bool HasFirstFlag() { return firstFlag; }
        public bool IsWritable() { return writable; }
        public bool IsRemovable() { return removable; }
        public bool IsDirty() { return dirty; }
        private void SetDirty(bool value) { dirty = value; }
        public int RetryDelay() { return retryDelay; }
        public void SetRetryDelay(int value) { retryDelay = value; }
        public uint Version() { return version; }
        public string Content() { return content; }
        public void SetContent(string value) { content = value; }
        public string Payload() { return payload; }
        public void SetPayload(string value) { payload = value; }
        /// <summary>
        /// Plain string comparison, so an XML item whose Payload Download reformatted counts as
        /// modified even with no edit. HasPayloadChanged compares compacted XML instead.
        /// </summary>
        public bool IsModified() { return Content() != Payload(); }
        public bool HasPayloadChanged()
        {
            // A null or empty Content always counts as changed, whatever Payload holds.
            if (string.IsNullOrEmpty(Content()))
                return true;
            return XmlFormatter.ToCompactXml(Content()) != XmlFormatter.ToCompactXml(Payload());
        }
        public void Download()
        {
            // The client's timeout is raised to 5000 for the download and restored in finally,
            // even when an exchange throws.
            uint timeout = Owner().GetTimeout();
            Owner().SetTimeout(5000u);
            try
            {
                string hex = string.Empty;
                int index = 0;
                Message response;
                while (true)
                {
                    // Indexes start at 0 and rise by one per request, with 3 attempts each. The
                    // first empty reply ends the loop.
                    response = Owner().ExchangeByName(string.Format(StringTable.GetString1011(), Path(), index++), 3);
                    if (string.IsNullOrEmpty(response.GetText()))
                    {
                        break;
                    }
                    hex += response.GetText();
                }
                // The joined hex is decoded once at the end, so where the chunks were split does
                // not matter.
                byte[] data = HexCodec.Decode(hex);
                string text = Encoding.UTF8.GetString(data);
                SetContent(text);
                if (XmlExtension() == Extension())
                    SetPayload(XmlFormatter.ToFormattedXml(text));
                else
                    SetPayload(text);
                // Only this method sets dirty, always to true, and nothing in this class clears
                // it.
                SetDirty(true);
            }
            finally
            {
                Owner().SetTimeout(timeout);
            }
        }
        public void Upload()
        {
            // Writing is allowed only for items whose name marks them writable.
            if (!IsWritable())
                throw new InvalidOperationException(StringTable.GetString1012() + Path() + StringTable.GetString1013());
            string text = Payload();
            if (XmlExtension() == Extension())
                text = XmlFormatter.ToCompactXml(text);
            // Refuses the upload when the value FirstNumber derives from the text is greater than this
            // item's version.
            if (Version() < TextFormatter.FirstNumber(text))
                throw new InvalidOperationException(string.Format(StringTable.GetString1014(), Path(), Version()));
            // One opening request with 3 attempts, then one request per chunk carrying the prefix,
            // then one closing request. The chunk and closing requests get a single attempt each.
            Owner().ExchangeByName(StringTable.GetString1015() + Path(), 3);
            string prefix = StringTable.GetString1016() + Path() + StringTable.CachedText133();
            int prefixLength = prefix.Length;
            // Example: if header size plus payload limit is 64 and the prefix is 20 characters,
            // available is 44 and chunkSize is (44 - 1) / 2 * 2 = 42. That is even, so each chunk
            // holds whole hex pairs, and it stays below available.
            int frameSize = DeviceClient.GetHeaderSize() + DeviceClient.GetPayloadLimit();
            int available = frameSize - prefixLength;
            int chunkSize = (available - 1) / 2 * 2;
            byte[] data = Encoding.UTF8.GetBytes(text);
            string remaining = HexCodec.Encode(data);
            while (remaining.Length != 0)
            {
                int length = Math.Min(remaining.Length, chunkSize);
                string chunk = remaining.Substring(0, length);
                remaining = remaining.Substring(length);
                Owner().ExchangeByName(prefix + chunk, 1);
                // RetryDelay is the pause in milliseconds after each chunk; its default of 0 sends
                // chunks back to back.
                System.Threading.Thread.Sleep(RetryDelay());
            }
            Owner().ExchangeByName(StringTable.GetString1017() + Path(), 1);
        }
        public void Remove()
        {
            // Removal is allowed only for items whose name marks them removable.
            if (!IsRemovable())
                throw new InvalidOperationException(StringTable.GetString1012() + Path() + StringTable.GetString1018());
            Owner().ExchangeByName(StringTable.GetString1019() + Path(), 1);
        }
        public string BuildLabel()
        {
            string sessionText = Owner().GetSession().GetName();
            string sessionDetail = Owner().GetSession().GetSerial();
            string time = TimeFormatter.ForFileName(DateTime.Now);
            string name = Path();
            // Joins the session name, session serial, item path and a DateTime.Now timestamp from
            // TimeFormatter.ForFileName with StringTable separators.
            return sessionText + StringTable.CachedText242() + sessionDetail + StringTable.GetString875() + name + StringTable.CachedText242() + time;
        }
        public string GetFormattedPayload()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(Payload());
            return XmlFormatter.ToFormattedXml(builder.ToString());
        }
        public XDocument ParseXml()
        {
            // Only items with the XML extension are parsed; others throw before Payload is read.
            if (XmlExtension() != Extension())
                throw new Exception(StringTable.GetString1020());
            return XDocument.Parse(Payload());
        }
        public XElement GetXmlRoot()
        {
            return ParseXml().Root;
        }
        public class StringValue
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string text = string.Empty;
            public string Text() { return text; }
            public void SetText(string value) { text = value; }
            public int ByteCount()
            {
                // Counts UTF-8 bytes, not characters: "é" is one character but counts 2.
                if (string.IsNullOrEmpty(Text()))
                    return 0;
                return Encoding.UTF8.GetByteCount(Text());
            }
        }
    }
}

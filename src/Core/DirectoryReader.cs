/*
 * Reads a list of entries from a device through a DeviceClient by sending named requests. Ping,
 * ReadText and WriteCommand each wrap one exchange and turn any exception into false, an empty
 * string or nothing. ScanEntries clears the stored list, pings, and does one read. It then
 * requests entries by index 0, 1, 2 and so on until a send fails or the device answers with a
 * particular StringTable text, keeping every earlier answer in order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using App;
using App.Shared;
using App.Diagnostics;
using App.Hosting;

namespace Core
{
    public class DirectoryReader
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly DeviceClient connection;
        private List<string> entries = new List<string>();
        internal DirectoryReader(DeviceClient connection)
        {
            this.connection = connection;
        }
        public DeviceClient Connection() { return connection; }
        public IReadOnlyCollection<string> Entries() { return entries; }
        public string ReadText(int attempts = 1)
        {
            try
            {
                // The attempts count goes to ExchangeByName. Any failure yields string.Empty, so
                // an empty reply and a failed read look the same to the caller.
                return Connection().ExchangeByName(StringTable.GetString1021(), attempts).GetText();
            }
            catch
            {
                return string.Empty;
            }
        }
        public void WriteCommand(string value, int attempts = 1)
        {
            try
            {
                // The value is lowercased before it is appended to the command text.
                Connection().ExchangeByName(StringTable.GetString1022() + value.ToLower(), attempts);
            }
            catch
            {
            }
        }
        public bool Ping()
        {
            try
            {
                Connection().ExchangeByName(StringTable.GetString1023(), 1);
                return true;
            }
            catch
            {
                return false;
            }
        }
        public void ScanEntries()
        {
            entries.Clear();
            if (!Ping())
                return;
            ReadText(1);
            // At most 100 indexed requests. If all 100 return entries without the end text, the
            // loop falls through to the throw below, and the 100 entries stay in the list.
            for (int index = 0; index < 100; index++)
            {
                Message request = new Message(string.Format(StringTable.GetString1024(), index));
                Message response;
                // A failed send ends the scan quietly and keeps the entries gathered so far.
                if (!Connection().TrySendWithRetry(request, out response, 1))
                    return;
                if (StringTable.GetString865() == response.GetText())
                    return;
                entries.Add(response.GetText());
            }
            throw new Exception(StringTable.GetString1025());
        }
    }
}

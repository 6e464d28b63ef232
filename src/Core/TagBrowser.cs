using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using App;
using App.Diagnostics;
using App.Hosting;
using Configuration;
using App.Balance;

namespace Core
{
    public class TagBrowser
    {
        /// <summary>
        /// Inner reference to outer class
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly DeviceClient owner;

        /// <summary>
        /// Internally stored entries with device information
        /// </summary>
        private ConfigSection cache = null;

        /// <summary>
        /// Last call on this
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime lastRefresh = DateTime.MinValue;

        /// <summary>
        /// Constructor
        /// </summary>
        internal TagBrowser(DeviceClient client)
        {
            owner = client;
        }

        public DeviceClient GetOwner() => owner;
        /// <summary>
        /// Without a cache a fresh empty section is returned each call and not stored, so additions
        /// to it are lost.
        /// </summary>
        public ConfigSection GetCache() => cache ?? new ConfigSection(GetCacheKey());
        /// <summary>
        /// The key depends on the device name and serial read through the session, so it changes
        /// when another device is attached.
        /// </summary>
        public string GetCacheKey() => this.GetOwner().GetSession().ReadName() + StringTable.GetString927() + this.GetOwner().GetSession().ReadSerial();

        public void ClearCache() => cache = null;

        public DateTime GetLastRefresh() => lastRefresh;
        private void SetLastRefresh(DateTime value) => lastRefresh = value;
        public TimeSpan GetRefreshAge() => DateTime.Now - GetLastRefresh();

        public ConfigSection BrowseByPrefixes(params string[] prefixes)
        {
            // create the return value
            ConfigSection result = new ConfigSection(GetCacheKey() + StringTable.GetString1000());

            // filter info
            BrowseFilter filter;
            filter.Prefixes = prefixes;

            // collect the device information
            if (cache == null)
            {
                cache = new ConfigSection(GetCacheKey());

                // loop will read one entry at a time and interpret the result
                int index;
                // Entries are read by index until the end marker; reaching 200 without it counts
                // as an error and the partial cache is kept.
                for (index = 0; index < 200; index++)
                {
                    // Each entry read allows three attempts.
                    Message answer = this.GetOwner().ExchangeByName(StringTable.GetString1001() + index.ToString(), 3);

                    // end condition
                    if (StringTable.GetString865() == answer.GetText()) break;

                    Reading reading = Reading.Parse(answer.GetText());
                    cache.Add(reading);
                }

                // After a break index stays below 200, so this fires only when the loop ran out
                // without seeing the end marker.
                if (!(index < 200)) throw new Exception(StringTable.GetString1002());
            }

            // refresh the matching entries
            for (int i = 0; i < cache.Count(); i++)
            {
                // With no prefixes every cached entry matches and is read again.
                if (!MatchesFilter(cache.GetAt(i).GetName(), ref filter)) continue;

                // Entries are read again by their cache position, so the cache order must match
                // the device index order.
                Message answer = this.GetOwner().ExchangeByName(StringTable.GetString1001() + i.ToString(), 3);

                // end condition
                if (StringTable.GetString865() == answer.GetText()) break;

                Reading reading = Reading.Parse(answer.GetText());
                // Refreshed readings are added to the cache again while the loop bound is read
                // from its count each pass.
                cache.Add(reading);

                // refresh the output also.
                result.Add(reading);
            }

            // last call
            this.SetLastRefresh(DateTime.Now);

            // return the sublist requested
            return result;
        }
        public void LoadFromXml(XElement element)
        {
            cache = new ConfigSection(GetCacheKey());
            cache.Load(element);
            // The name is reset after loading so the section carries the current device key
            // whatever the XML contained.
            cache.SetName(GetCacheKey());
            this.SetLastRefresh(DateTime.Now);
        }
        private static bool MatchesFilter(string name, ref BrowseFilter filter)
        {
            // An empty prefix list means no filter at all.
            if (filter.Prefixes.Length == 0) return true;
            else
            {
                foreach (string prefix in filter.Prefixes)
                {
                    // Prefixes use the default culture-sensitive StartsWith, so matching is
                    // case-sensitive.
                    if (name.StartsWith(prefix)) return true;
                }
            }
            return false;
        }
        [StructLayout(LayoutKind.Auto)]
        private struct BrowseFilter { public string[] Prefixes; }
    }
}

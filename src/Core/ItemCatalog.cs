using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using App;
using App.Diagnostics;
using App.Hosting;

namespace Core
{
    public class ItemCatalog
    {
        /// <summary>
        /// Reference to the owning client.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly DeviceClient owner;

        /// <summary>
        /// Internal collection of objects.
        /// </summary>
        private List<Item> items = new List<Item>();
        internal ItemCatalog(DeviceClient client)
        {
            owner = client;
        }

        public DeviceClient GetOwner() => owner;
        public IReadOnlyCollection<Item> GetItemsList() => items;

        public void Rescan()
        {
            List<Item> found = new List<Item>();

            // Items are loaded by consecutive index until Load returns null; more than 1000 counts
            // as an error.
            while (true)
            {
                // end condition
                if (1000 < found.Count) throw new Exception(StringTable.GetString1003());

                // try to generate the obj
                Item item = Item.Load(this.GetOwner(), found.Count);

                // end condition
                if (null == item) break;

                // add it to the list
                found.Add(item);
            }
            // The new list replaces the old one only after a full successful scan, so a failure
            // keeps the previous items.
            items = found;
        }

        /// <summary>
        /// Lists the names of all collected items, each name once.
        /// </summary>
        public IReadOnlyCollection<string> GetUniqueNames()
        {
            List<string> found = new List<string>();

            // loop all collected items
            foreach (Item item in this.GetItemsList())
            {
                // Order of first appearance is kept; Contains makes this quadratic in the item
                // count.
                if (!found.Contains(item.GetName())) found.Add(item.GetName());
            }

            // return result
            return found;
        }

        public IReadOnlyCollection<string> GetAllDescriptions()
        {
            List<string> found = new List<string>();

            // loop all collected items
            foreach (Item item in this.GetItemsList())
            {
                // Unlike GetUniqueNames this collects descriptions, including duplicates.
                found.Add(item.GetDescription());
            }

            // return result
            return found;
        }
        public IReadOnlyCollection<Item> FindByName(string name)
        {
            return FilterByName(this.GetItemsList(), name);
        }

        public IReadOnlyCollection<Item> FindContaining(string text)
        {
            return FilterContaining(this.GetItemsList(), text);
        }
        public static IReadOnlyCollection<Item> FilterByName(IReadOnlyCollection<Item> list, string name)
        {
            List<Item> found = new List<Item>();

            foreach (var item in list)
            {
                // Exact, case-sensitive comparison of names.
                if (item.GetName() == name) found.Add(item);
            }
            return found;
        }

        public static IReadOnlyCollection<Item> FilterContaining(IReadOnlyCollection<Item> list, string text)
        {
            List<Item> found = new List<Item>();

            foreach (var item in list)
            {
                // Case-insensitive substring match on the description; an empty text matches every
                // item.
                if (-1 != item.GetDescription().IndexOf(text, StringComparison.OrdinalIgnoreCase)) found.Add(item);
            }
            return found;
        }
    }
}

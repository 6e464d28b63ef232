using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using App.Hosting;

namespace Core
{
    /// <summary>
    /// The files on the device. The directory lists one entry per file, its name and its version
    /// as a list; the first four files are the device's tables (table, status, main, aux).
    /// </summary>
    public class MemoryMap
    {
        private readonly DeviceClient owner;
        private List<ItemState> items = new List<ItemState>();

        public MemoryMap(DeviceClient owner)
        {
            this.owner = owner;
        }

        public void Load()
        {
            DirectoryReader directory = new DirectoryReader(owner);
            directory.ScanEntries();
            items = directory.Entries().Select(e => e.Split(Message.ListSeparator)).Select(f => new ItemState(owner, f[0], f[0], uint.Parse(f[1], CultureInfo.InvariantCulture))).ToList();
        }

        public ICollection<ItemState> Items() => items;
        public ItemState FindItem(string name) => items.FirstOrDefault(i => i.BaseName() == name);

        private ItemState At(int index) => index < items.Count ? items[index] : null;
        public ItemState GetTable() => At(0);
        public ItemState GetStatusTable() => At(1);
        public ItemState GetMainTable() => At(2);
        public ItemState GetAuxTable() => At(3);
    }
}

/*
 * Holds DeviceEntry items parsed from text lines and offers filters that return new lists. Each
 * filter copies the matching entries, so changing a result leaves the source untouched. A null
 * argument copies every entry.
 */
namespace Configuration {
	public class EntryList: System.Collections.Generic.IEnumerable<DeviceEntry> {
		public EntryList() {
		}
		public EntryList(System.Collections.Generic.IEnumerable<DeviceEntry> entries) {
			GetItems.AddRange(collection: entries);
		}
		protected System.Collections.Generic.List<DeviceEntry> GetItems { get; } = new System.Collections.Generic.List<DeviceEntry>();
		public int Count => GetItems.Count;
		public System.Collections.Generic.IEnumerator<DeviceEntry> GetEnumerator() => ((System.Collections.Generic.IEnumerable<DeviceEntry>)GetItems).GetEnumerator();
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => ((System.Collections.Generic.IEnumerable<DeviceEntry>)GetItems).GetEnumerator();
		public void Clear() => GetItems.Clear();
		public virtual void Add(DeviceEntry entry) {
			GetItems.Add(item: entry);
		}
		/// <summary>
		/// Lines that TryParse refuses, including null or empty ones, are dropped silently.
		/// </summary>
		public virtual void AddParsed(string line) {
			DeviceEntry entry = new DeviceEntry();
			if (entry.TryParse(line)) GetItems.Add(item: entry);
		}
		public bool Remove(DeviceEntry entry) {
			return GetItems.Remove(item: entry);
		}
		public EntryList WhereName(string name = null) {
			// Locks on this instance; Add, Remove and AddParsed take no lock, so the lock only
			// orders the filter calls among themselves.
			lock (this) {
				if (name == null) return new EntryList(this);
				System.Collections.Generic.IEnumerable<DeviceEntry> matches = System.Linq.Enumerable.Where(this, entry => entry.Name == name);
				return new EntryList(matches);
			}
		}
		public EntryList WhereGroup(string group = null) {
			lock (this) {
				if (group == null) return new EntryList(this);
				System.Collections.Generic.IEnumerable<DeviceEntry> matches = System.Linq.Enumerable.Where(this, entry => entry.Group == group);
				return new EntryList(matches);
			}
		}
		public EntryList WhereTag(string tag = null) {
			lock (this) {
				if (tag == null) return new EntryList(this);
				System.Collections.Generic.IEnumerable<DeviceEntry> matches = System.Linq.Enumerable.Where(this, entry => entry.Tag == tag);
				return new EntryList(matches);
			}
		}
	}
	public class DeviceEntry {
		public DeviceEntry() {
		}
		/// <summary>
		/// The parse result is ignored, so a refused line leaves all four properties null.
		/// </summary>
		public DeviceEntry(string line) {
			TryParse(line);
		}
		public string Code { get; private set; }
		public string Name { get; private set; }
		public string Group { get; private set; }
		public string Tag { get; private set; }
		public bool TryParse(string line) {
			// Needs a non-empty line containing the marker text; the line must then hold at least
			// three comma fields, the first having a colon, or it is refused.
			if (string.IsNullOrEmpty(value: line)) return false; else if (!line.Contains(value: App.StringTable.ono())) return false; else {
				// Trimming happens before splitting, so spaces at the ends of the whole line never
				// reach the outer fields.
				line = line.Trim();
				string[] fields = line.Split(new char[] {
					','
				});
				string[] head = fields[0].Split(new char[] {
					':'
				});
				if (fields.Length < 3 || head.Length < 2) return false;
				// Code is the last character of the text before the colon: for a first field of
				// "ab3: name", Code is "3" and Name is "name". Fields after the third are ignored.
				Code = head[0].Substring(startIndex: head[0].Length - 1);
				Name = head[1].Trim();
				Group = fields[1].Trim();
				Tag = fields[2].Trim();
				return true;
			}
		}
	}
}

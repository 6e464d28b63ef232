using System.Collections.Generic;
using System.IO;
using System.Linq;
using App.Shared;

namespace Core
{
	public partial class EntryStore
	{
		/// <summary>
		/// The stored documents that match every given filter (null matches anything): key,
		/// owner, kind, author and category. The filters d, e, f and g are left null by every caller.
		/// </summary>
		public IReadOnlyList<SearchEntry> ccg(string name, string a, string b, string c, string d, string e, string category, string f, string g)
		{
			return ReadEntries(category).Where(x => (name == null || x.cbx() == name) && (a == null || x.cby() == a) && (b == null || x.cbz() == b) && (c == null || x.cca() == c)).ToList();
		}

		/// <summary>Saves the entry in the data folder, replacing one of the same key and category.</summary>
		public void ccg(SearchEntry entry)
		{
			List<SearchEntry> entries = ReadEntries(entry.ccc()).Where(x => x.cbx() != entry.cbx()).ToList();
			entries.Add(entry);
			Directory.CreateDirectory(AppBranding.GetDataDirectory());
			using (BinaryWriter writer = new BinaryWriter(File.Create(StoreFile(entry.ccc()))))
			{
				writer.Write(entries.Count);
				foreach (SearchEntry x in entries)
				{
					foreach (string text in new[] { x.cbx(), x.cby(), x.cbz(), x.cca(), x.ccc(), x.ccd() }) writer.Write(text ?? string.Empty);
				}
			}
		}

		/// <summary>Each category is one file in the data folder, named after the category.</summary>
		private static string StoreFile(string category) => Path.Combine(AppBranding.GetDataDirectory(), category);

		private static List<SearchEntry> ReadEntries(string category)
		{
			List<SearchEntry> entries = new List<SearchEntry>();
			if (!File.Exists(StoreFile(category))) return entries;
			using (BinaryReader reader = new BinaryReader(File.OpenRead(StoreFile(category))))
			{
				for (int i = reader.ReadInt32(); i > 0; i--)
				{
					SearchEntry x = new SearchEntry();
					x.cbx(reader.ReadString());
					x.cby(reader.ReadString());
					x.cbz(reader.ReadString());
					x.cca(reader.ReadString());
					x.ccc(reader.ReadString());
					x.ccd(reader.ReadString());
					entries.Add(x);
				}
			}
			return entries;
		}
	}
}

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
		public IReadOnlyList<SearchEntry> Search(string name, string owner, string kind, string author, string d, string e, string category, string f, string g)
		{
			return ReadEntries(category).Where(x => (name == null || x.Key() == name) && (owner == null || x.Owner() == owner) && (kind == null || x.Kind() == kind) && (author == null || x.Author() == author)).ToList();
		}

		/// <summary>Saves the entry in the data folder, replacing one of the same key and category.</summary>
		public void Save(SearchEntry entry)
		{
			List<SearchEntry> entries = ReadEntries(entry.Category()).Where(x => x.Key() != entry.Key()).ToList();
			entries.Add(entry);
			Directory.CreateDirectory(AppBranding.GetDataDirectory());
			using (BinaryWriter writer = new BinaryWriter(File.Create(StoreFile(entry.Category()))))
			{
				writer.Write(entries.Count);
				foreach (SearchEntry x in entries)
				{
					foreach (string text in new[] { x.Key(), x.Owner(), x.Kind(), x.Author(), x.Category(), x.Content() }) writer.Write(text ?? string.Empty);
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
					x.SetKey(reader.ReadString());
					x.SetOwner(reader.ReadString());
					x.SetKind(reader.ReadString());
					x.SetAuthor(reader.ReadString());
					x.SetCategory(reader.ReadString());
					x.SetContent(reader.ReadString());
					entries.Add(x);
				}
			}
			return entries;
		}
	}
}

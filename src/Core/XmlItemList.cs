/*
 * Holds CatalogEntry items, copying each through the CatalogEntry copy constructor when built from
 * another list, and converts them to and from XElement lists. Lookups and merging match entries by
 * their GetDisplay text, while FindSame and CompareWith use Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Core
{
	public class XmlItemList : List<CatalogEntry>
	{
		public XmlItemList()
		{
		}

		public XmlItemList(XmlItemList entries)
		{
			foreach (CatalogEntry entry in entries)
			{
				Add(new CatalogEntry(entry));
			}
		}

		public XmlItemList(IList<CatalogEntry> entries)
		{
			foreach (CatalogEntry entry in entries)
			{
				Add(new CatalogEntry(entry));
			}
		}

		public XmlItemList Clone()
		{
			return new XmlItemList(this);
		}

		/// <summary>
		/// Matches on display text only, so an entry with equal text but different contents still
		/// counts as present.
		/// </summary>
		public bool ContainsKey(CatalogEntry other)
		{
			foreach (CatalogEntry entry in this)
			{
				if (entry.GetDisplay() == other.GetDisplay())
					return true;
			}

			return false;
		}

		public List<XElement> ToXElements()
		{
			List<XElement> elements = new List<XElement>();
			foreach (CatalogEntry entry in this)
				elements.Add(entry.ToXml());
			return elements;
		}

		public List<XElement> ToIndexedXElements()
		{
			List<XElement> elements = new List<XElement>();
			for (int index = 0; index < Count; index++)
			{
				elements.Add(base[index].ToIndexedXml(index));
			}

			return elements;
		}

		public void AddFromXElements(List<XElement> elements)
		{
			for (int index = 0; index < elements.Count; index++)
				Add(new CatalogEntry(elements[index]));
		}

		public CatalogEntry FindByKey(string key)
		{
			foreach (CatalogEntry entry in this)
			{
				if (entry.GetDisplay() == key)
					return entry;
			}

			return null;
		}

		public CatalogEntry FindSame(CatalogEntry other)
		{
			foreach (CatalogEntry entry in this)
			{
				if (entry.Equals(other))
					return entry;
			}

			return null;
		}

		/// <summary>
		/// Returns -1 or 1 when lengths differ (3 versus 5 gives -1), 1 on the first positional
		/// Equals mismatch, and otherwise checks by key.
		/// </summary>
		public int CompareWith(XmlItemList other)
		{
			if (Count != other.Count)
				return Count < other.Count ? -1 : 1;
			else
			{
				for (int index = 0; index < Count; index++)
				{
					if (!base[index].Equals(other[index]))
						return 1;
				}

				foreach (CatalogEntry entry in this)
				{
					// FindByKey returns the first entry with this text, so duplicate texts in
					// other decide which one is compared.
					CatalogEntry match = other.FindByKey(entry.GetDisplay());
					if (match == null)
						return 1;
					if (!entry.Equals(match))
						return 2;
				}

				return 0;
			}
		}

		/// This method adds all of the unique elements from the given list to
		/// this class.
		public void MergeFrom(XmlItemList list)
		{
			AddRange(list);
			// Remove all of the duplicates.
			List<CatalogEntry> unique = this.GroupBy(entry => entry.GetDisplay()).Select(group => group.First()).ToList();
			Clear();
			AddRange(unique);
		}
	}
}

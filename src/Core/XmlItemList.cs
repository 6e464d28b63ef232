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

		/// <summary>
		/// Each entry is rebuilt through the CatalogEntry constructor rather than sharing
		/// references.
		/// </summary>
		public XmlItemList(XmlItemList qlist)
		{
			foreach (CatalogEntry q in qlist)
			{
				Add(new CatalogEntry(q));
			}
		}

		public XmlItemList(IList<CatalogEntry> qlist)
		{
			foreach (CatalogEntry q in qlist)
			{
				Add(new CatalogEntry(q));
			}
		}

		public XmlItemList Clone()
		{
			XmlItemList q = new XmlItemList(this);
			return q;
		}

		public bool ContainsKey(CatalogEntry cons)
		{
			foreach (CatalogEntry q in this)
			{
				if (q.GetDisplay() == cons.GetDisplay())
					return true;
			}

			return false;
		}

		public List<XElement> ToXElements()
		{
			List<XElement> qlist = new List<XElement>();
			foreach (CatalogEntry q in this)
				qlist.Add(q.ToXml());
			return qlist;
		}

		public List<XElement> ToIndexedXElements()
		{
			List<XElement> qlist = new List<XElement>();
			for (int q = 0; q < Count; q++)
			{
				qlist.Add(base[q].ToIndexedXml(q));
			}

			return qlist;
		}

		public void AddFromXElements(List<XElement> ql)
		{
			for (int q = 0; q < ql.Count; q++)
				Add(new CatalogEntry(ql[q]));
		}

		/// <summary>
		/// Returns the first entry whose key matches, or null when none does.
		/// </summary>
		public CatalogEntry FindByKey(string ql)
		{
			foreach (CatalogEntry q in this)
			{
				if (q.GetDisplay() == ql)
					return q;
			}

			return null;
		}

		public CatalogEntry FindSame(CatalogEntry ql)
		{
			foreach (CatalogEntry q in this)
			{
				if (q.Equals(ql))
					return q;
			}

			return null;
		}

		/// <summary>
		/// Returns -1 or 1 when the counts differ, 1 on the first positional mismatch, and
		/// otherwise checks each entry against the first entry in the other list with the same key.
		/// </summary>
		public int CompareWith(XmlItemList vl)
		{
			if (Count != vl.Count)
				return Count < vl.Count ? -1 : 1;
			else
			{
				for (int q = 0; q < Count; q++)
				{
					if (!base[q].Equals(vl[q]))
						return 1;
				}

				foreach (CatalogEntry q in this)
				{
					CatalogEntry ql = vl.FindByKey(q.GetDisplay());
					if (ql == null)
						return 1;
					if (!q.Equals(ql))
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
			List<CatalogEntry> vlist = this.GroupBy(q => q.GetDisplay()).Select(q => q.First()).ToList();
			Clear();
			AddRange(vlist);
		}
	}
}

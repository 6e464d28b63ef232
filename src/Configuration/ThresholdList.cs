/*
 * Reads Threshold entries from the matching child elements of a container element, writes them
 * back inside a container named from the element name, and finds entries by label.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Configuration
{
	[DefaultMember("Item")]
	public class ThresholdList : System.Collections.ObjectModel.Collection<Threshold>
	{
		public ThresholdList()
		{

		}
		public ThresholdList(XElement el)
		{
			LoadItems(el);
		}
		public void LoadItems(XElement el)
		{
			// Only direct children with that name are read, and they are appended, so reloading a
			// filled list adds duplicates.
			IEnumerable<XElement> sels = el.Elements(Threshold.ElementName());

			foreach (XElement ie in sels)
			{
				Threshold sh = new Threshold(ie);
				Add(sh);
			}
		}

		public XElement ToElement()
		{
			string name = Threshold.ElementName() + App.StringTable.oud();
			return new XElement(name, 
				from i in this select i.ToElement());
		}

		/// <summary>
		/// Returns the first ordinal label match, or null when none matches.
		/// </summary>
		public Threshold Find(string name)
		{
			foreach (var i in this)
			{
				if (i.Label() == name)
					return i;
			}
			return null;
		}
	}
}

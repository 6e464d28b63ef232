using System.Collections.ObjectModel;
using System.Xml.Linq;

namespace Configuration
{
	/// <summary>The child elements of one profile section.</summary>
	public class RangeSet : Collection<XElement>
	{
		public void LoadItems(XElement element)
		{
			foreach (XElement child in element.Elements()) Add(child);
		}
	}
}

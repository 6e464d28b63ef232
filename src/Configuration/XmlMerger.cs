using System.Xml.Linq;

namespace Configuration
{
	public static class XmlMerger
	{
		/// <summary>
		/// Merges the children of the element into the XML text: each replaces the root's first
		/// child of the same name, or is added when the root has none.
		/// </summary>
		public static void Merge(ref string content, XElement element)
		{
			XElement root = XElement.Parse(content);
			foreach (XElement child in element.Elements())
			{
				XElement existing = root.Element(child.Name);
				if (existing != null) existing.ReplaceWith(child);
				else root.Add(child);
			}
			content = root.ToString();
		}
	}
}

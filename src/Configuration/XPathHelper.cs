using System;
using System.Collections;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Configuration
{
	public static class XPathHelper
	{
		/// <summary>
		/// The text the path selects from the element: the value of the first node selected, the
		/// result itself for a number, text or truth value, null when nothing is selected.
		/// </summary>
		public static string SelectText(XElement element, string path)
		{
			object result = element.XPathEvaluate(path);
			if (!(result is IEnumerable nodes) || result is string) return Convert.ToString(result);
			object first = nodes.Cast<object>().FirstOrDefault();
			return (first as XElement)?.Value ?? (first as XAttribute)?.Value ?? (first as XText)?.Value;
		}
	}
}

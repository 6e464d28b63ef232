using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Configuration
{
	/// <summary>A named list of parameters; a name may occur several times.</summary>
	public class ParameterList
	{
		private string name;

		private readonly List<Parameter> parameters = new List<Parameter>();

		public ParameterList(string name)
		{
			this.name = name;
		}

		public ParameterList(ParameterList other)
		{
			name = other.name;
			parameters.AddRange(other.parameters);
		}

		public string Name() => name;

		public IEnumerable<Parameter> WithName(string name) => parameters.Where(p => p.Name() == name);

		public void Add(Parameter parameter) => parameters.Add(parameter);

		/// <summary>Takes the list name from the element's name attribute and its children as parameters.</summary>
		public void Load(XElement element)
		{
			name = element.Attribute(App.StringTable.CachedText39())?.Value ?? name;
			parameters.AddRange(element.Elements().Select(child => new Parameter(child)));
		}
	}
}

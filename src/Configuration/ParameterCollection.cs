using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Configuration
{
	public class ParameterCollection : IEnumerable<ParameterList>
	{
		private readonly List<ParameterList> lists = new List<ParameterList>();

		/// <summary>The first list of that name, or null.</summary>
		public ParameterList Find(string name) => lists.FirstOrDefault(l => l.Name() == name);

		public void Clear() => lists.Clear();

		public void Add(ParameterList list) => lists.Add(list);

		public IEnumerator<ParameterList> GetEnumerator() => lists.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}

using System;
using System.Xml.Linq;

namespace Configuration
{
	/// <summary>
	/// A named value with its unit, range and flags; the value and the range are kept as text.
	/// </summary>
	public class Parameter
	{
		private readonly string name;

		private readonly string value;

		private readonly string unit;

		private readonly string minimum;

		private readonly string maximum;

		private readonly ParameterFlags flags;

		public Parameter(string name, string value, string unit, string minimum, string maximum, ParameterFlags flags)
		{
			this.name = name;
			this.value = value;
			this.unit = unit;
			this.minimum = minimum;
			this.maximum = maximum;
			this.flags = flags;
		}

		public Parameter(string name, long value, string unit, long minimum, long maximum, ParameterFlags flags)
			: this(name, value.ToString(), unit, minimum.ToString(), maximum.ToString(), flags)
		{
		}

		public Parameter(string name, double value, string unit, double minimum, double maximum, ParameterFlags flags)
			: this(name, value.ToString(), unit, minimum.ToString(), maximum.ToString(), flags)
		{
		}

		public Parameter(string name, bool value, string unit, bool minimum, bool maximum, ParameterFlags flags)
			: this(name, value.ToString(), unit, minimum.ToString(), maximum.ToString(), flags)
		{
		}

		public Parameter(string name, string value, string unit, ParameterFlags flags)
			: this(name, value, unit, null, null, flags)
		{
		}

		/// <summary>
		/// Reads a parameter template: name and value as the profile's variables spell them, the
		/// unit as its header settings, the range as the threshold bounds.
		/// </summary>
		public Parameter(XElement element)
			: this(element.Attribute(App.StringTable.CachedText39()).Value, element.Attribute(App.StringTable.CachedText280())?.Value, element.Attribute(App.StringTable.nlf())?.Value, element.Attribute(App.StringTable.ovf())?.Value, element.Attribute(App.StringTable.ovg())?.Value, ParameterFlags.None)
		{
		}

		public string Name() => name;

		public string Unit() => unit;

		public string Minimum() => minimum;

		public string Maximum() => maximum;

		public ParameterFlags Flags() => flags;
	}
}

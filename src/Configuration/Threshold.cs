/*
 * Stores a label with two doubles and converts them to and from an XML element. The setters are
 * private, so values are set by the constructors or LoadFromElement, and afterwards only the lower
 * bound can change, through SetLowerBound.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Xml.Linq;

namespace Configuration
{
	public class Threshold
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string name;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double stride;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double value;

		public Threshold()
        {

        }
		public Threshold(XElement el)
		{
			LoadFromElement(el);
		}
		public Threshold(string name, double stride, double value)
		{
			Label(name);
			LowerBound(stride);
			UpperBound(value);
		}
		/// <summary>
		/// This is the only public way to change a value after construction.
		/// </summary>
		public void SetLowerBound(double value)
		{
			LowerBound(value);
		}
		public string Label() { return name; }
		private void Label(string value) => name = value;
		public double LowerBound() { return stride; }
		private void LowerBound(double value) => stride = value;
		public double UpperBound() { return value; }
		private void UpperBound(double value) => this.value = value;
		public static string ElementName() { return App.StringTable.ovb(); }
		public static string SecondaryElementName() { return App.StringTable.ovc(); }
		public static string TertiaryElementName() { return App.StringTable.ovd(); }

		public void LoadFromElement(XElement el)
		{
			Label(el.Attribute(App.StringTable.ove()).Value);
			NumberFormatInfo ni = NumberFormatInfo.InvariantInfo;
			// Invariant culture makes "2.5" parse the same under any locale. A missing attribute
			// throws NullReferenceException, and non-numeric text throws FormatException.
			LowerBound(double.Parse(el.Attribute(App.StringTable.ovf()).Value, ni));
			UpperBound(double.Parse(el.Attribute(App.StringTable.ovg()).Value, ni));
		}
		public XElement ToElement()
		{
			// This writes through DecimalFormatter.Format, while loading uses double.Parse with
			// invariant culture, so the text must stay readable by that parser.
			return new XElement(ElementName(),
				new XAttribute(App.StringTable.ove(), Label()),
				new XAttribute(App.StringTable.ovf(), App.Shared.DecimalFormatter.Format(LowerBound())),
				new XAttribute(App.StringTable.ovg(), App.Shared.DecimalFormatter.Format(value))
				);
		}
	}
}

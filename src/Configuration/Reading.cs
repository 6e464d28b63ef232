using System.Globalization;
using App.Shared;

namespace Configuration
{
    /// <summary>
    /// Kind of a reading's value.
    /// </summary>
    public enum ReadingUnit
    {
        None
    }

    /// <summary>
    /// One named value with its unit, as a device or a sensor reports it.
    /// </summary>
    public class Reading
    {
        private readonly string name;
        private readonly string text;
        private readonly double value;
        private readonly string unit;
        private readonly ReadingUnit kind;

        public Reading(string name, string value, string unit, ReadingUnit kind)
        {
            this.name = name;
            this.text = value;
            this.unit = unit;
            this.kind = kind;
            // A text that is not a number keeps NaN as its numeric value.
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out this.value)) this.value = double.NaN;
        }

        public Reading(string name, double value, string unit, ReadingUnit kind) : this(name, DecimalFormatter.Format(value), unit, kind) { }
        public Reading(string name, double value, ReadingUnit kind) : this(name, value, string.Empty, kind) { }
        public Reading(string name, string value, ReadingUnit kind) : this(name, value, string.Empty, kind) { }
        public Reading(string name, bool value, ReadingUnit kind) : this(name, BoolConverter.ToText(value), string.Empty, kind)
        {
            this.value = value ? 1 : 0;
        }

        /// <summary>
        /// Reads the device form: name, value and unit separated by the list separator; the unit may
        /// be left out.
        /// </summary>
        public static Reading Parse(string text)
        {
            string[] fields = text.Split(new char[] { App.Hosting.Message.ListSeparator }, 3);
            return new Reading(fields[0], fields[1], fields.Length > 2 ? fields[2] : string.Empty, ReadingUnit.None);
        }

        public string GetName() => name;
        public double GetValue() => value;
        public string GetText() => text;
    }
}

using System.Globalization;

namespace App.Shared
{
    /// <summary>
    /// Whole numbers as shown to the user.
    /// </summary>
    public static class NumberFormatter
    {
        public static string Format(uint value) => value.ToString(CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// Decimal numbers: the plain form goes to devices and files and reads back with the invariant
    /// culture; the form with a format string is for display.
    /// </summary>
    public static class DecimalFormatter
    {
        public static string Format(double value) => value.ToString("R", CultureInfo.InvariantCulture);
        public static string Format(float value) => value.ToString("R", CultureInfo.InvariantCulture);
        public static string Format(double value, string format) => value.ToString(format, CultureInfo.CurrentCulture);
    }
}

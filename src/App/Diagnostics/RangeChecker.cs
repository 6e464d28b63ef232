namespace App.Diagnostics
{
    public static class RangeChecker
    {
        /// <summary>
        /// True when the value lies within the bounds, both included.
        /// </summary>
        public static bool InRange(double value, double minimum, double maximum) => minimum <= value && value <= maximum;

        /// <summary>
        /// The value limited to the bounds.
        /// </summary>
        public static double Clamp(double value, double minimum, double maximum) => value < minimum ? minimum : (value > maximum ? maximum : value);
    }
}

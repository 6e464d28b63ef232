namespace App.Shared
{
    /// <summary>
    /// Flags as text: ToText gives the framework's True/False, ToFlagText a digit; Parse reads both.
    /// </summary>
    public static class BoolConverter
    {
        public static string ToText(bool value) => value ? bool.TrueString : bool.FalseString;
        public static string ToFlagText(bool value) => value ? 1.ToString() : 0.ToString();
        public static bool Parse(string text) => text == ToFlagText(true) || (bool.TryParse(text, out bool value) && value);
    }
}

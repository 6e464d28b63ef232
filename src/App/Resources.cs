namespace App
{
    /// <summary>
    /// Texts of the template browser. Their data is not in the repository and the text table has
    /// no slice for them, so they read as empty until it has.
    /// </summary>
    internal static class Resources
    {
        public static string Find => string.Empty;
        public static string SavingMsg => string.Empty;
        public static string RowCountFormat => string.Empty;
        public static string StatusItemsFormat => string.Empty;
        public static string StatusSessionPrefix => string.Empty;
        public static string FilterLabel => string.Empty;
        public static string SessionsTitle => string.Empty;
        public static string NoDevices => string.Empty;
    }
}

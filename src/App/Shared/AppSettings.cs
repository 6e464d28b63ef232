namespace App.Shared
{
    /// <summary>
    /// Program settings read outside the windows' own settings hooks.
    /// </summary>
    public static class AppSettings
    {
        /// <summary>
        /// Path of the installer tool, kept in the settings store under the tool's own name; null
        /// while none is set.
        /// </summary>
        public static string InstallerPath()
        {
            string path = null;
            AppBranding.Settings.Exchange(false, SettingsStore.DefaultSection(), StringTable.olt(), ref path);
            return path;
        }
    }
}

using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace App.Shared
{
    /// <summary>
    /// Program identity (title, icon, main window), its data folder and settings store, and the
    /// names and flags of the application log.
    /// </summary>
    public static class AppBranding
    {
        private static readonly Assembly assembly = typeof(AppBranding).Assembly;
        private static SettingsStore settings;

        public static string AssemblyName => assembly.GetName().Name;

        public static string ProcessName => Process.GetCurrentProcess().ProcessName;

        // One stamp per run, so every log file of a run carries the same one.
        public static string SessionStamp { get; } = Process.GetCurrentProcess().Id.ToString();

        public static bool LoggingEnabled => true;

        // The settings file lives in the data folder and is read once per run.
        public static SettingsStore Settings => settings ?? (settings = new SettingsStore(Path.Combine(GetDataDirectory(), AssemblyName)));

        public static string ApplicationTitle() => assembly.GetCustomAttribute<AssemblyProductAttribute>().Product;

        public static string ApplicationVersion() => assembly.GetName().Version.ToString();

        public static Icon ApplicationIcon() => SystemIcons.Application;

        // The first opened form is the main window.
        public static Form GetMainWindow() => Application.OpenForms.Count != 0 ? Application.OpenForms[0] : null;

        public static string GetDataDirectory() => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AssemblyName);

        // Show the splash while the main window starts.
        public static bool SplashEnabled() => true;
    }
}

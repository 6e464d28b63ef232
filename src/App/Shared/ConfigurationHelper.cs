using System;
using System.Collections.Generic;
using System.Linq;
using App.Dialogs;
using Core;

namespace App.Shared
{
    /// <summary>
    /// State shared by the entry editor and the configuration editor: the documents read from the
    /// device, the entry cache, the decimals of each value and the rules the field commits apply.
    /// </summary>
    public static class ConfigurationHelper
    {
        private static ConfigDocument activeSettings;
        private static XmlSettings currentSettings;

        public static ConfigDocument ActiveSettings() => activeSettings;

        public static void SetActiveSettings(ConfigDocument value) => activeSettings = value;

        public static XmlSettings CurrentSettings() => currentSettings;

        public static void SetCurrentSettings(XmlSettings value) => currentSettings = value;

        public static EntryStore PrimaryCache { get; set; }

        public static bool HasCachesLoaded => PrimaryCache?.HasWorkingDocument ?? false;

        public static bool HasActiveConfiguration() => (activeSettings?.HasDocument() ?? false) && (currentSettings?.HasDocument() ?? false);

        public static CatalogEntry DefaultEntry => CatalogEntry.CreateDefault();

        /// <summary>Decimals of the scale value.</summary>
        public static int ScaleDecimals => 3;

        /// <summary>Decimals of the offsets.</summary>
        public static int OffsetDecimals() => 2;

        /// <summary>Decimals of delay and duration.</summary>
        public static int TimingDecimals() => 1;

        /// <summary>Decimals of the volume.</summary>
        public static int VolumeDecimals() => 0;

        public static string FixedPointFormat(int decimals) => "F" + decimals;

        /// <summary>Writes a settings file holding the default entry, in the entry editor's file form.</summary>
        public static void SaveDocument(string path)
        {
            EntryStore store = new EntryStore();
            store.Entries.Add(DefaultEntry);
            XmlStorage.Save(store.BuildDocument(DefaultEntry.GetDisplay()), path, StringTable.CachedText0(), 117971333u);
        }

        public static bool IsWithinToleranceRange(double value) => currentSettings.ToleranceRange.Contains(value);

        public static bool IsNonNegative(double value) => value >= 0;

        /// <summary>At most the limit, allowing half a step of the timing decimals.</summary>
        public static bool IsBelowWithTolerance(double value, double limit) => value <= limit + 0.5 * Math.Pow(10, -TimingDecimals());

        public static bool IsValidLabel(string text) => text.Length <= 16;

        public static bool IsWithinAllowedRange(double value) => currentSettings.PrimaryRange().Contains(value);

        /// <summary>The second offset lies in the secondary range and, added to the first, in the primary one.</summary>
        public static bool IsWithinOffsetRange(double value, double other) => currentSettings.SecondaryRange().Contains(value) && currentSettings.PrimaryRange().Contains(value + other);

        public static bool IsValidShortName(string text) => text.Length > 0 && text.Length <= 8 && text.All(char.IsLetterOrDigit);

        public static bool IsWithinConfiguredRange(double value) => currentSettings.ConfiguredRange().Contains(value);

        /// <summary>A bus slave address: 1 to 247.</summary>
        public static bool IsValidSlaveAddress(byte value) => value >= 1 && value <= 247;
    }
}

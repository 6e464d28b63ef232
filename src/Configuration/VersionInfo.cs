/*
 * Builds a short version string by splitting a stored version text on a separator and rejoining
 * its first two parts.
 */
namespace Configuration {
	internal static class VersionInfo {
		internal static string GetVersionNumber {
			get {
				string[] parts = App.StringTable.CachedText180().Split(new string[] {
					App.StringTable.CachedText181()
				}, System.StringSplitOptions.None);
				string version = parts[0] + App.StringTable.CachedText181() + parts[1];
				return version;
			}
		}
		internal const string Version = "6.03.052";
	}
}

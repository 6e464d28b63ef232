/*
 * Holds a version constant and builds a key from the first two dot-separated pieces of
 * CachedText180().
 */
using App;

namespace Core
{
	internal static class VersionConstants
	{
		internal const string Version = "6.03.052";

		internal static string BuildKey()
		{
			string[] parts = StringTable.CachedText180().Split(new char[1] { '.' });
			string result = parts[0] + StringTable.CachedText181() + parts[1];
			return result;
		}
	}
}

/*
 * Holds a version constant and builds a tag from cached string-table texts.
 */
using System;

namespace Core
{
    internal static class VersionInfo
    {
        internal const string Version = "6.03.052";

        internal static string ComposeVersionTag()
        {
            string[] array = App.StringTable.CachedText180().Split('.');
            // The split text needs at least two dot-separated parts, or indexing array[1] throws.
            string text = array[0] + App.StringTable.CachedText181() + array[1];
            return text;
        }
    }
}

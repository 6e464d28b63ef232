/*
 * Logs an info entry when something opens and another when it closes. Each entry is a cached
 * string-table text followed by this class's full type name.
 */
using System;

namespace Core
{
    public static class UsageReporter
    {
        public static void ReportOpen()
        {
            try
            {
                App.Diagnostics.Logger.Info(App.StringTable.CachedText312() + typeof(UsageReporter).FullName);
            }
            catch (Exception ex)
            {
                // An exception from building or writing the message is passed to LogException
                // instead of propagating.
                App.Diagnostics.Logger.LogException(ex);
            }
        }

        public static void ReportClose()
        {
            try
            {
                App.Diagnostics.Logger.Info(App.StringTable.CachedText313() + typeof(UsageReporter).FullName);
            }
            catch (Exception ex)
            {
                App.Diagnostics.Logger.LogException(ex);
            }
        }
    }
}

/*
 * Logs start and stop entries tagged with this class's full name; a logging failure is passed to
 * LogException in both methods, but only LogStart rethrows it.
 */
using System;
using App;
using App.Diagnostics;

namespace Configuration
{
    public static class TraceLogger
    {
        public static void LogStart()
        {
            try
            {
                Logger.Info(StringTable.CachedText312() + typeof(TraceLogger).FullName);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                // A bare throw keeps the original stack trace of the logging failure.
                throw;
            }
        }
        public static void LogStop()
        {
            try
            {
                Logger.Info(StringTable.CachedText313() + typeof(TraceLogger).FullName);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }
    }
}

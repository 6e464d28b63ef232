/*
 * Writes a start or stop line naming this class through Logger.Info. Any exception from that call
 * goes to Logger.LogException instead of propagating to the caller.
 */
using System;
using App;
using App.Diagnostics;

namespace Core
{
    public static class TraceLogger
    {
        public static void TraceStart()
        {
            try
            {
                Logger.Info(StringTable.CachedText312() + typeof(TraceLogger).FullName);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }
        public static void TraceStop()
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

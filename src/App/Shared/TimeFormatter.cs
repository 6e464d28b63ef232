using System;
using System.Xml;

namespace App.Shared
{
    public static class TimeFormatter
    {
        // The same file-name form as the application log files.
        public static string ForFileName(DateTime time) => time.ToString(StringTable.CachedText158());

        public static string ForLog(DateTime time) => XmlConvert.ToString(time, XmlDateTimeSerializationMode.Local);
    }
}

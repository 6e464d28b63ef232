// Stand-in content for the editor pages' documents: the status, main and aux tables of the link
// device hold the entry list, the configuration and the device settings, in the form the
// program's EntryStore, ConfigDocument and XmlSettings read and write (a root element holding
// one value per field, or the profile name and the entries). The entry list and the configuration
// may be written and removed; a removed one goes back to its first content, as a reset device does.
using System.Collections.Generic;
using System.Linq;
using static DeviceSimulator.Simulator;

namespace DeviceSimulator
{
    public static class EditorDocuments
    {
        /// <summary>Renames and fills files 1 to 3; returns the first content of each by name.</summary>
        public static Dictionary<string, string> Fill(List<string[]> files)
        {
            string flags = T("GetString1007") + T("GetString1008"), xml = "." + T("GetString1009");
            string entry = T("CachedText43");
            string Entry(string display, string ident, string ppm, string mgm3) =>
                "<" + entry + " " + T("GetString1032") + "=\"" + display + "\" " + T("GetString1033") + "=\"" + ident + "\" " + T("GetString1034") + "=\"" + ppm + "\" " + T("GetString1035") + "=\"" + mgm3 + "\" " + T("CachedText39") + "=\"" + ident + "\" />";
            string entries = Root(Element(T("GetString1028"), T("CachedText577")) + Entry(T("CachedText1"), T("CachedText2"), "1", "1") + Entry(T("pol"), T("pom"), "1.2", "1") + Entry(T("poo"), T("pom"), "4", "1"));
            string text = T("CachedText3");
            string configuration = Values(T("CachedText1"), bool.FalseString, "1", "0", "0", "9600", bool.TrueString, "0", "0", bool.FalseString, "4194336", "4194336", bool.FalseString,
                "0", "0", "1", "2", "1", "5", text.Substring(0, 8), text.Substring(0, 4), text.Substring(4, 5), text.Substring(5, 5), text.Substring(6, 5));
            string ids = Items("4194336", "8388672");
            string settings = Values(T("CachedText2076"), "2", "1.5", "-10", "10", "-5", "5", "0", "10", ids, ids);
            files[1] = new[] { "1" + flags + xml, "100", entries };
            files[2] = new[] { "2" + flags + xml, "100", configuration };
            files[3] = new[] { "3" + xml, "100", settings };
            return files.Skip(1).Take(2).ToDictionary(f => f[0], f => f[2]);
        }

        private static string Element(string name, string value) => "<" + name + ">" + value + "</" + name + ">";

        private static string Root(string content) => Element(T("CachedText48"), content);

        private static string Values(params string[] values) => Root(Items(values));

        private static string Items(params string[] values) => string.Concat(values.Select((v, i) => Element(string.Format(T("GetString1038"), i), v)));
    }
}

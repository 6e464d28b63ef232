// Stand-in for the three external programs the tool runners start, which cannot be had here. It is
// started under the name and with the command line each runner builds, and tells them apart by that
// command line, whose parts it takes from App's own StringTable by reflection (App.exe or App.dll must
// lie beside it). The device tool (Configuration.ToolRunner): with onq() it lists two devices, one line
// each in the form DeviceEntry parses, among lines without the marker; with ons() code ohl() target ...
// it exits 0 for a listed device's code and 2 for any other. The installer (Core.InstallerRunner): the olr()
// command line names the input copy and the output file; it appends the input to the output and exits
// 0, or exits 1 for an empty input. The flashing tool (Core.ToolRunner): a command line starting with
// RootArgPrefix() is written back to standard output, exit code 0. Anything else exits 3.
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

static class Program
{
    static readonly Type table = Assembly.Load("App").GetType("App.StringTable");

    static string T(string name) => Spaced((string)table.GetMethod(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null));

    static string Spaced(string text) => string.Join(" ", text.Replace("\"", "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries));

    static int Main(string[] args)
    {
        string line = string.Join(" ", args);
        string marker = T("ono");
        if (line == T("onq"))
        {
            Console.WriteLine(T("onq"));
            Console.WriteLine(marker + "A: d1, g1, t1");
            Console.WriteLine();
            Console.WriteLine(marker + "B: d2, g2, t2");
            return 0;
        }
        if (line.StartsWith(T("ons")))
        {
            string rest = line.Substring(T("ons").Length);
            string code = rest.Substring(0, Math.Max(0, rest.IndexOf(T("ohl")))).Trim();
            return code == "A" || code == "B" ? 0 : 2;
        }
        Match install = Regex.Match(line, "^" + Regex.Replace(Regex.Escape(T("olr")), @"\\\{\d}", "(.*)") + "$");
        if (install.Success && install.Groups.Count > 2 && File.Exists(install.Groups[1].Value))
        {
            string content = File.ReadAllText(install.Groups[1].Value);
            if (content.Length == 0) return 1;
            File.AppendAllText(install.Groups[2].Value, content);
            return 0;
        }
        if (line.StartsWith(T("RootArgPrefix")))
        {
            Console.WriteLine(line);
            return 0;
        }
        return 3;
    }
}

// Stand-in for the device of the program's device link (Core.DeviceClient and its subclasses),
// speaking the line protocol of App.Hosting.Message: a request is "group<TAB>command<TAB>argument",
// a reply is one line; a reply starting with NAK reports a failure, a request starting with SYN
// gets no reply. An empty command asks for the identity (name, serial, state, version), a number for the
// item at that index. It keeps what is written and returns it on reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using static DeviceSimulator.Simulator;

namespace DeviceSimulator
{
    public class LinkDevice
    {
        /// <summary>Readings served by index: name, value, unit.</summary>
        public readonly List<string> Tags = new List<string>();
        /// <summary>Items served by index: their fields as a list.</summary>
        public readonly List<string> Items = new List<string>();
        /// <summary>Files: name, version and content; the first four are the tables.</summary>
        public readonly List<string[]> Files = new List<string[]>();
        /// <summary>Values by the accessor of the command that reads them.</summary>
        public readonly Dictionary<string, string> Values = new Dictionary<string, string>();
        /// <summary>The running version, the identity's fourth field.</summary>
        public string Version = "1.2.3";

        private readonly object sync = new object();
        private readonly Dictionary<string, Func<string, string>> exact = new Dictionary<string, Func<string, string>>();
        private readonly List<KeyValuePair<string, Func<string, string>>> prefixed = new List<KeyValuePair<string, Func<string, string>>>();
        private readonly List<KeyValuePair<Regex, Func<Match, string>>> formatted = new List<KeyValuePair<Regex, Func<Match, string>>>();
        private Dictionary<string, string> saved;
        private readonly Dictionary<string, string> documents;
        /// <summary>The device kind it reports in its identity.</summary>
        public string Kind = T("CachedText2076");
        private static int count;
        private readonly int serial = ++count;
        private string state = T("GetString990");
        private string[] upload;
        private int width = 32, height = 16;
        private byte[] screen;

        public LinkDevice()
        {
            string xml = "." + T("GetString1009");
            string root = T("CachedText48");
            string table = "<" + root + ">" + string.Concat(Enumerable.Range(601, 9).Select(i => Element(T("CachedText" + i), i == 601 ? "12.5" : i == 603 ? "2500" : (i - 600).ToString()))) + "</" + root + ">";
            foreach (string name in new[] { "0", "1", "2", "3", T("CachedText599"), T("CachedText600"), T("CachedText575"), T("CachedText576") })
                Files.Add(new[] { name + xml, "100", name == "0" ? table : Element(root, name) });
            Files.Add(new[] { "4" + T("GetString1007") + T("GetString1008") + "." + T("GetString1004"), "100", T("CachedText84") });
            documents = EditorDocuments.Fill(Files);
            Tags.Add(Reading(T("CachedText593"), "1.25"));
            Tags.Add(Reading(T("CachedText2057") + "0", "3"));
            Tags.Add(Reading(T("CachedText2057") + "1", "4"));
            Items.Add(T("CachedText593") + "," + T("CachedText593") + "0");
            Items.Add(T("CachedText2057") + "," + T("CachedText2057") + "1");
            Items.Add(T("CachedText2057") + "," + T("CachedText2057") + "2");
            screen = Enumerable.Range(0, width * height / 8).Select(i => (byte)(i % 2 == 0 ? 0xFF : 0x00)).ToArray();

            // Values read back; writes store under the reading command.
            string[][] initial =
            {
                new[] { "CachedText2062", "0" }, new[] { "CachedText2063", "0" }, new[] { "CachedText2064", "1.5,2.5,3.5" }, new[] { "CachedText2065", "1,0" },
                new[] { "CachedText2069", "0,0,0,1" }, new[] { "CachedText2070", "0,0,0,1" }, new[] { "CachedText2075", "0,100,0,1" }, new[] { "CachedText596", "0,0,0,1" },
                new[] { "CachedText2081", "1" }, new[] { "CachedText2082", "4" }, new[] { "CachedText2083", "1" }, new[] { "CachedText2085", "9.5" }, new[] { "CachedText2086", bool.TrueString },
                new[] { "SetpointReadKey", "20" }, new[] { "LimitsReadKey", "0,100," + bool.TrueString }, new[] { "ScheduleReadKey", "0,0,0,60" }, new[] { "ReportedTimeKey", "0,0,0,1" },
                new[] { "FrequencyReadKey", "50" }, new[] { "DurationReadKey", "10" }, new[] { "LabelReadKey", "0" }, new[] { "GetString1021", "0" },
            };
            foreach (string[] v in initial)
            {
                Values[v[0]] = v[1];
                string key = v[0];
                exact[T(key)] = a => Values[key];
            }
            string[][] writes =
            {
                new[] { "CachedText2068", "CachedText2069" }, new[] { "CachedText2074", "CachedText2075" }, new[] { "CachedText597", "CachedText596" }, new[] { "CachedText2073", "CachedText2073" },
                new[] { "SetpointWriteKey", "SetpointReadKey" }, new[] { "ScheduleWriteKey", "ScheduleReadKey" }, new[] { "FrequencyWriteKey", "FrequencyReadKey" },
                new[] { "DurationWriteKey", "DurationReadKey" }, new[] { "IntervalWriteKey", "IntervalWriteKey" }, new[] { "ConfigCommand", "ConfigCommand" }, new[] { "DataCommand", "DataCommand" },
            };
            foreach (string[] w in writes)
            {
                string key = w[1];
                exact[T(w[0])] = a => { Values[key] = a; return string.Empty; };
            }
            foreach (string ack in new[] { "CachedText2061", "CachedText2066", "CachedText598", "CachedText573", "GetString1023" }) exact[T(ack)] = a => string.Empty;
            exact[T("CachedText2058")] = a => { Values["CachedText2069"] = Values["CachedText2070"]; return Set("CachedText2062", 0); };
            exact[T("CachedText2059")] = a => Set("CachedText2062", 1);
            exact[T("CachedText2060")] = a => Set("CachedText2062", 0);
            exact[T("CachedText2071")] = a => { saved = new Dictionary<string, string>(Values); return string.Empty; };
            exact[T("CachedText2072")] = a => { foreach (var v in saved ?? Values) Values[v.Key] = v.Value; return string.Empty; };
            // Power and lock are the two low bits of the flags.
            exact[T("CachedText2077")] = a => Flag(1, true);
            exact[T("CachedText2078")] = a => Flag(1, false);
            exact[T("CachedText2079")] = a => Flag(2, true);
            exact[T("CachedText2080")] = a => Flag(2, false);
            exact[T("GetString992")] = a => { state = a; return string.Empty; };
            exact[string.Empty] = a => Kind + "," + serial + "," + state + "," + Version;
            exact[T("ClearDisplayKey")] = a => { screen = new byte[screen.Length]; return string.Empty; };
            exact[T("BitmapSizeKey")] = a => width + "," + height;

            prefixed.Add(Prefix("GetString1001", r => Entry(Tags, r)));
            prefixed.Add(Prefix("CachedText2084", r => { Values["CachedText2083"] = r; return string.Empty; }));
            prefixed.Add(Prefix("CachedText2087", r => { Values["CachedText2086"] = r; return string.Empty; }));
            prefixed.Add(Prefix("GetString1022", r => { Values["GetString1021"] = r; return string.Empty; }));
            prefixed.Add(Prefix("GetString1015", r => { upload = new[] { r, string.Empty }; return string.Empty; }));
            prefixed.Add(Prefix("GetString1016", r => { upload[1] += r.Substring(upload[0].Length + T("CachedText133").Length); return string.Empty; }));
            prefixed.Add(Prefix("GetString1017", r => { string text = Encoding.UTF8.GetString(Decode(upload[1])); string[] file = Find(r); if (file == null) Files.Add(new[] { r, "100", text }); else file[2] = text; return string.Empty; }));
            prefixed.Add(Prefix("GetString1019", r => { if (documents.ContainsKey(r)) Find(r)[2] = documents[r]; else Files.Remove(Find(r)); return string.Empty; }));

            formatted.Add(Format("GetString1024", m => Entry(Files.Select(f => f[0] + "," + f[1]).ToList(), m.Groups[1].Value)));
            formatted.Add(Format("GetString1011", m => Chunk(Find(m.Groups[1].Value)[2], int.Parse(m.Groups[2].Value))));
            formatted.Add(Format("BitmapRowKeyFormat", m => Row(int.Parse(m.Groups[1].Value))));
        }

        /// <summary>
        /// Answers the requests of one connection until it closes.
        /// </summary>
        public void Serve(Stream stream)
        {
            for (string line = ReadLine(stream); line != null; line = ReadLine(stream))
            {
                bool reply = !line.StartsWith("\u0016");
                string[] parts = line.TrimStart('\u0016').Split(new[] { '\t' }, 3);
                string answer;
                lock (sync)
                {
                    try { answer = Handle(parts[1], parts[2]); }
                    catch (Exception) { answer = null; }
                }
                if (reply) WriteLine(stream, answer ?? "\u0015" + parts[1]);
            }
        }

        private string Handle(string command, string argument)
        {
            if (exact.TryGetValue(command, out var handler)) return handler(argument);
            foreach (var f in formatted)
            {
                Match m = f.Key.Match(command);
                if (m.Success) return f.Value(m);
            }
            foreach (var p in prefixed)
                if (command.StartsWith(p.Key)) return p.Value(command.Substring(p.Key.Length));
            if (command.All(char.IsDigit) && command.Length > 0) return int.Parse(command) < Items.Count ? Items[int.Parse(command)] : string.Empty;
            return null;
        }

        private static KeyValuePair<string, Func<string, string>> Prefix(string accessor, Func<string, string> handler) => new KeyValuePair<string, Func<string, string>>(T(accessor), handler);

        /// <summary>
        /// A format text as a pattern: {0} of a path or text, the last item a number.
        /// </summary>
        private static KeyValuePair<Regex, Func<Match, string>> Format(string accessor, Func<Match, string> handler)
        {
            string pattern = "^" + string.Join("(.*)", Regex.Split(T(accessor), @"\{\d\}").Select(Regex.Escape)) + "$";
            pattern = ReplaceLast(pattern, "(.*)", @"(\d+)");
            return new KeyValuePair<Regex, Func<Match, string>>(new Regex(pattern), handler);
        }

        private static string ReplaceLast(string text, string old, string replacement)
        {
            int i = text.LastIndexOf(old, StringComparison.Ordinal);
            return text.Substring(0, i) + replacement + text.Substring(i + old.Length);
        }

        private string Entry(List<string> list, string index) => int.Parse(index) < list.Count ? list[int.Parse(index)] : T("GetString865");
        private string Set(string key, int value) { Values[key] = value.ToString("X"); return string.Empty; }
        private string Flag(int bit, bool on)
        {
            int flags = int.Parse(Values["CachedText2063"], NumberStyles.HexNumber);
            return Set("CachedText2063", on ? flags | bit : flags & ~bit);
        }
        private string[] Find(string name) => Files.FirstOrDefault(f => f[0] == name);
        private static string Element(string name, string value) => "<" + name + ">" + value + "</" + name + ">";
        private static string Reading(string name, string value) => name + "," + value + ",";

        private static string Chunk(string content, int index)
        {
            string hex = string.Concat(Encoding.UTF8.GetBytes(content).Select(b => b.ToString("X2")));
            return index * 64 < hex.Length ? hex.Substring(index * 64, Math.Min(64, hex.Length - index * 64)) : string.Empty;
        }

        private string Row(int page) => page < height / 8 ? string.Concat(screen.Skip(page * width).Take(width).Select(b => b.ToString("X2"))) : string.Empty;

        private static byte[] Decode(string hex) => Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray();
    }
}

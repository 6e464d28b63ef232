// Device stand-in: the four line instruments of the program (climate meter, actuator, analyzer and
// serial instrument). Each connection reads the commands as the program's classes frame them and
// answers with readings in the layouts they parse, keeping what was set so that it reads back.
// Every command text comes from App.exe's StringTable by reflection.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using static DeviceSimulator.Simulator;

namespace DeviceSimulator
{
    /// <summary>
    /// A line device: cuts the input into commands at the terminator and answers each known one.
    /// </summary>
    abstract class LineDevice
    {
        readonly List<KeyValuePair<Regex, Func<Match, string>>> commands = new List<KeyValuePair<Regex, Func<Match, string>>>();
        protected readonly string Terminator;

        protected LineDevice(string terminator) { Terminator = terminator; }

        protected static string Num(double value) => value.ToString(CultureInfo.InvariantCulture);
        protected static double Arg(Match m, int item) => double.Parse(m.Groups["g" + item].Value, CultureInfo.InvariantCulture);

        /// <summary>
        /// Registers a command by its text or composite format, whose items are numbers; the answer
        /// null sends nothing.
        /// </summary>
        protected void On(string format, Func<Match, string> answer)
        {
            string pattern = Regex.Replace(Regex.Escape(format), @"\\\{(\d+)(:[^}]*)?}", @"(?<g$1>-?[0-9]+(\.[0-9]+)?)");
            commands.Add(new KeyValuePair<Regex, Func<Match, string>>(new Regex("^" + pattern + "$", RegexOptions.Singleline), answer));
        }

        /// <summary>
        /// The answer to a command, or false when the command is not known.
        /// </summary>
        protected bool TryAnswer(string command, out string reply)
        {
            foreach (var entry in commands)
            {
                Match m = entry.Key.Match(command);
                if (!m.Success) continue;
                reply = entry.Value(m);
                return true;
            }
            reply = null;
            return false;
        }

        /// <summary>
        /// What the device answers to a line it does not know.
        /// </summary>
        protected virtual string Refusal() => null;

        public void Serve(Stream stream)
        {
            string text = string.Empty;
            byte[] buffer = new byte[1024];
            int count;
            while (0 < (count = stream.Read(buffer, 0, buffer.Length)))
            {
                text += Encoding.UTF8.GetString(buffer, 0, count);
                int from = 0;
                for (int at = text.IndexOf(Terminator, StringComparison.Ordinal); 0 <= at; at = text.IndexOf(Terminator, at + 1, StringComparison.Ordinal))
                {
                    if (!TryAnswer(text.Substring(from, at - from), out string reply)) continue;
                    Write(stream, reply);
                    from = at + Terminator.Length;
                    at = from - 1;
                }
                text = text.Substring(from);
                if (0 < text.Length && text.EndsWith(Terminator, StringComparison.Ordinal))
                {
                    Write(stream, Refusal());
                    text = string.Empty;
                }
            }
        }

        static void Write(Stream stream, string reply)
        {
            if (null == reply) return;
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            stream.Write(bytes, 0, bytes.Length);
        }
    }

    /// <summary>
    /// Climate meter: replies are the acknowledgement, the terminator, the payload and the terminator.
    /// A timed code with a negative time is refused with a bare terminator.
    /// </summary>
    class ClimateInstrument : LineDevice
    {
        double temperature = 20, humidity = 45, raw = 1;

        public ClimateInstrument() : base(T("nfg"))
        {
            string ack = T("sth") + Terminator;
            Func<string, string> frame = payload => ack + payload + Terminator;
            On(T("stj"), m => frame(Num(1)));
            On(T("stk"), m => frame(Num(2)));
            On(T("stb"), m => frame(DateTime.Now.ToString("s")));
            On(T("stc"), m => frame(Num(temperature)));
            On(T("std"), m => frame(Num(humidity)));
            On(T("ste"), m => frame(Num(temperature = Arg(m, 0))));
            On(T("stf"), m => frame(Num(Arg(m, 0))));
            On(T("stg"), m => 0 <= Arg(m, 0) ? ack : Refusal());
            On(T("olf"), m => frame(Num(raw) + "," + Num(temperature) + "," + Num(101.3)));
        }

        protected override string Refusal() => Terminator;
    }

    /// <summary>
    /// Actuator: replies end with their own end mark. The flow reads back the level while open, the
    /// pressure the scaled level.
    /// </summary>
    class ActuatorInstrument : LineDevice
    {
        bool open;
        int level, scaled;
        DateTime closed = DateTime.Now;

        public ActuatorInstrument() : base(T("CachedText169"))
        {
            string end = T("stt");
            On(T("sto"), m => { open = true; return end; });
            On(T("stn"), m => { open = false; closed = DateTime.Now; return end; });
            On(T("stq"), m => { level = (int)Arg(m, 0); return end; });
            On(T("sts"), m => { scaled = (int)Arg(m, 0); return end; });
            On(T("olx"), m => (open ? level : 0).ToString("D4") + Math.Min(scaled * 100, 9999).ToString("D4") + end);
            On(T("omc"), m => (open ? 0 : Math.Min((int)((DateTime.Now - closed).TotalMinutes * 100), 999)).ToString("D6") + end);
        }
    }

    /// <summary>
    /// Analyzer: one offset command with either mode flag; the pressure reads back the offset.
    /// </summary>
    class AnalyzerInstrument : LineDevice
    {
        double offset = 20, temperature = 20;

        public AnalyzerInstrument() : base(T("CachedText169"))
        {
            string field = T("CachedText149"), fill = T("sst");
            foreach (bool flag in new[] { true, false })
                On(T("ssr") + field + "{0}" + fill + T("ssu") + fill + fill + fill + fill + field + (flag ? T("ssv") : T("ssw")), m =>
                {
                    offset = Arg(m, 0);
                    return Terminator;
                });
            On(T("oks"), m => Num(offset) + " " + Num(temperature) + Terminator);
        }
    }

    /// <summary>
    /// Serial instrument: channel commands are silent, the status query acknowledges them unless a
    /// channel outside 0 to 3 was addressed since. A channel's value reads back its filter length.
    /// </summary>
    class SerialInstrumentDevice : LineDevice
    {
        readonly Dictionary<int, int> samples = new Dictionary<int, int>();
        int channel;
        bool ok = true;

        public SerialInstrumentDevice() : base(T("nfg"))
        {
            On(T("swd"), m => null);
            On(T("svv"), m => { samples.Clear(); ok = true; return null; });
            On(T("swe"), m => Num(1) + Terminator);
            On(T("svs"), m => (ok ? T("svt") : Num(0)) + Terminator);
            On(T("svw"), m => Num(Value(channel)) + Terminator);
            foreach (string name in new[] { T("svx"), T("omj") })
                On(string.Format(T("svz"), "{0}", name), m => Num(Value((int)Arg(m, 0))) + Terminator);
            OnChannel(T("svh"), m => samples[channel] = (int)Arg(m, 0));
            foreach (string pair in new[] { T("svi"), T("svj"), T("svk"), T("svl") })
                OnChannel(pair, m => { });
            foreach (string mode in new[] { T("oof"), T("oog") })
                foreach (string[] parts in new[] { new[] { T("svm"), T("svn") }, new[] { T("svo"), T("svp") }, new[] { T("svq"), T("svn") }, new[] { T("svr"), T("svp") } })
                    OnChannel(parts[0] + mode + parts[1], m => { });
        }

        /// <summary>
        /// Registers a command sent inside the channel command; the channel is its item 9.
        /// </summary>
        void OnChannel(string format, Action<Match> apply) => On(string.Format(T("swa"), format, "{9}"), m =>
        {
            channel = (int)Arg(m, 9);
            if (0 <= channel && channel <= 3) apply(m); else ok = false;
            return null;
        });

        int Value(int ch) => samples.TryGetValue(ch, out int n) ? n : 1;
    }
}

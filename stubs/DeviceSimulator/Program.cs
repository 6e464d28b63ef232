// Stand-in for the devices: not the devices' firmware, only what the program's own code needs to
// run against. It listens on 127.0.0.1 ports given as kind:port arguments, for example
//     mono DeviceSimulator.exe link:5025
// and takes every command text from App.exe's StringTable by reflection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;

namespace DeviceSimulator
{
    public static class Simulator
    {
        /// <summary>
        /// Device kinds by name: each entry makes one device, whose handler serves one connection.
        /// </summary>
        public static readonly Dictionary<string, Func<Action<Stream>>> Kinds = new Dictionary<string, Func<Action<Stream>>>
        {
            ["link"] = () => new LinkDevice().Serve,
            ["climate"] = () => new ClimateInstrument().Serve,
            ["actuator"] = () => new ActuatorInstrument().Serve,
            ["analyzer"] = () => new AnalyzerInstrument().Serve,
            ["instrument"] = () => new SerialInstrumentDevice().Serve,
        };

        public static void Main(string[] args)
        {
            int links = 0;
            foreach (string arg in args)
            {
                string[] parts = arg.Split(':');
                Listen(parts[0], int.Parse(parts[1]));
                if (parts[0] == "link") Register(links++, "127.0.0.1:" + parts[1]);
            }
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Stores the endpoint in the program's settings under the balance devices' configuration
        /// name, where the connection dialogs' discovery looks for endpoints.
        /// </summary>
        private static void Register(int index, string endpoint)
        {
            Assembly app = StringTable.Assembly;
            object settings = app.GetType("App.Shared.AppBranding").GetProperty("Settings").GetValue(null);
            string section = (string)app.GetType("App.Balance.BalanceDevice").GetMethod("ConfigName").Invoke(null, null);
            settings.GetType().GetMethods().First(m => m.Name == "Exchange" && m.IsGenericMethod).MakeGenericMethod(typeof(string))
                .Invoke(settings, new object[] { true, section, index.ToString(), endpoint });
        }

        /// <summary>
        /// Serves one device of the kind on 127.0.0.1:port (0 picks a free port) until disposed.
        /// </summary>
        public static Listener Listen(string kind, int port) => new Listener(Kinds[kind](), port);

        /// <summary>
        /// The text of an App.StringTable accessor.
        /// </summary>
        public static string T(string accessor) => (string)StringTable.GetMethod(accessor, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);

        private static readonly Type StringTable = (AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "App") ?? Assembly.Load("App")).GetType("App.StringTable");

        /// <summary>
        /// Reads one line (up to a line feed, which is dropped); null at the end of the stream.
        /// </summary>
        public static string ReadLine(Stream stream)
        {
            List<byte> data = new List<byte>();
            for (int b = stream.ReadByte(); b != '\n'; b = stream.ReadByte())
            {
                if (b < 0) return null;
                data.Add((byte)b);
            }
            return Encoding.UTF8.GetString(data.ToArray());
        }

        public static void WriteLine(Stream stream, string line)
        {
            byte[] data = Encoding.UTF8.GetBytes(line + "\n");
            stream.Write(data, 0, data.Length);
        }
    }

    public class Listener : IDisposable
    {
        private readonly TcpListener listener;
        private readonly List<TcpClient> clients = new List<TcpClient>();

        public Listener(Action<Stream> serve, int port)
        {
            Device = serve.Target;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        lock (clients) clients.Add(client);
                        new Thread(() => { try { using (client) serve(client.GetStream()); } catch (Exception) { } }) { IsBackground = true }.Start();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        public int Port { get; }

        /// <summary>
        /// The device behind the handler, for setting up its state.
        /// </summary>
        public object Device { get; }

        public void Dispose()
        {
            listener.Stop();
            lock (clients) clients.ForEach(c => c.Close());
        }
    }
}

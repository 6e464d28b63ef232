using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using App.Shared;

namespace App.Diagnostics
{
	/// <summary>
	///   Options of the application log, kept in the settings by Logger
	/// </summary>
	public class LogSettings
	{
		private bool enable = true;
		private bool saveFile = true;
		private bool broadcast = true;

		public bool Enable() => enable;
		public void Enable(bool value) => enable = value;
		public bool SaveFile() => saveFile;
		public void SaveFile(bool value) => saveFile = value;
		public bool Broadcast() => broadcast;
		public void Broadcast(bool value) => broadcast = value;
	}

	/// <summary>
	///   Values by key; a key never set reads as null
	/// </summary>
	public class LogSink
	{
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public object GetValue(string key) => values.TryGetValue(key, out var value) ? value : null;

		public void SetValue(string key, object value) => values[key] = value;

		public IEnumerable<object> Values => values.Values;
	}

	/// <summary>
	///   The context a log record is written in: the calling thread
	/// </summary>
	public static class SinkProvider
	{
		public static List<LogSink> Collect()
		{
			var sink = new LogSink();
			sink.SetValue(nameof(Thread.ManagedThreadId), Thread.CurrentThread.ManagedThreadId);
			return new List<LogSink> { sink };
		}
	}

	/// <summary>
	///   One log entry, written as one line to the files and as one datagram to the network
	/// </summary>
	public class LogRecord
	{
		private readonly DateTime time = DateTime.Now;
		private readonly string category;
		private readonly object message;
		private readonly List<LogSink> sinks;

		public LogRecord(string category, object message, List<LogSink> sinks)
		{
			this.category = category;
			this.message  = message;
			this.sinks    = sinks;
		}

		public LogRecord(Exception exception) : this(StringTable.CachedText326(), exception, SinkProvider.Collect())
		{
		}

		public string sourceComputer { get; set; }
		public string sourceApplication { get; set; }
		public string sourceProcess { get; } = AppBranding.ProcessName;
		public string sourceAssembly { get; } = AppBranding.AssemblyName;

		public string serialize() => string.Join(StringTable.CachedText242(),
			new object[] { TimeFormatter.ForLog(time), category, sourceComputer, sourceApplication }
				.Concat(sinks.SelectMany(sink => sink.Values))
				.Concat(new[] { message }));
	}

	/// <summary>
	///   A tagged value with an optional unit
	/// </summary>
	public class LogField
	{
		private readonly string text;

		public LogField(string tag, string value) => text = tag + StringTable.CachedText242() + value;
		public LogField(string tag, bool value) : this(tag, value.ToString()) { }
		public LogField(string tag, long value, string unit) : this(tag, value.ToString(CultureInfo.InvariantCulture) + TextFormatter.unit2text(unit)) { }
		public LogField(string tag, double value, string unit) : this(tag, value.ToString(CultureInfo.InvariantCulture) + TextFormatter.unit2text(unit)) { }

		public override string ToString() => text;
	}

	/// <summary>
	///   Where log records are sent: group address and port from the logger's settings section
	/// </summary>
	public static class NetworkDefaults
	{
		public static IPAddress ServerAddress
		{
			get
			{
				var address = "239.255.52.38";
				AppBranding.Settings.Exchange(false, StringTable.CachedText316(), nameof(ServerAddress), ref address);
				return IPAddress.Parse(address);
			}
		}

		public static int DefaultPort
		{
			get
			{
				var port = 52381;
				AppBranding.Settings.Exchange(false, StringTable.CachedText316(), nameof(DefaultPort), ref port);
				return port;
			}
		}

		public static string GetLocalIpAddress() => (NetworkAdapters.GetAllIPv4Address(AddressFamily.InterNetwork).FirstOrDefault() ?? IPAddress.Loopback).ToString();
	}

	public static class NetworkAdapters
	{
		public static IEnumerable<IPAddress> GetAllIPv4Address(AddressFamily family) =>
			NetworkInterface.GetAllNetworkInterfaces()
				.SelectMany(adapter => adapter.GetIPProperties().UnicastAddresses)
				.Select(unicast => unicast.Address)
				.Where(address => address.AddressFamily == family);
	}
}

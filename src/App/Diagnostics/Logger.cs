/*
 * Turns log messages into LogRecord objects and sends each one to up to three places: a file sink
 * chosen by category, UDP multicast on every local IPv4 adapter, and the debug output. Initialize
 * must run first. It creates the two LogWriter sinks, loads the enable, file and broadcast flags
 * from the application settings, and then opens the multicast clients. Shutdown closes the clients
 * and saves the flags. The public helpers differ only in the category key and message text they
 * pass to write, while LogException builds its record from the exception itself. The sinks,
 * Settings and the client list are static and shared by all callers.
 */
#define DEBUG
#define TRACE

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using App;
using App.Shared;

namespace App.Diagnostics
{
	public static class Logger
	{
		#region **.fields.declarations
		/// <summary>
		/// Both sinks stay null until Initialize runs with logging enabled. Every Append call goes
		/// through ?., so in that state records are simply not filed.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private static LogWriter writer;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private static LogWriter writer2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private static readonly LogSettings clParameters = new LogSettings();
		#endregion

		#region **.static.properties
		/// <summary>
		/// Supplies the data directory that both writers use as their folder.
		/// </summary>
		public static string ApplicationName => AppBranding.GetDataDirectory();

		public static LogWriter PrimarySink
		{
			get => writer;
			private set => writer = value;
		}

		public static LogWriter SecondarySink
		{
			get => writer2;
			private set => writer2 = value;
		}

		public static LogSettings Settings => clParameters;
		#endregion

		#region **.static.subs
		/// <summary>
		/// Order matters here: settings are loaded before JoinGroups, because that method reads
		/// Settings.Enable() to decide whether to open any sockets. Each LogWriter constructor has
		/// already written a separator into a freshly named file.
		/// </summary>
		internal static void Initialize()
		{
			if (!AppBranding.LoggingEnabled) return;

			PrimarySink   = new LogWriter(StringTable.CachedText320(), ApplicationName, StringTable.CachedText321());
			SecondarySink = new LogWriter(StringTable.CachedText322(), ApplicationName, StringTable.CachedText323());

			ExchangeSettings(AppBranding.Settings, false);

			MulticastBroadcaster.JoinGroups();
		}

		/// <summary>
		/// Runs even when logging was disabled, because LeaveGroups on an empty client list does
		/// nothing. The current flags are then passed to the store with save set to true.
		/// </summary>
		internal static void Shutdown()
		{
			MulticastBroadcaster.LeaveGroups();
			ExchangeSettings(AppBranding.Settings, true);
		}

		/// <summary>
		/// Accepts every process, including null.
		/// </summary>
		public static bool IsProcessAllowed(Process process)
		{
			return true;
		}

		/// <summary>
		///   Get the short description
		/// </summary>
		public static string DescribeProcess(Process p) => string.Format(StringTable.CachedText315(), p.ProcessName, p.Id);

		/// <summary>
		///   Set trace message flags
		/// </summary>
		private static void ExchangeSettings(SettingsStore store, bool save)
		{
			// enter the settings with a default value
			var enable = Settings.Enable();
			// Each value goes by ref, and whatever the store leaves in it is written back into
			// Settings. The current values are therefore the starting point for both loading and
			// saving.
			var saveFile = Settings.SaveFile();
			var broadcast = Settings.Broadcast();
			store.Exchange(save, StringTable.CachedText316(), StringTable.CachedText317(), ref enable);
			store.Exchange(save, StringTable.CachedText316(), StringTable.CachedText318(), ref saveFile);
			store.Exchange(save, StringTable.CachedText316(), StringTable.CachedText319(), ref broadcast);
			Settings.Enable(enable);
			Settings.SaveFile(saveFile);
			Settings.Broadcast(broadcast);
		}

		/// <summary>
		/// TRACE is defined at the top of this file, so calls from inside this class are kept.
		/// Calls from other files are removed unless their own build defines TRACE.
		/// </summary>
		[Conditional("TRACE")]
		private static void write(string category, object message, List<LogSink> sinks)
		{
			// With SaveFile off, a CachedText324 record, such as those from LogCall and LogResult,
			// is dropped before even the debug echo.
			if (StringTable.CachedText324() == category && !Settings.SaveFile()) return;

			var logEntry = new LogRecord(category, message, sinks);
			logEntry.sourceComputer    = NetworkDefaults.GetLocalIpAddress();
			logEntry.sourceApplication = AppBranding.ProcessName;
			// Only categories 325 and 326 reach the primary file, and only 324 reaches the
			// secondary. Any other category is broadcast and echoed but never written to a file.
			// For example, Warning uses 329, so it only goes out over multicast and debug output.
			if (AppBranding.LoggingEnabled)
			{
				// save entry
				if (StringTable.CachedText325() == category) PrimarySink?.Append(logEntry);
				if (StringTable.CachedText326() == category) PrimarySink?.Append(logEntry);
				if (StringTable.CachedText324() == category) SecondarySink?.Append(logEntry);
				MulticastBroadcaster.Broadcast(logEntry);
			}
			// print out a copy to the internal debug output
			Debug.WriteLine(logEntry.serialize());
		}

		[Conditional("TRACE")]
		public static void Verbose(object message) => write(StringTable.CachedText327(), message, SinkProvider.Collect());

		[Conditional("TRACE")]
		public static void Error(object message) => write(StringTable.CachedText325(), message, SinkProvider.Collect());

		/// <summary>
		///   save exception  information
		/// </summary>
		[Conditional("TRACE")]
		public static void LogException(Exception anException)
		{
			// There is no category filter here, unlike in write: every exception goes to the
			// primary file. Also, sourceApplication takes the assembly name rather than the
			// process name.
			var logEntry = new LogRecord(anException);
			logEntry.sourceComputer    = NetworkDefaults.GetLocalIpAddress();
			logEntry.sourceApplication = AppBranding.AssemblyName;
			if (AppBranding.LoggingEnabled)
			{
				// save entry
				PrimarySink?.Append(logEntry);
				MulticastBroadcaster.Broadcast(logEntry);
			}
			// print out a copy to the internal debug output
			Debug.WriteLine(logEntry.serialize());
		}

		[Conditional("TRACE")]
		public static void Info(object message) => write(StringTable.CachedText328(), message, SinkProvider.Collect());

		[Conditional("TRACE")]
		public static void Warning(object message) => write(StringTable.CachedText329(), message, SinkProvider.Collect());

		[Conditional("TRACE")]
		public static void Notice(object message) => write(StringTable.CachedText330(), message, SinkProvider.Collect());

		[Conditional("TRACE")]
		public static void Detail(object message) => write(StringTable.CachedText331(), message, SinkProvider.Collect());

		[Conditional("TRACE")]
		public static void LogCall(string parameterName,
								   uint   parameterValue,
								   string parameterUnit)
		{
			try
			{
				// A failure in the unit conversion or the format call is logged as an exception
				// instead of escaping. The record uses category 324, so it depends on SaveFile and
				// lands in the secondary file.
				var parameterUnit1 = TextFormatter.unit2text(parameterUnit);
				var value1 = string.Format(StringTable.CachedText332(), parameterName, parameterValue, parameterUnit1);
				write(StringTable.CachedText324(), value1, SinkProvider.Collect());
			}
			catch (Exception ex)
			{
				LogException(ex);
			}
		}

		[Conditional("TRACE")]
		public static void LogResult(string parameterName,
									 uint   parameterValue,
									 string parameterUnit)
		{
			try
			{
				var parameterUnit1 = TextFormatter.unit2text(parameterUnit);
				// Same path as LogCall, with a different format string.
				var value1 = string.Format(StringTable.CachedText333(), parameterName, parameterValue, parameterUnit1);
				write(StringTable.CachedText324(), value1, SinkProvider.Collect());
			}
			catch (Exception ex)
			{
				LogException(ex);
			}
		}

		[Conditional("TRACE")]
		public static void Success(object message) => write(StringTable.CachedText334(), message, SinkProvider.Collect());

		[Conditional("TRACE")]
		public static void Debugging(object message) => write(StringTable.CachedText335(), message, SinkProvider.Collect());

		[Conditional("TRACE")]
		public static void LogField(LogField entry) => write(StringTable.CachedText336(), entry.ToString(), SinkProvider.Collect());

		[Conditional("TRACE")]
		public static void LogPair(string tag, string value) => write(StringTable.CachedText336(), new LogField(tag, value).ToString(), SinkProvider.Collect());

		[Conditional("TRACE")]
		public static void LogFlag(string tag, bool value) => write(StringTable.CachedText336(), new LogField(tag, value).ToString(), SinkProvider.Collect());

		[Conditional("TRACE")]
		public static void LogNumber(string tag, int value, string unit) => write(StringTable.CachedText336(), new LogField(tag, value, unit).ToString(), SinkProvider.Collect());

		[Conditional("TRACE")]
		public static void LogMeasure(string tag, double value, string unit) => write(StringTable.CachedText336(), new LogField(tag, value, unit).ToString(), SinkProvider.Collect());
		#endregion

		#region **.nested.types
		/// <summary>
		///   UdpMulticast declarations
		/// </summary>
		public static class MulticastBroadcaster
		{
			/// <summary>
			///   Start udp server
			/// </summary>
			internal static void JoinGroups()
			{
				// The enable flag is read here after Initialize has loaded it. When it is off, no
				// client is created and Broadcast later has nothing to send through.
				if (!Settings.Enable()) return;

				try
				{
					lUdp.Clear();
					// If any adapter fails, its client is closed and the error is rethrown to the
					// outer catch, which only traces it. Clients already added stay in lUdp, and
					// the remaining adapters are skipped.
					var endPointList = NetworkAdapters.GetAllIPv4Address(AddressFamily.InterNetwork);
					foreach (var address1 in endPointList)
					{
						var udpClient = new UdpClient();
						try
						{
							udpClient.Ttl = 1;
							// ReuseAddress must be set before Bind so that several clients or
							// processes on one machine can bind the same port.
							udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
							// With loopback on, the sending host also receives its own records on
							// the group.
							udpClient.MulticastLoopback = true;
							// One client is bound per adapter address, so each record leaves once on
							// every network. The group is joined once the socket is bound.
							udpClient.Client.Bind(new IPEndPoint(address1, NetworkDefaults.DefaultPort));
							udpClient.JoinMulticastGroup(NetworkDefaults.ServerAddress, address1);
						}
						catch
						{
							udpClient.Close();
							throw;
						}
						lUdp.Add(udpClient);
					}
				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex.Message);
				}
			}

			/// <summary>
			///   Stop udp server, free all clients
			/// </summary>
			internal static void LeaveGroups()
			{
				try
				{
					lUdp.ForEach(udpClient =>
								 {
									 // A datagram socket that never connected refuses Shutdown; it
									 // is closed all the same, and so are the rest.
									 try { udpClient.Client.Shutdown(SocketShutdown.Both); }
									 catch (SocketException ex) { Trace.WriteLine(ex.Message); }
									 udpClient.Close();
								 });
					// Clearing the list after closing keeps Broadcast from sending through
					// disposed clients.
					lUdp.Clear();
				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex.Message);
				}
			}

			public static void Broadcast(LogRecord logEntry)
			{
				// Checked again here, so turning Enable off stops sending even while clients
				// remain open.
				if (!Settings.Enable()) return;

				try
				{
					var iPEndPoint = new IPEndPoint(NetworkDefaults.ServerAddress, NetworkDefaults.DefaultPort);
					lUdp.ForEach(udpClient => 
						{
							// The shared record is rewritten for each client with that client's
							// local address before it is serialized, so each network sees its own
							// source. After the loop, the record keeps the last client's address.
							logEntry.sourceComputer = ((IPEndPoint)udpClient.Client.LocalEndPoint).Address.ToString();
							Debug.WriteLine(logEntry.sourceComputer + StringTable.CachedText242() + logEntry.sourceProcess + StringTable.CachedText242() + logEntry.sourceAssembly);
							var serializedEntry = logEntry.serialize();
							var maybeBuffer     = Encoding.UTF8.GetBytes(serializedEntry);
							// The returned task is not awaited, so the loop moves on without
							// waiting for delivery. The surrounding catch only sees errors raised
							// while the send is being started.
							udpClient.SendAsync(maybeBuffer, maybeBuffer.Length, iPEndPoint);
						});
				}
				catch (Exception ex)
				{
					Debug.WriteLine(ex);
				}
			}

			/// <summary>
			/// Holds one client per bound adapter address. JoinGroups fills it, LeaveGroups empties
			/// it and Broadcast iterates it.
			/// </summary>
			private static readonly List<UdpClient> lUdp = new List<UdpClient>();
		}

		/// <summary>
		///   Base log writer class
		/// </summary>
		public class LogWriter
		{
			#region **.fields.declarations
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly string fileName;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly string directory;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly string extension;
			private string pathName;
			/// <summary>
			/// Serializes WriteHeader and Append on one writer. The two sinks have separate locks
			/// and separate files.
			/// </summary>
			private readonly object locker = new object();
			#endregion

			#region **.constructor
			/// <summary>
			/// The constructor creates the folder and writes a separator, so an IO failure here
			/// propagates out of Initialize. Append, by contrast, swallows its errors.
			/// </summary>
			public LogWriter(string aFileName, string aDirectory, string anExtension)
			{
				fileName  = aFileName;
				directory = aDirectory;
				extension = anExtension;

				WriteHeader();
			}
			#endregion

			#region **.properties
			public string BaseName => fileName;

			public string Folder => directory;

			public string Extension => extension;

			public string FilePath
			{
				get
				{
					// The name is built once and cached until WriteHeader clears it, so every
					// Append on a writer goes to the same file however long the session runs.
					// Extension is appended as it is, with no separator added before it.
					if (string.IsNullOrEmpty(pathName))
					{
						// if path is empty create the full file path
						//
						var t = AppBranding.SessionStamp;
						var ks = DateTime.Now.ToString(StringTable.CachedText158());
						pathName = Path.Combine(Folder, ks + StringTable.CachedText149() + t + Extension);
					}

					return pathName;
				}
			}
			#endregion

			#region **.methods
			/// <summary>
			///   Start a fresh file and write a separation line
			/// </summary>
			public void WriteHeader()
			{
				lock (locker)
				{
					// reset path name so that a fresh new file is opened or created later
					pathName = null;
					// Reading FilePath after the reset builds the new name while the lock is still
					// held.
					var dir = Path.GetDirectoryName(FilePath);
					Directory.CreateDirectory(dir);
					using (var file = File.AppendText(FilePath))
					{
						// create a separation line
						file.Write(StringTable.CachedText84());
						file.Flush();
					}
				}
			}

			/// <summary>
			///   Save the log entry
			/// </summary>
			/// <param name="logEntry"></param>
			public void Append(LogRecord logEntry)
			{
				lock (locker)
				{
					try
					{
						// prepare directories
						//
						var dir = Path.GetDirectoryName(FilePath);
						Directory.CreateDirectory(dir);

						// The file is opened and closed for each record, so nothing stays open
						// between calls and each line is flushed before the lock is released.
						using (var file = File.AppendText(FilePath))
						{
							file.WriteLine(logEntry.serialize());
							file.Flush();
						}
					}
					catch (Exception ex)
					{
						// Errors are only echoed to debug output, so the caller never sees a
						// failed write.
						Debug.WriteLine(ex);
					}
				}
			}
			#endregion
		}
		#endregion
	}
}

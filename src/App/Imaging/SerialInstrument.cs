/*
 * Drives a serial instrument by text commands. Each setter sends one or two channel commands and
 * then confirms them with ExpectOk, and each Read method pairs a setter with ReadValue under one
 * lock. SendCommand appends Terminator to every command, and Query sends a command and collects
 * bytes until the reply ends in Terminator or the timeout passes. When IsSimulated() is true,
 * setters and ExpectOk return at once and reads return 0.0. Create picks the port from stored
 * registry names, and Initialize opens it and sends the start-up commands.
 */
namespace App.Imaging {
	[System.ComponentModel.ToolboxItem(false)]
	public class SerialInstrument: Core.DeviceBase {
		public const int DefaultTimeoutMs = 1000;
		/// <summary>
		/// The lock keeps the filter command and the value query together, so another locked read
		/// on this instance cannot slip its own setup between them. Calling SetLowFilter and
		/// ReadValue separately takes no lock.
		/// </summary>
		public double ReadLowFilter(int channel, int timeout = DefaultTimeoutMs) {
			lock (syncLock) {
				SetLowFilter(channel);
				return ReadValue(timeout);
			}
		}
		public double ReadMidFilter(int channel, int timeout = DefaultTimeoutMs) {
			lock (syncLock) {
				SetMidFilter(channel);
				return ReadValue(timeout);
			}
		}
		public double ReadHighFilter(int channel, int timeout = DefaultTimeoutMs) {
			lock (syncLock) {
				SetHighFilter(channel);
				return ReadValue(timeout);
			}
		}
		/// <summary>
		/// The low, mid and high filters differ only in the count they pass to SetFilter: 3, 20 and
		/// 200.
		/// </summary>
		public void SetLowFilter(int channel) {
			SetFilter(channel, 3);
		}
		public void SetMidFilter(int channel) {
			SetFilter(channel, 20);
		}
		public void SetHighFilter(int channel) {
			SetFilter(channel, 200);
		}
		private void SetFilter(int channel, int samples) {
			// IsSimulated() true skips all I/O, and reads then return 0.
			if (IsSimulated()) return;
			// The count is formatted into the command pattern and sent for the channel, and
			// ExpectOk throws if the instrument does not acknowledge it.
			SendChannelCommand(string.Format(App.StringTable.svh(), samples), channel);
			ExpectOk();
		}
		/// <summary>
		/// Sends two channel commands but checks the acknowledgement only once, after the second.
		/// </summary>
		public void SetBothChannels(int channel) {
			if (IsSimulated()) return;
			SendChannelCommand(App.StringTable.svi(), channel);
			SendChannelCommand(App.StringTable.svj(), channel);
			ExpectOk();
		}
		public void SetAlternateChannels(int channel) {
			if (IsSimulated()) return;
			SendChannelCommand(App.StringTable.svk(), channel);
			SendChannelCommand(App.StringTable.svl(), channel);
			ExpectOk();
		}
		public double ReadBothChannels(int channel, int timeout = DefaultTimeoutMs) {
			lock (syncLock) {
				SetBothChannels(channel);
				return ReadValue(timeout);
			}
		}
		/// <summary>
		/// Reads under the lock taken by ReadBothChannels, then passes the value to
		/// RangeChecker.Clamp with bounds 0.0 and maximum. The clamp runs outside the lock.
		/// </summary>
		public double ReadBounded(int channel, double maximum, int timeout = DefaultTimeoutMs) {
			double value = ReadBothChannels(channel, timeout);
			return App.Diagnostics.RangeChecker.Clamp(value, 0.0, maximum);
		}
		public double ReadAlternateChannels(int channel, int timeout = DefaultTimeoutMs) {
			lock (syncLock) {
				SetAlternateChannels(channel);
				return ReadValue(timeout);
			}
		}
		public double ReadAlternateBounded(int channel, double maximum, int timeout = DefaultTimeoutMs) {
			double value = ReadAlternateChannels(channel, timeout);
			return App.Diagnostics.RangeChecker.Clamp(value, 0.0, maximum);
		}
		/// <summary>
		/// The mode name is placed between a prefix and a suffix to build two commands.
		/// SetAltScaleMode uses other prefixes with the same suffixes. A mode other than Fast or
		/// Slow throws in ToCommandName before anything is sent.
		/// </summary>
		public void SetScaleMode(int channel, ScaleMode mode = ScaleMode.Slow) {
			if (IsSimulated()) return;
			string modeName = Configuration.ScaleModeExtensions.ToCommandName(mode);
			string first = App.StringTable.svm() + modeName + App.StringTable.svn();
			string second = App.StringTable.svo() + modeName + App.StringTable.svp();
			SendChannelCommand(first, channel);
			SendChannelCommand(second, channel);
			ExpectOk();
		}
		public double ReadWithScaleMode(int channel, ScaleMode mode = ScaleMode.Slow, int timeout = DefaultTimeoutMs) {
			lock (syncLock) {
				SetScaleMode(channel, mode);
				return ReadValue(timeout);
			}
		}
		public void SetAltScaleMode(int channel, ScaleMode mode = ScaleMode.Slow) {
			if (IsSimulated()) return;
			string modeName = Configuration.ScaleModeExtensions.ToCommandName(mode);
			string first = App.StringTable.svq() + modeName + App.StringTable.svn();
			string second = App.StringTable.svr() + modeName + App.StringTable.svp();
			SendChannelCommand(first, channel);
			SendChannelCommand(second, channel);
			ExpectOk();
		}
		public double ReadWithAltScaleMode(int channel, ScaleMode mode = ScaleMode.Slow, int timeout = DefaultTimeoutMs) {
			lock (syncLock) {
				SetAltScaleMode(channel, mode);
				return ReadValue(timeout);
			}
		}
		public static string DefaultConfigName => App.StringTable.GetString979();
		public string Terminator => App.StringTable.nfg();
		/// <summary>
		/// Uses the first port stored under DefaultConfigName and throws if none is stored. The
		/// Info value is set from the catalog descriptor for that port.
		/// </summary>
		public static SerialInstrument Create(System.ComponentModel.IContainer container) {
			System.Collections.Generic.List<string> ports = App.Balance.DeviceRegistry.StoredPortNames(DefaultConfigName);
			if (ports.Count == 0) throw new System.Exception(message: App.StringTable.ssn() + DefaultConfigName);
			string port = ports[0];
			Core.DeviceCatalog.DeviceDescriptor descriptor = Core.DeviceCatalog.ForPort(port);
			SerialInstrument instrument = new SerialInstrument(container, port);
			instrument.Info().SetValue(descriptor.PortName);
			return instrument;
		}
		/// <summary>
		/// Sends the fixed acknowledgement query and accepts any reply that contains the expected
		/// text anywhere. Any other reply is put into the exception message.
		/// </summary>
		public void ExpectOk() {
			if (IsSimulated()) return;
			Query(App.StringTable.svs(), out string reply, DefaultTimeoutMs);
			if (reply.Contains(value: App.StringTable.svt())) return;
			string message = App.StringTable.svu() + reply;
			throw new System.Exception(message: message);
		}
		public void Reset() {
			SendCommand(App.StringTable.svv());
		}
		/// <summary>
		/// Parses with the invariant culture, so a reply of 12.5 reads as 12.5 whatever the
		/// machine's locale. A reply that is not a number throws from double.Parse before ExpectOk
		/// is sent.
		/// </summary>
		public double ReadValue(int timeout = DefaultTimeoutMs) {
			if (IsSimulated()) return 0.0;
			Query(App.StringTable.svw(), out string reply, timeout);
			System.Globalization.NumberFormatInfo format = System.Globalization.NumberFormatInfo.InvariantInfo;
			double value = double.Parse(s: reply, provider: format);
			ExpectOk();
			return value;
		}
		/// <summary>
		/// Only the two names in the allowed list are sent, and any other name throws before I/O.
		/// The pattern gets channel as argument 0 and name as argument 1. Unlike the Read methods
		/// above, this takes no lock.
		/// </summary>
		public double ReadNamed(int channel, string name) {
			if (IsSimulated()) return 0.0;
			System.Collections.Generic.List<string> allowed = new System.Collections.Generic.List<string> {
				App.StringTable.svx(),
				App.StringTable.omj()
			};
			if (!allowed.Contains(item: name)) {
				string message = App.StringTable.svy() + name + App.StringTable.CachedText191();
				throw new System.Exception(message: message);
			}
			string pattern = App.StringTable.svz();
			string command = string.Format(pattern, channel, name);
			Query(command, out string reply, DefaultTimeoutMs);
			System.Globalization.NumberFormatInfo format = System.Globalization.NumberFormatInfo.InvariantInfo;
			double value = double.Parse(s: reply, provider: format);
			ExpectOk();
			return value;
		}
		/// <summary>
		/// Wraps the command with its channel through the pattern, command as argument 0 and
		/// channel as 1, before SendCommand adds Terminator.
		/// </summary>
		private void SendChannelCommand(string command, int channel) {
			string pattern = App.StringTable.swa();
			string text = string.Format(pattern, command, channel);
			SendCommand(text);
		}
		public void SendCommand(string command) {
			string text = command + Terminator;
			Port().Write(text);
		}
		/// <summary>
		/// Bytes are polled one at a time. When none is waiting, the loop sleeps 1 ms and throws
		/// once the deadline is past, and the deadline is checked only while no byte arrives. The
		/// catch replaces the timeout with a new one that carries what ReadPending returns at that
		/// moment.
		/// </summary>
		public void Query(string command, out string reply, int timeout = DefaultTimeoutMs) {
			try {
				Port().ReadPending();
				SendCommand(command);
				System.DateTime start = System.DateTime.Now;
				System.DateTime deadline = start.AddMilliseconds(value: timeout);
				System.Collections.Generic.List<byte> buffer = new System.Collections.Generic.List<byte>();
				while (true) {
					if (!Port().TryReadByte(out byte received)) {
						System.Threading.Thread.Sleep(millisecondsTimeout: 1);
						if (System.DateTime.Now < deadline) {
							continue;
						}
						throw new System.TimeoutException(message: App.StringTable.swb() + PortName() + App.StringTable.CachedText191());
					}
					buffer.Add(item: received);
					int count = buffer.Count;
					// Checks only once three or more bytes are held, comparing the last two bytes,
					// decoded as UTF-8, with Terminator. A reply of exactly two bytes therefore
					// never ends the loop on its own.
					if (2 < count) {
						int tailStart = count - 2;
						string tail = System.Text.Encoding.UTF8.GetString(buffer.ToArray(), tailStart, 2);
						if (tail == Terminator) {
							break;
						}
					}
				}
				string text = System.Text.Encoding.UTF8.GetString(buffer.ToArray());
				// Every occurrence of Terminator is replaced, not only the trailing one.
				reply = text.Replace(oldValue: Terminator, newValue: App.StringTable.CachedText84());
			} catch (System.TimeoutException) {
				string message = App.StringTable.swc() + Port().ReadPending();
				throw new System.TimeoutException(message: message);
			}
		}
		/// <summary>
		/// Opens the port and sends swd twice: the first time any exception is swallowed, the
		/// second time it is not. Next it sends the command Reset uses, then queries swe and keeps
		/// the reply as the description.
		/// </summary>
		public override void Initialize() {
			if (IsSimulated()) return;
			base.OpenPort();
			try {
				SendCommand(App.StringTable.swd());
			} catch {
			}
			SendCommand(App.StringTable.swd());
			SendCommand(App.StringTable.svv());
			string reply = string.Empty;
			Query(App.StringTable.swe(), out reply);
			Info().SetDescription(reply);
			Info().SetName(App.StringTable.swf());
			Info().SetValue(App.StringTable.CachedText84());
			Info().SetIdentity(App.StringTable.CachedText84());
		}
		/// <summary>
		/// Uses only Name and Unit from the descriptor. The value is always 0.0 and the unit
		/// argument is its default, and Offset, Gain and Label are not read here.
		/// </summary>
		internal Configuration.Reading BuildReading(ReadingDescriptor descriptor) {
			double value = 0.0;
			Configuration.ReadingUnit unit = default(Configuration.ReadingUnit);
			return new Configuration.Reading(descriptor.Name, value, descriptor.Unit, unit);
		}
		/// <summary>
		/// Shared by every Read method that pairs a setup with ReadValue.
		/// </summary>
		private readonly object syncLock = new object();
		/// <summary>
		/// Fixes the baud rate at 57600 for every instance.
		/// </summary>
		public SerialInstrument(System.ComponentModel.IContainer container, string portName) : base(container, portName) {
			SetPortName(portName);
			SetBaudRate(57600u);
		}
		/// <summary>
		/// Holds the naming and scaling values for one reading. ToReading asks the owner to build a
		/// new reading each time it is read.
		/// </summary>
		public class ReadingDescriptor {
			public ReadingDescriptor(SerialInstrument owner, string name, string unit, double offset, double gain, string label) {
				Owner = owner;
				Name = name;
				Unit = unit;
				Offset = offset;
				Gain = gain;
				Label = label;
			}
			private SerialInstrument Owner { get; }
			public Configuration.Reading ToReading => Owner.BuildReading(this);
			public string Name { get; }
			public string Unit { get; }
			public double Offset { get; }
			public double Gain { get; }
			public string Label { get; }
		}
		public enum ScaleMode {
			Fast = 0,
			Slow = 1
		}
	}
}
namespace Configuration {
	public static class ScaleModeExtensions {
		/// <summary>
		/// Any other value, such as (ScaleMode)2, throws.
		/// </summary>
		public static string ToCommandName(this App.Imaging.SerialInstrument.ScaleMode mode) {
			switch (mode) {
				case App.Imaging.SerialInstrument.ScaleMode.Fast: return App.StringTable.oof();
				case App.Imaging.SerialInstrument.ScaleMode.Slow: return App.StringTable.oog();
				default: throw new System.Exception(message: App.StringTable.ooh());
			}
		}
	}
}

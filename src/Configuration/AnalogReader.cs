/*
 * Samples four analog inputs of a CeboDevice on a worker thread and reports the device's identity
 * as config sections. Read starts Sample and then polls the shared worker field, which Sample
 * clears in its finally block, and checks the shared succeeded flag. DeviceInfo copies identity
 * strings from the device when Refresh is called.
 */
namespace Configuration {
	public class AnalogReader {
		private ConfigSection readings;
		private bool succeeded;
		private System.Threading.Thread worker = null;
		internal AnalogReader(CeboDevice owner) {
			Owner = owner;
		}
		public CeboDevice Owner { get; }
		public string SerialNumber => Owner != null && Owner.device != null ? Owner.device.SerialNumber : App.StringTable.onw();
		/// <summary>
		/// Falls back to a new empty section without storing it, so readings stays null until Read
		/// creates it.
		/// </summary>
		public ConfigSection CurrentSample => readings ?? new ConfigSection(SerialNumber);
		public ConfigSection Read() {
			// Without a device, each call returns a new empty section. If a sample is already
			// running, the current readings are returned without waiting. Otherwise the loop polls
			// 500 times at 10 ms, about five seconds, before throwing. The worker keeps running
			// after that, so later calls return readings at once until it ends.
			if (Owner.device == null) return new ConfigSection(SerialNumber); else if (worker != null) return readings; else {
				if (readings == null) readings = new ConfigSection(SerialNumber);
				System.Threading.ThreadStart start = new System.Threading.ThreadStart(Sample);
				worker = new System.Threading.Thread(start: start);
				worker.Start();
				int attempts = 500;
				while (0 < attempts--) {
					if (worker == null) {
						if (!succeeded) throw new System.Exception(message: App.StringTable.onx());
						return readings;
					}
					System.Threading.Thread.Sleep(millisecondsTimeout: 10);
				}
				throw new System.TimeoutException(message: App.StringTable.ony());
			}
		}
		/// <summary>
		/// In simulation, or without a device, Sample returns with succeeded still false, so Read
		/// throws instead of returning values. Any device exception is swallowed here and shows
		/// only as that same throw in Read.
		/// </summary>
		private void Sample() {
			try {
				succeeded = false;
				if (Owner.device == null) return;
				if (Owner.IsSimulated) return;
				CeboMsrNet.IInput[] inputs = new CeboMsrNet.IInput[] {
					Owner.device.SingleEndedInputs[0],
					Owner.device.SingleEndedInputs[1],
					Owner.device.SingleEndedInputs[2],
					Owner.device.SingleEndedInputs[3]
				};
				Owner.device.SetupInputFrame(inputs);
				CeboMsrNet.InputFrame frame = Owner.device.ReadFrame();
				// Inputs 0 to 3 of one frame are stored under four names with the same unit text.
				readings?.Set(new Reading(App.StringTable.onz(), frame.GetSingleEnded(0), App.StringTable.ooa(), default(ReadingUnit)));
				readings?.Set(new Reading(App.StringTable.oob(), frame.GetSingleEnded(1), App.StringTable.ooa(), default(ReadingUnit)));
				readings?.Set(new Reading(App.StringTable.ooc(), frame.GetSingleEnded(2), App.StringTable.ooa(), default(ReadingUnit)));
				readings?.Set(new Reading(App.StringTable.ood(), frame.GetSingleEnded(3), App.StringTable.ooa(), default(ReadingUnit)));
				if (Owner.IsOpen) Owner.device?.ResetDevice();
				succeeded = true;
			} catch {
				succeeded = false;
			} finally {
				worker = null;
			}
		}
	}
	public class DeviceInfo {
		internal DeviceInfo(CeboDevice owner) {
			Owner = owner;
		}
		public CeboDevice Owner { get; }
		public string Identifier { get; private set; }
		public string SerialNumber { get; private set; }
		public string DeviceType { get; private set; }
		public string FirmwareVersion { get; private set; }
		/// <summary>
		/// The four properties are null until Refresh runs. Without a device, or in simulation,
		/// they get fixed placeholder text instead of device values.
		/// </summary>
		public void Refresh() {
			if (Owner.device == null || Owner.IsSimulated) {
				Identifier = App.StringTable.onw();
				DeviceType = App.StringTable.GetString865();
				SerialNumber = App.StringTable.GetString865();
				FirmwareVersion = App.StringTable.GetString865();
			} else {
				Identifier = Owner.device.Identifier;
				DeviceType = Owner.device.DeviceType.Name;
				SerialNumber = Owner.device.SerialNumber;
				FirmwareVersion = Owner.device.FirmwareVersion;
			}
		}
		public string TypeName => DeviceType;
		public ConfigSection ToReadings {
			get {
				Reading serialReading = new Reading(App.StringTable.CachedText99(), SerialNumber, default(ReadingUnit));
				Reading typeReading = new Reading(App.StringTable.ooe(), DeviceType, default(ReadingUnit));
				Reading firmwareReading = new Reading(App.StringTable.nps(), FirmwareVersion, default(ReadingUnit));
				return new ConfigSection(TypeName, new Reading[] {
					serialReading,
					typeReading,
					firmwareReading
				});
			}
		}
	}
}

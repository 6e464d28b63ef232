/*
 * Wraps the first CeboStick the library enumerates. It gives access to the stick's analog inputs,
 * identity and first digital port through three helper objects that share the device field. The
 * reader and the info object fall back when that field is null, while DigitalPorts uses it
 * directly.
 */
namespace Configuration {
	[System.ComponentModel.ToolboxItem(false)]
	public class CeboDevice: System.IDisposable, System.ComponentModel.IComponent {
		public CeboDevice() : this(null) {
			Info = new DeviceInfo(this);
			Ports = new AnalogReader(this);
			Digital = new DigitalPorts(this);
			IsOpen = true;
		}
		/// <summary>
		/// Registers with the container when one is given. IsSimulated starts false.
		/// </summary>
		public CeboDevice(System.ComponentModel.IContainer container) {
			if (container == null) {
			} else container.Add(component: this);
			Info = new DeviceInfo(this);
			Ports = new AnalogReader(this);
			Digital = new DigitalPorts(this);
			IsOpen = true;
			IsSimulated = false;
		}
		public DeviceInfo Info { get; }
		public AnalogReader Ports { get; }
		public DigitalPorts Digital { get; }
		public bool IsOpen { get; set; }
		public bool IsSimulated { get; set; }
		public System.ComponentModel.ISite Site { get; set; }
		public event System.EventHandler Disposed;
		internal CeboMsrNet.Device device = null;
		private bool released = false;
		/// <summary>
		/// The released flag makes any later call do nothing. The device is closed and dropped only
		/// when disposing is true.
		/// </summary>
		protected virtual void Release(bool disposing) {
			if (released) return;
			released = true;
			if (disposing) {
				device?.Close();
				device = null;
			}
		}
		public void Dispose() {
			Release(true);
			System.GC.SuppressFinalize(obj: this);
		}
		/// <summary>
		/// Throws if no stick is found, and refreshes Info after opening. IsOpen is not changed
		/// here.
		/// </summary>
		public void Open() {
			System.Collections.Generic.IList<CeboMsrNet.Device> devices = CeboMsrNet.LibraryInterface.Enumerate(CeboMsrNet.DeviceType.CeboStick);
			if (devices.Count == 0) throw new System.Exception(message: App.StringTable.onv());
			device = devices[0];
			device.Open();
			Info.Refresh();
		}
	}
	public class DigitalPorts {
		private int outputState = 0;
		/// <summary>
		/// Bits written so far, high or low; each stays enabled as an output.
		/// </summary>
		private int drivenBits = 0;
		internal DigitalPorts(CeboDevice owner) {
			Owner = owner;
		}
		public CeboDevice Owner { get; }
		/// <summary>
		/// Example: SetBit(2, true) then SetBit(0, false) leave outputState at 4 and the enable
		/// mask at 5, so bit 0 is driven low and bit 2 high. C# takes the shift count modulo 32 for
		/// int. In simulation neither mask changes.
		/// </summary>
		public void SetBit(int bit, bool value) {
			if (Owner.IsSimulated) return;
			CeboMsrNet.Device device = Owner.device;
			CeboMsrNet.IOutput[] outputs = new CeboMsrNet.IOutput[] {
				device.DigitalPorts[0]
			};
			device.SetupOutputFrame(outputs);
			int mask = 1 << bit;
			if (value) outputState |= mask; else outputState &= ~mask;
			// Every bit written so far is enabled as an output, so a cleared bit is driven low.
			device.DigitalPorts[0].OutputEnableMask = drivenBits |= mask;
			CeboMsrNet.OutputFrame frame = device.CreateOutputFrame();
			frame.SetDigitalPort(0, outputState);
			device.WriteFrame(frame);
		}
		/// <summary>
		/// Simulation always reports true. Otherwise port 0 is read as an input frame and the
		/// chosen bit is tested.
		/// </summary>
		public bool GetBit(int bit) {
			if (Owner.IsSimulated) return true; else {
				CeboMsrNet.Device device = Owner.device;
				CeboMsrNet.IInput[] inputs = new CeboMsrNet.IInput[] {
					device.DigitalPorts[0]
				};
				device.SetupInputFrame(inputs);
				CeboMsrNet.InputFrame frame = device.ReadFrame();
				int port = frame.GetDigitalPort(0);
				int mask = 1 << bit;
				bool isSet = (port & mask) != 0;
				return isSet;
			}
		}
	}
}

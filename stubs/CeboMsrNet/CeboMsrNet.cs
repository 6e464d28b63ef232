// Stand-in for CeboMsrNet.dll, the .NET library of the USB data-acquisition stick, which cannot be had
// here. It holds only the members Configuration/CeboDevice.cs and Configuration/AnalogReader.cs call, and models
// one attached stick (none while the environment variable CEBOMSR_NO_STICK is set): digital port 0 reads
// back the bits last written, as far as they are enabled as outputs; single-ended input i reads 0.5 V
// while output bit i is on and 4.5 V while it is off, as if each output drove a relay that pulls its
// input low. ResetDevice returns the stick to its power-on state: frames cleared, all outputs off.
using System;
using System.Collections.Generic;

namespace CeboMsrNet
{
    public interface IInput { }

    public interface IOutput { }

    public sealed class DeviceType
    {
        private DeviceType(string name) { Name = name; }
        public static DeviceType CeboStick { get; } = new DeviceType(nameof(CeboStick));
        public string Name { get; }
    }

    public static class LibraryInterface
    {
        private static readonly Device stick = new Device();

        public static IList<Device> Enumerate(DeviceType type)
        {
            if (type != DeviceType.CeboStick || Environment.GetEnvironmentVariable("CEBOMSR_NO_STICK") != null) return new Device[0];
            return new[] { stick };
        }
    }

    public class DigitalPort : IInput, IOutput
    {
        public int OutputEnableMask { get; set; }
        internal int Written;
        internal int Level => Written & OutputEnableMask;
    }

    internal class SingleEndedInput : IInput
    {
        internal int Index;
    }

    public class Device
    {
        private bool open;
        private IInput[] inputFrame;
        private IOutput[] outputFrame;

        internal Device()
        {
            DigitalPorts = new[] { new DigitalPort() };
            var inputs = new IInput[4];
            for (int i = 0; i < inputs.Length; i++) inputs[i] = new SingleEndedInput { Index = i };
            SingleEndedInputs = inputs;
        }

        public string Identifier => "usb-0";
        public string SerialNumber => "00000001";
        public DeviceType DeviceType => DeviceType.CeboStick;
        public string FirmwareVersion => "1.0";
        public IList<IInput> SingleEndedInputs { get; }
        public IList<DigitalPort> DigitalPorts { get; }

        public void Open() => open = true;
        public void Close() => open = false;

        public void ResetDevice()
        {
            Check();
            inputFrame = null;
            outputFrame = null;
            DigitalPorts[0].Written = DigitalPorts[0].OutputEnableMask = 0;
        }

        public void SetupInputFrame(IInput[] inputs) { Check(); inputFrame = inputs; }
        public void SetupOutputFrame(IOutput[] outputs) { Check(); outputFrame = outputs; }

        public InputFrame ReadFrame()
        {
            Check();
            if (inputFrame == null) throw new InvalidOperationException();
            return new InputFrame(this, inputFrame);
        }

        public OutputFrame CreateOutputFrame()
        {
            Check();
            if (outputFrame == null) throw new InvalidOperationException();
            return new OutputFrame();
        }

        public void WriteFrame(OutputFrame frame)
        {
            Check();
            foreach (var pair in frame.Ports) DigitalPorts[pair.Key].Written = pair.Value;
        }

        internal float Volts(int input) => (DigitalPorts[0].Level & (1 << input)) != 0 ? 0.5f : 4.5f;

        private void Check()
        {
            if (!open) throw new InvalidOperationException();
        }
    }

    public class InputFrame
    {
        private readonly Dictionary<int, float> singleEnded = new Dictionary<int, float>();
        private readonly Dictionary<int, int> digital = new Dictionary<int, int>();

        internal InputFrame(Device device, IInput[] inputs)
        {
            foreach (IInput input in inputs)
            {
                if (input is SingleEndedInput se) singleEnded[se.Index] = device.Volts(se.Index);
                else digital[device.DigitalPorts.IndexOf((DigitalPort)input)] = ((DigitalPort)input).Level;
            }
        }

        public float GetSingleEnded(int index) => singleEnded[index];
        public int GetDigitalPort(int index) => digital[index];
    }

    public class OutputFrame
    {
        internal readonly Dictionary<int, int> Ports = new Dictionary<int, int>();
        public void SetDigitalPort(int index, int value) => Ports[index] = value;
    }
}

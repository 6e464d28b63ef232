// Stand-in for nanoFramework.Tools.FirmwareFlasher (the library of the ESP32 flashing tool), which NuGet
// does not serve here. It holds only the members Core/Esp32Flasher.cs calls, with the library's
// parameter names. No chip is reached: it checks what it is given and returns the exit code of the
// first check that fails. The serial port must exist as a path (as the library requires off Windows),
// at construction and again at each call (E4005); a CLR file and an application file, where given,
// must exist (E9011, E9008).
using System.IO;
using System.Threading.Tasks;

namespace nanoFramework.Tools.FirmwareFlasher
{
    public enum ExitCodes
    {
        OK = 0,
        E4005 = 4005,
        E9008 = 9008,
        E9011 = 9011,
    }

    public enum VerbosityLevel
    {
        Quiet = 0,
    }

    public enum PartitionTableSize
    {
    }

    public class Esp32DeviceInfo
    {
        public string ChipName { get; internal set; }
    }

    public class EspTool
    {
        internal readonly string SerialPort;

        public EspTool(string serialPort, int baudRate, string flashMode, int flashFrequency, PartitionTableSize? partitionTableSize, VerbosityLevel verbosity)
        {
            if (!File.Exists(serialPort)) throw new FileNotFoundException(null, serialPort);
            SerialPort = serialPort;
        }

        public Esp32DeviceInfo GetDeviceDetails(string targetName, bool requireFlashSize = true)
        {
            if (!File.Exists(SerialPort)) throw new FileNotFoundException(null, SerialPort);
            return new Esp32DeviceInfo { ChipName = "ESP32" };
        }
    }

    public static class Esp32Operations
    {
        public static Task<ExitCodes> UpdateFirmwareAsync(EspTool espTool, Esp32DeviceInfo esp32Device, string targetName, bool updateFw, string fwVersion, bool preview, string applicationPath, string deploymentAddress, string clrFile, bool fitCheck, bool massErase, VerbosityLevel verbosity, PartitionTableSize? partitionTableSize)
        {
            if (File.Exists(espTool.SerialPort) && !string.IsNullOrEmpty(clrFile) && !File.Exists(clrFile)) return Task.FromResult(ExitCodes.E9011);
            return DeployApplicationAsync(espTool, esp32Device, targetName, applicationPath, deploymentAddress, verbosity, partitionTableSize);
        }

        public static Task<ExitCodes> DeployApplicationAsync(EspTool espTool, Esp32DeviceInfo esp32Device, string targetName, string applicationPath, string deploymentAddress, VerbosityLevel verbosity, PartitionTableSize? partitionTableSize)
        {
            if (!File.Exists(espTool.SerialPort)) return Task.FromResult(ExitCodes.E4005);
            if (applicationPath != null && !File.Exists(applicationPath)) return Task.FromResult(ExitCodes.E9008);
            return Task.FromResult(ExitCodes.OK);
        }
    }
}

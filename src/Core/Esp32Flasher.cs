/*
 * Drives ESP32 firmware updates and application deployment through the nanoFramework flasher's
 * EspTool. The constructor opens one EspTool for the port. Each public operation reads the device
 * details and then runs the library's async operation to completion. The succeeded and
 * lastExitCode fields hold the outcome of the latest operation. Failures are logged and show up as
 * a false return, while success writes a detail line that names the chip.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using nanoFramework.Tools.FirmwareFlasher;

using App;
using App.Diagnostics;

namespace Core
{
    /// <summary>
    /// ESP32 firmware yükleme işlemleri.
    /// </summary>
    public class Esp32Flasher : Component
    {
        /// <summary>
        /// Every operation passes this folder to the library.
        /// </summary>
        public readonly string firmwareFolder;

        /// <summary>
        /// It is created once in the constructor, and Dispose clears it. The operations need it to
        /// be non-null.
        /// </summary>
        private EspTool espTool;

        /// <summary>
        /// It is reset to false at the start of each operation and set only once the library call
        /// returns, so a false value covers both a failed run and one that threw.
        /// </summary>
        private bool succeeded = false;

        private bool disposed = false;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int lastExitCode;

        /// <summary>
        /// ESP32 modüle otomatik bağlanır ve firmware güncelleme işlemini gerçekler.
        /// </summary>
        /// <returns>İşlemin başarılı olup olmadığı.</returns>
        public bool UpdateFirmware(string port, string firmwarePath, bool eraseFlash)
        {
            Esp32DeviceInfo deviceDetails = espTool.GetDeviceDetails(null, true);

            // The call blocks until the async work is done. An exception thrown inside it comes
            // out wrapped in an AggregateException.
            DeploymentAsync(deviceDetails, port, firmwarePath, eraseFlash).Wait();

            return succeeded;
        }

        private async Task DeploymentAsync(Esp32DeviceInfo deviceInfo, string port, string firmwarePath, bool eraseFlash)
        {
            succeeded = false;

            // Both flags are fixed to true for every update. Only eraseFlash comes from the
            // caller.
            var keepDeviceInfo = true; 
            var eraseNvs = true; 

            ExitCodes result = await Esp32Operations.UpdateFirmwareAsync(espTool, deviceInfo, firmwareFolder, keepDeviceInfo, null, false, firmwarePath, null, port, eraseNvs, eraseFlash, VerbosityLevel.Quiet, null);

            // The raw ExitCodes value is kept so that callers can tell failures apart beyond the
            // boolean.
            SetLastExitCode((int)result);
            succeeded = result == ExitCodes.OK;

            if (result != ExitCodes.OK)
            {
                Logger.Error(string.Format(StringTable.UpdateFailedFormat(), result));

                return;
            }

            Logger.Detail(StringTable.ChipMessagePrefix() + deviceInfo.ChipName + StringTable.UpdateDoneSuffix());
        }

        /// <summary>
        /// ESP32 modüle otomatik bağlanır ve deployment işlemini gerçekler.
        /// </summary>
        /// <param name="firmwarePath">ESP32 modüle yüklenecek dosya, tam dosya yolu.</param>
        /// <returns>İşlemin başarılı olup olmadığı.</returns>
        public bool DeployApplication(string firmwarePath)
        {
            Esp32DeviceInfo deviceDetails = espTool.GetDeviceDetails(null, true);

            // This goes to the two-argument overload, which deploys an application instead of
            // updating firmware.
            DeploymentAsync(deviceDetails, firmwarePath).Wait();

            return succeeded;
        }

        /// <param name="deviceInfo">Bağlı ESP32 cihaz bilgisi.</param>
        /// <param name="firmwarePath">ESP32 modüle yüklenecek, tam dosya yolu.</param>
        private async Task DeploymentAsync(Esp32DeviceInfo deviceInfo, string firmwarePath)
        {
            succeeded = false;

            ExitCodes result = await Esp32Operations.DeployApplicationAsync(espTool, deviceInfo, firmwareFolder, firmwarePath, null, VerbosityLevel.Quiet, null);

            SetLastExitCode((int)result);
            succeeded = result == ExitCodes.OK;

            if (result != ExitCodes.OK)
            {
                Logger.Error(string.Format(StringTable.DeployFailedFormat(), result));

                return;
            }

            Logger.Detail(StringTable.ChipMessagePrefix() + deviceInfo.ChipName + StringTable.DeployDoneSuffix());
        }

        public static string GetFirmwareRoot() => StringTable.FirmwareRootText();

        public static string GetDeployRoot() => StringTable.DeployRootText();

        public int GetLastExitCode() => lastExitCode;

        private void SetLastExitCode(int value) => lastExitCode = value;

        /// <param name="container">Bileşenin ekleneceği container.</param>
        /// <param name="port">ESP32 Seri Port.</param>
        /// <param name="folder">Firmware klasörü.</param>
        public Esp32Flasher(IContainer container, string port, string folder)
        {
            if (container != null) container.Add(this);

            firmwareFolder = folder;

            // The value -1 stands until the first operation finishes and records a real code.
            SetLastExitCode(-1);

            try
            {
                // The baud rate, flash mode and other settings are fixed here, and the chosen port
                // is bound for the life of this instance.
                espTool = new EspTool(port, 1500000, StringTable.DefaultFlashMode(), 40, null, VerbosityLevel.Quiet);
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception and logged before the
                // throw, so construction failures are always logged.
                var wrapped = new Exception(StringTable.EspToolCreateError(), ex);

                Logger.LogException(wrapped);

                throw wrapped;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The disposed flag turns repeated Dispose calls into no-ops.
            if (disposed) return;

            disposed = true;

            if (disposing)
            {
                if (espTool != null)
                    espTool = null;
            }

            GC.WaitForPendingFinalizers();
            base.Dispose(disposing);
        }
    }
}

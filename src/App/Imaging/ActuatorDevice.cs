/*
 * Drives a serial actuator: Create picks the first stored port for the device's configuration
 * name, the constructor sets 9600 baud and attaches an ActuatorChannels, and the setter methods
 * turn numeric arguments into text commands sent through QueryWithRetry. Query clears pending
 * input, writes the command plus Terminator(), then polls the port until the collected ASCII text
 * ends with the stt() marker or ReadTimeout() milliseconds pass. ActuatorChannels.ReadAll sends
 * two fixed queries, slices fixed-width digit fields out of each reply and caches the derived
 * values in one ConfigSection. When IsSimulated() holds, the setters and ReadAll return without
 * touching the port.
 */
using System.Diagnostics;
using System.Windows.Forms;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;

using App;
using App.Diagnostics;
using App.Imaging;
using Core;
using Configuration;
using App.Balance;

namespace App.Imaging {

    [ToolboxItem(false)]
    public class ActuatorDevice : DeviceBase {
        #region public Getter and Setter Methods -------------------------------

        /// <summary>
        /// Built once in the constructor with this device as owner and never replaced, so
        /// Channels() returns the same instance for the device's whole life.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly ActuatorChannels channels;

        public static ActuatorDevice Create(System.ComponentModel.IContainer container) {

            // Only the first stored port is used; any further entries are ignored.
            List<string> lstPorts = DeviceRegistry.StoredPortNames(DefaultConfigName());

            // An empty list means no port was saved under DefaultConfigName(); the exception text
            // ends with that name.
            if (0 == lstPorts.Count)
                throw new Exception(StringTable.ssn() + DefaultConfigName());

            string portName = lstPorts[0];

            DeviceCatalog.DeviceDescriptor devData = DeviceCatalog.ForPort(portName);

            ActuatorDevice device = new ActuatorDevice(container, portName);
            // The descriptor's PortName replaces the value the constructor stored in Info.
            device.Info().SetValue(devData.PortName);
            return device;
        }

        public void SetEnabled(bool open) {

            if (this.IsSimulated())
                return;

            // The flag picks one of two fixed commands; the reply is read but discarded, and up to
            // three attempts are made before the last error propagates.
            string command = open ? StringTable.sto() : StringTable.stn();
            string response;
            this.QueryWithRetry(command, out response, 3);


        }

        public void SetFlow(double flowInSlpm) {
            if (this.IsSimulated())
                return;

            NumberFormatInfo nfi = NumberFormatInfo.InvariantInfo;
            // Accepts 0 through 5 inclusive; because the simulated check comes first, an
            // out-of-range value passes silently when IsSimulated() holds.
            if (0 > flowInSlpm || flowInSlpm > 5) {
                string msg = StringTable.stp();
                string error = string.Format(nfi, msg, flowInSlpm);
                throw new Exception(error);
            }

            if (this.IsSimulated())
                return;
            // The flow is scaled by 100 and truncated toward zero, so 1.237 is sent as 123 and
            // 0.004 as 0.
            string command = string.Format(nfi, StringTable.stq(), (int)(flowInSlpm * 100));
            string response = string.Empty;
            this.QueryWithRetry(command, out response, 3);
        }

        /// <summary>
        /// Accepts 0 or 1 to 40; values between 0 and 1 are rejected. The value ×10 is truncated,
        /// so 2.55 is sent as 25. Unlike SetFlow, the range is checked even when IsSimulated() holds.
        /// </summary>
        public void SetPressure(double pressure) {

            NumberFormatInfo nfi = NumberFormatInfo.InvariantInfo;
            if (1 > pressure || pressure > 40) {
                if (0 != pressure) {
                    string error = StringTable.str();
                    string strerror = string.Format(nfi, error, pressure);
                    throw new Exception(strerror);
                }
            }

            if (this.IsSimulated())
                return;


            string command = string.Format(nfi, StringTable.sts(), (int)(pressure * 10));
            string response = string.Empty;
            // The reply is discarded; QueryWithRetry makes up to three attempts before rethrowing.
            this.QueryWithRetry(command, out response, 3);
        }

        #endregion // public Getter and Setter Methods

        /// <summary>
        /// Writes without clearing input or reading a reply, so any answer is left for the next
        /// ReadPending() call, which Query and Initialize make first.
        /// </summary>
        public void SendCommand(string command) {
            string cmd = command + this.Terminator();
            this.Port().Write(cmd);
        }

        /// <summary>
        /// The count is total attempts: with 3, the first and second failures decrement it to 2 and
        /// 1 and loop, and the third failure reaches 0 and rethrows with the original stack. A
        /// value of 1 or less means a single attempt. Every exception type triggers a retry.
        /// </summary>
        public void QueryWithRetry(string command, out string response, int numberOfRetries = 1) {
            while (true) {
                try {
                    this.Query(command, out response);
                    return;
                } catch {
                    numberOfRetries--;
                    if (0 < numberOfRetries)
                        continue;
                    throw;
                }
            }
        }

        public void Query(string command, out string response) {
            try {
                // Discards stale bytes first so an earlier unread reply is not taken as the answer
                // to this command.
                this.Port().ReadPending();

                string cmd = command + this.Terminator();

                this.Port().Write(cmd);

                uint timeOut = this.ReadTimeout();
                DateTime dtNow = DateTime.Now;
                // The deadline is fixed once here; each idle poll sleeps 1 ms and rechecks it, and
                // arriving data does not extend it.
                DateTime dtTimeOut = dtNow.AddMilliseconds(timeOut);

                List<byte> lstBuff = new List<byte>();

                string strResponse = string.Empty;

                while (true) {
                    List<byte> buffer;

                    if (!this.Port().TryRead(out buffer)) {
                        System.Threading.Thread.Sleep(1);
                        if (DateTime.Now < dtTimeOut)
                            continue;

                        string oops = StringTable.ssx() + this.Port().Name() + StringTable.ssy() + cmd + StringTable.ssz()
                          + string.Format(StringTable.oki(), lstBuff.Count);
                        throw new TimeoutException(oops);
                    }

                    lstBuff.AddRange(buffer);
                    // The whole buffer is re-decoded after every chunk so the end marker is found
                    // even when it is split across reads.
                    strResponse = System.Text.Encoding.ASCII.GetString(lstBuff.ToArray());
                    if (strResponse.EndsWith(StringTable.stt()))
                        break;
                }

                // Every occurrence of the stt() marker is replaced, not only the trailing one.
                response = strResponse.Replace(StringTable.stt(), StringTable.CachedText84());
            } catch (TimeoutException exc) {
                string msgErr = StringTable.sta();
                response = this.Port().ReadPending();
                string errMessage = string.Format(msgErr, this.PortName(), command, response);
                throw new TimeoutException(errMessage, exc);
            }
        }


        public static string DefaultConfigName() => StringTable.GetString980();

        public string Terminator() => StringTable.CachedText169();
        /// <summary>
        /// The field starts at 1000 ms; ReadTimeout(uint) overwrites it, and DefaultReadTimeout()
        /// only reports 1000 without resetting it.
        /// </summary>
        public uint ReadTimeout() => this.readTimeout;

        public void ReadTimeout(uint dataRequestTimeoutMs) => this.readTimeout = dataRequestTimeoutMs;

        public uint DefaultReadTimeout() => 1000;

        public ActuatorChannels Channels() => channels;


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        uint readTimeout = 1000;

        public ActuatorDevice(System.ComponentModel.IContainer container, string name)
            : base(container, name) {

            this.SetBaudRate(9600);

            // Created after the base constructor so the helper receives a fully built device to
            // read Info and PortName from.
            channels = new ActuatorChannels(this);

            this.Info().SetName(StringTable.stu() + PortName());
            this.Info().SetDescription(StringTable.stv());
            this.Info().SetValue(StringTable.CachedText84());
            this.Info().SetIdentity(StringTable.CachedText84());
        }



        #region inherited methods
        public override void Initialize() {

            base.Initialize();
            this.Port().ReadPending();
        }
        #endregion

    }//End Of Class ActuatorDevice
}

namespace Core {

    /// <summary>
    /// Keeps the last parsed actuator readings for one device and rebuilds them on each ReadAll.
    /// </summary>
    public class ActuatorChannels {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly ActuatorDevice device;

        ConfigSection readings;

        internal ActuatorChannels(ActuatorDevice device) { this.device = device; }

        public ActuatorDevice Device() => device;

        /// <summary>
        /// When nothing is cached, this returns a new empty section on every call without storing
        /// it, so only ReadAll fills the cache.
        /// </summary>
        public ConfigSection Readings() => null != readings ? readings : new ConfigSection(ReadingsName());

        public string ReadingsName() => StringTable.olw() + this.Device().Info().Identity() + StringTable.npp() + this.Device().PortName();


        /// <summary>
        /// Dropping the cache makes the next ReadAll start from a fresh section named from the
        /// device's current identity and port.
        /// </summary>
        public void ResetReadings() => readings = null;
        public ConfigSection ReadAll() {

            if (null == readings) {
                readings = new ConfigSection(ReadingsName());
            }

            // In simulation the cached section is returned as is, which is empty right after
            // creation or ResetReadings.
            if (Device().IsSimulated())
                return readings;


            string command = StringTable.olx();
            string response = string.Empty;
            Device().Query(command, out response);

            // The first reply holds two four-digit fields; a reply shorter than 8 characters makes
            // Substring throw, and non-digits make int.Parse throw. Example: 01502000 gives 150
            // and 2000.
            int flowInHundredSlpm = int.Parse(response.Substring(0, 4));
            int pressureInBar = int.Parse(response.Substring(4, 4));

            // Continuing the example, 150 / 100.0 = 1.5 and 2000 / 1000.0 = 2.0, so the ratio
            // below is 0.75.
            double flowInSlpm = flowInHundredSlpm / 100.0;
            double pressureInBarThousand = pressureInBar / 1000.0;
            double targetSlpm_avg = 0;

            // A raw pressure of 0 leaves the ratio at 0 instead of dividing by zero.
            if (pressureInBar != 0)
                targetSlpm_avg = flowInSlpm / pressureInBarThousand;


            Reading dvSlpm = new Reading(StringTable.oly(), flowInSlpm, StringTable.oht(), ReadingUnit.None);
            Reading dvBar = new Reading(StringTable.olz(), pressureInBarThousand, StringTable.GetString1183(), ReadingUnit.None);
            Reading dvTargetSlpmAvg = new Reading(StringTable.oma(), targetSlpm_avg, StringTable.omb(), ReadingUnit.None);


            command = StringTable.omc();
            response = string.Empty;
            Device().Query(command, out response);

            // The second reply holds two three-digit fields scaled by 10 and 100, so 125340 gives
            // 12.5 and 3.4.
            int valveOSetValue = int.Parse(response.Substring(0, 3));
            int valueSLastTimeValveOpen = int.Parse(response.Substring(3, 3));

            double duration = valveOSetValue / 10.0;
            double closeInMinute = valueSLastTimeValveOpen / 100.0;

            Reading dvMaintenanceMode_sec = new Reading(StringTable.omd(), duration, StringTable.oht(), ReadingUnit.None);
            Reading dvMinutesSinceCloseValve = new Reading(StringTable.ome(), closeInMinute, StringTable.GetString1183(), ReadingUnit.None);

            // The section is only updated after both queries and all parsing succeed, so a failure
            // leaves the previous values in place.
            readings.Set(dvMaintenanceMode_sec);
            readings.Set(dvSlpm);
            readings.Set(dvMinutesSinceCloseValve);
            readings.Set(dvBar);
            readings.Set(dvTargetSlpmAvg);

            return readings;

        }
    }//End Of Class ActuatorChannels
}

/*
 * Drives a serial analyzer at 19200 baud whose only setting is an offset: SetOffset,
 * SetOffsetWithMode and Reset all funnel into WriteOffset, which builds one field-separated
 * command and sends it through Query. Query clears pending input, writes the command plus
 * Terminator() and polls until the reply ends with Terminator() or the read timeout passes.
 * Shutdown and ReleaseResources both call Reset, which writes offset 20 with the off flag, and log
 * a failure instead of propagating it. AnalyzerChannels.ReadAll sends one query, splits the
 * space-separated reply into pressure and temperature and caches both in a ConfigSection.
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
    public class AnalyzerDevice : DeviceBase {



        #region public Getter and Setter Methods -------------------------------

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly AnalyzerChannels channels;

        /// <summary>
        /// Uses the first port stored under DefaultConfigName() and throws when none is stored; the
        /// catalog descriptor's PortName becomes the device's Info value.
        /// </summary>
        public static AnalyzerDevice Create(IContainer container) {

            List<string> lstPorts = DeviceRegistry.StoredPortNames(DefaultConfigName());

            if (0 == lstPorts.Count)
                throw new Exception(StringTable.ssn() + DefaultConfigName());

            string portName = lstPorts[0];

            DeviceCatalog.DeviceDescriptor devData = DeviceCatalog.ForPort(portName);

            AnalyzerDevice device = new AnalyzerDevice(container, portName);
            device.Info().SetValue(devData.PortName);
            return device;
        }
        #endregion Getter and Setter Methods


        #region overridden Methods

        public override void Initialize() {
            // Skips base initialisation and the port call entirely when IsSimulated() holds, matching the
            // early return in every command method.
            if (IsSimulated())
                return;

            base.Initialize();
            this.Port().ReadPending();
        }

        /// <summary>
        /// Reset failures are logged and swallowed, and the finally block runs base.Shutdown
        /// whether or not Reset succeeded.
        /// </summary>
        public override void Shutdown() {
            try {
                Reset();
            } catch (Exception exc) {
                Logger.LogException(exc);
            }
            finally {
                base.Shutdown();
            }
        }
        /// <summary>
        /// Initialized from the static DefaultReadTimeout(), so it starts at 1000 ms until
        /// ReadTimeout(uint) changes it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        uint readTimeout = DefaultReadTimeout();
        #endregion


        #region Configuration of the device ------------------------------------

        public AnalyzerDevice(System.ComponentModel.IContainer container, string name)
            : base(container, name) {
            this.SetBaudRate(19200);
            channels = new AnalyzerChannels(this);

            // The Info name combines a fixed prefix with the port name; value and identity both
            // start as CachedText84(), and Create then overwrites the value.
            this.Info().SetName(StringTable.sso() + PortName());
            this.Info().SetDescription(StringTable.ssp());
            this.Info().SetValue(StringTable.CachedText84());
            this.Info().SetIdentity(StringTable.CachedText84());

        }


        /// <summary>
        /// Reset is only tried while the port is open; any exception is logged with the device
        /// description and dropped, after which the base release runs.
        /// </summary>
        protected override void ReleaseResources(bool disposing) {
            try {
                if (this.IsPortOpen())
                {
                    Reset();
                }
            } catch
            {
                Logger.Error(this.Info().Description() + StringTable.ssq());
            }


            base.ReleaseResources(disposing);

        }
        #endregion


        public void SetOffset(double offset) {
            if (IsSimulated())
                return;

            // Always sends the on flag; the reply is discarded, and a timeout surfaces as
            // TimeoutException from Query.
            this.WriteOffset(offset, true);
        }

        /// <summary>
        /// Same as SetOffset but lets the caller choose the flag sent as the last field; SetOffset
        /// always sends the "on" flag.
        /// </summary>
        public void SetOffsetWithMode(double offset, bool expensiveOffsetValue) {
            if (IsSimulated())
                return;

            this.WriteOffset(offset, expensiveOffsetValue);
        }

        public void Reset() {
            if (IsSimulated())
                return;

            // Restores offset 20 with the off flag, then blocks the caller for 100 ms before
            // returning.
            this.WriteOffset(20, false);

            System.Threading.Thread.Sleep(100);
        }

        /// <summary>
        /// The field order is fixed: the ssr() head, a separator and the offset formatted with the
        /// sss() pattern under invariant culture, then the ssu() and sst() pieces in the order
        /// below, then a separator and the on or off flag. Only the offset and the flag vary
        /// between calls.
        /// </summary>
        private void WriteOffset(double offset, bool expensiveOffsetValue) {
            string command = StringTable.ssr();

            command += StringTable.CachedText149() + offset.ToString(StringTable.sss(), System.Globalization.NumberFormatInfo.InvariantInfo);
            command += StringTable.sst();
            command += StringTable.ssu();
            command += StringTable.sst();
            command += StringTable.sst();
            command += StringTable.sst();
            command += StringTable.sst();
            string flagOn = StringTable.ssv();
            string flagOff = StringTable.ssw();
            command += StringTable.CachedText149() + (expensiveOffsetValue ? flagOn : flagOff);

            string reply = string.Empty;

            // The reply is read into a local and ignored; there is no retry, so a single timeout
            // ends the call.
            this.Query(command, out reply);
        }
        /// <summary>
        /// Writes the command plus Terminator() without clearing input or reading any reply.
        /// </summary>
        public void SendCommand(string command) {
            string cmd = command + this.Terminator();
            this.Port().Write(cmd);
        }

        /// <summary>
        /// Clears the port via ReadPending() before writing, then collects bytes until the text ends with
        /// the terminator or ReadTimeout milliseconds pass. On success the terminator is removed
        /// from the returned text.
        /// </summary>
        public void Query(string command, out string response) {
            try {
                this.Port().ReadPending();

                string cmd = command + this.Terminator();

                this.Port().Write(cmd);

                uint timeOut = ReadTimeout();
                DateTime dtNow = DateTime.Now;
                DateTime dtTimeOut = dtNow.AddMilliseconds(timeOut);

                List<byte> lstBuff = new List<byte>();

                string strResponse = string.Empty;

                while (true)
                {
                    List<byte> buffer;

                    if (!this.Port().TryRead(out buffer)) {
                        System.Threading.Thread.Sleep(1);
                        // Idle polls sleep 1 ms; once the clock passes the deadline fixed before
                        // the loop, the count of bytes received so far goes into the timeout
                        // message.
                        if (DateTime.Now > dtTimeOut) {
                            string oops = StringTable.ssx() + this.Port().Name() + StringTable.ssy() + cmd + StringTable.ssz()
                              + string.Format(StringTable.oki(), lstBuff.Count);

                            throw new TimeoutException(oops);
                        }

                        continue;
                    }

                    lstBuff.AddRange(buffer);
                    strResponse = System.Text.Encoding.ASCII.GetString(lstBuff.ToArray());
                    if (strResponse.EndsWith(Terminator()))
                        break;
                }

                response = strResponse.Replace(Terminator(), StringTable.CachedText84());
            } catch (TimeoutException exc) {
                string msgErr = StringTable.sta();
                response = this.Port().ReadPending();
                string errMessage = string.Format(msgErr, PortName(), command, response);
                throw new TimeoutException(errMessage, exc);
            }
        }

        public static string DefaultConfigName() => StringTable.GetString976();

        public string Terminator() => StringTable.CachedText169();

        public static uint DefaultReadTimeout() => 1000;

        public uint ReadTimeout() => this.readTimeout;
        public void ReadTimeout(uint msTime) => this.readTimeout = msTime;

        public AnalyzerChannels Channels() => channels;

    }//End Of Class AnalyzerDevice
}

namespace Core {

    /// <summary>
    /// Caches analyzer readings for one device in a ConfigSection named from the device's identity
    /// and port.
    /// </summary>
    public class AnalyzerChannels {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly AnalyzerDevice device;

        ConfigSection readings;
        internal AnalyzerChannels(AnalyzerDevice device) { this.device = device; }

        public AnalyzerDevice Device() => device;

        /// <summary>
        /// Returns a new empty section without storing it when nothing is cached.
        /// </summary>
        public ConfigSection Readings() => null != readings ? readings : new ConfigSection(ReadingsName());

        public string ReadingsName() => StringTable.okr() + this.Device().Info().Identity() + StringTable.npp() + this.Device().PortName();



        public void ResetReadings() => readings = null;
        public ConfigSection ReadAll() {


            if (null == readings) {
                readings = new ConfigSection(ReadingsName());
            }

            // Both values default to 20 and are reported as such when IsSimulated() holds and no query is
            // sent.
            double pressure = 20;
            double temp = 20;

            if (!Device().IsSimulated()) {
                string command = StringTable.oks();
                string response = string.Empty;
                Device().Query(command, out response);

                // Splits on single spaces, so a reply like 1013.2 21.5 gives pressure 1013.2 and
                // temperature 21.5. A double space yields an empty field that makes double.Parse
                // throw, fewer than two fields make the index throw, and extra fields are ignored.
                string[] values = response.Split(' ');

                pressure = double.Parse(values[0], NumberFormatInfo.InvariantInfo);
                temp = double.Parse(values[1], NumberFormatInfo.InvariantInfo);

            }

            Reading dvPressure = new Reading(StringTable.okt(), pressure, ReadingUnit.None);
            Reading dvTemperature = new Reading(StringTable.oku(), temp, ReadingUnit.None);

            // Both readings are stored on every call, simulation included.
            readings.Set(dvPressure);
            readings.Set(dvTemperature);
            return readings;
        }
    }
}

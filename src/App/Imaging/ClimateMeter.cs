/*
 * Drives a serial climate meter at 38400 baud and turns its readings into cached ConfigSection
 * entries. Initialize reads two identification answers after the port opens, and the getters and
 * setters each send one formatted command through Query, which only accepts a reply framed by the
 * sth() prefix plus Terminator() and ending in Terminator(), returning the text between.
 * SendCommand instead waits for an sth() plus Terminator() ending and returns nothing.
 * ClimateChannels.ReadAll parses a comma-separated triple and derives a corrected peak value from
 * temperature and pressure. It then adds that value, weighted by the minutes elapsed, to a running
 * total kept in the readings, which MarkUpdated resets.
 */
using System.Diagnostics;
using System.Windows.Forms;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using App;
using App.Diagnostics;
using App.Imaging;
using Core;
using Configuration;
using App.Balance;

namespace App.Imaging {

    [ToolboxItem(false)]
    public class ClimateMeter : DeviceBase {



        #region public Getter and Setter Methods -------------------------------
        /// <summary>
        /// Created in the constructor; Channels() returns this one instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly ClimateChannels channels;

        /// <summary>
        /// Starts at 1000 ms, and ReadTimeout(uint) changes it; it bounds each single Query or
        /// SendCommand call, not a whole retry sequence.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        uint readTimeout = 1000;

        /// <summary>
        /// Returns default(DateTime) when IsSimulated() holds; otherwise parses the reply with the current
        /// culture, unlike the numeric readers, which use the invariant one.
        /// </summary>
        public DateTime GetTimestamp() {
            if (this.IsSimulated())
                return default(DateTime);

            string command = StringTable.stb();
            string response;
            this.Query(command, out response);

            DateTime oDateTime = DateTime.Parse(response);

            return oDateTime;
        }
        
        /// <summary>
        /// Returns 0 in simulation; otherwise the unwrapped reply is trimmed and parsed with
        /// invariant culture, and a non-numeric reply makes double.Parse throw.
        /// </summary>
        public double GetTemperature() {

            if (this.IsSimulated())
                return 0;

            string command = StringTable.stc();
            string response;
            this.Query(command, out response);

            NumberFormatInfo nfi = NumberFormatInfo.InvariantInfo;
            double temp = double.Parse(response.Trim(), nfi);

            return temp;
        }

        /// <summary>
        /// Same pattern as GetTemperature, sending the std() command.
        /// </summary>
        public double GetHumidity() {

            if (this.IsSimulated())
                return 0;

            string command = StringTable.std();
            string response;
            this.Query(command, out response);

            NumberFormatInfo nfi = NumberFormatInfo.InvariantInfo;
            double temp = double.Parse(response.Trim(), nfi);

            return temp;
        }

        /// <summary>
        /// Formats the value into the ste() template with invariant culture, so the decimal
        /// separator does not depend on the machine locale; the reply is discarded.
        /// </summary>
        public void SendTemperature(double degreeCelsius) {
            if (this.IsSimulated())
                return;

            NumberFormatInfo nfi = NumberFormatInfo.InvariantInfo;
            string command = string.Format(nfi, StringTable.ste(), degreeCelsius);
            string response;
            this.Query(command, out response);

        }

        /// <summary>
        /// Same as SendTemperature, using the stf() template.
        /// </summary>
        public void SendSetpoint(double degreeMax) {
            if (this.IsSimulated())
                return;

            NumberFormatInfo nfi = NumberFormatInfo.InvariantInfo;
            string command = string.Format(nfi, StringTable.stf(), degreeMax);
            string response;
            this.Query(command, out response);

        }

        /// <summary>
        /// Formats the number with the current culture and sends it through SendCommand, which
        /// waits for the acknowledgement but does not retry.
        /// </summary>
        public void SendCode(int seconds) {
            if (this.IsSimulated())
                return;


            string command = string.Format(StringTable.stg(), seconds);

            this.SendCommand(command);

        }

        #endregion // public Getter and Setter Methods

        /// <summary>
        /// Only the first port stored under DefaultConfigName() is used; an empty list throws.
        /// </summary>
        public static ClimateMeter Create(System.ComponentModel.IContainer container) {

            List<string> lstPorts = DeviceRegistry.StoredPortNames(DefaultConfigName());

            if (0 == lstPorts.Count)
                throw new Exception(StringTable.ssn() + DefaultConfigName());

            string portName = lstPorts[0];

            DeviceCatalog.DeviceDescriptor devData = DeviceCatalog.ForPort(portName);

            ClimateMeter device = new ClimateMeter(container, portName);
            device.Info().SetValue(devData.PortName);
            return device;
        }
        #region Configuration of the device ------------------------------------

        /// <summary>
        /// The first query is retried because it is the first exchange after the port opens; its
        /// answer is stored via SetIdentity, and the second answer via SetValue.
        /// </summary>
        public override void Initialize() {


            base.Initialize();
            this.Port().ReadPending();


            string command = StringTable.stj();
            string theAnswer;
            this.QueryWithRetry(command, out theAnswer);
            this.Info().SetIdentity(theAnswer);

            command = StringTable.stk();
            this.Query(command, out theAnswer);
            this.Info().SetValue(theAnswer);
        }

        /// <summary>
        /// Unlike the other devices, the Info name is the fixed stl() text without the port name.
        /// </summary>
        public ClimateMeter(System.ComponentModel.IContainer container, string name)
            : base(container, name) {
            this.SetBaudRate(38400);

            channels = new ClimateChannels(this);


            this.Info().SetName(StringTable.stl());
            this.Info().SetDescription(StringTable.stm());
            this.Info().SetValue(StringTable.CachedText84());
            this.Info().SetIdentity(StringTable.CachedText84());

        }
        #endregion


        #region support methods

        /// <summary>
        /// Waits for a reply ending in the sth() text followed by Terminator() but keeps nothing
        /// from it. Because response is updated on each chunk, a timeout message carries the
        /// partial text collected so far rather than draining the port.
        /// </summary>
        public void SendCommand(string command) {

            string response = string.Empty;
            try {
                this.Port().ReadPending();

                string cmd = command + this.Terminator();

                this.Port().Write(cmd);

                uint timeOut = this.ReadTimeout();
                DateTime dtNow = DateTime.Now;
                DateTime dtTimeOut = dtNow.AddMilliseconds(timeOut);

                List<byte> lstBuff = new List<byte>();


                while (true) {
                    List<byte> buffer;

                    if (!this.Port().TryRead(out buffer)) {
                        System.Threading.Thread.Sleep(1);
                        if (DateTime.Now > dtTimeOut) {
                            string oops = StringTable.ssx() + this.Port().Name() + StringTable.ssy() + cmd + StringTable.ssz()
                              + string.Format(StringTable.oki(), lstBuff.Count); 
                            throw new TimeoutException(oops);
                        }

                        continue;
                    }

                    lstBuff.AddRange(buffer);
                    response = System.Text.Encoding.ASCII.GetString(lstBuff.ToArray());
                    // The whole buffer is re-decoded for each chunk, so a marker split across
                    // reads is still found.
                    if (response.EndsWith(StringTable.sth() + this.Terminator()))
                        break;
                }


            } catch (TimeoutException exc) {
                string msgErr = StringTable.sta();
                string errMessage = string.Format(msgErr, this.PortName(), command, response);
                throw new TimeoutException(errMessage, exc);
            }
        }



        /// <summary>
        /// Accepts the reply only when it starts with sth() plus Terminator(), ends with
        /// Terminator() and is longer than 6 characters; shorter or unframed text keeps the loop
        /// polling until the timeout.
        /// </summary>
        public void Query(string command, out string response) {
            try {
                this.Port().ReadPending();

                string cmd = command + this.Terminator();

                this.Port().Write(cmd);

                uint timeOut = this.ReadTimeout();
                DateTime dtNow = DateTime.Now;
                DateTime dtTimeOut = dtNow.AddMilliseconds(timeOut);

                List<byte> lstBuff = new List<byte>();

                while (true) {
                    List<byte> buffer;

                    if (!this.Port().TryRead(out buffer)) {
                        System.Threading.Thread.Sleep(1);
                        if (DateTime.Now > dtTimeOut) {
                            // The timeout text includes both how many bytes arrived and their
                            // decoded text, passed to the sti() template.
                            string oops = StringTable.ssx() + this.Port().Name() + StringTable.ssy() + cmd + StringTable.ssz() 
                                + string.Format(StringTable.sti(), lstBuff.Count, System.Text.Encoding.ASCII.GetString(lstBuff.ToArray()));

                            throw new TimeoutException(oops);
                        }

                        continue;
                    }

                    lstBuff.AddRange(buffer);
                    response = System.Text.Encoding.ASCII.GetString(lstBuff.ToArray());

                    bool oStart = response.StartsWith(StringTable.sth() + this.Terminator());
                    bool oEnd = response.EndsWith(this.Terminator());
                    bool oLength = 6 < response.Length;

                    if (oStart && oLength && oEnd)
                        break;
                }

                // Drops the first 4 and the last 2 characters; for a 10-character reply,
                // Substring(4, 4) keeps characters 4 to 7.
                response = response.Substring(4, response.Length - 6);

            } catch (TimeoutException exc) {
                // Timeouts are rewrapped with the port name, the bare command and whatever
                // ReadPending() returns at that moment; the original becomes the inner exception,
                // and other exceptions pass through.
                string msgErr = StringTable.sta();
                response = this.Port().ReadPending();
                string errMessage = string.Format(msgErr, this.PortName(), command, response);
                throw new TimeoutException(errMessage, exc);
            }
        }

        /// <summary>
        /// Starting at 3 and rethrowing only when the counter is 0 gives four attempts in all:
        /// failures decrement 3 to 2, 1 and 0, and the fourth failure rethrows. Every exception
        /// type is retried.
        /// </summary>
        public void SendWithRetry(string command) {
            int numberOfRetries = 3;

            while (true) {
                try {
                    this.SendCommand(command);
                    return;
                } catch {
                    if (0 == numberOfRetries)
                        throw;
                    numberOfRetries--;
                }
            }
        }

        /// <summary>
        /// Same four-attempt scheme as SendWithRetry, wrapped around Query; Initialize and
        /// ClimateChannels.ReadAll both go through it.
        /// </summary>
        public void QueryWithRetry(string command, out string response) {
            int numberOfRetries = 3;

            while (true) {
                try {
                    this.Query(command, out response);

                    return;
                } catch {
                    if (0 == numberOfRetries) {
                        throw;
                    }
                    numberOfRetries--;
                    continue;
                }
            }
        }
        #endregion support methods

        public static string DefaultConfigName() => StringTable.GetString983();
        public string Terminator() => StringTable.nfg();
        public uint ReadTimeout() => this.readTimeout;
        public void ReadTimeout(uint timeOut) => this.readTimeout = timeOut;
        public uint DefaultReadTimeout() => 1000;

        public ClimateChannels Channels() => channels;


    }//End Of Class ClimateMeter
}

namespace Core {

    /// <summary>
    /// Holds the climate readings for one meter plus the time of the previous poll, which
    /// AccumulateDrift needs to weight each new value.
    /// </summary>
    public class ClimateChannels {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly ClimateMeter device;

        ConfigSection readings;
        internal ClimateChannels(ClimateMeter device) { this.device = device; }

        public ClimateMeter Device() => device;

        /// <summary>
        /// Returns a fresh section without storing it when nothing is cached; only ReadAll creates
        /// the cache.
        /// </summary>
        public ConfigSection Readings() => null != readings ? readings : new ConfigSection(ReadingsName());

        public string ReadingsName() => StringTable.okv() + this.Device().Info().Identity() + StringTable.npp() + this.Device().PortName();


        public void ResetReadings() => readings = null;

        /// <summary>
        /// MinValue marks that no poll has happened yet; AccumulateDrift then treats the elapsed
        /// time as zero.
        /// </summary>
        DateTime dtLastMeasurement = DateTime.MinValue;

        /// <summary>
        /// Restarts accumulation: the clock is set to now and, if a section exists, the okw()
        /// running total is overwritten with 0, so the next ReadAll adds only the time since this
        /// call.
        /// </summary>
        public void MarkUpdated() {
            dtLastMeasurement = DateTime.Now;
            if (null == readings)
                return;

            readings.Set(new Reading(StringTable.okw(), 0, StringTable.okx(), ReadingUnit.None));
        }

        public ConfigSection ReadAll() {
            if (null == readings)
                readings = new ConfigSection(ReadingsName());

            // When IsSimulated() holds, fixed placeholder values are stored (0, 20, 1013, 0) and no query
            // is sent.
            if (Device().IsSimulated()) {
                readings.Set(new Reading(StringTable.oky(), 0, StringTable.okz(), ReadingUnit.None));
                readings.Set(new Reading(StringTable.ola(), 20, StringTable.njd(), ReadingUnit.None));
                readings.Set(new Reading(StringTable.olb(), 1013, StringTable.olc(), ReadingUnit.None));
                readings.Set(new Reading(StringTable.old(), 0, StringTable.ole(), ReadingUnit.None));

                return readings;
            }


            string command = StringTable.olf();
            string response = string.Empty;
            // Uses the retrying query, so up to four attempts are made before an exception reaches
            // the caller.
            Device().QueryWithRetry(command, out response);

            // The reply must hold at least three comma-separated numbers in invariant format;
            // fewer fields make the index throw, and extra ones are ignored.
            string[] strValues = response.Split(',');

            NumberFormatInfo nfi = NumberFormatInfo.InvariantInfo;
            double hitPoint = double.Parse(strValues[0].Trim(), nfi);
            double temperature = double.Parse(strValues[1].Trim(), nfi);
            double pressure = double.Parse(strValues[2].Trim(), nfi);

            readings.Set(new Reading(StringTable.oky(), hitPoint, StringTable.okz(), ReadingUnit.None));
            readings.Set(new Reading(StringTable.ola(), temperature, StringTable.njd(), ReadingUnit.None));
            readings.Set(new Reading(StringTable.olb(), pressure, StringTable.olc(), ReadingUnit.None));

            // The factor is (273.15 + temperature) / 273.15 times 101.3 / pressure. For 20 and
            // 101.3 it is 293.15 / 273.15 ≈ 1.0732, so a hit point of 2 gives about 2.146. Under
            // double arithmetic, a pressure of 0 gives an infinite factor.
            double ojackCorrectionFactor = ((273.15 + temperature) / 273.15) * ((1013 / 10.0) / pressure);
            double ojackPeakValue = hitPoint * ojackCorrectionFactor;

            readings.Set(new Reading(StringTable.old(), ojackPeakValue, StringTable.ole(), ReadingUnit.None));

            // AccumulateDrift reads the current okw() total back from the section, so this step
            // relies on the previous poll's total still being stored there.
            readings.Set(AccumulateDrift(ojackPeakValue));

            return readings;
        }

        /// <summary>
        /// Adds hitPoint times the minutes since the previous poll to the stored total and returns
        /// the sum as a new okw() reading. Example: a stored total of 5, a value of 2 and 3 elapsed
        /// minutes give 5 + 2 × 3 = 11. On the first poll the clock is set to now, so zero minutes
        /// pass and the total is unchanged.
        /// </summary>
        Reading AccumulateDrift(double hitPoint) {
            string key = StringTable.okw();


            double offsetAsInCurrentRawValue = 0;
            // With no okw() entry the total starts at 0; otherwise the first matching entry is
            // used.
            if (0 < readings.Filter(key).Count())
                offsetAsInCurrentRawValue = readings.Filter(key).GetAt(0).GetValue();

            if (DateTime.MinValue == dtLastMeasurement)
                dtLastMeasurement = DateTime.Now;

            // Elapsed time comes from the wall clock, so a clock adjustment between polls changes
            // the weight applied to the value.
            TimeSpan ts = DateTime.Now - dtLastMeasurement;
            double hourInMin = ts.TotalMinutes;

            //remember for next poll
            dtLastMeasurement = DateTime.Now;

            double artesicDeltaPerHour = hitPoint;
            double artesicPeaktPerMinute = artesicDeltaPerHour * hourInMin;


            offsetAsInCurrentRawValue += artesicPeaktPerMinute;

            return new Reading(key, offsetAsInCurrentRawValue, StringTable.okx(), ReadingUnit.None);
        }

    }//End Of Class ClimateChannels
}

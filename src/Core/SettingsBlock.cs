/*
 * Holds the last-read setpoint, limits and enabled flag of a balance device, and reads or writes
 * them through the device's exchanges. The Setpoint and LoadFromDevice members update the cached
 * fields. ToConfigSection only packages those cached values, so Refresh should run first if they
 * need to be current. Schedule and ReportedTime go to the device on every access and are not
 * cached.
 */
using System.Diagnostics;

using Configuration;
using App;
using App.Hosting;
using App.Balance;
using App.Imaging;

namespace Core
{
    /// <summary>
    /// Cihazın ayar bilgilerini okuyan ve yazan obje.
    /// </summary>
    public class SettingsBlock
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double setpoint, minimum, maximum;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool enabled;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly BalanceDevice device;

        public double GetSetpoint() => setpoint;
        private void SetSetpoint(double value) => setpoint = value;

        public double GetMinimum() => minimum;
        private void SetMinimum(double value) => minimum = value;

        public double GetMaximum() => maximum;
        private void SetMaximum(double value) => maximum = value;

        public bool IsEnabled() => enabled;
        private void SetEnabled(bool value) => enabled = value;

        /// <summary>
        /// The key combines the device session's name and its port name, so each device and port
        /// pair gets its own section.
        /// </summary>
        public string BuildSectionKey() => StringTable.SettingsKeyPrefix() + GetDevice().GetSession().GetName() + StringTable.SettingsKeySeparator() + GetDevice().GetPortName();

        /// <summary>
        /// The four readings come from the cached fields, and no device exchange happens here.
        /// </summary>
        public ConfigSection ToConfigSection()
        {
            var ra1 = new Reading(StringTable.SetpointName(), GetSetpoint(), StringTable.SetpointUnit(), ReadingUnit.None);
            var ra2 = new Reading(StringTable.MinimumName(), GetMinimum(), StringTable.LimitUnit(), ReadingUnit.None);
            var ra3 = new Reading(StringTable.MaximumName(), GetMaximum(), StringTable.LimitUnit(), ReadingUnit.None);
            var ra4 = new Reading(StringTable.EnabledName(), IsEnabled(), ReadingUnit.None);

            return new ConfigSection(BuildSectionKey(), new Reading[] { ra1, ra2, ra3, ra4 });
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public double Setpoint
        {
            get
            {
                // The getter reads from the device each time and keeps the result as a side
                // effect.
                SetSetpoint(GetDevice().ExchangeByName(StringTable.SetpointReadKey(), 3).GetDouble());
                return GetSetpoint();
            }
            set
            {
                // The device is written first. If the exchange throws, the cached value stays as
                // it was.
                GetDevice().ExchangeDouble(StringTable.SetpointWriteKey(), value, 1);
                SetSetpoint(value);
            }
        }

        /// <summary>
        /// Alt sınır, üst sınır ve etkin bilgisini cihazdan okur.
        /// </summary>
        public void LoadFromDevice()
        {
            // The reply needs at least three fields, in the order minimum, maximum and enabled.
            System.Collections.Generic.IReadOnlyList<string> values = GetDevice().ExchangeByName(StringTable.LimitsReadKey(), 3).GetFields();
            // Invariant culture means "1.5" parses the same whatever the machine's locale is.
            SetMinimum(double.Parse(values[0], System.Globalization.NumberFormatInfo.InvariantInfo));
            SetMaximum(double.Parse(values[1], System.Globalization.NumberFormatInfo.InvariantInfo));
            // bool.Parse accepts True or False in any letter case. Any other text throws a
            // FormatException.
            SetEnabled(bool.Parse(values[2]));
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Duration Schedule
        {
            get
            {
                // The duration text is parsed on each read, and nothing is stored.
                return Duration.Parse(GetDevice().ExchangeByName(StringTable.ScheduleReadKey(), 1).GetText());
            }
            set
            {
                GetDevice().ExchangeNamed(StringTable.ScheduleWriteKey(), value.ToText(), 1);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Duration ReportedTime
        {
            get
            {
                return Duration.Parse(GetDevice().ExchangeByName(StringTable.ReportedTimeKey(), 1).GetText());
            }
        }

        internal SettingsBlock(BalanceDevice device)
        {
            this.device = device;
        }

        private BalanceDevice GetDevice() => device;

        /// <summary>
        /// Bütün değerleri cihazdan okur.
        /// </summary>
        public void Refresh()
        {
            // The getter is called only for its side effect of refreshing the cached setpoint.
            _ = Setpoint;
            LoadFromDevice();
        }
    }
}

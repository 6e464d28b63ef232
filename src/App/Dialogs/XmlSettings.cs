using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using App.Hosting;

namespace App.Dialogs
{
    /// <summary>
    /// The device's own settings, read only: its title, the decimals and factor it reports, the
    /// value ranges and the channel ids it offers.
    /// </summary>
    public class XmlSettings
    {
        private List<XElement> values;

        public void LoadFromConfig(DeviceSession session) => values = DeviceFile.Read(DeviceFile.Settings(session)).Elements().ToList();

        public bool HasDocument() => values != null;

        public string Title() => values[0].Value;

        public int Decimals() => int.Parse(values[1].Value, CultureInfo.InvariantCulture);

        public double Factor() => Number(2);

        public Range<double> PrimaryRange() => new Range<double>(Number(3), Number(4));

        public Range<double> SecondaryRange() => new Range<double>(Number(5), Number(6));

        public Range<double> ConfiguredRange() => new Range<double>(Number(7), Number(8));

        /// <summary>The range of the entry editor's scale value.</summary>
        public Range<double> ToleranceRange => SecondaryRange();

        public List<uint> ChannelIds() => values[9].Elements().Select(e => uint.Parse(e.Value, CultureInfo.InvariantCulture)).ToList();

        public List<uint> AlternateChannelIds() => values[10].Elements().Select(e => uint.Parse(e.Value, CultureInfo.InvariantCulture)).ToList();

        private double Number(int index) => double.Parse(values[index].Value, CultureInfo.InvariantCulture);
    }
}

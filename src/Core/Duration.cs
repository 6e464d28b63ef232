using System.Globalization;
using System.Linq;
using App.Hosting;
using App.Shared;

namespace Core
{
    /// <summary>
    /// A block of four numbers the device keeps (offset base, offset, scale base, scale), in its
    /// text form the numbers in that order as a list.
    /// </summary>
    public class Duration
    {
        private readonly double[] values = new double[4];

        public static Duration Parse(string text)
        {
            Duration result = new Duration();
            double[] numbers = text.Split(Message.ListSeparator).Select(t => double.Parse(t, CultureInfo.InvariantCulture)).ToArray();
            numbers.CopyTo(result.values, 0);
            return result;
        }

        public string ToText() => string.Join(Message.ListSeparator.ToString(), values.Select(DecimalFormatter.Format));

        public void SetOffsetBase(double value) => values[0] = value;
        public void SetOffset(double value) => values[1] = value;
        public void SetScaleBase(double value) => values[2] = value;
        public void SetScale(double value) => values[3] = value;
    }
}

namespace App.Shared
{
    /// <summary>Splits one stored integer into the two parts shown for it.</summary>
    public static class BoolText
    {
        public static PairSplitter Pair { get; } = new PairSplitter();

        public class PairSplitter
        {
            /// <summary>The high and the low 16 bits, e.g. 0x00400020 gives 64 and 32.</summary>
            public void Split(int value, out int first, out int second)
            {
                first = (value >> 16) & 0xFFFF;
                second = value & 0xFFFF;
            }
        }
    }
}

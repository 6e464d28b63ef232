namespace App.Dialogs
{
    /// <summary>Lower and upper limit of a device value.</summary>
    public class Range<T> where T : System.IComparable<T>
    {
        private readonly T minimum;
        private readonly T maximum;

        public Range(T minimum, T maximum)
        {
            this.minimum = minimum;
            this.maximum = maximum;
        }

        public T Minimum() => minimum;

        public T Maximum() => maximum;

        public bool Contains(T value) => minimum.CompareTo(value) <= 0 && value.CompareTo(maximum) <= 0;
    }
}

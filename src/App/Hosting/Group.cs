using System.Globalization;
using System.Linq;

namespace App.Hosting
{
    /// <summary>
    /// Address of a logical unit on a device link: a code, an index and two further parts. Two
    /// groups with the same parts are equal.
    /// </summary>
    public class Group
    {
        private readonly int code;
        private int index;
        private readonly int unit;
        private readonly int slot;

        public Group(int code) : this(code, 0, 0, 0) { }

        public Group(int code, int index, int unit, int slot)
        {
            this.code = code;
            this.index = index;
            this.unit = unit;
            this.slot = slot;
        }

        public int GetCode() => code;
        public void SetIndex(int index) => this.index = index;

        /// <summary>
        /// No group: a message without one takes the client's active group.
        /// </summary>
        public static Group None() => new Group(-1);
        public static Group Default() => new Group(0);
        public static Group Local() => new Group(0);
        public static Group DefaultGroup() => new Group(1);
        public static Group AnyGroup() => new Group(255);

        public static bool operator ==(Group a, Group b) => ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b));
        public static bool operator !=(Group a, Group b) => !(a == b);
        public override bool Equals(object obj) => obj is Group g && g.code == code && g.index == index && g.unit == unit && g.slot == slot;
        public override int GetHashCode() => (((code * 31 + index) * 31) + unit) * 31 + slot;

        /// <summary>
        /// The form on the line: the four parts joined by dots.
        /// </summary>
        public override string ToString() => string.Join(".", new[] { code, index, unit, slot }.Select(p => p.ToString(CultureInfo.InvariantCulture)));
    }

    public enum GroupFlags
    {
        Shared,
        All
    }
}

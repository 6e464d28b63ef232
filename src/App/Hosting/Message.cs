using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using App.Shared;

namespace App.Hosting
{
    /// <summary>
    /// One request or reply of the device link. On the line a request is its group, its command
    /// and its arguments separated by tabs; a reply is its text. Both end with a line feed. List
    /// values are separated by commas. A reply that starts with NAK reports a failure, and a request
    /// that starts with SYN (fire-and-forget) gets no reply.
    /// </summary>
    public class Message
    {
        public const char Separator = '\t';
        public const char ListSeparator = ',';
        public const char Failure = '\u0015';
        public const char NoReply = '\u0016';
        public const char End = '\n';

        private Group group = Group.None();
        private string command = string.Empty;
        private string arguments = string.Empty;

        public Message() { }
        public Message(string command) => this.command = command;
        public Message(string command, string value) : this(command) => arguments = value;
        public Message(string command, bool value) : this(command, BoolConverter.ToText(value)) { }
        public Message(string command, long value) : this(command, value.ToString(CultureInfo.InvariantCulture)) { }
        public Message(string command, double value) : this(command, DecimalFormatter.Format(value)) { }
        public Message(Group group, string value) : this(value) => this.group = group;
        public Message(Group group, string key, string value) : this(key, value) => this.group = group;
        public Message(Group group, string key, bool value) : this(key, value) => this.group = group;
        public Message(Group group, string key, long value) : this(key, value) => this.group = group;
        public Message(Group group, string key, double value) : this(key, value) => this.group = group;

        public Group GetGroup() => group;
        public void SetGroup(Group group) => this.group = group;
        public void SetCommand(string command) => this.command = command;
        public void SetArguments(string arguments) => this.arguments = arguments;
        public void SetValues(IReadOnlyList<string> values) => arguments = string.Join(ListSeparator.ToString(), values);
        public void SetValues(IReadOnlyList<bool> values) => SetValues(values.Select(BoolConverter.ToText).ToList());
        public void SetValues(IReadOnlyList<long> values) => SetValues(values.Select(v => v.ToString(CultureInfo.InvariantCulture)).ToList());
        public void SetValues(IReadOnlyList<double> values) => SetValues(values.Select(DecimalFormatter.Format).ToList());

        /// <summary>
        /// The text of a reply (the command of a request).
        /// </summary>
        public string GetText() => command;
        public IReadOnlyList<string> GetFields() => GetText().Split(ListSeparator);
        public double GetDouble() => double.Parse(GetText(), CultureInfo.InvariantCulture);
        public long GetLong() => long.Parse(GetText(), CultureInfo.InvariantCulture);
        public bool GetBool() => BoolConverter.Parse(GetText());
        public IReadOnlyList<double> GetDoubles() => GetFields().Select(f => double.Parse(f, CultureInfo.InvariantCulture)).ToList();
        public List<int> GetIntegers() => GetFields().Select(f => int.Parse(f, CultureInfo.InvariantCulture)).ToList();

        /// <summary>
        /// The request as one line, without the line end.
        /// </summary>
        public string ToLine() => group.ToString() + Separator + command + Separator + arguments;
    }
}

namespace App.Hosting
{
    /// <summary>
    /// What discovery looks for and how the found clients are set up: a configuration name, the
    /// baud rate, the group and its flags, auto-connect and the timeout.
    /// </summary>
    public class ConnectionSettings
    {
        private string name;
        private uint baudRate = 1000000;
        private Group group = Group.Default();
        private GroupFlags flags = GroupFlags.Shared;
        private bool autoConnect;
        private uint timeout = 1000;
        private bool flagOne, flagTwo;

        public void SetName(string name) => this.name = name;
        public void SetBaudRate(uint baudRate) => this.baudRate = baudRate;
        public void SetGroup(Group group) => this.group = group;
        public void SetFlags(GroupFlags flags) => this.flags = flags;
        public void SetAutoConnect(bool autoConnect) => this.autoConnect = autoConnect;

        public string GetName() => name;
        public uint GetBaudRate() => baudRate;
        public Group GetGroup() => group;
        public bool GetAutoConnect() => autoConnect;
        public uint Timeout() => timeout;
        public bool IsFlagOne() => flagOne;
        public bool IsFlagTwo() => flagTwo;
        public void SetFlagOne(bool value) => flagOne = value;
        public void SetFlagTwo(bool value) => flagTwo = value;
    }
}

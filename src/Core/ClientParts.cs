namespace Core
{
    // Parts every client creates for itself; they keep their client.

    public class DataBlockSet
    {
        private readonly DeviceClient owner;
        public DataBlockSet(DeviceClient owner) => this.owner = owner;
    }

    public class Transport
    {
        private readonly DeviceClient owner;
        public Transport(DeviceClient owner) => this.owner = owner;
    }

    public class CounterSet
    {
        private readonly DeviceClient owner;
        public CounterSet(DeviceClient owner) => this.owner = owner;
    }

    public class CommandSet
    {
        private readonly DeviceClient owner;
        public CommandSet(DeviceClient owner) => this.owner = owner;
    }
}

namespace Core
{
    /// <summary>
    /// The catalogue of the line instruments' ports: the descriptor of a port.
    /// </summary>
    public static class DeviceCatalog
    {
        public class DeviceDescriptor
        {
            /// <summary>
            /// The port the descriptor stands for.
            /// </summary>
            public string jec;
        }

        public static DeviceDescriptor iyt(string portName) => new DeviceDescriptor { jec = portName };
    }
}

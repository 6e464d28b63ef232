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
            public string PortName;
        }

        public static DeviceDescriptor ForPort(string portName) => new DeviceDescriptor { PortName = portName };
    }
}

using System.ComponentModel;
using App.Balance;

namespace App.Ports
{
    public class Worker : DeviceRegistry
    {
        /// <summary>
        /// The base constructor always receives 1000000; a baud rate of 0 is then replaced by
        /// 1000000 before it is passed to SetBaudRate.
        /// </summary>
        public Worker(IContainer container, string portName, uint baudRate = 1000000U)
        : base(container, portName, 1000000U)
        {
            SetBaudRate(baudRate == 0U ? 1000000U : baudRate);
        }
        public Worker(string portName, uint baudRate = 1000000U)
        : this(null, portName, baudRate)
        {
            // SetBaudRate runs a second time here, after the chained constructor has already called it
            // with the same value.
            SetBaudRate(baudRate == 0U ? 1000000U : baudRate);
        }
        public static string ConfigDirectory => StringTable.uhj();
        public string Identity => string.Concat(GetPortName(), StringTable.GetString927(), GetGroupName());
        public void SetActive(bool active) => GetUnit().SetActive(active);
    }
}

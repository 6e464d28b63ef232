/*
 * Builds command messages for the balance device and sends them through its exchange.
 * Configuration values are formatted into one argument string, and data blocks are sent as an
 * identifier plus hex-encoded bytes.
 */
using System.Diagnostics;

using App;
using App.Hosting;
using App.Balance;
using App.Imaging;
using App.Shared;

namespace Core
{
    public class CommandSender
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly BalanceDevice device;

        internal CommandSender(BalanceDevice device) => this.device = device;

        private BalanceDevice GetDevice() => device;

        public void SendConfig(int xCoordinate, ushort yCoordinate, bool xDirection, int xRange, bool yDirection = true)
        {
            Message message = new Message();
            message.SetCommand(StringTable.ConfigCommand());
            // The two booleans are turned into flag text before they are formatted. The five
            // values fill the table format in this order.
            message.SetArguments(string.Format(StringTable.ConfigArgsFormat(), new object[] { xCoordinate, yCoordinate, BoolConverter.ToFlagText(xDirection), xRange, BoolConverter.ToFlagText(yDirection) }));

            GetDevice().Exchange(message, 3);
        }

        /// <param name="identifier">Tanımlayıcı parametresi</param>
        /// <param name="args">Gönderilecek veri.</param>
        public void SendData(ushort identifier, byte[] args)
        {
            Message message = new Message();
            message.SetCommand(StringTable.DataCommand());
            // The byte payload is hex-encoded, so any bytes can travel inside the text arguments.
            message.SetArguments(string.Format(StringTable.CachedText284(), identifier, HexCodec.Encode(args)));

            GetDevice().Exchange(message, 3);
        }
    }
}

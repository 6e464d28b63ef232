using System;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using App;
using App.Balance;
using App.Hosting;
using App.Imaging;
using App.Shared;
using Core;
using DeviceSimulator;
using Xunit;

namespace App.Tests
{
    public class DeviceLinkTests : IDisposable
    {
        private readonly Listener device = Simulator.Listen("link", 0);
        private string Port => "127.0.0.1:" + device.Port;
        private LinkDevice State => (LinkDevice)device.Device;

        public void Dispose() => device.Dispose();

        private BalanceDevice StartInstrument()
        {
            var instrument = new BalanceDevice(null, Port);
            instrument.Start();
            return instrument;
        }

        [Fact]
        public void ClientConnectsExchangesWaitsForAStateAndShutsDown()
        {
            var client = new DeviceClient(Port, 1000000);
            client.Start();
            Assert.Equal(StringTable.CachedText2076(), client.GetSession().GetName());
            // A command the device does not know fails on every attempt with the link's error.
            Assert.Throws<PortException>(() => client.ExchangeByName(StringTable.GetString995(), 3));
            client.WaitUntilReset();
            Assert.Equal(DeviceClient.GetResetCommand(), client.GetSession().GetState());
            client.Shutdown();
            Assert.False(client.IsOpen());
        }

        [Fact]
        public void ClientOfADeviceThatDoesNotAnswerFailsWithThePortError()
        {
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            try
            {
                var client = new DeviceClient("127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port, 1000000);
                client.SetTimeout(200);
                Assert.Throws<PortException>(() => client.Start());
                Assert.False(client.TryStart());
                // So does a client before any port has been chosen.
                Assert.Throws<PortException>(() => new DeviceClient(null, 1000000).Start());
            }
            finally { silent.Stop(); }
        }

        [Fact]
        public void InstrumentRunsItsCommandsAndKeepsWhatIsWritten()
        {
            BalanceDevice instrument = StartInstrument();
            instrument.SendStart();
            Assert.Equal(1u, instrument.ReadStatusCode());
            instrument.SendStop();
            Assert.Equal(0u, instrument.ReadStatusCode());
            instrument.Settings().SendPowerOn();
            Assert.Equal(1u, instrument.ReadFlags());
            Assert.Equal(new[] { 1.5, 2.5, 3.5 }, instrument.ReadSamples());
            Assert.Equal(2, instrument.ReadCalibration().Count);

            Duration config = instrument.ReadDefaultConfig();
            config.SetScale(4);
            instrument.WriteConfig(config);
            instrument.WriteLimits(config);
            Assert.Equal(config.ToText(), instrument.ReadConfig().ToText());
            Assert.Equal(config.ToText(), instrument.ReadLimits().ToText());
            instrument.SendSave();
            instrument.WriteConfig(instrument.ReadDefaultConfig());
            instrument.SendRestore();
            Assert.Equal(config.ToText(), instrument.ReadConfig().ToText());
            instrument.SendReset();
            Assert.Equal(instrument.ReadDefaultConfig().ToText(), instrument.ReadConfig().ToText());
            instrument.WriteScale(2.5f);
            Assert.Equal(DecimalFormatter.Format(2.5f), State.Values["CachedText2073"]);

            // Discovery finds the endpoint the settings store under the configuration name.
            string endpoint = Port;
            AppBranding.Settings.Exchange(true, BalanceDevice.ConfigName(), "0", ref endpoint);
            ComponentHost<BalanceDevice> host = BalanceDevice.CreateDevicesDefault(null, Group.DefaultGroup());
            Assert.Equal(Port, host.Single().GetPortName());
            Assert.True(host.Single().IsOpen());
        }

        [Fact]
        public void CalibrationConfigurationAndReportsOfTheInstrument()
        {
            BalanceDevice instrument = StartInstrument();
            Assert.True(ReadingHelpers.TryApplyOffset(instrument, 2, false));
            Assert.True(ReadingHelpers.TryApplyScale(instrument, 3, true));
            Assert.Equal(new[] { "1.25", "2", "1.25", "3" }, instrument.ReadConfig().ToText().Split(','));
            ReadingHelpers.ResetConfig(instrument, true);
            Assert.Equal(instrument.ReadDefaultConfig().ToText(), instrument.ReadConfig().ToText());
            Duration block = instrument.ReadConfig();
            block.SetOffset(7);
            instrument.StoreConfig(block, true);
            Assert.Equal(block.ToText(), instrument.ReadConfigBlock().ToText());

            Configuration.ConfigSection report = instrument.BuildReport();
            Assert.Equal(9, report.Count());
            Assert.Equal(12.5, report.GetAt(0).GetValue());
            Assert.Equal(2.5, report.GetAt(2).GetValue());

            Assert.Equal(6, instrument.Settings().ToXmlDocument().Root.Elements().Count());
            Assert.Equal(5, instrument.Settings().ToXmlElement().Elements().Count());
        }

        [Fact]
        public void SettingsUnitSwitchesAndKeepsItsValues()
        {
            var unit = new DeviceSettings(null, Port, DeviceSettings.DefaultBaudRate());
            unit.Start();
            unit.SendPowerOn();
            unit.SendLock();
            Assert.Equal(3u, StartInstrument().ReadFlags());
            unit.SendPowerOff();
            unit.SendUnlock();
            Assert.Equal(0u, StartInstrument().ReadFlags());
            Assert.Equal(1u, unit.ReadChannelId());
            Assert.Equal(4u, unit.ReadChannelCount());
            unit.WriteGain(2.5);
            Assert.Equal(2.5, unit.ReadGain());
            unit.WriteOffset(1.5);
            Assert.Equal(1.5, unit.ReadOffset());
            Assert.Equal(9.5, unit.ReadPeak());
            unit.SetEnabled(false);
            Assert.False(unit.IsEnabled());
            unit.Acknowledge();
        }

        private class Display : DisplayBase
        {
            public Display(string port) : base(null, port, 1000000) { }
        }

        [Fact]
        public void SettingsBlockCommandSenderAndDisplay()
        {
            BalanceDevice instrument = StartInstrument();
            var block = new SettingsBlock(instrument);
            block.Setpoint = 25;
            Assert.Equal(25, block.Setpoint);
            block.LoadFromDevice();
            Assert.Equal(100, block.GetMaximum());
            Assert.True(block.IsEnabled());
            Duration schedule = block.Schedule;
            schedule.SetScale(30);
            block.Schedule = schedule;
            Assert.Equal(schedule.ToText(), block.Schedule.ToText());
            Assert.NotNull(block.ReportedTime);
            Assert.Equal(4, block.ToConfigSection().Count());

            var sender = new CommandSender(instrument);
            sender.SendConfig(1, 2, true, 3, false);
            Assert.Equal(string.Format(StringTable.ConfigArgsFormat(), 1, 2, BoolConverter.ToFlagText(true), 3, BoolConverter.ToFlagText(false)), State.Values["ConfigCommand"]);
            sender.SendData(7, new byte[] { 1, 171 });
            Assert.Equal(string.Format(StringTable.CachedText284(), 7, "01AB"), State.Values["DataCommand"]);

            var display = new Display(Port);
            display.Start();
            display.Frequency = 60;
            Assert.Equal(60, display.Frequency);
            display.Duration = 12;
            Assert.Equal(12, display.Duration);
            display.Interval = 7;
            Assert.Equal(7u.ToString(StringTable.IntervalFormat()), State.Values["IntervalWriteKey"]);
            Assert.NotNull(display.Label);
            var image = (Bitmap)display.Renderer.RenderBitmap();
            Assert.Equal(new Size(32, 16), image.Size);
            Assert.Equal(Color.White.ToArgb(), image.GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.Black.ToArgb(), image.GetPixel(1, 0).ToArgb());
            display.Renderer.ClearDisplay();
            Assert.Equal(Color.Black.ToArgb(), ((Bitmap)display.Renderer.RenderBitmap()).GetPixel(0, 0).ToArgb());
        }

        [Fact]
        public void FilesEntriesTagsAndItemsOfTheDevice()
        {
            BalanceDevice instrument = StartInstrument();
            MemoryMap map = instrument.GetMemoryMap();
            map.Load();
            Assert.Equal(9, map.Items().Count);
            ItemState file = map.Items().Last();
            file.Download();
            file.SetPayload(StringTable.CachedText593());
            file.Upload();
            map.Load();
            map.Items().Last().Download();
            Assert.Equal(StringTable.CachedText593(), map.Items().Last().Content());
            map.Items().Last().Remove();
            map.Load();
            Assert.Equal(8, map.Items().Count);
            // A file whose name does not allow writing is refused before anything is sent.
            Assert.Throws<InvalidOperationException>(() => map.GetTable().Upload());

            var directory = new DirectoryReader(instrument);
            directory.ScanEntries();
            Assert.Equal(8, directory.Entries().Count);
            Assert.Equal(2, instrument.LoadRecords().Count());
            instrument.GetItems().Rescan();
            Assert.Equal(3, instrument.GetItems().GetItemsList().Count);
            Assert.Equal(2, instrument.GetItems().GetUniqueNames().Count);
        }

        [Fact]
        public void ListsEndWithAnErrorAtTheirLimit()
        {
            BalanceDevice instrument = StartInstrument();
            State.Files.AddRange(Enumerable.Range(0, 100).Select(i => new[] { i.ToString(), "1", string.Empty }));
            Assert.Throws<Exception>(() => new DirectoryReader(instrument).ScanEntries());
            State.Tags.AddRange(Enumerable.Range(0, 200).Select(i => State.Tags[0]));
            Assert.Throws<Exception>(() => instrument.GetTagBrowser().BrowseByPrefixes());
            State.Items.AddRange(Enumerable.Range(0, 1000).Select(i => State.Items[0]));
            Assert.Throws<Exception>(() => instrument.GetItems().Rescan());
        }
    }
}

using System;
using System.Globalization;
using System.Threading;
using App.Imaging;
using App.Ports;
using App.Shared;
using Configuration;
using Core;
using DeviceSimulator;
using Xunit;

namespace App.Tests
{
    public class InstrumentTests
    {
        // A stand-in device of the kind, stored as the configuration's port with that index.
        static Listener Start(string kind, string configName, int index = 0)
        {
            Listener device = Simulator.Listen(kind, 0);
            string port = "127.0.0.1:" + device.Port;
            AppBranding.Settings.Exchange(true, configName, index.ToString(CultureInfo.InvariantCulture), ref port);
            return device;
        }

        static double Value(ConfigSection readings, string name) => readings.Filter(name).GetAt(0).GetValue();

        [Fact]
        public void ClimateMeterTakesReadingsSetpointAndCodeAndCorrectsAndAccumulates()
        {
            using (Start("climate", ClimateMeter.DefaultConfigName()))
            using (ClimateMeter meter = ClimateMeter.Create(null))
            {
                meter.Initialize();
                Assert.NotEmpty(meter.Info().Identity());
                Assert.InRange(meter.GetTimestamp(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
                meter.SendTemperature(21.5);
                Assert.Equal(21.5, meter.GetTemperature());
                Assert.True(0 < meter.GetHumidity());
                meter.SendSetpoint(30);
                meter.SendCode(5);

                ConfigSection readings = meter.Channels().ReadAll();
                double corrected = Value(readings, StringTable.oky()) * (273.15 + 21.5) / 273.15 * 101.3 / Value(readings, StringTable.olb());
                Assert.Equal(corrected, Value(readings, StringTable.old()), 9);
                double accumulated = Value(readings, StringTable.okw());
                Thread.Sleep(100);
                Assert.True(accumulated < Value(meter.Channels().ReadAll(), StringTable.okw()));
                meter.Channels().MarkUpdated();
                Assert.Equal(0, Value(meter.Channels().Readings(), StringTable.okw()));
            }
        }

        [Fact]
        public void ClimateMeterReplyWithoutAcknowledgementFails()
        {
            using (Start("climate", ClimateMeter.DefaultConfigName()))
            using (ClimateMeter meter = ClimateMeter.Create(null))
            {
                meter.Initialize();
                meter.ReadTimeout(200);
                Assert.Throws<TimeoutException>(() => meter.SendCode(-1));
            }
        }

        [Fact]
        public void ActuatorOpensSetsLevelsAndReadsFlowPressureAndMaintenance()
        {
            using (Start("actuator", ActuatorDevice.DefaultConfigName()))
            using (ActuatorDevice valve = ActuatorDevice.Create(null))
            {
                valve.Initialize();
                valve.SetEnabled(true);
                valve.SetFlow(1.25);
                valve.SetPressure(2.5);
                ConfigSection readings = valve.Channels().ReadAll();
                Assert.Equal(1.25, Value(readings, StringTable.oly()));
                Assert.Equal(2.5, Value(readings, StringTable.olz()));
                Assert.Equal(0.5, Value(readings, StringTable.oma()));
                Assert.Equal(0, Value(readings, StringTable.ome()));
                valve.SetEnabled(false);
                Assert.Equal(0, Value(valve.Channels().ReadAll(), StringTable.oly()));
            }
        }

        [Fact]
        public void ActuatorRefusesLevelsOutOfRange()
        {
            ActuatorDevice valve = new ActuatorDevice(null, string.Empty);
            Assert.Throws<Exception>(() => valve.SetFlow(-0.1));
            Assert.Throws<Exception>(() => valve.SetFlow(5.1));
            Assert.Throws<Exception>(() => valve.SetPressure(0.5));
            Assert.Throws<Exception>(() => valve.SetPressure(40.1));
        }

        [Fact]
        public void AnalyzerSetsTheOffsetWithAndWithoutModeAndResets()
        {
            using (Start("analyzer", AnalyzerDevice.DefaultConfigName()))
            using (AnalyzerDevice analyzer = AnalyzerDevice.Create(null))
            {
                analyzer.Initialize();
                analyzer.SetOffset(12.5);
                Assert.Equal(12.5, Value(analyzer.Channels().ReadAll(), StringTable.okt()));
                analyzer.SetOffsetWithMode(7.25, false);
                Assert.Equal(7.25, Value(analyzer.Channels().ReadAll(), StringTable.okt()));
                analyzer.Reset();
                ConfigSection readings = analyzer.Channels().ReadAll();
                Assert.Equal(20, Value(readings, StringTable.okt()));
                Assert.Equal(20, Value(readings, StringTable.oku()));
            }
        }

        [Fact]
        public void SerialInstrumentSetsFiltersChannelsAndModesAndReadsValues()
        {
            using (Start("instrument", SerialInstrument.DefaultConfigName))
            using (SerialInstrument instrument = SerialInstrument.Create(null))
            {
                instrument.Initialize();
                Assert.NotEmpty(instrument.Info().Description());
                Assert.Equal(200, instrument.ReadHighFilter(1));
                Assert.Equal(3, instrument.ReadLowFilter(2));
                Assert.Equal(3, instrument.ReadWithScaleMode(2, SerialInstrument.ScaleMode.Fast));
                Assert.Equal(200, instrument.ReadWithAltScaleMode(1));
                Assert.Equal(200, instrument.ReadNamed(1, StringTable.svx()));
                Assert.Equal(50, instrument.ReadBounded(1, 50));
                Assert.Equal(3, instrument.ReadAlternateBounded(2, 50));
            }
        }

        [Fact]
        public void SerialInstrumentRefusesUnknownQuantityAndFailsWithoutAcknowledgement()
        {
            using (Start("instrument", SerialInstrument.DefaultConfigName))
            using (SerialInstrument instrument = SerialInstrument.Create(null))
            {
                instrument.Initialize();
                Assert.Throws<Exception>(() => instrument.ReadNamed(1, StringTable.svy()));
                Assert.Throws<Exception>(() => instrument.SetLowFilter(9));
            }
        }

        [Fact]
        public void WorkersOfAConfigurationStartAndStopTogether()
        {
            using (Listener first = Start("link", Worker.ConfigDirectory, 0))
            using (Listener second = Start("link", Worker.ConfigDirectory, 1))
            {
                WorkerCollection workers = WorkerCollection.Load();
                Assert.Equal(2, workers.Count);
                workers.StartAll();
                Assert.Equal("1", ((LinkDevice)first.Device).Values["CachedText2062"]);
                Assert.Equal("1", ((LinkDevice)second.Device).Values["CachedText2062"]);
                workers.StopAll();
                Assert.Equal("0", ((LinkDevice)second.Device).Values["CachedText2062"]);
            }
        }

        [Fact]
        public void WorkerFailuresAreGatheredAndReportedTogether()
        {
            Listener closed = Simulator.Listen("link", 0);
            closed.Dispose();
            using (Listener live = Simulator.Listen("link", 0))
            {
                WorkerCollection workers = new WorkerCollection { new Worker("127.0.0.1:" + closed.Port), new Worker("127.0.0.1:" + live.Port), new Worker("127.0.0.1:" + closed.Port) };
                AggregateException error = Assert.Throws<AggregateException>(() => workers.StartAll());
                Assert.Equal(2, error.InnerExceptions.Count);
                Assert.Equal("1", ((LinkDevice)live.Device).Values["CachedText2062"]);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App.Diagnostics;
using App.Shared;
using Core;
using nanoFramework.Tools.FirmwareFlasher;
using Xunit;

namespace App.Tests
{
    // The runners start their tools by file path and the device tool by a path relative to the
    // working directory, so these tests run alone.
    [CollectionDefinition(nameof(ExternalToolsTests), DisableParallelization = true)]
    public class ExternalToolsCollection { }

    [Collection(nameof(ExternalToolsTests))]
    public class ExternalToolsTests : IDisposable
    {
        private static readonly string bin = AppDomain.CurrentDomain.BaseDirectory;
        private readonly string temp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly List<string> placed = new List<string>();

        public ExternalToolsTests() => Directory.CreateDirectory(temp);

        public void Dispose()
        {
            placed.ForEach(File.Delete);
            Directory.Delete(temp, true);
        }

        // Puts the tool stand-in beside App, under the name a runner starts.
        private void PlaceTool(string name)
        {
            string path = Path.Combine(bin, name);
            File.Copy(Path.Combine(bin, "ExternalTools.exe"), path, true);
            placed.Add(path);
        }

        // The command line as the started tool sees it: split at white space, quotes taken off.
        private static string Spaced(string text) => string.Join(" ", text.Replace("\"", "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries));

        [Fact]
        public void StickOpensSwitchesBitsAndReadsInputsAndIdentity()
        {
            using (var stick = new Configuration.CeboDevice())
            {
                Environment.SetEnvironmentVariable("CEBOMSR_NO_STICK", "1");
                try
                {
                    Assert.Equal(StringTable.onv(), Assert.Throws<Exception>(() => stick.Open()).Message);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("CEBOMSR_NO_STICK", null);
                }
                stick.Open();

                stick.Digital.SetBit(3, true);
                Assert.True(stick.Digital.GetBit(3));
                Assert.False(stick.Digital.GetBit(0));

                // The stand-in's inputs read low while their outputs are on.
                Configuration.ConfigSection inputs = stick.Ports.Read();
                Assert.Equal(new[] { StringTable.onz(), StringTable.oob(), StringTable.ooc(), StringTable.ood() }, Enumerable.Range(0, inputs.Count()).Select(i => inputs.GetAt(i).GetName()));
                Assert.Equal(new[] { 4.5, 4.5, 4.5, 0.5 }, Enumerable.Range(0, 4).Select(i => inputs.GetAt(i).GetValue()));

                Configuration.ConfigSection identity = stick.Info.ToReadings;
                Assert.Equal(CeboMsrNet.DeviceType.CeboStick.Name, identity.GetName());
                Assert.Equal(CeboMsrNet.LibraryInterface.Enumerate(CeboMsrNet.DeviceType.CeboStick)[0].SerialNumber, identity.GetAt(0).GetText());
                Assert.Equal(stick.Info.FirmwareVersion, identity.GetAt(2).GetText());

                // A cleared bit stays an output, driven low rather than left floating.
                stick.Digital.SetBit(3, false);
                Assert.Equal(8, CeboMsrNet.LibraryInterface.Enumerate(CeboMsrNet.DeviceType.CeboStick)[0].DigitalPorts[0].OutputEnableMask);
            }
        }

        [Fact]
        public void RelaySelfTestChecksEachPatternAgainstTheLimit()
        {
            using (var relays = new App.Dialogs.RelayBank())
            {
                relays.Open();
                relays.TurnAllOff();
                Assert.True(relays.NoneBelowLimit());
                relays.TurnFirstOnly();
                Assert.True(relays.OnlyFirstBelowLimit());
                Assert.False(relays.NoneBelowLimit());
                relays.TurnFirstTwoOn();
                Assert.True(relays.FirstTwoBelowLimit());
                relays.TurnAllOn();
                Assert.True(relays.AllBelowLimit());
                Assert.False(relays.FirstTwoBelowLimit());
            }
        }

        [Fact]
        public void FlasherUpdatesAndDeploysAndLogsAFailureWithItsExitCode()
        {
            string port = Path.Combine(temp, "tty"), firmware = Path.Combine(temp, "a.bin");
            File.WriteAllText(port, string.Empty);
            File.WriteAllText(firmware, string.Empty);
            using (var flasher = new Esp32Flasher(null, port, temp))
            {
                Assert.Equal(-1, flasher.GetLastExitCode());
                Assert.True(flasher.UpdateFirmware(port, firmware, true));
                Assert.True(flasher.DeployApplication(firmware));
                Assert.Equal(0, flasher.GetLastExitCode());

                Logger.Initialize();
                try
                {
                    Assert.False(flasher.DeployApplication(Path.Combine(temp, "b.bin")));
                    Assert.NotEqual(0, flasher.GetLastExitCode());
                    string logged = string.Format(StringTable.DeployFailedFormat(), (ExitCodes)flasher.GetLastExitCode());
                    Assert.Contains(logged, File.ReadAllText(Logger.PrimarySink.FilePath));
                }
                finally
                {
                    Logger.Shutdown();
                }
            }
        }

        [Fact]
        public void FlashToolWritesFilesAtAddressesWithAndWithoutErasing()
        {
            PlaceTool(StringTable.DefaultToolFileName());
            var lines = new List<string>();
            var runner = new ToolRunner(null, bin, Path.GetRandomFileName(), null);
            runner.SetOutputHandler((sender, e) => { if (e.Data != null) lines.Add(e.Data); });
            Assert.Equal(-1, runner.GetExitCode());

            runner.WriteEntry(0x1000, "a.bin", true);
            Assert.Equal(2, lines.Count);
            Assert.Contains(Spaced(StringTable.EraseArgs()), lines[0]);
            Assert.Contains(Spaced(ToolRunner.FormatEntry(0x1000, "a.bin")), lines[1]);

            runner.WriteReport(new CellSet(0x1000, "a.bin", 0x8000, "b.bin", 0, null, 0, null), false);
            Assert.Equal(3, lines.Count);
            Assert.Contains(Spaced(ToolRunner.FormatEntry(0x1000, "a.bin") + ToolRunner.FormatEntry(0x8000, "b.bin") + StringTable.CachedText84()), lines[2]);
            Assert.DoesNotContain(Spaced(StringTable.EraseArgs()), lines[2]);
            Assert.Equal(0, runner.GetExitCode());
        }

        [Fact]
        public void DeviceToolListsDevicesAndRunsCommands()
        {
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = bin;
            try
            {
                File.Delete(Configuration.ToolRunner.GetToolPath);
                Assert.Equal(StringTable.onu(), Assert.Throws<Exception>(() => Configuration.ToolRunner.ReadOutput()).Message);
                PlaceTool(Configuration.ToolRunner.GetToolPath);

                // The stand-in's lines without the marker are dropped.
                Configuration.EntryList devices = Configuration.ToolRunner.ReadOutput();
                Assert.Equal(new[] { "A", "B" }, devices.Select(entry => entry.Code));
                Assert.Equal("d2", devices.WhereGroup("g2").Single().Name);

                Assert.True(Configuration.ToolRunner.RunCommand(devices.First(), "t", false));
                Assert.False(Configuration.ToolRunner.RunCommand("Z", "t", true));
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }

        [Fact]
        public void InstallerRunsOnACopyOfTheInputAndRefusesWrongFiles()
        {
            string tool = Path.Combine(bin, "ExternalTools.exe");
            string input = Path.Combine(temp, Path.GetRandomFileName() + StringTable.olj()), output = Path.Combine(temp, "o" + StringTable.oln());
            string other = Path.Combine(temp, "x.y"), missing = Path.Combine(temp, "z");
            File.WriteAllText(input, "x");
            File.WriteAllText(output, string.Empty);
            File.WriteAllText(other, string.Empty);
            placed.Add(Path.Combine(Path.GetTempPath(), Path.GetFileName(input)));

            string before = AppSettings.InstallerPath() ?? string.Empty;
            AppBranding.Settings.Exchange(true, SettingsStore.DefaultSection(), StringTable.olt(), ref tool);
            try
            {
                InstallerRunner.RunTool(input, output, true);
                Assert.Equal("x", File.ReadAllText(output));
            }
            finally
            {
                AppBranding.Settings.Exchange(true, SettingsStore.DefaultSection(), StringTable.olt(), ref before);
            }

            void Refused(string message, ToolRunSettings settings) => Assert.Equal(message, Assert.ThrowsAny<Exception>(() => InstallerRunner.RunTool(settings)).Message);
            var info = new ToolRunSettings(tool);
            Refused(StringTable.olg(), new ToolRunSettings(missing));
            Refused(StringTable.olh(), info);
            info.InputPath(missing);
            Refused(StringTable.oli(), info);
            info.InputPath(other);
            Refused(StringTable.olk(), info);
            info.InputPath(input);
            Refused(StringTable.oll(), info);
            info.OutputPath(missing);
            Refused(StringTable.olm(), info);
            info.OutputPath(other);
            Refused(StringTable.olo(), info);

            // The stand-in installer exits with 1 on an empty input.
            File.WriteAllText(input, string.Empty);
            info.OutputPath(output);
            Refused(StringTable.ols() + 1, info);
        }
    }
}

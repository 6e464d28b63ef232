using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using App.Balance;
using App.Diagnostics;
using App.Dialogs;
using App.Hosting;
using App.Ports;
using App.Shared;
using DeviceSimulator;
using Xunit;
using static App.Tests.ShellTests;

namespace App.Tests
{
    public class LoggerPageTests : IDisposable
    {
        private readonly Listener device = Simulator.Listen("link", 0);
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string logFolder = Path.Combine(AppBranding.GetDataDirectory(), StringTable.LogFolderName());
        private string Endpoint => IPAddress.Loopback + ":" + device.Port;

        public LoggerPageTests()
        {
            ((LinkDevice)device.Device).Values["CachedText2064"] = "1,2,3,4,5";
        }

        // The program started, its log folder (which the start restores) set to the test's.
        private MainForm StartWithFolder()
        {
            var form = Start();
            LoggerForm.LogFolder = Directory.CreateDirectory(folder).FullName;
            return form;
        }

        public void Dispose()
        {
            BaseForm.Device?.Shutdown();
            BaseForm.Device = null;
            // The default folder goes back into the settings, which the closes above saved.
            LoggerForm.LogFolder = logFolder;
            AppBranding.Settings.Exchange(true, SettingsStore.DefaultSection(), StringTable.LogFolderKey(), ref LoggerForm.LogFolder);
            device.Dispose();
        }

        static T Named<T>(Control page, string name) where T : Control => All(page).OfType<T>().Single(c => c.Name == name);

        // Starts a session from the page's command: the dialog lists the stand-in, which is
        // picked and connected.
        private void StartLogging(LoggerForm page)
        {
            var endpoint = Endpoint;
            AppBranding.Settings.Exchange(true, DeviceSession.Settings().GetName(), "0", ref endpoint);
            var watch = System.Diagnostics.Stopwatch.StartNew();
            WhenOpen<SerialConnectForm>(dialog =>
            {
                var list = All(dialog).OfType<ListBox>().Single();
                var connect = Named<Button>(dialog, StringTable.ConnectButtonName());
                if (watch.ElapsedMilliseconds > 15000) dialog.DialogResult = DialogResult.Cancel;
                else if (list.Items.Count == 0) return false;
                else if (list.SelectedIndex < 0) list.SelectedIndex = 0;
                else if (connect.Enabled) connect.PerformClick();
                return dialog.DialogResult != DialogResult.None;
            });
            page.StartNewSession();
            Assert.True(BaseForm.Device.IsOpen());
            // The page takes the running state from its timer when its view is refreshed.
            PumpUntil(() => LoggerForm.IsRunning, 3000);
        }

        [Fact]
        public void ALoggingSessionShowsPlotsAndLogsTheValuesEverySecond()
        {
            using (var form = StartWithFolder())
            {
                var page = (LoggerForm)form.CurrentPage();
                Named<CheckBoxControl>(page, StringTable.LogCheckId()).Checked = true;
                StartLogging(page);
                Assert.Equal(Endpoint, page.ConnectionAddress);
                PumpUntil(() => Directory.Exists(folder) && Directory.GetFiles(folder).Length == 1 && File.ReadAllLines(Directory.GetFiles(folder)[0]).Length >= 3, 5000);
                Assert.Equal(DecimalFormatter.Format(2, StringTable.CachedText24()), Named<LabelControl>(page, StringTable.MainValueId()).Text);
                Assert.True(LoggerForm.IsRunning);
                Assert.True(BaseForm.Device.SampleCount() > 0);
                page.StartNewSession();
                Assert.False(LoggerForm.IsRunning);

                var lines = File.ReadAllLines(Directory.GetFiles(folder).Single());
                Assert.True(lines.Length >= 3);
                Assert.All(lines.Skip(1), row => Assert.Contains(StringTable.CachedText2076(), row));
                form.Close();
            }
        }

        [Fact]
        public void NoRowIsLoggedWhileTheReadingsFail()
        {
            using (var form = StartWithFolder())
            {
                var page = (LoggerForm)form.CurrentPage();
                Named<CheckBoxControl>(page, StringTable.LogCheckId()).Checked = true;
                ((LinkDevice)device.Device).Values["CachedText2064"] = StringTable.CachedText1();
                StartLogging(page);
                PumpUntil(() => false, 2500);
                page.StartNewSession();
                Assert.Empty(Directory.GetFiles(folder));
                form.Close();
            }
        }

        [Fact]
        public void LeavingOrClosingWhileLoggingAsksAndOnlyAbortStopsAndCloses()
        {
            using (var form = StartWithFolder())
            {
                var page = form.CurrentPage();
                StartLogging((LoggerForm)page);
                WhenOpen<ConfirmDialog>(dialog => { dialog.DialogResult = DialogResult.OK; return true; });
                All(form).OfType<Button>().Single(b => b.Tag == PageRegistry.Pages()[1]).PerformClick();
                Assert.Same(page, form.CurrentPage());
                WhenOpen<ConfirmDialog>(dialog => { dialog.DialogResult = DialogResult.OK; return true; });
                form.Close();
                Assert.True(form.Visible);
                Assert.True(LoggerForm.IsRunning);
                WhenOpen<ConfirmDialog>(dialog => { dialog.DialogResult = DialogResult.Abort; return true; });
                form.Close();
                Assert.True(form.IsDisposed);
                Assert.False(LoggerForm.IsRunning);
                Assert.False(BaseForm.Device.IsOpen());
            }
        }

        [Fact]
        public void ComingBackToThePageReconnectsWithTheLastPortAndRateButRefusesAnotherKind()
        {
            using (var form = StartWithFolder())
            {
                var page = (LoggerForm)form.CurrentPage();
                StartLogging(page);
                page.StartNewSession();
                BaseForm.Device = null;
                page.LeavePage();
                page.PageShown();
                Assert.True(BaseForm.Device.IsOpen());
                Assert.Equal(Endpoint, BaseForm.Device.GetPortName());

                // A device that names itself as another kind is refused.
                using (var other = new Listener(stream => { while (Simulator.ReadLine(stream) != null) Simulator.WriteLine(stream, DeviceSettings.SettingsName()); }, 0))
                {
                    page.ConnectionAddress = IPAddress.Loopback + ":" + other.Port;
                    BaseForm.Device.Shutdown();
                    BaseForm.Device = null;
                    page.LeavePage();
                    page.PageShown();
                    Assert.Null(BaseForm.Device);
                    Assert.Equal(StringTable.DeviceReassigned(), All(form).OfType<App.Hosting.StatusBar>().Single().Text);
                }
                form.Close();
            }
        }

        [Fact]
        public void TheLogFolderAndBothBoxesAreRememberedAcrossStarts()
        {
            using (var form = StartWithFolder())
            {
                Named<CheckBoxControl>(form.CurrentPage(), StringTable.PlotCheckId()).Checked = false;
                Named<CheckBoxControl>(form.CurrentPage(), StringTable.LogCheckId()).Checked = true;
                form.Close();
            }
            LoggerForm.LogFolder = logFolder;
            using (var form = Start())
            {
                Assert.Equal(folder, LoggerForm.LogFolder);
                Assert.False(Named<CheckBoxControl>(form.CurrentPage(), StringTable.PlotCheckId()).Checked);
                Assert.True(Named<CheckBoxControl>(form.CurrentPage(), StringTable.LogCheckId()).Checked);
                Named<CheckBoxControl>(form.CurrentPage(), StringTable.PlotCheckId()).Checked = true;
                Named<CheckBoxControl>(form.CurrentPage(), StringTable.LogCheckId()).Checked = false;
                LoggerForm.LogFolder = logFolder;
                form.Close();
            }
        }

        [Fact]
        public void TheDeviceDiagnosticsAreShownFromThePage()
        {
            using (var form = StartWithFolder())
            {
                var page = (LoggerForm)form.CurrentPage();
                StartLogging(page);
                PumpUntil(() => BaseForm.Device.SampleCount() > 0, 3000);
                page.ShowDiagnostics();
                var window = Application.OpenForms.Cast<Form>().Last();
                Assert.NotEmpty(All(window).OfType<ListBox>().Single().Items);
                window.Close();
                page.StartNewSession();
                form.Close();
            }
        }
    }
}

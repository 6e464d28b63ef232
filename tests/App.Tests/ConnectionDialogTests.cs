using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using App.Hosting;
using App.Ports;
using App.Shared;
using Core;
using DeviceSimulator;
using Xunit;

namespace App.Tests
{
    public class ConnectionDialogTests
    {
        static IEnumerable<Control> All(Control control) => control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        static T Find<T>(Form form, string name = null) where T : Control => All(form).OfType<T>().First(c => name == null || c.Name == name);

        // Stands in for the dialog's message loop, which raises Idle whenever it has run dry.
        static void PumpUntil(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 20000)
            {
                Application.DoEvents();
                Application.RaiseIdle(EventArgs.Empty);
                Thread.Sleep(10);
            }
            Assert.True(done());
        }

        // The dialogs' menu items and the default link reach these handlers.
        static void Call(Form form, string handler, object sender, EventArgs e) =>
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new[] { sender, e });

        static string FreeEndpoint()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return IPAddress.Loopback + ":" + port;
        }

        static bool Says(Form form, string text) => All(form).OfType<Label>().Any(l => l.Visible && l.Text == text);

        // Discovery tries the endpoints the settings store under the configuration name.
        static ConnectionSettings Naming(string endpoint, string name)
        {
            var settings = new ConnectionSettings();
            settings.SetName(name);
            AppBranding.Settings.Exchange(true, name, "0", ref endpoint);
            return settings;
        }

        [Fact]
        public void ScanListsTheStandInAndConnectsAtThePickedBaudRate()
        {
            using (var device = Simulator.Listen("link", 0))
            using (var dialog = new SerialConnectForm(Naming(IPAddress.Loopback + ":" + device.Port, nameof(SerialConnectForm)), SerialConnectForm.DefaultBaudRates()))
            {
                dialog.Show();
                var list = Find<ListBox>(dialog);
                PumpUntil(() => list.Items.Count == 1);
                Assert.Equal(IPAddress.Loopback + ":" + device.Port, list.GetItemText(list.Items[0]));
                list.SelectedIndex = 0;
                var connect = Find<Button>(dialog, StringTable.ConnectButtonName());
                PumpUntil(() => connect.Enabled);

                Find<Button>(dialog, StringTable.BaudRateMenuButtonName()).PerformClick();
                var rates = SerialConnectForm.DefaultBaudRates();
                Call(dialog, "OnBaudRateMenuItemClick", new ToolStripMenuItem { Tag = rates[2] }, EventArgs.Empty);
                Assert.Equal(rates[2], dialog.GetBaudRate());
                Call(dialog, "OnDefaultBaudRateLinkClicked", null, null);
                Assert.Equal(rates.Last(), dialog.GetBaudRate());

                connect.PerformClick();
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                var client = new DeviceClient(dialog.GetSelectedDevice().GetPortName(), dialog.GetBaudRate());
                client.Start();
                Assert.True(client.IsOpen());
                client.Shutdown();
            }
        }

        // The dialog's loop stands still for a while as the rescan starts; the list must show only listed devices.
        static void RescanOnlyListsTheFreshDevices(Form dialog, Func<IEnumerable<object>> devices, string rescan)
        {
            dialog.Show();
            var list = Find<ListBox>(dialog);
            var progress = Find<ProgressBar>(dialog);
            PumpUntil(() => list.Items.Count == 1 && !progress.Visible);
            bool? stale = null;
            progress.VisibleChanged += (s, e) => dialog.BeginInvoke(new Action(() =>
            {
                Thread.Sleep(500);
                stale = stale ?? list.Items.Cast<object>().Any(shown => !devices().Any(d => ReferenceEquals(d, shown)));
            }));
            Find<Button>(dialog, rescan).PerformClick();
            PumpUntil(() => stale != null && list.Items.Count == 1 && !progress.Visible);
            Assert.False(stale);
        }

        [Fact]
        public void ARescanNeverChangesTheDevicesTheListShows()
        {
            using (var device = Simulator.Listen("link", 0))
            {
                var endpoint = IPAddress.Loopback + ":" + device.Port;
                using (var dialog = new SerialConnectForm(Naming(endpoint, nameof(SerialConnectForm)), SerialConnectForm.DefaultBaudRates()))
                    RescanOnlyListsTheFreshDevices(dialog, dialog.GetDevices, StringTable.RescanButtonName());
                using (var dialog = new ConnectionDialog(Naming(endpoint, nameof(ConnectionDialog)), ConnectionDialog.DefaultBaudRates()))
                    RescanOnlyListsTheFreshDevices(dialog, dialog.Devices, StringTable.RefreshButtonName());
            }
        }

        [Fact]
        public void WithNothingFoundTheDialogSaysSo()
        {
            var settings = Naming(FreeEndpoint(), nameof(ConnectionDialog));
            using (var dialog = new ConnectionDialog(settings, ConnectionDialog.DefaultBaudRates()))
            {
                dialog.Show();
                PumpUntil(() => Says(dialog, StringTable.NoDevicesFoundText()));
                Assert.Empty(dialog.Devices());
                Assert.False(Find<Button>(dialog, StringTable.OkButtonName()).Enabled);
            }
        }

        [Fact]
        public void TheBaudRateIsRemembered()
        {
            var rate = SerialConnectForm.DefaultBaudRates()[1];
            using (var first = new SerialConnectForm(new ConnectionSettings(), SerialConnectForm.DefaultBaudRates()))
            {
                first.Show();
                Call(first, "OnBaudRateMenuItemClick", new ToolStripMenuItem { Tag = rate }, EventArgs.Empty);
                first.Close();
            }
            var settings = new ConnectionSettings();
            using (var second = new SerialConnectForm(settings, SerialConnectForm.DefaultBaudRates()))
            {
                second.Show();
                Assert.Equal(rate, settings.GetBaudRate());
                Assert.StartsWith(NumberFormatter.Format(rate), Find<ValueTextBox>(second).Text);
            }
        }
    }
}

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
using Xunit;

namespace App.Tests
{
    public class ConnectionDialogTests
    {
        static IEnumerable<Control> All(Control control) => control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        static T Find<T>(Form form, string name = null) where T : Control => All(form).OfType<T>().First(c => name == null || c.Name == name);

        static void PumpUntil(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 20000)
            {
                Application.DoEvents();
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

        [Fact]
        public void WithNothingFoundTheDialogSaysSo()
        {
            var settings = new ConnectionSettings();
            settings.GetEndpoints().Add(FreeEndpoint());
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
                Assert.StartsWith(App.Shared.NumberFormatter.Format(rate), Find<ValueTextBox>(second).Text);
            }
        }
    }
}

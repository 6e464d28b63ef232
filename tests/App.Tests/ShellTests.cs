using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using App.Diagnostics;
using App.Shared;
using Xunit;

namespace App.Tests
{
    public class ShellTests
    {
        static string TempFile() => Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), Path.GetRandomFileName());

        [Fact]
        public void SettingsAreKeptAndReadBackByANewStore()
        {
            var path = TempFile();
            var size = new Size(640, 480);
            var flag = true;
            uint rate = 9600;
            var first = new SettingsStore(path);
            first.Exchange(true, StringTable.piv(), StringTable.pit(), ref size);
            first.Exchange(true, StringTable.piv(), StringTable.pir(), ref flag);
            first.Exchange(true, SettingsStore.DefaultSection(), StringTable.CachedText68(), ref rate);

            Size readSize = Size.Empty;
            var readFlag = false;
            uint readRate = 0;
            var second = new SettingsStore(path);
            second.Exchange(false, StringTable.piv(), StringTable.pit(), ref readSize);
            second.Exchange(false, StringTable.piv(), StringTable.pir(), ref readFlag);
            second.Exchange(false, SettingsStore.DefaultSection(), StringTable.CachedText68(), ref readRate);
            Assert.Equal(size, readSize);
            Assert.True(readFlag);
            Assert.Equal(9600u, readRate);
        }

        [Fact]
        public void AValueNeverStoredKeepsItsDefault()
        {
            var value = new Point(3, 4);
            new SettingsStore(TempFile()).Exchange(false, StringTable.piv(), StringTable.pis(), ref value);
            Assert.Equal(new Point(3, 4), value);
        }
    
        [Fact]
        public void LogRecordsGoToTheFilesAndToTheConfiguredAddress()
        {
            Logger.Initialize();
            try
            {
                var marker = Guid.NewGuid().ToString();
                using (var listener = new UdpClient())
                {
                    listener.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                    listener.Client.Bind(new IPEndPoint(IPAddress.Loopback, NetworkDefaults.DefaultPort));
                    listener.Client.ReceiveTimeout = 5000;
                    Logger.Error(marker);
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    string received;
                    do received = Encoding.UTF8.GetString(listener.Receive(ref from));
                    while (!received.Contains(marker));
                    Assert.Contains(StringTable.CachedText325(), received);
                }
                Assert.Contains(marker, File.ReadAllText(Logger.PrimarySink.FilePath));
                Assert.Contains(marker, File.ReadAllText(Logger.SecondarySink.FilePath));
            }
            finally
            {
                Logger.Shutdown();
            }
        }

        [Fact]
        public void UnknownLogCategoriesGetTheFallbackStyle()
        {
            Assert.Equal(Color.Red, LogStyles.GetColor(StringTable.CachedText325()));
            Assert.Equal(Color.DimGray, LogStyles.GetColor(Guid.NewGuid().ToString()));
            Assert.Equal(StringTable.CachedText337(), LogStyles.GetDescription(null));
            Assert.Equal(string.Empty, LogStyles.GetLabel(null));
        }

        static void PumpUntil(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        [Fact]
        public void TheSplashShowsOverTheMainWindowAndClosesItself()
        {
            using (var main = new Form())
            {
                main.Show();
                SplashForm.ShowSplash(1);
                var splash = Application.OpenForms.OfType<SplashForm>().Single();
                Assert.True(splash.Visible);
                PumpUntil(() => splash.IsDisposed);
                Assert.True(splash.IsDisposed);
            }
        }
    }
}

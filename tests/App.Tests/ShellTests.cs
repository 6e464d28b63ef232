using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using App.Balance;
using App.Diagnostics;
using App.Dialogs;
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
                    listener.Client.Bind(new IPEndPoint(IPAddress.Any, NetworkDefaults.DefaultPort));
                    listener.JoinMulticastGroup(NetworkDefaults.ServerAddress);
                    listener.Client.ReceiveTimeout = 5000;
                    Logger.Error(marker);
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    string received;
                    do received = Encoding.UTF8.GetString(listener.Receive(ref from));
                    while (!received.Contains(marker));
                    Assert.Contains(StringTable.CachedText325(), received);
                }
                Assert.Contains(marker, File.ReadAllText(Logger.PrimarySink.FilePath));
                var call = Guid.NewGuid().ToString();
                Logger.LogCall(call, 1, null);
                Assert.Contains(call, File.ReadAllText(Logger.SecondarySink.FilePath));
                Assert.DoesNotContain(marker, File.ReadAllText(Logger.SecondarySink.FilePath));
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

        internal static IEnumerable<Control> All(Control control) => control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        internal static void PumpUntil(Func<bool> done, int milliseconds = 10000)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        // Acts on the form of the type once it is open (from within its modal loop) until the
        // action says it is done.
        internal static void WhenOpen<T>(Func<T, bool> act) where T : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (form != null && act(form)) timer.Stop();
            };
            timer.Start();
        }

        // A start of the program as Program makes it: new pages, the main window shown.
        internal static MainForm Start(params PageControl[] morePages)
        {
            typeof(PageRegistry).GetField("pages", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            PageRegistry.Pages().AddRange(morePages);
            var form = new MainForm();
            form.Show();
            PumpUntil(() => form.Visible && form.CurrentPage() != null);
            SplashForm.CloseSplash();
            return form;
        }

        static void Click(Control control) => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });

        [Fact]
        public void TheSplashShowsOverTheMainWindowAndClosesItself()
        {
            using (var main = new Form())
            {
                main.Show();
                SplashForm.ShowSplash(1);
                var splash = Application.OpenForms.OfType<SplashForm>().Last();
                Assert.True(splash.Visible);
                PumpUntil(() => splash.IsDisposed);
                Assert.True(splash.IsDisposed);
            }
        }
    
        [Fact]
        public void TheMainWindowOpensOnTheFirstRegisteredPage()
        {
            using (var form = Start())
            {
                Assert.Same(PageRegistry.Pages()[0], form.CurrentPage());
                Assert.IsType<LoggerForm>(form.CurrentPage());
                Assert.Equal(AppBranding.ApplicationTitle(), form.Text);
                Assert.True(form.GetTitleBarVisible());
                Assert.Single(All(form).OfType<Button>(), b => b.Tag == form.CurrentPage());
                form.Close();
            }
        }

        [Fact]
        public void TheWindowClosesWhenTheFirstPageRefusedToBeShown()
        {
            var pages = typeof(PageRegistry).GetField("pages", BindingFlags.NonPublic | BindingFlags.Static);
            pages.SetValue(null, new List<PageControl> { new RefusingPage() });
            using (var form = new MainForm())
            {
                form.Show();
                PumpUntil(() => form.Visible);
                SplashForm.CloseSplash();
                form.Close();
                Assert.True(form.IsDisposed);
            }
            pages.SetValue(null, null);
        }

        class RefusingPage : PageControl { public override bool CanShowPage() => false; }

        [Fact]
        public void PagesAreSwitchedFromTheTitleBar()
        {
            var second = new LoggerForm();
            using (var form = Start(second))
            {
                All(form).OfType<Button>().Single(b => b.Tag == second).PerformClick();
                Assert.Same(second, form.CurrentPage());
                All(form).OfType<Button>().Single(b => b.Tag == PageRegistry.Pages()[0]).PerformClick();
                Assert.Same(PageRegistry.Pages()[0], form.CurrentPage());
                form.Close();
            }
        }

        [Fact]
        public void TheWindowStateIsSavedOnCloseAndRestoredOnTheNextStart()
        {
            var size = new Size(1300, 900);
            using (var form = Start())
            {
                form.Size = size;
                form.ToggleSidePanel();
                form.Close();
            }
            using (var form = Start())
            {
                Assert.Equal(size, form.Size);
                var panel = All(form).OfType<ButtonMenu>().Single();
                Assert.True(panel.Visible);
                form.ToggleSidePanel();
                form.Close();
            }
        }

        [Fact]
        public void TheSidePanelIsToggledFromTheTitleBarAndListsThePageEntries()
        {
            using (var form = Start())
            {
                var panel = All(form).OfType<ButtonMenu>().Single();
                // The title's image is the part of the title that can be seen.
                var title = All(form).OfType<TitleBar>().Single().Controls[0].Controls.OfType<PictureBox>().Single();
                Assert.True(title.Width > 0 && title.Height > 0 && title.Image != null);
                Click(title);
                Assert.True(panel.Visible);
                Assert.Equal(((BaseForm)form.CurrentPage()).PageTitle, panel.SecondaryButtons[0].Text);
                Assert.False(panel.SecondaryButtons[1].Visible);
                Click(title);
                Assert.False(panel.Visible);
                form.Close();
            }
        }

        [Fact]
        public void StatusTitleAndImageAreShownAndTheWindowFlashes()
        {
            using (var form = Start())
            using (var image = new Bitmap(8, 8))
            {
                var status = Guid.NewGuid().ToString();
                form.SetStatus(status, status);
                Assert.Equal(status, All(form).OfType<App.Hosting.StatusBar>().Single().Text);
                form.SetTitleText(status);
                form.SetTitleImage(image);
                Assert.Equal(status, form.GetTitleText());
                Assert.Same(image, form.GetTitleImage());
                form.SetTitleBarVisible(false);
                Assert.False(form.GetTitleBarVisible());
                Assert.True(WindowFlasher.FlashWindow(form.Handle, -1));
                form.Close();
            }
        }
    }
}

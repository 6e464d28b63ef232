using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using App.Dialogs;
using App.Hosting;
using App.Ports;
using App.Shared;
using DeviceSimulator;
using Xunit;
using static App.Tests.EntryEditorTests;

namespace App.Tests
{
    /// <summary>The configuration editor page on a form of its own, against the device stand-in.</summary>
    public class ConfigEditorTests : IDisposable
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        private readonly Listener device = Simulator.Listen("link", 0);
        private readonly Form window = new Form();
        private readonly TagEditorForm page = new TagEditorForm();

        public ConfigEditorTests()
        {
            BaseForm.Device = null;
            ConfigurationHelper.SetActiveSettings(null);
            ConfigurationHelper.SetCurrentSettings(null);
            page.ConnectionAddress = IPAddress.Loopback + ":" + device.Port;
            page.SessionBaudRate = 1000000;
            page.ConnectionTimeout = 1000;
            window.Controls.Add(page);
            window.Show();
        }

        public void Dispose()
        {
            page.LeavePage();
            BaseForm.Device?.Shutdown();
            BaseForm.Device = null;
            window.Dispose();
            device.Dispose();
        }

        private T Get<T>(string field) => Field<T>(page, field);

        private string Footer => ((Label)typeof(BaseForm).GetField("footer", Any).GetValue(page)).Text;

        private static ConfigDocument Document => ConfigurationHelper.ActiveSettings();

        /// <summary>Types the text into the field and commits it, as Enter does; true when its marker shows.</summary>
        private bool Enter(string box, string text, string marker)
        {
            ValueTextBox field = Get<ValueTextBox>(box);
            field.Text = text;
            Call(field, "OnCommitted");
            return Get<Control>(marker).Visible;
        }

        private void Click(string control) => Call(Get<Control>(control), "OnClick", EventArgs.Empty);

        /// <summary>Answers the first window the page opens that the answer takes, from within its message loop.</summary>
        private static void AnswerWith(Func<Form, bool> answer)
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                if (Application.OpenForms.Cast<Form>().ToList().Any(answer)) timer.Dispose();
            };
            timer.Start();
        }

        /// <summary>The choice menu that is open.</summary>
        internal static ContextMenuStrip OpenMenu() => ((List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", Any).GetValue(null))
            .Select(w => w.Target).OfType<ContextMenuStrip>().Last(m => m.Visible);

        /// <summary>Clicks the entry of the open choice menu at the index.</summary>
        private static void Choose(int index)
        {
            ContextMenuStrip menu = OpenMenu();
            menu.Items[index].PerformClick();
            menu.Close();
        }

        /// <summary>Letters for the text fields, from the text table.</summary>
        private static string Text(int length) => StringTable.CachedText1().Substring(0, length);

        private static string TempFile() => Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        /// <summary>What the page's refresh timer does.</summary>
        private void Refresh() => Call(page, "RefreshView");

        /// <summary>Shows the page: it connects and loads the configuration.</summary>
        private void Show()
        {
            page.PageShown();
            Assert.True(ConfigurationHelper.HasActiveConfiguration());
        }

        [Fact]
        public void ShowingThePageConnectsAndLoadsTheConfiguration()
        {
            Show();
            Assert.True(BaseForm.Device.IsOpen());
            Assert.Equal(ConfigurationHelper.CurrentSettings().Title(), Get<ValueTextBox>("titleBox").Text);
            Assert.Equal(Document.Level().ToString(), Get<ValueTextBox>("levelBox").Text);
            Assert.Equal(StringTable.CachedText4677(), Footer);
            Assert.True(Get<Control>("reloadLink").Enabled);
            Assert.False(Get<Control>("saveLink").Enabled);
        }

        [Fact]
        public void ADeviceOfAnotherKindIsRefused()
        {
            ((LinkDevice)device.Device).Kind = StringTable.CachedText3();
            page.PageShown();
            Assert.Null(BaseForm.Device);
            Assert.False(ConfigurationHelper.HasActiveConfiguration());
            Assert.Equal(StringTable.CachedText4702(), Footer);
        }

        [Fact]
        public void ANewSessionConnectsToTheDevicePickedInTheDialog()
        {
            string endpoint = IPAddress.Loopback + ":" + device.Port;
            AppBranding.Settings.Exchange(true, DeviceSession.Settings().GetName(), "0", ref endpoint);
            Timer pump = ConnectWhenListed();
            page.StartNewSession();
            pump.Dispose();
            Assert.Equal(endpoint, page.ConnectionAddress);
            Assert.True(BaseForm.Device.IsOpen());
            Assert.True(ConfigurationHelper.HasActiveConfiguration());
        }

        [Fact]
        public void ReloadAsksFirstWhenChangedAndThenReadsTheDeviceAgain()
        {
            Show();
            byte level = Document.Level();
            Enter("levelBox", "17", "levelError");
            Assert.True(Document.IsModified());

            // OK keeps the edits.
            Answer<ConfirmDialog>(DialogResult.OK);
            Click("reloadLink");
            Assert.Equal(17, Document.Level());

            Answer<ConfirmDialog>(DialogResult.Abort);
            Click("reloadLink");
            Assert.Equal(level, Document.Level());
            Assert.False(Document.IsModified());
            Assert.Equal(level.ToString(), Get<ValueTextBox>("levelBox").Text);
        }

        [Fact]
        public void SaveWritesToTheDeviceThenAsksToRestartIt()
        {
            Show();
            Enter("delayBox", "3.5", "delayError");
            Refresh();
            Assert.True(Get<Control>("saveLink").Enabled);

            // Not restarting keeps the session and the written configuration.
            Answer<MessageDialog>(DialogResult.Cancel);
            Click("saveLink");
            Assert.False(Document.IsModified());
            ConfigDocument read = new ConfigDocument();
            read.LoadFrom(BaseForm.Device);
            Assert.Equal(3.5, read.Delay());

            // Restarting the device ends the session and drops the documents.
            Enter("delayBox", "4", "delayError");
            Answer<MessageDialog>(DialogResult.OK);
            Click("saveLink");
            Assert.Null(BaseForm.Device);
            Assert.False(ConfigurationHelper.HasActiveConfiguration());
        }

        [Fact]
        public void ResetRestoresTheDeviceConfiguration()
        {
            Show();
            double delay = Document.Delay();
            Enter("delayBox", "7", "delayError");
            Answer<MessageDialog>(DialogResult.Cancel);
            Click("saveLink");

            Answer<MessageDialog>(DialogResult.Cancel);
            Click("resetLink");
            Assert.False(ConfigurationHelper.HasActiveConfiguration());
            Click("reloadLink");
            Assert.Equal(delay, Document.Delay());
        }

        [Fact]
        public void ExportedFilesImportAgainKeepingTheTitleAndOthersAreRefused()
        {
            Show();
            string title = Document.Title();
            string path = TempFile();
            Enter("languageBox", Text(4), "languageError");
            Document.SetTitle(StringTable.CachedText3());
            AnswerFile(path);
            Click("exportLink");
            Assert.True(File.Exists(path));

            Document.SetTitle(title);
            Enter("languageBox", StringTable.CachedText2().Substring(0, 4), "languageError");
            AnswerFile(path);
            Click("importLink");
            Assert.Equal(Text(4), Document.Language());
            Assert.Equal(title, Document.Title());

            // A file of the entry editor's kind is not a configuration.
            string other = TempFile();
            XmlStorage.Save(new XDocument(new XElement(StringTable.CachedText48())), other, StringTable.CachedText0(), 117971333u);
            AnswerFile(other);
            Click("importLink");
            Assert.Equal(StringTable.CachedText4680(), Footer);
            Assert.Equal(Text(4), Document.Language());
        }

        [Fact]
        public void EachFieldKeepsItsRuleAndAnInvalidValueBlocksSaveAndExport()
        {
            Show();
            Assert.False(Enter("levelBox", "247", "levelError"));
            Assert.True(Enter("levelBox", "248", "levelError"));
            Assert.Equal(0, Document.Level());
            Refresh();
            Assert.False(Get<Control>("saveLink").Enabled);
            Assert.False(Get<Control>("exportLink").Enabled);
            Assert.False(Enter("levelBox", "5", "levelError"));

            // Duration may not exceed the delay; a new delay judges the duration again.
            Assert.False(Enter("delayBox", "2.0", "delayError"));
            Assert.True(Enter("delayBox", "-1", "delayError"));
            Assert.True(Enter("delayBox", "1.25", "delayError"));
            Assert.True(Enter("durationBox", "2.5", "durationError"));
            Assert.False(Enter("durationBox", "2", "durationError"));
            Enter("delayBox", "1", "delayError");
            Assert.True(Get<Control>("durationError").Visible);
            Enter("delayBox", "2", "delayError");
            Assert.False(Get<Control>("durationError").Visible);

            // Offsets: X in the primary range, Y in the secondary one and with X in the primary one.
            Assert.True(Enter("offsetXBox", "10.5", "offsetXError"));
            Assert.False(Enter("offsetXBox", "8", "offsetXError"));
            Assert.True(Enter("offsetYBox", "3", "offsetYError"));
            Assert.False(Enter("offsetYBox", "2", "offsetYError"));
            Enter("offsetXBox", "9", "offsetXError");
            Assert.True(Get<Control>("offsetYError").Visible);
            Enter("offsetXBox", "8", "offsetXError");

            Assert.True(Enter("languageBox", Text(3), "languageError"));
            Assert.False(Enter("languageBox", Text(4), "languageError"));
            Assert.True(Enter("themeBox", "", "themeError"));
            Enter("themeBox", Text(3), "themeError");
            Assert.False(Enter("localeBox", Text(3), "localeError"));
            Assert.True(Enter("regionBox", Text(9), "regionError"));
            Enter("regionBox", Text(3), "regionError");

            // The author box takes input only in the extended encoding.
            Assert.False(Get<Control>("authorBox").Enabled);
            Assert.True(Enter("authorBox", Text(1) + "\t", "authorError"));
            Assert.False(Enter("authorBox", Text(2), "authorError"));

            // The volume marker starts hidden, and an invalid volume blocks Save and Export too.
            Assert.False(Get<Control>("volumeError").Visible);
            Assert.True(Enter("volumeBox", "11", "volumeError"));
            Assert.True(Enter("volumeBox", "2.5", "volumeError"));
            Refresh();
            Assert.False(Get<Control>("saveLink").Enabled);
            Assert.False(Get<Control>("exportLink").Enabled);
            Assert.False(Enter("volumeBox", "10", "volumeError"));
            Assert.Equal(10, Document.Volume());

            // At the main window's default size the last group can be scrolled into view.
            window.ClientSize = new Size(1184, 761);
            page.Dock = DockStyle.Fill;
            TableLayoutPanel content = Get<TableLayoutPanel>("contentLayout");
            Control last = Get<Control>("localeGroup");
            content.ScrollControlIntoView(last);
            Assert.InRange(last.Bottom, 0, content.ClientSize.Height);
        }

        [Fact]
        public void TheChoiceMenusSetTheirValues()
        {
            Show();
            Click("modeButton");
            Choose(1);
            Click("categoryButton");
            Choose(2);
            Click("revisionButton");
            Choose(SerialConnectForm.DefaultBaudRates().Count - 1);
            Click("visibleButton");
            Choose(1);
            Click("encodingButton");
            Choose(1);
            Click("qualityButton");
            Choose(2);
            Click("mutedButton");
            Choose(0);
            Click("hintsButton");
            Choose(0);
            Click("widthButton");
            Choose(1);
            Click("heightButton");
            Choose(1);

            Assert.Equal(ChannelKind.ElevatorLinearFeedRight, Document.Mode());
            Assert.Equal(CategoryKind.SpoolRight, Document.Category());
            Assert.Equal(SerialConnectForm.DefaultBaudRates().Last(), Document.Revision());
            Assert.False(Document.Visible());
            Assert.Equal(EncodingKind.Extended, Document.Encoding());
            Assert.Equal(QualityKind.High, Document.Quality());
            Assert.True(Document.Muted() && Document.ShowHints());
            uint id = ConfigurationHelper.CurrentSettings().ChannelIds()[1];
            Assert.Equal(id, Document.Width());
            Assert.Equal(ConfigurationHelper.CurrentSettings().AlternateChannelIds()[1], Document.Height());

            Refresh();
            Assert.Equal(ChannelFormatter.ToDisplayName(ChannelKind.ElevatorLinearFeedRight).ToUpper(), Get<ValueTextBox>("modeBox").Text);
            Assert.Equal(string.Format(StringTable.CachedText4685(), Document.Revision()), Get<ValueTextBox>("revisionBox").Text);
            BoolText.Pair.Split((int)id, out int first, out int second);
            Assert.Equal(first + StringTable.CachedText149() + second, Get<ValueTextBox>("widthBox").Text);
            Assert.True(Get<Control>("authorBox").Enabled);
        }

        [Fact]
        public void TheChosenDefaultFolderIsRememberedAcrossStarts()
        {
            string folder = TagEditorForm.DefaultFolder, chosen = Path.GetTempPath().TrimEnd('/');
            string settings = TempFile();
            try
            {
                AnswerWith(form =>
                {
                    if (!(form.GetType().GetField("owner", Any)?.GetValue(form) is FolderBrowserDialog dialog)) return false;
                    dialog.SelectedPath = chosen;
                    form.DialogResult = DialogResult.OK;
                    return true;
                });
                Click("chooseFolderLink");
                Assert.Equal(chosen, TagEditorForm.DefaultFolder);
                Call(page, "SerializeSettings", new SettingsStore(settings), true, page.Name);

                TagEditorForm.DefaultFolder = folder;
                Call(page, "SerializeSettings", new SettingsStore(settings), false, page.Name);
                Assert.Equal(chosen, TagEditorForm.DefaultFolder);
            }
            finally
            {
                TagEditorForm.DefaultFolder = folder;
            }
        }

        [Fact]
        public void LeavingWithEditsAsksFirstAndALostConnectionIsShown()
        {
            Show();
            Assert.True(page.CanLeavePage());
            Enter("levelBox", "9", "levelError");
            Answer<ConfirmDialog>(DialogResult.OK);
            Assert.False(page.CanLeavePage());
            Assert.True(Document.IsModified());
            Answer<ConfirmDialog>(DialogResult.Abort);
            Assert.True(page.CanLeavePage());
            Assert.False(Document.IsModified());

            // The page's own once-a-second check sees the stand-in stop.
            device.Dispose();
            ShellTests.PumpUntil(() => BaseForm.Device == null, 5000);
            Assert.Null(BaseForm.Device);
            Assert.False(ConfigurationHelper.HasActiveConfiguration());
            Assert.Equal(StringTable.CachedText4697(), Footer);
        }
    }
}

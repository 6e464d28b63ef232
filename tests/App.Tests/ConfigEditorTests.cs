using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using App.Dialogs;
using App.Hosting;
using App.Shared;
using DeviceSimulator;
using Xunit;
using static App.Tests.EntryEditorTests;

namespace App.Tests
{
    public class ConfigEditorTests : IDisposable
    {
        private readonly Listener device = Simulator.Listen("link", 0);
        private readonly TagEditorForm page;

        public ConfigEditorTests()
        {
            BaseForm.Device?.Shutdown();
            BaseForm.Device = null;
            ConfigurationHelper.ActiveSettings(null);
            ConfigurationHelper.CurrentSettings(null);
            page = new TagEditorForm { ConnectionAddress = "127.0.0.1:" + device.Port, SessionBaudRate = 1000000, ConnectionTimeout = 1000, Dock = DockStyle.Fill };
            Form window = new Form { Size = new System.Drawing.Size(1400, 1000) };
            window.Controls.Add(page);
            window.Show();
        }

        public void Dispose()
        {
            page.FindForm().Dispose();
            BaseForm.Device?.Shutdown();
            BaseForm.Device = null;
            device.Dispose();
        }

        /// <summary>The page shown: it connects and loads.</summary>
        private void Show()
        {
            page.egt();
            page.egv();
        }

        private ConfigDocument Document => ConfigurationHelper.ActiveSettings();

        /// <summary>Types into a field and commits it; true when no marker shows for it.</summary>
        private bool Commit(string box, string marker, string method, object text)
        {
            Field<Control>(page, box).Text = Convert.ToString(text, CultureInfo.InvariantCulture);
            Call(page, method, method == "CommitTextField" ? new object[] { Field<Control>(page, box) } : new object[0]);
            return !Field<Control>(page, marker).Visible;
        }

        internal static ContextMenuStrip OpenMenu() => ((List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
            .Select(w => w.Target).OfType<ContextMenuStrip>().Last(m => m.Visible);

        /// <summary>Opens a choice menu of the page and picks the item at the index.</summary>
        private void Pick(string menu, int index)
        {
            Call(page, menu);
            OpenMenu().Items[index].PerformClick();
        }

        [Fact]
        public void ConnectsLoadsAndRefusesAnotherDevice()
        {
            Show();
            Assert.True(ConfigurationHelper.HasActiveConfiguration());
            Assert.Equal(StringTable.CachedText2076(), Field<Control>(page, "titleBox").Text);
            Assert.Equal(Document.Author(), Field<Control>(page, "authorBox").Text);
            page.egu();

            BaseForm.Device.Shutdown();
            BaseForm.Device = null;
            ConfigurationHelper.ActiveSettings(null);
            ((LinkDevice)device.Device).Kind = StringTable.CachedText2077();
            Show();
            Assert.Null(BaseForm.Device);
            Assert.False(ConfigurationHelper.HasActiveConfiguration());
        }

        [Fact]
        public void ConnectsToTheDeviceChosenForANewSession()
        {
            string endpoint = "127.0.0.1:" + device.Port;
            AppBranding.Settings.Exchange(true, DeviceSession.Settings().GetName(), "0", ref endpoint);
            Timer pump = ConnectWhenListed();
            page.StartNewSession();
            pump.Dispose();
            Assert.True(BaseForm.Device.IsOpen());
            Assert.True(ConfigurationHelper.HasActiveConfiguration());
        }

        [Fact]
        public void ReloadsAskingFirstWhenChanged()
        {
            Show();
            ConfigDocument first = Document;
            first.SetDelay(3);
            // OK in the question keeps the edits.
            Answer<ConfirmDialog>(DialogResult.OK);
            Call(page, "OnReloadClick", page, EventArgs.Empty);
            Assert.Same(first, Document);
            Answer<ConfirmDialog>(DialogResult.Cancel);
            Call(page, "OnReloadClick", page, EventArgs.Empty);
            Assert.NotSame(first, Document);
            Assert.False(Document.IsModified());
        }

        [Fact]
        public void SavesAsksToRestartAndResets()
        {
            Show();
            double volume = Document.Volume();
            Assert.True(Commit("volumeBox", "volumeError", "CommitVolume", volume + 1));
            bool asked = false;
            Answer<MessageDialog>(DialogResult.Cancel, dialog => asked = true);
            Call(page, "SaveToDevice");
            Assert.True(asked);
            ConfigDocument written = new ConfigDocument();
            written.LoadFrom(BaseForm.Device);
            Assert.Equal(volume + 1, written.Volume());

            Answer<MessageDialog>(DialogResult.Cancel);
            Call(page, "ResetDevice");
            Assert.Null(Document);
            written.LoadFrom(BaseForm.Device);
            Assert.Equal(volume, written.Volume());
        }

        [Fact]
        public void ExportsImportsKeepingTheTitleAndRefusesOtherFiles()
        {
            Show();
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Document.SetAuthor(StringTable.CachedText5());
            AnswerFile(path);
            Call(page, "ExportConfiguration");
            Document.SetAuthor(StringTable.CachedText6());
            Document.SetTitle(StringTable.CachedText6());

            AnswerFile(path);
            Call(page, "ImportConfiguration");
            Assert.Equal(StringTable.CachedText5(), Document.Author());
            Assert.Equal(StringTable.CachedText6(), Document.Title());
            // A file of the entry editor is not a configuration file.
            XmlStorage.Save(Document.ExportDocument(), path, StringTable.CachedText0(), 117971333u);
            Document.SetAuthor(StringTable.CachedText6());
            AnswerFile(path);
            Call(page, "ImportConfiguration");
            Assert.Equal(StringTable.CachedText6(), Document.Author());
        }

        [Fact]
        public void FieldsApplyTheirRulesAndMarkersKeepSaveAndExportOff()
        {
            Show();
            Func<bool> saveOn = () => { Call(page, "UpdateState"); return Field<Control>(page, "saveLink").Enabled && Field<Control>(page, "exportLink").Enabled; };
            Assert.False(Commit("levelBox", "levelError", "CommitLevel", 248));
            Assert.Equal(0, Document.Level());
            Assert.False(saveOn());
            Assert.True(Commit("levelBox", "levelError", "CommitLevel", 12));
            Assert.Equal(12, Document.Level());
            Assert.True(saveOn());

            Assert.False(Commit("delayBox", "delayError", "CommitDelay", 1.25));
            Assert.False(Commit("delayBox", "delayError", "CommitDelay", -1));
            Assert.True(Commit("delayBox", "delayError", "CommitDelay", 3));
            Assert.False(Commit("durationBox", "durationError", "CommitDuration", 3.5));
            Assert.True(Commit("durationBox", "durationError", "CommitDuration", 2.5));
            Assert.Equal(2.5, Document.Duration());

            Assert.False(Commit("authorBox", "authorError", "CommitAuthor", StringTable.CachedText1() + StringTable.CachedText1()));
            Assert.True(Commit("authorBox", "authorError", "CommitAuthor", StringTable.CachedText1()));
            Assert.False(Commit("offsetXBox", "offsetXError", "CommitOffsetX", 11));
            Assert.True(Commit("offsetXBox", "offsetXError", "CommitOffsetX", 1.5));
            Assert.False(Commit("offsetYBox", "offsetYError", "CommitOffsetY", 6));
            Assert.True(Commit("offsetYBox", "offsetYError", "CommitOffsetY", -2));
            Assert.False(Commit("languageBox", "languageError", "CommitLanguage", StringTable.CachedText1().Substring(0, 5)));
            Assert.True(Commit("languageBox", "languageError", "CommitLanguage", StringTable.CachedText1().Substring(0, 4)));
            Assert.False(Commit("themeBox", "themeError", "CommitTextField", StringTable.CachedText1()));
            Assert.True(Commit("localeBox", "localeError", "CommitTextField", StringTable.CachedText1().Substring(0, 8)));
            Assert.False(saveOn());
            Assert.True(Commit("themeBox", "themeError", "CommitTextField", StringTable.CachedText2().Substring(0, 3)));
            Assert.True(Commit("regionBox", "regionError", "CommitTextField", StringTable.CachedText2().Substring(0, 2)));
            Assert.Equal(StringTable.CachedText2().Substring(0, 2), Document.Region());
            Assert.True(saveOn());
            // The volume's marker does not keep Save off.
            Assert.False(Commit("volumeBox", "volumeError", "CommitVolume", 11));
            Assert.True(saveOn());
        }

        [Fact]
        public void ChoiceMenusSetTheDocument()
        {
            Show();
            Pick("ShowModeMenu", 1);
            Pick("ShowCategoryMenu", 2);
            Pick("ShowRevisionMenu", 4);
            Pick("ShowVisibleMenu", 1);
            Pick("ShowEncodingMenu", 1);
            Pick("ShowQualityMenu", 2);
            Call(page, "OnMutedButtonClick", page, EventArgs.Empty);
            OpenMenu().Items[0].PerformClick();
            Call(page, "OnHintsButtonClick", page, EventArgs.Empty);
            OpenMenu().Items[0].PerformClick();
            Call(page, "OnWidthButtonClick", page, EventArgs.Empty);
            OpenMenu().Items[1].PerformClick();
            Call(page, "OnHeightButtonClick", page, EventArgs.Empty);
            OpenMenu().Items[1].PerformClick();

            Assert.Equal(ChannelKind.ElevatorLinearFeedRight, Document.Mode());
            Assert.Equal(CategoryKind.SpoolRight, Document.Category());
            Assert.Equal(ConfigurationHelper.BaudRates()[4], Document.Revision());
            Assert.False(Document.Visible());
            Assert.Equal(EncodingKind.Extended, Document.CurrentState());
            Assert.Equal(QualityKind.High, Document.Quality());
            Assert.True(Document.Muted() && Document.ShowHints());
            Assert.Equal(ConfigurationHelper.CurrentSettings().ChannelIds()[1], Document.Width());
            Assert.Equal(ConfigurationHelper.CurrentSettings().AlternateChannelIds()[1], Document.Height());
            Call(page, "UpdateState");
            Assert.True(Field<Control>(page, "authorBox").Enabled);
        }

        [Fact]
        public void RemembersTheDefaultFolder()
        {
            string folder = TagEditorForm.DefaultFolder;
            page.egw();
            TagEditorForm.DefaultFolder = Path.GetTempPath();
            page.egr();
            Assert.Equal(folder, TagEditorForm.DefaultFolder);
        }

        [Fact]
        public void AsksBeforeLeavingAndNoticesALostConnection()
        {
            Show();
            Document.SetDelay(4);
            Answer<ConfirmDialog>(DialogResult.OK);
            Assert.False(page.egu());
            Answer<ConfirmDialog>(DialogResult.Cancel);
            Assert.True(page.egu());
            Assert.False(Document.IsModified());

            BaseForm.Device.Shutdown();
            Call(page, "RefreshView");
            Assert.Null(BaseForm.Device);
            Assert.Null(Document);
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using App.Balance;
using App.Diagnostics;
using App.Dialogs;
using App.Hosting;
using App.Ports;
using App.Shared;
using Core;
using DeviceSimulator;
using Xunit;

namespace App.Tests
{
    public class EntryEditorTests : IDisposable
    {
        private readonly Listener device = Simulator.Listen("link", 0);

        public void Dispose() => device.Dispose();

        /// <summary>A session on the stand-in with its file list read, as the pages prepare it.</summary>
        internal static DeviceSession Connect(Listener device)
        {
            DeviceSession session = new DeviceSession(null, "127.0.0.1:" + device.Port, 1000000);
            session.Start();
            session.GetMemoryMap().Load();
            return session;
        }

        /// <summary>
        /// Answers the next dialog of the type that opens, as its user would: the action runs on
        /// it, then it closes with the result.
        /// </summary>
        internal static void Answer<T>(DialogResult result, Action<T> action = null) where T : Form
        {
            EventHandler idle = null;
            idle = (sender, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                Application.Idle -= idle;
                action?.Invoke(form);
                form.DialogResult = result;
            };
            Application.Idle += idle;
        }

        /// <summary>Answers the next file dialog with the path, as its user would type it and press its button.</summary>
        internal static void AnswerFile(string path)
        {
            EventHandler idle = null;
            idle = (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType().Name == "DialogForm");
                if (form == null) return;
                Application.Idle -= idle;
                FileDialog dialog = form.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Select(f => f.GetValue(form)).OfType<FileDialog>().First();
                ((Control)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).Text = path;
                Call(dialog, "OnClickOpenSaveButton", null, EventArgs.Empty);
            };
            Application.Idle += idle;
        }

        /// <summary>The entry editor shown in a window, connected to the stand-in and loaded.</summary>
        private PageEditorForm ShowPage()
        {
            BaseForm.Device?.Shutdown();
            BaseForm.Device = null;
            ConfigurationHelper.PrimaryCache = null;
            ConfigurationHelper.SetActiveSettings(null);
            ConfigurationHelper.SetCurrentSettings(null);
            PageEditorForm page = new PageEditorForm { ConnectionAddress = "127.0.0.1:" + device.Port, SessionBaudRate = 1000000, ConnectionTimeout = 1000 };
            Form window = new Form { Size = new System.Drawing.Size(1200, 900) };
            page.Dock = DockStyle.Fill;
            window.Controls.Add(page);
            window.Show();
            page.PageShown();
            page.LeavePage();
            return page;
        }

        private static void Close(PageEditorForm page)
        {
            page.FindForm().Dispose();
            BaseForm.Device?.Shutdown();
            BaseForm.Device = null;
        }

        private static string[] Tags(PageEditorForm page) => ConfigurationHelper.PrimaryCache.Entries.Select(e => e.GetTag()).ToArray();

        [Fact]
        public void PageConnectsReadsAndRefusesAnotherDevice()
        {
            PageEditorForm page = ShowPage();
            Assert.NotNull(BaseForm.Device);
            Assert.Equal(3, ConfigurationHelper.PrimaryCache.Entries.Count);
            Assert.Equal(StringTable.CachedText90(), ConfigurationHelper.PrimaryCache.Entries[0].GetTag());
            Assert.Equal(3, Field<ListView>(page, "lstPoints").Items.Count);
            Close(page);

            ((LinkDevice)device.Device).Kind = StringTable.CachedText2077();
            page = ShowPage();
            Assert.Null(BaseForm.Device);
            Assert.Null(ConfigurationHelper.PrimaryCache);
            Close(page);
        }

        [Fact]
        public void OptionsGroupKeepsToItsContentOverLayoutPasses()
        {
            PageEditorForm page = ShowPage();
            OptionGroupBox group = Field<OptionGroupBox>(page, "grpOption");
            int content = Field<TableLayoutPanel>(page, "tlpOption").PreferredSize.Height;
            for (int pass = 0; pass < 5; pass++) group.Parent.PerformLayout();
            Assert.InRange(group.Height, content, content + 40);
            Close(page);
        }

        [Fact]
        public void PageConnectsToTheDeviceChosenForANewSession()
        {
            PageEditorForm page = ShowPage();
            string endpoint = "127.0.0.1:" + device.Port;
            AppBranding.Settings.Exchange(true, DeviceSession.Settings().GetName(), "0", ref endpoint);
            // A cancelled dialog keeps the session and the loaded list.
            EntryStore loaded = ConfigurationHelper.PrimaryCache;
            Answer<SerialConnectForm>(DialogResult.Cancel);
            page.StartNewSession();
            Call(page, "RefreshView");
            Assert.True(BaseForm.Device.IsOpen());
            Assert.Same(loaded, ConfigurationHelper.PrimaryCache);
            ConfigurationHelper.PrimaryCache = null;
            Timer pump = ConnectWhenListed();
            page.StartNewSession();
            pump.Dispose();
            Assert.True(BaseForm.Device.IsOpen());
            Assert.Equal(3, ConfigurationHelper.PrimaryCache.Entries.Count);
            Close(page);
        }

        /// <summary>The connection dialog's user: waits for the scan, picks the first device and connects.</summary>
        internal static Timer ConnectWhenListed()
        {
            Timer pump = new Timer { Interval = 50, Enabled = true };
            pump.Tick += (sender, e) =>
            {
                SerialConnectForm dialog = Application.OpenForms.OfType<SerialConnectForm>().FirstOrDefault(f => f.Visible);
                ListBox list = dialog == null ? null : ConnectionControls(dialog).OfType<ListBox>().First();
                if (list == null || list.Items.Count == 0) return;
                list.SelectedIndex = 0;
                Button connect = ConnectionControls(dialog).OfType<Button>().First(b => b.Name == StringTable.ConnectButtonName());
                Application.RaiseIdle(EventArgs.Empty);
                if (connect.Enabled) connect.PerformClick();
            };
            return pump;
        }

        private static IEnumerable<Control> ConnectionControls(Control control) => control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(ConnectionControls(c)));

        [Fact]
        public void PageReloadsAskingFirstWhenChanged()
        {
            PageEditorForm page = ShowPage();
            EntryStore first = ConfigurationHelper.PrimaryCache;
            first.Entries[1].SetTag(StringTable.CachedText38());
            // Keeping the changes (any answer but OK) leaves the list as it is.
            Answer<ConfirmDialog>(DialogResult.Cancel);
            Call(page, "OnReloadClick", page, EventArgs.Empty);
            Assert.Same(first, ConfigurationHelper.PrimaryCache);
            Answer<ConfirmDialog>(DialogResult.OK);
            Call(page, "OnReloadClick", page, EventArgs.Empty);
            Assert.NotSame(first, ConfigurationHelper.PrimaryCache);
            Assert.False(ConfigurationHelper.PrimaryCache.HasChanges);
            Close(page);
        }

        [Fact]
        public void PageWritesAsksToRestartAndResets()
        {
            PageEditorForm page = ShowPage();
            Field<Control>(page, "ztbScale").Text = 2.5.ToString(System.Globalization.CultureInfo.InvariantCulture);
            Call(page, "ApplyScale");
            ConfigurationHelper.PrimaryCache.Entries[2].SetTag(StringTable.CachedText38());
            Call(page, "UpdateControls");
            Assert.True(Field<Control>(page, "lnkUpload").Enabled);
            bool asked = false;
            // The question is asked with its two buttons inside the dialog.
            Answer<MessageDialog>(DialogResult.Cancel, dialog => asked = dialog.GetButtons().Count(b => b.Visible &&
                dialog.ClientRectangle.Contains(dialog.RectangleToClient(b.RectangleToScreen(b.ClientRectangle)))) == 2);
            Call(page, "Upload");
            Assert.True(asked);
            ConfigDocument written = new ConfigDocument();
            written.LoadFrom(BaseForm.Device);
            Assert.Equal(2.5, written.Scale);

            Call(page, "ResetDevice");
            written.LoadFrom(BaseForm.Device);
            Assert.Equal(EntryStore.DefaultScale, written.Scale);
            Assert.Equal(1.0, ConfigurationHelper.ActiveSettings().Scale);
            Assert.DoesNotContain(StringTable.CachedText38(), Tags(page));
            Close(page);
        }

        [Fact]
        public void PageSavesTheListAndSettingsToAFileOpensItAndRefusesOtherFiles()
        {
            PageEditorForm page = ShowPage();
            ConfigurationHelper.ActiveSettings().Scale = 2.5;
            string path = TempFile(), other = TempFile();
            AnswerFile(path);
            Call(page, "SaveFile");
            ConfigurationHelper.ActiveSettings().Scale = 1;
            ConfigurationHelper.PrimaryCache.Entries.RemoveAt(2);

            AnswerFile(path);
            Call(page, "OpenFile");
            Assert.Equal(2.5, ConfigurationHelper.ActiveSettings().Scale);
            Assert.Equal(3, ConfigurationHelper.PrimaryCache.Entries.Count);
            File.WriteAllText(other, StringTable.CachedText1());
            AnswerFile(other);
            ConfigurationHelper.ActiveSettings().Scale = 1;
            Call(page, "OpenFile");
            Assert.Equal(1, ConfigurationHelper.ActiveSettings().Scale);
            Close(page);
        }

        [Fact]
        public void PageScaleIsRoundedAndRangeCheckedAndTheOptionSet()
        {
            PageEditorForm page = ShowPage();
            Control box = Field<Control>(page, "ztbScale");
            Func<string, bool> scale = text => { box.Text = text; Call(page, "ApplyScale"); return !Field<Control>(page, "btnAlerteEchelle").Visible; };
            Assert.True(scale(1.25.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            Assert.Equal(1.25, ConfigurationHelper.ActiveSettings().Scale);
            Assert.False(scale(1.2345.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            Assert.False(scale(50.ToString()));
            Assert.True(scale("2,5"));
            Assert.Equal(2.5, ConfigurationHelper.ActiveSettings().Scale);
            Field<CheckBox>(page, "chkActiver").Checked = true;
            Assert.True(ConfigurationHelper.ActiveSettings().Enabled);
            Close(page);
        }

        [Fact]
        public void PagePicksTheActiveEntryAddsWithinTheLimitAndDeletes()
        {
            PageEditorForm page = ShowPage();
            XmlItemList entries = ConfigurationHelper.PrimaryCache.Entries;
            Call(page, "OnEntryMenuItemClick", new ToolStripMenuItem { Tag = entries[1].GetDisplay() }, EventArgs.Empty);
            Assert.Equal(entries[1].GetDisplay(), ConfigurationHelper.ActiveSettings().Title());
            Assert.Equal(new[] { StringTable.CachedText91(), StringTable.CachedText90(), string.Empty }, Tags(page));

            Answer<EditDialog>(DialogResult.OK);
            Call(page, "AddEntry");
            Assert.Equal(string.Format(StringTable.NewEntryNameFormat(), 1), entries[3].GetDisplay());
            Answer<EditDialog>(DialogResult.OK);
            Call(page, "AddEntry");
            Assert.Equal(string.Format(StringTable.NewEntryNameFormat(), 2), entries[4].GetDisplay());
            // The next number follows the highest one, also past nine.
            for (int n = 3; n <= 10; n++) entries.Add(new CatalogEntry(string.Format(StringTable.NewEntryNameFormat(), n), StringTable.CachedText5(), 1f, 1f, null, null, null, null));
            Answer<EditDialog>(DialogResult.OK);
            Call(page, "AddEntry");
            Assert.Equal(string.Format(StringTable.NewEntryNameFormat(), 11), entries.Last().GetDisplay());

            // All rows selected: the active and standard entries stay, the added ones go, the other is marked unused.
            ListView list = Field<ListView>(page, "lstPoints");
            foreach (ListViewItem row in list.Items) row.Selected = true;
            Call(page, "DeleteSelected");
            Assert.Equal(3, entries.Count);
            Assert.Equal(new[] { StringTable.CachedText91(), StringTable.CachedText90(), StringTable.CachedText38() }, Tags(page));

            for (int i = 0; entries.Count < 100; i++) entries.Add(new CatalogEntry(StringTable.CachedText5() + i, StringTable.CachedText5(), 1f, 1f, null, null, null, string.Empty));
            Call(page, "UpdateControls");
            Assert.True(Field<Control>(page, "lnkAdd").Enabled);
            entries.Add(new CatalogEntry(StringTable.CachedText6(), StringTable.CachedText6(), 1f, 1f, null, null, null, string.Empty));
            Call(page, "UpdateControls");
            Assert.False(Field<Control>(page, "lnkAdd").Enabled);
            Assert.False(Field<Control>(page, "lnkImport").Enabled);
            Close(page);
        }

        [Fact]
        public void PageImportsFromTheTemplateCatalogue()
        {
            PageEditorForm page = ShowPage();
            Answer<EntryBrowserForm>(DialogResult.OK, browser =>
            {
                ListView rows = Field<ListView>(browser, "listViewSessionRows");
                rows.Items[0].Selected = rows.Items[5].Selected = true;
                Call(browser, "buttonOk_Click", browser, EventArgs.Empty);
            });
            Call(page, "ImportFromTemplates");
            XmlItemList entries = ConfigurationHelper.PrimaryCache.Entries;
            XmlItemList catalogue = new App.Balance.ItemCatalog().Entries();
            // The first template entry is on the device already and stays as it is; the other is added.
            Assert.Equal(4, entries.Count);
            Assert.Equal(catalogue[5].GetDisplay(), entries[3].GetDisplay());
            // Its factor (0.8 in the catalogue) goes to the device and the files as written there.
            Assert.Equal("0.8", entries[3].GetFactorPpm());
            Assert.Equal(StringTable.CachedText97(), entries[3].GetTag());
            Assert.True(ConfigurationHelper.PrimaryCache.HasChanges);
            Close(page);
        }

        [Fact]
        public void PageAsksBeforeLeavingAndNoticesALostConnection()
        {
            PageEditorForm page = ShowPage();
            ConfigurationHelper.ActiveSettings().Scale = 2;
            // OK keeps editing; another answer discards the changes and leaves.
            Answer<ConfirmDialog>(DialogResult.OK);
            Assert.False(page.CanLeavePage());
            Answer<ConfirmDialog>(DialogResult.Cancel);
            Assert.True(page.CanLeavePage());
            Assert.False(ConfigurationHelper.ActiveSettings().IsModified());

            BaseForm.Device.Shutdown();
            Call(page, "RefreshView");
            Assert.Null(BaseForm.Device);
            Assert.Null(ConfigurationHelper.PrimaryCache);
            Close(page);
        }

        [Fact]
        public void PageEditsAnEntryAndMarksItChanged()
        {
            PageEditorForm page = ShowPage();
            CatalogEntry entry = ConfigurationHelper.PrimaryCache.Entries[2];
            Answer<EditDialog>(DialogResult.OK, dialog =>
            {
                Field<Control>(dialog, "captionText").Text = StringTable.CachedText5();
                Call(dialog, "captionBox_Leave", dialog, EventArgs.Empty);
            });
            Call(page, "EditEntry", Field<ListView>(page, "lstPoints").Items[2]);
            Assert.Equal(StringTable.CachedText5(), entry.GetIdent());
            Assert.Equal(StringTable.CachedText98(), entry.GetTag());
            Assert.True(ConfigurationHelper.PrimaryCache.HasChanges);
            Close(page);
        }

        [Fact]
        public void PageSortsByAColumnAndReordersByDragAndDrop()
        {
            PageEditorForm page = ShowPage();
            ListView list = Field<ListView>(page, "lstPoints");
            string[] names = ConfigurationHelper.PrimaryCache.Entries.Select(e => e.GetDisplay()).ToArray();
            System.Drawing.Rectangle cell = list.Items[0].SubItems[1].Bounds;
            Call(page, "OnListMouseClick", list, new MouseEventArgs(MouseButtons.Right, 1, cell.X + 2, cell.Y + 2, 0));
            ConfigEditorTests.OpenMenu().Items[1].PerformClick();
            Assert.Equal(names.OrderByDescending(n => n), ConfigurationHelper.PrimaryCache.Entries.Select(e => e.GetDisplay()));
            // A factor that is no number sorts first.
            ConfigurationHelper.PrimaryCache.Entries[0].SetFactorPpm(string.Empty);
            cell = list.Items[0].SubItems[4].Bounds;
            Call(page, "OnListMouseClick", list, new MouseEventArgs(MouseButtons.Right, 1, cell.X + 2, cell.Y + 2, 0));
            ConfigEditorTests.OpenMenu().Items[0].PerformClick();
            Assert.Equal(string.Empty, ConfigurationHelper.PrimaryCache.Entries[0].GetFactorPpm());

            // The first row dropped on the last one moves there, and the list takes that order.
            string first = list.Items[0].SubItems[1].Text;
            System.Drawing.Point target = list.PointToScreen(list.Items[2].Bounds.Location);
            Call(list, "OnDragDrop", new DragEventArgs(new DataObject(list.Items[0]), 0, target.X + 2, target.Y + 2, DragDropEffects.Move, DragDropEffects.Move));
            Assert.Equal(first, ConfigurationHelper.PrimaryCache.Entries[2].GetDisplay());
            Assert.Equal(3, ConfigurationHelper.PrimaryCache.Entries.Count);
            Close(page);
        }

        [Fact]
        public void PageRemembersTheDataFolder()
        {
            PageEditorForm page = ShowPage();
            string folder = PageEditorForm.DataFolder;
            page.CleanUpPage();
            PageEditorForm.DataFolder = TempFile();
            page.InitializePage();
            Assert.Equal(folder, PageEditorForm.DataFolder);
            // The settings file goes into a newly chosen folder.
            PageEditorForm.DataFolder = TempFile();
            Call(page, "OnSessionVisibleChanged", true);
            Assert.Single(Directory.GetFiles(PageEditorForm.DataFolder));
            PageEditorForm.DataFolder = folder;
            Close(page);
        }

        [Fact]
        public void EntriesAndSettingsAreReadWrittenAndResetOnTheDevice()
        {
            DeviceSession session = Connect(device);
            EntryStore store = new EntryStore();
            store.LoadDocument(session);
            ConfigDocument settings = new ConfigDocument();
            settings.LoadFrom(session);
            Assert.Equal(Profile.DefaultProfile().Title(), store.ProfileName);
            Assert.Equal(StringTable.CachedText1(), settings.Title());
            Assert.NotNull(store.Entries.FindByKey(settings.Title()));

            // Marking an entry unused and changing the scale are changes until written.
            store.Entries[1].SetTag(StringTable.CachedText38());
            settings.Scale = 2.5;
            Assert.True(store.HasChanges);
            Assert.True(settings.IsModified());
            store.WriteDocument(session);
            settings.SaveTo(session);
            Assert.False(store.HasChanges || settings.IsModified());

            EntryStore read = new EntryStore();
            read.LoadDocument(session);
            ConfigDocument readSettings = new ConfigDocument();
            readSettings.LoadFrom(session);
            Assert.Equal(StringTable.CachedText38(), read.Entries[1].GetTag());
            Assert.Equal(2.5, readSettings.Scale);

            // A reset brings back what the device held at first.
            read.ClearPendingState(session);
            readSettings.ReloadFrom(session);
            read.LoadDocument(session);
            Assert.NotEqual(StringTable.CachedText38(), read.Entries[1].GetTag());
            Assert.Equal(1.0, readSettings.Scale);
        }

        private static string TempFile() => Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        /// <summary>Reads a field or runs a method of the form, as its own handlers do.</summary>
        internal static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

        internal static void Call(object target, string name, params object[] args)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (method != null) { method.Invoke(target, args); return; }
            }
            throw new MissingMethodException(name);
        }

        [Fact]
        public void EditDialogKeepsOkOffForALongCaptionOrANumberOutOfRange()
        {
            CatalogEntry entry = new CatalogEntry(StringTable.CachedText3(), StringTable.CachedText3(), 1f, 1f, null, null, null, string.Empty);
            using (EditDialog dialog = new EditDialog(entry, Profile.DefaultProfile().Title()))
            {
                Button ok = Field<Button>(dialog, "okButton");
                Action<string, string, string> edit = (box, handler, text) =>
                {
                    Field<Control>(dialog, box).Text = text;
                    Call(dialog, handler, dialog, EventArgs.Empty);
                    Call(dialog, "UpdateStatus");
                };
                edit("captionText", "captionBox_Leave", StringTable.CachedText1());
                Assert.True(ok.Enabled);
                edit("captionText", "captionBox_Leave", StringTable.CachedText1() + StringTable.CachedText1());
                Assert.False(ok.Enabled);
                edit("captionText", "captionBox_Leave", (StringTable.CachedText1() + StringTable.CachedText1()).Substring(0, 16));
                Assert.True(ok.Enabled);
                edit("factorPpmText", "factorPpmBox_Leave", 100.5.ToString());
                Assert.False(ok.Enabled);
                edit("factorPpmText", "factorPpmBox_Leave", 0.1.ToString());
                edit("factorMgm3Text", "factorMgm3Box_Leave", 0.05.ToString());
                Assert.False(ok.Enabled);
                edit("factorMgm3Text", "factorMgm3Box_Leave", 100.ToString());
                Assert.True(ok.Enabled);
                Assert.Equal((StringTable.CachedText1() + StringTable.CachedText1()).Substring(0, 16), entry.GetIdent());
            }
        }

        [Fact]
        public void TemplateBrowserFiltersSortsAndSelectsWithinTheFreeRoom()
        {
            string profile = Profile.DefaultProfile().Title();
            using (EntryBrowserForm browser = new EntryBrowserForm(TempFile(), profile, 2))
            {
                browser.Show();
                ListView rows = Field<ListView>(browser, "listViewSessionRows");
                XmlItemList catalogue = new App.Balance.ItemCatalog().Entries();
                Assert.Equal(catalogue.Count, rows.Items.Count);

                Control filter = Field<Control>(browser, "Sessions");
                filter.Text = catalogue[1].GetDisplay();
                Call(browser, "OnFilter", filter, EventArgs.Empty);
                Assert.Contains(rows.Items.Cast<ListViewItem>(), row => row.SubItems[1].Text == catalogue[1].GetDisplay());
                Assert.True(rows.Items.Count < catalogue.Count);

                filter.Text = string.Empty;
                Call(browser, "OnFilter", filter, EventArgs.Empty);
                // Sorting by the name column, descending, as its menu item does.
                typeof(UiHelpers).GetMethod("SortItems", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { rows, browser.GetAllEntries.Entries, 1, System.Globalization.NumberFormatInfo.InvariantInfo, false });
                Assert.Equal(catalogue.Select(e => e.GetDisplay()).OrderByDescending(d => d), rows.Items.Cast<ListViewItem>().Select(row => row.SubItems[1].Text));
                for (int i = 0; i < 3; i++) rows.Items[i].Selected = true;
                Call(browser, "UpdateStatus");
                Assert.False(Field<Button>(browser, "buttonOk").Enabled);
                rows.Items[0].Selected = false;
                Call(browser, "UpdateStatus");
                Assert.True(Field<Button>(browser, "buttonOk").Enabled);
                Call(browser, "buttonOk_Click", browser, EventArgs.Empty);
                Assert.Equal(new[] { rows.Items[1].SubItems[1].Text, rows.Items[2].SubItems[1].Text }, browser.GetSelectedEntries.Entries.Select(e => e.GetDisplay()));
            }
        }

        [Fact]
        public void CatalogueFileSavesLoadsFiltersAndMerges()
        {
            EntryBuilder all = new EntryBuilder();
            all.InitData(AppConfig.GetDefaults());
            EntryBuilder profile = all.FilterByName(Profile.AlternateProfile().Title());
            Assert.Equal(new AlternateItemCatalog().Entries().Count, profile.Records().Count);

            string path = TempFile();
            profile.SaveToFile(path, StringTable.CachedText1(), DateTime.Now);
            EntryBuilder read = new EntryBuilder();
            Assert.True(read.LoadFromFile(path));
            Assert.Equal(StringTable.CachedText1(), read.Title());
            Assert.Equal(profile.Records(), read.Records());

            CatalogEntry first = read.Records()[0];
            Assert.Equal(first, read.FilterAnyField(first.GetDisplay().ToUpperInvariant()).Records().Single(e => e.GetDisplay() == first.GetDisplay()));

            // Merging keeps the entry already in the list when both have the same name.
            XmlItemList list = new XmlItemList(read.Records().Take(2).ToList());
            XmlItemList imported = new XmlItemList(read.Records().Skip(1).Take(2).ToList());
            imported[0].SetFactorPpm(StringTable.CachedText2());
            list.MergeFrom(imported);
            Assert.Equal(3, list.Count);
            Assert.Equal(read.Records()[1].GetFactorPpm(), list.FindByKey(read.Records()[1].GetDisplay()).GetFactorPpm());

            // An entry equal but for its tag is found in a set; one without a tag saves; no file loads.
            CatalogEntry tagged = new CatalogEntry(first);
            tagged.SetTag(StringTable.CachedText38());
            Assert.Contains(tagged, new HashSet<CatalogEntry>(read.Records()));
            EntryBuilder untagged = new EntryBuilder(new List<CatalogEntry> { CatalogEntry.CreateWithComment() });
            untagged.SaveToFile(path, StringTable.CachedText1(), DateTime.Now);
            Assert.True(read.LoadFromFile(path));
            Assert.Equal(untagged.Records(), read.Records());
            Assert.False(new EntryBuilder().LoadFromFile(TempFile()));
        }

        [Fact]
        public void OpenedFileMarksMissingEntriesUnusedAndAnotherProfileIsRefused()
        {
            ConfigurationHelper.SetActiveSettings(null);
            EntryStore store = new EntryStore();
            store.Entries.Add(CatalogEntry.CreateDefault());
            XDocument document = store.BuildDocument(StringTable.CachedText1());
            EntryStore opened = new EntryStore();
            opened.Entries.Add(new CatalogEntry(StringTable.CachedText5(), StringTable.CachedText5(), 1f, 1f));
            opened.ParseDocument(document, StringTable.CachedText38(), out string title, out bool enabled, out double scale, null);
            // The file's entries replace the list; an entry the file lacks stays, marked unused.
            Assert.Equal(store.Entries[0], opened.Entries[0]);
            Assert.Equal(StringTable.CachedText38(), opened.Entries.FindByKey(StringTable.CachedText5()).GetTag());
            Assert.ThrowsAny<Exception>(() => opened.ParseDocument(document, StringTable.CachedText38(), out title, out enabled, out scale, StringTable.CachedText1()));
        }
    }
}

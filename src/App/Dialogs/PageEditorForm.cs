/*
 * Shows a device's entry catalogue (`ConfigurationHelper.PrimaryCache`) and its active settings
 * document (title, enabled flag, scale) in a page form, lets the user edit them, and writes them
 * to the connected `DeviceSession` or to XML files under `DataFolder`. Link, button and list
 * handlers call private actions that change this shared static state. The actions then redraw
 * through `RefreshList`, `UpdateControls` and `ShowSettingsValues`, and `UpdateControls` first
 * checks the connection through `CheckConnection`. Several actions set the cache or settings to
 * null; `PrepareSession` reloads only the pieces that are missing, so a null forces a fresh read
 * from the device. `RefreshList`, `EditEntry`, `AddEntry` and `ShowEntryMenu` use the cache and
 * settings without null checks, so they rely on a prepared session.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using App;
using App.Balance;
using App.Diagnostics;
using App.Hosting;
using App.Model;
using App.Ports;
using App.Shared;
using Core;


namespace App.Dialogs
{
    /// <summary>
    /// Page d'édition des entrées et des réglages de l'appareil
    /// </summary>
    public class PageEditorForm : BaseForm
    {
        /// <summary>
        /// `DataFolder` is a writable static field because `SerializeSettings` exchanges it by ref
        /// and `ChooseFolder` reassigns it. `SettingsPath` and `TemplatePath` are computed
        /// properties, so they follow any such change.
        /// </summary>
        public static string DataFolder = Path.Combine(AppBranding.GetDataDirectory(), StringTable.DataFolderName());
        /// <summary>
        /// The settings file name is built from a string-table name plus `FileExtension`, so it
        /// shares the extension used by the open and save dialogs.
        /// </summary>
        public static string SettingsPath => Path.Combine(DataFolder, string.Concat(StringTable.SettingsFileName(), FileExtension));
        public static string TemplatePath => Path.Combine(DataFolder, StringTable.TemplateFolderName());

        private TableLayoutPanel tlpPage;
        private TableLayoutPanel tlpTools;

        // espace fonctionnel des commandes
        private HelpLinkLabel lnkReload;
        private HelpLinkLabel lnkUpload;
        private HelpLinkLabel lnkOpen;
        private HelpLinkLabel lnkSave;
        private HelpLinkLabel lnkOpenFolder;
        private HelpLinkLabel lnkChooseFolder;
        private HelpLinkLabel lnkImport;
        private HelpLinkLabel lnkDelete;
        private HelpLinkLabel lnkResetDevice;
        private HeaderLabel lblEntries;
        private HelpLinkLabel lnkEdit;
        private HelpLinkLabel lnkAdd;
        private LabelControl lblHint;

        // espace des réglages
        private TableLayoutPanel tlpContenu;
        private LabelControl lblStatut;
        private OptionGroupBox grpOption;
        private TableLayoutPanel tlpOption;
        private ValueTextBox ztbEntry;
        private ActionButton btnChoisirEntree;
        private LabelControl lblEntree;
        private LabelControl lblEntryInfo;
        private LabelControl lblScale;
        private ValueTextBox ztbScale;
        private CheckBoxControl chkActiver;
        private ActionButton btnAlerteEchelle;
        private LabelControl lblRange;

        // espace de la liste des entrées
        private OptionGroupBox grpListing;
        private EntryListView lstPoints;

        /// <summary>
        /// Disposed in `Dispose` only when it is not null.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Invariant number format, so the scale and range texts look the same whatever the user's
        /// culture is.
        /// </summary>
        private readonly NumberFormatInfo invariantFormat = NumberFormatInfo.InvariantInfo;
        /// <summary>
        /// Latch for `CheckConnection`: it turns true once an open session has been seen. The
        /// lost-connection error is therefore raised at most once per drop, and never before the
        /// first connection.
        /// </summary>
        private bool wasConnected = false;

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="PageEditorForm"/>.
        /// </summary>
        public PageEditorForm() : base()
        {
            // Designer setup must run first, since every following line touches controls it
            // creates.
            this.InitializeComponent();

            this.SetToolbarVisible(false);
            this.SetToolbarVisible(false);
            this.SetToolbarVisible(false);
            this.SetToolbarVisible(false);
            // Upload starts disabled; `UpdateControls` turns it on only when there are changes and
            // no scale warning is showing.
            this.lnkUpload.Enabled = false;

            // Overrides the `ListSortMode.None` set by the designer.
            this.lstPoints.SortMode = ListSortMode.ByName;
            // Wired here rather than in the designer; after a drag reorders the rows, the handler
            // copies the new order back into the cache.
            this.lstPoints.DragDrop += OnListDragDrop;
            // Replaces the layout key the designer assigned.
            this.lstPoints.LayoutKey = StringTable.CachedText89();

            // The warning button must be hidden before `UpdateControls` runs, because its
            // visibility decides whether upload is allowed.
            this.btnAlerteEchelle.Visible = false;
            this.UpdateControls();
        }

        /// <summary>
        /// Shared by the settings path and by both file dialog filters, so it appears in every file
        /// this page reads or writes.
        /// </summary>
        public static string FileExtension => StringTable.FileExtensionText();

        /// <summary>
        /// True only when exactly one row is selected and its seventh sub-item (index 6) matches
        /// none of three state texts. These are the same three checks `EditEntry` repeats, so the
        /// edit link is enabled only for rows that method would not reject by state.
        /// </summary>
        private bool IsSingleEditableSelection
        {
            get
            {
                ListView.SelectedIndexCollection selected = lstPoints.SelectedIndices;
                if (1 != selected.Count) return false;

                ListViewItem item = lstPoints.Items[selected[0]];
                // Column 6 holds the state text that every selection rule in this page compares.
                string state = item.SubItems[6].Text;
                if (state == StringTable.CachedText95()) return false;
                if (state == StringTable.CachedText96()) return false;
                if (state == StringTable.CachedText93()) return false;
                return true;
            }
        }

        /// <summary>
        /// False for an empty selection. A single selected row whose column 6 holds either of two
        /// state texts makes the whole selection non-deletable, even though `DeleteSelected` itself
        /// filters entry by entry using the entry tags.
        /// </summary>
        private bool HasDeletableSelection
        {
            get
            {
                if (0 >= lstPoints.SelectedIndices.Count) return false;

                foreach (int index in lstPoints.SelectedIndices)
                {
                    ListViewItem item = lstPoints.Items[index];
                    string state = item.SubItems[6].Text;
                    if (state == StringTable.CachedText95()) return false;
                    if (state == StringTable.CachedText96()) return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Counts the cache entries whose tag differs from the unused tag; 0 when there is no cache
        /// or no entry list. For example, 5 entries with 2 tagged unused give 3.
        /// </summary>
        private int UsedEntryCount
        {
            get
            {
                string unusedTag = StringTable.CachedText38();
                return ConfigurationHelper.PrimaryCache?.Entries?.Count(entry => entry.GetTag() != unusedTag) ?? 0;
            }
        }

        /// <summary>
        /// Adds nothing to the collected menu items.
        /// </summary>
        protected internal override void OnItemsCollected(Collection<MenuEntry> items)
        {
        }

        /// <summary>
        /// Gets the page ready each time it becomes visible: it opens a new device session when
        /// there is none, or calls `Prepare` on the existing one.
        /// </summary>
        protected override void OnSessionVisibleChanged(bool firstTime)
        {
            Cursor.Current = Cursors.WaitCursor;

            if (firstTime)
            {
                // Does nothing when the folder already exists; the folder must exist before the
                // settings file can be written into it.
                Directory.CreateDirectory(DataFolder);

                // Si le fichier de paramétrages n'existe pas dans le répertoire, on le crée
                if (!File.Exists(SettingsPath)) ConfigurationHelper.SaveDocument(SettingsPath);
            }

            if (BaseForm.Device == null)
            {
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // Uses the address, baud rate and timeout held in inherited properties, which
                    // `StartNewSession` updates after a successful connection dialog.
                    BaseForm.Device = new DeviceSession(null, ConnectionAddress, SessionBaudRate);
                    BaseForm.Device.SetTimeout(ConnectionTimeout);
                    BaseForm.Device.Start();
                    BaseForm.Device.Initialize();

                    // A session whose device name differs from the configured one is treated as a
                    // failure, so the catch below closes it.
                    if (DeviceSession.Settings().GetName() != BaseForm.Device.GetSession().GetName()) throw new Exception(StringTable.WrongDeviceMessage());
                }
                catch (Exception ex)
                {
                    // `Device` may still be null here if the constructor itself threw, hence the
                    // null-conditional call. Resetting it to null lets the next visit try again.
                    BaseForm.Device?.Shutdown();
                    BaseForm.Device = null;

                    this.ShowError(ex.Message);
                }
                Cursor.Current = Cursors.Default;
            }
            else
            {
                BaseForm.Device.Prepare();
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// les modifications non écrites peuvent-elles être abandonnées ?
        /// </summary>
        /// <returns>true, si la page peut être quittée</returns>
        protected override bool ConfirmDiscardChanges()
        {
            // With no device, or no caches loaded, there is nothing unsent to lose.
            if (BaseForm.Device == null) return true;
            if (!ConfigurationHelper.HasCachesLoaded) return true;

            bool modified = ConfigurationHelper.PrimaryCache.HasChanges;
            // Changes to either the entry cache or the settings document count as unsent work.
            modified |= ConfigurationHelper.ActiveSettings().IsModified();

            if (modified)
            {
                ConfirmDialog dialog = new ConfirmDialog(true);
                dialog.SetTitle(StringTable.DiscardQuestion());
                dialog.SetMessage(StringTable.DiscardDetails());
                DialogResult answer = dialog.ShowDialog();
                // An OK answer keeps the user on the page by returning false. Any other answer
                // discards the changes below and lets the page close.
                if (DialogResult.OK == answer)
                {
                    return false;
                }
                // Both documents are reverted and the view is redrawn, so the page shows device
                // values if it is displayed again.
                ConfigurationHelper.ActiveSettings().RevertDocument();
                ConfigurationHelper.PrimaryCache.ResetToDefaults();
                UpdateControls();
                ShowSettingsValues();
                RefreshList(true);
            }

            return true;
        }

        protected override void SerializeSettings(SettingsStore store, bool save, string section)
        {
            // The same method loads or stores depending on `save`; the ref argument lets a load
            // replace `DataFolder`.
            base.SerializeSettings(store, save, section);
            store.Exchange(save, SettingsStore.DefaultSection(), StringTable.DataFolderKey(), ref DataFolder);
        }

        protected override void RefreshView()
        {
            base.RefreshView();
            // Refreshes the enablement and status text each time the view refreshes.
            UpdateControls();
        }

        private void OnReloadClick(object sender, EventArgs e)
        {
            // Asks only when the cache or the settings have unsent changes; with no cache or
            // settings, both tests fall back to false.
            if ((ConfigurationHelper.PrimaryCache?.HasChanges ?? false) || (ConfigurationHelper.ActiveSettings()?.IsModified() ?? false))
            {
                ConfirmDialog dialog = new ConfirmDialog(true);
                dialog.SetTitle(StringTable.ReloadQuestion());
                dialog.SetMessage(StringTable.ReloadDetails());
                DialogResult answer = dialog.ShowDialog();
                if (DialogResult.OK != answer) return;
            }

            // Setting both to null makes them count as missing, so `PrepareSession` reads them
            // again from the device, since it loads only what is missing.
            ConfigurationHelper.PrimaryCache = null;
            ConfigurationHelper.SetActiveSettings(null);
            RefreshAll();
        }

        private void OnUploadClick(object sender, EventArgs e) => Upload();
        private void OnOpenClick(object sender, EventArgs e) => OpenFile();
        private void OnSaveClick(object sender, EventArgs e) => SaveFile();
        private void OnResetDeviceClick(object sender, EventArgs e) => ResetDevice();
        private void OnOpenFolderClick(object sender, EventArgs e) => OpenFolder();
        private void OnChooseFolderClick(object sender, EventArgs e) => ChooseFolder();
        private void OnEntryMenuClick(object sender, EventArgs e) => ShowEntryMenu();
        private void OnImportClick(object sender, EventArgs e) => ImportFromTemplates();
        private void OnDeleteClick(object sender, EventArgs e) => DeleteSelected();
        private void OnAddClick(object sender, EventArgs e) => AddEntry();
        private void OnScaleCommitted(object sender, EventArgs e) => ApplyScale();
        private void OnEnabledChanged(object sender, EventArgs e) => ApplyEnabled();
        /// <summary>
        /// Hands the cache entries to the sort menu; there is no null check on the cache.
        /// </summary>
        private void OnListMouseClick(object sender, MouseEventArgs e) => UiHelpers.ShowSortMenu(lstPoints, e, ConfigurationHelper.PrimaryCache.Entries);

        private void OnListMouseDoubleClick(object sender, MouseEventArgs e)
        {
            ListViewHitTestInfo hitTest = lstPoints.HitTest(e.Location);

            // Ignores double-clicks that land outside any row or cell.
            if ((hitTest.Item == null) || (hitTest.SubItem == null)) return;

            EditEntry(hitTest.Item);
        }

        private void OnEditClick(object sender, EventArgs e)
        {
            ListView.SelectedIndexCollection selected = lstPoints.SelectedIndices;
            // Does nothing unless exactly one row is selected, matching
            // `IsSingleEditableSelection`.
            if (1 != selected.Count) return;

            ListViewItem item = lstPoints.Items[selected[0]];
            EditEntry(item);
        }

        /// <summary>
        /// Switches the active entry. First, the tag of the entry named by the current title is
        /// cleared by passing null. Then the title becomes the display text stored in the menu
        /// item's `Tag` by `ShowEntryMenu`, and `RefreshList` tags the new title as active.
        /// Clearing after `SetTitle` would clear the new entry instead.
        /// </summary>
        private void OnEntryMenuItemClick(object sender, EventArgs e)
        {
            ConfigurationHelper.PrimaryCache.SetEntryValue(ConfigurationHelper.ActiveSettings().Title(), null, true);
            ConfigurationHelper.ActiveSettings().SetTitle((string)((ToolStripMenuItem)sender).Tag);
            RefreshList(false);
        }

        private void OnListDragDrop(object sender, DragEventArgs e)
        {
            // Rebuilds the cache list from the rows in their new on-screen order.
            if (ConfigurationHelper.PrimaryCache != null) ConfigurationHelper.PrimaryCache.Entries = lstPoints.CollectEntries();
        }

        /// <summary>
        /// Libérer uniquement les ressources managées
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être libérées</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the component container only on an explicit dispose, then lets the base
            // class clean up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            ListViewGroup listViewGroup1 = new ListViewGroup(StringTable.ListGroupHeader(), HorizontalAlignment.Left);
            ListViewGroup listViewGroup2 = new ListViewGroup(StringTable.ListGroupHeader(), HorizontalAlignment.Left);

            this.tlpPage = new TableLayoutPanel();
            this.tlpTools = new TableLayoutPanel();

            this.lnkResetDevice = new HelpLinkLabel();
            this.lnkReload = new HelpLinkLabel();
            this.lnkDelete = new HelpLinkLabel();
            this.lnkImport = new HelpLinkLabel();
            this.lnkUpload = new HelpLinkLabel();
            this.lnkOpen = new HelpLinkLabel();
            this.lnkSave = new HelpLinkLabel();
            this.lnkOpenFolder = new HelpLinkLabel();
            this.lnkChooseFolder = new HelpLinkLabel();
            this.lblEntries = new HeaderLabel();
            this.lnkEdit = new HelpLinkLabel();
            this.lnkAdd = new HelpLinkLabel();
            this.lblHint = new LabelControl();

            this.tlpContenu = new TableLayoutPanel();
            this.lblStatut = new LabelControl();
            this.grpOption = new OptionGroupBox();
            this.tlpOption = new TableLayoutPanel();
            this.btnAlerteEchelle = new ActionButton();
            this.ztbScale = new ValueTextBox();
            this.lblScale = new LabelControl();
            this.lblEntryInfo = new LabelControl();
            this.ztbEntry = new ValueTextBox();
            this.btnChoisirEntree = new ActionButton();
            this.lblEntree = new LabelControl();
            this.chkActiver = new CheckBoxControl();

            this.grpListing = new OptionGroupBox();
            this.lstPoints = new EntryListView();
            this.lblRange = new LabelControl();

            this.tlpPage.SuspendLayout();
            this.tlpTools.SuspendLayout();
            this.tlpContenu.SuspendLayout();
            this.grpOption.SuspendLayout();
            this.tlpOption.SuspendLayout();
            this.grpListing.SuspendLayout();
            this.SuspendLayout();

            // tlpPage ##############################################################################################################################
            this.tlpPage.AutoSize = true;
            this.tlpPage.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tlpPage.ColumnCount = 5;
            this.tlpPage.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            this.tlpPage.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 77F));
            this.tlpPage.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            this.tlpPage.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 23F));
            this.tlpPage.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            this.tlpPage.Controls.Add(this.tlpTools, 3, 1);
            this.tlpPage.Controls.Add(this.tlpContenu, 1, 1);
            this.tlpPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpPage.Location = new System.Drawing.Point(8, 78);
            this.tlpPage.Name = StringTable.PagePanelName();
            this.tlpPage.RowCount = 3;
            this.tlpPage.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tlpPage.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tlpPage.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tlpPage.Size = new System.Drawing.Size(934, 514);
            this.tlpPage.TabIndex = 5;

            // tlpTools ##############################################################################################################################
            this.tlpTools.AutoSize = true;
            this.tlpTools.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tlpTools.ColumnCount = 1;
            this.tlpTools.ColumnStyles.Add(new ColumnStyle());

            this.tlpTools.Controls.Add(this.lnkResetDevice, 0, 4);
            this.tlpTools.Controls.Add(this.lnkReload, 0, 1);
            this.tlpTools.Controls.Add(this.lnkDelete, 0, 14);
            this.tlpTools.Controls.Add(this.lnkImport, 0, 11);
            this.tlpTools.Controls.Add(this.lnkUpload, 0, 2);
            this.tlpTools.Controls.Add(this.lnkOpen, 0, 8);
            this.tlpTools.Controls.Add(this.lnkSave, 0, 9);
            this.tlpTools.Controls.Add(this.lnkOpenFolder, 0, 17);
            this.tlpTools.Controls.Add(this.lnkChooseFolder, 0, 18);
            this.tlpTools.Controls.Add(this.lblEntries, 0, 6);
            this.tlpTools.Controls.Add(this.lnkEdit, 0, 13);
            this.tlpTools.Controls.Add(this.lnkAdd, 0, 12);
            this.tlpTools.Controls.Add(this.lblHint, 0, 15);

            this.tlpTools.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpTools.Location = new System.Drawing.Point(719, 23);
            this.tlpTools.Name = StringTable.ToolsPanelName();
            this.tlpTools.RowCount = 18;
            this.tlpTools.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tlpTools.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTools.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTools.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTools.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTools.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTools.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTools.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTools.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTools.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTools.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTools.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTools.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTools.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTools.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTools.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTools.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpTools.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTools.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTools.Size = new System.Drawing.Size(201, 468);
            this.tlpTools.TabIndex = 0;
            // 
            // lnkResetDevice
            // 
            this.lnkResetDevice.AutoSize = true;
            this.lnkResetDevice.Location = new System.Drawing.Point(3, 69);
            this.lnkResetDevice.Name = StringTable.ResetDeviceLinkName();
            this.lnkResetDevice.Size = new System.Drawing.Size(106, 17);
            this.lnkResetDevice.TabIndex = 4;
            this.lnkResetDevice.TabStop = true;
            this.lnkResetDevice.Text = StringTable.ResetDeviceText();
            this.lnkResetDevice.Click += new EventHandler(this.OnResetDeviceClick);
            // 
            // lnkReload
            // 
            this.lnkReload.AutoSize = true;
            this.lnkReload.Location = new System.Drawing.Point(3, 11);
            this.lnkReload.Name = StringTable.ReloadLinkName();
            this.lnkReload.Size = new System.Drawing.Size(115, 17);
            this.lnkReload.TabIndex = 0;
            this.lnkReload.TabStop = true;
            this.lnkReload.Text = StringTable.ReloadText();
            this.lnkReload.TextSize = ControlSize.Medium;
            this.lnkReload.Click += new EventHandler(this.OnReloadClick);
            // 
            // lnkDelete
            // 
            this.lnkDelete.AutoSize = true;
            this.lnkDelete.Location = new System.Drawing.Point(3, 264);
            this.lnkDelete.Name = StringTable.DeleteLinkName();
            this.lnkDelete.Size = new System.Drawing.Size(159, 17);
            this.lnkDelete.TabIndex = 6;
            this.lnkDelete.TabStop = true;
            this.lnkDelete.Text = StringTable.DeleteText();
            this.lnkDelete.Click += new EventHandler(this.OnDeleteClick);
            // 
            // lnkImport
            // 
            this.lnkImport.AutoSize = true;
            this.lnkImport.Location = new System.Drawing.Point(3, 206);
            this.lnkImport.Name = StringTable.ImportLinkName();
            this.lnkImport.Size = new System.Drawing.Size(136, 17);
            this.lnkImport.TabIndex = 5;
            this.lnkImport.TabStop = true;
            this.lnkImport.Text = StringTable.ImportText();
            this.lnkImport.Click += new System.EventHandler(this.OnImportClick);
            // 
            // lnkUpload
            // 
            this.lnkUpload.AutoSize = true;
            this.lnkUpload.Location = new System.Drawing.Point(3, 30);
            this.lnkUpload.Name = StringTable.UploadLinkName();
            this.lnkUpload.Size = new System.Drawing.Size(96, 17);
            this.lnkUpload.TabIndex = 1;
            this.lnkUpload.TabStop = true;
            this.lnkUpload.Text = StringTable.UploadText();
            this.lnkUpload.TextSize = ControlSize.Medium;
            this.lnkUpload.Click += new System.EventHandler(this.OnUploadClick);
            // 
            // lnkOpen
            // 
            this.lnkOpen.AutoSize = true;
            this.lnkOpen.Location = new System.Drawing.Point(3, 148);
            this.lnkOpen.Name = StringTable.OpenLinkName();
            this.lnkOpen.Size = new System.Drawing.Size(100, 17);
            this.lnkOpen.TabIndex = 2;
            this.lnkOpen.TabStop = true;
            this.lnkOpen.Text = StringTable.OpenText();
            this.lnkOpen.Click += new System.EventHandler(this.OnOpenClick);
            // 
            // lnkSave
            // 
            this.lnkSave.AutoSize = true;
            this.lnkSave.Location = new System.Drawing.Point(3, 167);
            this.lnkSave.Name = StringTable.SaveLinkName();
            this.lnkSave.Size = new System.Drawing.Size(83, 17);
            this.lnkSave.TabIndex = 3;
            this.lnkSave.TabStop = true;
            this.lnkSave.Text = StringTable.SaveText();
            this.lnkSave.Click += new System.EventHandler(this.OnSaveClick);
            // 
            // lnkOpenFolder
            // 
            this.lnkOpenFolder.AutoSize = true;
            this.lnkOpenFolder.Location = new System.Drawing.Point(3, 431);
            this.lnkOpenFolder.Name = StringTable.OpenFolderLinkName();
            this.lnkOpenFolder.Size = new System.Drawing.Size(109, 17);
            this.lnkOpenFolder.TabIndex = 7;
            this.lnkOpenFolder.TabStop = true;
            this.lnkOpenFolder.Text = StringTable.OpenFolderText();
            this.lnkOpenFolder.Click += new System.EventHandler(this.OnOpenFolderClick);
            // 
            // lnkChooseFolder
            // 
            this.lnkChooseFolder.AutoSize = true;
            this.lnkChooseFolder.Location = new System.Drawing.Point(3, 450);
            this.lnkChooseFolder.Name = StringTable.ChooseFolderLinkName();
            this.lnkChooseFolder.Size = new System.Drawing.Size(95, 17);
            this.lnkChooseFolder.TabIndex = 8;
            this.lnkChooseFolder.TabStop = true;
            this.lnkChooseFolder.Text = StringTable.ChooseFolderText();
            this.lnkChooseFolder.Click += new System.EventHandler(this.OnChooseFolderClick);
            // 
            // lblEntries
            // 
            this.lblEntries.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.lblEntries.ForeColor = System.Drawing.Color.FromArgb(217, 215, 213);
            this.lblEntries.Location = new System.Drawing.Point(3, 110);
            this.lblEntries.Name = StringTable.EntriesHeaderName();
            this.lblEntries.Size = new System.Drawing.Size(207, 14);
            this.lblEntries.TabIndex = 5;
            this.lblEntries.Text = StringTable.EntriesHeaderText();
            //
            // lnkEdit
            //
            this.lnkEdit.AutoSize = true;
            this.lnkEdit.Location = new System.Drawing.Point(3, 245);
            this.lnkEdit.Name = StringTable.EditLinkName();
            this.lnkEdit.Size = new System.Drawing.Size(170, 17);
            this.lnkEdit.TabIndex = 5;
            this.lnkEdit.TabStop = true;
            this.lnkEdit.Text = StringTable.EditText();
            this.lnkEdit.Click += new System.EventHandler(this.OnEditClick);
            // 
            // lnkAdd
            // 
            this.lnkAdd.AutoSize = true;
            this.lnkAdd.Location = new System.Drawing.Point(3, 225);
            this.lnkAdd.Name = StringTable.AddLinkName();
            this.lnkAdd.Size = new System.Drawing.Size(181, 17);
            this.lnkAdd.TabIndex = 5;
            this.lnkAdd.TabStop = true;
            this.lnkAdd.Text = StringTable.AddText();
            this.lnkAdd.Click += new System.EventHandler(this.OnAddClick);
            // 
            // lblHint
            // 
            this.lblHint.AutoSize = true;
            this.lblHint.Location = new System.Drawing.Point(3, 285);
            this.lblHint.Name = StringTable.HintLabelName();
            this.lblHint.Size = new System.Drawing.Size(207, 17);
            this.lblHint.TabIndex = 9;
            this.lblHint.Text = StringTable.HintText();
            this.lblHint.TextAlign = ContentAlignment.MiddleLeft;
            this.lblHint.TextKind = ContentAlignmentKind.MiddleLeft;

            // tlpContenu ##############################################################################################################################
            this.tlpContenu.AutoSize = true;
            this.tlpContenu.ColumnCount = 1;
            this.tlpContenu.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpContenu.Controls.Add(this.lblStatut, 0, 0);
            this.tlpContenu.Controls.Add(this.grpOption, 0, 2);
            this.tlpContenu.Controls.Add(this.grpListing, 0, 4);
            this.tlpContenu.Dock = DockStyle.Fill;
            this.tlpContenu.Location = new System.Drawing.Point(10, 20);
            this.tlpContenu.Margin = new System.Windows.Forms.Padding(0);
            this.tlpContenu.Name = StringTable.ContentPanelName();
            this.tlpContenu.RowCount = 5;
            this.tlpContenu.RowStyles.Add(new RowStyle());
            this.tlpContenu.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            this.tlpContenu.RowStyles.Add(new RowStyle());
            this.tlpContenu.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            this.tlpContenu.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tlpContenu.Size = new System.Drawing.Size(696, 474);
            this.tlpContenu.TabIndex = 1;

            // lblStatut
            this.lblStatut.AutoSize = true;
            this.lblStatut.Dock = DockStyle.Left;
            this.lblStatut.Location = new System.Drawing.Point(3, 3);
            this.lblStatut.Name = StringTable.StatusLabelName();
            this.lblStatut.Size = new System.Drawing.Size(188, 20);
            this.lblStatut.TabIndex = 3;
            this.lblStatut.Text = StringTable.StatusText();
            this.lblStatut.TextSize = ControlSize.Large;
            this.lblStatut.TextKind = ContentAlignmentKind.MiddleRight;

            // grpOption ##############################################################################################################################
            this.grpOption.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grpOption.AutoSize = true;
            this.grpOption.Controls.Add(this.tlpOption);
            this.grpOption.Location = new System.Drawing.Point(3, 37);
            this.grpOption.Name = StringTable.OptionsGroupName();
            this.grpOption.Size = new System.Drawing.Size(690, 121);
            this.grpOption.TabIndex = 7;
            this.grpOption.TabStop = false;
            this.grpOption.Caption = StringTable.OptionsGroupCaption();
            // 
            // tlpOption
            // 
            this.tlpOption.AutoSize = true;
            this.tlpOption.ColumnCount = 5;
            this.tlpOption.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 140F));
            this.tlpOption.ColumnStyles.Add(new ColumnStyle());
            this.tlpOption.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 60F));
            this.tlpOption.ColumnStyles.Add(new ColumnStyle());
            this.tlpOption.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpOption.Controls.Add(this.lblRange, 3, 1);
            this.tlpOption.Controls.Add(this.btnAlerteEchelle, 2, 1);
            this.tlpOption.Controls.Add(this.ztbScale, 1, 1);
            this.tlpOption.Controls.Add(this.lblScale, 0, 1);
            this.tlpOption.Controls.Add(this.lblEntryInfo, 3, 2);
            this.tlpOption.Controls.Add(this.ztbEntry, 1, 2);
            this.tlpOption.Controls.Add(this.btnChoisirEntree, 2, 2);
            this.tlpOption.Controls.Add(this.lblEntree, 0, 2);
            this.tlpOption.Controls.Add(this.chkActiver, 0, 0);
            this.tlpOption.Dock = DockStyle.Fill;
            this.tlpOption.Location = new System.Drawing.Point(8, 26);
            this.tlpOption.Name = StringTable.OptionsPanelName();
            this.tlpOption.RowCount = 3;
            this.tlpOption.RowStyles.Add(new RowStyle());
            this.tlpOption.RowStyles.Add(new RowStyle());
            this.tlpOption.RowStyles.Add(new RowStyle());
            this.tlpOption.Size = new System.Drawing.Size(674, 87);
            this.tlpOption.TabIndex = 1;

            // btnAlerteEchelle
            this.btnAlerteEchelle.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnAlerteEchelle.Location = new System.Drawing.Point(309, 28);
            this.btnAlerteEchelle.Name = StringTable.ScaleWarningName();
            this.btnAlerteEchelle.Size = new System.Drawing.Size(32, 26);
            this.btnAlerteEchelle.TabIndex = 8;
            this.btnAlerteEchelle.IconAlignment = ContentAlignmentKind.MiddleCenter;
            this.btnAlerteEchelle.IconKind = FontFamilyKind.Warning;
            this.btnAlerteEchelle.IconSize = 14F;
            this.btnAlerteEchelle.IconStyle = System.Drawing.FontStyle.Bold;

            // ztbScale
            this.ztbScale.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ztbScale.AutoValidate = AutoValidate.EnablePreventFocusChange;
            this.ztbScale.Location = new System.Drawing.Point(143, 30);
            this.ztbScale.Margin = new System.Windows.Forms.Padding(3);
            this.ztbScale.Name = StringTable.ScaleBoxName();
            this.ztbScale.Size = new System.Drawing.Size(160, 24);
            this.ztbScale.TabIndex = 6;
            this.ztbScale.TextSize = ControlSize.Large;
            this.ztbScale.Mode = TextBoxMode.Decimal;
            this.ztbScale.AddCommitHandler(new EventHandler(this.OnScaleCommitted));

            // lblScale
            this.lblScale.AutoSize = true;
            this.lblScale.Dock = DockStyle.Left;
            this.lblScale.Location = new System.Drawing.Point(3, 30);
            this.lblScale.Name = StringTable.ScaleLabelName();
            this.lblScale.Size = new System.Drawing.Size(109, 26);
            this.lblScale.TabIndex = 5;
            this.lblScale.Text = StringTable.ScaleLabelText();
            this.lblScale.TextAlign = ContentAlignment.MiddleLeft;
            this.lblScale.TextKind = ContentAlignmentKind.MiddleLeft;

            // lblEntryInfo
            this.lblEntryInfo.AutoSize = true;
            this.lblEntryInfo.Dock = DockStyle.Left;
            this.lblEntryInfo.Location = new System.Drawing.Point(369, 60);
            this.lblEntryInfo.Name = StringTable.EntryInfoName();
            this.lblEntryInfo.Size = new System.Drawing.Size(37, 26);
            this.lblEntryInfo.TabIndex = 4;
            this.lblEntryInfo.Text = StringTable.CachedText109();
            this.lblEntryInfo.TextAlign = ContentAlignment.MiddleLeft;
            this.lblEntryInfo.TextKind = ContentAlignmentKind.MiddleLeft;

            // ztbEntry
            this.ztbEntry.Location = new System.Drawing.Point(143, 60);
            this.ztbEntry.Margin = new System.Windows.Forms.Padding(3);
            this.ztbEntry.Name = StringTable.EntryBoxName();
            this.ztbEntry.Size = new System.Drawing.Size(160, 24);
            this.ztbEntry.TabIndex = 2;
            this.ztbEntry.TextAlignment = ContentAlignmentKind.TopLeft;
            this.ztbEntry.TextSize = ControlSize.Large;
            this.ztbEntry.Mode = TextBoxMode.Decimal;
            this.ztbEntry.IsReadOnly = true;

            // btnChoisirEntree
            this.btnChoisirEntree.Location = new System.Drawing.Point(309, 58);
            this.btnChoisirEntree.Name = StringTable.EntryMenuButtonName();
            this.btnChoisirEntree.Size = new System.Drawing.Size(32, 26);
            this.btnChoisirEntree.TabIndex = 3;
            this.btnChoisirEntree.IconKind = FontFamilyKind.Menu;
            this.btnChoisirEntree.IconSize = 14F;
            this.btnChoisirEntree.IconStyle = System.Drawing.FontStyle.Bold;
            this.btnChoisirEntree.Click += new EventHandler(this.OnEntryMenuClick);

            // lblEntree
            this.lblEntree.AutoSize = true;
            this.lblEntree.Dock = DockStyle.Left;
            this.lblEntree.Location = new System.Drawing.Point(3, 60);
            this.lblEntree.Name = StringTable.EntryLabelName();
            this.lblEntree.Size = new System.Drawing.Size(117, 26);
            this.lblEntree.TabIndex = 0;
            this.lblEntree.Text = StringTable.EntryLabelText();
            this.lblEntree.TextAlign = ContentAlignment.MiddleLeft;
            this.lblEntree.TextKind = ContentAlignmentKind.MiddleLeft;

            // chkActiver
            this.chkActiver.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.chkActiver.AutoSize = true;
            this.tlpOption.SetColumnSpan(this.chkActiver, 2);
            this.chkActiver.Location = new System.Drawing.Point(3, 3);
            this.chkActiver.Name = StringTable.EnabledCheckName();
            this.chkActiver.Size = new System.Drawing.Size(153, 21);
            this.chkActiver.TabIndex = 7;
            this.chkActiver.Text = StringTable.EnabledCheckText();
            this.chkActiver.UseVisualStyleBackColor = false;
            this.chkActiver.CheckedChanged += new EventHandler(this.OnEnabledChanged);

            // grpListing ##############################################################################################################################
            this.grpListing.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grpListing.AutoSize = true;
            this.grpListing.Controls.Add(this.lstPoints);
            this.grpListing.Location = new System.Drawing.Point(3, 174);
            this.grpListing.Name = StringTable.ListGroupName();
            this.grpListing.Size = new System.Drawing.Size(690, 297);
            this.grpListing.TabIndex = 8;
            this.grpListing.TabStop = false;
            this.grpListing.Caption = StringTable.ListGroupCaption();

            // 
            // lstPoints ##############################################################################################################################
            // 
            this.lstPoints.AllowColumnReorder = true;
            this.lstPoints.AllowDrop = true;
            this.lstPoints.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lstPoints.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstPoints.Font = new System.Drawing.Font(StringTable.CachedText102(), 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstPoints.ForeColor = System.Drawing.Color.Black;
            this.lstPoints.FullRowSelect = true;
            listViewGroup1.Header = StringTable.ListGroupHeader();
            listViewGroup1.Name = StringTable.ListGroupHeader();
            listViewGroup2.Header = StringTable.ListGroupHeader();
            listViewGroup2.Name = StringTable.ListGroupHeader();
            this.lstPoints.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] { listViewGroup1, listViewGroup2 });
            this.lstPoints.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstPoints.HeaderVisible = false;
            this.lstPoints.HideSelection = false;
            this.lstPoints.LayoutKey = StringTable.ListLayoutKey();
            this.lstPoints.Location = new System.Drawing.Point(8, 26);
            this.lstPoints.Name = StringTable.ListName();
            this.lstPoints.PrimarySortOrder = System.Windows.Forms.SortOrder.None;
            this.lstPoints.ShowGroups = false;
            this.lstPoints.ShowItemToolTips = true;
            this.lstPoints.SortMode = ListSortMode.None;
            this.lstPoints.Size = new System.Drawing.Size(674, 263);
            this.lstPoints.SortColumn = 0;
            this.lstPoints.TabIndex = 6;
            this.lstPoints.UseCompatibleStateImageBehavior = false;
            this.lstPoints.View = View.Details;
            this.lstPoints.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnListMouseClick);
            this.lstPoints.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnListMouseDoubleClick);

            // lblRange
            this.lblRange.AutoSize = true;
            this.lblRange.Dock = DockStyle.Left;
            this.lblRange.Location = new System.Drawing.Point(369, 30);
            this.lblRange.Name = StringTable.RangeLabelName();
            this.lblRange.Size = new System.Drawing.Size(84, 26);
            this.lblRange.TabIndex = 9;
            this.lblRange.Text = StringTable.RangeLabelText();
            this.lblRange.TextAlign = ContentAlignment.MiddleLeft;
            this.lblRange.TextKind = ContentAlignmentKind.MiddleLeft;

            // 
            // PageEditorForm
            // 
            this.Controls.Add(this.tlpPage);
            this.Name = StringTable.PageName();
            this.PageTitle = StringTable.PageShortTitle();
            this.Controls.SetChildIndex(this.tlpPage, 0);
            this.tlpPage.ResumeLayout(false);
            this.tlpPage.PerformLayout();
            this.tlpTools.ResumeLayout(false);
            this.tlpTools.PerformLayout();
            this.tlpContenu.ResumeLayout(false);
            this.tlpContenu.PerformLayout();
            this.grpOption.ResumeLayout(false);
            this.grpOption.PerformLayout();
            this.tlpOption.ResumeLayout(false);
            this.tlpOption.PerformLayout();
            this.grpListing.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Opens the edit dialog for the entry named by column 1 of the row, unless the row's state
        /// text blocks editing.
        /// </summary>
        private void EditEntry(ListViewItem item)
        {
            if (item == null) return;

            string state = item.SubItems[6].Text;
            if (state == StringTable.CachedText95()) return;
            if (state == StringTable.CachedText96()) return;
            if (state == StringTable.CachedText93()) return;

            string name = item.SubItems[1].Text;
            // Column 1 holds the key used to find the entry; a row with no matching entry is
            // ignored.
            CatalogEntry entry = ConfigurationHelper.PrimaryCache.Entries.FindByKey(name);
            if (entry == null) return;

            // The dialog edits a copy, so cancelling leaves the cached entry untouched.
            CatalogEntry copy = new CatalogEntry(entry);
            EditDialog dialog = new EditDialog(copy, ConfigurationHelper.PrimaryCache.ProfileName);
            DialogResult answer = dialog.ShowDialog(AppBranding.GetMainWindow());
            if (DialogResult.OK == answer)
            {
                // The comparison must happen before the setters below copy the fields back, or the
                // entry would always equal the copy. Only a real change re-tags the entry.
                if (!entry.Equals(copy)) entry.SetTag(StringTable.CachedText98());
                entry.SetIdent(copy.GetIdent());
                entry.SetFactorPpm(copy.GetFactorPpm());
                entry.SetFactorMgm3(copy.GetFactorMgm3());
            }
            // Redraws without a full refresh, even when the dialog was cancelled.
            RefreshList(false);
        }

        private void AddEntry()
        {
            // Collects the display names that begin with the new-entry prefix; only these decide
            // the next number.
            List<string> names = ConfigurationHelper.PrimaryCache.Entries
                .Where(entry => entry.GetDisplay().StartsWith(StringTable.NewEntryPrefix()))
                .Select(entry => entry.GetDisplay())
                .ToList();

            // With no prefixed names, numbering starts at 1. With names ending in 2 and 5, `last`
            // is 5 and the new name gets 6.
            string name = string.Format(StringTable.NewEntryNameFormat(), 1);
            int last;
            if (0 < names.Count)
            {
                // Takes the highest of the numbers after the first space of the prefixed names; a
                // name without a space or a number there makes this throw.
                last = names.Max(n => int.Parse(n.Split(new char[] { ' ' })[1]));
                name = string.Format(StringTable.NewEntryNameFormat(), last + 1);
            }

            // The new name serves as both key and display, with both factors set to 1. The entry
            // joins the cache only after the dialog returns OK.
            CatalogEntry newEntry = new CatalogEntry(name, name, 1f, 1f, null, null, null, null);
            EditDialog dialog = new EditDialog(newEntry, ConfigurationHelper.PrimaryCache.ProfileName);
            DialogResult answer = dialog.ShowDialog(AppBranding.GetMainWindow());
            if (DialogResult.OK == answer)
            {
                ConfigurationHelper.PrimaryCache.Entries.Add(newEntry);
                RefreshList(true);
                // Selects the new row after the full refresh has rebuilt the list.
                lstPoints.SelectEntry(newEntry);
            }
        }

        private void ShowEntryMenu()
        {
            // Builds one menu item per entry that is not tagged unused.
            ContextMenuStrip menu = CreateContextMenu();
            foreach (CatalogEntry entry in ConfigurationHelper.PrimaryCache.Entries)
            {
                if (StringTable.CachedText38() == entry.GetTag()) continue;

                ToolStripMenuItem item = new ToolStripMenuItem();
                item.Text = entry.GetIdent() + StringTable.CachedText242() + entry.GetDisplay() + StringTable.MenuCategorySeparator() + entry.GetFactorPpm() + StringTable.CachedText243();
                // The display text stored in `Tag` is what `OnEntryMenuItemClick` reads back as
                // the new title.
                item.Tag = entry.GetDisplay();
                item.Click += new EventHandler(OnEntryMenuItemClick);
                menu.Items.Add(item);
            }
            // Caps the menu height at 20.8 times the first item's height so long lists scroll.
            // Items 22 pixels tall give (int)457.6 = 457 pixels.
            menu.MaximumSize = new Size(0, (int)(20.8f * menu.Items[0].Height));
            this.ShowContextMenu(menu, btnChoisirEntree);
        }

        /// <summary>
        /// Accepts the scale text only if it parses at `ScaleDecimals` precision and lies within
        /// the tolerance range.
        /// </summary>
        private void ApplyScale()
        {
            try
            {
                bool valid = true;
                string text = ztbScale.Text;
                double scale;
                valid &= UiHelpers.TryParseRounded(text, ConfigurationHelper.ScaleDecimals, out scale);
                valid &= ConfigurationHelper.IsWithinToleranceRange(scale);
                // The warning shows whenever either check fails. In that case the settings keep
                // the last valid scale, and `UpdateControls` keeps upload disabled while the
                // warning is visible.
                btnAlerteEchelle.Visible = !valid;
                if (valid) ConfigurationHelper.ActiveSettings().Scale = scale;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Also runs when `ShowSettingsValues` sets `Checked` from code, because `CheckedChanged`
        /// fires on any change of state.
        /// </summary>
        private void ApplyEnabled()
        {
            try
            {
                ConfigurationHelper.ActiveSettings().Enabled = chkActiver.Checked;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
        }

        private void OpenFile()
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.AddExtension = false;
                // The filter is built around `FileExtension`, so only files with the page's own
                // extension are offered.
                dialog.Filter = StringTable.FileFilterStart() + FileExtension + StringTable.FileFilterMiddle() + FileExtension;
                dialog.Title = StringTable.OpenDialogTitle();
                dialog.InitialDirectory = DataFolder;
                DialogResult answer = dialog.ShowDialog(AppBranding.GetMainWindow());
                if (DialogResult.OK != answer) return;

                string fileName = dialog.FileName;
                XDocument document;
                // Loads with the same name and number `SaveFile` writes with. A file that cannot
                // be loaded with them is rejected with an error, and the cache is left as it was.
                if (!XmlStorage.TryLoad(fileName, StringTable.CachedText0(), 117971333u, out document))
                {
                    ShowError(StringTable.LoadFailedMessage());
                    return;
                }

                string title;
                bool enabled;
                double scale;
                // Refills the cache from the document and returns the stored title, enabled flag
                // and scale through the out parameters.
                ConfigurationHelper.PrimaryCache.ParseDocument(document, StringTable.CachedText38(), out title, out enabled, out scale, ConfigurationHelper.PrimaryCache.ProfileName);
                // A file without a title falls back to the default entry's display text.
                string selected = title ?? ConfigurationHelper.DefaultEntry.GetDisplay();
                ConfigurationHelper.ActiveSettings().SetTitle(selected);
                ConfigurationHelper.ActiveSettings().Enabled = enabled;
                ConfigurationHelper.ActiveSettings().Scale = scale;

                // A full list refresh, then enablement, then the settings fields, so each step
                // sees the newly loaded values.
                RefreshList(true);
                UpdateControls();
                ShowSettingsValues();
                ShowStatus(StringTable.FileMessagePrefix() + fileName + StringTable.FileLoadedSuffix());
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
        }

        private void SaveFile()
        {
            try
            {
                // The suggested name contains the device name. With no device, the
                // null-conditional yields null, which `string +` turns into an empty part.
                string suggestedName = StringTable.ExportFilePrefix() + BaseForm.Device?.GetSession().GetName() + StringTable.ExportFileSeparator() + FileExtension;
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.AddExtension = false;
                dialog.Filter = StringTable.FileFilterStart() + FileExtension + StringTable.FileFilterMiddle() + FileExtension;
                dialog.Title = StringTable.SaveDialogTitle();
                dialog.InitialDirectory = DataFolder;
                dialog.FileName = suggestedName;
                DialogResult answer = dialog.ShowDialog(AppBranding.GetMainWindow());
                if (DialogResult.OK != answer) return;

                string fileName = dialog.FileName;
                // The document is built from the cache together with the current title.
                XDocument document = ConfigurationHelper.PrimaryCache.BuildDocument(ConfigurationHelper.ActiveSettings().Title());
                // The name and number must stay the same as in `OpenFile`, or a saved file could
                // not be read back.
                XmlStorage.Save(document, fileName, StringTable.CachedText0(), 117971333u);
                ShowStatus(StringTable.FileMessagePrefix() + fileName + StringTable.FileSavedSuffix());
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
        }

        private void OpenFolder()
        {
            // Opens the data folder; the return value of the attempt is not used.
            PathLauncher.TryOpenDirectory(DataFolder);
        }

        /// <summary>
        /// Only changes where later dialogs and files point; files already in the old folder stay
        /// where they are.
        /// </summary>
        private void ChooseFolder()
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.SelectedPath = DataFolder;
            if (DialogResult.OK == dialog.ShowDialog())
            {
                // Any change is persisted later through `SerializeSettings`, which exchanges this
                // field.
                DataFolder = dialog.SelectedPath;
            }
        }

        private void Upload()
        {
            // Nothing is sent without a session or a cache.
            if (BaseForm.Device == null) return;
            if (ConfigurationHelper.PrimaryCache == null) return;

            BaseForm.Device.SetTimeout(10000u);
            // Captured once so the `finally` block resets the timeout on this same object, even if
            // `BaseForm.Device` changes inside the try.
            DeviceSession session = BaseForm.Device;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                bool restart = false;
                // The entry document is written only when it has changes, with the timeout raised
                // from 10000 to 60000 for that write.
                if (ConfigurationHelper.PrimaryCache.HasChanges)
                {
                    ShowStatus(StringTable.WritingEntriesMessage());
                    restart = true;
                    session.SetTimeout(60000u);
                    ConfigurationHelper.PrimaryCache.WriteDocument(session);
                    ShowStatus(StringTable.EntriesWrittenMessage());
                }

                ShowStatus(StringTable.WritingSettingsMessage());
                // The settings' pending changes are read before `SaveTo` is called. `restart` is
                // true if either the entries or the settings were sent.
                restart |= ConfigurationHelper.ActiveSettings().HasPendingChanges();
                ConfigurationHelper.ActiveSettings().SaveTo(session);
                RefreshAll();

                if (restart)
                {
                    // When the dialog returns true, the session is shut down and both documents
                    // are cleared so they are read again later.
                    if (UiHelpers.ShowOptionsDialog(session))
                    {
                        BaseForm.Device.Shutdown();
                        ConfigurationHelper.SetActiveSettings(null);
                        ConfigurationHelper.PrimaryCache = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // After a failed write, the local copies are dropped so the device is read again
                // rather than trusted to match them.
                ConfigurationHelper.SetActiveSettings(null);
                ConfigurationHelper.PrimaryCache = null;
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
            finally
            {
                // Restores the baseline timeout on both success and failure.
                session.SetTimeout(10000u);
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Resets the device to defaults. It clears the pending entry state on the device, then
        /// sets the title to the default entry, and enabled and scale to the `EntryStore` defaults,
        /// then writes the settings.
        /// </summary>
        private void ResetDevice()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // `BaseForm.Device` and the cache are used without null checks; the reset link is
                // enabled only while a cache is loaded.
                BaseForm.Device.SetTimeout(10000u);
                DeviceSession session = BaseForm.Device;

                ShowStatus(StringTable.ResettingMessage());
                ConfigurationHelper.PrimaryCache.ClearPendingState(session);
                // The cache is dropped so the next preparation reads it back from the device after
                // the reset.
                ConfigurationHelper.PrimaryCache = null;

                // Settings are read from the device first when there are none yet, so `SaveTo`
                // writes a complete document.
                if (ConfigurationHelper.ActiveSettings()?.HasDocument() != true)
                {
                    ConfigurationHelper.SetActiveSettings(new ConfigDocument());
                    ConfigurationHelper.ActiveSettings().LoadFrom(session);
                }
                ConfigurationHelper.ActiveSettings().SetTitle(CatalogEntry.CreateDefault().GetDisplay());
                ConfigurationHelper.ActiveSettings().Enabled = EntryStore.IsFeatureEnabled;
                ConfigurationHelper.ActiveSettings().Scale = EntryStore.DefaultScale;
                ConfigurationHelper.ActiveSettings().SaveTo(session);
                // Cleared after saving so later views read back what the device actually holds.
                ConfigurationHelper.SetActiveSettings(null);

                ShowStatus(StringTable.ResetDoneMessage());
                RefreshAll();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        public override void StartNewSession()
        {
            try
            {
                ConnectionSettings settings = DeviceSession.Settings();
                SerialConnectForm dialog = new SerialConnectForm(settings, SerialConnectForm.DefaultBaudRates());
                // The current session is closed before the dialog is shown, so the port is free
                // for the scan; a cancelled dialog opens it again.
                if (BaseForm.Device != null)
                {
                    BaseForm.Device.Shutdown();
                }

                DialogResult answer = dialog.ShowDialog(AppBranding.GetMainWindow());
                if (DialogResult.OK != answer)
                {
                    BaseForm.Device?.Prepare();
                    return;
                }

                // Stores the chosen port, baud rate and timeout in the inherited properties, which
                // `OnSessionVisibleChanged` also uses to reconnect.
                ConnectionAddress = dialog.GetSelectedDevice().GetPortName();
                SessionBaudRate = dialog.GetBaudRate();
                ConnectionTimeout = settings.Timeout();

                BaseForm.Device = new DeviceSession(null, ConnectionAddress, SessionBaudRate);
                BaseForm.Device.SetTimeout(ConnectionTimeout);
                BaseForm.Device.Start();
                BaseForm.Device.Initialize();

                ShowStatus(StringTable.ConnectedMessage());
                RefreshAll();
            }
            catch (Exception ex)
            {
                // A failed connection leaves no session behind, so the page shows as disconnected.
                Logger.LogException(ex);
                ShowError(ex.Message);
                BaseForm.Device?.Shutdown();
                BaseForm.Device = null;
            }
        }

        /// <summary>
        /// Reads only what is missing: device name, memory map if empty, active settings, current
        /// settings, then entries. It then applies the lookup and redraws.
        /// </summary>
        protected override void PrepareSession()
        {
            // The timeout is set before the try, so a null `BaseForm.Device` throws outside the
            // catch below.
            BaseForm.Device.SetTimeout(10000u);
            DeviceSession session = BaseForm.Device;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ShowStatus(StringTable.ReadingDeviceMessage());
                session.ReadName();

                // The memory map is loaded only when it has no items, so a session keeps its map
                // across repeated preparations.
                if (session.GetMemoryMap().Items().Count == 0)
                {
                    ShowStatus(StringTable.BuildingMemoryMapMessage());
                    session.GetMemoryMap().Load();
                }

                if (ConfigurationHelper.ActiveSettings()?.HasDocument() != true)
                {
                    ShowStatus(StringTable.ReadingSettingsMessage());
                    ConfigurationHelper.SetActiveSettings(new ConfigDocument());
                    ConfigurationHelper.ActiveSettings().LoadFrom(session);
                }

                if (ConfigurationHelper.CurrentSettings()?.HasDocument() != true)
                {
                    ShowStatus(StringTable.ReadingSettingsMessage());
                    ConfigurationHelper.SetCurrentSettings(new XmlSettings());
                    ConfigurationHelper.CurrentSettings().LoadFromConfig(session);
                }

                // Entries are loaded only when the caches are not marked loaded; otherwise the
                // existing cache and its unsent changes are kept.
                if (!ConfigurationHelper.HasCachesLoaded)
                {
                    ShowStatus(StringTable.ReadingEntriesMessage());
                    ConfigurationHelper.PrimaryCache = new EntryStore();
                    ConfigurationHelper.PrimaryCache.LoadDocument(session);
                    ShowStatus(string.Concat(StringTable.EntriesReadPrefix(), ConfigurationHelper.PrimaryCache.Entries.Count.ToString(), StringTable.EntriesReadSuffix()));
                }

                // The default catalogue and the cache's profile are applied on every call,
                // including when the cache was already loaded.
                EntryBuilder builder = new EntryBuilder();
                builder.WithCatalog(AppConfig.GetDefaults());
                ConfigurationHelper.PrimaryCache.ApplyLookup(builder.WithProfile(ConfigurationHelper.PrimaryCache.ProfileName));

                // The list is reset before the full refresh, so no rows from an earlier session
                // remain.
                lstPoints.Reset();
                RefreshList(true);
                UpdateControls();
                ShowSettingsValues();
            }
            catch (Exception ex)
            {
                // On failure, both documents are cleared so the next preparation starts again from
                // the device.
                ConfigurationHelper.SetActiveSettings(null);
                ConfigurationHelper.PrimaryCache = null;
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void ImportFromTemplates()
        {
            if (BaseForm.Device == null) return;

            try
            {
                // At most 100 entries may be in use. With 37 in use, the browser is told 63 more
                // are allowed.
                int limit = 100;
                int used = UsedEntryCount;
                int available = limit - used;
                EntryBrowserForm browser = new EntryBrowserForm(TemplatePath, ConfigurationHelper.PrimaryCache.ProfileName, available);
                DialogResult answer = browser.ShowDialog(AppBranding.GetMainWindow());
                if (DialogResult.OK != answer) return;

                Cursor.Current = Cursors.WaitCursor;
                string importedTag = StringTable.CachedText97();
                XmlItemList imported = browser.GetSelectedEntries.Entries;
                // Every imported entry gets the imported tag, which `DeleteSelected` later uses to
                // remove it outright rather than just tag it unused.
                imported.ForEach(entry => entry.SetTag(importedTag));

                XmlItemList entries = (ConfigurationHelper.PrimaryCache ?? new EntryStore()).Entries;
                // Merges the imported entries into the cache list.
                entries.MergeFrom(imported);

                string format = StringTable.ImportedMessageFormat();
                // The second figure is the growth of the used count from before the merge; entries
                // tagged unused are not counted.
                ShowStatus(string.Format(format, imported.Count, UsedEntryCount - used));
                RefreshList(true);
                // Selects the last imported entry once the full refresh has rebuilt the rows.
                if (0 < imported.Count) lstPoints.SelectEntry(imported[imported.Count - 1]);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Deletes the selected entries. Entries tagged active or standard are skipped; the rest
        /// are tagged unused. Imported entries are also removed from the list.
        /// </summary>
        private void DeleteSelected()
        {
            if (BaseForm.Device == null) return;
            if (ConfigurationHelper.PrimaryCache == null) return;

            string unusedTag = StringTable.CachedText38();
            string importedTag = StringTable.CachedText97();
            string activeTag = StringTable.CachedText90();
            string standardTag = StringTable.CachedText91();
            int count = 0;
            bool removed = false;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // With three rows selected (one active, one imported, one plain), `count` ends at
                // 2, the imported entry is removed, and `removed` is true.
                foreach (ListViewItem item in lstPoints.SelectedItems)
                {
                    string name = item.SubItems[1].Text;
                    CatalogEntry entry = ConfigurationHelper.PrimaryCache.Entries.FindByKey(name);
                    // Rows with no matching entry are skipped and do not count.
                    if (entry == null) continue;

                    string tag = entry.GetTag();
                    if (activeTag == tag) continue;
                    if (standardTag == tag) continue;

                    removed |= importedTag == tag;
                    entry.SetTag(unusedTag);
                    count++;
                    // Compares the tag saved before `SetTag`, because the entry's own tag has
                    // already been changed to unused.
                    if (importedTag == tag) ConfigurationHelper.PrimaryCache.Entries.Remove(entry);
                }

                // A full refresh is needed only when entries were actually removed from the list.
                RefreshList(removed);
                if (count == 0) ShowError(StringTable.NothingDeletedMessage());
                else ShowStatus(count.ToString() + StringTable.DeletedSuffix());
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Builds the status text from the modified/saved state word, adding the pending suffix
        /// when the settings or the cache still have changes not yet sent.
        /// </summary>
        private string BuildStatusText(bool modified)
        {
            string state = modified ? StringTable.ModifiedState() : StringTable.SavedState();
            string text = string.Format(StringTable.StatusFormat(), state);
            bool pending = ConfigurationHelper.ActiveSettings()?.HasPendingChanges() ?? false;
            pending |= ConfigurationHelper.PrimaryCache?.HasChanges ?? false;
            if (pending) text += StringTable.PendingSuffix();
            return text;
        }

        /// <summary>
        /// met à jour l'état des éléments de la page
        /// </summary>
        private void UpdateControls()
        {
            // Runs first so a lost session is cleared before the flags below are computed from it.
            CheckConnection();

            DeviceSession session = BaseForm.Device;
            bool connected = session != null && session.IsOpen();
            bool loaded = ConfigurationHelper.PrimaryCache != null;
            // `ready` needs both a working entry document and a settings document.
            bool ready = ConfigurationHelper.PrimaryCache?.HasWorkingDocument ?? false;
            ready &= ConfigurationHelper.ActiveSettings()?.HasDocument() ?? false;
            bool modified = ConfigurationHelper.PrimaryCache?.HasChanges ?? false;
            modified |= ConfigurationHelper.ActiveSettings()?.IsModified() ?? false;
            // While the settings' enabled flag is on, the list and the entry choice are locked and
            // only the scale can be edited.
            bool enabled = ready && (ConfigurationHelper.ActiveSettings()?.Enabled ?? false);

            this.SetConnectionCaption(connected ? StringTable.ConnectedStatus() : StringTable.DisconnectedStatus());
            lblStatut.ForeColor = modified ? Color.DarkRed : Color.Black;
            lblStatut.Text = BuildStatusText(modified);

            // Upload requires unsent changes and an accepted scale.
            lnkUpload.Enabled = modified && !btnAlerteEchelle.Visible;
            lnkReload.Enabled = connected;
            lnkOpen.Enabled = loaded;
            lnkSave.Enabled = loaded;
            lnkResetDevice.Enabled = loaded;

            bool canAdd = false;
            if (ready)
            {
                ConfigDocument settings = ConfigurationHelper.ActiveSettings();
                CatalogEntry entry = ConfigurationHelper.PrimaryCache.Entries.FindByKey(settings.Title());
                // A title missing from the cache is replaced by the default entry's display text,
                // so the info label always has an entry to show.
                if (entry == null)
                {
                    settings.SetTitle(ConfigurationHelper.DefaultEntry.GetDisplay());
                    entry = ConfigurationHelper.PrimaryCache.Entries.FindByKey(settings.Title());
                }
                lblEntryInfo.Text = string.Concat(new string[] { StringTable.EntryInfoPrefix(), entry.GetDisplay(), StringTable.EntryInfoSeparator(), entry.GetFactorPpm(), StringTable.EntryInfoDetailsSeparator(), entry.GetFactorMgm3() });
                ztbEntry.Text = entry.GetIdent();

                XmlItemList unused = ConfigurationHelper.PrimaryCache.FilterEntriesByValue(StringTable.CachedText38());
                int used = ConfigurationHelper.PrimaryCache.Entries.Count - unused.Count;
                // Entries may be added only while fewer than 100 are in use; unused-tagged entries
                // do not count.
                canAdd = 100 > used;
                int limit = 100;
                int count = UsedEntryCount;
                // The caption shows the used count against the limit, for example 37 of 100.
                grpListing.Caption = string.Format(StringTable.EntryCountFormat(), count, limit);
                ztbScale.Enabled = ConfigurationHelper.ActiveSettings().Enabled;
            }

            // Import, add, delete and edit all need a ready document and the enabled flag off;
            // delete and edit also need a suitable selection.
            lnkImport.Enabled = ready && canAdd && !enabled;
            lnkAdd.Enabled = ready && canAdd && !enabled;
            lnkDelete.Enabled = ready && HasDeletableSelection && !enabled;
            lnkEdit.Enabled = ready && IsSingleEditableSelection && !enabled;
            tlpContenu.Enabled = loaded;
            grpListing.Enabled = !enabled;
            ztbEntry.Enabled = !enabled;
            btnChoisirEntree.Enabled = !enabled;
            lblEntryInfo.Enabled = !enabled;
            // This assignment comes after the `ready` block, so it sets the final enabled state of
            // `ztbScale`.
            ztbScale.Enabled = enabled;
            lblRange.Enabled = enabled;
        }

        /// <summary>
        /// Re-applies the tags before drawing: missing tags become imported, the default entry
        /// becomes standard, and the titled entry becomes active.
        /// </summary>
        private void RefreshList(bool refresh)
        {
            string standardTag = StringTable.CachedText91();
            string activeTag = StringTable.CachedText90();
            string importedTag = StringTable.CachedText97();

            ConfigurationHelper.PrimaryCache.FillMissingValues(importedTag, true);
            ConfigurationHelper.PrimaryCache.SetEntryValue(CatalogEntry.CreateDefault().GetDisplay(), standardTag, true);
            // The active tag is applied last, so it wins when the title names the default entry.
            ConfigurationHelper.PrimaryCache.SetEntryValue(ConfigurationHelper.ActiveSettings().Title(), activeTag, true);
            // `refresh` is passed through unchanged, so the caller chooses between a full rebuild
            // and an in-place update.
            lstPoints.ShowEntries(ConfigurationHelper.PrimaryCache.Entries, refresh);
            lstPoints.UpdateColumns();
        }

        private void ShowSettingsValues()
        {
            // The same precision is used for the scale text and for both range bounds.
            string format = ConfigurationHelper.FixedPointFormat(ConfigurationHelper.ScaleDecimals);
            ztbScale.Text = ConfigurationHelper.ActiveSettings().Scale.ToString(format, invariantFormat);
            // Setting `Checked` here can fire `ApplyEnabled`, which writes the same value back to
            // the settings.
            chkActiver.Checked = ConfigurationHelper.ActiveSettings().Enabled;

            // The range comes from the current settings, not the active ones, so `PrepareSession`
            // must have loaded both.
            Range<double> range = ConfigurationHelper.CurrentSettings().ToleranceRange;
            lblRange.Text = range.Minimum().ToString(format, invariantFormat) + StringTable.RangeSeparator() + range.Maximum().ToString(format, invariantFormat);
        }

        /// <summary>
        /// Detects a dropped connection. Open then closed: `wasConnected` is true, so the session,
        /// cache and settings are cleared and one error is shown. Closed then closed again: the
        /// latch is already false, so nothing more happens.
        /// </summary>
        private void CheckConnection()
        {
            bool open = BaseForm.Device?.IsOpen() ?? false;
            wasConnected |= open;
            if (!open && wasConnected)
            {
                wasConnected = false;
                BaseForm.Device?.Shutdown();
                BaseForm.Device = null;
                ConfigurationHelper.PrimaryCache = null;
                ConfigurationHelper.SetActiveSettings(null);
                ShowError(StringTable.ConnectionLostMessage());
            }
        }
    }
}

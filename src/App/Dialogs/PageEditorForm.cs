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
        public static string DataFolder = Path.Combine(AppBranding.GetDataDirectory(), StringTable.DataFolderName());
        public static string SettingsPath => Path.Combine(DataFolder, string.Concat(StringTable.SettingsFileName(), FileExtension));
        public static string TemplatePath => Path.Combine(DataFolder, StringTable.TemplateFolderName());

        private TableLayoutPanel tlpPage;
        private TableLayoutPanel tlpPointsOutils;

        // espace fonctionnel des commandes
        private HelpLinkLabel fctDernierPoint;
        private HelpLinkLabel fctDupliquerPoint;
        private HelpLinkLabel fctEnvoyerListe;
        private HelpLinkLabel fctRecupererListe;
        private HelpLinkLabel fctSupprimerPoints;
        private HelpLinkLabel fctAjouterPoint;
        private HelpLinkLabel fctMemoriserEleve;
        private HelpLinkLabel fctDemarrerEleve;
        private HelpLinkLabel fctInverserSens;
        private HeaderLabel fctStopperEleve;
        private HelpLinkLabel fctInitialiserVitesseDB;
        private HelpLinkLabel fctPresenterVitesseDB;
        private LabelControl fctIgnorerCapteur;

        // espace des réglages
        private TableLayoutPanel tlpContenu;
        private LabelControl lblStatut;
        private OptionGroupBox grpOption;
        private TableLayoutPanel tlpOption;
        private ValueTextBox ztbIntervalleValeurs;
        private ActionButton btnChoisirEntree;
        private LabelControl lblEntree;
        private LabelControl operAjouterIntervalle;
        private LabelControl lblUniteParametres;
        private ValueTextBox ztbAdresseValeurs;
        private CheckBoxControl chkActiver;
        private ActionButton btnAlerteEchelle;
        private LabelControl lblSeparateur;

        // espace de la liste des entrées
        private OptionGroupBox grpListing;
        private EntryListView lstPoints;

        private IContainer components = null;
        private readonly NumberFormatInfo invariantFormat = NumberFormatInfo.InvariantInfo;
        private bool wasConnected = false;

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="PageEditorForm"/>.
        /// </summary>
        public PageEditorForm() : base()
        {
            this.InitializeComponent();

            this.SetToolbarVisible(false);
            this.SetToolbarVisible(false);
            this.SetToolbarVisible(false);
            this.SetToolbarVisible(false);
            this.fctDupliquerPoint.Enabled = false;

            this.lstPoints.SortMode = ListSortMode.ByName;
            this.lstPoints.DragDrop += OnListDragDrop;
            this.lstPoints.LayoutKey = StringTable.CachedText89();

            this.btnAlerteEchelle.Visible = false;
            this.UpdateControls();
        }

        public static string FileExtension => StringTable.FileExtensionText();

        private bool IsSingleEditableSelection
        {
            get
            {
                ListView.SelectedIndexCollection selected = lstPoints.SelectedIndices;
                // Editing needs exactly one selected row whose state column (index 6) holds none
                // of the three locked states.
                if (1 != selected.Count) return false;

                ListViewItem item = lstPoints.Items[selected[0]];
                string state = item.SubItems[6].Text;
                if (state == StringTable.CachedText95()) return false;
                if (state == StringTable.CachedText96()) return false;
                if (state == StringTable.CachedText93()) return false;
                return true;
            }
        }

        /// <summary>
        /// Deletion is refused as a whole if any selected row is in one of the two protected
        /// states.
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

        private int UsedEntryCount
        {
            get
            {
                string unusedTag = StringTable.CachedText38();
                return ConfigurationHelper.PrimaryCache?.Entries?.Count(entry => entry.GetTag() != unusedTag) ?? 0;
            }
        }

        protected internal override void OnItemsCollected(Collection<MenuEntry> items)
        {
        }

        protected override void OnSessionVisibleChanged(bool firstTime)
        {
            Cursor.Current = Cursors.WaitCursor;

            if (firstTime)
            {
                Directory.CreateDirectory(DataFolder);

                // Si le fichier de paramétrages n'existe pas dans le répertoire, on le crée
                if (!File.Exists(SettingsPath)) ConfigurationHelper.SaveDocument(SettingsPath);
            }

            if (BaseForm.Device == null)
            {
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    BaseForm.Device = new DeviceSession(null, ConnectionAddress, SessionBaudRate);
                    BaseForm.Device.SetTimeout(ConnectionTimeout);
                    BaseForm.Device.Start();
                    BaseForm.Device.Initialize();

                    // A device of another type than the saved connection expects is rejected and
                    // the session is torn down in the catch below.
                    if (DeviceSession.Settings().GetName() != BaseForm.Device.GetSession().GetName()) throw new Exception(StringTable.WrongDeviceMessage());
                }
                catch (Exception ex)
                {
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
            if (BaseForm.Device == null) return true;
            if (!ConfigurationHelper.HasCachesLoaded) return true;

            bool modified = ConfigurationHelper.PrimaryCache.HasChanges;
            modified |= ConfigurationHelper.ActiveSettings().IsModified();

            if (modified)
            {
                ConfirmDialog dialog = new ConfirmDialog(true);
                dialog.SetTitle(StringTable.DiscardQuestion());
                dialog.SetMessage(StringTable.DiscardDetails());
                DialogResult answer = dialog.ShowDialog();
                if (DialogResult.OK == answer)
                {
                    // OK in this dialog means keep the changes, so the page must not be left.
                    return false;
                }
                // Leaving discards: settings and catalogue go back to their loaded state before
                // the page closes.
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
            base.SerializeSettings(store, save, section);
            // The data folder is read from or written to the general settings section, so a folder
            // picked with ChooseFolder persists only through this exchange.
            store.Exchange(save, SettingsStore.DefaultSection(), StringTable.DataFolderKey(), ref DataFolder);
        }

        protected override void RefreshView()
        {
            base.RefreshView();
            UpdateControls();
        }

        private void OnReloadClick(object sender, EventArgs e)
        {
            if ((ConfigurationHelper.PrimaryCache?.HasChanges ?? false) || (ConfigurationHelper.ActiveSettings()?.IsModified() ?? false))
            {
                ConfirmDialog dialog = new ConfirmDialog(true);
                dialog.SetTitle(StringTable.ReloadQuestion());
                dialog.SetMessage(StringTable.ReloadDetails());
                DialogResult answer = dialog.ShowDialog();
                if (DialogResult.OK != answer) return;
            }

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
        private void OnListMouseClick(object sender, MouseEventArgs e) => UiHelpers.ShowSortMenu(lstPoints, e, ConfigurationHelper.PrimaryCache.Entries);

        private void OnListMouseDoubleClick(object sender, MouseEventArgs e)
        {
            ListViewHitTestInfo hitTest = lstPoints.HitTest(e.Location);

            if ((hitTest.Item == null) || (hitTest.SubItem == null)) return;

            ListViewItem item = hitTest.Item;
            EditEntry(item);
        }

        private void OnEditClick(object sender, EventArgs e)
        {
            ListView.SelectedIndexCollection selected = lstPoints.SelectedIndices;
            if (1 != selected.Count) return;

            ListViewItem item = lstPoints.Items[selected[0]];
            EditEntry(item);
        }

        private void OnEntryMenuItemClick(object sender, EventArgs e)
        {
            // Clears the active tag from the previous title before switching, otherwise two
            // entries would show as active.
            ConfigurationHelper.PrimaryCache.SetEntryValue(ConfigurationHelper.ActiveSettings().Title(), null, true);
            ConfigurationHelper.ActiveSettings().SetTitle((string)((ToolStripMenuItem)sender).Tag);
            RefreshList(false);
        }

        private void OnListDragDrop(object sender, DragEventArgs e)
        {
            // The list view's order after a drag becomes the cache order, so the order the user
            // drags in is the order that is saved and written.
            if (ConfigurationHelper.PrimaryCache != null) ConfigurationHelper.PrimaryCache.Entries = lstPoints.CollectEntries();
        }

        /// <summary>
        /// Libérer uniquement les ressources managées
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être libérées</param>
        protected override void Dispose(bool disposing)
        {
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
            this.tlpPointsOutils = new TableLayoutPanel();

            this.fctInverserSens = new HelpLinkLabel();
            this.fctDernierPoint = new HelpLinkLabel();
            this.fctDemarrerEleve = new HelpLinkLabel();
            this.fctMemoriserEleve = new HelpLinkLabel();
            this.fctDupliquerPoint = new HelpLinkLabel();
            this.fctEnvoyerListe = new HelpLinkLabel();
            this.fctRecupererListe = new HelpLinkLabel();
            this.fctSupprimerPoints = new HelpLinkLabel();
            this.fctAjouterPoint = new HelpLinkLabel();
            this.fctStopperEleve = new HeaderLabel();
            this.fctInitialiserVitesseDB = new HelpLinkLabel();
            this.fctPresenterVitesseDB = new HelpLinkLabel();
            this.fctIgnorerCapteur = new LabelControl();

            this.tlpContenu = new TableLayoutPanel();
            this.lblStatut = new LabelControl();
            this.grpOption = new OptionGroupBox();
            this.tlpOption = new TableLayoutPanel();
            this.btnAlerteEchelle = new ActionButton();
            this.ztbAdresseValeurs = new ValueTextBox();
            this.lblUniteParametres = new LabelControl();
            this.operAjouterIntervalle = new LabelControl();
            this.ztbIntervalleValeurs = new ValueTextBox();
            this.btnChoisirEntree = new ActionButton();
            this.lblEntree = new LabelControl();
            this.chkActiver = new CheckBoxControl();

            this.grpListing = new OptionGroupBox();
            this.lstPoints = new EntryListView();
            this.lblSeparateur = new LabelControl();

            this.tlpPage.SuspendLayout();
            this.tlpPointsOutils.SuspendLayout();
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
            this.tlpPage.Controls.Add(this.tlpPointsOutils, 3, 1);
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

            // tlpPointsOutils ##############################################################################################################################
            this.tlpPointsOutils.AutoSize = true;
            this.tlpPointsOutils.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tlpPointsOutils.ColumnCount = 1;
            this.tlpPointsOutils.ColumnStyles.Add(new ColumnStyle());

            this.tlpPointsOutils.Controls.Add(this.fctInverserSens, 0, 4);
            this.tlpPointsOutils.Controls.Add(this.fctDernierPoint, 0, 1);
            this.tlpPointsOutils.Controls.Add(this.fctDemarrerEleve, 0, 14);
            this.tlpPointsOutils.Controls.Add(this.fctMemoriserEleve, 0, 11);
            this.tlpPointsOutils.Controls.Add(this.fctDupliquerPoint, 0, 2);
            this.tlpPointsOutils.Controls.Add(this.fctEnvoyerListe, 0, 8);
            this.tlpPointsOutils.Controls.Add(this.fctRecupererListe, 0, 9);
            this.tlpPointsOutils.Controls.Add(this.fctSupprimerPoints, 0, 17);
            this.tlpPointsOutils.Controls.Add(this.fctAjouterPoint, 0, 18);
            this.tlpPointsOutils.Controls.Add(this.fctStopperEleve, 0, 6);
            this.tlpPointsOutils.Controls.Add(this.fctInitialiserVitesseDB, 0, 13);
            this.tlpPointsOutils.Controls.Add(this.fctPresenterVitesseDB, 0, 12);
            this.tlpPointsOutils.Controls.Add(this.fctIgnorerCapteur, 0, 15);

            this.tlpPointsOutils.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpPointsOutils.Location = new System.Drawing.Point(719, 23);
            this.tlpPointsOutils.Name = StringTable.ToolsPanelName();
            this.tlpPointsOutils.RowCount = 18;
            this.tlpPointsOutils.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tlpPointsOutils.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPointsOutils.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPointsOutils.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPointsOutils.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPointsOutils.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPointsOutils.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPointsOutils.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPointsOutils.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPointsOutils.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPointsOutils.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPointsOutils.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPointsOutils.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPointsOutils.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPointsOutils.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPointsOutils.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPointsOutils.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpPointsOutils.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPointsOutils.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPointsOutils.Size = new System.Drawing.Size(201, 468);
            this.tlpPointsOutils.TabIndex = 0;
            // 
            // fctInverserSens
            // 
            this.fctInverserSens.AutoSize = true;
            this.fctInverserSens.Location = new System.Drawing.Point(3, 69);
            this.fctInverserSens.Name = StringTable.ResetDeviceLinkName();
            this.fctInverserSens.Size = new System.Drawing.Size(106, 17);
            this.fctInverserSens.TabIndex = 4;
            this.fctInverserSens.TabStop = true;
            this.fctInverserSens.Text = StringTable.ResetDeviceText();
            this.fctInverserSens.Click += new EventHandler(this.OnResetDeviceClick);
            // 
            // fctDernierPoint
            // 
            this.fctDernierPoint.AutoSize = true;
            this.fctDernierPoint.Location = new System.Drawing.Point(3, 11);
            this.fctDernierPoint.Name = StringTable.ReloadLinkName();
            this.fctDernierPoint.Size = new System.Drawing.Size(115, 17);
            this.fctDernierPoint.TabIndex = 0;
            this.fctDernierPoint.TabStop = true;
            this.fctDernierPoint.Text = StringTable.ReloadText();
            this.fctDernierPoint.TextSize = ControlSize.Medium;
            this.fctDernierPoint.Click += new EventHandler(this.OnReloadClick);
            // 
            // fctDemarrerEleve
            // 
            this.fctDemarrerEleve.AutoSize = true;
            this.fctDemarrerEleve.Location = new System.Drawing.Point(3, 264);
            this.fctDemarrerEleve.Name = StringTable.DeleteLinkName();
            this.fctDemarrerEleve.Size = new System.Drawing.Size(159, 17);
            this.fctDemarrerEleve.TabIndex = 6;
            this.fctDemarrerEleve.TabStop = true;
            this.fctDemarrerEleve.Text = StringTable.DeleteText();
            this.fctDemarrerEleve.Click += new EventHandler(this.OnDeleteClick);
            // 
            // fctMemoriserEleve
            // 
            this.fctMemoriserEleve.AutoSize = true;
            this.fctMemoriserEleve.Location = new System.Drawing.Point(3, 206);
            this.fctMemoriserEleve.Name = StringTable.ImportLinkName();
            this.fctMemoriserEleve.Size = new System.Drawing.Size(136, 17);
            this.fctMemoriserEleve.TabIndex = 5;
            this.fctMemoriserEleve.TabStop = true;
            this.fctMemoriserEleve.Text = StringTable.ImportText();
            this.fctMemoriserEleve.Click += new System.EventHandler(this.OnImportClick);
            // 
            // fctDupliquerPoint
            // 
            this.fctDupliquerPoint.AutoSize = true;
            this.fctDupliquerPoint.Location = new System.Drawing.Point(3, 30);
            this.fctDupliquerPoint.Name = StringTable.UploadLinkName();
            this.fctDupliquerPoint.Size = new System.Drawing.Size(96, 17);
            this.fctDupliquerPoint.TabIndex = 1;
            this.fctDupliquerPoint.TabStop = true;
            this.fctDupliquerPoint.Text = StringTable.UploadText();
            this.fctDupliquerPoint.TextSize = ControlSize.Medium;
            this.fctDupliquerPoint.Click += new System.EventHandler(this.OnUploadClick);
            // 
            // fctEnvoyerListe
            // 
            this.fctEnvoyerListe.AutoSize = true;
            this.fctEnvoyerListe.Location = new System.Drawing.Point(3, 148);
            this.fctEnvoyerListe.Name = StringTable.OpenLinkName();
            this.fctEnvoyerListe.Size = new System.Drawing.Size(100, 17);
            this.fctEnvoyerListe.TabIndex = 2;
            this.fctEnvoyerListe.TabStop = true;
            this.fctEnvoyerListe.Text = StringTable.OpenText();
            this.fctEnvoyerListe.Click += new System.EventHandler(this.OnOpenClick);
            // 
            // fctRecupererListe
            // 
            this.fctRecupererListe.AutoSize = true;
            this.fctRecupererListe.Location = new System.Drawing.Point(3, 167);
            this.fctRecupererListe.Name = StringTable.SaveLinkName();
            this.fctRecupererListe.Size = new System.Drawing.Size(83, 17);
            this.fctRecupererListe.TabIndex = 3;
            this.fctRecupererListe.TabStop = true;
            this.fctRecupererListe.Text = StringTable.SaveText();
            this.fctRecupererListe.Click += new System.EventHandler(this.OnSaveClick);
            // 
            // fctSupprimerPoints
            // 
            this.fctSupprimerPoints.AutoSize = true;
            this.fctSupprimerPoints.Location = new System.Drawing.Point(3, 431);
            this.fctSupprimerPoints.Name = StringTable.OpenFolderLinkName();
            this.fctSupprimerPoints.Size = new System.Drawing.Size(109, 17);
            this.fctSupprimerPoints.TabIndex = 7;
            this.fctSupprimerPoints.TabStop = true;
            this.fctSupprimerPoints.Text = StringTable.OpenFolderText();
            this.fctSupprimerPoints.Click += new System.EventHandler(this.OnOpenFolderClick);
            // 
            // fctAjouterPoint
            // 
            this.fctAjouterPoint.AutoSize = true;
            this.fctAjouterPoint.Location = new System.Drawing.Point(3, 450);
            this.fctAjouterPoint.Name = StringTable.ChooseFolderLinkName();
            this.fctAjouterPoint.Size = new System.Drawing.Size(95, 17);
            this.fctAjouterPoint.TabIndex = 8;
            this.fctAjouterPoint.TabStop = true;
            this.fctAjouterPoint.Text = StringTable.ChooseFolderText();
            this.fctAjouterPoint.Click += new System.EventHandler(this.OnChooseFolderClick);
            // 
            // fctStopperEleve
            // 
            this.fctStopperEleve.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.fctStopperEleve.ForeColor = System.Drawing.Color.FromArgb(217, 215, 213);
            this.fctStopperEleve.Location = new System.Drawing.Point(3, 110);
            this.fctStopperEleve.Name = StringTable.EntriesHeaderName();
            this.fctStopperEleve.Size = new System.Drawing.Size(207, 14);
            this.fctStopperEleve.TabIndex = 5;
            this.fctStopperEleve.Text = StringTable.EntriesHeaderText();
            //
            // fctInitialiserVitesseDB
            //
            this.fctInitialiserVitesseDB.AutoSize = true;
            this.fctInitialiserVitesseDB.Location = new System.Drawing.Point(3, 245);
            this.fctInitialiserVitesseDB.Name = StringTable.EditLinkName();
            this.fctInitialiserVitesseDB.Size = new System.Drawing.Size(170, 17);
            this.fctInitialiserVitesseDB.TabIndex = 5;
            this.fctInitialiserVitesseDB.TabStop = true;
            this.fctInitialiserVitesseDB.Text = StringTable.EditText();
            this.fctInitialiserVitesseDB.Click += new System.EventHandler(this.OnEditClick);
            // 
            // fctPresenterVitesseDB
            // 
            this.fctPresenterVitesseDB.AutoSize = true;
            this.fctPresenterVitesseDB.Location = new System.Drawing.Point(3, 225);
            this.fctPresenterVitesseDB.Name = StringTable.AddLinkName();
            this.fctPresenterVitesseDB.Size = new System.Drawing.Size(181, 17);
            this.fctPresenterVitesseDB.TabIndex = 5;
            this.fctPresenterVitesseDB.TabStop = true;
            this.fctPresenterVitesseDB.Text = StringTable.AddText();
            this.fctPresenterVitesseDB.Click += new System.EventHandler(this.OnAddClick);
            // 
            // fctIgnorerCapteur
            // 
            this.fctIgnorerCapteur.AutoSize = true;
            this.fctIgnorerCapteur.Location = new System.Drawing.Point(3, 285);
            this.fctIgnorerCapteur.Name = StringTable.HintLabelName();
            this.fctIgnorerCapteur.Size = new System.Drawing.Size(207, 17);
            this.fctIgnorerCapteur.TabIndex = 9;
            this.fctIgnorerCapteur.Text = StringTable.HintText();
            this.fctIgnorerCapteur.TextAlign = ContentAlignment.MiddleLeft;
            this.fctIgnorerCapteur.TextKind = ContentAlignmentKind.MiddleLeft;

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
            this.tlpOption.Controls.Add(this.lblSeparateur, 3, 1);
            this.tlpOption.Controls.Add(this.btnAlerteEchelle, 2, 1);
            this.tlpOption.Controls.Add(this.ztbAdresseValeurs, 1, 1);
            this.tlpOption.Controls.Add(this.lblUniteParametres, 0, 1);
            this.tlpOption.Controls.Add(this.operAjouterIntervalle, 3, 2);
            this.tlpOption.Controls.Add(this.ztbIntervalleValeurs, 1, 2);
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

            // ztbAdresseValeurs
            this.ztbAdresseValeurs.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ztbAdresseValeurs.AutoValidate = AutoValidate.EnablePreventFocusChange;
            this.ztbAdresseValeurs.Location = new System.Drawing.Point(143, 30);
            this.ztbAdresseValeurs.Margin = new System.Windows.Forms.Padding(3);
            this.ztbAdresseValeurs.Name = StringTable.ScaleBoxName();
            this.ztbAdresseValeurs.Size = new System.Drawing.Size(160, 24);
            this.ztbAdresseValeurs.TabIndex = 6;
            this.ztbAdresseValeurs.TextSize = ControlSize.Large;
            this.ztbAdresseValeurs.Mode = TextBoxMode.Decimal;
            this.ztbAdresseValeurs.AddCommitHandler(new EventHandler(this.OnScaleCommitted));

            // lblUniteParametres
            this.lblUniteParametres.AutoSize = true;
            this.lblUniteParametres.Dock = DockStyle.Left;
            this.lblUniteParametres.Location = new System.Drawing.Point(3, 30);
            this.lblUniteParametres.Name = StringTable.ScaleLabelName();
            this.lblUniteParametres.Size = new System.Drawing.Size(109, 26);
            this.lblUniteParametres.TabIndex = 5;
            this.lblUniteParametres.Text = StringTable.ScaleLabelText();
            this.lblUniteParametres.TextAlign = ContentAlignment.MiddleLeft;
            this.lblUniteParametres.TextKind = ContentAlignmentKind.MiddleLeft;

            // operAjouterIntervalle
            this.operAjouterIntervalle.AutoSize = true;
            this.operAjouterIntervalle.Dock = DockStyle.Left;
            this.operAjouterIntervalle.Location = new System.Drawing.Point(369, 60);
            this.operAjouterIntervalle.Name = StringTable.EntryInfoName();
            this.operAjouterIntervalle.Size = new System.Drawing.Size(37, 26);
            this.operAjouterIntervalle.TabIndex = 4;
            this.operAjouterIntervalle.Text = StringTable.CachedText109();
            this.operAjouterIntervalle.TextAlign = ContentAlignment.MiddleLeft;
            this.operAjouterIntervalle.TextKind = ContentAlignmentKind.MiddleLeft;

            // ztbIntervalleValeurs
            this.ztbIntervalleValeurs.Location = new System.Drawing.Point(143, 60);
            this.ztbIntervalleValeurs.Margin = new System.Windows.Forms.Padding(3);
            this.ztbIntervalleValeurs.Name = StringTable.EntryBoxName();
            this.ztbIntervalleValeurs.Size = new System.Drawing.Size(160, 24);
            this.ztbIntervalleValeurs.TabIndex = 2;
            this.ztbIntervalleValeurs.TextAlignment = ContentAlignmentKind.TopLeft;
            this.ztbIntervalleValeurs.TextSize = ControlSize.Large;
            this.ztbIntervalleValeurs.Mode = TextBoxMode.Decimal;
            this.ztbIntervalleValeurs.IsReadOnly = true;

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

            // lblSeparateur
            this.lblSeparateur.AutoSize = true;
            this.lblSeparateur.Dock = DockStyle.Left;
            this.lblSeparateur.Location = new System.Drawing.Point(369, 30);
            this.lblSeparateur.Name = StringTable.RangeLabelName();
            this.lblSeparateur.Size = new System.Drawing.Size(84, 26);
            this.lblSeparateur.TabIndex = 9;
            this.lblSeparateur.Text = StringTable.RangeLabelText();
            this.lblSeparateur.TextAlign = ContentAlignment.MiddleLeft;
            this.lblSeparateur.TextKind = ContentAlignmentKind.MiddleLeft;

            // 
            // PageEditorForm
            // 
            this.Controls.Add(this.tlpPage);
            this.Name = StringTable.PageName();
            this.PageTitle = StringTable.PageShortTitle();
            this.Controls.SetChildIndex(this.tlpPage, 0);
            this.tlpPage.ResumeLayout(false);
            this.tlpPage.PerformLayout();
            this.tlpPointsOutils.ResumeLayout(false);
            this.tlpPointsOutils.PerformLayout();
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

        private void EditEntry(ListViewItem item)
        {
            if (item == null) return;

            string state = item.SubItems[6].Text;
            if (state == StringTable.CachedText95()) return;
            if (state == StringTable.CachedText96()) return;
            if (state == StringTable.CachedText93()) return;

            string name = item.SubItems[1].Text;
            CatalogEntry entry = ConfigurationHelper.PrimaryCache.Entries.FindByKey(name);
            if (entry == null) return;

            CatalogEntry copy = new CatalogEntry(entry);
            EditDialog dialog = new EditDialog(copy, ConfigurationHelper.PrimaryCache.ProfileName);
            DialogResult answer = dialog.ShowDialog(AppBranding.GetMainWindow());
            if (DialogResult.OK == answer)
            {
                // The tag marking a changed entry is set only when the edit differs from the
                // original, so confirming without changes leaves the entry unmodified.
                if (!entry.Equals(copy)) entry.SetTag(StringTable.CachedText98());
                entry.SetIdent(copy.GetIdent());
                entry.SetFactorPpm(copy.GetFactorPpm());
                entry.SetFactorMgm3(copy.GetFactorMgm3());
            }
            RefreshList(false);
        }

        private void AddEntry()
        {
            List<string> names = ConfigurationHelper.PrimaryCache.Entries
                .Where(entry => entry.GetDisplay().StartsWith(StringTable.NewEntryPrefix()))
                .Select(entry => entry.GetDisplay())
                .ToList();

            // First candidate name uses number 1; it is used only when no existing entry starts
            // with the new-entry prefix.
            string name = string.Format(StringTable.NewEntryNameFormat(), 1);
            int last;
            if (0 < names.Count)
            {
                // Takes the highest of the numbers after the first space of the prefixed names; a
                // name without a space or a number there makes this throw.
                last = names.Max(n => int.Parse(n.Split(new char[] { ' ' })[1]));
                name = string.Format(StringTable.NewEntryNameFormat(), last + 1);
            }

            CatalogEntry newEntry = new CatalogEntry(name, name, 1f, 1f, null, null, null, null);
            EditDialog dialog = new EditDialog(newEntry, ConfigurationHelper.PrimaryCache.ProfileName);
            DialogResult answer = dialog.ShowDialog(AppBranding.GetMainWindow());
            if (DialogResult.OK == answer)
            {
                ConfigurationHelper.PrimaryCache.Entries.Add(newEntry);
                RefreshList(true);
                lstPoints.SelectEntry(newEntry);
            }
        }

        private void ShowEntryMenu()
        {
            ContextMenuStrip menu = CreateContextMenu();
            foreach (CatalogEntry entry in ConfigurationHelper.PrimaryCache.Entries)
            {
                // Entries carrying the unused tag are not offered as the active entry.
                if (StringTable.CachedText38() == entry.GetTag()) continue;

                ToolStripMenuItem item = new ToolStripMenuItem();
                item.Text = entry.GetIdent() + StringTable.CachedText242() + entry.GetDisplay() + StringTable.MenuCategorySeparator() + entry.GetFactorPpm() + StringTable.CachedText243();
                item.Tag = entry.GetDisplay();
                item.Click += new EventHandler(OnEntryMenuItemClick);
                menu.Items.Add(item);
            }
            // Caps the menu at about twenty items tall so a long catalogue scrolls instead of
            // running off screen. Indexing item zero throws when every entry is tagged unused and
            // the menu is empty.
            menu.MaximumSize = new Size(0, (int)(20.8f * menu.Items[0].Height));
            this.ShowContextMenu(menu, btnChoisirEntree);
        }

        private void ApplyScale()
        {
            try
            {
                bool valid = true;
                string text = ztbAdresseValeurs.Text;
                double scale;
                // The scale is accepted only if it parses, rounded to the allowed number of
                // decimals, and lies in the secondary range; otherwise the warning button shows
                // and the stored value is left unchanged.
                valid &= UiHelpers.TryParseRounded(text, ConfigurationHelper.ScaleDecimals, out scale);
                valid &= ConfigurationHelper.IsWithinToleranceRange(scale);
                btnAlerteEchelle.Visible = !valid;
                if (valid) ConfigurationHelper.ActiveSettings().Scale = scale;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
        }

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
                string folder = DataFolder;
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.AddExtension = false;
                string filter = StringTable.FileFilterStart() + FileExtension + StringTable.FileFilterMiddle() + FileExtension;
                dialog.Filter = filter;
                dialog.Title = StringTable.OpenDialogTitle();
                dialog.InitialDirectory = folder;
                DialogResult answer = dialog.ShowDialog(AppBranding.GetMainWindow());
                if (DialogResult.OK != answer) return;

                string fileName = dialog.FileName;
                XDocument document;
                // The same name and number are used when saving, so files written by SaveFile can
                // be read back here.
                if (!XmlStorage.TryLoad(fileName, StringTable.CachedText0(), 117971333u, out document))
                {
                    ShowError(StringTable.LoadFailedMessage());
                    return;
                }

                string title;
                bool enabled;
                double scale;
                ConfigurationHelper.PrimaryCache.ParseDocument(document, StringTable.CachedText38(), out title, out enabled, out scale, ConfigurationHelper.PrimaryCache.ProfileName);
                // Files without a title select the default entry.
                string selected = title ?? ConfigurationHelper.DefaultEntry.GetDisplay();
                ConfigurationHelper.ActiveSettings().SetTitle(selected);
                ConfigurationHelper.ActiveSettings().Enabled = enabled;
                ConfigurationHelper.ActiveSettings().Scale = scale;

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
                // Without a device session the identifier part is left empty in the suggested
                // name.
                string suggestedName = StringTable.ExportFilePrefix() + BaseForm.Device?.GetSession().GetName() + StringTable.ExportFileSeparator() + FileExtension;
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.AddExtension = false;
                string filter = StringTable.FileFilterStart() + FileExtension + StringTable.FileFilterMiddle() + FileExtension;
                dialog.Filter = filter;
                dialog.Title = StringTable.SaveDialogTitle();
                dialog.InitialDirectory = DataFolder;
                dialog.FileName = suggestedName;
                DialogResult answer = dialog.ShowDialog(AppBranding.GetMainWindow());
                if (DialogResult.OK != answer) return;

                string fileName = dialog.FileName;
                XDocument document = ConfigurationHelper.PrimaryCache.BuildDocument(ConfigurationHelper.ActiveSettings().Title());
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
            PathLauncher.TryOpenDirectory(DataFolder);
        }

        private void ChooseFolder()
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.SelectedPath = DataFolder;
            if (DialogResult.OK == dialog.ShowDialog())
            {
                DataFolder = dialog.SelectedPath;
            }
        }

        private void Upload()
        {
            if (BaseForm.Device == null) return;
            if (ConfigurationHelper.PrimaryCache == null) return;

            BaseForm.Device.SetTimeout(10000u);
            DeviceSession session = BaseForm.Device;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                bool restart = false;
                // Writing the catalogue can take long, so the timeout is raised to 60 s for this
                // step and set back to 10 s in the finally block.
                if (ConfigurationHelper.PrimaryCache.HasChanges)
                {
                    ShowStatus(StringTable.WritingEntriesMessage());
                    restart = true;
                    session.SetTimeout(60000u);
                    ConfigurationHelper.PrimaryCache.WriteDocument(session);
                    ShowStatus(StringTable.EntriesWrittenMessage());
                }

                ShowStatus(StringTable.WritingSettingsMessage());
                // A restart is proposed if either the catalogue or settings with pending changes
                // were written.
                restart |= ConfigurationHelper.ActiveSettings().HasPendingChanges();
                ConfigurationHelper.ActiveSettings().SaveTo(session);
                RefreshAll();

                if (restart)
                {
                    // When the user accepts the options dialog the session is shut down and both
                    // caches dropped, so the page reloads from the device on next preparation.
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
                // After a failed write the cache contents no longer match the device, so both are
                // dropped to force a fresh read.
                ConfigurationHelper.SetActiveSettings(null);
                ConfigurationHelper.PrimaryCache = null;
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
            finally
            {
                session.SetTimeout(10000u);
                Cursor.Current = Cursors.Default;
            }
        }

        private void ResetDevice()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                BaseForm.Device.SetTimeout(10000u);
                DeviceSession session = BaseForm.Device;

                ShowStatus(StringTable.ResettingMessage());
                // The cache is discarded right after clearing so the next refresh reads the reset
                // catalogue back from the device.
                ConfigurationHelper.PrimaryCache.ClearPendingState(session);
                ConfigurationHelper.PrimaryCache = null;

                // Settings are read from the device only when none are held, so that the defaults
                // below are written over a loaded document.
                if (ConfigurationHelper.ActiveSettings()?.HasDocument() != true)
                {
                    ConfigurationHelper.SetActiveSettings(new ConfigDocument());
                    ConfigurationHelper.ActiveSettings().LoadFrom(session);
                }
                ConfigurationHelper.ActiveSettings().SetTitle(CatalogEntry.CreateDefault().GetDisplay());
                ConfigurationHelper.ActiveSettings().Enabled = EntryStore.IsFeatureEnabled;
                ConfigurationHelper.ActiveSettings().Scale = EntryStore.DefaultScale;
                ConfigurationHelper.ActiveSettings().SaveTo(session);
                // Dropping the settings makes the next refresh reread what the device now holds.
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

                ConnectionAddress = dialog.GetSelectedDevice().GetPortName();
                SessionBaudRate = dialog.GetBaudRate();
                // The timeout comes from the previous connection settings, not from the dialog.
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
                Logger.LogException(ex);
                ShowError(ex.Message);
                BaseForm.Device?.Shutdown();
                BaseForm.Device = null;
            }
        }

        protected override void PrepareSession()
        {
            BaseForm.Device.SetTimeout(10000u);
            DeviceSession session = BaseForm.Device;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ShowStatus(StringTable.ReadingDeviceMessage());
                session.ReadName();

                // An empty memory map is rebuilt before any settings or entries are read from the
                // session.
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

                if (!ConfigurationHelper.HasCachesLoaded)
                {
                    ShowStatus(StringTable.ReadingEntriesMessage());
                    ConfigurationHelper.PrimaryCache = new EntryStore();
                    ConfigurationHelper.PrimaryCache.LoadDocument(session);
                    ShowStatus(string.Concat(StringTable.EntriesReadPrefix(), ConfigurationHelper.PrimaryCache.Entries.Count.ToString(), StringTable.EntriesReadSuffix()));
                }

                // Entry definitions for the device profile are applied on every preparation,
                // including when the caches were already loaded.
                EntryBuilder builder = new EntryBuilder();
                builder.WithCatalog(AppConfig.GetDefaults());
                ConfigurationHelper.PrimaryCache.ApplyLookup(builder.WithProfile(ConfigurationHelper.PrimaryCache.ProfileName));

                lstPoints.Reset();
                RefreshList(true);
                UpdateControls();
                ShowSettingsValues();
            }
            catch (Exception ex)
            {
                // Any failure while reading leaves no half-loaded cache behind.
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
                int limit = 100;
                int used = UsedEntryCount;
                // The device holds at most 100 entries in use; the browser is told how many slots
                // remain, for example 100 - 73 = 27.
                int available = limit - used;
                EntryBrowserForm browser = new EntryBrowserForm(TemplatePath, ConfigurationHelper.PrimaryCache.ProfileName, available);
                DialogResult answer = browser.ShowDialog(AppBranding.GetMainWindow());
                if (DialogResult.OK != answer) return;

                Cursor.Current = Cursors.WaitCursor;
                string importedTag = StringTable.CachedText97();
                XmlItemList imported = browser.GetSelectedEntries.Entries;
                imported.ForEach(entry => entry.SetTag(importedTag));

                // The fallback store is thrown away after the merge, so imported entries are kept
                // only when a cache is loaded.
                XmlItemList entries = (ConfigurationHelper.PrimaryCache ?? new EntryStore()).Entries;
                entries.MergeFrom(imported);

                string format = StringTable.ImportedMessageFormat();
                // The second figure is the growth of the used count from before the merge; entries
                // tagged unused are not counted.
                ShowStatus(string.Format(format, imported.Count, UsedEntryCount - used));
                RefreshList(true);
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
                foreach (ListViewItem item in lstPoints.SelectedItems)
                {
                    string name = item.SubItems[1].Text;
                    CatalogEntry entry = ConfigurationHelper.PrimaryCache.Entries.FindByKey(name);
                    if (entry == null) continue;

                    string tag = entry.GetTag();
                    // The active entry and the standard entry are never deleted, even when
                    // selected.
                    if (activeTag == tag) continue;
                    if (standardTag == tag) continue;

                    // Only entries that were imported in this session are dropped from the cache
                    // outright; any other deleted entry stays in the list, tagged unused, so the
                    // device learns of the deletion on upload.
                    removed |= importedTag == tag;
                    entry.SetTag(unusedTag);
                    count++;
                    // Removing here while iterating SelectedItems is allowed because the loop
                    // walks the list view's items, not the cache collection.
                    if (importedTag == tag) ConfigurationHelper.PrimaryCache.Entries.Remove(entry);
                }

                // The list is rebuilt from scratch only when an entry left the collection;
                // otherwise a redraw of the changed tags is enough.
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
            // Runs first so that a dropped connection clears the caches before the flags below are
            // computed from them.
            CheckConnection();

            DeviceSession session = BaseForm.Device;
            bool connected = session != null && session.IsOpen();
            bool loaded = ConfigurationHelper.PrimaryCache != null;
            bool ready = ConfigurationHelper.PrimaryCache?.HasWorkingDocument ?? false;
            ready &= ConfigurationHelper.ActiveSettings()?.HasDocument() ?? false;
            bool modified = ConfigurationHelper.PrimaryCache?.HasChanges ?? false;
            modified |= ConfigurationHelper.ActiveSettings()?.IsModified() ?? false;
            // While the option is enabled, catalogue editing is locked and only the scale box is
            // editable; with it off the reverse holds.
            bool enabled = ready && (ConfigurationHelper.ActiveSettings()?.Enabled ?? false);

            this.SetConnectionCaption(connected ? StringTable.ConnectedStatus() : StringTable.DisconnectedStatus());
            lblStatut.ForeColor = modified ? Color.DarkRed : Color.Black;
            lblStatut.Text = BuildStatusText(modified);

            // Upload is offered only when something changed and the scale value passed validation;
            // the visible warning button marks a rejected scale.
            fctDupliquerPoint.Enabled = modified && !btnAlerteEchelle.Visible;
            fctDernierPoint.Enabled = connected;
            fctEnvoyerListe.Enabled = loaded;
            fctRecupererListe.Enabled = loaded;
            fctInverserSens.Enabled = loaded;

            bool canAdd = false;
            if (ready)
            {
                ConfigDocument settings = ConfigurationHelper.ActiveSettings();
                CatalogEntry entry = ConfigurationHelper.PrimaryCache.Entries.FindByKey(settings.Title());
                // When the settings name an entry the cache no longer holds, the settings are
                // silently repointed to the default entry, which marks them modified.
                if (entry == null)
                {
                    settings.SetTitle(ConfigurationHelper.DefaultEntry.GetDisplay());
                    entry = ConfigurationHelper.PrimaryCache.Entries.FindByKey(settings.Title());
                }
                operAjouterIntervalle.Text = string.Concat(new string[] { StringTable.EntryInfoPrefix(), entry.GetDisplay(), StringTable.EntryInfoSeparator(), entry.GetFactorPpm(), StringTable.EntryInfoDetailsSeparator(), entry.GetFactorMgm3() });
                ztbIntervalleValeurs.Text = entry.GetIdent();

                XmlItemList unused = ConfigurationHelper.PrimaryCache.FilterEntriesByValue(StringTable.CachedText38());
                int used = ConfigurationHelper.PrimaryCache.Entries.Count - unused.Count;
                // Adding and importing are allowed while fewer than 100 entries are in use; at 100
                // both commands are disabled.
                canAdd = 100 > used;
                int limit = 100;
                int count = UsedEntryCount;
                grpListing.Caption = string.Format(StringTable.EntryCountFormat(), count, limit);
                // Overwritten a few lines below by the enabled flag, which also requires the page
                // to be ready.
                ztbAdresseValeurs.Enabled = ConfigurationHelper.ActiveSettings().Enabled;
            }

            fctMemoriserEleve.Enabled = ready && canAdd && !enabled;
            fctPresenterVitesseDB.Enabled = ready && canAdd && !enabled;
            fctDemarrerEleve.Enabled = ready && HasDeletableSelection && !enabled;
            fctInitialiserVitesseDB.Enabled = ready && IsSingleEditableSelection && !enabled;
            tlpContenu.Enabled = loaded;
            grpListing.Enabled = !enabled;
            ztbIntervalleValeurs.Enabled = !enabled;
            btnChoisirEntree.Enabled = !enabled;
            operAjouterIntervalle.Enabled = !enabled;
            ztbAdresseValeurs.Enabled = enabled;
            lblSeparateur.Enabled = enabled;
        }

        private void RefreshList(bool refresh)
        {
            string standardTag = StringTable.CachedText91();
            string activeTag = StringTable.CachedText90();
            string importedTag = StringTable.CachedText97();

            // Tags are reapplied on every refresh so the standard and active markers follow the
            // current title; the active tag is set last so it wins when the title is the standard
            // entry.
            ConfigurationHelper.PrimaryCache.FillMissingValues(importedTag, true);
            ConfigurationHelper.PrimaryCache.SetEntryValue(CatalogEntry.CreateDefault().GetDisplay(), standardTag, true);
            ConfigurationHelper.PrimaryCache.SetEntryValue(ConfigurationHelper.ActiveSettings().Title(), activeTag, true);
            lstPoints.ShowEntries(ConfigurationHelper.PrimaryCache.Entries, refresh);
            lstPoints.UpdateColumns();
        }

        private void ShowSettingsValues()
        {
            string format = ConfigurationHelper.FixedPointFormat(ConfigurationHelper.ScaleDecimals);
            // The scale is shown with the invariant culture, matching the decimal separator that
            // the scale box parses.
            ztbAdresseValeurs.Text = ConfigurationHelper.ActiveSettings().Scale.ToString(format, invariantFormat);
            chkActiver.Checked = ConfigurationHelper.ActiveSettings().Enabled;

            Range<double> range = ConfigurationHelper.CurrentSettings().ToleranceRange;
            lblSeparateur.Text = range.Minimum().ToString(format, invariantFormat) + StringTable.RangeSeparator() + range.Maximum().ToString(format, invariantFormat);
        }

        private void CheckConnection()
        {
            bool open = BaseForm.Device?.IsOpen() ?? false;
            wasConnected |= open;
            // The connection-lost path runs once per drop: the flag is cleared here and set again
            // only after the device is seen open.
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

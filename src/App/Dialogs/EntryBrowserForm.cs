/*
 * Dialog that lists the catalog entries of one named session and lets the user pick some of them.
 * The constructor loads entries from the session file, or from the defaults when the file is
 * absent, keeps those matching the session name in the all-entries store and shows them.
 * Filtering, sorting and the OK handler all work on that store: OnFilter re-filters it by session
 * name and typed text, OnSort reorders it through UiHelpers, and OK copies the chosen rows into
 * the selected-entries store before closing. UpdateStatus ties the OK button to the row limit and
 * reports counts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using App;
using App.Balance;
using App.Diagnostics;
using App.Hosting;
using App.Shared;
using Core;

namespace App.Dialogs
{
    /// <summary>Display and select extant sessions</summary>
    public partial class EntryBrowserForm : DialogBase
    {
        #region Constructors
        /// <summary>Constructor</summary>
        /// <param name="sessionFile"></param>
        /// <param name="strSessionName"></param>
        /// <param name="maximumDevices"></param>
        public EntryBrowserForm(string sessionFile, string strSessionName, int maximumDevices = 10)
        {
            InitializeComponent();

            Text = AppBranding.ApplicationTitle();
            Icon = AppBranding.ApplicationIcon();
            // This replaces the field initializer's 10; the field is readonly, so the constructor
            // is the only place the limit can change.
            rowSelectionLimit = maximumDevices;
            // strSessionPrefix already holds its value here because field initializers run before
            // the constructor body.
            ShowStatus(strSessionPrefix);
            sessionName = strSessionName;
            AutoSize = true;
            tableLayoutPanel.AutoSize = false;

            EntryBuilder sessionDevices = new EntryBuilder();

            // A missing file falls back to the built-in defaults; when the file exists, anything
            // LoadFromFile throws leaves the constructor, since nothing here catches it.
            if (!File.Exists(sessionFile)) sessionDevices.InitData(AppConfig.GetDefaults());
            else
                sessionDevices.LoadFromFile(sessionFile);

            // Only entries matching the session name are kept; with no matches the list shows the
            // NoDevices empty text.
            List<CatalogEntry> devices = sessionDevices.FilterByName(strSessionName).Records();

            //  Create a list of configuration objects found
            GetAllEntries.Entries.Clear();
            GetAllEntries.Entries.AddRange(devices);

            listViewSessionRows.UseProgressIndicator(false);
            listViewSessionRows.SetEmptyText(Resources.NoDevices);

            // Populate the item collection with this configuration.
            PopulateListView(devices, true);
        }
        #endregion Constructors

        #region Methods
        protected override void OnLoaded()
        {
            base.OnLoaded();
        }

        /// <summary>
        /// Cancel reopens the profile menu through populateSessions instead of closing the dialog;
        /// InitializeComponent starts the button hidden.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e) => populateSessions();

        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (listViewSessionRows.SelectedItems != null)
            {
                foreach (ListViewItem item in listViewSessionRows.SelectedItems)
                {
                    // Sub-item 1 holds the key used to look up the entry in the all-entries store;
                    // rows whose key is not found are skipped.
                    string strDeviceId = item.SubItems[1].Text;
                    CatalogEntry deviceItem = GetAllEntries.Entries.FindByKey(strDeviceId);
                    if (deviceItem == null) continue;
                    // Entries are appended without clearing first, so the store keeps anything
                    // added earlier; the row limit is applied through OK's enabled state in
                    // UpdateStatus, not here.
                    GetSelectedEntries.Entries.Add(deviceItem);
                }
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void OnFilter(object sender, EventArgs e)
        {
            ValueTextBox filterBox = sender as ValueTextBox;
            // The store's entries are copied into a new builder, which is narrowed first by
            // session name and then by the typed text across all fields.
            EntryBuilder allEntries = new EntryBuilder();
            allEntries.Records().AddRange(GetAllEntries.Entries);
            EntryBuilder filtered = allEntries.FilterByName(sessionName).FilterAnyField(filterBox.Text);
            PopulateListView(filtered.Records(), true);
        }

        private void OnEnter(object sender, EventArgs e)
        {
            ValueTextBox sender1 = sender as ValueTextBox;
            // Clears the placeholder text set in InitializeComponent on first focus and then
            // unsubscribes, so later visits keep what the user typed.
            sender1.ResetText();
            sender1.Enter -= new System.EventHandler(this.OnEnter);
        }

        /// <summary>Sort the list view according to the clicked header</summary>
        private void OnSort(object sender, MouseEventArgs e) => UiHelpers.ShowSortMenu(listViewSessionRows, e, GetAllEntries.Entries);
        #endregion Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            //  Ensure to inherit from the base class method
            base.Dispose(disposing);
        }

        /// <summary>
        /// Update the status text to match the selection
        /// </summary>
        protected override void UpdateStatus()
        {
            ListView.SelectedListViewItemCollection selectedRows = listViewSessionRows.SelectedItems;
            // OK stays enabled up to and including the limit: with a limit of 10, ten selected
            // rows allow OK and eleven disable it, while zero rows also allow it.
            buttonOk.Enabled = (null != selectedRows && !(selectedRows.Count > rowSelectionLimit));
            // The status is built in order from the prefix, a cached text, the session name, the
            // selected count against the limit, and the number of entries in the store.
            string status = string.Concat(strSessionPrefix, StringTable.CachedText149(), sessionName);
            status += string.Format(Resources.RowCountFormat, selectedRows?.Count ?? 0, rowSelectionLimit);
            status = string.Concat(status, string.Format(Resources.StatusItemsFormat, GetAllEntries?.Entries?.Count ?? 0));
            ShowStatus(status);
        }

        /// <summary> All entries</summary>
        public EntryStore GetAllEntries { get { return allEntries; } }

        /// <summary> Selected entries</summary>
        public EntryStore GetSelectedEntries { get { return selectedEntries; } }

        /// <summary> All entries</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly EntryStore allEntries = new EntryStore();
        /// <summary> Selected entries</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly EntryStore selectedEntries = new EntryStore();
        /// <summary> Maximum selectable rows</summary>
        private readonly int rowSelectionLimit = 10;

        #region Form Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        // Localisable properties and fields
        private string strSessionPrefix = Resources.StatusSessionPrefix;
        /// <summary>
        /// The constructor overwrites this with its session name argument before any filtering
        /// reads it.
        /// </summary>
        private string sessionName = StringTable.CachedText84();

        /// <summary>Required designer variable.</summary>
        private void InitializeComponent()
        {
            tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            labelUsername = new LabelControl();
            buttonOk = new ActionButton();
            progressBarDevicesLoaded = new System.Windows.Forms.ProgressBar();
            buttonCancel = new ActionButton();
            listViewSessionRows = new EntryListView();
            Sessions = new ValueTextBox();
            buttonViewSelected = new LabelControl();
            tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel
            this.tableLayoutPanel.ColumnCount = 4;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel.Controls.Add(this.labelUsername, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.buttonOk, 3, 4);
            this.tableLayoutPanel.Controls.Add(this.progressBarDevicesLoaded, 0, 5);
            this.tableLayoutPanel.Controls.Add(this.buttonCancel, 3, 0);
            this.tableLayoutPanel.Controls.Add(this.listViewSessionRows, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.Sessions, 2, 0);
            this.tableLayoutPanel.Controls.Add(this.buttonViewSelected, 2, 4);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 37);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.Padding = new System.Windows.Forms.Padding(16, 16, 16, 8);
            this.tableLayoutPanel.RowCount = 6;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(884, 492);
            this.tableLayoutPanel.TabIndex = 2;
            // 
            // labelUsername
            // 
            this.labelUsername.AutoSize = true;
            this.labelUsername.Location = new System.Drawing.Point(19, 19);
            this.labelUsername.Name = "labelUsername";
            this.labelUsername.Padding = new System.Windows.Forms.Padding(4, 2, 3, 2);
            this.labelUsername.Size = new System.Drawing.Size(61, 21);
            this.labelUsername.TabIndex = 7;
            this.labelUsername.Text = Resources.FilterLabel;
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(725, 442);
            this.buttonOk.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(140, 32);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "O&K";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // progressBarDevicesLoaded
            // 
            this.tableLayoutPanel.SetColumnSpan(this.progressBarDevicesLoaded, 3);
            this.progressBarDevicesLoaded.Dock = System.Windows.Forms.DockStyle.Top;
            this.progressBarDevicesLoaded.Location = new System.Drawing.Point(19, 479);
            this.progressBarDevicesLoaded.MarqueeAnimationSpeed = 20;
            this.progressBarDevicesLoaded.Name = "progressBarDevicesLoaded";
            this.progressBarDevicesLoaded.Size = new System.Drawing.Size(700, 2);
            this.progressBarDevicesLoaded.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBarDevicesLoaded.TabIndex = 2;
            this.progressBarDevicesLoaded.Visible = false;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(725, 19);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(140, 32);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.Visible = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // listViewSessionRows
            // 
            this.listViewSessionRows.AllowColumnReorder = true;
            this.listViewSessionRows.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tableLayoutPanel.SetColumnSpan(this.listViewSessionRows, 4);
            this.listViewSessionRows.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewSessionRows.Font = new System.Drawing.Font("Trebuchet MS", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.listViewSessionRows.ForeColor = System.Drawing.Color.Black;
            this.listViewSessionRows.FullRowSelect = true;
            this.listViewSessionRows.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewSessionRows.UseProgressIndicator(false);
            this.listViewSessionRows.HideSelection = false;
            this.listViewSessionRows.SetEmptyText(StringTable.CachedText89());
            this.listViewSessionRows.Location = new System.Drawing.Point(19, 65);
            this.listViewSessionRows.Name = "listViewSessionRows";
            this.listViewSessionRows.SetSortOrder(System.Windows.Forms.SortOrder.None);
            this.listViewSessionRows.ShowItemToolTips = true;
            this.listViewSessionRows.SetSortMode(ListSortMode.None);
            this.listViewSessionRows.Size = new System.Drawing.Size(846, 363);
            this.listViewSessionRows.SetSortColumn(0);
            this.listViewSessionRows.TabIndex = 3;
            this.listViewSessionRows.UseCompatibleStateImageBehavior = false;
            this.listViewSessionRows.View = System.Windows.Forms.View.Details;
            this.listViewSessionRows.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnSort);
            // 
            // Sessions
            this.Sessions.Location = new System.Drawing.Point(96, 19);
            this.Sessions.Margin = new System.Windows.Forms.Padding(3);
            this.Sessions.Name = "Sessions";
            this.Sessions.Size = new System.Drawing.Size(200, 24);
            this.Sessions.TabIndex = 4;
            this.Sessions.Text = "Filter...";
            this.Sessions.TextSize = ControlSize.Normal;
            this.Sessions.Mode = TextBoxMode.Filter;
            this.Sessions.AddCommitHandler(new System.EventHandler(this.OnFilter));
            this.Sessions.Enter += new System.EventHandler(this.OnEnter);
            // 
            // buttonViewSelected
            // 
            this.buttonViewSelected.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
            | System.Windows.Forms.AnchorStyles.Left;
            this.buttonViewSelected.AutoSize = true;
            this.buttonViewSelected.Location = new System.Drawing.Point(96, 442);
            this.buttonViewSelected.Name = "buttonViewSelected";
            this.buttonViewSelected.Size = new System.Drawing.Size(178, 33);
            this.buttonViewSelected.TabIndex = 10;
            this.buttonViewSelected.Text = "View selected...";
            this.buttonViewSelected.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonViewSelected.TextKind = ContentAlignmentKind.Caption;
            // 
            // SessionRowSelection
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(884, 561);
            this.Controls.Add(this.tableLayoutPanel);
            ShowStatus(Resources.StatusSessionPrefix);
            this.MaximumSize = new System.Drawing.Size(1000, 600);
            this.MinimumSize = new System.Drawing.Size(700, 500);
            this.Name = "SessionRowSelection";
            this.ShowInTaskbar = false;
            this.Text = Resources.SessionsTitle;
            base.ShowFooter = true;
            ShowHeader = false;
            this.Controls.SetChildIndex(this.tableLayoutPanel, 0);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Windows Form Designer generated code
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private ActionButton buttonOk;
        private ActionButton buttonCancel;
        private System.Windows.Forms.ProgressBar progressBarDevicesLoaded;
        private EntryListView listViewSessionRows;
        private ValueTextBox Sessions;
        private LabelControl labelUsername;
        private LabelControl buttonViewSelected;
    }
}

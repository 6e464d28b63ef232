namespace App.Ports
{
    /// <summary>
    /// Serial port selection form
    /// </summary>
    public partial class ConnectionDialog : global::App.Balance.DialogBase
    {
        private global::System.Windows.Forms.TableLayoutPanel mainLayout;
        private global::App.Model.DeviceListBox deviceList;
        private global::System.Windows.Forms.TableLayoutPanel optionsLayout;
        private global::App.Hosting.LabelControl baudLabel;
        private global::App.Hosting.ValueTextBox baudTextBox;
        private global::App.Diagnostics.ActionButton baudMenuButton;
        private global::App.Hosting.LabelControl modeLabel;
        private global::System.Windows.Forms.RadioButton optionOneRadio;
        private global::System.Windows.Forms.RadioButton optionTwoRadio;
        private global::App.Diagnostics.ActionButton okButton;
        private global::App.Diagnostics.ActionButton refreshButton;
        private global::App.Hosting.HelpLinkLabel defaultBaudLink;
        private global::System.Windows.Forms.ProgressBar progressBar;

        private global::System.ComponentModel.IContainer components = null;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly global::System.Collections.Generic.List<global::App.Hosting.DeviceInfo> devices = new global::System.Collections.Generic.List<global::App.Hosting.DeviceInfo>();

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::App.Hosting.DeviceInfo selectedDevice = null;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::App.Hosting.ConnectionSettings settings = null;

        private global::System.Collections.Generic.List<uint> baudRates = DefaultBaudRates();

        /// <summary>
        /// Initializes a new instance of this form
        /// </summary>
        public ConnectionDialog(global::App.Hosting.ConnectionSettings connectionSettings, global::System.Collections.Generic.List<uint> rates)
        {
            InitializeComponent();

            Text = global::App.Shared.AppBranding.ApplicationTitle();
            Icon = global::App.Shared.AppBranding.ApplicationIcon();

            SetSettings(connectionSettings);
            optionOneRadio.Checked = Settings().IsFlagOne();
            optionTwoRadio.Checked = Settings().IsFlagTwo();

            baudRates = rates;
        }

        protected override void OnLoaded()
        {
            base.OnLoaded();
            global::System.Threading.Tasks.Task.Run(new global::System.Action(ScanDevices));
        }

        private void OnBaudMenuButtonClick(object sender, global::System.EventArgs e)
        {
            var menu = new global::System.Windows.Forms.ContextMenuStrip
            {
                RenderMode   = global::System.Windows.Forms.ToolStripRenderMode.System,
                ShowImageMargin = false,
                Font         = global::App.Diagnostics.FontFactory.Create(global::App.Diagnostics.ControlSize.Medium)
            };

            global::System.Windows.Forms.ToolStripMenuItem item;

            foreach (var rate in baudRates)
            {
                item = new global::System.Windows.Forms.ToolStripMenuItem
                {
                    Text = global::App.Shared.NumberFormatter.Format(rate) + App.StringTable.BaudSuffix(),
                    Tag  = rate
                };
                item.Click += new global::System.EventHandler(OnBaudMenuItemClick);
                menu.Items.Add(item);
            }

            global::App.Shared.UiHelpers.ReleaseWhenClosed(menu, this);

            var position = new global::System.Drawing.Point(baudMenuButton.Width, baudMenuButton.Height + 4);
            menu.Show(baudMenuButton, position, global::System.Windows.Forms.ToolStripDropDownDirection.BelowLeft);
        }

        private void OnDefaultBaudLinkClicked(
            object sender, global::System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            SetBaudRate(1000000);
        }

        private void OnRefreshClick(object sender, global::System.EventArgs e)
        {
            global::System.Threading.Tasks.Task.Run(new global::System.Action(ScanDevices));
        }

        private void OnOkClick(object sender, global::System.EventArgs e)
        {
            var selected = deviceList.SelectedEntry;
            SetSelectedDevice(selected);
            DialogResult = selected == null ? global::System.Windows.Forms.DialogResult.Cancel : global::System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void OnDeviceListDoubleClick(object sender, global::System.EventArgs e)
        {
            if (deviceList.SelectedEntry != null)
            {
                SetSelectedDevice(deviceList.SelectedEntry);
                DialogResult = global::System.Windows.Forms.DialogResult.OK;
                Close();
            }
        }

        private void OnOptionOneChanged(object sender, global::System.EventArgs e)
        {
            Settings().SetFlagOne(optionOneRadio.Checked);
        }

        private void OnOptionTwoChanged(object sender, global::System.EventArgs e)
        {
            Settings().SetFlagTwo(optionTwoRadio.Checked);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            mainLayout = new global::System.Windows.Forms.TableLayoutPanel();
            refreshButton = new global::App.Diagnostics.ActionButton();
            okButton = new global::App.Diagnostics.ActionButton();
            deviceList = new global::App.Model.DeviceListBox();
            optionsLayout = new global::System.Windows.Forms.TableLayoutPanel();
            baudLabel = new global::App.Hosting.LabelControl();
            baudTextBox = new global::App.Hosting.ValueTextBox();
            baudMenuButton = new global::App.Diagnostics.ActionButton();
            modeLabel = new global::App.Hosting.LabelControl();
            optionOneRadio = new global::System.Windows.Forms.RadioButton();
            optionTwoRadio = new global::System.Windows.Forms.RadioButton();
            defaultBaudLink = new global::App.Hosting.HelpLinkLabel();
            progressBar = new global::System.Windows.Forms.ProgressBar();

            mainLayout.SuspendLayout();
            optionsLayout.SuspendLayout();
            this.SuspendLayout();

            mainLayout.ColumnCount = 3;
            mainLayout.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 67.81377f));
            mainLayout.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 32.18623f));
            mainLayout.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle());
            mainLayout.Controls.Add(refreshButton, 1, 1);
            mainLayout.Controls.Add(okButton, 2, 1);
            mainLayout.Controls.Add(deviceList, 0, 0);
            mainLayout.Controls.Add(optionsLayout, 1, 0);
            mainLayout.Controls.Add(progressBar, 0, 2);
            mainLayout.Dock = global::System.Windows.Forms.DockStyle.Fill;
            mainLayout.Location = new global::System.Drawing.Point(0, 37);
            mainLayout.Name = App.StringTable.MainLayoutName();
            mainLayout.Padding = new global::System.Windows.Forms.Padding(16, 16, 16, 8);
            mainLayout.RowCount = 3;
            mainLayout.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 100));
            mainLayout.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            mainLayout.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 8));
            mainLayout.Size = new global::System.Drawing.Size(684, 392);
            mainLayout.TabIndex = 2;

            refreshButton.Dock = global::System.Windows.Forms.DockStyle.Right;
            refreshButton.Location = new global::System.Drawing.Point(418, 342);
            refreshButton.Margin = new global::System.Windows.Forms.Padding(3, 3, 3, 2);
            refreshButton.Name = App.StringTable.RefreshButtonName();
            refreshButton.Size = new global::System.Drawing.Size(120, 32);
            refreshButton.TabIndex = 1;
            refreshButton.Text = App.StringTable.RefreshButtonText();
            refreshButton.Click += new global::System.EventHandler(OnRefreshClick);

            okButton.Location = new global::System.Drawing.Point(544, 342);
            okButton.Margin = new global::System.Windows.Forms.Padding(3, 3, 3, 2);
            okButton.Name = App.StringTable.OkButtonName();
            okButton.Size = new global::System.Drawing.Size(120, 32);
            okButton.TabIndex = 0;
            okButton.Text = App.StringTable.OkText();
            okButton.Click += new global::System.EventHandler(OnOkClick);

            deviceList.AutoSize = true;
            deviceList.HeaderText = App.StringTable.CachedText84();
            deviceList.Dock = global::System.Windows.Forms.DockStyle.Fill;
            deviceList.Location = new global::System.Drawing.Point(19, 24);
            deviceList.Margin = new global::System.Windows.Forms.Padding(3, 8, 3, 8);
            deviceList.Name = App.StringTable.DeviceListName();
            mainLayout.SetRowSpan(deviceList, 2);
            deviceList.Size = new global::System.Drawing.Size(350, 344);
            deviceList.TabIndex = 0;
            deviceList.PlaceholderText = App.StringTable.CachedText84();
            deviceList.SizeKind = global::App.Diagnostics.ControlSize.Medium;
            deviceList.DoubleClick += new global::System.EventHandler(OnDeviceListDoubleClick);

            optionsLayout.AutoSize = true;

            optionsLayout.ColumnCount = 3;
            mainLayout.SetColumnSpan(optionsLayout, 2);
            optionsLayout.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle());
            optionsLayout.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 100F));
            optionsLayout.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Absolute, 32F));
            optionsLayout.Controls.Add(baudLabel, 0, 3);
            optionsLayout.Controls.Add(baudTextBox, 1, 3);
            optionsLayout.Controls.Add(baudMenuButton, 2, 3);
            optionsLayout.Controls.Add(modeLabel, 0, 0);
            optionsLayout.Controls.Add(optionOneRadio, 1, 0);
            optionsLayout.Controls.Add(optionTwoRadio, 1, 1);
            optionsLayout.Controls.Add(defaultBaudLink, 1, 4);
            optionsLayout.Dock = global::System.Windows.Forms.DockStyle.Fill;
            optionsLayout.Location = new global::System.Drawing.Point(375, 19);
            optionsLayout.Name = App.StringTable.OptionsLayoutName();
            optionsLayout.Padding = new global::System.Windows.Forms.Padding(20, 12, 0, 0);
            optionsLayout.RowCount = 6;
            optionsLayout.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            optionsLayout.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            optionsLayout.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 12F));
            optionsLayout.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            optionsLayout.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            optionsLayout.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 100F));
            optionsLayout.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 20F));
            optionsLayout.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 20F));
            optionsLayout.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 20F));
            optionsLayout.Size = new global::System.Drawing.Size(290, 317);
            optionsLayout.TabIndex = 1;

            baudLabel.AutoSize = true;
            baudLabel.Dock = global::System.Windows.Forms.DockStyle.Top;
            baudLabel.Location = new global::System.Drawing.Point(23, 88);
            baudLabel.Margin = new global::System.Windows.Forms.Padding(3, 4, 3, 1);
            baudLabel.Name = App.StringTable.BaudLabelName();
            baudLabel.Size = new global::System.Drawing.Size(76, 20);
            baudLabel.TabIndex = 0;
            baudLabel.Text = App.StringTable.BaudLabelText();
            baudLabel.TextSize = global::App.Diagnostics.ControlSize.Medium;

            baudTextBox.Dock = global::System.Windows.Forms.DockStyle.Top;
            baudTextBox.Location = new global::System.Drawing.Point(105, 85);
            baudTextBox.Name = App.StringTable.BaudTextBoxName();
            baudTextBox.Padding = new global::System.Windows.Forms.Padding(5, 3, 3, 3);
            baudTextBox.Size = new global::System.Drawing.Size(150, 26);
            baudTextBox.TabIndex = 5;
            baudTextBox.Text = App.StringTable.BaudTextBoxText();
            baudTextBox.TextAlignment = global::App.Diagnostics.ContentAlignmentKind.MiddleLeft;
            baudTextBox.TextSize = global::App.Diagnostics.ControlSize.Medium;
            baudTextBox.IsReadOnly = true;

            baudMenuButton.Location = new global::System.Drawing.Point(261, 85);
            baudMenuButton.Name = App.StringTable.BaudMenuButtonName();
            baudMenuButton.Size = new global::System.Drawing.Size(25, 25);
            baudMenuButton.TabIndex = 6;
            baudMenuButton.IconAlignment = global::App.Diagnostics.ContentAlignmentKind.MiddleCenter;
            baudMenuButton.IconKind = global::App.Diagnostics.FontFamilyKind.Symbols;
            baudMenuButton.IconSize = 14F;
            baudMenuButton.IconStyle = global::System.Drawing.FontStyle.Bold;
            baudMenuButton.Click += new global::System.EventHandler(OnBaudMenuButtonClick);

            modeLabel.AutoSize = true;
            modeLabel.Dock = global::System.Windows.Forms.DockStyle.Top;
            modeLabel.Location = new global::System.Drawing.Point(23, 16);
            modeLabel.Margin = new global::System.Windows.Forms.Padding(3, 4, 3, 1);
            modeLabel.Name = App.StringTable.ModeLabelName();
            modeLabel.Size = new global::System.Drawing.Size(76, 20);
            modeLabel.TabIndex = 7;
            modeLabel.Text = App.StringTable.ModeLabelText();
            modeLabel.TextSize = global::App.Diagnostics.ControlSize.Medium;

            optionOneRadio.Dock = global::System.Windows.Forms.DockStyle.Top;
            optionOneRadio.Font = new global::System.Drawing.Font(App.StringTable.CachedText102(), 11.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            optionOneRadio.Location = new global::System.Drawing.Point(108, 15);
            optionOneRadio.Margin = new global::System.Windows.Forms.Padding(6, 3, 3, 3);
            optionOneRadio.Name = App.StringTable.OptionOneRadioName();
            optionOneRadio.Size = new global::System.Drawing.Size(147, 24);
            optionOneRadio.TabIndex = 8;
            optionOneRadio.Text = App.StringTable.OptionOneRadioText();
            optionOneRadio.UseVisualStyleBackColor = true;
            optionOneRadio.CheckedChanged += new global::System.EventHandler(OnOptionOneChanged);

            optionTwoRadio.Dock = global::System.Windows.Forms.DockStyle.Top;
            optionTwoRadio.Font = new global::System.Drawing.Font(App.StringTable.CachedText102(), 11.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            optionTwoRadio.Location = new global::System.Drawing.Point(108, 45);
            optionTwoRadio.Margin = new global::System.Windows.Forms.Padding(6, 3, 3, 3);
            optionTwoRadio.Name = App.StringTable.OptionTwoRadioName();
            optionTwoRadio.Size = new global::System.Drawing.Size(147, 24);
            optionTwoRadio.TabIndex = 8;
            optionTwoRadio.Text = App.StringTable.OptionTwoRadioText();
            optionTwoRadio.UseVisualStyleBackColor = true;
            optionTwoRadio.CheckedChanged += new global::System.EventHandler(OnOptionTwoChanged);

            defaultBaudLink.AutoSize = true;
            defaultBaudLink.Dock = global::System.Windows.Forms.DockStyle.Top;
            defaultBaudLink.Location = new global::System.Drawing.Point(105, 114);
            defaultBaudLink.Name = App.StringTable.DefaultBaudLinkName();
            defaultBaudLink.Size = new global::System.Drawing.Size(150, 17);
            defaultBaudLink.TabIndex = 19;
            defaultBaudLink.TabStop = true;
            defaultBaudLink.Text = App.StringTable.DefaultBaudLinkText();
            defaultBaudLink.TextAlign = global::System.Drawing.ContentAlignment.TopRight;
            defaultBaudLink.LinkClicked += new global::System.Windows.Forms.LinkLabelLinkClickedEventHandler(OnDefaultBaudLinkClicked);

            mainLayout.SetColumnSpan(progressBar, 3);
            progressBar.Dock = global::System.Windows.Forms.DockStyle.Top;
            progressBar.Location = new global::System.Drawing.Point(19, 379);
            progressBar.MarqueeAnimationSpeed = 20;
            progressBar.Name = App.StringTable.ProgressBarName();
            progressBar.Size = new global::System.Drawing.Size(646, 2);
            progressBar.Style = global::System.Windows.Forms.ProgressBarStyle.Marquee;
            progressBar.TabIndex = 2;
            progressBar.Visible = false;

            AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Inherit;
            ClientSize = new global::System.Drawing.Size(684, 461);
            Controls.Add(mainLayout);
            HelpTopic = App.StringTable.ConnectionDialogHelpTopic();
            MaximumSize = new global::System.Drawing.Size(700, 500);
            MinimumSize = new global::System.Drawing.Size(700, 500);
            Name = App.StringTable.ConnectionDialogName();
            ShowInTaskbar = false;
            Text = App.StringTable.ConnectionDialogTitle();
            base.ShowHeader = true;
            this.ShowFooter = false;
            Controls.SetChildIndex(mainLayout, 0);
            mainLayout.ResumeLayout(false);
            mainLayout.PerformLayout();
            optionsLayout.ResumeLayout(false);
            optionsLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected override void UpdateStatus()
        {
            okButton.Enabled = deviceList.SelectedEntry != null;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public uint GetBaudRate()
        {
            return Settings().GetBaudRate();
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public void SetBaudRate(uint rate)
        {
            Settings().SetBaudRate(rate);
            baudTextBox.Text = global::App.Shared.NumberFormatter.Format(rate) + App.StringTable.BaudSuffix();
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public global::System.Collections.Generic.List<global::App.Hosting.DeviceInfo> Devices()
        {
            return devices;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public global::App.Hosting.DeviceInfo SelectedDevice() => selectedDevice;
        [global::System.Runtime.CompilerServices.SpecialName]
        private void SetSelectedDevice(global::App.Hosting.DeviceInfo device) => selectedDevice = device;

        [global::System.Runtime.CompilerServices.SpecialName]
        public global::App.Hosting.ConnectionSettings Settings() => settings;
        [global::System.Runtime.CompilerServices.SpecialName]
        private void SetSettings(global::App.Hosting.ConnectionSettings value) => settings = value;

        [global::System.Runtime.CompilerServices.SpecialName]
        public static global::System.Collections.Generic.List<uint> DefaultBaudRates()
        {
            return new global::System.Collections.Generic.List<uint>
            {
                9600,
                19200,
                57600,
                115200,
                230400,
                460800,
                921600,
                1000000
            };
        }

        private void ScanDevices()
        {
            try
            {
                ShowStatus(App.StringTable.CachedText84());
                SetControlsEnabled(false);

                var showSearching = new global::System.Action(ShowSearching);

                if (deviceList.InvokeRequired)
                    deviceList.Invoke(showSearching);
                else
                    showSearching();

                Devices().Clear();
                Devices().AddRange(global::App.Hosting.DeviceInfo.Discover(Settings()));

                var showDevices = new global::System.Action(ShowDevices);

                if (deviceList.InvokeRequired)
                    deviceList.BeginInvoke(showDevices);
                else
                    showDevices();
            }
            catch (global::System.Exception ex)
            {
                global::App.Diagnostics.Logger.LogException(ex);
                // The list leaves its searching state and shows what was found before the failure.
                deviceList.BeginInvoke(new global::System.Action(ShowDevices));
            }
            finally
            {
                SetControlsEnabled(true);
            }
        }

        private void OnBaudMenuItemClick(object sender, global::System.EventArgs e)
        {
            SetBaudRate((uint)((global::System.Windows.Forms.ToolStripMenuItem)sender).Tag);
        }

        private void ShowSearching()
        {
            deviceList.ItemSource = null;
            deviceList.PlaceholderText = App.StringTable.SearchingText();
            deviceList.Refresh();
            global::System.Windows.Forms.Application.DoEvents();
        }

        private void ShowDevices()
        {
            deviceList.ItemSource = null;
            deviceList.PlaceholderText = null;
            global::System.Windows.Forms.Application.DoEvents();

            deviceList.ItemSource = Devices();
            deviceList.Refresh();

            if (Devices().Count == 0)
                ShowError(App.StringTable.NoDevicesFoundText());
            else
                ShowStatus(string.Format(App.StringTable.DevicesFoundFormat(), Devices().Count));
        }
    }
}

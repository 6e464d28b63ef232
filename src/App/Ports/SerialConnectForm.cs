/*
 * Shows a dialog that scans for serial devices in the background and lets the user pick one device
 * and a baud rate. The baud rate is kept in the ConnectionSettings passed to the constructor. The
 * read-only box only mirrors that value, and every change goes through SetBaudRate. ScanDevices
 * runs on a worker thread: it disables the controls, hands list updates to the UI thread, refills
 * the shared devices list and re-enables the controls in its finally block. Connect or
 * double-click records the chosen device and closes the dialog, after which callers read
 * GetSelectedDevice and GetSettings.
 */
using System.Collections.Generic;
using App.Balance;
using App.Diagnostics;
using App.Hosting;
using App.Model;
using App.Shared;

namespace App.Ports
{
	using DeviceInfo = App.Hosting.DeviceInfo;

	public class SerialConnectForm : DialogBase
	{
		private System.Windows.Forms.TableLayoutPanel mainLayout;

		private DeviceListBox deviceList;

		private System.Windows.Forms.TableLayoutPanel settingsLayout;

		private LabelControl baudRateLabel;

		private ValueTextBox baudRateBox;

		private App.Diagnostics.ActionButton baudRateMenuButton;

		private App.Diagnostics.ActionButton connectButton;

		private App.Diagnostics.ActionButton rescanButton;

		private HelpLinkLabel defaultBaudRateLink;

		private System.Windows.Forms.ProgressBar scanProgress;

		/// <summary>
		/// When loading, Exchange overwrites the local copy and SetBaudRate pushes it into the
		/// settings and the box. When saving, the same value is simply re-applied. The settings
		/// must already be set.
		/// </summary>
		protected override void SerializeSettings(SettingsStore store, bool saving, string section)
		{
			base.SerializeSettings(store, saving, section);
			uint baudRate = GetBaudRate();
			store.Exchange(saving, section, StringTable.CachedText68(), ref baudRate);
			SetBaudRate(baudRate);
		}

		/// <summary>
		/// May be called from the scan thread, so the changes run through a synchronous Invoke.
		/// Connect is enabled only with a selection, and the progress bar shows only while the
		/// controls are disabled.
		/// </summary>
		private void SetUiEnabled(bool enabled)
		{
			System.Action apply = delegate
			{
				settingsLayout.Enabled = enabled;
				rescanButton.Enabled = enabled;
				connectButton.Enabled = enabled && deviceList.SelectedEntry != null;
				scanProgress.Visible = !enabled;
				scanProgress.Value = 0;
			};
			if (InvokeRequired)
			{
				Invoke(apply);
			}
			else
			{
				apply();
			}
		}

		private System.ComponentModel.IContainer components = null;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly System.Collections.Generic.List<DeviceInfo> devices = new System.Collections.Generic.List<DeviceInfo>();

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DeviceInfo selectedDevice = null;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ConnectionSettings settings = null;

		/// <summary>
		/// Holds the defaults only until the constructor replaces them with the caller's list.
		/// </summary>
		private System.Collections.Generic.List<uint> baudRates = DefaultBaudRates();

		public SerialConnectForm(ConnectionSettings connectionSettings, System.Collections.Generic.List<uint> availableBaudRates)
		{
			InitializeComponent();
			Text = AppBranding.ApplicationTitle();
			this.Icon = AppBranding.ApplicationIcon();
			// Must run before any baud rate access, because GetBaudRate and SetBaudRate go through
			// GetSettings.
			SetSettings(connectionSettings);
			baudRates = availableBaudRates;
		}

		protected override void OnLoaded()
		{
			base.OnLoaded();
			// Scanning runs on a thread-pool thread so the dialog can paint while devices are
			// discovered.
			global::System.Threading.Tasks.Task.Run(new global::System.Action(ScanDevices));
		}
		private void OnBaudRateMenuButtonClick(object sender, System.EventArgs e)
		{
			System.Windows.Forms.ContextMenuStrip menu = new System.Windows.Forms.ContextMenuStrip
			{
				RenderMode = System.Windows.Forms.ToolStripRenderMode.System,
				ShowImageMargin = false,
				Font = FontFactory.Create(ControlSize.Medium)
			};
			System.Windows.Forms.ToolStripMenuItem item;
			// Each item carries its rate as a boxed uint in Tag, which OnBaudRateMenuItemClick
			// unboxes.
			foreach (uint rate in baudRates)
			{
				item = new System.Windows.Forms.ToolStripMenuItem
				{
					Text = NumberFormatter.Format(rate) + StringTable.BaudRateSuffix(),
					Tag = rate
				};
				item.Click += new System.EventHandler(OnBaudRateMenuItemClick);
				menu.Items.Add(item);
			}
			UiHelpers.ReleaseWhenClosed(menu, this);
			// The point is the button's bottom-right corner plus 4 pixels; for a 25x25 button that
			// is (25, 29). BelowLeft then opens the menu leftward from there.
			System.Drawing.Point location = new System.Drawing.Point(baudRateMenuButton.Width, baudRateMenuButton.Height + 4);
			menu.Show(baudRateMenuButton, location, System.Windows.Forms.ToolStripDropDownDirection.BelowLeft);
		}

		private void OnDefaultBaudRateLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Sets the same value as the last entry of DefaultBaudRates.
			SetBaudRate(1000000u);
		}
		private void OnRescanClick(object sender, System.EventArgs e)
		{
			global::System.Threading.Tasks.Task.Run(new global::System.Action(ScanDevices));
		}
		private void OnConnectClick(object sender, System.EventArgs e)
		{
			DeviceInfo selected = deviceList.SelectedEntry;
			SetSelectedDevice(selected);
			// Clicking with no selection stores null and closes with Cancel.
			DialogResult = ((selected != null) ? System.Windows.Forms.DialogResult.OK : System.Windows.Forms.DialogResult.Cancel);
			Close();
		}

		private void OnDeviceListDoubleClick(object sender, System.EventArgs e)
		{
			if (deviceList.SelectedEntry != null)
			{
				SetSelectedDevice(deviceList.SelectedEntry);
				DialogResult = System.Windows.Forms.DialogResult.OK;
				Close();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			mainLayout = new System.Windows.Forms.TableLayoutPanel();
			rescanButton = new App.Diagnostics.ActionButton();
			connectButton = new App.Diagnostics.ActionButton();
			deviceList = new DeviceListBox();
			settingsLayout = new System.Windows.Forms.TableLayoutPanel();
			baudRateLabel = new LabelControl();
			baudRateBox = new ValueTextBox();
			baudRateMenuButton = new App.Diagnostics.ActionButton();
			defaultBaudRateLink = new HelpLinkLabel();
			scanProgress = new System.Windows.Forms.ProgressBar();
			mainLayout.SuspendLayout();
			settingsLayout.SuspendLayout();
			SuspendLayout();
			mainLayout.ColumnCount = 3;
			mainLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 67.81377f));
			mainLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32.18623f));
			mainLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			mainLayout.Controls.Add(rescanButton, 1, 1);
			mainLayout.Controls.Add(connectButton, 2, 1);
			mainLayout.Controls.Add(deviceList, 0, 0);
			mainLayout.Controls.Add(settingsLayout, 1, 0);
			mainLayout.Controls.Add(scanProgress, 0, 2);
			mainLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			mainLayout.Location = new System.Drawing.Point(0, 37);
			mainLayout.Name = StringTable.MainLayoutName();
			mainLayout.Padding = new System.Windows.Forms.Padding(16, 16, 16, 8);
			mainLayout.RowCount = 3;
			mainLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			mainLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			mainLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8f));
			mainLayout.Size = new System.Drawing.Size(684, 392);
			mainLayout.TabIndex = 2;
			rescanButton.Dock = System.Windows.Forms.DockStyle.Right;
			rescanButton.Location = new System.Drawing.Point(418, 342);
			rescanButton.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);
			rescanButton.Name = StringTable.RescanButtonName();
			rescanButton.Size = new System.Drawing.Size(120, 32);
			rescanButton.TabIndex = 1;
			rescanButton.Text = StringTable.RescanButtonText();
			rescanButton.Click += new System.EventHandler(OnRescanClick);
			connectButton.Location = new System.Drawing.Point(544, 342);
			connectButton.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);
			connectButton.Name = StringTable.ConnectButtonName();
			connectButton.Size = new System.Drawing.Size(120, 32);
			connectButton.TabIndex = 0;
			connectButton.Text = StringTable.ConnectButtonText();
			connectButton.Click += new System.EventHandler(OnConnectClick);
			deviceList.AutoSize = true;
			deviceList.HeaderText = StringTable.CachedText84();
			deviceList.Dock = System.Windows.Forms.DockStyle.Fill;
			deviceList.Location = new System.Drawing.Point(19, 24);
			deviceList.Margin = new System.Windows.Forms.Padding(3, 8, 3, 8);
			deviceList.Name = StringTable.DeviceListName();
			mainLayout.SetRowSpan(deviceList, 2);
			deviceList.Size = new System.Drawing.Size(350, 344);
			deviceList.TabIndex = 0;
			deviceList.PlaceholderText = StringTable.CachedText84();
			deviceList.SizeKind = ControlSize.Medium;
			deviceList.DoubleClick += new System.EventHandler(OnDeviceListDoubleClick);
			settingsLayout.AutoSize = true;
			settingsLayout.ColumnCount = 3;
			mainLayout.SetColumnSpan(settingsLayout, 2);
			settingsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			settingsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
			settingsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32f));
			settingsLayout.Controls.Add(baudRateLabel, 0, 0);
			settingsLayout.Controls.Add(baudRateBox, 1, 0);
			settingsLayout.Controls.Add(baudRateMenuButton, 2, 0);
			settingsLayout.Controls.Add(defaultBaudRateLink, 1, 1);
			settingsLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			settingsLayout.Location = new System.Drawing.Point(375, 19);
			settingsLayout.Name = StringTable.SettingsLayoutName();
			settingsLayout.Padding = new System.Windows.Forms.Padding(20, 12, 0, 0);
			settingsLayout.RowCount = 3;
			settingsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			settingsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			settingsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			settingsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20f));
			settingsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20f));
			settingsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20f));
			settingsLayout.Size = new System.Drawing.Size(290, 317);
			settingsLayout.TabIndex = 1;
			baudRateLabel.AutoSize = true;
			baudRateLabel.Dock = System.Windows.Forms.DockStyle.Top;
			baudRateLabel.Location = new System.Drawing.Point(23, 16);
			baudRateLabel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 1);
			baudRateLabel.Name = StringTable.BaudRateLabelName();
			baudRateLabel.Size = new System.Drawing.Size(69, 20);
			baudRateLabel.TabIndex = 0;
			baudRateLabel.Text = StringTable.BaudRateLabelText();
			baudRateLabel.TextSize = ControlSize.Medium;
			baudRateBox.Dock = System.Windows.Forms.DockStyle.Top;
			baudRateBox.Location = new System.Drawing.Point(98, 13);
			baudRateBox.Name = StringTable.BaudRateBoxName();
			baudRateBox.Padding = new System.Windows.Forms.Padding(5, 3, 3, 3);
			baudRateBox.Size = new System.Drawing.Size(157, 26);
			baudRateBox.TabIndex = 5;
			baudRateBox.Text = StringTable.BaudRateBoxText();
			baudRateBox.TextAlignment = ContentAlignmentKind.MiddleLeft;
			baudRateBox.TextSize = ControlSize.Medium;
			baudRateBox.IsReadOnly = true;
			baudRateMenuButton.Location = new System.Drawing.Point(261, 13);
			baudRateMenuButton.Name = StringTable.BaudRateMenuButtonName();
			baudRateMenuButton.Size = new System.Drawing.Size(25, 25);
			baudRateMenuButton.TabIndex = 6;
			baudRateMenuButton.IconAlignment = ContentAlignmentKind.MiddleCenter;
			baudRateMenuButton.IconKind = FontFamilyKind.Symbols;
			baudRateMenuButton.IconSize = 14f;
			baudRateMenuButton.IconStyle = System.Drawing.FontStyle.Bold;
			baudRateMenuButton.Click += new System.EventHandler(OnBaudRateMenuButtonClick);
			defaultBaudRateLink.AutoSize = true;
			defaultBaudRateLink.Dock = System.Windows.Forms.DockStyle.Top;
			defaultBaudRateLink.Location = new System.Drawing.Point(98, 42);
			defaultBaudRateLink.Name = StringTable.DefaultBaudRateLinkName();
			defaultBaudRateLink.Size = new System.Drawing.Size(157, 17);
			defaultBaudRateLink.TabIndex = 19;
			defaultBaudRateLink.TabStop = true;
			defaultBaudRateLink.Text = StringTable.DefaultBaudRateLinkText();
			defaultBaudRateLink.TextAlign = System.Drawing.ContentAlignment.TopRight;
			defaultBaudRateLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(OnDefaultBaudRateLinkClicked);
			mainLayout.SetColumnSpan(scanProgress, 3);
			scanProgress.Dock = System.Windows.Forms.DockStyle.Top;
			scanProgress.Location = new System.Drawing.Point(19, 379);
			scanProgress.MarqueeAnimationSpeed = 20;
			scanProgress.Name = StringTable.ScanProgressName();
			scanProgress.Size = new System.Drawing.Size(646, 2);
			scanProgress.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			scanProgress.TabIndex = 2;
			scanProgress.Visible = false;
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			base.ClientSize = new System.Drawing.Size(684, 461);
			Controls.Add(mainLayout);
			HeaderText = StringTable.DialogHeaderText();
			base.MaximumSize = new System.Drawing.Size(700, 500);
			base.MinimumSize = new System.Drawing.Size(700, 500);
			base.Name = StringTable.FormName();
			base.ShowInTaskbar = false;
			Text = StringTable.FormTitle();
			ShowHeader = true;
			ShowFooter = false;
			base.Controls.SetChildIndex(mainLayout, 0);
			mainLayout.ResumeLayout(false);
			mainLayout.PerformLayout();
			settingsLayout.ResumeLayout(false);
			settingsLayout.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		protected override void UpdateStatus()
		{
			// Keeps Connect tied to whether a list entry is selected.
			connectButton.Enabled = deviceList.SelectedEntry != null;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public uint GetBaudRate()
		{
			return GetSettings().GetBaudRate();
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetBaudRate(uint baudRate)
		{
			GetSettings().SetBaudRate(baudRate);
			baudRateBox.Text = NumberFormatter.Format(baudRate) + StringTable.BaudRateSuffix();
		}

		[System.Runtime.CompilerServices.SpecialName]
		public System.Collections.Generic.List<DeviceInfo> GetDevices()
		{
			return devices;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public DeviceInfo GetSelectedDevice()
		{
			return selectedDevice;
		}

		[System.Runtime.CompilerServices.SpecialName]
		private void SetSelectedDevice(DeviceInfo device)
		{
			selectedDevice = device;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public ConnectionSettings GetSettings()
		{
			return settings;
		}

		[System.Runtime.CompilerServices.SpecialName]
		private void SetSettings(ConnectionSettings connectionSettings)
		{
			settings = connectionSettings;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public static System.Collections.Generic.List<uint> DefaultBaudRates()
		{
			// Returns a new list on every call, so callers may change it freely.
			return new System.Collections.Generic.List<uint>
			{
				   9600u,
				  19200u,
				  57600u,
				 115200u,
				 230400u,
				 460800u,
				 921600u,
				1000000u
			};
		}
		private void ScanDevices()
		{
			try
			{
				ShowStatus(StringTable.CachedText84());
				SetUiEnabled(false);
				global::System.Action showScanning = new global::System.Action(ShowScanning);
				// Invoke waits until the list has left the previous scan's devices, so they are not
				// cleared and refilled while the list still shows them.
				if (deviceList.InvokeRequired)
				{
					deviceList.Invoke(showScanning);
				}
				else
				{
					showScanning();
				}
				// Refills the same list instance, so references from GetDevices stay valid. The
				// discovery uses the current settings, including the chosen baud rate.
				GetDevices().Clear();
				GetDevices().AddRange(DeviceInfo.Discover(GetSettings()));
				global::System.Action showDevices = new global::System.Action(ShowDevices);
				if (deviceList.InvokeRequired)
				{
					// Not waited on, but it is queued before the re-enabling Invoke in finally, so
					// the list fills before the controls come back.
					deviceList.BeginInvoke(showDevices);
				}
				else
				{
					showDevices();
				}
			}
			catch (global::System.Exception ex)
			{
				Logger.LogException(ex);
				// The list leaves its scanning state and shows what was found before the failure.
				deviceList.BeginInvoke(new global::System.Action(ShowDevices));
			}
			finally
			{
				SetUiEnabled(true);
			}
		}

		private void OnBaudRateMenuItemClick(object sender, System.EventArgs e)
		{
			// The cast only succeeds because the menu builder stored a uint in Tag.
			SetBaudRate((uint)((System.Windows.Forms.ToolStripMenuItem)sender).Tag);
		}

		private void ShowScanning()
		{
			// Detaching the source first keeps the list from reading the devices while the worker
			// clears them.
			deviceList.ItemSource = null;
			deviceList.PlaceholderText = StringTable.ScanningText();
			deviceList.Refresh();
			// Pumps messages so the placeholder paints at once, before the blocking discovery
			// starts.
			System.Windows.Forms.Application.DoEvents();
		}

		private void ShowDevices()
		{
			// Clearing and then reassigning the same list instance makes the control rebind and
			// show the new contents.
			deviceList.ItemSource = null;
			deviceList.PlaceholderText = null;
			System.Windows.Forms.Application.DoEvents();
			deviceList.ItemSource = GetDevices();
			deviceList.Refresh();
			// With no devices a warning is shown; otherwise the count is formatted into the
			// status, for example 3 becomes the "found" message with 3.
			if (GetDevices().Count == 0)
			{
				ShowWarning(StringTable.NoDevicesFoundText());
			}
			else
			{
				ShowStatus(string.Format(StringTable.DevicesFoundFormat(), GetDevices().Count));
			}
		}
	}
}

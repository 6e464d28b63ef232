/*
 * Connects to a device over a serial port and records its readings. A background worker polls the
 * device in a loop while a one-second UI timer plots the latest values and, if chosen, appends
 * them to a log file. The worker and the timer share two flags: _CancelRequested stops the loop,
 * and _LogReady keeps the timer idle until a poll has succeeded. StartNewSession opens the
 * connection dialog, builds and starts a DeviceSession, then OnStarted launches the loop and the
 * timer. Calling StartNewSession again while running stops the timer, then the loop, then the
 * device, in that order.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;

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
    /// Window that reads, plots and logs device readings
    /// </summary>
    public class LoggerForm : BaseForm
    {
        #region Fields

        /// <summary>
        /// Owns tmrLogData, which is created with this container, and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Static, so every instance shares it. It is changed by _SelectLogFolder and
        /// SerializeSettings, and created on the first OnSessionVisibleChanged.
        /// </summary>
        public static string LogFolder = Path.Combine(AppBranding.GetDataDirectory(), StringTable.LogFolderName());

        /// <summary>
        /// Runs _MainDatumLoop off the UI thread; its DoWork handler is attached in _StartMainLoop.
        /// </summary>
        private readonly System.ComponentModel.BackgroundWorker _MainLoop = new System.ComponentModel.BackgroundWorker();
        /// <summary>
        /// Set by _StopMainLoop on the UI thread and read by the loop before each pass, so the loop
        /// ends only after its current pass.
        /// </summary>
        private bool _CancelRequested = false;
        /// <summary>
        /// Set true by the loop after a poll that does not throw, and false after a failure or when
        /// the loop exits. The timer tick does nothing while it is false.
        /// </summary>
        private bool _LogReady = false;

        /// <summary>
        /// Passed to Device.SetTimeout when logging starts.
        /// </summary>
        const uint LOG_COMM_TIMEOUT_MS = 5000;

        private TableLayoutPanel tlpMain;
        private TableLayoutPanel tlpReadings;
        private LabelControl lblName;
        private LabelControl lblMain;
        private LabelControl lblNameVal;
        private LabelControl lblNameUnit;
        private LabelControl lblChannelA;
        private LabelControl lblChannelB;
        private LabelControl lblChannelC;
        private LabelControl lblMainUnit;
        private LabelControl lblChannelAUnit;
        private LabelControl lblChannelBUnit;
        private LabelControl lblChannelCUnit;
        private LabelControl lblMainVal;
        private LabelControl lblChannelAVal;
        private LabelControl lblChannelBVal;
        private LabelControl lblChannelCVal;
        private System.Windows.Forms.Timer tmrLogData;
        private ChartControl plot;
        private CheckBoxControl cbPlotData;
        private CheckBoxControl cbLogData;
        private HelpLinkLabel lnkDiagnostics;
        private CheckBoxControl cbLogOption;
        private HelpLinkLabel lnkOpenLogFolder;
        private HelpLinkLabel lnkSelectLogFolder;

        #endregion Fields

        #region Properties

        /// <summary>
        /// True while a logging session is running
        /// </summary>
        public static bool IsRunning { get; private set; }

        /// <summary>
        /// Path of the current log file
        /// </summary>
        private string LogFile { get; set; }

        /// <summary>
        /// Header line of a new log file
        /// </summary>
        private string _LogHeader => string.Join(StringTable.CachedText129(), new string[]
        {
            StringTable.TimeHeader(),
            StringTable.GetString1090(),
            StringTable.GetString1106(),
            StringTable.GetString1094(),
            StringTable.ChannelBHeader(),
            StringTable.ChannelCHeader(),
            StringTable.CountHeader()
        });

        #endregion Properties

        #region Constructors
        /// <summary>
        /// public object constructor
        /// </summary>
        public LoggerForm()
        {
            // Must run first, because the lines below use the controls it creates.
            InitializeComponent();
            SetHeaderVisible(false);
            SetToolbarVisible(false);
            SetFooterVisible(false);
            SetConnectionCaption(StringTable.LoggingSuspended());
            // Plotting is on and file logging off at first; cbLogOption is hidden, though
            // _UpdateView still sets its Enabled state.
            cbPlotData.Checked = true;
            cbLogData.Checked = false;
            cbLogOption.Visible = false;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Appends the current readings to the log file
        /// </summary>
        void _WriteLogData()
        {
            // Errors are logged and shown but not rethrown, so the timer keeps ticking and the
            // next tick tries again.
            try
            {
                // With logging unchecked no file is touched and LogFile stays unset.
                if (!cbLogData.Checked)
                    return;

                DateTime now = DateTime.Now;
                // The file name is chosen once per session, from the device serial and the time of
                // the first write; _StopLogging clears LogFile so the next session gets a new
                // file.
                if (string.IsNullOrEmpty(LogFile))
                {
                    string format = StringTable.LogFileNameFormat();
                    string serial = Device.GetSession().GetSerial();
                    string file_name = string.Format(format, serial, TimeFormatter.ForFileName(now));
                    LogFile = Path.Combine(LogFolder, file_name);
                }

                // AppendText creates the file if it is missing. A zero length means a new or empty
                // file, so the header goes in once, at the top. On the first tick the file gets
                // the header and one row; later ticks add one row each.
                using (StreamWriter writer = File.AppendText(LogFile))
                {
                    if (writer.BaseStream.Length == 0L)
                    {
                        writer.WriteLine(_LogHeader);
                    }

                    DeviceSession session = Device;
                    // Seven fields in the same order as the seven columns of _LogHeader; both
                    // lists must change together.
                    string[] data_point_string = new string[]
                    {
                        TimeFormatter.ForLog(now),
                        session.GetName(),
                        DecimalFormatter.Format(session.MainValue(), StringTable.CachedText24()),
                        DecimalFormatter.Format(session.ChannelA(), StringTable.CachedText49()),
                        DecimalFormatter.Format(session.ChannelB(), StringTable.CachedText49()),
                        DecimalFormatter.Format(session.ChannelC(), StringTable.CachedText49()),
                        session.SampleCount().ToString(StringTable.CountFormat())
                    };
                    writer.WriteLine(string.Join(StringTable.CachedText129(), data_point_string));
                    writer.Flush();
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                ShowError(StringTable.LogWriteFailed());
            }
        }

        /// <summary>
        /// Updates control states and displayed readings
        /// </summary>
        void _UpdateView()
        {
            // The caption follows the timer, which runs only between OnStarted and _StopLogging.
            SetConnectionCaption(tmrLogData.Enabled ? StringTable.LoggingEnabled() : StringTable.LoggingSuspended());
            // The log checkbox is locked while running, so a session cannot switch logging on or
            // off midway.
            cbLogData.Enabled = !IsRunning;
            cbLogOption.Enabled = cbLogData.Enabled && cbLogData.Checked;

            DeviceSession dev = Device;
            // With no device the labels keep their previous text.
            if (dev == null)
                return;

            if (IsRunning)
            {
                // Shows the running sample count and makes the plot follow the plot checkbox.
                ShowStatus(string.Format(StringTable.LoggingResumedFormat(), dev.SampleCount()));
                plot.StreamAbsorb(cbPlotData.Checked);
                plot.StreamPause(false);
            }

            lblNameVal.Text = dev.GetName();
            lblMainVal.Text = DecimalFormatter.Format(dev.MainValue(), StringTable.CachedText24());
            lblChannelAVal.Text = DecimalFormatter.Format(dev.ChannelA(), StringTable.CachedText49());
            lblChannelBVal.Text = DecimalFormatter.Format(dev.ChannelB(), StringTable.CachedText49());
            lblChannelCVal.Text = DecimalFormatter.Format(dev.ChannelC(), StringTable.CachedText49());
            // The plot checkbox and diagnostics link can only be used while a session runs.
            cbPlotData.Enabled = IsRunning;
            lnkDiagnostics.Enabled = IsRunning;
        }

        /// <summary>
        /// Reads a new set of readings from the device
        /// </summary>
        void _ReadDataPoint()
        {
            // Failures are logged, shown and rethrown, so _MainDatumLoop's catch clears _LogReady
            // and waits before retrying.
            try
            {
                // A missing device or closed port returns without an error, so the caller counts
                // the pass as a success.
                if (Device == null) return;
                if (!Device.IsOpen()) return;
                Device.Poll();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                ShowError(StringTable.ReadFailed());
                throw;
            }
        }

        /// <summary>
        /// Adds the latest readings to the chart
        /// </summary>
        void _PlotDataPoint()
        {
            if (Device == null) return;
            if (!Device.IsOpen()) return;

            DeviceSession dev = Device;
            DateTime now = DateTime.Now;
            double reference = dev.ReferenceValue();
            double main = dev.MainValue();
            // The fourth series is always sent as zero.
            double unused = 0d;
            double channel_a = dev.ChannelA();
            double channel_b = dev.ChannelB();
            double channel_c = dev.ChannelC();
            plot.StreamData(now, reference, main, unused, channel_a, channel_b, channel_c);
        }

        /// <summary>
        /// Starts a new logging session, or stops the running one
        /// </summary>
        public override void StartNewSession()
        {
            // Acts as a toggle: while running, this call stops the session instead.
            if (IsRunning)
            {
                _StopLogging();
                return;
            }

            try
            {
                plot.StreamReset();
                ConnectionSettings settings = DeviceSession.Settings();
                using SerialConnectForm dialog = new SerialConnectForm(settings, SerialConnectForm.DefaultBaudRates());
                // The current device is shut down before the dialog appears; if the dialog is
                // cancelled, Device still holds that shut-down object.
                Device?.Shutdown();
                DialogResult result = dialog.ShowDialog(AppBranding.GetMainWindow());
                if (result != DialogResult.OK)
                    return;

                // Port, baud rate and group are kept so OnSessionVisibleChanged can rebuild the
                // device from them later.
                ConnectionAddress = dialog.GetSelectedDevice().GetPortName();
                SessionBaudRate = dialog.GetBaudRate();
                SelectedGroup = settings.GetGroup();

                // create new device
                Device = new DeviceSession(null, ConnectionAddress, SessionBaudRate);
                // The group is set before Start and Initialize, and OnStarted runs only after both
                // succeed.
                Device.SetActiveGroup(SelectedGroup);
                Device.Start();
                Device.Initialize();
                ShowStatus(StringTable.SessionConnected());
                OnStarted();
            }
            catch (Exception ex)
            {
                // On any failure the device is shut down and cleared, so later calls see null and
                // skip their work.
                Logger.LogException(ex);
                ShowError(ex.Message);
                Device?.Shutdown();
                Device = null;
            }
        }

        protected override void OnStarted()
        {
            // The order is: timeout, cleared plot and diagnostics, loop started, then timer. Ticks
            // before the first good poll are ignored through _LogReady.
            Device.SetTimeout(LOG_COMM_TIMEOUT_MS);
            plot.StreamReset();
            Device.Diagnostics().Clear();
            ShowStatus(StringTable.LoggingStarted());
            _StartMainLoop();
            // IsRunning is not set here; RefreshView and OnSessionVisibleChanged read it from
            // tmrLogData.Enabled.
            tmrLogData.Start();
        }

        void _OpenLogFolder()
        {
            PathLauncher.TryOpenDirectory(LogFolder);
        }

        void _SelectLogFolder()
        {
            using FolderBrowserDialog fdlg = new FolderBrowserDialog();
            // The dialog opens at the current folder, and cancelling leaves it unchanged. A new
            // folder applies only to file names built after this, because LogFile keeps its path
            // until the session stops.
            fdlg.SelectedPath = LogFolder;
            if (fdlg.ShowDialog() == DialogResult.OK)
            {
                LogFolder = fdlg.SelectedPath;
            }
        }

        /// <summary>
        /// Shows the device diagnostics
        /// </summary>
        public void ShowDiagnostics()
        {
            try
            {
                if (Device == null) return;
                if (!Device.IsOpen()) return;
                Device.Diagnostics().Show();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                ShowError(StringTable.DiagnosticsFailed());
            }
        }

        /// <summary>
        /// Stops logging functions
        /// </summary>
        void _StopLogging()
        {
            try
            {
                // The timer stops first so no tick plots or writes during shutdown; the loop is
                // then cancelled before the device is shut down.
                ShowStatus(StringTable.LoggingStopping());
                this.Cursor = Cursors.WaitCursor;
                tmrLogData.Stop();
                // Blocks for up to about two seconds while the loop finishes.
                _StopMainLoop();
                LogFile = null;
                IsRunning = false;
                Device.Shutdown();
            }
            finally
            {
                // The cursor is restored even when a step throws; the exception still propagates.
                this.Cursor = Cursors.Default;
            }
        }

        protected override void SerializeSettings(SettingsStore settings, bool save, string section)
        {
            base.SerializeSettings(settings, save, section);
            // Each Exchange reads or writes depending on save, always in the default section and
            // never in the section argument.
            settings.Exchange(save, SettingsStore.DefaultSection(), StringTable.LogFolderKey(), ref LogFolder);
            settings.Exchange(save, SettingsStore.DefaultSection(), StringTable.PlotDataKey(), cbPlotData, StringTable.CheckedKey());
            settings.Exchange(save, SettingsStore.DefaultSection(), StringTable.LogDataKey(), cbLogData, StringTable.CheckedKey());
        }

        protected override void RefreshView()
        {
            base.RefreshView();
            // Running state is taken from the timer, not kept separately.
            IsRunning = tmrLogData.Enabled;
            _UpdateView();
        }

        /// <summary>
        /// Adds no menu entries.
        /// </summary>
        internal protected override void OnItemsCollected(Collection<MenuEntry> items) { }

        /// <summary>
        /// Main log data timer interval handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _OnTmrLogData_Tick(object sender, EventArgs e)
        {
            // Plots before writing; both use the values from the last successful poll.
            if (!_LogReady)
                return;

            _PlotDataPoint();
            _WriteLogData();
        }

        protected override void OnSessionVisibleChanged(bool firstTime)
        {
            // CreateDirectory does nothing if the folder already exists.
            if (firstTime)
            {
                // setup log directory
                Directory.CreateDirectory(LogFolder); // only will apply if it doesn't already exist
            }

            // if there is no device
            if (Device == null)
            {
                // create new device
                try
                {
                    // Rebuilds the device from the saved port, baud rate and group. If the
                    // configured name differs from the session's name, it throws, and the catch
                    // clears the device.
                    Device = new DeviceSession(null, ConnectionAddress, SessionBaudRate);
                    Device.SetActiveGroup(SelectedGroup);
                    Device.Start();
                    Device.Initialize();
                    if (DeviceSession.Settings().GetName() != Device.GetSession().GetName()) throw new Exception(StringTable.DeviceReassigned());
                }
                catch (Exception ex)
                {
                    Device?.Shutdown();
                    Device = null;
                    ShowError(ex.Message);
                }
            }
            else
            {
                // An existing device is prepared again rather than rebuilt.
                Device.Prepare();
            }

            IsRunning = tmrLogData.Enabled;
        }

        /// <summary>
        /// Asks whether a running session may be stopped before closing
        /// </summary>
        /// <returns>true if the window may close</returns>
        protected override bool ConfirmDiscardChanges()
        {
            // With no session running the window may close without asking.
            if (!IsRunning)
                return true;

            using ConfirmDialog dialog = new ConfirmDialog(true);
            dialog.SetTitle(StringTable.ConfirmStopTitle());
            dialog.SetMessage(StringTable.ConfirmStopMessage());
            DialogResult result = dialog.ShowDialog();
            // Abort means the user agreed to stop. StartNewSession stops the running session in that
            // case, and the window may then close. Any other answer keeps the window open.
            if (result == DialogResult.Abort)
            {
                StartNewSession();
                return true;
            }

            return false;
        }

        void _OnLnkDiagnostics_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) => ShowDiagnostics();

        void _OnLnkSelectLogFolder_Click(object sender, EventArgs e) => _SelectLogFolder();

        void _OnLnkOpenLogFolder_Click(object sender, EventArgs e) => _OpenLogFolder();

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the plot in the wide second column of tlpMain, between two 10-pixel gaps, and
        /// the readings panel in the last column. lnkDiagnostics starts hidden, so _UpdateView's
        /// Enabled changes have no visible effect. The timer interval is 1000 ms.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            tlpMain = new TableLayoutPanel();
            tlpReadings = new TableLayoutPanel();
            lblName = new LabelControl();
            lblMain = new LabelControl();
            lblNameVal = new LabelControl();
            lblNameUnit = new LabelControl();
            lblChannelA = new LabelControl();
            lblChannelB = new LabelControl();
            lblChannelC = new LabelControl();
            lblMainUnit = new LabelControl();
            lblChannelAUnit = new LabelControl();
            lblChannelBUnit = new LabelControl();
            lblChannelCUnit = new LabelControl();
            lblMainVal = new LabelControl();
            lblChannelAVal = new LabelControl();
            lblChannelBVal = new LabelControl();
            lblChannelCVal = new LabelControl();
            cbPlotData = new CheckBoxControl();
            cbLogData = new CheckBoxControl();
            lnkDiagnostics = new HelpLinkLabel();
            cbLogOption = new CheckBoxControl();
            lnkOpenLogFolder = new HelpLinkLabel();
            lnkSelectLogFolder = new HelpLinkLabel();
            plot = new ChartControl();
            tmrLogData = new System.Windows.Forms.Timer(components);
            tlpMain.SuspendLayout();
            tlpReadings.SuspendLayout();
            this.SuspendLayout();
            //
            // tlpMain
            //
            tlpMain.AutoSize = true;
            tlpMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tlpMain.ColumnCount = 4;
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10f));
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10f));
            tlpMain.ColumnStyles.Add(new ColumnStyle());
            tlpMain.Controls.Add(tlpReadings, 3, 1);
            tlpMain.Controls.Add(plot, 1, 1);
            tlpMain.Dock = DockStyle.Fill;
            tlpMain.Location = new System.Drawing.Point(8, 78);
            tlpMain.Name = StringTable.MainLayoutId();
            tlpMain.RowCount = 3;
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
            tlpMain.Size = new System.Drawing.Size(934, 514);
            tlpMain.TabIndex = 5;
            //
            // tlpReadings
            //
            tlpReadings.AutoSize = true;
            tlpReadings.ColumnCount = 4;
            tlpReadings.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20f));
            tlpReadings.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            tlpReadings.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            tlpReadings.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 50f));
            tlpReadings.Controls.Add(lblName, 0, 0);
            tlpReadings.Controls.Add(lblMain, 0, 1);
            tlpReadings.Controls.Add(lblNameVal, 2, 0);
            tlpReadings.Controls.Add(lblNameUnit, 3, 0);
            tlpReadings.Controls.Add(lblChannelA, 0, 2);
            tlpReadings.Controls.Add(lblChannelB, 0, 3);
            tlpReadings.Controls.Add(lblChannelC, 0, 4);
            tlpReadings.Controls.Add(lblMainUnit, 3, 1);
            tlpReadings.Controls.Add(lblChannelAUnit, 3, 2);
            tlpReadings.Controls.Add(lblChannelBUnit, 3, 3);
            tlpReadings.Controls.Add(lblChannelCUnit, 3, 4);
            tlpReadings.Controls.Add(lblMainVal, 2, 1);
            tlpReadings.Controls.Add(lblChannelAVal, 2, 2);
            tlpReadings.Controls.Add(lblChannelBVal, 2, 3);
            tlpReadings.Controls.Add(lblChannelCVal, 2, 4);
            tlpReadings.Controls.Add(cbPlotData, 0, 6);
            tlpReadings.Controls.Add(cbLogData, 0, 7);
            tlpReadings.Controls.Add(lnkDiagnostics, 0, 10);
            tlpReadings.Controls.Add(cbLogOption, 1, 8);
            tlpReadings.Controls.Add(lnkOpenLogFolder, 0, 12);
            tlpReadings.Controls.Add(lnkSelectLogFolder, 0, 13);
            tlpReadings.Dock = DockStyle.Right;
            tlpReadings.Location = new System.Drawing.Point(679, 23);
            tlpReadings.Name = StringTable.ReadingsLayoutId();
            tlpReadings.RowCount = 14;
            tlpReadings.RowStyles.Add(new RowStyle());
            tlpReadings.RowStyles.Add(new RowStyle());
            tlpReadings.RowStyles.Add(new RowStyle());
            tlpReadings.RowStyles.Add(new RowStyle());
            tlpReadings.RowStyles.Add(new RowStyle());
            tlpReadings.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
            tlpReadings.RowStyles.Add(new RowStyle());
            tlpReadings.RowStyles.Add(new RowStyle());
            tlpReadings.RowStyles.Add(new RowStyle());
            tlpReadings.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
            tlpReadings.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
            tlpReadings.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            tlpReadings.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
            tlpReadings.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
            tlpReadings.Size = new System.Drawing.Size(252, 468);
            tlpReadings.TabIndex = 0;
            //
            // lblName
            //
            lblName.AutoSize = true;
            tlpReadings.SetColumnSpan(lblName, 2);
            lblName.Location = new System.Drawing.Point(3, 3);
            lblName.Name = StringTable.NameCaptionId();
            lblName.Size = new System.Drawing.Size(89, 17);
            lblName.TabIndex = 0;
            lblName.Text = StringTable.GetString1098();
            lblName.TextKind = ContentAlignmentKind.MiddleLeft;
            //
            // lblMain
            //
            lblMain.AutoSize = true;
            tlpReadings.SetColumnSpan(lblMain, 2);
            lblMain.Location = new System.Drawing.Point(3, 24);
            lblMain.Name = StringTable.MainCaptionId();
            lblMain.Size = new System.Drawing.Size(51, 17);
            lblMain.TabIndex = 0;
            lblMain.Text = StringTable.GetString1099();
            lblMain.TextKind = ContentAlignmentKind.MiddleLeft;
            //
            // lblNameVal
            //
            lblNameVal.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblNameVal.AutoSize = true;
            lblNameVal.Location = new System.Drawing.Point(166, 3);
            lblNameVal.Name = StringTable.NameValueId();
            lblNameVal.Size = new System.Drawing.Size(33, 17);
            lblNameVal.TabIndex = 0;
            lblNameVal.Text = StringTable.ValuePlaceholder();
            lblNameVal.TextSize = ControlSize.Large;
            lblNameVal.TextKind = ContentAlignmentKind.MiddleLeft;
            //
            // lblNameUnit
            //
            lblNameUnit.AutoSize = true;
            lblNameUnit.Location = new System.Drawing.Point(205, 3);
            lblNameUnit.Name = StringTable.NameUnitId();
            lblNameUnit.Size = new System.Drawing.Size(35, 17);
            lblNameUnit.TabIndex = 0;
            lblNameUnit.Text = StringTable.NameUnitText();
            lblNameUnit.TextKind = ContentAlignmentKind.MiddleLeft;
            //
            // lblChannelA
            //
            lblChannelA.AutoSize = true;
            tlpReadings.SetColumnSpan(lblChannelA, 2);
            lblChannelA.Location = new System.Drawing.Point(3, 45);
            lblChannelA.Name = StringTable.ChannelACaptionId();
            lblChannelA.Size = new System.Drawing.Size(89, 17);
            lblChannelA.TabIndex = 0;
            lblChannelA.Text = StringTable.ChannelACaption();
            lblChannelA.TextKind = ContentAlignmentKind.MiddleLeft;
            //
            // lblChannelB
            //
            lblChannelB.AutoSize = true;
            tlpReadings.SetColumnSpan(lblChannelB, 2);
            lblChannelB.Location = new System.Drawing.Point(3, 66);
            lblChannelB.Name = StringTable.ChannelBCaptionId();
            lblChannelB.Size = new System.Drawing.Size(82, 17);
            lblChannelB.TabIndex = 0;
            lblChannelB.Text = StringTable.GetString1101();
            lblChannelB.TextKind = ContentAlignmentKind.MiddleLeft;
            //
            // lblChannelC
            //
            lblChannelC.AutoSize = true;
            tlpReadings.SetColumnSpan(lblChannelC, 2);
            lblChannelC.Location = new System.Drawing.Point(3, 87);
            lblChannelC.Name = StringTable.ChannelCCaptionId();
            lblChannelC.Size = new System.Drawing.Size(59, 17);
            lblChannelC.TabIndex = 0;
            lblChannelC.Text = StringTable.GetString1102();
            lblChannelC.TextKind = ContentAlignmentKind.MiddleLeft;
            //
            // lblMainUnit
            //
            lblMainUnit.AutoSize = true;
            lblMainUnit.Location = new System.Drawing.Point(205, 24);
            lblMainUnit.Name = StringTable.MainUnitId();
            lblMainUnit.Size = new System.Drawing.Size(24, 17);
            lblMainUnit.TabIndex = 0;
            lblMainUnit.Text = StringTable.MainUnitText();
            lblMainUnit.TextKind = ContentAlignmentKind.MiddleLeft;
            //
            // lblChannelAUnit
            //
            lblChannelAUnit.AutoSize = true;
            lblChannelAUnit.Location = new System.Drawing.Point(205, 45);
            lblChannelAUnit.Name = StringTable.ChannelAUnitId();
            lblChannelAUnit.Size = new System.Drawing.Size(19, 17);
            lblChannelAUnit.TabIndex = 0;
            lblChannelAUnit.Text = StringTable.ChannelAUnitText();
            lblChannelAUnit.TextKind = ContentAlignmentKind.MiddleLeft;
            //
            // lblChannelBUnit
            //
            lblChannelBUnit.AutoSize = true;
            lblChannelBUnit.Location = new System.Drawing.Point(205, 66);
            lblChannelBUnit.Name = StringTable.ChannelBUnitId();
            lblChannelBUnit.Size = new System.Drawing.Size(21, 17);
            lblChannelBUnit.TabIndex = 0;
            lblChannelBUnit.Text = StringTable.ChannelBUnitText();
            lblChannelBUnit.TextKind = ContentAlignmentKind.MiddleLeft;
            //
            // lblChannelCUnit
            //
            lblChannelCUnit.AutoSize = true;
            lblChannelCUnit.Location = new System.Drawing.Point(205, 87);
            lblChannelCUnit.Name = StringTable.ChannelCUnitId();
            lblChannelCUnit.Size = new System.Drawing.Size(39, 17);
            lblChannelCUnit.TabIndex = 0;
            lblChannelCUnit.Text = StringTable.ChannelCUnitText();
            lblChannelCUnit.TextKind = ContentAlignmentKind.MiddleLeft;
            //
            // lblMainVal
            //
            lblMainVal.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblMainVal.AutoSize = true;
            lblMainVal.Location = new System.Drawing.Point(166, 24);
            lblMainVal.Name = StringTable.MainValueId();
            lblMainVal.Size = new System.Drawing.Size(33, 17);
            lblMainVal.TabIndex = 0;
            lblMainVal.Text = StringTable.ValuePlaceholder();
            lblMainVal.TextSize = ControlSize.Large;
            lblMainVal.TextKind = ContentAlignmentKind.MiddleLeft;
            //
            // lblChannelAVal
            //
            lblChannelAVal.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblChannelAVal.AutoSize = true;
            lblChannelAVal.Location = new System.Drawing.Point(166, 45);
            lblChannelAVal.Name = StringTable.ChannelAValueId();
            lblChannelAVal.Size = new System.Drawing.Size(33, 17);
            lblChannelAVal.TabIndex = 0;
            lblChannelAVal.Text = StringTable.ValuePlaceholder();
            lblChannelAVal.TextSize = ControlSize.Large;
            lblChannelAVal.TextKind = ContentAlignmentKind.MiddleLeft;
            //
            // lblChannelBVal
            //
            lblChannelBVal.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblChannelBVal.AutoSize = true;
            lblChannelBVal.Location = new System.Drawing.Point(166, 66);
            lblChannelBVal.Name = StringTable.ChannelBValueId();
            lblChannelBVal.Size = new System.Drawing.Size(33, 17);
            lblChannelBVal.TabIndex = 0;
            lblChannelBVal.Text = StringTable.ValuePlaceholder();
            lblChannelBVal.TextSize = ControlSize.Large;
            lblChannelBVal.TextKind = ContentAlignmentKind.MiddleLeft;
            //
            // lblChannelCVal
            //
            lblChannelCVal.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblChannelCVal.AutoSize = true;
            lblChannelCVal.Location = new System.Drawing.Point(166, 87);
            lblChannelCVal.Name = StringTable.ChannelCValueId();
            lblChannelCVal.Size = new System.Drawing.Size(33, 17);
            lblChannelCVal.TabIndex = 0;
            lblChannelCVal.Text = StringTable.ValuePlaceholder();
            lblChannelCVal.TextSize = ControlSize.Large;
            lblChannelCVal.TextKind = ContentAlignmentKind.MiddleLeft;
            //
            // cbPlotData
            //
            cbPlotData.AutoSize = true;
            tlpReadings.SetColumnSpan(cbPlotData, 4);
            cbPlotData.Location = new System.Drawing.Point(3, 128);
            cbPlotData.Name = StringTable.PlotCheckId();
            cbPlotData.Size = new System.Drawing.Size(103, 21);
            cbPlotData.TabIndex = 1;
            cbPlotData.Text = StringTable.PlotCheckText();
            cbPlotData.UseVisualStyleBackColor = false;
            //
            // cbLogData
            //
            cbLogData.AutoSize = true;
            tlpReadings.SetColumnSpan(cbLogData, 4);
            cbLogData.Location = new System.Drawing.Point(3, 155);
            cbLogData.Name = StringTable.LogCheckId();
            cbLogData.Size = new System.Drawing.Size(119, 21);
            cbLogData.TabIndex = 1;
            cbLogData.Text = StringTable.LogCheckText();
            cbLogData.UseVisualStyleBackColor = false;
            //
            // lnkDiagnostics
            //
            lnkDiagnostics.AutoSize = true;
            tlpReadings.SetColumnSpan(lnkDiagnostics, 3);
            lnkDiagnostics.Location = new System.Drawing.Point(3, 227);
            lnkDiagnostics.Name = StringTable.DiagnosticsLinkId();
            lnkDiagnostics.Size = new System.Drawing.Size(180, 17);
            lnkDiagnostics.TabIndex = 2;
            lnkDiagnostics.TabStop = true;
            lnkDiagnostics.Text = StringTable.DiagnosticsLinkText();
            lnkDiagnostics.Visible = false;
            lnkDiagnostics.LinkClicked += new LinkLabelLinkClickedEventHandler(this._OnLnkDiagnostics_LinkClicked);
            //
            // cbLogOption
            //
            cbLogOption.AutoSize = true;
            tlpReadings.SetColumnSpan(cbLogOption, 3);
            cbLogOption.Location = new System.Drawing.Point(23, 182);
            cbLogOption.Name = StringTable.LogOptionCheckId();
            cbLogOption.Size = new System.Drawing.Size(177, 21);
            cbLogOption.TabIndex = 1;
            cbLogOption.Text = StringTable.LogOptionText();
            cbLogOption.UseVisualStyleBackColor = false;
            //
            // lnkOpenLogFolder
            //
            lnkOpenLogFolder.AutoSize = true;
            tlpReadings.SetColumnSpan(lnkOpenLogFolder, 3);
            lnkOpenLogFolder.Location = new System.Drawing.Point(3, 429);
            lnkOpenLogFolder.Name = StringTable.OpenFolderLinkId();
            lnkOpenLogFolder.Size = new System.Drawing.Size(109, 17);
            lnkOpenLogFolder.TabIndex = 2;
            lnkOpenLogFolder.TabStop = true;
            lnkOpenLogFolder.Text = StringTable.OpenFolderText();
            lnkOpenLogFolder.Click += new EventHandler(this._OnLnkOpenLogFolder_Click);
            //
            // lnkSelectLogFolder
            //
            lnkSelectLogFolder.AutoSize = true;
            tlpReadings.SetColumnSpan(lnkSelectLogFolder, 3);
            lnkSelectLogFolder.Location = new System.Drawing.Point(3, 449);
            lnkSelectLogFolder.Name = StringTable.SelectFolderLinkId();
            lnkSelectLogFolder.Size = new System.Drawing.Size(95, 17);
            lnkSelectLogFolder.TabIndex = 2;
            lnkSelectLogFolder.TabStop = true;
            lnkSelectLogFolder.Text = StringTable.SelectFolderText();
            lnkSelectLogFolder.Click += new EventHandler(this._OnLnkSelectLogFolder_Click);
            //
            // plot
            //
            plot.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            plot.AutoSize = true;
            plot.Location = new System.Drawing.Point(13, 23);
            plot.MinimumSize = new System.Drawing.Size(640, 480);
            plot.Name = StringTable.GetString1105();
            plot.StreamAbsorb(true);
            plot.StreamPause(false);
            plot.Size = new System.Drawing.Size(650, 480);
            plot.TabIndex = 1;
            //
            // tmrLogData
            //
            tmrLogData.Interval = 1000;
            tmrLogData.Tick += new EventHandler(this._OnTmrLogData_Tick);
            //
            // LoggerForm
            //
            this.Controls.Add(tlpMain);
            this.Name = StringTable.FormId();
            PageTitle = StringTable.CaptionText();
            this.Controls.SetChildIndex(tlpMain, 0);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            tlpReadings.ResumeLayout(false);
            tlpReadings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Starts the background reading loop
        /// </summary>
        void _StartMainLoop()
        {
            try
            {
                // If the worker is still busy, nothing is restarted and the flag is left as it is.
                if (!_MainLoop.IsBusy)
                {
                    _CancelRequested = false;
                    // The handler is removed before it is added, so the worker holds one copy of
                    // it however often logging starts.
                    _MainLoop.DoWork -= new System.ComponentModel.DoWorkEventHandler(this._OnBwMainLoop_DoWork);
                    _MainLoop.DoWork += new System.ComponentModel.DoWorkEventHandler(this._OnBwMainLoop_DoWork);
                    _MainLoop.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // Leaves the flag cleared if the worker could not be started.
                _CancelRequested = false;
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Requests the background reading loop to end and waits briefly for it
        /// </summary>
        void _StopMainLoop()
        {
            try
            {
                // The flag is set, then IsBusy is checked up to 100 times, 20 ms apart. The method
                // returns after about two seconds even if the worker has not finished.
                _CancelRequested = true;
                int tries = 100;
                while (tries-- != 0)
                {
                    if (!_MainLoop.IsBusy)
                    {
                        break;
                    }
                    Thread.Sleep(20);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Background loop that keeps reading the device until cancelled
        /// </summary>
        void _MainDatumLoop()
        {
            // Polls as fast as the device answers; only the timer limits the plot and log to one
            // entry per second.
            while (!_CancelRequested)
            {
                try
                {
                    // Reopens the connection before each read if it has closed.
                    if (!Device.IsOpen()) Device.Prepare();
                    _ReadDataPoint();
                    _LogReady = true;
                }
                catch (Exception ex)
                {
                    // The 500 ms pause keeps a failing device from being retried in a tight loop
                    // while ticks stay idle.
                    _LogReady = false;
                    ShowError(StringTable.MainLoopFailed());
                    Logger.LogException(ex);
                    Thread.Sleep(500);
                }
            }
            // Clears the flag on exit so the timer stays idle until the next session's first good
            // poll.
            _LogReady = false;
        }

        /// <summary>
        /// Background worker entry point
        /// </summary>
        /// <param name="sender">ignored</param>
        /// <param name="e">ignored</param>
        void _OnBwMainLoop_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e) => _MainDatumLoop();

        #endregion
    }
}

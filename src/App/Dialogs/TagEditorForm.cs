/*
 * Edits a device configuration held in two shared documents, and can save it back to the device,
 * import it from an XML file or export it to one. The open session lives in the static
 * BaseForm.Device. The documents live in ConfigurationHelper: CurrentSettings supplies values this
 * form only reads, such as the title, factor, ranges and channel id lists, and ActiveSettings
 * holds the values the user edits. A typed edit goes through a Commit method that validates the
 * text, sets a warning marker and stores only accepted values, while a context-menu click calls a
 * setter directly. UpdateState and UpdateFields copy the documents back into the controls and
 * decide which actions are enabled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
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
    /// Overrides the BaseForm hooks for visibility changes, discard confirmation, new sessions,
    /// session preparation, view refresh and settings persistence. Every other entry point is a
    /// click or commit handler wired in InitializeLayout. Most device and document work runs inside
    /// try/catch blocks that log the exception and pass its message to ShowError, so a failed step
    /// leaves the form usable. Those catch blocks do not always restore the documents.
    /// </summary>
    public class TagEditorForm : BaseForm
    {
        /// <summary>
        /// Every number written into a box or a range caption is formatted with this invariant
        /// format, so the decimal separator is always a point whatever the user's regional settings
        /// are. Parsing goes through UiHelpers.TryParseRounded, which does not take this field, so
        /// any change to the display culture should be checked against that parser as well.
        /// </summary>
        private readonly System.Globalization.NumberFormatInfo numberFormat =
            System.Globalization.NumberFormatInfo.InvariantInfo;

        /// <summary>
        /// Starting folder for the import and export dialogs and the folder opened by the
        /// open-folder link. It begins as a subfolder of the application data directory.
        /// OnSessionVisibleChanged creates it on the first visible change, ChooseDefaultFolder
        /// replaces it, and SerializeSettings loads and stores it. Because it is a public static
        /// field, a new value is seen at once by every instance and by any other code that reads
        /// it.
        /// </summary>
        public static string DefaultFolder = Path.Combine(AppBranding.GetDataDirectory(), StringTable.CachedText4861());

        /// <summary>
        /// Passed unchanged both to XmlStorage.TryLoad on import and to XmlStorage.Save on export,
        /// together with the same fixed string, so the files this form writes and the files it
        /// accepts are tied to the same pair of values. If either use changes, the other must
        /// change with it.
        /// </summary>
        private const uint FileMagic = 637802872U;

        /// <summary>
        /// Outer grid of five columns. Column 1 is a 100 percent column that holds the scrolling
        /// content, column 3 sizes to the action links, and columns 0, 2 and 4 are fixed 10-pixel
        /// gutters. Both children sit in row 1, the stretching row between fixed top and bottom
        /// rows.
        /// </summary>
        private TableLayoutPanel mainLayout;

        /// <summary>
        /// Single column of action links. Reload and save sit in rows 1 and 2, import and export in
        /// rows 4 and 5, and fixed 20-pixel spacer rows separate the groups. Reset is in row 8, the
        /// only percent row, so it takes the spare height, and the two folder links sit in rows 9
        /// and 10 at the bottom.
        /// </summary>
        private TableLayoutPanel actionsLayout;

        /// <summary>
        /// UpdateState sets these enable states. Reload and reset need an open session, save needs
        /// a modified ActiveSettings, and import and export need an active configuration.
        /// UpdateActions can then turn save and export off again while any warning marker is
        /// visible.
        /// </summary>
        private HelpLinkLabel reloadLink;
        private HelpLinkLabel saveLink;
        private HelpLinkLabel importLink;
        private HelpLinkLabel exportLink;
        
        /// <summary>
        /// Holds the status heading and all six option groups. UpdateState enables it only when
        /// ConfigurationHelper reports an active configuration, and because a disabled container
        /// disables its children in Windows Forms, no edit box or menu button inside can be used
        /// until one is loaded.
        /// </summary>
        private TableLayoutPanel contentLayout;

        private OptionGroupBox modeGroup;

        private OptionGroupBox timingGroup;

        private OptionGroupBox encodingGroup;

        private TableLayoutPanel modeLayout;

        private LabelControl modeLabel;

        private LabelControl levelLabel;
        private LabelControl revisionLabel;
        private LabelControl visibleLabel;
        /// <summary>
        /// Level is typed as plain text and parsed by byte.TryParse in CommitLevel, not with the
        /// rounded decimal parser the other numeric boxes use.
        /// </summary>
        private ValueTextBox levelBox;

        private LabelControl levelHint;
        private LabelControl visibleHint;

        private TableLayoutPanel timingLayout;

        private LabelControl delayLabel;

        private LabelControl durationLabel;
        private ValueTextBox delayBox;
        private ValueTextBox durationBox;

        private LabelControl delayHint;

        private LabelControl durationHint;

        private TableLayoutPanel encodingLayout;
        private LabelControl encodingLabel;
        private LabelControl authorLabel;
        private ValueTextBox authorBox;
        private LabelControl encodingHint;
        private LabelControl authorHint;

        /// <summary>
        /// Read-only box paired with an edit button. The box shows the current choice and the
        /// button opens a context menu of allowed values whose click calls an ActiveSettings
        /// setter. Revision, visible, encoding, category, quality, muted, width, height and hints
        /// use the same pairing. Their boxes are only refreshed by UpdateState, not by the menu
        /// click itself.
        /// </summary>
        private ValueTextBox modeBox;
        private ActionButton modeButton;

        private ValueTextBox revisionBox;
        private ActionButton revisionButton;

        private ValueTextBox visibleBox;
        private ActionButton visibleButton;

        private ValueTextBox encodingBox;
        private ActionButton encodingButton;
        /// <summary>
        /// Warning markers, one for each box that takes typed input: level, delay, duration,
        /// author, the two offsets, language, theme, locale, region and volume. The constructor
        /// hides them all, the Commit methods show or hide them, and UpdateActions counts any
        /// visible one as an error that blocks save and export.
        /// </summary>
        private ActionButton levelError;
        private ActionButton delayError;
        private ActionButton durationError;
        private ActionButton authorError;

        /// <summary>
        /// Opens DefaultFolder through PathLauncher. The link next to it lets the user pick a
        /// different folder for this run.
        /// </summary>
        private HelpLinkLabel openFolderLink;

        private HelpLinkLabel chooseFolderLink;

        private LabelControl categoryLabel;

        private ValueTextBox categoryBox;
        private ActionButton categoryButton;

        /// <summary>
        /// Heading at the top of the content column. UpdateState fills it from BuildStatusText and
        /// colours it dark red while ActiveSettings is modified and black otherwise.
        /// </summary>
        private LabelControl statusLabel;

        private OptionGroupBox channelGroup;

        private TableLayoutPanel channelLayout;
        private LabelControl mutedLabel;
        private LabelControl widthLabel;
        /// <summary>
        /// Width and height both store a numeric id. They are shown as the two parts that
        /// BoolText.Pair.Split returns, joined by the same separator string in the box and in the
        /// menu, so the box text matches the menu item that was picked.
        /// </summary>
        private ValueTextBox widthBox;
        private LabelControl mutedHint;
        private LabelControl widthHint;
        private ValueTextBox mutedBox;
        private ActionButton mutedButton;
        private ValueTextBox heightBox;
        private ActionButton heightButton;
        private LabelControl heightLabel;
        private ActionButton widthButton;

        private OptionGroupBox offsetGroup;

        private TableLayoutPanel offsetLayout;
        private LabelControl offsetXLabel;
        private LabelControl offsetYLabel;
        private ValueTextBox offsetXBox;
        private ValueTextBox offsetYBox;
        /// <summary>
        /// Captions beside the offset boxes. UpdateRanges rewrites them with the allowed minimum
        /// and maximum from CurrentSettings, replacing the design-time text.
        /// </summary>
        private LabelControl offsetXRange;
        private LabelControl offsetYRange;
        private ActionButton offsetXError;
        private ActionButton offsetYError;

        private OptionGroupBox infoGroup;

        private TableLayoutPanel infoLayout;
        private LabelControl titleLabel;
        private LabelControl factorLabel;
        private LabelControl qualityLabel;
        private ValueTextBox qualityBox;
        private ActionButton qualityButton;
        private LabelControl qualityHint;
        private ValueTextBox titleBox;
        /// <summary>
        /// Read-only. UpdateState writes the device title and the factor range into these from
        /// CurrentSettings, and nothing on this form edits them.
        /// </summary>
        private ValueTextBox factorBox;

        private OptionGroupBox localeGroup;

        private TableLayoutPanel localeLayout;

        private LabelControl languageLabel;

        private LabelControl themeLabel;

        private LabelControl languageHint;
        private LabelControl themeHint;
        private LabelControl localeLabel;
        private LabelControl regionLabel;
        private ActionButton regionError;
        private ActionButton localeError;
        private ActionButton themeError;
        private ActionButton languageError;
        private ValueTextBox localeBox;
        private ValueTextBox themeBox;
        private ValueTextBox languageBox;
        private ValueTextBox regionBox;

        private LabelControl regionHint;
        private LabelControl localeHint;
        private LabelControl volumeLabel;
        private LabelControl hintsLabel;
        private ActionButton volumeError;
        private ValueTextBox volumeBox;
        private ActionButton hintsButton;
        private ValueTextBox hintsBox;
        /// <summary>
        /// Caption beside the volume box, rewritten by UpdateRanges with the configured range in
        /// the volume decimal format.
        /// </summary>
        private LabelControl volumeRange;
        private LabelControl hintsHint;

        /// <summary>
        /// Runs ResetDevice. It is enabled only while the session is open.
        /// </summary>
        private HelpLinkLabel resetLink;
        /// <summary>
        /// Latch that turns true once CheckConnection sees an open session. A later closed session
        /// can then be told apart from one that was never opened. The latch is cleared again when
        /// that loss is handled, so each drop is reported once.
        /// </summary>
        private bool wasConnected = false;

        private IContainer components = null;

        public TagEditorForm()
        {
            // The controls have to exist before anything below touches them, so the layout is
            // built first.
            InitializeLayout();

            // Hides the header, toolbar and footer areas that BaseForm provides. This page puts
            // its actions in actionsLayout instead.
            SetHeaderVisible(false);
            SetToolbarVisible(false);
            SetFooterVisible(false);

            // All markers start hidden, so UpdateActions sees no errors before the user commits
            // any value.
            levelError.Visible = false;
            delayError.Visible = false;
            durationError.Visible = false;
            authorError.Visible = false;
            offsetXError.Visible = false;
            offsetYError.Visible = false;
            statusLabel.Visible = true;
            languageError.Visible = false;
            themeError.Visible = false;
            localeError.Visible = false;
            regionError.Visible = false;
            volumeError.Visible = false;
            
            // Without an open session this disables reload, reset and the content area, sets the
            // not-connected caption and returns before any document field is read. BaseForm.Device
            // is static, so a session opened by another form can already be present here.
            UpdateState();
        }

        /// <summary>
        /// Leaves the collection unchanged, so this page adds no menu entries of its own.
        /// </summary>
        protected internal override void OnItemsCollected(
            Collection<MenuEntry> items)
        {
        }

        protected override void OnSessionVisibleChanged(bool firstTime)
        {
            // The folder is created only on the first visible change. Directory.CreateDirectory
            // does nothing when the folder already exists.
            if (firstTime)
            {
                Directory.CreateDirectory(DefaultFolder);
            }

            // With no session, a new one is opened from the inherited address, baud rate and
            // timeout, which StartNewSession records. Otherwise the existing session is kept and
            // only Prepare is called on it.
            if (BaseForm.Device == null)
            {
                // The cursor is reset after the catch rather than in a finally block. That still
                // covers both outcomes, because the catch block swallows the exception.
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    BaseForm.Device = new DeviceSession(null, ConnectionAddress, SessionBaudRate);
                    BaseForm.Device.SetTimeout(ConnectionTimeout);
                    BaseForm.Device.Start();

                    BaseForm.Device.Initialize();

                    // After Initialize, the name in DeviceSession.Settings() must equal the name
                    // the opened session reports. A mismatch is raised as an exception so it goes
                    // through the same cleanup as a failed open.
                    if (DeviceSession.Settings().GetName() != BaseForm.Device.GetSession().GetName())
                        throw new Exception(StringTable.CachedText4702());
                }
                catch (Exception ex)
                {
                    // The null-conditional call matters because the DeviceSession constructor may
                    // itself have thrown, leaving Device null. Device is then cleared, so the next
                    // visible change tries to open again.
                    BaseForm.Device?.Shutdown();
                    BaseForm.Device = null;
                    ShowError(ex.Message);
                }
                Cursor.Current = Cursors.Default;
            }
            else
            {
                BaseForm.Device.Prepare();
            }

            // Runs after either branch. It refreshes the link states and read-only boxes first,
            // then the editable boxes. Both return early when there is no active configuration.
            UpdateState();
            UpdateFields();
        }

        protected override bool ConfirmDiscardChanges()
        {
            // Returning true allows the discard. With no session, or with no active configuration,
            // there are no unsaved edits to lose.
            if (BaseForm.Device == null) return true;
            if (!ConfigurationHelper.HasActiveConfiguration()) return true;
            // The user is only asked when ActiveSettings reports modifications.
            if (ConfigurationHelper.ActiveSettings().IsModified())
            {
                ConfirmDialog dialog = new ConfirmDialog(true);
                dialog.SetTitle(StringTable.CachedText111());
                dialog.SetMessage(StringTable.CachedText4703());
                DialogResult result = dialog.ShowDialog();
                // In this dialog OK means keep editing, so false is returned and the discard is
                // refused. Any other result calls RevertDocument on ActiveSettings, refreshes both
                // groups of controls and allows the discard. ReloadFromDevice reads its dialog the
                // same way.
                if (DialogResult.OK == result) return false;

                ConfigurationHelper.ActiveSettings().RevertDocument();
                UpdateState();
                UpdateFields();
            }
            return true;
        }

        public override void StartNewSession()
        {
            try
            {
                // The stored connection settings seed the dialog and later supply the timeout,
                // which the dialog does not ask for.
                ConnectionSettings connection = DeviceSession.Settings();
                // The dialog lists the same baud rates that ShowRevisionMenu offers as revision
                // choices.
                var dialog = new SerialConnectForm(connection, SerialConnectForm.DefaultBaudRates());
                // Any current session is shut down before the dialog is shown. Cancelling
                // therefore still leaves the old session shut down, and Device keeps pointing at
                // it.
                if (BaseForm.Device != null)
                {
                    BaseForm.Device.Shutdown();
                }

                DialogResult result = dialog.ShowDialog(AppBranding.GetMainWindow());
                // Any result other than OK leaves the form without opening a new session.
                if (DialogResult.OK != result) return;

                // Port, baud rate and timeout go into the inherited fields, so a later
                // OnSessionVisibleChanged with no session reopens with these same values.
                ConnectionAddress = dialog.GetSelectedDevice().GetPortName();
                SessionBaudRate = dialog.GetBaudRate();
                ConnectionTimeout = connection.Timeout();
                BaseForm.Device = new DeviceSession(null, ConnectionAddress, SessionBaudRate);
                BaseForm.Device.SetTimeout(ConnectionTimeout);
                BaseForm.Device.Start();
                BaseForm.Device.Initialize();
                // The status and RefreshAll are reached only when the open and Initialize calls
                // both succeed.
                ShowStatus(StringTable.CachedText4191());
                RefreshAll();
            }
            catch (Exception ex)
            {
                // A failure in the dialog, the open or the initialisation is logged and shown. The
                // session is then shut down and Device set to null, so no half-opened session
                // remains.
                Logger.LogException(ex);
                ShowError(ex.Message);
                BaseForm.Device?.Shutdown();
                BaseForm.Device = null;
            }
        }

        protected override void PrepareSession()
        {
            // Raises the session timeout to 10000 before the loads below. ResetDevice sets the
            // same value, and nothing here restores the earlier one. Device is used without a null
            // check, so it must be set before this method runs.
            BaseForm.Device.SetTimeout(10000);
            DeviceSession session = BaseForm.Device;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // The memory map is loaded only while it has no items, so repeated preparations
                // reuse one that is already filled.
                if (session.GetMemoryMap().Items().Count == 0)
                {
                    ShowStatus(StringTable.CachedText4674());
                    session.GetMemoryMap().Load();
                }

                // The comparison with true treats both a missing holder and a holder without a
                // document as absent. In either case a fresh XmlSettings replaces it and is loaded
                // from the session's configuration.
                if (ConfigurationHelper.CurrentSettings()?.HasDocument() != true)
                {
                    ShowStatus(StringTable.CachedText4675());
                    ConfigurationHelper.SetCurrentSettings(new XmlSettings());
                    ConfigurationHelper.CurrentSettings().LoadFromConfig(session);
                }

                // The same test for the editable document. A new ConfigDocument is loaded from the
                // session only when none is present, so edits already in ActiveSettings survive a
                // repeated preparation.
                if (ConfigurationHelper.ActiveSettings()?.HasDocument() != true)
                {
                    ShowStatus(StringTable.CachedText4676());
                    ConfigurationHelper.SetActiveSettings(new ConfigDocument());
                    ConfigurationHelper.ActiveSettings().LoadFrom(session);
                }

                // Both documents are ready at this point, so the controls are refreshed from them.
                ShowStatus(StringTable.CachedText4677());
                UpdateState();
                UpdateFields();
            }
            catch (Exception ex)
            {
                // On any failure both documents are cleared, so the next preparation loads both
                // again instead of finishing a half-loaded pair.
                ConfigurationHelper.SetActiveSettings(null);
                ConfigurationHelper.SetCurrentSettings(null);
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
            finally
            {
                // Restores the cursor whether the loads succeeded or failed.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// These handlers only forward to the methods below, which do the work and catch their own
        /// exceptions where needed.
        /// </summary>
        private void OnReloadClick(object sender, System.EventArgs e) => ReloadFromDevice();

        private void OnSaveClick(object sender, System.EventArgs e) => SaveToDevice();

        private void OnImportClick(object sender, System.EventArgs e) => ImportConfiguration();

        private void OnExportClick(object sender, System.EventArgs e) => ExportConfiguration();

        private void OnResetClick(object sender, System.EventArgs e) => ResetDevice();

        private void OnOpenFolderClick(object sender, System.EventArgs e) => OpenDefaultFolder();

        private void OnChooseFolderClick(object sender, System.EventArgs e) => ChooseDefaultFolder();

        private void OnModeButtonClick(object sender, System.EventArgs e) => ShowModeMenu();

        private void OnCategoryButtonClick(object sender, System.EventArgs e) => ShowCategoryMenu();

        private void OnRevisionButtonClick(object sender, System.EventArgs e) => ShowRevisionMenu();

        private void OnVisibleButtonClick(object sender, System.EventArgs e) => ShowVisibleMenu();

        private void OnEncodingButtonClick(object sender, System.EventArgs e) => ShowEncodingMenu();

        private void OnLevelChanged(object sender, System.EventArgs e) => CommitLevel();

        private void OnDelayChanged(object sender, System.EventArgs e) => CommitDelay();

        private void OnDurationChanged(object sender, System.EventArgs e) => CommitDuration();

        private void OnQualityButtonClick(object sender, System.EventArgs e) => ShowQualityMenu();

        private void OnAuthorChanged(object sender, System.EventArgs e) => CommitAuthor();

        /// <summary>
        /// Muted and hints share ShowBoolMenu. The lambda decides which ActiveSettings setter
        /// receives the picked value.
        /// </summary>
        private void OnMutedButtonClick(object sender, System.EventArgs e) => ShowBoolMenu(mutedButton,
            value => ConfigurationHelper.ActiveSettings().SetMuted(value));

        /// <summary>
        /// The width choices come from CurrentSettings.ChannelIds() and the height choices from
        /// AlternateChannelIds(). Both lists are read when the button is clicked, not when the form
        /// is built, so they follow whatever CurrentSettings is loaded at that moment.
        /// </summary>
        private void OnWidthButtonClick(object sender, System.EventArgs e) => ShowNumberMenu(ConfigurationHelper.CurrentSettings().ChannelIds(),
            widthButton, value => ConfigurationHelper.ActiveSettings().SetWidth(value));

        private void OnHeightButtonClick(object sender, System.EventArgs e) => ShowNumberMenu(ConfigurationHelper.CurrentSettings().AlternateChannelIds(),
            heightButton, value => ConfigurationHelper.ActiveSettings().SetHeight(value));

        private void OnHintsButtonClick(object sender, System.EventArgs e) => ShowBoolMenu(hintsButton, value => ConfigurationHelper.ActiveSettings().SetShowHints(value));

        private void OnVolumeChanged(object sender, System.EventArgs e) => CommitVolume();

        private void OnOffsetXChanged(object sender, System.EventArgs e) => CommitOffsetX();

        private void OnOffsetYChanged(object sender, System.EventArgs e) => CommitOffsetY();

        private void OnLanguageChanged(object sender, System.EventArgs e) => CommitLanguage();

        /// <summary>
        /// Theme, locale and region share this handler. The cast assumes the sender is a
        /// ValueTextBox, and CommitTextField uses that box to pick the marker and setter.
        /// </summary>
        private void OnTextFieldChanged(object sender, System.EventArgs e) => CommitTextField((ValueTextBox) sender);

        private void OnFieldMouseLeave(object sender, System.EventArgs e)
        {
        }

        private void ShowBoolMenu(System.Windows.Forms.Control anchor, Action<bool> action)
        {
            var menu = CreateContextMenu();
            // Offers true first, then false. Each item keeps its bool in Tag, and the click
            // handler reads it back from the clicked item, so the value does not depend on the
            // loop variable.
            foreach (bool value in new[] {true, false})
            {
                // The same two display strings are used by UpdateState for the muted, visible and
                // hints boxes, so the menu text matches the box text.
                var item = new ToolStripMenuItem() {Text = value ? StringTable.CachedText4684() : StringTable.CachedText4683(), Tag = value};
                item.Click += (sender, args) => action.Invoke((bool) ((ToolStripMenuItem) sender).Tag);
                menu.Items.Add(item);
            }
            
            // The menu opens at the anchor control that the caller passes in.
            ShowContextMenu(menu, anchor);
        }

        private void ShowNumberMenu(List<uint> ids, System.Windows.Forms.Control anchor, Action<uint> action)
        {
            var menu = CreateContextMenu();
            // One item per id, in list order. An empty list produces an empty menu.
            foreach (uint id in ids)
            {
                // The id is cast to int and split into two parts, shown joined by the separator
                // string. UpdateState builds the width and height box text the same way.
                BoolText.Pair.Split((int) id, out var first, out var second);
                var item = new ToolStripMenuItem() {Text = first + StringTable.CachedText149() + second, Tag = id};
                item.Click += (sender, args) =>
                {
                    // Tag holds a boxed uint, so it must be unboxed as uint. Unboxing to any other
                    // type throws.
                    uint selected = (uint) ((ToolStripMenuItem) sender).Tag;
                    // Only this menu closes itself before calling the setter. The other menus here
                    // call the setter straight from the click.
                    menu.Close();
                    action.Invoke(selected);
                };
                menu.Items.Add(item);
            }

            ShowContextMenu(menu, anchor);
        }

        private void ShowEncodingMenu()
        {
            var menu = CreateContextMenu();
            // Only Standard and Extended are offered. Picking Extended does not enable the author
            // box by itself; UpdateState does that the next time it runs.
            foreach (EncodingKind kind in new[] {EncodingKind.Standard, EncodingKind.Extended})
            {
                // Upper-cased as in UpdateState's encoding box, so menu and box read the same.
                // ToUpper uses the current culture.
                var item = new ToolStripMenuItem() {Text = EncodingFormatter.ToDisplayName(kind).ToUpper(), Tag = kind};
                item.Click += (sender, args) => ConfigurationHelper.ActiveSettings().SetEncoding((EncodingKind) ((ToolStripMenuItem) sender).Tag);
                menu.Items.Add(item);
            }

            ShowContextMenu(menu, encodingButton);
        }

        private void CommitDelay()
        {
            try
            {
                // The result starts true and is and-ed with each check. The &= operator does not
                // short-circuit, so the range check still runs on the value TryParseRounded
                // produced even when parsing failed.
                bool valid = true;
                string text = delayBox.Text;
                double value;
                // TryParseRounded rounds to the TimingDecimals precision, the same one UpdateFields
                // uses to display delay and duration.
                valid &= UiHelpers.TryParseRounded(text, ConfigurationHelper.TimingDecimals(), out value);
                // Delay must not be negative. A negative value shows the marker and is not stored.
                valid &= ConfigurationHelper.IsNonNegative(value);
                delayError.Visible = !valid;

                // Only an accepted value reaches ActiveSettings. A rejected one keeps the last
                // stored delay while the box keeps the typed text.
                if (valid) ConfigurationHelper.ActiveSettings().SetDelay(value);
                // The duration marker is recomputed from the stored duration and the delay just
                // parsed, even when that delay was rejected. Editing the delay can therefore show
                // or clear the duration warning without touching the duration box. Both call sites
                // pass duration first and delay second.
                durationError.Visible = !ConfigurationHelper.IsBelowWithTolerance(ConfigurationHelper.ActiveSettings().Duration(), value);
            }
            catch (Exception ex)
            {
                // Failures in the settings calls are logged and shown here instead of escaping
                // from the commit handler.
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
        }

        private void CommitDuration()
        {
            try
            {
                bool valid = true;
                string text = durationBox.Text;
                double value;
                // Parsed at the same timing precision as the delay, so the two values are compared
                // at equal rounding.
                valid &= UiHelpers.TryParseRounded(text, ConfigurationHelper.TimingDecimals(), out value);
                // Checked against the stored delay, not the delay box. A delay that was rejected
                // was never stored, so the comparison uses the last accepted delay.
                valid &= ConfigurationHelper.IsBelowWithTolerance(value, ConfigurationHelper.ActiveSettings().Delay());
                durationError.Visible = !valid;

                // Only an accepted duration is stored. A rejected one leaves the previous value in
                // ActiveSettings.
                if (valid) ConfigurationHelper.ActiveSettings().SetDuration(value);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
        }

        private void ShowQualityMenu()
        {
            var menu = CreateContextMenu();
            // Three fixed choices. Unlike mode, category and encoding, the names are not
            // upper-cased, which matches how UpdateState fills qualityBox.
            foreach (QualityKind kind in new[] {QualityKind.Low, QualityKind.Medium, QualityKind.High})
            {
                var item = new ToolStripMenuItem() {Text = QualityFormatter.ToDisplayName(kind), Tag = kind};
                item.Click += (sender, args) => ConfigurationHelper.ActiveSettings().SetQuality((QualityKind) ((ToolStripMenuItem) sender).Tag);
                menu.Items.Add(item);
            }

            ShowContextMenu(menu, qualityButton);
        }

        private void CommitAuthor()
        {
            try
            {
                string text = authorBox.Text;
                bool valid = true;
                // The author must pass both the general text check and the label check. Both
                // always run, and either failing shows the marker.
                valid &= TextFormatter.IsValidText(text);
                valid &= ConfigurationHelper.IsValidLabel(text);
                authorError.Visible = !valid;

                // Stored only when valid. Whether the box is enabled is decided elsewhere, by the
                // encoding in UpdateState.
                if (valid) ConfigurationHelper.ActiveSettings().SetAuthor(text);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Offset X is parsed at OffsetDecimals precision and checked against the allowed range. As
        /// with delay, offset Y is only valid relative to X, so the Y marker is recomputed after
        /// every X edit.
        /// </summary>
        private void CommitOffsetX()
        {
            try
            {
                bool valid = true;
                string text = offsetXBox.Text;
                double value;
                valid &= UiHelpers.TryParseRounded(text, ConfigurationHelper.OffsetDecimals(), out value);
                // X has to lie inside the allowed range. The captions that UpdateRanges writes
                // show the bounds from CurrentSettings.
                valid &= ConfigurationHelper.IsWithinAllowedRange(value);
                offsetXError.Visible = !valid;

                // Only an accepted X is stored. The line below uses the parsed X either way.
                if (valid) ConfigurationHelper.ActiveSettings().SetOffsetX(value);
                offsetYError.Visible = !ConfigurationHelper.IsWithinOffsetRange(ConfigurationHelper.ActiveSettings().OffsetY(), value);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Offset Y is parsed at OffsetDecimals precision, like offset X and as UpdateFields shows it.
        /// The range check pairs it with the stored X.
        /// </summary>
        private void CommitOffsetY()
        {
            try
            {
                bool valid = true;
                string text = offsetYBox.Text;
                double value;
                valid &= UiHelpers.TryParseRounded(text, ConfigurationHelper.OffsetDecimals(), out value);
                // Y is checked against the stored X. An X that was rejected was not stored, so
                // this compares with the last accepted X.
                valid &= ConfigurationHelper.IsWithinOffsetRange(value, ConfigurationHelper.ActiveSettings().OffsetX());
                offsetYError.Visible = !valid;

                // Stored only when accepted, so ActiveSettings never gets a Y that failed the
                // check against the stored X at the time it was entered.
                if (valid) ConfigurationHelper.ActiveSettings().SetOffsetY(value);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
        }

        private void CommitLanguage()
        {
            try
            {
                string text = languageBox.Text;
                bool valid = true;
                // The code must pass IsValidCode and be exactly four characters long. A
                // three-character entry fails the length test whatever IsValidCode returns, and so
                // does a five-character one.
                valid &= TextFormatter.IsValidCode(text);
                valid &= text.Length == 4;
                languageError.Visible = !valid;

                // Stored only when both checks pass. A rejected entry leaves the previous language
                // in ActiveSettings.
                if (valid) ConfigurationHelper.ActiveSettings().SetLanguage(text);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
        }

        private void CommitTextField(ValueTextBox box)
        {
            try
            {
                string text = box.Text;
                bool valid = true;
                valid &= TextFormatter.IsValidText(text);
                // Theme, locale and region share these two checks, so all three fields accept
                // exactly the same texts.
                valid &= ConfigurationHelper.IsValidShortName(text);

                // The box is matched by reference to pick its marker and setter. A box that
                // matches none of the three is still validated, but nothing is shown or stored.
                if (themeBox == box)
                {
                    themeError.Visible = !valid;
                    if (valid) ConfigurationHelper.ActiveSettings().SetTheme(text);
                }

                if (localeBox == box)
                {
                    localeError.Visible = !valid;
                    if (valid) ConfigurationHelper.ActiveSettings().SetLocale(text);
                }

                if (regionBox == box)
                {
                    regionError.Visible = !valid;
                    if (valid) ConfigurationHelper.ActiveSettings().SetRegion(text);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
        }

        private void ImportConfiguration()
        {
            try
            {
                var dialog = new OpenFileDialog();
                // AddExtension is off, so the file name is used exactly as chosen.
                dialog.AddExtension = false;
                dialog.Filter = StringTable.CachedText4678();
                dialog.Title = StringTable.CachedText4679();
                dialog.InitialDirectory = DefaultFolder;
                DialogResult result = dialog.ShowDialog(AppBranding.GetMainWindow());
                if (DialogResult.OK != result) return;

                string fileName = dialog.FileName;
                XDocument document;
                // TryLoad receives the path, a fixed string and FileMagic. When it returns false
                // an error is shown and the documents stay unchanged.
                if (!XmlStorage.TryLoad(fileName, StringTable.CachedText0(), FileMagic, out document))
                {
                    ShowError(StringTable.CachedText4680());
                    return;
                }

                // Import also works before anything was loaded from the device. An empty
                // ConfigDocument is created first when none exists.
                if (ConfigurationHelper.ActiveSettings() == null) ConfigurationHelper.SetActiveSettings(new ConfigDocument());
                // The current title is captured before the import and written back afterwards, so
                // an imported file does not change it. When Title() returns null, whatever title
                // the import set is kept.
                string title = ConfigurationHelper.ActiveSettings()?.Title();
                ConfigurationHelper.ActiveSettings().ImportDocument(document);
                if (title != null) ConfigurationHelper.ActiveSettings().SetTitle(title);

                // Refreshes the controls, because the import replaced the document contents behind
                // them.
                UpdateState();
                UpdateFields();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
        }

        private void ExportConfiguration()
        {
            try
            {
                // The suggested name is a prefix, the device serial and a suffix. Without a
                // session the null-conditional yields null, and string concatenation treats null
                // as empty, so the serial part is left out.
                string fileName = StringTable.CachedText636() + BaseForm.Device?.GetSession().GetSerial() + StringTable.CachedText4681();
                var dialog = new SaveFileDialog();
                dialog.AddExtension = false;
                dialog.Filter = StringTable.CachedText4678();
                dialog.Title = StringTable.CachedText4682();
                dialog.InitialDirectory = DefaultFolder;
                dialog.FileName = fileName;
                DialogResult result = dialog.ShowDialog(AppBranding.GetMainWindow());
                if (DialogResult.OK != result) return;

                string path = dialog.FileName;
                // ActiveSettings must be set here. The export link is enabled only with an active
                // configuration, but a direct call has no such guard.
                XDocument document = ConfigurationHelper.ActiveSettings().ExportDocument();
                // Saved with the same fixed string and FileMagic that import passes to TryLoad.
                XmlStorage.Save(document, path, StringTable.CachedText0(), FileMagic);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
        }

        private void OpenDefaultFolder()
        {
            // Opens the folder as it is set now, which may be a folder chosen this run that is not
            // yet persisted.
            PathLauncher.TryOpenDirectory(DefaultFolder);
        }

        /// <summary>
        /// Only changes DefaultFolder for this run. SerializeSettings stores it through Exchange
        /// when settings are saved.
        /// </summary>
        private void ChooseDefaultFolder()
        {
            var dialog = new FolderBrowserDialog();
            // The dialog starts at the current folder. Cancelling keeps DefaultFolder as it was.
            dialog.SelectedPath = DefaultFolder;
            if (DialogResult.OK == dialog.ShowDialog())
            {
                DefaultFolder = dialog.SelectedPath;
            }
        }

        /// <summary>
        /// Volume is parsed at VolumeDecimals precision and checked against the configured range that
        /// UpdateRanges shows next to the box.
        /// </summary>
        private void CommitVolume()
        {
            try
            {
                bool valid = true;
                string text = volumeBox.Text;
                double value;
                // Parsed at VolumeDecimals precision, the same precision UpdateFields uses to
                // display the volume.
                valid &= UiHelpers.TryParseRounded(text, ConfigurationHelper.VolumeDecimals(), out value);
                valid &= ConfigurationHelper.IsWithinConfiguredRange(value);
                volumeError.Visible = !valid;

                // Only an accepted volume is stored. The box keeps rejected text with the marker
                // shown.
                if (valid) ConfigurationHelper.ActiveSettings().SetVolume(value);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
        }

        private void ShowModeMenu()
        {
            var menu = CreateContextMenu();
            // Two fixed ChannelKind values are offered, upper-cased like modeBox in UpdateState.
            foreach (ChannelKind kind in new[] {ChannelKind.ElevatorLinearFeedLeft, ChannelKind.ElevatorLinearFeedRight})
            {
                var item = new ToolStripMenuItem() {Text = ChannelFormatter.ToDisplayName(kind).ToUpper(), Tag = kind};
                item.Click += (sender, args) => ConfigurationHelper.ActiveSettings().SetMode((ChannelKind) ((ToolStripMenuItem) sender).Tag);
                menu.Items.Add(item);
            }

            ShowContextMenu(menu, modeButton);
        }

        private void ShowCategoryMenu()
        {
            var menu = CreateContextMenu();
            // Three fixed CategoryKind values are offered, upper-cased to match categoryBox.
            foreach (CategoryKind kind in new[] {CategoryKind.SpoolLeft, CategoryKind.SpoolCenter, CategoryKind.SpoolRight})
            {
                var item = new ToolStripMenuItem() {Text = CategoryConverter.ToDisplayName(kind).ToUpper(), Tag = kind};
                item.Click += (sender, args) => ConfigurationHelper.ActiveSettings().SetCategory((CategoryKind) ((ToolStripMenuItem) sender).Tag);
                menu.Items.Add(item);
            }

            ShowContextMenu(menu, categoryButton);
        }

        /// <summary>
        /// The offered revisions are exactly the list from SerialConnectForm.DefaultBaudRates(). No
        /// other value can be chosen here.
        /// </summary>
        private void ShowRevisionMenu()
        {
            var menu = CreateContextMenu();
            foreach (uint rate in SerialConnectForm.DefaultBaudRates())
            {
                // The format string is the same one UpdateState uses for revisionBox, so each item
                // reads exactly as the box will after the choice.
                var item = new ToolStripMenuItem()
                {
                    Text = string.Format(StringTable.CachedText4685(), rate),
                    Tag = rate
                };
                // Tag holds a boxed uint and is unboxed as uint; storing any other numeric type in
                // Tag would make this cast throw.
                item.Click += (sender, args) => ConfigurationHelper.ActiveSettings().SetRevision((uint) ((ToolStripMenuItem) sender).Tag);
                menu.Items.Add(item);
            }

            ShowContextMenu(menu, revisionButton);
        }

        private void ShowVisibleMenu()
        {
            var menu = CreateContextMenu();
            // Same true and false items and texts as ShowBoolMenu, wired to SetVisible and
            // anchored on visibleButton.
            foreach (bool value in new[] {true, false})
            {
                var item = new ToolStripMenuItem() {Text = value ? StringTable.CachedText4684() : StringTable.CachedText4683(), Tag = value};
                item.Click += (sender, args) => ConfigurationHelper.ActiveSettings().SetVisible((bool) ((ToolStripMenuItem) sender).Tag);
                menu.Items.Add(item);
            }

            ShowContextMenu(menu, visibleButton);
        }

        private void CommitLevel()
        {
            try
            {
                bool valid = true;
                // byte.TryParse accepts only whole numbers from 0 to 255 and sets value to 0 when
                // parsing fails.
                valid &= byte.TryParse(levelBox.Text, out byte value);
                // The parsed byte must also pass IsValidSlaveAddress. Because &= always evaluates
                // its right side, this runs on 0 when parsing failed.
                valid &= ConfigurationHelper.IsValidSlaveAddress(value);
                levelError.Visible = !valid;

                // Unlike the other commits, a value is written every time: the parsed byte when
                // valid, otherwise 0. For example, typing 300 fails TryParse, value is 0, valid is
                // false, and 0 is stored while the marker shows.
                ConfigurationHelper.ActiveSettings().SetLevel(valid ? value : (byte) 0);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Exchange reads DefaultFolder when loading and writes it when saving, under the default
        /// section. It is passed by ref because this is a static field shared by every instance of
        /// the form.
        /// </summary>
        protected override void SerializeSettings(SettingsStore store, bool save, string section)
        {
            // The base class exchanges its own settings under the given section first. The folder
            // is then exchanged separately.
            base.SerializeSettings(store, save, section);
            store.Exchange(save, SettingsStore.DefaultSection(), StringTable.CachedText4686(), ref DefaultFolder);
        }

        protected override void RefreshView()
        {
            // Only UpdateState follows the base refresh. UpdateFields is not called, so the
            // editable boxes keep whatever text the user has typed.
            base.RefreshView();
            UpdateState();
        }

        private string BuildStatusText(bool modified)
        {
            // Chooses one of two state strings depending on whether the document is modified.
            var state = modified ? StringTable.CachedText4688() : StringTable.CachedText4687();
            // The state string is inserted into a format template to form the heading.
            var text = string.Format(StringTable.CachedText4689(), state);

            // An extra note is appended when ActiveSettings reports pending changes. The ?? false
            // treats a missing document as having none.
            if (ConfigurationHelper.ActiveSettings()?.HasPendingChanges() ?? false)
                text += StringTable.CachedText4690();

            return text;
        }

        private void UpdateState()
        {
            // CheckConnection runs first, so a dropped session is cleared before connected and
            // configured are worked out below.
            CheckConnection();
            DeviceSession session = BaseForm.Device;
            // Counts as connected only when a session exists and reports itself open.
            var connected = session != null && session.IsOpen();
            var configured = ConfigurationHelper.HasActiveConfiguration();
            var modified = ConfigurationHelper.ActiveSettings()?.IsModified() ?? false;

            SetConnectionCaption(connected ? StringTable.CachedText4691() : StringTable.CachedText4196());
            reloadLink.Enabled = connected;
            // Save depends only on the modified flag, not on the connection. SaveToDevice returns
            // early itself when there is no session.
            saveLink.Enabled = modified;
            importLink.Enabled = configured;
            exportLink.Enabled = configured;
            resetLink.Enabled = connected;
            // The content area follows the active-configuration test even while disconnected.
            contentLayout.Enabled = ConfigurationHelper.HasActiveConfiguration();
            
            // Colour and text are set before the early returns, so the heading stays current even
            // without a connection.
            statusLabel.ForeColor = modified ? System.Drawing.Color.DarkRed : System.Drawing.Color.Black;
            statusLabel.Text = BuildStatusText(modified);
            
            // Returns before the document fields when either test fails. The boxes then keep their
            // earlier text, and UpdateRanges and UpdateActions do not run.
            if (!connected) return;
            if (!configured) return;
            ConfigDocument document = ConfigurationHelper.ActiveSettings();
            XmlSettings settings = ConfigurationHelper.CurrentSettings();
            titleBox.Text = settings.Title();
            // settings.Decimals() is placed into the format template, so the number of decimals shown
            // for the factor comes from the device settings. The lower bound is always a formatted
            // zero, using the invariant culture, so the decimal separator does not follow the
            // user's locale.
            string format = string.Format(StringTable.CachedText15(), settings.Decimals());
            string template = StringTable.CachedText4692();
            string zero = 0f.ToString(format, numberFormat);
            double factor = settings.Factor();
            // The template receives the formatted zero first and the factor second.
            factorBox.Text = string.Format(template, zero, factor.ToString(format, numberFormat));

            // The display names are upper-cased to match the mode, category and encoding menu
            // items.
            modeBox.Text = ChannelFormatter.ToDisplayName(document.Mode()).ToUpper();
            categoryBox.Text = CategoryConverter.ToDisplayName(document.Category()).ToUpper();
            revisionBox.Text = string.Format(StringTable.CachedText4685(), document.Revision());
            visibleBox.Text = document.Visible() ? StringTable.CachedText4684() : StringTable.CachedText4683();
            encodingBox.Text = EncodingFormatter.ToDisplayName(document.Encoding()).ToUpper();
            qualityBox.Text = QualityFormatter.ToDisplayName(document.Quality());

            // The author box is editable only with the Extended encoding. With Standard it is
            // disabled but keeps its text and its marker state.
            authorBox.Enabled = EncodingKind.Extended == document.Encoding();

            mutedBox.Text = document.Muted() ? StringTable.CachedText4684() : StringTable.CachedText4683();
            // The out variables are reused for the height below. Both boxes are built with the
            // same separator as ShowNumberMenu.
            BoolText.Pair.Split((int) document.Width(), out var first, out var second);
            widthBox.Text = first + StringTable.CachedText149() + second;
            BoolText.Pair.Split((int) document.Height(), out first, out second);
            heightBox.Text = first + StringTable.CachedText149() + second;
            hintsBox.Text = document.ShowHints() ? StringTable.CachedText4684() : StringTable.CachedText4683();
            // UpdateActions must come after the enable lines above, because it ands its result
            // onto the states they set.
            UpdateRanges();
            UpdateActions();
        }

        private void UpdateFields()
        {
            // Without an active configuration no box is touched, and the boxes keep their earlier
            // text.
            if (!ConfigurationHelper.HasActiveConfiguration()) return;

            var document = ConfigurationHelper.ActiveSettings();
            
            // Each numeric box is formatted with FixedPointFormat of the same decimal count its
            // Commit method parses with, and with the invariant format.
            string offsetFormat = ConfigurationHelper.FixedPointFormat(ConfigurationHelper.OffsetDecimals());
            offsetXBox.Text = document.OffsetX().ToString(offsetFormat, numberFormat);
            offsetYBox.Text = document.OffsetY().ToString(offsetFormat, numberFormat);
            // Level is written with the default ToString, matching the plain byte.TryParse in
            // CommitLevel.
            levelBox.Text = document.Level().ToString();
            string timingFormat = ConfigurationHelper.FixedPointFormat(ConfigurationHelper.TimingDecimals());
            delayBox.Text = document.Delay().ToString(timingFormat, numberFormat);
            durationBox.Text = document.Duration().ToString(timingFormat, numberFormat);
            string volumeFormat = ConfigurationHelper.FixedPointFormat(ConfigurationHelper.VolumeDecimals());
            volumeBox.Text = document.Volume().ToString(volumeFormat, numberFormat);
            // Warning markers are not reset here. They change only in the constructor and the
            // Commit methods.
            authorBox.Text = document.Author();
            languageBox.Text = document.Language();
            themeBox.Text = document.Theme();
            localeBox.Text = document.Locale();
            regionBox.Text = document.Region();
        }

        /// <summary>
        /// Builds the caption with the allowed minimum and maximum next to each offset box and the
        /// volume box. The offsets use the OffsetDecimals format and the volume uses the VolumeDecimals
        /// format, matching UpdateFields.
        /// </summary>
        private void UpdateRanges()
        {
            if (!ConfigurationHelper.HasActiveConfiguration()) return;

            // Both offset captions use the OffsetDecimals format, so they show the same precision
            // as the offset boxes.
            string format = ConfigurationHelper.FixedPointFormat(ConfigurationHelper.OffsetDecimals());
            // The primary range labels offset X and the secondary range labels offset Y. Each
            // caption is a prefix, the minimum, a separator string and the maximum.
            var primary = ConfigurationHelper.CurrentSettings().PrimaryRange();
            offsetXRange.Text = StringTable.CachedText4693() + primary.Minimum().ToString(format, numberFormat)
                                     + StringTable.CachedText4694() + primary.Maximum().ToString(format, numberFormat);
            var secondary = ConfigurationHelper.CurrentSettings().SecondaryRange();
            offsetYRange.Text = StringTable.CachedText4695() + secondary.Minimum().ToString(format, numberFormat)
                                     + StringTable.CachedText4694() + secondary.Maximum().ToString(format, numberFormat);

            var volumeFormat = ConfigurationHelper.FixedPointFormat(ConfigurationHelper.VolumeDecimals());
            // The configured range is the one CommitVolume checks against, so the caption shows
            // the bounds that decide whether the volume marker appears.
            var configured = ConfigurationHelper.CurrentSettings().ConfiguredRange();
            volumeRange.Text = StringTable.CachedText4696() + configured.Minimum().ToString(volumeFormat, numberFormat)
                                     + StringTable.CachedText4694() + configured.Maximum().ToString(volumeFormat, numberFormat);
        }

        private void UpdateActions()
        {
            if (!ConfigurationHelper.HasActiveConfiguration()) return;

            // Collects the state of every warning marker. One visible marker is enough to count as
            // an error.
            var hasErrors = false;

            hasErrors |= delayError.Visible;
            hasErrors |= durationError.Visible;
            hasErrors |= authorError.Visible;
            hasErrors |= levelError.Visible;

            hasErrors |= offsetXError.Visible;
            hasErrors |= offsetYError.Visible;
            hasErrors |= languageError.Visible;
            hasErrors |= themeError.Visible;
            hasErrors |= localeError.Visible;
            hasErrors |= regionError.Visible;
            hasErrors |= volumeError.Visible;

            // Ands onto the states UpdateState just set, so this can only turn links off. For
            // example, a modified document with delayError visible gives true and not true, which
            // is false, so save is disabled.
            saveLink.Enabled = saveLink.Enabled && !hasErrors;
            exportLink.Enabled = exportLink.Enabled && !hasErrors;
        }

        private void CheckConnection()
        {
            // A missing session counts as not connected.
            bool connected = BaseForm.Device?.IsOpen() ?? false;
            // The latch records that a session has been open at least once.
            wasConnected |= connected;
            // Runs once per loss: the session has been seen open and is now closed. The latch is
            // cleared, the session is shut down and dropped, both documents are cleared and an
            // error is shown. A session that was never opened does not reach this branch.
            if (!connected && wasConnected)
            {
                wasConnected = false;
                BaseForm.Device?.Shutdown();
                BaseForm.Device = null;
                ConfigurationHelper.SetCurrentSettings(null);
                ConfigurationHelper.SetActiveSettings(null);
                ShowError(StringTable.CachedText4697());
            }
        }

        /// <summary>
        /// If there are unsaved edits, OK in the confirm dialog cancels the reload. Otherwise both
        /// documents are dropped and RefreshAll loads them again from the device.
        /// </summary>
        private void ReloadFromDevice()
        {
            // Without a session there is nothing to reload from.
            if (BaseForm.Device == null) return;
            try
            {
                if (ConfigurationHelper.ActiveSettings()?.IsModified() ?? false)
                {
                    var dialog = new ConfirmDialog(true);
                    dialog.SetTitle(StringTable.CachedText111());
                    dialog.SetMessage(StringTable.CachedText4698());
                    var result = dialog.ShowDialog();
                    // As in ConfirmDiscardChanges, OK means keep the edits, so the reload stops
                    // here.
                    if (DialogResult.OK == result) return;
                }

                Cursor.Current = Cursors.WaitCursor;
                // Both documents are cleared before RefreshAll, so nothing from the earlier load
                // is reused.
                ConfigurationHelper.SetActiveSettings(null);
                ConfigurationHelper.SetCurrentSettings(null);
                RefreshAll();
            }
            catch (Exception ex)
            {
                // On failure both documents are cleared again, so no half-reloaded pair remains.
                ConfigurationHelper.SetActiveSettings(null);
                ConfigurationHelper.SetCurrentSettings(null);
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void SaveToDevice()
        {
            if (BaseForm.Device == null) return;
            if (!ConfigurationHelper.HasActiveConfiguration()) return;

            var session = BaseForm.Device;
            // Nothing is written when there are no edits.
            if (!ConfigurationHelper.ActiveSettings().IsModified()) return;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ShowStatus(StringTable.CachedText4699());
                // Read before SaveTo and used only after it, to decide whether the options dialog
                // is shown.
                var pending = ConfigurationHelper.ActiveSettings().HasPendingChanges();
                // Writes ActiveSettings to the session. An exception here skips the dialog and the
                // refresh and goes to the catch block.
                ConfigurationHelper.ActiveSettings().SaveTo(session);
                ShowStatus(StringTable.CachedText4700());

                if (pending)
                {
                    // The dialog runs only when pending changes existed before the save. A true
                    // result shuts the session down and clears both documents, so the refresh
                    // below finds no configuration.
                    if (UiHelpers.ShowOptionsDialog(session))
                    {
                        BaseForm.Device.Shutdown();
                        ConfigurationHelper.SetActiveSettings(null);
                        ConfigurationHelper.SetCurrentSettings(null);
                    }
                }

                // Refreshes after every completed save, whichever dialog branch ran.
                UpdateState();
                UpdateFields();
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

        private void ResetDevice()
        {
            try
            {
                ShowStatus(StringTable.CachedText4701());
                // Uses the same 10000 timeout as PrepareSession. Device is used without a null
                // check; the reset link is enabled only while a session is open.
                BaseForm.Device.SetTimeout(10000);

                Cursor.Current = Cursors.WaitCursor;

                var session = BaseForm.Device;

                // An empty document is created when none exists, so ReloadFrom always has a
                // target.
                if (ConfigurationHelper.ActiveSettings() == null)
                {
                    ConfigurationHelper.SetActiveSettings(new ConfigDocument());
                }

                ConfigurationHelper.ActiveSettings().ReloadFrom(session);
                // When the options dialog returns true the session is shut down. Device is not
                // cleared here.
                if (UiHelpers.ShowOptionsDialog(session))
                    BaseForm.Device.Shutdown();

                // Both documents are cleared whatever the dialog answered, so the page shows no
                // configuration until they are loaded again.
                ConfigurationHelper.SetActiveSettings(null);
                ConfigurationHelper.SetCurrentSettings(null);
                UpdateState();
                UpdateFields();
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

        #region Dispose

        protected override void Dispose(
            bool disposing)
        {
            // Follows the standard dispose pattern: owned components are disposed only when
            // disposing is true, and the base class is always called.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Designer settings

        private void InitializeLayout()
        {
            // All controls are created first. Every container then suspends layout, properties are
            // set, and the layouts resume at the end, so the container sizes are not recalculated
            // for each property change.
            mainLayout = new TableLayoutPanel();
            actionsLayout = new TableLayoutPanel();
            resetLink = new HelpLinkLabel();
            reloadLink = new HelpLinkLabel();
            saveLink = new HelpLinkLabel();
            importLink = new HelpLinkLabel();
            exportLink = new HelpLinkLabel();
            openFolderLink = new HelpLinkLabel();
            chooseFolderLink = new HelpLinkLabel();
            contentLayout = new TableLayoutPanel();
            localeGroup = new OptionGroupBox();
            localeLayout = new TableLayoutPanel();
            regionHint = new LabelControl();

            regionError = new ActionButton();
            localeError = new ActionButton();
            themeError = new ActionButton();
            languageError = new ActionButton();

            localeBox = new ValueTextBox();
            themeBox = new ValueTextBox();
            languageBox = new ValueTextBox();
            regionBox = new ValueTextBox();

            regionLabel = new LabelControl();
            languageLabel = new LabelControl();
            themeLabel = new LabelControl();
            languageHint = new LabelControl();
            themeHint = new LabelControl();
            localeLabel = new LabelControl();
            localeHint = new LabelControl();

            modeGroup = new OptionGroupBox();
            modeLayout = new TableLayoutPanel();
            modeLabel = new LabelControl();
            levelLabel = new LabelControl();
            revisionLabel = new LabelControl();
            visibleLabel = new LabelControl();
            levelBox = new ValueTextBox();
            levelHint = new LabelControl();
            visibleHint = new LabelControl();

            modeBox = new ValueTextBox();
            modeButton = new ActionButton();

            revisionBox = new ValueTextBox();
            revisionButton = new ActionButton();

            visibleBox = new ValueTextBox();
            visibleButton = new ActionButton();

            levelError = new ActionButton();
            categoryLabel = new LabelControl();
            categoryBox = new ValueTextBox();
            categoryButton = new ActionButton();

            timingGroup = new OptionGroupBox();
            timingLayout = new TableLayoutPanel();
            delayLabel = new LabelControl();
            durationLabel = new LabelControl();
            delayBox = new ValueTextBox();
            delayHint = new LabelControl();
            durationHint = new LabelControl();

            delayError = new ActionButton();
            durationError = new ActionButton();

            qualityLabel = new LabelControl();

            durationBox = new ValueTextBox();
            qualityBox = new ValueTextBox();
            qualityButton = new ActionButton();

            qualityHint = new LabelControl();
            encodingGroup = new OptionGroupBox();
            encodingLayout = new TableLayoutPanel();
            encodingLabel = new LabelControl();
            authorLabel = new LabelControl();
            authorBox = new ValueTextBox();
            encodingHint = new LabelControl();

            authorError = new ActionButton();
            encodingBox = new ValueTextBox();
            encodingButton = new ActionButton();
            authorHint = new LabelControl();

            statusLabel = new LabelControl();
            channelGroup = new OptionGroupBox();
            channelLayout = new TableLayoutPanel();
            volumeRange = new LabelControl();
            hintsHint = new LabelControl();
            volumeError = new ActionButton();
            volumeBox = new ValueTextBox();
            hintsButton = new ActionButton();
            hintsBox = new ValueTextBox();
            volumeLabel = new LabelControl();
            hintsLabel = new LabelControl();
            mutedLabel = new LabelControl();
            widthLabel = new LabelControl();
            widthBox = new ValueTextBox();
            mutedHint = new LabelControl();
            widthHint = new LabelControl();
            mutedBox = new ValueTextBox();
            mutedButton = new ActionButton();
            heightBox = new ValueTextBox();
            heightButton = new ActionButton();
            heightLabel = new LabelControl();
            widthButton = new ActionButton();

            offsetGroup = new OptionGroupBox();
            offsetLayout = new TableLayoutPanel();
            offsetXLabel = new LabelControl();
            offsetYLabel = new LabelControl();
            offsetXBox = new ValueTextBox();
            offsetYBox = new ValueTextBox();
            offsetXRange = new LabelControl();
            offsetYRange = new LabelControl();
            offsetXError = new ActionButton();
            offsetYError = new ActionButton();

            infoGroup = new OptionGroupBox();
            infoLayout = new TableLayoutPanel();
            titleLabel = new LabelControl();
            factorLabel = new LabelControl();
            titleBox = new ValueTextBox();
            factorBox = new ValueTextBox();

            mainLayout.SuspendLayout();
            actionsLayout.SuspendLayout();
            contentLayout.SuspendLayout();
            localeGroup.SuspendLayout();
            localeLayout.SuspendLayout();
            modeGroup.SuspendLayout();
            modeLayout.SuspendLayout();
            timingGroup.SuspendLayout();
            timingLayout.SuspendLayout();
            encodingGroup.SuspendLayout();
            encodingLayout.SuspendLayout();
            channelGroup.SuspendLayout();
            channelLayout.SuspendLayout();
            offsetGroup.SuspendLayout();
            offsetLayout.SuspendLayout();
            infoGroup.SuspendLayout();
            infoLayout.SuspendLayout();
            // The form itself is suspended last and resumed last, after all its containers.
            SuspendLayout();
            //
            // mainLayout
            //
            mainLayout.AutoSize = true;
            mainLayout.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            mainLayout.ColumnCount = 5;
            mainLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            mainLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            mainLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            mainLayout.ColumnStyles.Add(new ColumnStyle());
            mainLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            // The action links sit in column 3 and the content in column 1, both in the stretching
            // row 1.
            mainLayout.Controls.Add(actionsLayout, 3, 1);
            mainLayout.Controls.Add(contentLayout, 1, 1);
            mainLayout.Dock = DockStyle.Fill;
            mainLayout.Location = new Point(8, 78);
            mainLayout.Name = StringTable.CachedText4447();
            mainLayout.RowCount = 3;
            mainLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            mainLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            mainLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            mainLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            mainLayout.Size = new Size(934, 514);
            mainLayout.TabIndex = 5;
            //
            // actionsLayout
            //
            actionsLayout.AutoSize = true;
            actionsLayout.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            actionsLayout.ColumnCount = 1;
            actionsLayout.ColumnStyles.Add(new ColumnStyle());
            // Reset is placed in row 8, the percent row, which separates it from the reload and
            // save links above.
            actionsLayout.Controls.Add(resetLink, 0, 8);
            actionsLayout.Controls.Add(reloadLink, 0, 1);
            actionsLayout.Controls.Add(saveLink, 0, 2);
            actionsLayout.Controls.Add(importLink, 0, 4);
            actionsLayout.Controls.Add(exportLink, 0, 5);
            actionsLayout.Controls.Add(openFolderLink, 0, 9);
            actionsLayout.Controls.Add(chooseFolderLink, 0, 10);
            actionsLayout.Dock = DockStyle.Right;
            actionsLayout.Location = new Point(800, 23);
            actionsLayout.Name = StringTable.CachedText4704();
            actionsLayout.RowCount = 11;
            actionsLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            actionsLayout.RowStyles.Add(new RowStyle());
            actionsLayout.RowStyles.Add(new RowStyle());
            actionsLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            actionsLayout.RowStyles.Add(new RowStyle());
            actionsLayout.RowStyles.Add(new RowStyle());
            actionsLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            actionsLayout.RowStyles.Add(new RowStyle());
            actionsLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            actionsLayout.RowStyles.Add(new RowStyle());
            actionsLayout.RowStyles.Add(new RowStyle());
            actionsLayout.Size = new Size(121, 468);
            actionsLayout.TabIndex = 0;
            //
            // resetLink
            //
            resetLink.AutoSize = true;
            resetLink.Location = new Point(3, 127);
            resetLink.Name = StringTable.CachedText4705();
            resetLink.Size = new Size(106, 17);
            resetLink.TabIndex = 4;
            resetLink.TabStop = true;
            resetLink.Text = StringTable.CachedText4706();
            // Each link's click is wired to a one-line handler that calls the working method.
            resetLink.Click += new EventHandler(OnResetClick);
            //
            // reloadLink
            //
            reloadLink.AutoSize = true;
            reloadLink.Location = new Point(3, 11);
            reloadLink.Name = StringTable.CachedText4707();
            reloadLink.Size = new Size(115, 17);
            reloadLink.TabIndex = 0;
            reloadLink.TabStop = true;
            reloadLink.Text = StringTable.CachedText4708();
            reloadLink.TextSize = ControlSize.Medium;
            reloadLink.Click += new EventHandler(OnReloadClick);
            //
            // saveLink
            //
            saveLink.AutoSize = true;
            saveLink.Location = new Point(3, 30);
            saveLink.Name = StringTable.CachedText4709();
            saveLink.Size = new Size(96, 17);
            saveLink.TabIndex = 1;
            saveLink.TabStop = true;
            saveLink.Text = StringTable.CachedText4710();
            saveLink.TextSize = ControlSize.Medium;
            saveLink.Click += new EventHandler(OnSaveClick);
            //
            // importLink
            //
            importLink.AutoSize = true;
            importLink.Location = new Point(3, 69);
            importLink.Name = StringTable.CachedText4711();
            importLink.Size = new Size(100, 17);
            importLink.TabIndex = 2;
            importLink.TabStop = true;
            importLink.Text = StringTable.CachedText4712();
            importLink.Click += new EventHandler(OnImportClick);
            //
            // exportLink
            //
            exportLink.AutoSize = true;
            exportLink.Location = new Point(3, 88);
            exportLink.Name = StringTable.CachedText4713();
            exportLink.Size = new Size(83, 17);
            exportLink.TabIndex = 3;
            exportLink.TabStop = true;
            exportLink.Text = StringTable.CachedText4714();
            exportLink.Click += new EventHandler(OnExportClick);
            //
            // openFolderLink
            //
            openFolderLink.AutoSize = true;
            openFolderLink.Location = new Point(3, 431);
            openFolderLink.Name = StringTable.CachedText4715();
            openFolderLink.Size = new Size(109, 17);
            openFolderLink.TabIndex = 0;
            openFolderLink.TabStop = true;
            openFolderLink.Text = StringTable.CachedText4716();
            openFolderLink.Click += new EventHandler(OnOpenFolderClick);
            //
            // chooseFolderLink
            //
            chooseFolderLink.AutoSize = true;
            chooseFolderLink.Location = new Point(3, 450);
            chooseFolderLink.Name = StringTable.CachedText4717();
            chooseFolderLink.Size = new Size(95, 17);
            chooseFolderLink.TabIndex = 0;
            chooseFolderLink.TabStop = true;
            chooseFolderLink.Text = StringTable.CachedText4718();
            chooseFolderLink.Click += new EventHandler(OnChooseFolderClick);
            //
            // contentLayout
            //
            contentLayout.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom)
                           | AnchorStyles.Left)
                          | AnchorStyles.Right);
            // Auto-scroll works together with AutoScrollMinSize, which is set at the end of this
            // method, so the groups scroll when the page is shorter than their combined height.
            contentLayout.AutoScroll = true;
            contentLayout.AutoSize = true;
            contentLayout.ColumnCount = 1;
            contentLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            // Row order from top to bottom is status, info, offsets, mode, timing, encoding,
            // channel and locale. Row indexes decide the placement, not the order of these calls.
            contentLayout.Controls.Add(localeGroup, 0, 7);
            contentLayout.Controls.Add(modeGroup, 0, 3);
            contentLayout.Controls.Add(timingGroup, 0, 4);
            contentLayout.Controls.Add(encodingGroup, 0, 5);
            contentLayout.Controls.Add(statusLabel, 0, 0);
            contentLayout.Controls.Add(channelGroup, 0, 6);
            contentLayout.Controls.Add(offsetGroup, 0, 2);
            contentLayout.Controls.Add(infoGroup, 0, 1);
            contentLayout.Location = new Point(13, 23);
            contentLayout.Name = StringTable.CachedText4719();
            contentLayout.RowCount = 10;
            contentLayout.RowStyles.Add(new RowStyle());
            contentLayout.RowStyles.Add(new RowStyle());
            contentLayout.RowStyles.Add(new RowStyle());
            contentLayout.RowStyles.Add(new RowStyle());
            contentLayout.RowStyles.Add(new RowStyle());
            contentLayout.RowStyles.Add(new RowStyle());
            contentLayout.RowStyles.Add(new RowStyle());
            contentLayout.RowStyles.Add(new RowStyle());
            contentLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            contentLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            contentLayout.Size = new Size(771, 468);
            contentLayout.TabIndex = 1;
            //
            // localeGroup
            //
            localeGroup.AutoSize = true;
            localeGroup.Controls.Add(localeLayout);
            localeGroup.Dock = DockStyle.Fill;
            localeGroup.Location = new Point(3, 857);
            localeGroup.Name = StringTable.CachedText4720();
            localeGroup.Size = new Size(765, 164);
            localeGroup.TabIndex = 4;
            localeGroup.TabStop = false;
            localeGroup.Caption = StringTable.CachedText4721();
            //
            // localeLayout
            //
            localeLayout.AutoSize = true;
            localeLayout.ColumnCount = 5;
            // Every group grid uses the same five columns: a 20-pixel indent, a 140-pixel label
            // column, an auto-sized box column, a 60-pixel column for the marker or edit button,
            // and an auto-sized hint column.
            localeLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            localeLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 140F));
            localeLayout.ColumnStyles.Add(new ColumnStyle());
            localeLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 60F));
            localeLayout.ColumnStyles.Add(new ColumnStyle());
            localeLayout.Controls.Add(regionHint, 4, 3);
            localeLayout.Controls.Add(regionError, 3, 3);
            localeLayout.Controls.Add(localeError, 3, 2);
            localeLayout.Controls.Add(themeError, 3, 1);
            localeLayout.Controls.Add(languageError, 3, 0);
            localeLayout.Controls.Add(localeBox, 2, 2);
            localeLayout.Controls.Add(themeBox, 2, 1);
            localeLayout.Controls.Add(languageBox, 2, 0);
            localeLayout.Controls.Add(regionBox, 2, 3);
            localeLayout.Controls.Add(regionLabel, 1, 3);
            localeLayout.Controls.Add(languageLabel, 1, 0);
            localeLayout.Controls.Add(themeLabel, 1, 1);
            localeLayout.Controls.Add(languageHint, 4, 0);
            localeLayout.Controls.Add(themeHint, 4, 1);
            localeLayout.Controls.Add(localeLabel, 1, 2);
            localeLayout.Controls.Add(localeHint, 4, 2);
            localeLayout.Dock = DockStyle.Fill;
            localeLayout.Location = new Point(8, 26);
            localeLayout.Name = StringTable.CachedText4722();
            localeLayout.RowCount = 5;
            localeLayout.RowStyles.Add(new RowStyle());
            localeLayout.RowStyles.Add(new RowStyle());
            localeLayout.RowStyles.Add(new RowStyle());
            localeLayout.RowStyles.Add(new RowStyle());
            localeLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            localeLayout.Size = new Size(749, 130);
            localeLayout.TabIndex = 0;
            //
            // regionHint
            //
            regionHint.AutoSize = true;
            regionHint.Dock = DockStyle.Left;
            regionHint.Location = new Point(357, 93);
            regionHint.Name = StringTable.CachedText4723();
            regionHint.Size = new Size(186, 26);
            regionHint.TabIndex = 0;
            regionHint.Text = StringTable.CachedText4724();
            regionHint.TextAlign = ContentAlignment.MiddleLeft;
            regionHint.TextKind = ContentAlignmentKind.Caption;

            // Warning markers take column 3, the cell an edit button takes in menu-driven rows.
            regionError.Location = new Point(297, 91);
            regionError.Name = StringTable.CachedText4725();
            regionError.Size = new Size(32, 26);
            regionError.TabIndex = 12;
            regionError.IconAlignment = ContentAlignmentKind.Center;
            regionError.IconKind = FontFamilyKind.Warning;
            regionError.IconSize = 14F;
            regionError.IconStyle = FontStyle.Bold;

            localeError.Location = new Point(297, 61);
            localeError.Name = StringTable.CachedText4726();
            localeError.Size = new Size(32, 26);
            localeError.TabIndex = 11;
            localeError.IconAlignment = ContentAlignmentKind.Center;
            localeError.IconKind = FontFamilyKind.Warning;
            localeError.IconSize = 14F;
            localeError.IconStyle = FontStyle.Bold;

            themeError.Location = new Point(297, 31);
            themeError.Name = StringTable.CachedText4727();
            themeError.Size = new Size(32, 26);
            themeError.TabIndex = 10;
            themeError.IconAlignment = ContentAlignmentKind.Center;
            themeError.IconKind = FontFamilyKind.Warning;
            themeError.IconSize = 14F;
            themeError.IconStyle = FontStyle.Bold;

            languageError.Location = new Point(297, 1);
            languageError.Name = StringTable.CachedText4728();
            languageError.Size = new Size(32, 26);
            languageError.TabIndex = 9;
            languageError.IconAlignment = ContentAlignmentKind.Center;
            languageError.IconKind = FontFamilyKind.Warning;
            languageError.IconSize = 14F;
            languageError.IconStyle = FontStyle.Bold;

            localeBox.Location = new Point(163, 63);
            localeBox.Margin = new Padding(3);
            localeBox.Name = StringTable.CachedText4729();
            localeBox.Size = new Size(128, 24);
            localeBox.TabIndex = 8;
            localeBox.TextSize = ControlSize.Large;
            localeBox.Mode = TextBoxMode.Default;
            // Theme, locale and region commit through the shared OnTextFieldChanged. The language
            // box is wired to its own handler because its length rule differs.
            localeBox.AddCommitHandler(new EventHandler(OnTextFieldChanged));

            themeBox.Location = new Point(163, 33);
            themeBox.Margin = new Padding(3);
            themeBox.Name = StringTable.CachedText4730();
            themeBox.Size = new Size(128, 24);
            themeBox.TabIndex = 7;
            themeBox.TextSize = ControlSize.Large;
            themeBox.Mode = TextBoxMode.Default;
            themeBox.AddCommitHandler(new EventHandler(OnTextFieldChanged));

            languageBox.Location = new Point(163, 3);
            languageBox.Margin = new Padding(3);
            languageBox.Name = StringTable.CachedText4731();
            languageBox.Size = new Size(128, 24);
            languageBox.TabIndex = 6;
            languageBox.TextSize = ControlSize.Large;
            languageBox.Mode = TextBoxMode.Default;
            languageBox.AddCommitHandler(new EventHandler(OnLanguageChanged));

            regionBox.Location = new Point(163, 93);
            regionBox.Margin = new Padding(3);
            regionBox.Name = StringTable.CachedText4732();
            regionBox.Size = new Size(128, 24);
            regionBox.TabIndex = 9;
            regionBox.TextSize = ControlSize.Large;
            regionBox.Mode = TextBoxMode.Default;
            regionBox.AddCommitHandler(new EventHandler(OnTextFieldChanged));

            regionLabel.AutoSize = true;
            regionLabel.Dock = DockStyle.Left;
            regionLabel.Location = new Point(23, 93);
            regionLabel.Name = StringTable.CachedText4733();
            regionLabel.Size = new Size(57, 26);
            regionLabel.TabIndex = 0;
            regionLabel.Text = StringTable.CachedText1598();
            regionLabel.TextAlign = ContentAlignment.MiddleLeft;
            regionLabel.TextKind = ContentAlignmentKind.Caption;

            languageLabel.AutoSize = true;
            languageLabel.Dock = DockStyle.Left;
            languageLabel.Location = new Point(23, 3);
            languageLabel.Name = StringTable.CachedText4734();
            languageLabel.Size = new Size(64, 26);
            languageLabel.TabIndex = 0;
            languageLabel.Text = StringTable.CachedText4735();
            languageLabel.TextAlign = ContentAlignment.MiddleLeft;
            languageLabel.TextKind = ContentAlignmentKind.Caption;

            themeLabel.AutoSize = true;
            themeLabel.Dock = DockStyle.Left;
            themeLabel.Location = new Point(23, 33);
            themeLabel.Name = StringTable.CachedText4736();
            themeLabel.Size = new Size(82, 26);
            themeLabel.TabIndex = 0;
            themeLabel.Text = StringTable.CachedText4737();
            themeLabel.TextAlign = ContentAlignment.MiddleLeft;
            themeLabel.TextKind = ContentAlignmentKind.Caption;

            languageHint.AutoSize = true;
            languageHint.Dock = DockStyle.Left;
            languageHint.Location = new Point(357, 3);
            languageHint.Name = StringTable.CachedText4738();
            languageHint.Size = new Size(229, 26);
            languageHint.TabIndex = 0;
            languageHint.Text = StringTable.CachedText4739();
            languageHint.TextAlign = ContentAlignment.MiddleLeft;
            languageHint.TextKind = ContentAlignmentKind.Caption;

            themeHint.AutoSize = true;
            themeHint.Dock = DockStyle.Left;
            themeHint.Location = new Point(357, 33);
            themeHint.Name = StringTable.CachedText4740();
            themeHint.Size = new Size(186, 26);
            themeHint.TabIndex = 0;
            // Theme, locale and region hints all show the same text string, matching the
            // validation they share.
            themeHint.Text = StringTable.CachedText4724();
            themeHint.TextAlign = ContentAlignment.MiddleLeft;
            themeHint.TextKind = ContentAlignmentKind.Caption;

            localeLabel.AutoSize = true;
            localeLabel.Dock = DockStyle.Left;
            localeLabel.Location = new Point(23, 63);
            localeLabel.Name = StringTable.CachedText4741();
            localeLabel.Size = new Size(77, 26);
            localeLabel.TabIndex = 0;
            localeLabel.Text = StringTable.CachedText4742();
            localeLabel.TextAlign = ContentAlignment.MiddleLeft;
            localeLabel.TextKind = ContentAlignmentKind.Caption;

            localeHint.AutoSize = true;
            localeHint.Dock = DockStyle.Left;
            localeHint.Location = new Point(357, 63);
            localeHint.Name = StringTable.CachedText4743();
            localeHint.Size = new Size(186, 26);
            localeHint.TabIndex = 0;
            localeHint.Text = StringTable.CachedText4724();
            localeHint.TextAlign = ContentAlignment.MiddleLeft;
            localeHint.TextKind = ContentAlignmentKind.Caption;

            // 
            // modeGroup
            // 
            modeGroup.AutoSize = true;
            modeGroup.Controls.Add(modeLayout);
            modeGroup.Dock = DockStyle.Fill;
            modeGroup.Location = new Point(3, 227);
            modeGroup.Name = StringTable.CachedText4744();
            modeGroup.Size = new Size(765, 184);
            modeGroup.TabIndex = 0;
            modeGroup.TabStop = false;
            modeGroup.Caption = StringTable.CachedText4745();
            // 
            // modeLayout
            // 
            modeLayout.AutoSize = true;
            modeLayout.ColumnCount = 5;
            modeLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            modeLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 140F));
            modeLayout.ColumnStyles.Add(new ColumnStyle());
            modeLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 60F));
            modeLayout.ColumnStyles.Add(new ColumnStyle());
            modeLayout.Controls.Add(modeLabel, 1, 0);
            modeLayout.Controls.Add(levelLabel, 1, 2);
            modeLayout.Controls.Add(revisionLabel, 1, 3);
            modeLayout.Controls.Add(visibleLabel, 1, 4);
            modeLayout.Controls.Add(levelBox, 2, 2);
            modeLayout.Controls.Add(levelHint, 4, 2);
            modeLayout.Controls.Add(visibleHint, 4, 4);
            modeLayout.Controls.Add(modeBox, 2, 0);
            modeLayout.Controls.Add(modeButton, 3, 0);
            modeLayout.Controls.Add(revisionBox, 2, 3);
            modeLayout.Controls.Add(revisionButton, 3, 3);
            modeLayout.Controls.Add(visibleBox, 2, 4);
            modeLayout.Controls.Add(visibleButton, 3, 4);
            modeLayout.Controls.Add(levelError, 3, 2);
            modeLayout.Controls.Add(categoryLabel, 1, 1);
            modeLayout.Controls.Add(categoryBox, 2, 1);
            modeLayout.Controls.Add(categoryButton, 3, 1);
            modeLayout.Dock = DockStyle.Fill;
            modeLayout.ImeMode = ImeMode.On;
            modeLayout.Location = new Point(8, 26);
            modeLayout.Name = StringTable.CachedText4746();
            modeLayout.RowCount = 5;
            modeLayout.RowStyles.Add(new RowStyle());
            modeLayout.RowStyles.Add(new RowStyle());
            modeLayout.RowStyles.Add(new RowStyle());
            modeLayout.RowStyles.Add(new RowStyle());
            modeLayout.RowStyles.Add(new RowStyle());
            modeLayout.Size = new Size(749, 150);
            modeLayout.TabIndex = 0;
            // 
            // modeLabel
            // 
            modeLabel.AutoSize = true;
            modeLabel.Dock = DockStyle.Left;
            modeLabel.Location = new Point(23, 3);
            modeLabel.Name = StringTable.CachedText4747();
            modeLabel.Size = new Size(43, 26);
            modeLabel.TabIndex = 0;
            modeLabel.Text = StringTable.CachedText4748();
            modeLabel.TextAlign = ContentAlignment.MiddleLeft;
            modeLabel.TextKind = ContentAlignmentKind.Caption;
            // 
            // levelLabel
            // 
            levelLabel.AutoSize = true;
            levelLabel.Dock = DockStyle.Left;
            levelLabel.Location = new Point(23, 63);
            levelLabel.Name = StringTable.CachedText4749();
            levelLabel.Size = new Size(56, 26);
            levelLabel.TabIndex = 0;
            levelLabel.Text = StringTable.CachedText827();
            levelLabel.TextAlign = ContentAlignment.MiddleLeft;
            levelLabel.TextKind = ContentAlignmentKind.Caption;
            // 
            // revisionLabel
            // 
            revisionLabel.AutoSize = true;
            revisionLabel.Dock = DockStyle.Left;
            revisionLabel.Location = new Point(23, 93);
            revisionLabel.Name = StringTable.CachedText4750();
            revisionLabel.Size = new Size(60, 26);
            revisionLabel.TabIndex = 0;
            revisionLabel.Text = StringTable.CachedText2119();
            revisionLabel.TextAlign = ContentAlignment.MiddleLeft;
            revisionLabel.TextKind = ContentAlignmentKind.Caption;
            // 
            // visibleLabel
            // 
            visibleLabel.AutoSize = true;
            visibleLabel.Dock = DockStyle.Left;
            visibleLabel.Location = new Point(23, 123);
            visibleLabel.Name = StringTable.CachedText4751();
            visibleLabel.Size = new Size(76, 26);
            visibleLabel.TabIndex = 0;
            visibleLabel.Text = StringTable.CachedText4752();
            visibleLabel.TextAlign = ContentAlignment.MiddleLeft;
            visibleLabel.TextKind = ContentAlignmentKind.Caption;
            // 
            // levelBox
            // 
            levelBox.Location = new Point(163, 63);
            levelBox.Margin = new Padding(3);
            levelBox.Name = StringTable.CachedText4753();
            levelBox.Size = new Size(128, 24);
            levelBox.TabIndex = 2;
            levelBox.TextSize = ControlSize.Large;
            levelBox.Mode = TextBoxMode.Default;
            // Level commits through OnLevelChanged. Like the other boxes, it stores nothing while
            // being typed in; storing happens in the commit handler.
            levelBox.AddCommitHandler(new EventHandler(OnLevelChanged));
            levelBox.MouseLeave += new EventHandler(OnFieldMouseLeave);
            // 
            // levelHint
            // 
            levelHint.AutoSize = true;
            levelHint.Dock = DockStyle.Left;
            levelHint.Location = new Point(357, 63);
            levelHint.Name = StringTable.CachedText4754();
            levelHint.Size = new Size(330, 26);
            levelHint.TabIndex = 0;
            levelHint.Text = StringTable.CachedText4755();
            levelHint.TextAlign = ContentAlignment.MiddleLeft;
            levelHint.TextKind = ContentAlignmentKind.Caption;
            // 
            // visibleHint
            // 
            visibleHint.AutoSize = true;
            visibleHint.Dock = DockStyle.Left;
            visibleHint.Location = new Point(357, 123);
            visibleHint.Name = StringTable.CachedText4756();
            visibleHint.Size = new Size(228, 26);
            visibleHint.TabIndex = 0;
            visibleHint.Text = StringTable.CachedText4757();
            visibleHint.TextAlign = ContentAlignment.MiddleLeft;
            visibleHint.TextKind = ContentAlignmentKind.Caption;
            // 
            // modeBox
            // 
            modeBox.Location = new Point(163, 3);
            modeBox.Margin = new Padding(3);
            modeBox.Name = StringTable.CachedText4758();
            modeBox.Size = new Size(128, 24);
            modeBox.TabIndex = 2;
            modeBox.TextAlignment = ContentAlignmentKind.Left;
            modeBox.TextSize = ControlSize.Large;
            modeBox.Mode = TextBoxMode.Default;
            // Menu-driven boxes are read-only, so their value can change only through the paired
            // edit button.
            modeBox.IsReadOnly = true;
            // 
            // modeButton
            // 
            modeButton.Location = new Point(297, 1);
            modeButton.Name = StringTable.CachedText4759();
            modeButton.Size = new Size(32, 26);
            modeButton.TabIndex = 3;
            modeButton.IconKind = FontFamilyKind.Edit;
            modeButton.IconSize = 14F;
            modeButton.IconStyle = FontStyle.Bold;
            modeButton.Click += new EventHandler(OnModeButtonClick);
            // 
            // revisionBox
            // 
            revisionBox.Location = new Point(163, 93);
            revisionBox.Margin = new Padding(3);
            revisionBox.Name = StringTable.CachedText4760();
            revisionBox.Size = new Size(128, 24);
            revisionBox.TabIndex = 2;
            revisionBox.TextAlignment = ContentAlignmentKind.Left;
            revisionBox.TextSize = ControlSize.Large;
            revisionBox.Mode = TextBoxMode.Default;
            revisionBox.IsReadOnly = true;
            // 
            // revisionButton
            // 
            revisionButton.Location = new Point(297, 91);
            revisionButton.Name = StringTable.CachedText4761();
            revisionButton.Size = new Size(32, 26);
            revisionButton.TabIndex = 3;
            revisionButton.IconKind = FontFamilyKind.Edit;
            revisionButton.IconSize = 14F;
            revisionButton.IconStyle = FontStyle.Bold;
            revisionButton.Click += new EventHandler(OnRevisionButtonClick);
            // 
            // visibleBox
            // 
            visibleBox.Location = new Point(163, 123);
            visibleBox.Margin = new Padding(3);
            visibleBox.Name = StringTable.CachedText4762();
            visibleBox.Size = new Size(128, 24);
            visibleBox.TabIndex = 2;
            visibleBox.TextAlignment = ContentAlignmentKind.Left;
            visibleBox.TextSize = ControlSize.Large;
            visibleBox.Mode = TextBoxMode.Default;
            visibleBox.IsReadOnly = true;
            // 
            // visibleButton
            // 
            visibleButton.Location = new Point(297, 121);
            visibleButton.Name = StringTable.CachedText4763();
            visibleButton.Size = new Size(32, 26);
            visibleButton.TabIndex = 3;
            visibleButton.IconKind = FontFamilyKind.Edit;
            visibleButton.IconSize = 14F;
            visibleButton.IconStyle = FontStyle.Bold;
            visibleButton.Click += new EventHandler(OnVisibleButtonClick);
            // 
            // levelError
            // 
            levelError.Location = new Point(297, 61);
            levelError.Name = StringTable.CachedText4764();
            levelError.Size = new Size(32, 26);
            levelError.TabIndex = 3;
            levelError.IconAlignment = ContentAlignmentKind.Center;
            levelError.IconKind = FontFamilyKind.Warning;
            levelError.IconSize = 14F;
            levelError.IconStyle = FontStyle.Bold;
            // 
            // categoryLabel
            // 
            categoryLabel.AutoSize = true;
            categoryLabel.Dock = DockStyle.Left;
            categoryLabel.Location = new Point(23, 33);
            categoryLabel.Name = StringTable.CachedText4765();
            categoryLabel.Size = new Size(40, 26);
            categoryLabel.TabIndex = 0;
            categoryLabel.Text = StringTable.CachedText4766();
            categoryLabel.TextAlign = ContentAlignment.MiddleLeft;
            categoryLabel.TextKind = ContentAlignmentKind.Caption;
            // 
            // categoryBox
            // 
            categoryBox.Location = new Point(163, 33);
            categoryBox.Margin = new Padding(3);
            categoryBox.Name = StringTable.CachedText4767();
            categoryBox.Size = new Size(128, 24);
            categoryBox.TabIndex = 2;
            categoryBox.TextAlignment = ContentAlignmentKind.Left;
            categoryBox.TextSize = ControlSize.Large;
            categoryBox.Mode = TextBoxMode.Default;
            categoryBox.IsReadOnly = true;
            // 
            // categoryButton
            // 
            categoryButton.Location = new Point(297, 31);
            categoryButton.Name = StringTable.CachedText4768();
            categoryButton.Size = new Size(32, 26);
            categoryButton.TabIndex = 3;
            categoryButton.IconKind = FontFamilyKind.Edit;
            categoryButton.IconSize = 14F;
            categoryButton.IconStyle = FontStyle.Bold;
            categoryButton.Click += new EventHandler(OnCategoryButtonClick);
            // 
            // timingGroup
            // 
            timingGroup.AutoSize = true;
            timingGroup.Controls.Add(timingLayout);
            timingGroup.Dock = DockStyle.Fill;
            timingGroup.Location = new Point(3, 417);
            timingGroup.Name = StringTable.CachedText4769();
            timingGroup.Size = new Size(765, 124);
            timingGroup.TabIndex = 1;
            timingGroup.TabStop = false;
            timingGroup.Caption = StringTable.CachedText4770();
            // 
            // timingLayout
            // 
            timingLayout.AutoSize = true;
            timingLayout.ColumnCount = 5;
            timingLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            timingLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 140F));
            timingLayout.ColumnStyles.Add(new ColumnStyle());
            timingLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 60F));
            timingLayout.ColumnStyles.Add(new ColumnStyle());
            timingLayout.Controls.Add(delayLabel, 1, 0);
            timingLayout.Controls.Add(durationLabel, 1, 1);
            timingLayout.Controls.Add(delayBox, 2, 0);
            timingLayout.Controls.Add(delayHint, 4, 0);
            timingLayout.Controls.Add(durationHint, 4, 1);
            timingLayout.Controls.Add(delayError, 3, 0);
            timingLayout.Controls.Add(durationError, 3, 1);
            timingLayout.Controls.Add(qualityLabel, 1, 2);
            timingLayout.Controls.Add(durationBox, 2, 1);
            timingLayout.Controls.Add(qualityBox, 2, 2);
            timingLayout.Controls.Add(qualityButton, 3, 2);
            timingLayout.Controls.Add(qualityHint, 4, 2);
            timingLayout.Dock = DockStyle.Fill;
            timingLayout.Location = new Point(8, 26);
            timingLayout.Name = StringTable.CachedText4771();
            timingLayout.RowCount = 3;
            timingLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            timingLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            timingLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            timingLayout.Size = new Size(749, 90);
            timingLayout.TabIndex = 0;
            // 
            // delayLabel
            // 
            delayLabel.AutoSize = true;
            delayLabel.Dock = DockStyle.Left;
            delayLabel.Location = new Point(23, 3);
            delayLabel.Name = StringTable.CachedText4772();
            delayLabel.Size = new Size(68, 26);
            delayLabel.TabIndex = 0;
            delayLabel.Text = StringTable.CachedText4773();
            delayLabel.TextAlign = ContentAlignment.MiddleLeft;
            delayLabel.TextKind = ContentAlignmentKind.Caption;
            // 
            // durationLabel
            // 
            durationLabel.AutoSize = true;
            durationLabel.Dock = DockStyle.Left;
            durationLabel.Location = new Point(23, 33);
            durationLabel.Name = StringTable.CachedText4774();
            durationLabel.Size = new Size(71, 26);
            durationLabel.TabIndex = 0;
            durationLabel.Text = StringTable.CachedText4775();
            durationLabel.TextAlign = ContentAlignment.MiddleLeft;
            durationLabel.TextKind = ContentAlignmentKind.Caption;
            // 
            // delayBox
            // 
            delayBox.AutoValidate = AutoValidate.EnablePreventFocusChange;
            delayBox.Location = new Point(163, 3);
            delayBox.Margin = new Padding(3);
            delayBox.Name = StringTable.CachedText4776();
            delayBox.Size = new Size(128, 24);
            delayBox.TabIndex = 2;
            delayBox.TextSize = ControlSize.Large;
            delayBox.Mode = TextBoxMode.Default;
            // Delay and duration commit separately, but each commit also affects the other's
            // marker or check, so the two rows must stay in step.
            delayBox.AddCommitHandler(new EventHandler(OnDelayChanged));
            delayBox.MouseLeave += new EventHandler(OnFieldMouseLeave);
            // 
            // delayHint
            // 
            delayHint.AutoSize = true;
            delayHint.Dock = DockStyle.Left;
            delayHint.Location = new Point(357, 3);
            delayHint.Name = StringTable.CachedText4777();
            delayHint.Size = new Size(366, 26);
            delayHint.TabIndex = 0;
            delayHint.Text = StringTable.CachedText4778();
            delayHint.TextAlign = ContentAlignment.MiddleLeft;
            delayHint.TextKind = ContentAlignmentKind.Caption;
            // 
            // durationHint
            // 
            durationHint.AutoSize = true;
            durationHint.Dock = DockStyle.Left;
            durationHint.Location = new Point(357, 33);
            durationHint.Name = StringTable.CachedText4779();
            durationHint.Size = new Size(416, 26);
            durationHint.TabIndex = 0;
            durationHint.Text = StringTable.CachedText4780();
            durationHint.TextAlign = ContentAlignment.MiddleLeft;
            durationHint.TextKind = ContentAlignmentKind.Caption;
            // 
            // delayError
            // 
            delayError.Location = new Point(297, 1);
            delayError.Name = StringTable.CachedText4781();
            delayError.Size = new Size(32, 26);
            delayError.TabIndex = 3;
            delayError.IconAlignment = ContentAlignmentKind.Center;
            delayError.IconKind = FontFamilyKind.Warning;
            delayError.IconSize = 14F;
            delayError.IconStyle = FontStyle.Bold;
            // 
            // durationError
            // 
            durationError.Location = new Point(297, 31);
            durationError.Name = StringTable.CachedText4782();
            durationError.Size = new Size(32, 26);
            durationError.TabIndex = 3;
            durationError.IconAlignment = ContentAlignmentKind.Center;
            durationError.IconKind = FontFamilyKind.Warning;
            durationError.IconSize = 14F;
            durationError.IconStyle = FontStyle.Bold;
            // 
            // qualityLabel
            // 
            qualityLabel.AutoSize = true;
            qualityLabel.Dock = DockStyle.Left;
            qualityLabel.Location = new Point(23, 63);
            qualityLabel.Name = StringTable.CachedText4783();
            qualityLabel.Size = new Size(48, 26);
            qualityLabel.TabIndex = 0;
            qualityLabel.Text = StringTable.CachedText1286();
            qualityLabel.TextAlign = ContentAlignment.MiddleLeft;
            qualityLabel.TextKind = ContentAlignmentKind.Caption;
            // 
            // durationBox
            // 
            durationBox.AutoValidate = AutoValidate.EnablePreventFocusChange;
            durationBox.Location = new Point(163, 33);
            durationBox.Margin = new Padding(3);
            durationBox.Name = StringTable.CachedText4784();
            durationBox.Size = new Size(128, 24);
            durationBox.TabIndex = 2;
            durationBox.TextSize = ControlSize.Large;
            durationBox.Mode = TextBoxMode.Default;
            durationBox.AddCommitHandler(new EventHandler(OnDurationChanged));
            durationBox.MouseLeave += new EventHandler(OnFieldMouseLeave);
            // 
            // qualityBox
            // 
            qualityBox.Location = new Point(163, 63);
            qualityBox.Margin = new Padding(3);
            qualityBox.Name = StringTable.CachedText4785();
            qualityBox.Size = new Size(128, 24);
            qualityBox.TabIndex = 2;
            qualityBox.TextAlignment = ContentAlignmentKind.Left;
            qualityBox.TextSize = ControlSize.Large;
            qualityBox.Mode = TextBoxMode.Default;
            qualityBox.IsReadOnly = true;
            // 
            // qualityButton
            // 
            qualityButton.Location = new Point(297, 61);
            qualityButton.Name = StringTable.CachedText4786();
            qualityButton.Size = new Size(32, 26);
            qualityButton.TabIndex = 3;
            qualityButton.IconKind = FontFamilyKind.Edit;
            qualityButton.IconSize = 14F;
            qualityButton.IconStyle = FontStyle.Bold;
            qualityButton.Click += new EventHandler(OnQualityButtonClick);
            // 
            // qualityHint
            // 
            qualityHint.AutoSize = true;
            qualityHint.Dock = DockStyle.Left;
            qualityHint.Location = new Point(357, 63);
            qualityHint.Name = StringTable.CachedText4787();
            qualityHint.Size = new Size(237, 26);
            qualityHint.TabIndex = 0;
            qualityHint.Text = StringTable.CachedText4788();
            qualityHint.TextAlign = ContentAlignment.MiddleLeft;
            qualityHint.TextKind = ContentAlignmentKind.Caption;
            //
            // encodingGroup
            //
            encodingGroup.AutoSize = true;
            encodingGroup.Controls.Add(encodingLayout);
            encodingGroup.Dock = DockStyle.Fill;
            encodingGroup.Location = new Point(3, 547);
            encodingGroup.Name = StringTable.CachedText4789();
            encodingGroup.Size = new Size(765, 104);
            encodingGroup.TabIndex = 2;
            encodingGroup.TabStop = false;
            encodingGroup.Caption = StringTable.CachedText4790();
            //
            // encodingLayout
            //
            encodingLayout.AutoSize = true;
            encodingLayout.ColumnCount = 5;
            encodingLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            encodingLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 140F));
            encodingLayout.ColumnStyles.Add(new ColumnStyle());
            encodingLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 60F));
            encodingLayout.ColumnStyles.Add(new ColumnStyle());
            encodingLayout.Controls.Add(encodingLabel, 1, 0);
            encodingLayout.Controls.Add(authorLabel, 1, 1);
            encodingLayout.Controls.Add(authorBox, 2, 1);
            encodingLayout.Controls.Add(encodingHint, 4, 0);
            encodingLayout.Controls.Add(authorError, 3, 1);
            encodingLayout.Controls.Add(encodingBox, 2, 0);
            encodingLayout.Controls.Add(encodingButton, 3, 0);
            encodingLayout.Controls.Add(authorHint, 4, 1);
            encodingLayout.Dock = DockStyle.Fill;
            encodingLayout.Location = new Point(8, 26);
            encodingLayout.Name = StringTable.CachedText4791();
            encodingLayout.RowCount = 3;
            encodingLayout.RowStyles.Add(new RowStyle());
            encodingLayout.RowStyles.Add(new RowStyle());
            encodingLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            encodingLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            encodingLayout.Size = new Size(749, 70);
            encodingLayout.TabIndex = 0;
            //
            // encodingLabel
            //
            encodingLabel.AutoSize = true;
            encodingLabel.Dock = DockStyle.Left;
            encodingLabel.Location = new Point(23, 3);
            encodingLabel.Name = StringTable.CachedText4792();
            encodingLabel.Size = new Size(86, 26);
            encodingLabel.TabIndex = 0;
            encodingLabel.Text = StringTable.CachedText4793();
            encodingLabel.TextAlign = ContentAlignment.MiddleLeft;
            encodingLabel.TextKind = ContentAlignmentKind.Caption;
            //
            // authorLabel
            //
            authorLabel.AutoSize = true;
            authorLabel.Dock = DockStyle.Left;
            authorLabel.Location = new Point(23, 33);
            authorLabel.Name = StringTable.CachedText4794();
            authorLabel.Size = new Size(66, 26);
            authorLabel.TabIndex = 0;
            authorLabel.Text = StringTable.CachedText4795();
            authorLabel.TextAlign = ContentAlignment.MiddleLeft;
            authorLabel.TextKind = ContentAlignmentKind.Caption;
            // 
            // authorBox
            // 
            authorBox.Location = new Point(163, 33);
            authorBox.Margin = new Padding(3);
            authorBox.Name = StringTable.CachedText4796();
            authorBox.Size = new Size(128, 24);
            authorBox.TabIndex = 2;
            authorBox.TextSize = ControlSize.Large;
            authorBox.Mode = TextBoxMode.Default;
            // The author box starts enabled here. UpdateState later enables it only for the
            // Extended encoding.
            authorBox.AddCommitHandler(new EventHandler(OnAuthorChanged));
            authorBox.MouseLeave += new EventHandler(OnFieldMouseLeave);
            //
            // encodingHint
            //
            encodingHint.AutoSize = true;
            encodingHint.Dock = DockStyle.Left;
            encodingHint.Location = new Point(357, 3);
            encodingHint.Name = StringTable.CachedText4797();
            encodingHint.Size = new Size(455, 26);
            encodingHint.TabIndex = 0;
            encodingHint.Text = StringTable.CachedText4798();
            encodingHint.TextAlign = ContentAlignment.MiddleLeft;
            encodingHint.TextKind = ContentAlignmentKind.Caption;
            // 
            // authorError
            // 
            authorError.Location = new Point(297, 31);
            authorError.Name = StringTable.CachedText4799();
            authorError.Size = new Size(32, 26);
            authorError.TabIndex = 3;
            authorError.IconAlignment = ContentAlignmentKind.Center;
            authorError.IconKind = FontFamilyKind.Warning;
            authorError.IconSize = 14F;
            authorError.IconStyle = FontStyle.Bold;
            //
            // encodingBox
            //
            encodingBox.Location = new Point(163, 3);
            encodingBox.Margin = new Padding(3);
            encodingBox.Name = StringTable.CachedText4800();
            encodingBox.Size = new Size(128, 24);
            encodingBox.TabIndex = 2;
            encodingBox.TextAlignment = ContentAlignmentKind.Left;
            encodingBox.TextSize = ControlSize.Large;
            encodingBox.Mode = TextBoxMode.Default;
            encodingBox.IsReadOnly = true;
            // 
            // encodingButton
            // 
            encodingButton.Location = new Point(297, 1);
            encodingButton.Name = StringTable.CachedText4801();
            encodingButton.Size = new Size(32, 26);
            encodingButton.TabIndex = 3;
            encodingButton.IconKind = FontFamilyKind.Edit;
            encodingButton.IconSize = 14f;
            encodingButton.IconStyle = FontStyle.Bold;
            encodingButton.Click += new EventHandler(OnEncodingButtonClick);
            // 
            // authorHint
            // 
            authorHint.AutoSize = true;
            authorHint.Dock = DockStyle.Fill;
            authorHint.Location = new Point(357, 33);
            authorHint.Name = StringTable.CachedText4802();
            authorHint.Size = new Size(455, 26);
            authorHint.TabIndex = 0;
            authorHint.Text = StringTable.CachedText4803();
            authorHint.TextAlign = ContentAlignment.MiddleLeft;
            authorHint.TextKind = ContentAlignmentKind.Caption;
            //
            // statusLabel
            //
            statusLabel.AutoSize = true;
            statusLabel.Dock = DockStyle.Left;
            statusLabel.Location = new Point(3, 3);
            statusLabel.Name = StringTable.CachedText4804();
            statusLabel.Size = new Size(187, 20);
            statusLabel.TabIndex = 3;
            statusLabel.Text = StringTable.CachedText4805();
            statusLabel.TextSize = ControlSize.Large;
            statusLabel.TextKind = ContentAlignmentKind.Heading;
            //
            // channelGroup
            //
            channelGroup.AutoSize = true;
            channelGroup.Controls.Add(channelLayout);
            channelGroup.Dock = DockStyle.Fill;
            channelGroup.Location = new Point(3, 657);
            channelGroup.Name = StringTable.CachedText4806();
            channelGroup.Size = new Size(765, 194);
            channelGroup.TabIndex = 2;
            channelGroup.TabStop = false;
            channelGroup.Caption = StringTable.CachedText4807();
            //
            // channelLayout
            //
            channelLayout.AutoSize = true;
            channelLayout.ColumnCount = 5;
            channelLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            channelLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 140F));
            channelLayout.ColumnStyles.Add(new ColumnStyle());
            channelLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 60F));
            channelLayout.ColumnStyles.Add(new ColumnStyle());
            channelLayout.Controls.Add(volumeRange, 4, 4);
            channelLayout.Controls.Add(hintsHint, 4, 3);
            channelLayout.Controls.Add(volumeError, 3, 4);
            channelLayout.Controls.Add(volumeBox, 2, 4);
            channelLayout.Controls.Add(hintsButton, 3, 3);
            channelLayout.Controls.Add(hintsBox, 2, 3);
            channelLayout.Controls.Add(volumeLabel, 1, 4);
            channelLayout.Controls.Add(hintsLabel, 1, 3);
            channelLayout.Controls.Add(mutedLabel, 1, 0);
            channelLayout.Controls.Add(widthLabel, 1, 1);
            channelLayout.Controls.Add(widthBox, 2, 1);
            channelLayout.Controls.Add(mutedHint, 4, 0);
            channelLayout.Controls.Add(widthHint, 4, 1);
            channelLayout.Controls.Add(mutedBox, 2, 0);
            channelLayout.Controls.Add(mutedButton, 3, 0);
            channelLayout.Controls.Add(heightBox, 2, 2);
            channelLayout.Controls.Add(heightButton, 3, 2);
            channelLayout.Controls.Add(heightLabel, 1, 2);
            channelLayout.Controls.Add(widthButton, 3, 1);
            channelLayout.Dock = DockStyle.Fill;
            channelLayout.Location = new Point(8, 26);
            channelLayout.Name = StringTable.CachedText4808();
            channelLayout.RowCount = 6;
            channelLayout.RowStyles.Add(new RowStyle());
            channelLayout.RowStyles.Add(new RowStyle());
            channelLayout.RowStyles.Add(new RowStyle());
            channelLayout.RowStyles.Add(new RowStyle());
            channelLayout.RowStyles.Add(new RowStyle());
            channelLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            channelLayout.Size = new Size(749, 160);
            channelLayout.TabIndex = 0;
            //
            // volumeRange
            //
            volumeRange.AutoSize = true;
            volumeRange.Dock = DockStyle.Left;
            volumeRange.Location = new Point(357, 123);
            volumeRange.Name = StringTable.CachedText4809();
            volumeRange.Size = new Size(123, 26);
            volumeRange.TabIndex = 11;
            volumeRange.Text = StringTable.CachedText4810();
            volumeRange.TextAlign = ContentAlignment.MiddleLeft;
            volumeRange.TextKind = ContentAlignmentKind.Caption;
            //
            // hintsHint
            //
            hintsHint.AutoSize = true;
            hintsHint.Dock = DockStyle.Left;
            hintsHint.Location = new Point(357, 93);
            hintsHint.Name = StringTable.CachedText4811();
            hintsHint.Size = new Size(140, 26);
            hintsHint.TabIndex = 10;
            hintsHint.Text = StringTable.CachedText4812();
            hintsHint.TextAlign = ContentAlignment.MiddleLeft;
            hintsHint.TextKind = ContentAlignmentKind.Caption;
            //
            // volumeError
            //
            volumeError.Location = new Point(297, 121);
            volumeError.Name = StringTable.CachedText4813();
            volumeError.Size = new Size(32, 26);
            volumeError.TabIndex = 9;
            volumeError.IconAlignment = ContentAlignmentKind.Center;
            volumeError.IconKind = FontFamilyKind.Warning;
            volumeError.IconSize = 14f;
            volumeError.IconStyle = FontStyle.Bold;
            //
            // volumeBox
            //
            volumeBox.Location = new Point(163, 123);
            volumeBox.Margin = new Padding(3);
            volumeBox.Name = StringTable.CachedText4814();
            volumeBox.Size = new Size(128, 24);
            volumeBox.TabIndex = 8;
            volumeBox.TextSize = ControlSize.Large;
            volumeBox.Mode = TextBoxMode.Default;
            // The volume box commits through OnVolumeChanged, which checks against the configured
            // range shown in volumeRange.
            volumeBox.AddCommitHandler(new EventHandler(OnVolumeChanged));
            //
            // hintsButton
            //
            hintsButton.Location = new Point(297, 91);
            hintsButton.Name = StringTable.CachedText4815();
            hintsButton.Size = new Size(32, 26);
            hintsButton.TabIndex = 7;
            hintsButton.IconKind = FontFamilyKind.Edit;
            hintsButton.IconSize = 14f;
            hintsButton.IconStyle = FontStyle.Bold;
            hintsButton.Click += new EventHandler(OnHintsButtonClick);
            //
            // hintsBox
            //
            hintsBox.Location = new Point(163, 93);
            hintsBox.Margin = new Padding(3);
            hintsBox.Name = StringTable.CachedText4816();
            hintsBox.Size = new Size(128, 24);
            hintsBox.TabIndex = 6;
            hintsBox.TextAlignment = ContentAlignmentKind.Left;
            hintsBox.TextSize = ControlSize.Large;
            hintsBox.Mode = TextBoxMode.Default;
            hintsBox.IsReadOnly = true;
            //
            // volumeLabel
            //
            volumeLabel.AutoSize = true;
            volumeLabel.Dock = DockStyle.Left;
            volumeLabel.Location = new Point(23, 123);
            volumeLabel.Name = StringTable.CachedText4817();
            volumeLabel.Size = new Size(70, 26);
            volumeLabel.TabIndex = 5;
            volumeLabel.Text = StringTable.CachedText4818();
            volumeLabel.TextAlign = ContentAlignment.MiddleLeft;
            volumeLabel.TextKind = ContentAlignmentKind.Caption;
            //
            // hintsLabel
            //
            hintsLabel.AutoSize = true;
            hintsLabel.Dock = DockStyle.Left;
            hintsLabel.Location = new Point(23, 93);
            hintsLabel.Name = StringTable.CachedText4819();
            hintsLabel.Size = new Size(85, 26);
            hintsLabel.TabIndex = 4;
            hintsLabel.Text = StringTable.CachedText4820();
            hintsLabel.TextAlign = ContentAlignment.MiddleLeft;
            hintsLabel.TextKind = ContentAlignmentKind.Caption;
            //
            // mutedLabel
            //
            mutedLabel.AutoSize = true;
            mutedLabel.Dock = DockStyle.Left;
            mutedLabel.Location = new Point(23, 3);
            mutedLabel.Name = StringTable.CachedText4821();
            mutedLabel.Size = new Size(47, 26);
            mutedLabel.TabIndex = 0;
            mutedLabel.Text = StringTable.CachedText4822();
            mutedLabel.TextAlign = ContentAlignment.MiddleLeft;
            mutedLabel.TextKind = ContentAlignmentKind.Caption;
            //
            // widthLabel
            //
            widthLabel.AutoSize = true;
            widthLabel.Dock = DockStyle.Left;
            widthLabel.Location = new Point(23, 33);
            widthLabel.Name = StringTable.CachedText4823();
            widthLabel.Size = new Size(117, 26);
            widthLabel.TabIndex = 0;
            widthLabel.Text = StringTable.CachedText4824();
            widthLabel.TextAlign = ContentAlignment.MiddleLeft;
            widthLabel.TextKind = ContentAlignmentKind.Caption;
            //
            // widthBox
            //
            widthBox.Location = new Point(163, 33);
            widthBox.Margin = new Padding(3);
            widthBox.Name = StringTable.CachedText4825();
            widthBox.Size = new Size(128, 24);
            widthBox.TabIndex = 2;
            widthBox.TextAlignment = ContentAlignmentKind.Left;
            widthBox.TextSize = ControlSize.Large;
            widthBox.Mode = TextBoxMode.Default;
            widthBox.IsReadOnly = true;
            //
            // mutedHint
            //
            mutedHint.AutoSize = true;
            mutedHint.Dock = DockStyle.Left;
            mutedHint.Location = new Point(357, 3);
            mutedHint.Name = StringTable.CachedText4826();
            mutedHint.Size = new Size(103, 26);
            mutedHint.TabIndex = 0;
            mutedHint.Text = StringTable.CachedText4827();
            mutedHint.TextAlign = ContentAlignment.MiddleLeft;
            mutedHint.TextKind = ContentAlignmentKind.Caption;
            //
            // widthHint
            //
            widthHint.AutoSize = true;
            widthHint.Dock = DockStyle.Left;
            widthHint.Location = new Point(357, 33);
            widthHint.Name = StringTable.CachedText4828();
            widthHint.Size = new Size(407, 26);
            widthHint.TabIndex = 0;
            // The width hint uses the same text string as the author hint.
            widthHint.Text = StringTable.CachedText4803();
            widthHint.TextAlign = ContentAlignment.MiddleLeft;
            widthHint.TextKind = ContentAlignmentKind.Caption;
            //
            // mutedBox
            //
            mutedBox.Location = new Point(163, 3);
            mutedBox.Margin = new Padding(3);
            mutedBox.Name = StringTable.CachedText4829();
            mutedBox.Size = new Size(128, 24);
            mutedBox.TabIndex = 2;
            mutedBox.TextAlignment = ContentAlignmentKind.Left;
            mutedBox.TextSize = ControlSize.Large;
            mutedBox.Mode = TextBoxMode.Default;
            mutedBox.IsReadOnly = true;
            //
            // mutedButton
            //
            mutedButton.Location = new Point(297, 1);
            mutedButton.Name = StringTable.CachedText4830();
            mutedButton.Size = new Size(32, 26);
            mutedButton.TabIndex = 3;
            mutedButton.IconKind = FontFamilyKind.Edit;
            mutedButton.IconSize = 14f;
            mutedButton.IconStyle = FontStyle.Bold;
            mutedButton.Click += new EventHandler(OnMutedButtonClick);
            //
            // heightBox
            //
            heightBox.Location = new Point(163, 63);
            heightBox.Margin = new Padding(3);
            heightBox.Name = StringTable.CachedText4831();
            heightBox.Size = new Size(128, 24);
            heightBox.TabIndex = 2;
            heightBox.TextAlignment = ContentAlignmentKind.Left;
            heightBox.TextSize = ControlSize.Large;
            heightBox.Mode = TextBoxMode.Default;
            heightBox.IsReadOnly = true;
            //
            // heightButton
            //
            heightButton.Location = new Point(297, 61);
            heightButton.Name = StringTable.CachedText4832();
            heightButton.Size = new Size(32, 26);
            heightButton.TabIndex = 3;
            heightButton.IconKind = FontFamilyKind.Edit;
            heightButton.IconSize = 14f;
            heightButton.IconStyle = FontStyle.Bold;
            heightButton.Click += new EventHandler(OnHeightButtonClick);
            //
            // heightLabel
            //
            heightLabel.AutoSize = true;
            heightLabel.Dock = DockStyle.Left;
            heightLabel.Location = new Point(23, 63);
            heightLabel.Name = StringTable.CachedText4833();
            heightLabel.Size = new Size(82, 26);
            heightLabel.TabIndex = 0;
            heightLabel.Text = StringTable.CachedText4834();
            heightLabel.TextAlign = ContentAlignment.MiddleLeft;
            heightLabel.TextKind = ContentAlignmentKind.Caption;
            //
            // widthButton
            //
            widthButton.Location = new Point(297, 31);
            widthButton.Name = StringTable.CachedText4835();
            widthButton.Size = new Size(32, 26);
            widthButton.TabIndex = 3;
            widthButton.IconKind = FontFamilyKind.Edit;
            widthButton.IconSize = 14f;
            widthButton.IconStyle = FontStyle.Bold;
            widthButton.Click += new EventHandler(OnWidthButtonClick);
            //
            // offsetGroup
            //
            offsetGroup.AutoSize = true;
            offsetGroup.Controls.Add(offsetLayout);
            offsetGroup.Dock = DockStyle.Fill;
            offsetGroup.Location = new Point(3, 127);
            offsetGroup.Name = StringTable.CachedText4836();
            offsetGroup.Size = new Size(765, 94);
            offsetGroup.TabIndex = 1;
            offsetGroup.TabStop = false;
            offsetGroup.Caption = StringTable.CachedText4837();
            //
            // offsetLayout
            //
            offsetLayout.AutoSize = true;
            offsetLayout.ColumnCount = 5;
            offsetLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            offsetLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 140F));
            offsetLayout.ColumnStyles.Add(new ColumnStyle());
            offsetLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 60F));
            offsetLayout.ColumnStyles.Add(new ColumnStyle());
            offsetLayout.Controls.Add(offsetXLabel, 1, 0);
            offsetLayout.Controls.Add(offsetYLabel, 1, 1);
            offsetLayout.Controls.Add(offsetXBox, 2, 0);
            offsetLayout.Controls.Add(offsetYBox, 2, 1);
            offsetLayout.Controls.Add(offsetXRange, 4, 0);
            offsetLayout.Controls.Add(offsetYRange, 4, 1);
            offsetLayout.Controls.Add(offsetXError, 3, 0);
            offsetLayout.Controls.Add(offsetYError, 3, 1);
            offsetLayout.Dock = DockStyle.Fill;
            offsetLayout.ImeMode = ImeMode.On;
            offsetLayout.Location = new Point(8, 26);
            offsetLayout.Name = StringTable.CachedText4838();
            offsetLayout.RowCount = 2;
            offsetLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            offsetLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            offsetLayout.Size = new Size(749, 60);
            offsetLayout.TabIndex = 0;
            //
            // offsetXLabel
            //
            offsetXLabel.AutoSize = true;
            offsetXLabel.Dock = DockStyle.Left;
            offsetXLabel.Location = new Point(23, 3);
            offsetXLabel.Name = StringTable.CachedText4839();
            offsetXLabel.Size = new Size(92, 26);
            offsetXLabel.TabIndex = 0;
            offsetXLabel.Text = StringTable.CachedText4840();
            offsetXLabel.TextAlign = ContentAlignment.MiddleLeft;
            offsetXLabel.TextKind = ContentAlignmentKind.Caption;
            //
            // offsetYLabel
            //
            offsetYLabel.AutoSize = true;
            offsetYLabel.Dock = DockStyle.Left;
            offsetYLabel.Location = new Point(23, 33);
            offsetYLabel.Name = StringTable.CachedText4841();
            offsetYLabel.Size = new Size(88, 26);
            offsetYLabel.TabIndex = 0;
            offsetYLabel.Text = StringTable.CachedText4842();
            offsetYLabel.TextAlign = ContentAlignment.MiddleLeft;
            offsetYLabel.TextKind = ContentAlignmentKind.Caption;
            //
            // offsetXBox
            //
            offsetXBox.AutoValidate = AutoValidate.EnablePreventFocusChange;
            offsetXBox.Location = new Point(163, 3);
            offsetXBox.Margin = new Padding(3);
            offsetXBox.Name = StringTable.CachedText4843();
            offsetXBox.Size = new Size(128, 24);
            offsetXBox.TabIndex = 2;
            offsetXBox.TextSize = ControlSize.Large;
            offsetXBox.Mode = TextBoxMode.Default;
            offsetXBox.AddCommitHandler(new EventHandler(OnOffsetXChanged));
            offsetXBox.MouseLeave += new EventHandler(OnFieldMouseLeave);
            //
            // offsetYBox
            //
            offsetYBox.AutoValidate = AutoValidate.EnablePreventFocusChange;
            offsetYBox.Location = new Point(163, 33);
            offsetYBox.Margin = new Padding(3);
            offsetYBox.Name = StringTable.CachedText4844();
            offsetYBox.Size = new Size(128, 24);
            offsetYBox.TabIndex = 2;
            offsetYBox.TextSize = ControlSize.Large;
            offsetYBox.Mode = TextBoxMode.Default;
            offsetYBox.AddCommitHandler(new EventHandler(OnOffsetYChanged));
            offsetYBox.MouseLeave += new EventHandler(OnFieldMouseLeave);
            //
            // offsetXRange
            //
            offsetXRange.AutoSize = true;
            offsetXRange.Dock = DockStyle.Left;
            offsetXRange.Location = new Point(357, 3);
            offsetXRange.Name = StringTable.CachedText4845();
            offsetXRange.Size = new Size(232, 26);
            offsetXRange.TabIndex = 0;
            offsetXRange.Text = StringTable.CachedText4846();
            offsetXRange.TextAlign = ContentAlignment.MiddleLeft;
            offsetXRange.TextKind = ContentAlignmentKind.Caption;
            //
            // offsetYRange
            //
            offsetYRange.AutoSize = true;
            offsetYRange.Dock = DockStyle.Left;
            offsetYRange.Location = new Point(357, 33);
            offsetYRange.Name = StringTable.CachedText4847();
            offsetYRange.Size = new Size(243, 26);
            offsetYRange.TabIndex = 0;
            offsetYRange.Text = StringTable.CachedText4848();
            offsetYRange.TextAlign = ContentAlignment.MiddleLeft;
            offsetYRange.TextKind = ContentAlignmentKind.Caption;
            //
            // offsetXError
            //
            offsetXError.Location = new Point(297, 1);
            offsetXError.Name = StringTable.CachedText4849();
            offsetXError.Size = new Size(32, 26);
            offsetXError.TabIndex = 3;
            offsetXError.IconAlignment = ContentAlignmentKind.Center;
            offsetXError.IconKind = FontFamilyKind.Warning;
            offsetXError.IconSize = 14f;
            offsetXError.IconStyle = FontStyle.Bold;
            //
            // offsetYError
            //
            offsetYError.Location = new Point(297, 31);
            offsetYError.Name = StringTable.CachedText4850();
            offsetYError.Size = new Size(32, 26);
            offsetYError.TabIndex = 3;
            offsetYError.IconAlignment = ContentAlignmentKind.Center;
            offsetYError.IconKind = FontFamilyKind.Warning;
            offsetYError.IconSize = 14f;
            offsetYError.IconStyle = FontStyle.Bold;
            //
            // infoGroup
            //
            infoGroup.AutoSize = true;
            infoGroup.Controls.Add(infoLayout);
            infoGroup.Dock = DockStyle.Fill;
            infoGroup.Location = new Point(3, 27);
            infoGroup.Name = StringTable.CachedText4851();
            infoGroup.Size = new Size(765, 94);
            infoGroup.TabIndex = 1;
            infoGroup.TabStop = false;
            infoGroup.Caption = StringTable.CachedText4852();
            //
            // infoLayout
            //
            infoLayout.AutoSize = true;
            infoLayout.ColumnCount = 5;
            infoLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            infoLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 140F));
            infoLayout.ColumnStyles.Add(new ColumnStyle());
            infoLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 60F));
            infoLayout.ColumnStyles.Add(new ColumnStyle());
            infoLayout.Controls.Add(titleLabel, 1, 0);
            infoLayout.Controls.Add(factorLabel, 1, 1);
            // Unlike the other groups, the info boxes start in column 3 and span two columns, so
            // they fill the button and hint columns.
            infoLayout.Controls.Add(titleBox, 3, 0);
            infoLayout.Controls.Add(factorBox, 3, 1);
            infoLayout.Dock = DockStyle.Fill;
            infoLayout.Location = new Point(8, 26);
            infoLayout.Name = StringTable.CachedText4853();
            infoLayout.RowCount = 2;
            infoLayout.RowStyles.Add(new RowStyle());
            infoLayout.RowStyles.Add(new RowStyle());
            infoLayout.Size = new Size(749, 60);
            infoLayout.TabIndex = 0;
            //
            // titleLabel
            //
            titleLabel.AutoSize = true;
            titleLabel.Dock = DockStyle.Left;
            titleLabel.Location = new Point(23, 3);
            titleLabel.Name = StringTable.CachedText4854();
            titleLabel.Size = new Size(35, 26);
            titleLabel.TabIndex = 0;
            titleLabel.Text = StringTable.CachedText1596();
            titleLabel.TextAlign = ContentAlignment.MiddleLeft;
            titleLabel.TextKind = ContentAlignmentKind.Caption;
            //
            // factorLabel
            //
            factorLabel.AutoSize = true;
            factorLabel.Dock = DockStyle.Left;
            factorLabel.Location = new Point(23, 33);
            factorLabel.Name = StringTable.CachedText4855();
            factorLabel.Size = new Size(126, 26);
            factorLabel.TabIndex = 0;
            factorLabel.Text = StringTable.CachedText4856();
            factorLabel.TextAlign = ContentAlignment.MiddleLeft;
            factorLabel.TextKind = ContentAlignmentKind.Caption;
            //
            // titleBox
            //
            titleBox.AutoValidate = AutoValidate.EnablePreventFocusChange;
            infoLayout.SetColumnSpan(titleBox, 2);
            titleBox.Dock = DockStyle.Fill;
            titleBox.Location = new Point(163, 3);
            titleBox.Margin = new Padding(3);
            titleBox.Name = StringTable.CachedText4857();
            titleBox.Size = new Size(610, 24);
            titleBox.TabIndex = 2;
            // The title box starts with the same string used as the width and height separator,
            // until UpdateState writes the real title.
            titleBox.Text = StringTable.CachedText149();
            titleBox.TextAlignment = ContentAlignmentKind.Left;
            titleBox.TextSize = ControlSize.Large;
            titleBox.IsReadOnly = true;
            titleBox.MouseLeave += new EventHandler(OnFieldMouseLeave);
            //
            // factorBox
            //
            factorBox.AutoValidate = AutoValidate.EnablePreventFocusChange;
            infoLayout.SetColumnSpan(factorBox, 2);
            factorBox.Dock = DockStyle.Fill;
            factorBox.Location = new Point(163, 33);
            factorBox.Margin = new Padding(3);
            factorBox.Name = StringTable.CachedText4858();
            factorBox.Size = new Size(610, 24);
            factorBox.TabIndex = 2;
            factorBox.TextAlignment = ContentAlignmentKind.Left;
            factorBox.TextSize = ControlSize.Large;
            factorBox.IsReadOnly = true;
            factorBox.MouseLeave += new EventHandler(OnFieldMouseLeave);
            //
            // TagEditorForm
            //
            Controls.Add(mainLayout);

            Name = StringTable.CachedText4859();
            PageTitle = StringTable.CachedText4860();
            // Moving mainLayout to index 0 puts it first in the z-order. Docked controls are laid
            // out in reverse z-order, so its Fill dock takes the space left over after the other
            // docked controls.
            Controls.SetChildIndex(this.mainLayout, 0);
            // Layouts resume in the same order they were suspended, with the form last.
            mainLayout.ResumeLayout(false);
            mainLayout.PerformLayout();
            actionsLayout.ResumeLayout(false);
            actionsLayout.PerformLayout();
            contentLayout.ResumeLayout(false);
            contentLayout.PerformLayout();
            localeGroup.ResumeLayout(false);
            localeGroup.PerformLayout();
            localeLayout.ResumeLayout(false);
            localeLayout.PerformLayout();
            modeGroup.ResumeLayout(false);
            modeGroup.PerformLayout();
            modeLayout.ResumeLayout(false);
            modeLayout.PerformLayout();
            timingGroup.ResumeLayout(false);
            timingGroup.PerformLayout();
            timingLayout.ResumeLayout(false);
            timingLayout.PerformLayout();
            encodingGroup.ResumeLayout(false);
            encodingGroup.PerformLayout();
            encodingLayout.ResumeLayout(false);
            encodingLayout.PerformLayout();
            channelGroup.ResumeLayout(false);
            channelGroup.PerformLayout();
            channelLayout.ResumeLayout(false);
            channelLayout.PerformLayout();
            offsetGroup.ResumeLayout(false);
            offsetGroup.PerformLayout();
            offsetLayout.ResumeLayout(false);
            offsetLayout.PerformLayout();
            infoGroup.ResumeLayout(false);
            infoGroup.PerformLayout();
            infoLayout.ResumeLayout(false);
            infoLayout.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
            // Set after PerformLayout so that PreferredSize reflects every group. The scroll
            // area's minimum height then equals the full content height, which makes the column
            // scroll instead of squeezing the groups.
            contentLayout.AutoScrollMinSize = new Size(0, contentLayout.PreferredSize.Height);
        }

        #endregion
    }
}

/*
 * Edits one CatalogEntry: the dialog shows the entry's display key, unit and source text
 * read-only, and lets the user change the ident and two factor values. The constructor looks up
 * the source text in a catalog loaded from the configured directory, then fills every box through
 * ShowValue. Edits reach Value only when a box commits through its Leave handler. UpdateStatus
 * checks Value, shows a warning button beside each bad field and enables OK only when all three
 * fields pass. Cancel replaces Value with the entry built from the original at construction.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Core;
using App.Hosting;
using App.Balance;
using App.Diagnostics;
using App.Shared;

namespace App.Dialogs
{
    /// <summary>
    /// Device meta data editing form.
    /// </summary>
    public class EditDialog : DialogBase
    {
        /// <summary>
        /// An 8-column, 11-row grid: column 3 holds the warning buttons and column 4 the hint
        /// labels for rows 3 to 5.
        /// </summary>
        private TableLayoutPanel mainLayout;
        private App.Diagnostics.ActionButton okButton;
        private App.Diagnostics.ActionButton cancelButton;

        private LabelControl idLabel;
        private ValueTextBox captionText;
        private ValueTextBox idText;
        private LabelControl captionInfoLabel;

        private LabelControl nameLabel;
        private LabelControl captionLabel;
        private ValueTextBox nameText;

        private LabelControl factorPpmLabel;
        private LabelControl factorMgm3Label;
        private LabelControl switchListingLabel;
        private ValueTextBox factorPpmText;
        private ValueTextBox factorMgm3Text;

        private ValueTextBox switchListingText;

        private LabelControl factorPpmInfoLabel;
        private LabelControl factorMgm3InfoLabel;

        private App.Diagnostics.ActionButton captionErrorButton;
        private App.Diagnostics.ActionButton factorPpmErrorButton;
        private App.Diagnostics.ActionButton factorMgm3ErrorButton;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CatalogEntry _Value;

        /// <summary>
        /// The meta data object still unedited.
        /// </summary>
        public readonly CatalogEntry originalModel;

        private IContainer components = null;

        /// <summary>
        /// The constructor assigns this to SettingsKey after InitializeComponent, so it replaces
        /// the "setting" key set there.
        /// </summary>
        private string settingsKey = StringTable.EditDialogSettingsKey();


        /// <summary>
        /// Configure an <see cref="EditDialog"/> dialog field.
        /// </summary>
        public EditDialog(CatalogEntry original, string infoText)
        {
            // InitializeComponent must run first, because it creates every control the following
            // lines use; the title and the two factor hint texts it sets are replaced here.
            InitializeComponent();
            Text = AppBranding.ApplicationTitle();
            Icon = AppBranding.ApplicationIcon();
            SettingsKey = settingsKey;
            factorPpmInfoLabel.Text = BuildMinText();
            factorMgm3InfoLabel.Text = BuildMaxText();
            // Value must be set before the catalog lookup below, because the lookup uses
            // Value.GetDisplay().
            Value = original;
            // originalModel is built before the source lookup below, so it holds the source as
            // passed in, not the looked-up one.
            originalModel = new CatalogEntry(original);
            EntryBuilder builder = new EntryBuilder();
            builder.SetDirectory(AppConfig.GetCatalogDirectory());
            // When no catalog entry matches the display key, match is null and the source falls
            // back to a fixed StringTable text.
            CatalogEntry match = builder.Load(infoText).FindByKey(Value.GetDisplay());
            Value.SetSource(match?.GetSource() ?? StringTable.GetString865());
            // The error markers stay hidden until UpdateStatus finds a bad field.
            captionErrorButton.Visible = false;
            factorPpmErrorButton.Visible = false;
            factorMgm3ErrorButton.Visible = false;
            ShowValue();
        }


        protected override void OnLoaded()
        {
            base.OnLoaded();
        }


        private void Ok_Click(object sender, EventArgs e)
        {
            // OK keeps Value as edited; UpdateStatus disables this button while any field fails
            // its check.
            DialogResult = DialogResult.OK;
            Close();
        }


        private void Cancel_Click(object sender, EventArgs e)
        {
            // A caller reading Value after Cancel gets originalModel rather than the entry the
            // Leave handlers edited.
            Value = originalModel;
            DialogResult = DialogResult.Cancel;
            Close();
        }


        private void captionBox_Leave(object sender, EventArgs e)
        {
            // The Leave handlers write into Value, and UpdateStatus reads Value rather than the
            // text boxes. Text that has not left its box yet is not checked.
            Value.SetIdent(captionText.Text);
        }


        private void factorPpmBox_Leave(object sender, EventArgs e)
        {
            // One StringTable text is swapped for another before storing, so float.TryParse in
            // UpdateStatus sees that form; the mgm3 handler does the same.
            string text = factorPpmText.Text.Replace(StringTable.CachedText131(), StringTable.CachedText181());
            Value.SetFactorPpm(text);
        }


        private void factorMgm3Box_Leave(object sender, EventArgs e)
        {
            string text = factorMgm3Text.Text.Replace(StringTable.CachedText131(), StringTable.CachedText181());
            Value.SetFactorMgm3(text);
        }


        /// <summary>
        /// Dispose of resources when <see cref="EditDialog"/> closes.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so the check skips it; base.Dispose
            // still runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Row 7, the only percent-sized row, holds the read-only listing spanning five columns, so
        /// it grows with the dialog; row 9 holds Cancel at left and OK at right. The id, name and
        /// listing boxes are read-only without tab stops, and the three editable boxes hook their
        /// Leave handlers through AddCommitHandler.
        /// </summary>
        private void InitializeComponent()
        {
            mainLayout = new TableLayoutPanel();
            cancelButton = new App.Diagnostics.ActionButton();
            idLabel = new LabelControl();
            idText = new ValueTextBox();
            nameLabel = new LabelControl();
            captionLabel = new LabelControl();
            captionText = new ValueTextBox();
            nameText = new ValueTextBox();
            factorPpmLabel = new LabelControl();
            factorMgm3Label = new LabelControl();
            switchListingLabel = new LabelControl();
            factorPpmText = new ValueTextBox();
            factorMgm3Text = new ValueTextBox();
            switchListingText = new ValueTextBox();
            captionInfoLabel = new LabelControl();
            factorPpmInfoLabel = new LabelControl();
            factorMgm3InfoLabel = new LabelControl();
            okButton = new App.Diagnostics.ActionButton();
            captionErrorButton = new App.Diagnostics.ActionButton();
            factorPpmErrorButton = new App.Diagnostics.ActionButton();
            factorMgm3ErrorButton = new App.Diagnostics.ActionButton();
            mainLayout.SuspendLayout();
            SuspendLayout();
            mainLayout.ColumnCount = 8;
            mainLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 8f));
            mainLayout.ColumnStyles.Add(new ColumnStyle());
            mainLayout.ColumnStyles.Add(new ColumnStyle());
            mainLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40f));
            mainLayout.ColumnStyles.Add(new ColumnStyle());
            mainLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            mainLayout.ColumnStyles.Add(new ColumnStyle());
            mainLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 8f));
            mainLayout.Controls.Add(cancelButton, 1, 9);
            mainLayout.Controls.Add(idLabel, 1, 1);
            mainLayout.Controls.Add(idText, 2, 1);
            mainLayout.Controls.Add(nameLabel, 1, 2);
            mainLayout.Controls.Add(captionLabel, 1, 3);
            mainLayout.Controls.Add(captionText, 2, 3);
            mainLayout.Controls.Add(nameText, 2, 2);
            mainLayout.Controls.Add(factorPpmLabel, 1, 4);
            mainLayout.Controls.Add(factorMgm3Label, 1, 5);
            mainLayout.Controls.Add(switchListingLabel, 1, 7);
            mainLayout.Controls.Add(factorPpmText, 2, 4);
            mainLayout.Controls.Add(factorMgm3Text, 2, 5);
            mainLayout.Controls.Add(switchListingText, 2, 7);
            mainLayout.Controls.Add(captionInfoLabel, 4, 3);
            mainLayout.Controls.Add(factorPpmInfoLabel, 4, 4);
            mainLayout.Controls.Add(factorMgm3InfoLabel, 4, 5);
            mainLayout.Controls.Add(okButton, 6, 9);
            mainLayout.Controls.Add(captionErrorButton, 3, 3);
            mainLayout.Controls.Add(factorPpmErrorButton, 3, 4);
            mainLayout.Controls.Add(factorMgm3ErrorButton, 3, 5);
            mainLayout.Dock = DockStyle.Fill;
            mainLayout.Location = new Point(0, 37);
            mainLayout.Name = "mainLayoutPanel";
            mainLayout.Padding = new Padding(16, 16, 16, 8);
            mainLayout.RowCount = 11;
            mainLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 10f));
            mainLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            mainLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            mainLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            mainLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            mainLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            mainLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
            mainLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            mainLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
            mainLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            mainLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 10f));
            mainLayout.Size = new Size(884, 492);
            mainLayout.TabIndex = 2;
            cancelButton.Location = new Point(27, 439);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(140, 32);
            cancelButton.TabIndex = 4;
            cancelButton.Text = StringTable.CancelButtonText();
            cancelButton.Click += Cancel_Click;
            idLabel.AutoSize = true;
            idLabel.Location = new Point(27, 29);
            idLabel.Name = "idLabel";
            idLabel.Size = new Size(37, 17);
            idLabel.TabIndex = 8;
            idLabel.Text = StringTable.CachedText109();
            idLabel.TextAlign = ContentAlignment.MiddleLeft;
            idLabel.TextKind = ContentAlignmentKind.Caption;
            idText.Dock = DockStyle.Left;
            idText.Location = new Point(173, 29);
            idText.Margin = new Padding(3);
            idText.Name = "idBox";
            idText.Size = new Size(180, 24);
            idText.TabIndex = 10;
            idText.TabStop = false;
            idText.TextAlignment = ContentAlignmentKind.Field;
            idText.TextSize = ControlSize.Medium;
            idText.Mode = TextBoxMode.Standard;
            idText.IsReadOnly = true;
            nameLabel.AutoSize = true;
            nameLabel.Location = new Point(27, 59);
            nameLabel.Name = "nameLabel";
            nameLabel.Size = new Size(43, 17);
            nameLabel.TabIndex = 8;
            nameLabel.Text = StringTable.CachedText99();
            nameLabel.TextAlign = ContentAlignment.MiddleLeft;
            nameLabel.TextKind = ContentAlignmentKind.Caption;
            captionLabel.AutoSize = true;
            captionLabel.Location = new Point(27, 89);
            captionLabel.Name = "acqLabel";
            captionLabel.Size = new Size(50, 17);
            captionLabel.TabIndex = 8;
            captionLabel.Text = StringTable.CachedText103();
            captionLabel.TextAlign = ContentAlignment.MiddleLeft;
            captionLabel.TextKind = ContentAlignmentKind.Caption;
            captionText.AutoValidate = AutoValidate.EnablePreventFocusChange;
            captionText.Location = new Point(173, 89);
            captionText.Margin = new Padding(3);
            captionText.Name = "acqBox";
            captionText.Size = new Size(180, 24);
            captionText.TabIndex = 0;
            captionText.TextSize = ControlSize.Medium;
            captionText.Mode = TextBoxMode.Standard;
            captionText.AddCommitHandler(captionBox_Leave);
            nameText.Location = new Point(173, 59);
            nameText.Margin = new Padding(3);
            nameText.Name = "nameBox";
            nameText.Size = new Size(180, 24);
            nameText.TabIndex = 10;
            nameText.TabStop = false;
            nameText.TextAlignment = ContentAlignmentKind.Field;
            nameText.TextSize = ControlSize.Medium;
            nameText.Mode = TextBoxMode.Standard;
            nameText.IsReadOnly = true;
            factorPpmLabel.AutoSize = true;
            factorPpmLabel.Location = new Point(27, 119);
            factorPpmLabel.Name = "txLabel";
            factorPpmLabel.Size = new Size(75, 17);
            factorPpmLabel.TabIndex = 8;
            factorPpmLabel.Text = StringTable.CachedText105();
            factorPpmLabel.TextAlign = ContentAlignment.MiddleLeft;
            factorPpmLabel.TextKind = ContentAlignmentKind.Caption;
            factorMgm3Label.AutoSize = true;
            factorMgm3Label.Location = new Point(27, 149);
            factorMgm3Label.Name = "paraPageLabel";
            factorMgm3Label.Size = new Size(88, 17);
            factorMgm3Label.TabIndex = 8;
            factorMgm3Label.Text = StringTable.CachedText107();
            factorMgm3Label.TextAlign = ContentAlignment.MiddleLeft;
            factorMgm3Label.TextKind = ContentAlignmentKind.Caption;
            switchListingLabel.AutoSize = true;
            switchListingLabel.Location = new Point(27, 199);
            switchListingLabel.Name = "acqInfoLabel";
            switchListingLabel.Size = new Size(35, 17);
            switchListingLabel.TabIndex = 8;
            switchListingLabel.Text = StringTable.SwitchListingLabelText();
            switchListingLabel.TextAlign = ContentAlignment.MiddleLeft;
            switchListingLabel.TextKind = ContentAlignmentKind.Caption;
            factorPpmText.AutoValidate = AutoValidate.EnablePreventFocusChange;
            factorPpmText.Location = new Point(173, 119);
            factorPpmText.Margin = new Padding(3);
            factorPpmText.Name = "txBox";
            factorPpmText.Size = new Size(180, 24);
            factorPpmText.TabIndex = 1;
            factorPpmText.TextSize = ControlSize.Medium;
            factorPpmText.Mode = TextBoxMode.Standard;
            factorPpmText.AddCommitHandler(factorPpmBox_Leave);
            factorMgm3Text.AutoValidate = AutoValidate.EnablePreventFocusChange;
            factorMgm3Text.Location = new Point(173, 149);
            factorMgm3Text.Margin = new Padding(3);
            factorMgm3Text.Name = StringTable.TxIntervalBoxName();
            factorMgm3Text.Size = new Size(180, 24);
            factorMgm3Text.TabIndex = 2;
            factorMgm3Text.TextSize = ControlSize.Medium;
            factorMgm3Text.Mode = TextBoxMode.Standard;
            factorMgm3Text.AddCommitHandler(factorMgm3Box_Leave);
            switchListingText.AutoScroll = true;
            switchListingText.AutoSize = true;
            mainLayout.SetColumnSpan(switchListingText, 5);
            switchListingText.Dock = DockStyle.Fill;
            switchListingText.Location = new Point(173, 199);
            switchListingText.Margin = new Padding(3);
            switchListingText.Name = "editor";
            switchListingText.ScrollBarMode = ScrollBars.Vertical;
            switchListingText.Size = new Size(684, 214);
            switchListingText.TabIndex = 10;
            switchListingText.TabStop = false;
            switchListingText.TextAlignment = ContentAlignmentKind.Field;
            switchListingText.TextSize = ControlSize.Medium;
            switchListingText.Mode = TextBoxMode.Standard;
            switchListingText.IsMultiline = true;
            switchListingText.IsReadOnly = true;
            switchListingText.WrapLines = true;
            captionInfoLabel.AutoSize = true;
            captionInfoLabel.Location = new Point(399, 89);
            captionInfoLabel.Name = "acqTimeInfo";
            captionInfoLabel.Size = new Size(320, 17);
            captionInfoLabel.TabIndex = 11;
            captionInfoLabel.Text = "Longer time will increase measurement accuracy.";
            captionInfoLabel.TextAlign = ContentAlignment.MiddleLeft;
            captionInfoLabel.TextKind = ContentAlignmentKind.Caption;
            factorPpmInfoLabel.AutoSize = true;
            factorPpmInfoLabel.Location = new Point(399, 119);
            factorPpmInfoLabel.Name = "txRateInfo";
            factorPpmInfoLabel.Size = new Size(287, 17);
            factorPpmInfoLabel.TabIndex = 11;
            factorPpmInfoLabel.Text = "Sampling rate must be equal or less than 50 Hz.";
            factorPpmInfoLabel.TextAlign = ContentAlignment.MiddleLeft;
            factorPpmInfoLabel.TextKind = ContentAlignmentKind.Caption;
            factorMgm3InfoLabel.AutoSize = true;
            factorMgm3InfoLabel.Location = new Point(399, 149);
            factorMgm3InfoLabel.Name = "paraPageInfo";
            factorMgm3InfoLabel.Size = new Size(296, 17);
            factorMgm3InfoLabel.TabIndex = 11;
            factorMgm3InfoLabel.Text = "Each line could be at most 15 characters long.";
            factorMgm3InfoLabel.TextAlign = ContentAlignment.MiddleLeft;
            factorMgm3InfoLabel.TextKind = ContentAlignmentKind.Caption;
            okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            okButton.Location = new Point(717, 439);
            okButton.Margin = new Padding(3, 3, 3, 2);
            okButton.Name = "okButton";
            okButton.Size = new Size(140, 32);
            okButton.TabIndex = 3;
            okButton.Text = StringTable.OkButtonText();
            okButton.Click += Ok_Click;
            captionErrorButton.Location = new Point(359, 87);
            captionErrorButton.Name = "acqErrorButton";
            captionErrorButton.Size = new Size(32, 26);
            captionErrorButton.TabIndex = 12;
            captionErrorButton.IconAlignment = ContentAlignmentKind.Warning;
            captionErrorButton.IconKind = FontFamilyKind.Symbols;
            captionErrorButton.IconSize = 14f;
            captionErrorButton.IconStyle = FontStyle.Bold;
            factorPpmErrorButton.Location = new Point(359, 117);
            factorPpmErrorButton.Name = "txErrorButton";
            factorPpmErrorButton.Size = new Size(32, 26);
            factorPpmErrorButton.TabIndex = 12;
            factorPpmErrorButton.IconAlignment = ContentAlignmentKind.Warning;
            factorPpmErrorButton.IconKind = FontFamilyKind.Symbols;
            factorPpmErrorButton.IconSize = 14f;
            factorPpmErrorButton.IconStyle = FontStyle.Bold;
            factorMgm3ErrorButton.Location = new Point(359, 147);
            factorMgm3ErrorButton.Name = "paraPageErrorButton";
            factorMgm3ErrorButton.Size = new Size(32, 26);
            factorMgm3ErrorButton.TabIndex = 12;
            factorMgm3ErrorButton.IconAlignment = ContentAlignmentKind.Warning;
            factorMgm3ErrorButton.IconKind = FontFamilyKind.Symbols;
            factorMgm3ErrorButton.IconSize = 14f;
            factorMgm3ErrorButton.IconStyle = FontStyle.Bold;
            AutoScaleMode = AutoScaleMode.Inherit;
            ClientSize = new Size(884, 561);
            Controls.Add(mainLayout);
            SettingsKey = "setting";
            MaximumSize = new Size(1000, 600);
            MinimumSize = new Size(720, 500);
            Name = "settingForm";
            ShowInTaskbar = false;
            Text = StringTable.EditDialogTitle();
            ShowHeader = true;
            ShowHelpButton = false;
            Controls.SetChildIndex(mainLayout, 0);
            mainLayout.ResumeLayout(false);
            mainLayout.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }


        /// <summary>
        /// Do not allow edited device meta values to be returned unless correct.
        /// </summary>
        protected override void UpdateStatus()
        {
            base.UpdateStatus();
            bool flag = true;

            // The ident passes at up to 16 characters: 16 passes, while 17 shows its warning
            // button and disables OK.
            bool captionOkay = 16 >= Value.GetIdent().Length;
            captionErrorButton.Visible = !captionOkay;

            float ppm;
            // If parsing fails, ppmOkay is already false, so the range result cannot make it true.
            bool ppmOkay = float.TryParse(Value.GetFactorPpm(), out ppm);
            // Both factors share the 0.1 and 100 bounds from GetMinValue and GetMaxValue; "250"
            // parses but fails the range check.
            ppmOkay &= RangeChecker.InRange(ppm, GetMinValue(), GetMaxValue());
            factorPpmErrorButton.Visible = !ppmOkay;

            float mgm3;
            bool mgm3Okay = float.TryParse(Value.GetFactorMgm3(), out mgm3);
            mgm3Okay &= RangeChecker.InRange(mgm3, GetMinValue(), GetMaxValue());
            factorMgm3ErrorButton.Visible = !mgm3Okay;

            // One failing field is enough to disable OK.
            flag &= captionOkay;
            flag &= ppmOkay;
            flag &= mgm3Okay;

            okButton.Enabled = flag;
        }


        private void ShowValue()
        {
            // Only the ident and the two factor boxes write back into Value, through their Leave
            // handlers.
            idText.Text = Value.GetDisplay();
            nameText.Text = Value.GetUnit();
            captionText.Text = Value.GetIdent();
            factorPpmText.Text = Value.GetFactorPpm();
            factorMgm3Text.Text = Value.GetFactorMgm3();
            switchListingText.Text = Value.GetSource();
        }


        /// <summary>
        /// The metadata object <see cref="CatalogEntry"/> being edited.
        /// </summary>
        public CatalogEntry Value
        {
            get
            {
                return _Value;
            }
            private set
            {
                _Value = value;
            }
        }


        /// <summary>
        /// Minimum accepted value.
        /// </summary>
        public float GetMinValue()
        {
            // The lower bound for both factor checks in UpdateStatus and for the hint texts.
            return 0.1f;
        }


        /// <summary>
        /// Maximum accepted value.
        /// </summary>
        public float GetMaxValue()
        {
            return 100;
        }


        /// <summary>
        /// To display a string.
        /// </summary>
        public string BuildMinText()
        {
            // Passes both bounds as format arguments 0 and 1; the constructor puts the result in
            // the ppm hint label.
            return string.Format(StringTable.MinValueTextFormat(), GetMinValue(), GetMaxValue());
        }
         

        /// <summary>
        /// To display a string.
        /// </summary>
        public string BuildMaxText()
        {
            // Takes the same arguments as BuildMinText but uses a different format string; the
            // result goes to the mgm3 hint label.
            return string.Format(StringTable.MaxValueTextFormat(), GetMinValue(), GetMaxValue());
        }
    }
}

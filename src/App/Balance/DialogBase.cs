using System;
using System.Drawing;
using System.Windows.Forms;
using App.Diagnostics;
using App.Shared;

namespace App.Balance
{
    /// <summary>
    /// Base of the program's dialogs: a header bar with the dialog's title, a footer with the status
    /// line, settings loaded when the dialog opens and saved when it closes, and the hooks the
    /// dialogs override.
    /// </summary>
    public class DialogBase : Form
    {
        private readonly Panel header = new Panel { Dock = DockStyle.Top, Height = 37, Padding = new Padding(16, 8, 0, 0) };
        private readonly Panel footer = new Panel { Dock = DockStyle.Bottom, Height = 32 };
        private readonly App.Dialogs.HeaderLabel headerLabel = new App.Dialogs.HeaderLabel { Dock = DockStyle.Left, TextAlign = ContentAlignment.MiddleLeft };
        private readonly Label statusLabel = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleRight, Padding = new Padding(16, 0, 16, 0) };
        private string helpTopic;

        public DialogBase()
        {
            MinimizeBox = false;
            MaximizeBox = false;
            header.Controls.Add(headerLabel);
            footer.Controls.Add(statusLabel);
            Controls.Add(header);
            Controls.Add(footer);
        }

        /// <summary>Section under which the dialog's settings are kept; the form's name when unset.</summary>
        public string SettingsKey { get; set; }

        public bool ShowHeader
        {
            set { header.Visible = value; }
        }

        /// <summary>The status line sits in the footer; with the footer hidden it moves into the header.</summary>
        public bool ShowFooter
        {
            set
            {
                footer.Visible = value;
                statusLabel.Parent = value ? footer : header;
                statusLabel.BringToFront();
            }
        }

        public string HeaderText
        {
            set { headerLabel.Text = value; }
        }

        public bool ShowHelpButton
        {
            set { HelpButton = value; }
        }

        public string HelpTopic
        {
            set { helpTopic = value; HelpButton = value != null; }
        }

        public void ShowStatus(string text)
        {
            SetStatus(text, ForeColor);
        }

        public void ShowWarning(string text)
        {
            SetStatus(text, ThemeColors.ForRole(ContentAlignmentKind.Warning));
        }

        public void ShowError(string text)
        {
            SetStatus(text, ThemeColors.ForRole(ContentAlignmentKind.Warning));
        }

        private void SetStatus(string text, Color color)
        {
            // Scans report from worker tasks, so the label is updated on the UI thread.
            if (InvokeRequired)
            {
                Invoke(new Action(() => SetStatus(text, color)));
                return;
            }
            statusLabel.ForeColor = color;
            statusLabel.Text = text;
        }

        /// <summary>Runs once the dialog is shown.</summary>
        protected virtual void OnLoaded()
        {
        }

        /// <summary>Runs whenever the dialog is idle, to bring its buttons and status up to date.</summary>
        protected virtual void UpdateStatus()
        {
        }

        /// <summary>Loads (save false) or saves (save true) the dialog's settings under section.</summary>
        protected virtual void SerializeSettings(SettingsStore store, bool save, string section)
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SerializeSettings(AppBranding.Settings, false, SettingsKey ?? Name);
            Application.Idle += OnIdle;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            OnLoaded();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            Application.Idle -= OnIdle;
            SerializeSettings(AppBranding.Settings, true, SettingsKey ?? Name);
            base.OnFormClosed(e);
        }

        private void OnIdle(object sender, EventArgs e)
        {
            UpdateStatus();
        }

        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            if (helpTopic != null)
            {
                Help.ShowHelp(this, helpTopic);
                hevent.Handled = true;
            }
            base.OnHelpRequested(hevent);
        }
    }
}

using System.Drawing;
using System.Windows.Forms;
using App.Diagnostics;

namespace App.Dialogs
{
    /// <summary>
    /// Asks before a page is left or a running task is stopped. OK keeps things as they are, Abort
    /// goes on (closing the dialog answers Cancel).
    /// </summary>
    public class ConfirmDialog : Form
    {
        private readonly Label title = new Label { AutoSize = true, Dock = DockStyle.Top, Padding = new Padding(0, 0, 0, 8) };
        private readonly Label message = new Label { AutoSize = true, Dock = DockStyle.Top };

        public ConfirmDialog(bool withAbort)
        {
            var buttons = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft };
            var ok = new Button { AutoSize = true, DialogResult = DialogResult.OK, Text = DialogResult.OK.ToString() };
            var abort = new Button { AutoSize = true, DialogResult = DialogResult.Abort, Text = DialogResult.Abort.ToString(), Visible = withAbort };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(abort);
            title.Font = new Font(FontFactory.Create(ControlSize.Large), FontStyle.Bold);
            Controls.Add(message);
            Controls.Add(title);
            Controls.Add(buttons);
            AcceptButton = ok;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Font = FontFactory.Create(ControlSize.Normal);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            Padding = new Padding(16);
            StartPosition = FormStartPosition.CenterParent;
        }

        public void SetTitle(string text) => Text = title.Text = text;

        public void SetMessage(string text) => message.Text = text;
    }
}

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
        private readonly Label title = new Label { AutoSize = true, Location = new Point(16, 16) };
        private readonly Label message = new Label { AutoSize = true, Location = new Point(16, 52) };

        public ConfirmDialog(bool withAbort)
        {
            Font = FontFactory.Create(ControlSize.Normal);
            ClientSize = new Size(420, 140);
            var ok = new Button { Size = new Size(96, 30), Location = new Point(308, 94), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, DialogResult = DialogResult.OK, Text = DialogResult.OK.ToString() };
            var abort = new Button { Size = ok.Size, Location = new Point(204, 94), Anchor = ok.Anchor, DialogResult = DialogResult.Abort, Text = DialogResult.Abort.ToString(), Visible = withAbort };
            title.Font = new Font(FontFactory.Create(ControlSize.Large), FontStyle.Bold);
            Controls.AddRange(new Control[] { title, message, ok, abort });
            AcceptButton = ok;
            AutoSize = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        public void SetTitle(string text) => Text = title.Text = text;

        public void SetMessage(string text) => message.Text = text;
    }
}

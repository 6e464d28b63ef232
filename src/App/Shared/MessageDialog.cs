using System.Drawing;
using System.Windows.Forms;

namespace App.Shared
{
    /// <summary>
    /// A message with an icon, a caption, details and four buttons. A button whose Tag holds a
    /// DialogResult is shown and closes the dialog with it; the others stay hidden.
    /// </summary>
    public class MessageDialog : Form
    {
        private readonly PictureBox icon = new PictureBox { SizeMode = PictureBoxSizeMode.AutoSize, Dock = DockStyle.Left };
        private readonly Label caption = new Label { AutoSize = true, Dock = DockStyle.Top, Font = new Font(Control.DefaultFont, FontStyle.Bold) };
        private readonly Label message = new Label { AutoSize = true, Dock = DockStyle.Top };
        private readonly Label details = new Label { AutoSize = true, Dock = DockStyle.Top };
        private readonly Button[] buttons = new Button[4];

        public MessageDialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i] = new Button { AutoSize = true, Visible = false };
                buttons[i].Click += (sender, e) => DialogResult = (DialogResult)((Button)sender).Tag;
                buttonPanel.Controls.Add(buttons[i]);
            }
            Controls.Add(details);
            Controls.Add(message);
            Controls.Add(caption);
            Controls.Add(icon);
            Controls.Add(buttonPanel);
        }

        public void SetIcon(MessageIcon kind) => icon.Image = kind == MessageIcon.Question ? SystemIcons.Question.ToBitmap() : null;

        public void SetCaption(string text) => caption.Text = text;

        public void SetMessage(string text) => message.Text = text;

        public void SetDetails(string text) => details.Text = text;

        public Button[] GetButtons() => buttons;

        protected override void OnLoad(System.EventArgs e)
        {
            foreach (Button button in buttons) button.Visible = button.Tag is DialogResult;
            base.OnLoad(e);
        }
    }
}

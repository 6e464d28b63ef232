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
        private readonly PictureBox icon = new PictureBox { SizeMode = PictureBoxSizeMode.AutoSize, Location = new Point(16, 16) };
        private readonly Label caption = new Label { AutoSize = true, Location = new Point(64, 16), Font = new Font(Control.DefaultFont, FontStyle.Bold) };
        private readonly Label message = new Label { AutoSize = true, Location = new Point(64, 44) };
        private readonly Label details = new Label { AutoSize = true, Location = new Point(64, 68) };
        private readonly Button[] buttons = new Button[4];

        public MessageDialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            AutoSize = true;
            ClientSize = new Size(440, 150);
            FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Location = new Point(16, 104), Size = new Size(408, 36), Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, FlowDirection = FlowDirection.RightToLeft };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i] = new Button { Size = new Size(96, 30), Visible = false };
                buttons[i].Click += (sender, e) => DialogResult = (DialogResult)((Button)sender).Tag;
                buttonPanel.Controls.Add(buttons[i]);
            }
            Controls.AddRange(new Control[] { icon, caption, message, details, buttonPanel });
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

using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App.Balance;

namespace App.Diagnostics
{
    /// <summary>
    /// The title image and text, then one button per registered page; picking a button shows its
    /// page, picking the title shows or hides the side button panel.
    /// </summary>
    public class TitleBar : UserControl
    {
        private readonly FlowLayoutPanel layout = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Dock = DockStyle.Fill, WrapContents = false };
        private readonly PictureBox picture = new PictureBox { SizeMode = PictureBoxSizeMode.AutoSize };
        private readonly Label title = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
        private bool titleVisible = true;

        public TitleBar()
        {
            picture.Click += (sender, e) => Navigator.ToggleSidePanel();
            title.Click += (sender, e) => Navigator.ToggleSidePanel();
            layout.Controls.Add(picture);
            layout.Controls.Add(title);
            Controls.Add(layout);
        }

        public MainForm Navigator { get; set; }

        public string TitleText() => title.Text;

        public void SetTitleText(string text) => title.Text = text;

        public Image TitleImage() => picture.Image;

        public void SetTitleImage(Image image) => picture.Image = image;

        // Whether the title image and text are shown.
        public bool TitleVisible() => titleVisible;

        public void SetTitleVisible(bool visible) => picture.Visible = title.Visible = titleVisible = visible;

        public void AddPage(PageControl page)
        {
            var button = new Button { AutoSize = true, FlatStyle = FlatStyle.Flat, Tag = page, Text = page.Text };
            button.FlatAppearance.BorderSize = 0;
            button.Click += (sender, e) => Navigator.ShowPage(page);
            layout.Controls.Add(button);
        }

        // Marks the button of the shown page.
        public void MarkShownPage(PageControl page)
        {
            foreach (var button in layout.Controls.OfType<Button>())
                button.FlatAppearance.BorderSize = button.Tag == page ? 1 : 0;
        }
    }
}

using System.Drawing;
using System.Windows.Forms;

namespace App.Hosting
{
    /// <summary>
    /// Shows a status text on the left and a name on the right.
    /// </summary>
    public class StatusBar : Control
    {
        private string name;

        public StatusBar()
        {
            DoubleBuffered = true;
        }

        public void SetStatus(string item, string name)
        {
            Text = item;
            this.name = name;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, DisplayRectangle, ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            TextRenderer.DrawText(e.Graphics, name, Font, DisplayRectangle, ForeColor, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Dialogs
{
    /// <summary>A group of options under a caption.</summary>
    public class OptionGroupBox : GroupBox
    {
        public string Caption
        {
            set { Text = value; }
        }

        // Its children's preferred sizes plus its frame (caption, border, padding), not the
        // children's current bounds, so an auto-sized group keeps its size from one layout pass to the next.
        public override Size GetPreferredSize(Size proposedSize)
        {
            Size frame = Size - DisplayRectangle.Size;
            Size content = Size.Empty;
            foreach (Control child in Controls)
            {
                Size size = child.GetPreferredSize(proposedSize - frame);
                content = new Size(Math.Max(content.Width, size.Width), Math.Max(content.Height, size.Height));
            }
            return content + frame;
        }
    }
}

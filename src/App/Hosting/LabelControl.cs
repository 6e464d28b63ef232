using System.Drawing;
using System.Windows.Forms;
using App.Diagnostics;

namespace App.Hosting
{
    /// <summary>A label whose alignment or colour role and size are set by the program's kinds.</summary>
    public class LabelControl : Label
    {
        /// <summary>An alignment kind aligns the text; any other kind is a colour role.</summary>
        public ContentAlignmentKind TextKind
        {
            set
            {
                ContentAlignment? align = ToAlignment(value);
                if (align.HasValue)
                    TextAlign = align.Value;
                else
                    ForeColor = ThemeColors.ForRole(value);
            }
        }

        public ControlSize TextSize
        {
            set { Font = FontFactory.Create(value); }
        }

        internal static ContentAlignment? ToAlignment(ContentAlignmentKind kind)
        {
            switch (kind)
            {
                case ContentAlignmentKind.TopLeft:
                    return ContentAlignment.TopLeft;
                case ContentAlignmentKind.Left:
                case ContentAlignmentKind.MiddleLeft:
                    return ContentAlignment.MiddleLeft;
                case ContentAlignmentKind.Center:
                case ContentAlignmentKind.MiddleCenter:
                    return ContentAlignment.MiddleCenter;
                case ContentAlignmentKind.MiddleRight:
                    return ContentAlignment.MiddleRight;
            }
            return null;
        }
    }
}

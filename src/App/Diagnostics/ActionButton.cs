using System.Drawing;
using System.Windows.Forms;

namespace App.Diagnostics
{
    /// <summary>
    /// A button that may carry an icon: a menu arrow, a warning mark or an ellipsis, drawn in the
    /// colour of a role.
    /// </summary>
    public class ActionButton : Button
    {
        private FontFamilyKind? iconKind;
        private ContentAlignmentKind iconAlignment = ContentAlignmentKind.MiddleCenter;
        private float iconSize = 9f;
        private FontStyle iconStyle;

        public FontFamilyKind IconKind
        {
            set { iconKind = value; Invalidate(); }
        }

        /// <summary>The icon is centred; a kind that is no alignment is the colour role it is drawn in.</summary>
        public ContentAlignmentKind IconAlignment
        {
            set { iconAlignment = value; Invalidate(); }
        }

        /// <summary>Icon size in points.</summary>
        public float IconSize
        {
            set { iconSize = value; Invalidate(); }
        }

        /// <summary>Bold draws the icon with heavier lines.</summary>
        public FontStyle IconStyle
        {
            set { iconStyle = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!iconKind.HasValue)
                return;
            float s = iconSize * e.Graphics.DpiY / 72f;
            Color color = App.Hosting.LabelControl.ToAlignment(iconAlignment).HasValue ? ForeColor : ThemeColors.ForRole(iconAlignment);
            float cx = Width / 2f, cy = Height / 2f;
            float h = s / 2;
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            using (Brush brush = new SolidBrush(Enabled ? color : SystemColors.GrayText))
            using (Pen pen = new Pen(brush, (iconStyle & FontStyle.Bold) != 0 ? s / 8 : s / 12))
            {
                if (iconKind == FontFamilyKind.Warning || iconAlignment == ContentAlignmentKind.Warning)
                {
                    e.Graphics.DrawPolygon(pen, new[] { new PointF(cx, cy - h), new PointF(cx + h, cy + h * 0.8f), new PointF(cx - h, cy + h * 0.8f) });
                    e.Graphics.DrawLine(pen, cx, cy - h * 0.4f, cx, cy + h * 0.2f);
                    e.Graphics.FillEllipse(brush, cx - pen.Width / 2, cy + h * 0.4f, pen.Width, pen.Width);
                }
                else if (iconKind == FontFamilyKind.Edit)
                    for (int i = -1; i <= 1; i++)
                        e.Graphics.FillEllipse(brush, cx + i * h * 0.7f - s / 12, cy - s / 12, s / 6, s / 6);
                else
                    e.Graphics.FillPolygon(brush, new[] { new PointF(cx - h, cy - h / 2), new PointF(cx + h, cy - h / 2), new PointF(cx, cy + h / 2) });
            }
        }
    }
}

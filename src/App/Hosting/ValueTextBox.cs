using System;
using System.Drawing;
using System.Windows.Forms;
using App.Diagnostics;
using App.Shared;

namespace App.Hosting
{
    /// <summary>
    /// A framed text field. Its value is committed when the field is left or Enter is pressed, and
    /// in the Filter mode at every change; the Decimal mode takes only a decimal number.
    /// </summary>
    public class ValueTextBox : UserControl
    {
        private readonly TextBox box = new TextBox { Dock = DockStyle.Fill, BorderStyle = BorderStyle.None };
        private TextBoxMode mode;

        public ValueTextBox()
        {
            BorderStyle = BorderStyle.FixedSingle;
            BackColor = SystemColors.Window;
            Controls.Add(box);
            box.Leave += (s, e) => OnCommitted();
            box.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter && !box.Multiline)
                    OnCommitted();
            };
            box.KeyPress += (s, e) =>
            {
                var number = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
                e.Handled = mode == TextBoxMode.Decimal && !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar)
                    && (number.NumberDecimalSeparator + number.NegativeSign).IndexOf(e.KeyChar) < 0;
            };
            box.TextChanged += (s, e) =>
            {
                OnTextChanged(e);
                if (mode == TextBoxMode.Filter)
                    OnCommitted();
            };
        }

        private event EventHandler Committed;

        public override string Text
        {
            get { return box.Text; }
            set { box.Text = value; }
        }

        /// <summary>An alignment kind aligns the text; any other kind is a colour role.</summary>
        public ContentAlignmentKind TextAlignment
        {
            set
            {
                ContentAlignment? align = LabelControl.ToAlignment(value);
                if (!align.HasValue)
                    box.ForeColor = ThemeColors.ForRole(value);
                else if (align == ContentAlignment.MiddleCenter)
                    box.TextAlign = HorizontalAlignment.Center;
                else if (align == ContentAlignment.MiddleRight)
                    box.TextAlign = HorizontalAlignment.Right;
                else
                    box.TextAlign = HorizontalAlignment.Left;
            }
        }

        public ControlSize TextSize
        {
            set { box.Font = FontFactory.Create(value); }
        }

        public TextBoxMode Mode
        {
            set { mode = value; }
        }

        public bool IsReadOnly
        {
            set { box.ReadOnly = value; }
        }

        public bool IsMultiline
        {
            set { box.Multiline = value; }
        }

        public bool WrapLines
        {
            set { box.WordWrap = value; }
        }

        public ScrollBars ScrollBarMode
        {
            set { box.ScrollBars = value; }
        }

        /// <summary>Calls handler, with this field as sender, each time the value is committed.</summary>
        public void AddCommitHandler(EventHandler handler)
        {
            Committed += handler;
        }

        private void OnCommitted()
        {
            Committed?.Invoke(this, EventArgs.Empty);
        }
    }
}

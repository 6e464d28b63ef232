using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace App.Hosting
{
    /// <summary>
    /// A list of items; while it has none, a placeholder text is shown in its place.
    /// </summary>
    public class DeviceListBase : UserControl
    {
        protected readonly ListBox list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly Label placeholder = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, BackColor = SystemColors.Window };

        public DeviceListBase()
        {
            Controls.Add(placeholder);
            Controls.Add(list);
            list.DoubleClick += (s, e) => OnDoubleClick(e);
            ShowPlaceholder();
        }

        /// <summary>The items to list (any sequence); null empties the list.</summary>
        public object ItemSource
        {
            set
            {
                list.Items.Clear();
                if (value is IEnumerable items)
                    foreach (object item in items)
                        list.Items.Add(item);
                ShowPlaceholder();
            }
        }

        public string PlaceholderText
        {
            set { placeholder.Text = value; ShowPlaceholder(); }
        }

        private void ShowPlaceholder()
        {
            placeholder.Visible = list.Items.Count == 0 && !string.IsNullOrEmpty(placeholder.Text);
            list.Visible = !placeholder.Visible;
        }
    }
}

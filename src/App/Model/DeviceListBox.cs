using System.Windows.Forms;
using App.Diagnostics;
using App.Hosting;

namespace App.Model
{
    /// <summary>The list of the devices found, under a caption.</summary>
    public class DeviceListBox : DeviceListBase
    {
        private readonly Label header = new Label { Dock = DockStyle.Top, AutoSize = true, Visible = false };

        public DeviceListBox()
        {
            Controls.Add(header);
            list.FormattingEnabled = true;
            list.Format += (s, e) => e.Value = ((App.Hosting.DeviceInfo)e.ListItem).GetPortName();
        }

        public App.Hosting.DeviceInfo SelectedEntry
        {
            get { return list.SelectedItem as App.Hosting.DeviceInfo; }
        }

        public string HeaderText
        {
            set { header.Text = value; header.Visible = !string.IsNullOrEmpty(value); }
        }

        public ControlSize SizeKind
        {
            set { Font = FontFactory.Create(value); }
        }
    }
}

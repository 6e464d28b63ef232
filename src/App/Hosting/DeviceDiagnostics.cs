using System;
using System.Collections.Generic;
using System.Windows.Forms;
using App.Diagnostics;
using App.Shared;

namespace App.Hosting
{
    /// <summary>
    /// What a session read, one line per sample with its time (the latest thousand), shown in a
    /// window of its own.
    /// </summary>
    public class DeviceDiagnostics
    {
        private readonly List<string> lines = new List<string>();

        public void Add(string line)
        {
            lock (lines)
            {
                lines.Add(TimeFormatter.ForLog(DateTime.Now) + StringTable.CachedText242() + line);
                if (lines.Count > 1000) lines.RemoveAt(0);
            }
        }

        public void Clear()
        {
            lock (lines) lines.Clear();
        }

        public void Show()
        {
            var list = new ListBox { Dock = DockStyle.Fill };
            lock (lines) list.Items.AddRange(lines.ToArray());
            var window = new Form { Text = AppBranding.ApplicationTitle(), Icon = AppBranding.ApplicationIcon(), Font = FontFactory.Create(ControlSize.Normal), Size = new System.Drawing.Size(600, 400) };
            window.Controls.Add(list);
            window.Show(AppBranding.GetMainWindow());
        }
    }
}

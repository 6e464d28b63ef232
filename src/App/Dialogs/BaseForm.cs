using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using App.Diagnostics;
using App.Hosting;
using App.Shared;

namespace App.Dialogs
{
    /// <summary>
    /// Base of the main window's pages. It turns the main window's page calls into the page hooks:
    /// settings are restored at start and saved at the end (section: the page's name); each time
    /// the page is shown it connects, loads from the device and refreshes its view, then refreshes
    /// the view every second until it is left; leaving asks the page first; the side panel offers
    /// the page's "new session" command before the page's own entries.
    /// </summary>
    public class BaseForm : PageControl
    {
        private readonly Label header = new Label { AutoSize = true, Dock = DockStyle.Top, Font = FontFactory.Create(ControlSize.Large) };
        private readonly FlowLayoutPanel toolbar = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Top };
        private readonly Label footer = new Label { AutoSize = true, Dock = DockStyle.Bottom };
        private readonly Timer refreshTimer = new Timer { Interval = 1000 };
        private string message, connectionCaption;
        private bool shown;

        public BaseForm()
        {
            Controls.Add(toolbar);
            Controls.Add(header);
            Controls.Add(footer);
            refreshTimer.Tick += (sender, e) => RefreshView();
        }

        /// <summary>
        /// The device session all pages share.
        /// </summary>
        public static DeviceSession Device { get; set; }

        public string ConnectionAddress { get; set; }
        public uint SessionBaudRate { get; set; }
        public uint ConnectionTimeout { get; set; }
        public Group SelectedGroup { get; set; }

        public string PageTitle
        {
            get => Text;
            set => Text = header.Text = value;
        }

        public void SetHeaderVisible(bool value) => header.Visible = value;
        public void SetToolbarVisible(bool value) => toolbar.Visible = value;
        public void SetFooterVisible(bool value) => footer.Visible = value;

        // The page's state, shown on the right of the main window's status bar; messages and
        // errors on the left.
        public void SetConnectionCaption(string text) => Show(message, text);

        public void ShowStatus(string text) => Show(text, connectionCaption);

        public void ShowError(string text) => Show(text, connectionCaption);

        // Messages may come from a worker thread.
        private void Show(string text, string caption)
        {
            Action show = () =>
            {
                footer.Text = message = text;
                connectionCaption = caption;
                Navigator?.SetStatus(text, caption);
            };
            if (InvokeRequired) BeginInvoke(show);
            else show();
        }

        public ContextMenuStrip CreateContextMenu() => new ContextMenuStrip();

        public void ShowContextMenu(ContextMenuStrip menu, Control anchor) => menu.Show(anchor, new Point(0, anchor.Height));

        /// <summary>
        /// Loads from the device when there is a session, then refreshes the view.
        /// </summary>
        public void RefreshAll()
        {
            if (Device != null) PrepareSession();
            RefreshView();
        }

        public virtual void StartNewSession() { }
        protected virtual void OnStarted() { }
        protected virtual void OnSessionVisibleChanged(bool firstTime) { }
        protected virtual void PrepareSession() { }
        protected virtual void RefreshView() { }
        protected virtual bool ConfirmDiscardChanges() => true;
        protected virtual void SerializeSettings(SettingsStore store, bool save, string section) { }
        protected internal virtual void OnItemsCollected(Collection<MenuEntry> items) { }

        public override void InitializePage() => SerializeSettings(AppBranding.Settings, false, Name);

        public override void PageShown()
        {
            OnSessionVisibleChanged(!shown);
            shown = true;
            RefreshAll();
            refreshTimer.Start();
        }

        public override bool CanLeavePage() => ConfirmDiscardChanges();

        public override void LeavePage() => refreshTimer.Stop();

        public override void CleanUpPage() => SerializeSettings(AppBranding.Settings, true, Name);

        public override void CollectMenuEntries(Collection<MenuEntry> items)
        {
            var entry = new MenuEntry();
            entry.SetCaption(PageTitle);
            entry.AddPressed((sender, e) => StartNewSession());
            items.Add(entry);
            OnItemsCollected(items);
        }
    }
}

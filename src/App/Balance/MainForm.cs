/*
 * Hosts the application's pages in a window laid out as a three-row table: a title bar, a content
 * area with a hidden-by-default button menu docked on its right, and a status bar. On load it
 * restores the saved window state, optionally shows a splash, registers and initializes every page
 * from PageRegistry, shows the first one and then DPI-scales each page through the base form's
 * ScaleSubtree. ShowPage keeps exactly one page in ContentContainer and asks the current page
 * whether it may be left, and closing asks the same question. After closing, every page gets
 * CleanUpPage and the window state is saved under the same key it was loaded from.
 */
using System.Collections.ObjectModel;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Diagnostics;
using App.Shared;

namespace App.Balance
{
    public class MainForm : DpiScaleForm
    {
        /// <summary>
        /// Raised only through OnItemsChanged, which skips it when nobody has subscribed.
        /// </summary>
        public event EventHandler<ItemsChangedEventArgs> ItemsChanged;

        private TitleBar SiteMenu;
        private App.Hosting.StatusBar StatusStrip;
        private ButtonMenu RegistersMenu;
        private Panel ContentContainer;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel ContentHost;

        public class ItemsChangedEventArgs : EventArgs
        {
            private readonly Collection<MenuEntry> items;

            public ItemsChangedEventArgs(Collection<MenuEntry> Items)
            {
                this.items = Items;
            }

            /// <summary>
            /// Returns the same collection reference that was passed to the constructor, so
            /// handlers see and can change the caller's collection.
            /// </summary>
            public Collection<MenuEntry> Items() => items;
        }

        public void MakeTopMost() => WindowFlasher.FlashWindow(this.Handle, -1);

        internal void ToggleSidePanel()
        {
            RegistersMenu.Visible = !(RegistersMenu.Visible);
        }

        protected internal virtual void OnItemsChanged(Collection<MenuEntry> Items)
        {
            if ((ItemsChanged != null))
            {
                ItemsChangedEventArgs EventArgs = new ItemsChangedEventArgs(Items);
                this.ItemsChanged.Invoke(this, EventArgs);
            }
        }

        #region Save Workspace

        // Saves or restores window state, position, size and side panel visibility
        protected virtual void SerializeWindowState(SettingsStore store, Boolean save, String name)
        {
            // Each setting follows one pattern: copy the form's value into a local, pass it by ref
            // to store.Exchange with the save flag and its own key, then assign the local back to
            // the form, so one method serves both loading and saving.
            Boolean Maximized = (WindowState == FormWindowState.Maximized);
            store.Exchange(save, name, StringTable.pir(), ref Maximized);
            // Only Maximized or Normal is kept; a minimized window is set to Normal here, when
            // saving as well as when loading.
            WindowState = Maximized ? FormWindowState.Maximized : FormWindowState.Normal;
            Point position = Location;
            Size size = Size;

            // Reset to zero if off-screen
            if (position.X < 0) position = new Point(0, 0);
            // A negative X or Y resets both coordinates, so (-8, 120) becomes (0, 0), not (0,
            // 120); this first check covers the value handed to Exchange.
            if (position.Y < 0) position = new Point(0, 0);

            store.Exchange(save, name, StringTable.pis(), ref position);
            store.Exchange(save, name, StringTable.pit(), ref size);

            // Reset to zero if off-screen
            if (position.X < 0) position = new Point(0, 0);
            // The same check is repeated on the value that comes back from Exchange, so a stored
            // negative position is also pulled to the origin.
            if (position.Y < 0) position = new Point(0, 0);

            Location = position;
            Size = size;
            Boolean RegisterMenuVisible = RegistersMenu.Visible;
            store.Exchange(save, name, StringTable.piu(), ref RegisterMenuVisible);
            RegistersMenu.Visible = RegisterMenuVisible;
        }

        #endregion Save Workspace

        // Show text in the status bar
        public void SetStatus(String item, String name)
        {
            StatusStrip.SetStatus(item, name);
        }

        public Boolean GetTitleBarVisible()
        {
            return SiteMenu.TitleVisible();
        }

        public void SetTitleBarVisible(Boolean value)
        {
            SiteMenu.SetTitleVisible(value);
            SiteMenu.Refresh();
        }

        public String GetTitleText()
        {
            return SiteMenu.TitleText();
        }

        public void SetTitleText(String value)
        {
            SiteMenu.SetTitleText(value);
        }

        public Image GetTitleImage()
        {
            return SiteMenu.TitleImage();
        }

        public void SetTitleImage(Image value)
        {
            SiteMenu.SetTitleImage(value);
        }

        private IContainer components = null;
        public MainForm()
        {
            InitializeComponent();
            Icon = AppBranding.ApplicationIcon();
            this.Text = AppBranding.ApplicationTitle();
            Font = FontFactory.Create(ControlSize.Large);
            ForeColor = ThemeColors.ForRole(ContentAlignmentKind.Foreground);
            BackColor = ThemeColors.ForRole(ContentAlignmentKind.Background);
            // Gives the title bar and the side menu a reference back to this form.
            SiteMenu.Navigator = this;
            RegistersMenu.Navigator = this;
            ContentContainer.BackColor = ThemeColors.ForRole(ContentAlignmentKind.Background);
        }

        protected override void OnLoad(EventArgs EventArgs)
        {
            // Returning here also skips base.OnLoad, so the base form's DPI caching and scaling
            // never run in the designer.
            if (DesignMode) return;
            // Keeps the window hidden while it is moved, resized and filled with pages; it is
            // shown only at the end of OnLoad.
            SetVisibleCore(false);

            // Load the last workspace
            try
            {
                // A failed restore is logged and startup continues with the designer's size and
                // position.
                SerializeWindowState(AppBranding.Settings, false, StringTable.piv());
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
            // Lets the restored size and position be processed before the splash window is
            // created.
            Application.DoEvents();

            // check splash
            if (AppBranding.SplashEnabled())
                SplashForm.ShowSplash(2);

            // Initialize all pages
            foreach (PageControl ctrl in PageRegistry.Pages())
            {
                SiteMenu.AddPage(ctrl);
                ctrl.Navigator = this;
                // Each page is added to the title bar and given its Navigator before
                // InitializePage runs, so initialization can already reach this form.
                ctrl.InitializePage();
            }

            // Set the default visible page
            ContentContainer.Focus();
            // Needs at least one registered page, because it always shows the one at index 0.
            this.ShowPage(PageRegistry.Pages()[0]);

            // Runs after the first page is placed, so the base form's one-time caching and scaling
            // covers the layout including that page. Because scaling starts from cached original
            // values, scaling it again on the next line gives the same sizes.
            base.OnLoad(EventArgs);

            // Scale all pages
            PageRegistry.Pages().ForEach(ApplyScaling);

            // Show the MainForm
            this.SetVisibleCore(true);
        }

        protected override void OnClosing(CancelEventArgs EventArgs)
        {
            // The base call raises the Closing event before the current page is consulted.
            base.OnClosing(EventArgs);

            // Check for possibility to close
            if (this.CurrentPage()?.CanLeavePage() ?? true) return;
            EventArgs.Cancel = true;
        }

        protected override void OnClosed(EventArgs EventArgs)
        {
            base.OnClosed(EventArgs);

            // The current page is left first; after that every registered page, including that
            // one, gets CleanUpPage before the state is saved.
            this.CurrentPage()?.LeavePage();

            // Give all pages the opportunity to clean up
            foreach (PageControl ctrl in PageRegistry.Pages())
                ctrl.CleanUpPage();

            // Save the current workspace
            try
            {
                // Saves under the same key that OnLoad reads from.
                SerializeWindowState(AppBranding.Settings, true, StringTable.piv());
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.ContentContainer = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.SiteMenu = new TitleBar();
            this.StatusStrip = new App.Hosting.StatusBar();
            this.ContentHost = new System.Windows.Forms.Panel();
            this.RegistersMenu = new ButtonMenu();
            this.tableLayoutPanel1.SuspendLayout();
            this.ContentHost.SuspendLayout();
            this.SuspendLayout();
            // 
            // ContentContainer
            // 
            this.ContentContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ContentContainer.Location = new System.Drawing.Point(0, 0);
            this.ContentContainer.Name = StringTable.piw();
            this.ContentContainer.Padding = new Padding(16, 16, 16, 8);
            this.ContentContainer.Size = new System.Drawing.Size(984, 686);
            this.ContentContainer.TabIndex = 7;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.SiteMenu, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.StatusStrip, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.ContentHost, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = StringTable.ncd();
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1184, 761);
            this.tableLayoutPanel1.TabIndex = 8;
            // 
            // SiteMenu
            // 
            this.SiteMenu.AutoSize = true;
            this.SiteMenu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.SiteMenu.BackColor = System.Drawing.Color.FromArgb(68, 126, 183);
            this.SiteMenu.SetTitleVisible(true);
            this.SiteMenu.Dock = System.Windows.Forms.DockStyle.Top;
            this.SiteMenu.Font = new System.Drawing.Font(StringTable.CachedText102(), 11.25F);
            this.SiteMenu.ForeColor = System.Drawing.Color.White;
            this.SiteMenu.Location = new System.Drawing.Point(0, 0);
            this.SiteMenu.SetTitleImage((System.Drawing.Image)(resources.GetObject(StringTable.pix())));
            this.SiteMenu.Margin = new Padding(0);
            this.SiteMenu.Name = StringTable.ndo();
            this.SiteMenu.Padding = new Padding(8, 4, 8, 0);
            this.SiteMenu.Size = new System.Drawing.Size(1184, 43);
            this.SiteMenu.TabIndex = 3;
            this.SiteMenu.TabStop = false;
            this.SiteMenu.SetTitleText(StringTable.CachedText84());
            // 
            // StatusStrip
            // 
            this.StatusStrip.BackColor = System.Drawing.Color.FromArgb(48, 112, 176);
            this.StatusStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.StatusStrip.Font = new System.Drawing.Font(StringTable.CachedText102(), 11.25F);
            this.StatusStrip.ForeColor = System.Drawing.Color.White;
            this.StatusStrip.Location = new System.Drawing.Point(0, 729);
            this.StatusStrip.Margin = new Padding(0);
            this.StatusStrip.Name = StringTable.piy();
            this.StatusStrip.Padding = new Padding(8, 4, 8, 0);
            this.StatusStrip.Size = new System.Drawing.Size(1184, 32);
            this.StatusStrip.TabIndex = 4;
            // 
            // ContentHost
            // 
            this.ContentHost.Controls.Add(this.ContentContainer);
            this.ContentHost.Controls.Add(this.RegistersMenu);
            this.ContentHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ContentHost.Location = new System.Drawing.Point(0, 43);
            this.ContentHost.Margin = new Padding(0);
            this.ContentHost.Name = StringTable.piz();
            this.ContentHost.Size = new System.Drawing.Size(1184, 686);
            this.ContentHost.TabIndex = 5;
            // 
            // RegistersMenu
            // 
            this.RegistersMenu.Dock = System.Windows.Forms.DockStyle.Right;
            this.RegistersMenu.Font = new System.Drawing.Font(StringTable.CachedText102(), 10F);
            this.RegistersMenu.Location = new System.Drawing.Point(984, 0);
            this.RegistersMenu.Margin = new Padding(0);
            this.RegistersMenu.MinimumSize = new System.Drawing.Size(200, 400);
            this.RegistersMenu.Name = StringTable.pja();
            this.RegistersMenu.Padding = new Padding(12, 8, 12, 0);
            this.RegistersMenu.Size = new System.Drawing.Size(200, 686);
            this.RegistersMenu.TabIndex = 6;
            this.RegistersMenu.TabStop = false;
            this.RegistersMenu.Visible = false;
            // 
            // MainForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1184, 761);
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(1200, 800);
            this.Name = StringTable.pjb();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ContentHost.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// ShowPage leaves at most one control in ContentContainer, so the current page is its
        /// first child, or null when the container is empty.
        /// </summary>
        public PageControl CurrentPage() => ContentContainer.Controls.Count != 0 ? (PageControl)(ContentContainer.Controls[0]) : null;

        public void ShowPage(PageControl Control)
        {
            // Showing the page that is already current, or a page that refuses to be shown,
            // changes nothing.
            if (Control == CurrentPage()) return;
            if (!Control.CanShowPage()) return;

            try
            {
                Logger.Info(StringTable.pjc() + Control.Name + StringTable.CachedText191());
                this.SetStatus(StringTable.CachedText84(), StringTable.CachedText84());
                // If the current page refuses to be left, ShowPage returns and that page stays in
                // place. An exception from LeavePage is only logged, and the switch goes on.
                if (ContentContainer.Controls.Count != 0)
                    if ((PageControl)(ContentContainer.Controls[0]) is var activeControl && activeControl.CanLeavePage())
                    {
                        try { activeControl.LeavePage(); }
                        catch (Exception ex) { Logger.LogException(ex); }
                        activeControl.Visible = false;
                    }
                    else return;

                // Clearing removes the old page from the container but does not dispose it, so the
                // registry's instance can be shown again later.
                ContentContainer.Controls.Clear();
                Control.Visible = true;
                Control.Dock = DockStyle.Fill;
                ContentContainer.Controls.Clear();
                ContentContainer.Controls.Add(Control);

                SiteMenu.MarkShownPage(Control);
                RegistersMenu.RefreshItems();
                // Lets the new page lay out and paint before PageShown is called.
                Application.DoEvents();
                Control.PageShown();
            }
            catch (Exception ex) { Logger.LogException(ex); }
        }

        /// <summary>
        /// Adapts ScaleSubtree to the per-page delegate used by ForEach in OnLoad.
        /// </summary>
        private void ApplyScaling(PageControl Control) => ScaleSubtree(Control);
    }
}

/*
 * Loads catalog entries into the dialog's list view and builds the small pop-up menus it uses.
 * populateSessions reloads every default entry into the shared all-entries store and offers one
 * menu item per profile title; choosing an item filters the entries loaded in that call by the
 * title and passes them to PopulateListView. PopulateListView wraps the refresh in
 * SetControlState(false) and SetControlState(true), so the buttons stay disabled and the progress
 * bar shows while rows are rebuilt. Menus come from CreateMenu, are placed by ShowMenuBelow, and
 * are disposed by UiHelpers.ReleaseWhenClosed once closed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using App;
using App.Diagnostics;
using App.Hosting;
using App.Shared;
using Core;

namespace App.Dialogs
{
    /// <summary>
    /// Partial class
    /// </summary>
    public partial class EntryBrowserForm
    {
        #region Methods

        private void populateSessions()
        {
            try
            {
                EntryBuilder entryLoader = new EntryBuilder();
                entryLoader.InitData(AppConfig.GetDefaults());
                // The shared store's contents are replaced with all default records, so later
                // filtering in OnFilter works on this set and no longer on the entries read from
                // the session file.
                GetAllEntries.Entries.Clear();
                GetAllEntries.Entries.AddRange(entryLoader.Records());

                List<string> menuItems = new List<string>() {
                    Profile.DefaultProfile().Title(),
                    Profile.AlternateProfile().Title(),
                    Profile.ExtendedProfile().Title(),
                };

                listViewSessionRows.UseWaitCursor = true;
                // Each read of CreateMenu makes a new strip with its own font; ownership passes to
                // ReleaseWhenClosed below, which disposes both.
                ContextMenuStrip sessionSubmenus = CreateMenu;

                EventHandler onSubmenu = (sender, e) =>
                {
                    // The tag holds the raw profile title, which stays null even when the menu
                    // text falls back; the filter runs against the entryLoader captured from this
                    // call, not against the shared store.
                    string tag = (string)((ToolStripMenuItem)sender).Tag;
                    sessionSubmenus.Close();
                    PopulateListView(entryLoader.FilterByName(tag).Records(), true);
                };

                //  Menu item to show each profile
                foreach (string item in menuItems)
                {
                    ToolStripMenuItem submenuOption = new ToolStripMenuItem { Text = item ?? StringTable.CachedText84(), Tag = item };
                    submenuOption.Click += onSubmenu;
                    sessionSubmenus.Items.Add(submenuOption);
                }

                UiHelpers.ReleaseWhenClosed(sessionSubmenus, this);
                // The menu opens without blocking, so the finally block below resets the wait
                // cursor as soon as the menu is shown, not after a choice is made.
                ShowMenuBelow(sessionSubmenus, buttonCancel);
            }
            catch (Exception ex)
            {
                // Failures while loading entries or building the menu are logged and shown to the
                // user instead of propagating out of the click handler; exceptions raised later
                // inside onSubmenu are not caught here.
                Logger.LogException(ex);
                ShowError(ex.Message);
            }
            finally
            {
                listViewSessionRows.UseWaitCursor = false;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary> Update contents of items control with new column set</summary>
        /// <param name="items">Source for new data items</param>
        /// <param name="scannedSessions">Passed on to the list view</param>
        private void PopulateListView(List<CatalogEntry> items, bool scannedSessions)
        {
            //  We have not yet validated Input and want to avoid NULL references
            if (items == null) throw new ArgumentNullException(Resources.Find);

            ShowStatus(Resources.SavingMsg);

            // Disabling first keeps OK and Cancel from firing while PopulateEntries rebuilds the
            // rows between BeginRefresh and EndRefresh.
            SetControlState(false);
            listViewSessionRows.BeginRefresh();
            listViewSessionRows.PopulateEntries(items, scannedSessions);
            listViewSessionRows.EndRefresh();
            SetControlState(true);
            ShowStatus(StringTable.CachedText84());
        }

        protected override void SerializeSettings(SettingsStore store, bool save, string section)
        {
            base.SerializeSettings(store, save, section);
        }

        /// <summary>Enable/Disable listview controls when doing long updates</summary>
        /// <param name="allow">false -> disable controls</param>
        private void SetControlState(bool allow)
        {
            // When called from a worker thread the update is queued with BeginInvoke and runs
            // later, so the controls may still show their old state right after this method
            // returns.
            Action apply = () =>
            {
                buttonCancel.Enabled = allow;
                // OK can be enabled here only when allow is true; UpdateStatus later applies the
                // row limit to it.
                buttonOk.Enabled = allow && listViewSessionRows.SelectedItems != null;
                progressBarDevicesLoaded.Visible = !allow;
                progressBarDevicesLoaded.Value = 0;
            };
            if (InvokeRequired) BeginInvoke(apply); else apply();
        }

        /// <summary>New context menu in the dialog's style</summary>
        public ContextMenuStrip CreateMenu
        {
            get
            {
                // A new strip and a new font are created on every get, so the caller owns both and
                // must dispose them, as ReleaseWhenClosed does.
                return new ContextMenuStrip { RenderMode = ToolStripRenderMode.System, ShowImageMargin = false, Font = FontFactory.Create(ControlSize.Normal) };
            }
        }

        /// <summary>Show a menu below the given control</summary>
        public void ShowMenuBelow(ContextMenuStrip menu, Control control)
        {
            // The anchor is the control's bottom-right corner moved 4 pixels down, and BelowLeft
            // opens the menu leftward from there; a 140 by 32 button gives the point (140, 36).
            Point location = new Point(control.Width, control.Height + 4);
            menu.Show(control, location, ToolStripDropDownDirection.BelowLeft);
        }

        /// <summary>Disable the controls while work is running</summary>
        private void BackgroundWork()
        {
            // Controls are disabled and then re-enabled in finally, so they end up enabled whether
            // or not the status update or the disable throws; for a worker-thread caller both
            // changes are queued in that order.
            try
            {
                ShowStatus(StringTable.CachedText84());
                SetControlState(false);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
            finally
            {
                SetControlState(true);
            }
        }
        #endregion Methods
    }
}

/*
 * A side-panel menu of fifteen buttons, five primary and ten secondary, refilled from menu entries
 * each time the control becomes visible. RefreshItems asks Navigator for the primary entries and
 * Navigator's current page for the secondary ones. It then copies them onto the buttons by index,
 * keeps each entry in its button's Tag and hides buttons left without one. Every button's Click
 * reads the entry back from Tag and raises its pressed handlers. Navigator must be set before the
 * control is shown; otherwise RefreshItems throws and only logs the error.
 */
using System;
using App;
using App.Balance;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using System.Diagnostics;
using System.Drawing;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Threading;


namespace App.Diagnostics
{

    [ToolboxItem(false)]
    public partial class ButtonMenu : UserControl
    {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly Button[] primaryButtons;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly Button[] secondaryButtons;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        MainForm navigator;


        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Color ForeColor
        {
            // Read from SidePanelColors.Current on every access, so the colour follows that source
            // rather than any stored value.
            get
            {
                return SidePanelColors.Current.ForeColor();
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Color BackColor
        {
            // Same as ForeColor: the side-panel colour source decides the background on every
            // read.
            get
            {
                return SidePanelColors.Current.BackColor();
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Button[] PrimaryButtons
        {
            get
            {
                return primaryButtons;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Button[] SecondaryButtons
        {
            get
            {
                return secondaryButtons;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public MainForm Navigator
        {
            get
            {
                return navigator;
            }
            // Only code in this assembly can attach the form the menu pulls its entries from.
            internal set
            {
                navigator = value;
            }
        }

        public ButtonMenu()
        {
            InitializeComponent();

            // Double buffering reduces flicker when many buttons change text and visibility at
            // once.
            DoubleBuffered = true;

            // Array order sets which entry each button shows: primaryButton1 gets entry 0. In the
            // table, primaryButton1 sits in row 11, the top of the lower group, below the
            // stretching row 10.
            primaryButtons = new Button[5]
            {
                primaryButton1,
                primaryButton2,
                primaryButton3,
                primaryButton4,
                primaryButton5
            };

            // secondaryButton1 through secondaryButton10 fill table rows 0 to 9, so entry 0
            // appears at the very top.
            secondaryButtons = new Button[10]
            {
                secondaryButton1,
                secondaryButton2,
                secondaryButton3,
                secondaryButton4,
                secondaryButton5,
                secondaryButton6,
                secondaryButton7,
                secondaryButton8,
                secondaryButton9,
                secondaryButton10
            };
        }

        private void ButtonMenu_VisibleChanged(object sender, EventArgs e)
        {
            // Skipped in the designer, where no Navigator exists.
            if (DesignMode)
                return;

            RefreshItems();
        }

        internal void RefreshItems()
        {
            try
            {
                // VisibleChanged also fires when the control is hidden, and there is nothing to
                // show then.
                if (!Visible)
                    return;

                System.Collections.ObjectModel.Collection<MenuEntry> entries = new System.Collections.ObjectModel.Collection<MenuEntry>();
                // The navigator fills the empty collection it is given; its contents become the
                // primary entries.
                navigator.OnItemsChanged(entries);
                for (int index = 0; index < PrimaryButtons.Length; index++)
                {
                    Button button = PrimaryButtons[index];
                    // Indexes past the entry count get null. With 3 entries, buttons 4 and 5 are
                    // hidden. Entries past the fifth are never shown.
                    MenuEntry entry = ((index < entries.Count) ? entries[index] : null);
                    button.Text = ((entry == null) ? StringTable.CachedText84() : entry.Caption());
                    // The Tag is the only link MenuButton_Click has back to the entry.
                    button.Tag = entry;
                    button.Visible = entry != null;
                }

                // With no current page the secondary buttons are left as the previous refresh set
                // them.
                if (navigator.CurrentPage() != null)
                {
                    System.Collections.ObjectModel.Collection<MenuEntry> pageEntries = new System.Collections.ObjectModel.Collection<MenuEntry>();
                    navigator.CurrentPage().CollectMenuEntries(pageEntries);
                    for (int index = 0; index < SecondaryButtons.Length; index++)
                    {
                        Button button = SecondaryButtons[index];
                        MenuEntry entry = ((index < pageEntries.Count) ? pageEntries[index] : null);
                        button.Text = ((entry == null) ? StringTable.CachedText84() : entry.Caption());
                        button.Tag = entry;
                        button.Visible = entry != null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a null Navigator, is logged instead of reaching the UI
                // thread.
                Logger.LogException(ex);
            }
        }

        private void MenuButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Only visible buttons can be clicked, and those always carry a MenuEntry in Tag
                // after a refresh.
                MenuEntry entry = (MenuEntry)((Button)sender).Tag;
                entry.RaisePressed();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }
    }

    /// <summary>
    /// Represents a menu item.
    /// </summary>
    public class MenuEntry
    {
        // Title/caption of the menu item
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string caption;
        // Handlers invoked when the menu item is pressed
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EventHandler<EventArgs> pressed;


        /// <summary>
        /// Gets the title/caption of the menu item.
        /// </summary>
        public string Caption()
        {
            return caption;
        }

        /// <summary>
        /// Sets the title/caption of the menu item.
        /// </summary>
        public void SetCaption(string value)
        {
            caption = value;
        }

        /// <summary>
        /// Registers a handler invoked when the menu item is pressed.
        /// </summary>
        public void AddPressed(EventHandler<EventArgs> value)
        {
            // Lock-free add: CompareExchange stores the combined delegate only if the field still
            // holds the value it was built from. Otherwise the loop retries with the newer value,
            // so concurrent adds are not lost.
            EventHandler<EventArgs> current = pressed;
            EventHandler<EventArgs> expected;
            do
            {
                expected = current;
                EventHandler<EventArgs> updated = (EventHandler<EventArgs>)Delegate.Combine(expected, value);
                current = Interlocked.CompareExchange(ref pressed, updated, expected);
            }
            while (current != expected);
        }

        /// <summary>
        /// Unregisters a handler invoked when the menu item is pressed.
        /// </summary>
        public void RemovePressed(EventHandler<EventArgs> value)
        {
            // Same retry loop as AddPressed. Removing a handler that was never added leaves the
            // delegate unchanged.
            EventHandler<EventArgs> current = pressed;
            EventHandler<EventArgs> expected;
            do
            {
                expected = current;
                EventHandler<EventArgs> updated = (EventHandler<EventArgs>)Delegate.Remove(expected, value);
                current = Interlocked.CompareExchange(ref pressed, updated, expected);
            }
            while (current != expected);
        }

        /// <summary>
        /// Invokes the EventHandler registered on this object.
        /// </summary>
        internal virtual void RaisePressed()
        {
            // With no handlers nothing happens. Each handler receives this entry as sender.
            if (pressed != null)
                pressed(this, new EventArgs());
        }
    }
}

/*
 * Static helpers used by the dialogs: lenient number parsing, a confirmation dialog for a session,
 * and a right-click sort menu for an entry list view. ShowSortMenu builds an ascending and a
 * descending item for the clicked column, and their shared click handler calls SortItems, which
 * reorders the passed list in place and repopulates the view from it. ReleaseWhenClosed defers
 * disposal of such short-lived menus and their fonts until after they close, and EntryBrowserForm
 * uses it for its profile menu as well.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using App.Balance;
using App.Diagnostics;
using App.Hosting;
using App.Ports;
using Core;

namespace App.Shared
{
    /// <summary>Shared helpers for number parsing and list views</summary>
    public class UiHelpers
    {
        /// <summary>Invariant number format</summary>
        public static readonly NumberFormatInfo InvariantFormat = NumberFormatInfo.InvariantInfo;
        /// <summary>Number style for floating point values</summary>
        public static readonly NumberStyles FloatStyle = NumberStyles.Float;

        /// <summary>Parse a number and round it; false when rounding changed it</summary>
        public static bool TryParseRounded(string text, int decimals, out double value)
        {
            // Commas become points, so either separator parses as a decimal point under the
            // invariant format; "3,14" reads as 3.14.
            string normalized = text.Replace(',', '.');
            bool parsed = double.TryParse(normalized, FloatStyle, InvariantFormat, out value);
            // A failed parse leaves value at 0, which rounds to itself, so only parsed makes the
            // result false. For example, "2,5" with 0 decimals parses to 2.5, rounds to even as 2,
            // and returns false with value 2, while "3,14" with 2 decimals returns true with 3.14.
            double rounded = Math.Round(value, decimals);
            parsed &= rounded == value;
            value = rounded;
            return parsed;
        }

        /// <summary>Parse a decimal, falling back to the first number found in the text</summary>
        public static decimal ParseDecimal(string text)
        {
            decimal result;
            // The first attempt uses the current culture's format; a number is pulled out with the
            // StringTable pattern only when that attempt fails.
            if (decimal.TryParse(text, out result))
            {
                return result;
            }
            Match match = Regex.Match(text, StringTable.CachedText110());
            if (match.Success)
            {
                // The matched text has commas turned into points and is then parsed with the
                // invariant culture.
                string number = match.Value.Replace(',', '.');
                if (decimal.TryParse(number, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                {
                    return result;
                }
            }
            // Text with no parsable number yields zero, which a caller cannot tell apart from an
            // actual 0.
            return decimal.Zero;
        }

        /// <summary>Ask the user to confirm an option for the session</summary>
        public static bool ShowOptionsDialog(DeviceSession session)
        {
            // A null session is rejected before the dialog is created.
            if (session == null) throw new ArgumentNullException(StringTable.CachedText16());
            using MessageDialog dialog = new MessageDialog();
            dialog.SetIcon(MessageIcon.Question);
            dialog.SetCaption(StringTable.CachedText111());
            dialog.SetMessage(StringTable.CachedText112());
            dialog.SetDetails(string.Empty);
            // Only buttons 0 and 3 are set up; their tags carry the DialogResult returned when
            // they are pressed.
            dialog.GetButtons()[0].Text = StringTable.CachedText113();
            dialog.GetButtons()[0].Tag = DialogResult.OK;
            dialog.GetButtons()[3].Text = StringTable.CachedText114();
            dialog.GetButtons()[3].Tag = DialogResult.Cancel;
            DialogResult result = dialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                // Only an OK result configures the session; any other way of closing leaves it
                // unchanged and returns false.
                session.Configure(10);
            }
            return DialogResult.OK == result;
        }

        /// <summary>Show a menu to sort the list by the right-clicked column</summary>
        public static void ShowSortMenu(EntryListView listView, MouseEventArgs e, XmlItemList items)
        {
            ListViewHitTestInfo hit = listView.HitTest(e.Location);
            ListViewItem item = hit.Item;
            // A click off a row or cell does nothing; the sub-item's position within its row gives
            // the column index.
            if (hit.Item == null || hit.SubItem == null) return;
            int columnIndex = item.SubItems.IndexOf(hit.SubItem);
            if (!(e.Button == MouseButtons.Right)) return;
            // Only right clicks continue, and column 0 and column 6 get no menu.
            if (columnIndex == 0) return;
            if (6 == columnIndex) return;
            // The heading is looked up with the same column index, so the titles array must follow
            // the list view's column order.
            string heading = EntryListView.Headings.GetTitles()[columnIndex];

            // Both items share this handler; the boolean tag picks the direction, with true
            // meaning ascending.
            EventHandler onSort = (sender, args) =>
                SortItems(listView, items, columnIndex, InvariantFormat, (bool)((ToolStripMenuItem)sender).Tag);

            ContextMenuStrip menu = new ContextMenuStrip { RenderMode = ToolStripRenderMode.System, ShowImageMargin = false, Font = FontFactory.Create(ControlSize.Normal) };
            ToolStripMenuItem ascending = new ToolStripMenuItem { Text = StringTable.CachedText115() + heading + StringTable.CachedText116(), Tag = true };
            ascending.Click += onSort;
            menu.Items.Add(ascending);
            ToolStripMenuItem descending = new ToolStripMenuItem { Text = StringTable.CachedText115() + heading + StringTable.CachedText117(), Tag = false };
            descending.Click += onSort;
            menu.Items.Add(descending);
            // The menu and its font are disposed after the menu closes.
            ReleaseWhenClosed(menu, listView);
            menu.Show(listView, e.Location, ToolStripDropDownDirection.BelowRight);
        }

        /// <summary>Releases a menu and its font once it has closed and its click is handled</summary>
        public static void ReleaseWhenClosed(ContextMenuStrip menu, Control owner) =>
            menu.Closed += (sender, args) => owner.BeginInvoke(new Action(() => { menu.Font.Dispose(); menu.Dispose(); }));

        /// <summary>
        /// Sorts by the chosen column, writes the order back into items and refreshes the view from
        /// that list; for columns other than 1 to 5 it returns and leaves both untouched.
        /// </summary>
        private static void SortItems(EntryListView listView, XmlItemList items, int columnIndex, NumberFormatInfo numberFormat, bool ascending)
        {
            // The numeric columns parse with the invariant format; an entry whose text is not a
            // number sorts before every number.
            float SortValue(string text) => float.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, numberFormat, out float value) ? value : float.MinValue;
            CatalogEntry[] sorted;
            switch (columnIndex)
            {
                case 1:
                    sorted = items.OrderBy(entry => entry.GetDisplay()).ToArray();
                    break;
                case 2:
                    sorted = items.OrderBy(entry => entry.GetSource()).ToArray();
                    break;
                case 3:
                    sorted = items.OrderBy(entry => entry.GetIdent()).ToArray();
                    break;
                case 4:
                    // Numeric columns compare as floats, and unparsable text maps to
                    // float.MinValue and sorts first; "2.5", "n/a" and "10" order as "n/a", "2.5",
                    // "10".
                    sorted = items.OrderBy(entry => SortValue(entry.GetFactorPpm())).ToArray();
                    break;
                case 5:
                    sorted = items.OrderBy(entry => SortValue(entry.GetFactorMgm3())).ToArray();
                    break;
                default:
                    return;
            }
            // OrderBy is stable, so ties keep their original order when ascending; reversing for
            // descending also reverses the order of those ties.
            if (!ascending) sorted = sorted.Reverse().ToArray();
            // Clearing and re-adding reorders the caller's list itself, so in EntryBrowserForm the
            // all-entries store keeps the new order.
            items.Clear();
            foreach (CatalogEntry entry in sorted) items.Add(entry);
            // The view is rebuilt from the whole reordered list.
            listView.PopulateEntries(items, true);
            listView.EndRefresh();
        }
    }
}

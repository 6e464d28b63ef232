using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Core;

namespace App.Shared
{
    /// <summary>
    /// List of catalogue entries, one row each: position, name, source, identifier, the two
    /// factors and the state tag. Rows can be reordered by drag and drop.
    /// </summary>
    public class EntryListView : ListView
    {
        private int refreshing;
        private bool progressIndicator;
        private string emptyText;
        private ListSortMode sortMode;
        private SortOrder sortOrder;
        private int sortColumn;

        public EntryListView()
        {
            for (int i = 0; i < Headings.GetTitles().Length; i++) Columns.Add(Headings.GetTitles()[i]);
        }

        public static HeadingSet Headings { get; } = new HeadingSet();

        /// <summary>The column titles; the text table holds none for them yet.</summary>
        public class HeadingSet
        {
            public string[] GetTitles() => Enumerable.Repeat(string.Empty, 7).ToArray();
        }

        public bool HeaderVisible { set { HeaderStyle = value ? ColumnHeaderStyle.Nonclickable : ColumnHeaderStyle.None; } }

        public string LayoutKey { get; set; }

        public SortOrder PrimarySortOrder { set { sortOrder = value; } }

        public ListSortMode SortMode { set { sortMode = value; } }

        public int SortColumn { set { sortColumn = value; } }

        public void SetSortOrder(SortOrder order) => PrimarySortOrder = order;

        public void SetSortMode(ListSortMode mode) => SortMode = mode;

        public void SetSortColumn(int column) => SortColumn = column;

        public void UseProgressIndicator(bool value) => progressIndicator = value;

        /// <summary>The text of the single row shown for an empty list.</summary>
        public void SetEmptyText(string text) => emptyText = text;

        public void BeginRefresh()
        {
            if (refreshing++ == 0) BeginUpdate();
            if (progressIndicator) UseWaitCursor = true;
        }

        public void EndRefresh()
        {
            if (refreshing == 0) return;
            if (--refreshing == 0) EndUpdate();
            UseWaitCursor = false;
        }

        /// <summary>Fills the rows, after clearing them when asked; sorted by name when the mode and order say so.</summary>
        public void PopulateEntries(List<CatalogEntry> items, bool clear)
        {
            if (clear) Items.Clear();
            IEnumerable<CatalogEntry> rows = items;
            if (sortMode == ListSortMode.ByName && sortOrder != SortOrder.None)
                rows = sortOrder == SortOrder.Ascending ? items.OrderBy(entry => entry.GetDisplay()) : items.OrderByDescending(entry => entry.GetDisplay());
            foreach (CatalogEntry entry in rows) Items.Add(CreateRow(entry));
            if (Items.Count == 0 && emptyText != null) Items.Add(new ListViewItem(new[] { string.Empty, emptyText, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty }));
        }

        public void Reset() => Items.Clear();

        public void ShowEntries(XmlItemList entries, bool refresh)
        {
            if (refresh || Items.Count != entries.Count)
            {
                BeginRefresh();
                PopulateEntries(entries, true);
                EndRefresh();
                return;
            }
            foreach (ListViewItem item in Items)
            {
                ListViewItem row = CreateRow((CatalogEntry)item.Tag);
                for (int i = 1; i < row.SubItems.Count; i++) item.SubItems[i].Text = row.SubItems[i].Text;
            }
        }

        public void UpdateColumns() => AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);

        public void SelectEntry(CatalogEntry entry)
        {
            SelectedItems.Clear();
            ListViewItem item = Items.Cast<ListViewItem>().FirstOrDefault(row => row.Tag == entry);
            if (item == null) return;
            item.Selected = true;
            item.EnsureVisible();
        }

        /// <summary>The entries in row order, the same objects the rows show.</summary>
        public XmlItemList CollectEntries()
        {
            XmlItemList entries = new XmlItemList();
            entries.AddRange(Items.Cast<ListViewItem>().Select(item => item.Tag).OfType<CatalogEntry>());
            return entries;
        }

        private ListViewItem CreateRow(CatalogEntry entry)
        {
            ListViewItem item = new ListViewItem(new[] { (Items.Count + 1).ToString(), entry.GetDisplay(), entry.GetSource(), entry.GetIdent(), entry.GetFactorPpm(), entry.GetFactorMgm3(), entry.GetTag() });
            item.Tag = entry;
            return item;
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            if (AllowDrop) DoDragDrop(e.Item, DragDropEffects.Move);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            e.Effect = e.Data.GetDataPresent(typeof(ListViewItem)) ? DragDropEffects.Move : DragDropEffects.None;
        }

        /// <summary>Moves the dragged row to the row it is dropped on, before the handlers see the drop.</summary>
        protected override void OnDragDrop(DragEventArgs e)
        {
            ListViewItem dragged = e.Data.GetData(typeof(ListViewItem)) as ListViewItem;
            ListViewItem target = GetItemAt(PointToClient(new System.Drawing.Point(e.X, e.Y)).X, PointToClient(new System.Drawing.Point(e.X, e.Y)).Y);
            if (dragged != null && dragged.ListView == this)
            {
                int index = target?.Index ?? Items.Count - 1;
                Items.Remove(dragged);
                Items.Insert(index, dragged);
            }
            base.OnDragDrop(e);
        }
    }
}

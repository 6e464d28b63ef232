using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using App.Balance;
using App.Dialogs;

namespace App.Diagnostics
{
    /// <summary>
    /// A page of the main window. The main window calls InitializePage once at start, CanShowPage
    /// before showing the page (false refuses), PageShown once shown, CanLeavePage before leaving or
    /// closing (false refuses), LeavePage on leaving, CleanUpPage at the end, and CollectMenuEntries
    /// to collect the page's entries of the side panel.
    /// </summary>
    public class PageControl : UserControl
    {
        public MainForm Navigator { get; set; }

        public virtual void InitializePage() { }

        public virtual bool CanShowPage() => true;

        public virtual void PageShown() { }

        public virtual bool CanLeavePage() => true;

        public virtual void LeavePage() { }

        public virtual void CleanUpPage() { }

        public virtual void CollectMenuEntries(Collection<MenuEntry> items) { }
    }

    public static class PageRegistry
    {
        private static List<PageControl> pages;

        // The pages in title bar order, created once; the first is shown at start.
        public static List<PageControl> Pages() => pages ?? (pages = new List<PageControl> { new LoggerForm(), new PageEditorForm(), new TagEditorForm() });
    }
}

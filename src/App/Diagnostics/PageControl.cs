using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using App.Balance;
using App.Dialogs;

namespace App.Diagnostics
{
    /// <summary>
    /// A page of the main window. The main window calls egr once at start, egs before showing the
    /// page (false refuses), egt once shown, egu before leaving or closing (false refuses), egv on
    /// leaving, egw at the end, and egn to collect the page's entries of the side panel.
    /// </summary>
    public class PageControl : UserControl
    {
        public MainForm urn { get; set; }

        public virtual void egr() { }

        public virtual bool egs() => true;

        public virtual void egt() { }

        public virtual bool egu() => true;

        public virtual void egv() { }

        public virtual void egw() { }

        public virtual void egn(Collection<MenuEntry> items) { }
    }

    public static class PageRegistry
    {
        private static List<PageControl> pages;

        // The pages in title bar order, created once; the first is shown at start.
        public static List<PageControl> dvm() => pages ?? (pages = new List<PageControl> { new LoggerForm(), new PageEditorForm(), new TagEditorForm() });
    }
}

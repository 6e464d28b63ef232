namespace Core
{
    /// <summary>A built-in catalogue: a title, a note and its entries.</summary>
    public class CatalogBase
    {
        private string title;
        private string note;
        private XmlItemList entries = new XmlItemList();

        public XmlItemList Entries() => entries;

        protected void SetTitle(string text) => title = text;

        protected void SetEntries(XmlItemList list) => entries = list;

        protected void SetNote(string text) => note = text;
    }
}

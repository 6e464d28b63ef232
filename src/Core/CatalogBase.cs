namespace Core
{
    /// <summary>A built-in catalogue: a title, a note and its entries.</summary>
    public class CatalogBase
    {
        private string title;
        private string note;
        private XmlItemList entries = new XmlItemList();

        public XmlItemList Entries() => entries;

        protected void hxp(string text) => title = text;

        protected void hxp(XmlItemList list) => entries = list;

        protected void hxq(string text) => note = text;
    }
}

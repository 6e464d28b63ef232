using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Core
{
    /// <summary>
    /// One item (test result) of the device. The request is the item's index as the command; the
    /// reply lists the item's fields (name, description, ...), and an empty reply means there is no
    /// item at that index.
    /// </summary>
    public class Item
    {
        private readonly string[] fields;

        private Item(string[] fields)
        {
            this.fields = fields;
        }

        public static Item Load(DeviceClient owner, int index)
        {
            App.Hosting.Message reply = owner.ExchangeByName(index.ToString(CultureInfo.InvariantCulture), 1);
            return string.IsNullOrEmpty(reply.GetText()) ? null : new Item(reply.GetFields().ToArray()) { index = index };
        }

        private string Field(int index) => index < fields.Length ? fields[index] : string.Empty;
        public string GetName() => Field(0);
        public string GetDescription() => Field(1);

        // The test result: the item's index orders the report; the fields after the name and the
        // description are the failed flag, four texts and then one part per field.
        private int index;
        public int GetIndex() => index;
        public bool IsFailed() => bool.TryParse(Field(2), out bool failed) && failed;
        public string hml() => Field(3);
        public string hmm() => Field(4);
        public string hmn() => Field(5);
        public string hmo() => Field(6);
        public IEnumerable<ItemPart> GetParts() => fields.Skip(7).Select(text => new ItemPart(text));

        public class ItemPart
        {
            private readonly string text;
            public ItemPart(string text) => this.text = text;
            public string GetText() => text;
        }
    }
}

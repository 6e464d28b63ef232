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
            return string.IsNullOrEmpty(reply.GetText()) ? null : new Item(reply.GetFields().ToArray());
        }

        private string Field(int index) => index < fields.Length ? fields[index] : string.Empty;
        public string GetName() => Field(0);
        public string GetDescription() => Field(1);
    }
}

/*
 * Two XML-backed lists with fixed element names: ProfileList holds NumericSetting items, ValueList
 * holds CompositeSetting items. Each Load builds items directly from matching child elements
 * rather than through the base class's reflective path. Save wraps each item's own output in an
 * element named after the list.
 */
using System.Linq;
using System.Xml.Linq;
using App;
using App.Model;

namespace Core
{
    public class ProfileList : XmlList<NumericSetting>
    {
        public ProfileList()
        : base(StringTable.GetString1084())
        {
        }
        public ProfileList(XElement element)
        : base(StringTable.GetString1084())
        {
            Load(element);
        }
        public override void Load(XElement element)
        {
            // Clearing first makes a second Load replace the items instead of adding to them.
            Items.Clear();
            Items.AddRange(element.Elements(StringTable.nor()).Select(child => new NumericSetting(child)));
        }
        public override XElement Save() => new XElement(StringTable.GetString1084(), Items.Select(setting => setting.Save()));
    }


    public class ValueList : XmlList<CompositeSetting>
    {
        public ValueList(XElement element)
        : base(StringTable.GetString958())
        {
            Load(element);
        }
        public override void Load(XElement element)
        {
            Items.Clear();
            Items.AddRange(element.Elements(StringTable.GetString959()).Select(child => new CompositeSetting(child)));
        }
        public override XElement Save() => new XElement(StringTable.GetString958(), Items.Select(setting => setting.Save()));
    }
}

using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace App.Model
{
    /// <summary>
    /// A named group of numeric settings, one child element each.
    /// </summary>
    public class CompositeSetting : SettingBase
    {
        public List<NumericSetting> Parts { get; } = new List<NumericSetting>();

        public CompositeSetting(XElement element)
        {
            Load(element);
        }
        public override void Load(XElement element)
        {
            Name = element.Attribute(StringTable.CachedText39()).Value;
            Parts.Clear();
            Parts.AddRange(element.Elements(StringTable.nor()).Select(child => new NumericSetting(child)));
        }
        public override XElement Save() => new XElement(StringTable.GetString959(), new XAttribute(StringTable.CachedText39(), Name), Parts.Select(part => part.Save()));
    }
}

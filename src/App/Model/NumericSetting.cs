using System.Xml;
using System.Xml.Linq;

namespace App.Model
{
    /// <summary>
    /// A named number, stored as the name and value attributes of one element.
    /// </summary>
    public class NumericSetting : SettingBase
    {
        public double Value { get; set; }

        public NumericSetting(XElement element)
        {
            Load(element);
        }
        public override void Load(XElement element)
        {
            Name = element.Attribute(StringTable.CachedText39()).Value;
            Value = XmlConvert.ToDouble(element.Attribute(StringTable.CachedText281()).Value);
        }
        public override XElement Save() => new XElement(StringTable.nor(), new XAttribute(StringTable.CachedText39(), Name), new XAttribute(StringTable.CachedText281(), XmlConvert.ToString(Value)));
    }
}

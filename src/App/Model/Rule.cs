/*
 * Holds a rule's name, second name and value, read from XML attributes in Load and written back by
 * Save; ToSettingData packs the three into a Reading with no unit.
 */
using System.Xml.Linq;
using Configuration;
using Core;

namespace App.Model
{
    public class Rule : SettingBase
    {
        private string name2;
        private string valueText;

        public string Name2 => name2;
        protected void SetName2(string text) => name2 = text;
        public string Value => valueText;
        protected void SetValue(string text) => valueText = text;
        public Reading ToSettingData => new Reading(Name, Name2, Value, ReadingUnit.None);
        public Rule(XElement element)
        {
            name2 = string.Empty;
            valueText = string.Empty;
            // Fields start empty, then Load fills them from the element before the constructor
            // returns.
            Load(element);
        }
        public override void Load(XElement element)
        {
            // The Name and Name2 attributes must be present, or .Value runs on null and throws;
            // only the value attribute falls back to a default text.
            Name = element.Attribute(StringTable.CachedText39()).Value;
            SetName2(element.Attribute(StringTable.CachedText280()).Value);
            SetValue(element.Attribute(StringTable.CachedText281())?.Value ?? StringTable.CachedText84());
        }
        public override XElement Save()
        {
            // Save names the element with the same text that RuleList.Load matches on, so saved
            // rules reload as list children.
            var element = new XElement(StringTable.CachedText280());
            element.SetAttributeValue(StringTable.CachedText39(), Name);
            element.SetAttributeValue(StringTable.CachedText280(), Name2);
            element.SetAttributeValue(StringTable.CachedText281(), Value);
            return element;
        }
    }
}

/*
 * Builds Rule items directly from children carrying the element name Rule.Save writes, so a saved
 * list reloads; Save wraps all rules under the list name.
 */
using System.Linq;
using System.Xml.Linq;
using App;
using App.Model;

namespace Core
{
    public class RuleList : XmlList<Rule>
    {
        public RuleList()
        : base(StringTable.CachedText259())
        {
        }
        public RuleList(XElement element)
        : base(StringTable.CachedText259())
        {
            Load(element);
        }
        public override void Load(XElement element)
        {
            Items.Clear();
            Items.AddRange(element.Elements(StringTable.CachedText280()).Select(child => new Rule(child)));
        }
        public override XElement Save() => new XElement(StringTable.CachedText259(), Items.Select(rule => rule.Save()));
    }
}

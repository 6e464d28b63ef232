using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Core;

namespace App.Model
{
    /// <summary>
    /// Generic XML-backed list; T0 must have a constructor taking an XElement, since Load creates
    /// items through reflection.
    /// </summary>
    public class XmlList<T0> : SettingBase, IEnumerable<T0>
    where T0 : SettingBase
    {
        private readonly List<T0> items;
        private string elementName;

        public XmlList(string name)
        {
            items = new List<T0>();
            // Stays unset (null) until a subclass calls SetElementName, so the base Load matches
            // no children until then.
            elementName = null;
            Name = name;
        }
        public List<T0> Items => items;
        public string ElementName => elementName;
        protected void SetElementName(string name) => elementName = name;
        public IEnumerator<T0> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => ((IEnumerable)Items).GetEnumerator();
        public override void Load(XElement element)
        {
            Items.Clear();
            // Activator throws at runtime if T0 has no public constructor accepting an XElement.
            var loaded = element.Elements(ElementName).Select(child => (T0)Activator.CreateInstance(typeof(T0), child));
            Items.AddRange(loaded);
        }
        public override XElement Save() => new XElement(Name, Items.Select(item => item.Save()));
        /// <summary>
        /// An index at or past Count returns null instead of throwing; a negative index still
        /// throws.
        /// </summary>
        public T0 this[int index] => index < Items.Count ? Items[index] : default(T0);
        public T0 FindByName(string name)
        {
            var matches = this.Where(item => item.Name == name);
            // Returns the first item whose Name matches exactly, or null when none match.
            return matches.Any() ? matches.First() : default(T0);
        }
    }
}

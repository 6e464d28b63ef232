using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Core;

namespace App.Model
{
    /// <summary>
    /// Generic XML-backed list; T must have a constructor taking an XElement, since Load creates
    /// items through reflection.
    /// </summary>
    public class XmlList<T> : SettingBase, IEnumerable<T>
    where T : SettingBase
    {
        private readonly List<T> items;
        private string elementName;

        public XmlList(string name)
        {
            items = new List<T>();
            // Stays unset (null) until a subclass calls SetElementName, so the base Load matches
            // no children until then.
            elementName = null;
            Name = name;
        }
        public List<T> Items => items;
        public string ElementName => elementName;
        protected void SetElementName(string name) => elementName = name;
        public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => ((IEnumerable)Items).GetEnumerator();
        public override void Load(XElement element)
        {
            Items.Clear();
            // Activator throws at runtime if T has no public constructor accepting an XElement.
            var loaded = element.Elements(ElementName).Select(child => (T)Activator.CreateInstance(typeof(T), child));
            Items.AddRange(loaded);
        }
        public override XElement Save() => new XElement(Name, Items.Select(item => item.Save()));
        /// <summary>
        /// An index at or past Count returns null instead of throwing; a negative index still
        /// throws.
        /// </summary>
        public T this[int index] => index < Items.Count ? Items[index] : default(T);
        public T FindByName(string name)
        {
            var matches = this.Where(item => item.Name == name);
            // Returns the first item whose Name matches exactly, or null when none match.
            return matches.Any() ? matches.First() : default(T);
        }
    }
}

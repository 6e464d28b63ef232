using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Configuration
{
    /// <summary>
    /// A named list of readings.
    /// </summary>
    public class ConfigSection
    {
        private string name;
        private readonly List<Reading> readings = new List<Reading>();

        public ConfigSection(string name)
        {
            this.name = name;
        }

        public ConfigSection(string name, Reading[] readings) : this(name)
        {
            this.readings.AddRange(readings);
        }

        public string GetName() => name;
        public void SetName(string name) => this.name = name;
        public void Add(Reading reading) => readings.Add(reading);
        public int Count() => readings.Count;
        public Reading GetAt(int index) => readings[index];

        /// <summary>
        /// Sets the reading of its name: replaces the one held under that name, or adds it.
        /// </summary>
        public void Set(Reading reading)
        {
            int index = readings.FindIndex(r => r.GetName() == reading.GetName());
            if (index < 0) readings.Add(reading); else readings[index] = reading;
        }

        /// <summary>
        /// The section as a report row: its name and its readings' names lead the row, and each
        /// record adds its readings' values.
        /// </summary>
        public object RowName() => name;
        public object ReadingNames() => readings.Select(r => r.GetName()).ToArray();
        public object ReadingValues() => readings.Select(r => r.GetText()).ToArray();

        /// <summary>
        /// The readings whose names start with the tag, as a new section of the same name.
        /// </summary>
        public ConfigSection Filter(string tag) => new ConfigSection(name, readings.Where(r => r.GetName().StartsWith(tag)).ToArray());

        /// <summary>
        /// Adds one reading per child element: the element name is the reading name, its text the
        /// value.
        /// </summary>
        public void Load(XElement element)
        {
            foreach (XElement child in element.Elements()) Add(new Reading(child.Name.LocalName, child.Value, ReadingUnit.None));
        }
    }
}

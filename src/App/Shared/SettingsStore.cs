using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace App.Shared
{
    /// <summary>
    /// Values kept by section and key in a settings file. One call either saves the value or, when
    /// loading, replaces it with the stored one; a value never stored keeps its default.
    /// </summary>
    public class SettingsStore
    {
        private static readonly DataContractSerializer serializer = new DataContractSerializer(typeof(Dictionary<string, Dictionary<string, string>>));
        private readonly string path;
        private readonly Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>();

        public SettingsStore(string path)
        {
            this.path = path;
            if (File.Exists(path))
                using (var stream = File.OpenRead(path))
                    sections = (Dictionary<string, Dictionary<string, string>>)serializer.ReadObject(stream);
        }

        // The unnamed section.
        public static string DefaultSection() => string.Empty;

        public void Exchange<T>(bool save, string section, string key, ref T value)
        {
            var converter = TypeDescriptor.GetConverter(typeof(T));
            if (!sections.TryGetValue(section, out var values))
                sections[section] = values = new Dictionary<string, string>();
            if (save)
            {
                values[key] = converter.ConvertToInvariantString(value);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (var stream = File.Create(path))
                    serializer.WriteObject(stream, sections);
            }
            else if (values.TryGetValue(key, out var text))
                value = (T)converter.ConvertFromInvariantString(text);
        }

        // The check state of the box is the value; the property names it.
        public void Exchange(bool save, string section, string key, CheckBox control, string property)
        {
            var value = control.Checked;
            Exchange(save, section, key, ref value);
            control.Checked = value;
        }

        public void Exchange(bool save, string section, string key, RadioButton control)
        {
            var value = control.Checked;
            Exchange(save, section, key, ref value);
            control.Checked = value;
        }
    }
}

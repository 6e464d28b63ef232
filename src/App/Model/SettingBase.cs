using System.Xml.Linq;

namespace App.Model
{
    /// <summary>
    /// Named setting that reads itself from and writes itself to one XML element.
    /// </summary>
    public abstract class SettingBase
    {
        public string Name { get; set; }
        public abstract void Load(XElement element);
        public abstract XElement Save();
    }
}

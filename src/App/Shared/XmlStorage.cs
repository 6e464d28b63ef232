using System;
using System.Linq;
using System.Xml.Linq;

namespace App.Shared
{
    /// <summary>
    /// Files of the pages: the document is kept under a root element of the caller's name, which
    /// carries the caller's key, so a file written with another name or key is refused.
    /// </summary>
    public static class XmlStorage
    {
        public static bool TryLoad(string path, string name, uint key, out XDocument document)
        {
            document = null;
            try
            {
                XElement root = XDocument.Load(path).Root;
                if (root.Name.LocalName != name || (string)root.Attribute(name) != key.ToString()) return false;
                document = new XDocument(root.Elements().Single());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static void Save(XDocument document, string path, string name, uint key)
        {
            new XDocument(new XElement(name, new XAttribute(name, key.ToString()), document.Root)).Save(path);
        }
    }

    public static class XmlFormatter
    {
        public static string ToCompactXml(string xml) => XDocument.Parse(xml).ToString(SaveOptions.DisableFormatting);

        public static string ToFormattedXml(string xml) => XDocument.Parse(xml).ToString();
    }
}

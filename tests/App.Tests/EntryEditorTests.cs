using System.IO;
using System.Xml.Linq;
using App.Shared;
using Xunit;

namespace App.Tests
{
    public class EntryEditorTests
    {
        private static string TempFile() => Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        [Fact]
        public void PageFileReadsBackAndOtherFilesAreRefused()
        {
            string path = TempFile(), other = TempFile();
            XDocument document = new XDocument(new XElement(StringTable.CachedText48(), new XElement(StringTable.nle(), StringTable.CachedText1())));
            XmlStorage.Save(document, path, StringTable.CachedText0(), 117971333u);

            Assert.True(XmlStorage.TryLoad(path, StringTable.CachedText0(), 117971333u, out XDocument read));
            Assert.Equal(StringTable.CachedText1(), read.Root.Element(StringTable.nle()).Value);
            // Another page's key, a plain XML file and a file that is no XML are all refused.
            Assert.False(XmlStorage.TryLoad(path, StringTable.CachedText0(), 637802872u, out read));
            document.Save(other);
            Assert.False(XmlStorage.TryLoad(other, StringTable.CachedText0(), 117971333u, out read));
            File.WriteAllText(other, StringTable.CachedText1());
            Assert.False(XmlStorage.TryLoad(other, StringTable.CachedText0(), 117971333u, out read));
        }
    }
}

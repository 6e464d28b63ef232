using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using App.Model;
using Configuration;
using Core;
using Xunit;

namespace App.Tests
{
    public class DocumentTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public DocumentTests() => Directory.CreateDirectory(dir);

        public void Dispose() => Directory.Delete(dir, true);

        private static XElement Setting(string elementName, string name, double value) =>
            new XElement(elementName, new XAttribute(StringTable.CachedText39(), name), new XAttribute(StringTable.CachedText281(), value));

        // Job 6: the setting lists read and write their XML.
        [Fact]
        public void SettingListsRoundTripTheirXml()
        {
            var profiles = new ProfileList(new XElement(StringTable.GetString1084(), Setting(StringTable.nor(), StringTable.CachedText565(), 1.5), Setting(StringTable.nor(), StringTable.CachedText566(), -2)));
            var again = new ProfileList(profiles.Save());
            Assert.Equal(new[] { 1.5, -2 }, again.Select(p => p.Value));
            Assert.Equal(-2, again.FindByName(StringTable.CachedText566()).Value);
            Assert.Null(again[2]);

            var composite = new XElement(StringTable.GetString959(), new XAttribute(StringTable.CachedText39(), StringTable.CachedText565()), Setting(StringTable.nor(), StringTable.CachedText566(), 3));
            var values = new ValueList(new ValueList(new XElement(StringTable.GetString958(), composite)).Save());
            Assert.Equal(3, values.Single().Parts.Single().Value);

            var rule = new XElement(StringTable.CachedText280(), new XAttribute(StringTable.CachedText39(), StringTable.CachedText565()), new XAttribute(StringTable.CachedText280(), StringTable.CachedText566()));
            var rules = new RuleList(new RuleList(new XElement(StringTable.CachedText259(), rule)).Save());
            Assert.Equal(StringTable.CachedText566(), rules.Single().Name2);
            Assert.Equal(StringTable.CachedText84(), rules.Single().Value);

            var thresholds = new ThresholdList { new Threshold(StringTable.CachedText565(), 0.5, 2.25) };
            var read = new ThresholdList(thresholds.ToElement());
            Assert.Equal(2.25, read.Find(StringTable.CachedText565()).UpperBound());
            Assert.Equal(0.5, read.Single().LowerBound());
            Assert.Null(read.Find(StringTable.CachedText566()));
        }

        // Job 7: a small monochrome image, its point and bit data, its text renderings, saved again.
        [Fact]
        public void MonochromeImageLoadsConvertsAndSaves()
        {
            string path = Path.Combine(dir, Path.GetRandomFileName());
            using (var bitmap = new Bitmap(10, 3))
            {
                using (var g = Graphics.FromImage(bitmap)) g.Clear(Color.Black);
                bitmap.SetPixel(3, 1, Color.White);
                bitmap.SetPixel(9, 2, Color.White);
                bitmap.Save(path, ImageFormat.Png);
            }
            var matrix = PixelMatrix.LoadFromFile(path);
            Assert.Equal(new[] { new Point(3, 1), new Point(9, 2) }, matrix.Points());
            Assert.Equal(new byte[] { 2, 0, 10, 3, 3, 1, 9, 2 }, matrix.ToByteList());
            Assert.Equal(new byte[] { 0, 0x20, 0, 0x20 }, matrix.PackBits());
            string title = Path.GetFileName(path);
            Assert.Contains(title, matrix.BuildHtmlDocument(title));
            Assert.Contains(title, matrix.BuildSvgDocument(title));
            Assert.Contains(title, matrix.BuildTextDocument(title));

            string copy = Path.Combine(dir, Path.GetRandomFileName(), Path.GetFileName(path));
            matrix.SaveImage(copy, ImageFormat.Png);
            Assert.Equal(matrix.Points(), PixelMatrix.LoadFromFile(copy).Points());
        }

        [Fact]
        public void ImageLargerThanTheDisplayIsRefused()
        {
            string path = Path.Combine(dir, Path.GetRandomFileName());
            using (var bitmap = new Bitmap(129, 64)) bitmap.Save(path, ImageFormat.Png);
            Assert.Throws<Exception>(() => PixelMatrix.LoadFromFile(path));
        }
    }
}

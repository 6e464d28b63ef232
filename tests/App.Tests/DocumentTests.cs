using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using App.Hosting;
using App.Imaging;
using App.Model;
using App.Ports;
using App.Shared;
using Configuration;
using Core;
using DeviceSimulator;
using Xunit;

namespace App.Tests
{
    public class DocumentTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public DocumentTests() => Directory.CreateDirectory(dir);

        public void Dispose() => Directory.Delete(dir, true);

        private static DeviceClient Client(Listener device)
        {
            var client = new DeviceClient("127.0.0.1:" + device.Port, 1000000);
            client.Start();
            return client;
        }

        private static RowTableCollection Read(ComponentBase document, string file) => (RowTableCollection)document.CreateReader().Read(file);

        // Job 1: one block per device item with its pass or fail colour, the overall status, saved
        // in the report folder.
        [Fact]
        public void TestResultReportListsItemsAndOverallStatus()
        {
            using (var device = Simulator.Listen("link", 0))
            {
                var items = ((LinkDevice)device.Device).Items;
                items.Clear();
                items.Add(string.Join(",", StringTable.CachedText565(), StringTable.CachedText566(), bool.TrueString, "1", "2", "3", "4", StringTable.CachedText567()));
                items.Add(string.Join(",", StringTable.CachedText568(), StringTable.CachedText569(), bool.FalseString));
                DeviceClient client = Client(device);
                client.GetItems().Rescan();
                string file = TestResultReport.BuildFilePath(client);
                var report = new TestResultReport(null, file);
                report.PopulateResults(client.GetItems());
                report.Dispose();
                try
                {
                    RowTable table = Read(report, file).Table(StringTable.otu());
                    Cell status = table.CellByName(StringTable.sqw());
                    Assert.Equal(StringTable.uhe(), status.Value);
                    Assert.Equal(Color.Red.ToArgb(), status.Color.ToArgb());
                    Cell first = table.CellByName(StringTable.uhb());
                    Assert.Equal(Color.Red.ToArgb(), first.Color.ToArgb());
                    Assert.Equal(StringTable.uhe(), table.CellAt(first.Row(), status.Column()).Value);
                    Cell second = ((System.Collections.Generic.List<Cell>)table.Cells()).Single(c => c.Column() == first.Column() && (c.Value as string)?.Contains(StringTable.CachedText568()) == true);
                    Assert.Equal(StringTable.uhd(), table.CellAt(second.Row(), status.Column()).Value);
                    Assert.Equal(Color.DarkGreen.ToArgb(), table.CellAt(second.Row(), status.Column()).Color.ToArgb());
                }
                finally { File.Delete(file); }
            }
        }

        private sealed class Report : DocumentBase
        {
            public Report(IContainer container) : base(container, null) { }
        }

        // Job 2: summary fields, record and detail rows, documents made from a file or a resource,
        // and the expiry check.
        [Fact]
        public void DocumentFillsFieldsAndRowsAndExpires()
        {
            string template = Path.Combine(dir, Path.GetRandomFileName());
            using (var blank = new DocumentBase(null, template))
            {
                blank.Tables().Table(StringTable.srl()).CellByName(DocumentBase.ColumnTitleKey());
            }
            string file = Path.Combine(dir, Path.GetRandomFileName());
            var section = new ConfigSection(StringTable.CachedText566(), new[] { new Reading(StringTable.CachedText567(), 3, ReadingUnit.None) });
            var next = new ConfigSection(StringTable.CachedText566(), new[] { new Reading(StringTable.CachedText567(), 5, ReadingUnit.None) });
            var doc = new DocumentBase(null, file, File.ReadAllBytes(template));
            doc.Title(StringTable.CachedText565());
            doc.WriteSummary(null, null);
            doc.AddDetailRow(section);
            doc.AddDetailRow(next);
            doc.AddRecordEntry(StringTable.CachedText568(), section);
            doc.AddRecordEntry(StringTable.CachedText568(), next);
            doc.Dispose();

            RowTableCollection saved = Read(doc, file);
            Assert.Equal(StringTable.CachedText565(), saved.Table(StringTable.srl()).CellByName(DocumentBase.ColumnTitleKey()).Value);
            Cell detail = saved.Table(StringTable.srk()).CellByName(StringTable.ofy());
            Assert.Equal(StringTable.CachedText566(), detail.Value);
            // The two leading values, the total (the latest value), then one cell per row.
            Cell total = detail.Below().Below();
            string[] three = { DecimalFormatter.Format(3) }, five = { DecimalFormatter.Format(5) };
            Assert.Equal(five, total.Value);
            Assert.Equal(three, total.Below().Value);
            Assert.Equal(five, total.Below().Below().Value);
            Cell record = saved.Table(StringTable.CachedText568()).CellByName(StringTable.ofy()).Below().Below();
            Assert.Equal(three, record.Value);
            Assert.Equal(five, record.Below().Value);

            string copy = Path.Combine(dir, Path.GetRandomFileName());
            Report fromFile = DocumentBase.CreateFromFile<Report>(null, copy, file);
            Assert.Equal(copy, fromFile.kxj());
            Assert.Equal(StringTable.CachedText565(), fromFile.Tables().Table(StringTable.srl()).CellByName(DocumentBase.ColumnTitleKey()).Value);
            Assert.ThrowsAny<IOException>(() => DocumentBase.CreateFromFile<Report>(null, copy, file));
            Report fromResource = DocumentBase.CreateFromResource<Report>(null, typeof(DocumentTests), "BlankDocument", Path.Combine(dir, Path.GetRandomFileName(), Path.GetRandomFileName()));
            Assert.Empty(fromResource.Tables());

            Assert.False(fromFile.IsExpired(3600));
            Assert.True(fromFile.IsExpired(-60));
            fromFile.Dispose();
            Assert.False(File.Exists(copy));
        }

        private static XElement Named(string element, string name, params object[] content) => new XElement(element, new XAttribute(StringTable.CachedText39(), name), content);

        // Job 3: save a profile, load it by name, check its name, read its sections, apply it to a
        // device's memory map.
        [Fact]
        public void ProfileSavesLoadsChecksAndApplies()
        {
            string key = Path.GetRandomFileName(), name = StringTable.CachedText565(), item = StringTable.GetString1007();
            XElement merged = new XElement(StringTable.CachedText567(), 7);
            var profile = new XDocument(new XElement(StringTable.CachedText48(),
                new XElement(StringTable.ngx(), name),
                new XElement(StringTable.oup(), new XElement(StringTable.CachedText566(), name)),
                new XElement(StringTable.oxt(), Named(StringTable.oxu(), name, new XAttribute(StringTable.CachedText280(), 42))),
                new XElement(StringTable.oxy(), new Threshold(name, 1, 2).ToElement()),
                new XElement(StringTable.nlh(), Named(StringTable.nli(), name, Named(StringTable.CachedText568(), name, new XAttribute(StringTable.ovf(), 0), new XAttribute(StringTable.ovg(), 10)))),
                Named(StringTable.CachedText37(), item, merged)));
            new ProfileDocument().SaveDocument(key, profile);

            var loaded = new ProfileDocument();
            loaded.ApplyFile(key);
            Assert.Throws<Exception>(() => new ProfileDocument().ApplyFile(Path.GetRandomFileName()));
            loaded.ValidateAgainst(key, name);
            loaded.VerifyName(name);
            Assert.Throws<Exception>(() => loaded.VerifyName(StringTable.CachedText566()));
            Assert.Equal(42, loaded.IntVariables.GetValue(name));
            Assert.Equal(2, loaded.Settings.Find(name).UpperBound());
            Assert.True(loaded.ContainsAnyVariant(new[] { name }, StringTable.CachedText566()));
            Assert.Equal(ParameterFlags.Invalid, loaded.AddLongParameter(name, name, 11).Flags());
            Assert.Equal(ParameterFlags.None, loaded.AddLongParameter(name, name, 10).Flags());

            using (var device = Simulator.Listen("link", 0))
            {
                var files = ((LinkDevice)device.Device).Files;
                string fileName = item + "." + StringTable.GetString1009();
                files.Add(new[] { fileName, "100", new XElement(StringTable.CachedText48(), new XElement(StringTable.CachedText567(), 1)).ToString() });
                DeviceClient client = Client(device);
                Assert.Equal(new[] { item }, loaded.ApplyAll(client));
                Assert.Equal(merged.ToString(), XElement.Parse(files.Single(f => f[0] == fileName)[2]).Elements().Single().ToString());
                // Strict mode refuses a name the profile or the map lacks; otherwise it is skipped.
                Assert.Empty(loaded.ApplyEntries(client, new[] { name }, false));
                Assert.Throws<Exception>(() => loaded.ApplyEntries(client, new[] { name }, true));
            }
        }

        // Job 4: an update-channel entry read and written, and whether an update applies.
        [Fact]
        public void UpdateChannelDecidesWhetherAnUpdateApplies()
        {
            XElement entry = new XElement(ChannelSettings.ElementName(),
                new XAttribute(StringTable.CachedText16(), StringTable.CachedText565()), new XAttribute(StringTable.ovi(), "2.0.0"),
                new XAttribute(StringTable.ovj(), bool.TrueString), new XAttribute(StringTable.ovk(), bool.FalseString), new XAttribute(StringTable.ovl(), bool.FalseString),
                new XAttribute(StringTable.ovm(), StringTable.CachedText566()), new XAttribute(StringTable.nqh(), DeviceClient.GetResumeCommand()));
            var channel = new ChannelSettings(entry);
            XElement written = new ChannelSettings(channel.ToElement()).ToElement();
            Assert.Equal(StringTable.CachedText566(), written.Attribute(StringTable.ovm()).Value);
            Assert.Equal("2.0.0", written.Attribute(StringTable.ovi()).Value);
            Assert.False(channel.IsChangedFrom("2.0.0"));

            using (var device = Simulator.Listen("link", 0))
            {
                DeviceClient client = Client(device);
                client.GetSession().ReadName();
                Assert.True(channel.NeedsUpdateForEnvironment(client));
                ((LinkDevice)device.Device).Version = "2.0.0";
                client.GetSession().ReadName();
                Assert.False(channel.NeedsUpdateForEnvironment(client));
            }
            // A disabled entry reports no change.
            entry.SetAttributeValue(StringTable.ovj(), bool.FalseString);
            Assert.False(new ChannelSettings(entry).IsChangedFrom("1.0.0"));
            // A platform that is not one of the device's two modes is refused.
            entry.SetAttributeValue(StringTable.nqh(), StringTable.CachedText567());
            Assert.Throws<Exception>(() => new ChannelSettings(entry));
        }

        // Job 5: files exported into the export directory.
        [Fact]
        public void ExportCopiesFilesIntoTheExportDirectory()
        {
            string source = Path.Combine(dir, Path.GetRandomFileName());
            File.WriteAllText(source, StringTable.CachedText565());
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try
            {
                ExportHelpers.ExportBySevenCharPrefix(StringTable.CachedText565() + StringTable.CachedText566(), source);
                string prefix = (StringTable.CachedText565() + StringTable.CachedText566()).Substring(0, 7);
                Assert.Equal(StringTable.CachedText565(), File.ReadAllText(Path.Combine(ExportHelpers.GetExportDirectory(), prefix, Path.GetFileName(source))));
                Assert.Throws<ArgumentOutOfRangeException>(() => ExportHelpers.ExportByShortPrefix(string.Empty, source));
            }
            finally { Environment.CurrentDirectory = cwd; }
        }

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

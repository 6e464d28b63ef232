using System.Drawing;
using System.IO;
using App.Shared;
using Xunit;

namespace App.Tests
{
    public class ShellTests
    {
        static string TempFile() => Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), Path.GetRandomFileName());

        [Fact]
        public void SettingsAreKeptAndReadBackByANewStore()
        {
            var path = TempFile();
            var size = new Size(640, 480);
            var flag = true;
            uint rate = 9600;
            var first = new SettingsStore(path);
            first.Exchange(true, StringTable.piv(), StringTable.pit(), ref size);
            first.Exchange(true, StringTable.piv(), StringTable.pir(), ref flag);
            first.Exchange(true, SettingsStore.DefaultSection(), StringTable.CachedText68(), ref rate);

            Size readSize = Size.Empty;
            var readFlag = false;
            uint readRate = 0;
            var second = new SettingsStore(path);
            second.Exchange(false, StringTable.piv(), StringTable.pit(), ref readSize);
            second.Exchange(false, StringTable.piv(), StringTable.pir(), ref readFlag);
            second.Exchange(false, SettingsStore.DefaultSection(), StringTable.CachedText68(), ref readRate);
            Assert.Equal(size, readSize);
            Assert.True(readFlag);
            Assert.Equal(9600u, readRate);
        }

        [Fact]
        public void AValueNeverStoredKeepsItsDefault()
        {
            var value = new Point(3, 4);
            new SettingsStore(TempFile()).Exchange(false, StringTable.piv(), StringTable.pis(), ref value);
            Assert.Equal(new Point(3, 4), value);
        }
    }
}

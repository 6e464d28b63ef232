using Xunit;

namespace App.Tests
{
    public class StringTableTests
    {
        [Fact]
        public void SlicesReadBackTheSameTokenAndDiffer()
        {
            Assert.Equal(StringTable.CachedText565(), StringTable.CachedText565());
            Assert.NotEqual(StringTable.CachedText565(), StringTable.CachedText566());
        }
    }
}

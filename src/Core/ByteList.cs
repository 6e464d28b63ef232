/*
 * Wraps a List<byte> behind IList<byte> and passes every member straight to it, except Add and
 * Insert, which first check the count against MaxCount. It can also return its contents as UTF-8
 * text or as the result of HexCodec.Encode.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using App;
using App.Shared;

namespace Core
{
    /// <summary>
    /// Byte list whose Add and Insert refuse to grow past MaxCount, so a count taken from it fits
    /// in one byte, as FrameHeader writes it.
    /// </summary>
    public class ByteList :
        IList<byte>
    {
        /// <summary>
        /// Fixed cap of 255, the largest value one byte holds. FrameHeader.ExtraCount casts Count
        /// to byte and depends on this cap.
        /// </summary>
        public static int MaxCount() { return 255; }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<byte> items = new List<byte>();
        private List<byte> Items() { return items; }
        public byte this[int index]
        {
            get => Items()[index];
            set => Items()[index] = value;
        }
        public int Count { get => Items().Count; }
        public bool IsReadOnly { get => false; }
        public void Add(byte item)
        {
            // Equality is enough because only Add and Insert grow the list, one item at a time,
            // and both stop here. The indexer setter replaces an item in place. With 255 items, a
            // 256th Add throws before the list changes.
            if (MaxCount() == Count)
                throw new Exception(string.Format(StringTable.GetString1026(), MaxCount()));
            Items().Add(item);
        }
        public void Clear() => Items().Clear();
        public bool Contains(byte item) => Items().Contains(item);
        public void CopyTo(byte[] array, int arrayIndex) => Items().CopyTo(array, arrayIndex);
        public IEnumerator<byte> GetEnumerator() => Items().GetEnumerator();
        public int IndexOf(byte item) => Items().IndexOf(item);
        public void Insert(int index, byte item)
        {
            if (MaxCount() == Count)
                throw new Exception(string.Format(StringTable.GetString1026(), MaxCount()));
            Items().Insert(index, item);
        }
        public bool Remove(byte item) => Items().Remove(item);
        public void RemoveAt(int index) => Items().RemoveAt(index);
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => Items().GetEnumerator();
        /// <summary>
        /// Decodes the bytes as UTF-8, then replaces each occurrence of one StringTable string with
        /// another. Invalid byte sequences get Encoding.UTF8's replacement character instead of
        /// throwing.
        /// </summary>
        public string ToText() { return Encoding.UTF8.GetString(Items().ToArray()).Replace(StringTable.GetString1027(), StringTable.CachedText84()); }
        public string ToEncodedString() { return HexCodec.Encode(Items().ToArray()); }
    }
}

/*
 * Holds the bytes of one frame header and lays them out as a byte sequence. ToList emits the four
 * leading bytes, then a count byte followed by the extra bytes (only when ExtraBytes is
 * non-empty), and finally the last byte. ToEncodedString passes that sequence to HexCodec.Encode.
 * Kind is stored and exposed but takes no part in the layout.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using App.Shared;

namespace Core
{
    public class FrameHeader
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FrameKind kind;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte firstByte;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte secondByte;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte thirdByte;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte fourthByte;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte lastByte;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ByteList extraBytes = new ByteList();
        public FrameHeader(byte first, byte second, byte third, byte fourth, byte last)
        {
            SetFirstByte(first);
            SetSecondByte(second);
            SetThirdByte(third);
            SetFourthByte(fourth);
            SetLastByte(last);
        }
        public FrameKind Kind() { return kind; }
        public void SetKind(FrameKind value) { kind = value; }
        public byte FirstByte() { return firstByte; }
        public void SetFirstByte(byte value) { firstByte = value; }
        public byte SecondByte() { return secondByte; }
        public void SetSecondByte(byte value) { secondByte = value; }
        public byte ThirdByte() { return thirdByte; }
        public void SetThirdByte(byte value) { thirdByte = value; }
        public byte FourthByte() { return fourthByte; }
        public void SetFourthByte(byte value) { fourthByte = value; }
        public ByteList ExtraBytes() { return extraBytes; }
        /// <summary>
        /// The cast cannot lose bits because ByteList stops growing at 255 items.
        /// </summary>
        public byte ExtraCount() { return (byte)ExtraBytes().Count; }
        public byte LastByte() { return lastByte; }
        public void SetLastByte(byte value) { lastByte = value; }
        public List<byte> ToList()
        {
            List<byte> bytes = new List<byte>()
            {
                FirstByte(),
                SecondByte(),
                ThirdByte(),
                FourthByte(),
            };
            // With no extra bytes the count byte is left out entirely, so a header is 5 bytes
            // long, or 6 + n bytes with n extra bytes. For example, extras 0x10 and 0x20 give the
            // first four bytes, 2, 0x10, 0x20, then the last byte: 8 bytes in all.
            if (ExtraCount() != 0)
            {
                bytes.Add(ExtraCount());
                bytes.AddRange(ExtraBytes());
            }
            bytes.Add(LastByte());
            return bytes;
        }
        public string ToEncodedString() { return HexCodec.Encode(ToList().ToArray()); }
    }
}

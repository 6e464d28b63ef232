using System.Collections.Generic;
using System.Diagnostics;

namespace Core
{
    public class Packet
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FrameKind kind;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte typeByte;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte subtypeByte;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ByteList payload = new ByteList();
        /// <summary>
        /// The last byte is the subtype, the one before it is the type, and the rest is payload in
        /// order. This needs at least two bytes, and more than 255 payload bytes throw from
        /// ByteList.Add. Kind is left at its default.
        /// </summary>
        public Packet(List<byte> bytes)
        {
            SetSubtypeByte(bytes[bytes.Count - 1]);
            SetTypeByte(bytes[bytes.Count - 2]);
            for (int index = 0; index < bytes.Count - 2; index++)
                Payload().Add(bytes[index]);
        }
        public FrameKind Kind() { return kind; }
        public void SetKind(FrameKind value) { kind = value; }
        public byte TypeByte() { return typeByte; }
        public void SetTypeByte(byte value) { typeByte = value; }
        public byte SubtypeByte() { return subtypeByte; }
        public void SetSubtypeByte(byte value) { subtypeByte = value; }
        public ByteList Payload() { return payload; }
    }
}

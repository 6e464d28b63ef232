using System;
using System.Text;

namespace App.Shared
{
    /// <summary>
    /// Bytes as hex text, two digits a byte, as the device link carries binary data.
    /// </summary>
    public static class HexCodec
    {
        public static string Encode(byte[] data)
        {
            StringBuilder builder = new StringBuilder(data.Length * 2);
            foreach (byte b in data) builder.Append(b.ToString("X2"));
            return builder.ToString();
        }

        public static byte[] Decode(string hex)
        {
            byte[] data = new byte[hex.Length / 2];
            for (int i = 0; i < data.Length; i++) data[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            return data;
        }
    }
}

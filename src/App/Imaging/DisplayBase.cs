/*
 * Wraps a serial display device and exposes its settings and screen contents as properties and a
 * renderer. Each property call runs one named exchange through the inherited device client.
 * Getters parse the reply, and setters send a formatted value. The nested renderer asks for the
 * screen size, pulls hex-encoded rows until a reply is empty, then paints the decoded bytes into a
 * Bitmap. The bitmap can be scaled, inverted and given a border.
 */
using System.Diagnostics;
using System.Drawing;
using System.Collections.Generic;

using App.Shared;
using Core;

namespace App.Imaging
{
    /// <summary>
    /// Seri porttaki cihazın ekran ve zamanlama komutları.
    /// </summary>
    public abstract class DisplayBase : DeviceClient
    {
        /// <summary>
        /// Hidden from debugger windows, so inspecting an instance does not call the getter and
        /// start a device exchange. The same holds for the other properties below.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public long Frequency
        {
            get
            {
                // Every read asks the device again, and nothing is cached. The trailing 3 is
                // passed as is to the exchange helper.
                return ExchangeByName(StringTable.FrequencyReadKey(), 3).GetLong();
            }
            set
            {
                ExchangeLong(StringTable.FrequencyWriteKey(), value, 3);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public uint Interval
        {
            set
            {
                // The property is write-only, so no current value can be read back through it. The
                // number is turned into text with the table format before it is sent.
                ExchangeNamed(StringTable.IntervalWriteKey(), value.ToString(StringTable.IntervalFormat()), 3);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string Label
        {
            get
            {
                // This property is read-only and returns the reply's text as it is.
                return ExchangeByName(StringTable.LabelReadKey(), 3).GetText();
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public long Duration
        {
            get
            {
                // Like Frequency, each get or set is a fresh round trip to the device.
                return ExchangeByName(StringTable.DurationReadKey(), 3).GetLong();
            }
            set
            {
                ExchangeLong(StringTable.DurationWriteKey(), value, 3);
            }
        }

        /// <summary>
        /// It is readonly, so every constructor has to assign it. Both constructors bind it to this
        /// instance.
        /// </summary>
        public readonly BitmapRenderer Renderer;

        public DisplayBase()
        {
            Renderer = new BitmapRenderer(this);
        }

        /// <summary>
        /// Passes the container, port and timeout on to the base client and builds the renderer, as
        /// the parameterless constructor does.
        /// </summary>
        public DisplayBase(System.ComponentModel.IContainer container, string portName, uint timeout) : base(container, portName, timeout) { Renderer = new BitmapRenderer(this); }

        /// <summary>
        /// Cihazın ekran belleğini okuyup Image olarak oluşturan class.
        /// </summary>
        public class BitmapRenderer
        {
            /// <summary>
            /// The renderer issues its exchanges through this owning display.
            /// </summary>
            private readonly DisplayBase owner;

            internal BitmapRenderer(DisplayBase t) => owner = t;

            public void ClearDisplay() => owner.ExchangeByName(StringTable.ClearDisplayKey(), 1);

            /// <summary>
            /// The argument start is passed to DrawBitmap as the scale factor, so it is clamped
            /// there to 1..20.
            /// </summary>
            public Image RenderBitmap(int start = 1, bool negative = false, bool border = false)
            {
                // The size reply must hold at least two integers, width first and height second.
                List<int> r = owner.ExchangeByName(StringTable.BitmapSizeKey(), 1).GetIntegers();

                int w = r[0];
                int h = r[1];
                List<byte> mag = new List<byte>();

                // Row requests run with index 0, 1, 2 and so on, and stop at the first null or
                // empty reply. No more than 1000 rows are read.
                for (int i = 0; i < 1000; i++)
                {
                    string tag = owner.ExchangeByName(string.Format(StringTable.BitmapRowKeyFormat(), i), 1).GetText();

                    if (string.IsNullOrEmpty(tag))
                    {
                        break;
                    }

                    // The decoded bytes are added in request order, which gives the flat buffer
                    // that IsPixelSet indexes.
                    mag.AddRange(HexCodec.Decode(tag));
                }

                return DrawBitmap(w, h, mag, start, negative, border);
            }

            private static bool IsPixelSet(int x, int y, int width, int height, List<byte> list)
            {
                // Each byte holds a column of 8 vertical pixels, with the lowest bit on top. For
                // example, x=3, y=10 and width=128 give px = 3 + 1*128 = 131 and bit 1<<2 = 4.
                int px = x + (y / 8) * width;
                int py = 1 << (y & 7);

                // A short buffer is not an error: pixels past its end simply read as unset.
                if (px >= list.Count) return false;

                return (list[px] & py) != 0;
            }

            private Image DrawBitmap(int w, int h, List<byte> imag, int magn = 1, bool negative = false, bool border = false)
            {
                // The scale is clamped, so 0 becomes 1 and 25 becomes 20.
                if (1 > magn) magn = 1;
                if (20 < magn) magn = 20;

                // Normally the background is black and set pixels are white. Setting negative
                // swaps the two colours.
                Color imageColor = negative ? Color.White : Color.Black;
                Color magnColor = negative ? Color.Black : Color.White;
                SolidBrush fillBrush = new SolidBrush(magnColor);

                // Each device pixel becomes a magn×magn square. For example, 128×64 at magn 2
                // gives a 256×128 image.
                Bitmap image = new Bitmap(w * magn, h * magn);

                using (Graphics g = Graphics.FromImage(image))
                {
                    g.Clear(imageColor);

                    for (int y = 0; y < h; y++)
                    {
                        for (int x = 0; x < w; x++)
                        {
                            if (IsPixelSet(x, y, w, h, imag))
                            {
                                int rx = x * magn;
                                int ry = y * magn;
                                int rw = magn;
                                int rh = magn;
                                g.FillRectangle(fillBrush, rx, ry, rw, rh);
                            }
                        }
                    }
                }
                fillBrush.Dispose();

                // Without a border, the scaled image is returned as is.
                if (!border) return image;

                // The margin grows with the scale. For magn 2, Thick is 3, so a 256×128 image sits
                // inside a 262×134 frame.
                int Thick = 1 + magn;

                Bitmap borderImage = new Bitmap(image.Width + 2 * Thick, image.Height + 2 * Thick);
                using (Graphics g = Graphics.FromImage(borderImage))
                {
                    g.Clear(imageColor);

                    // The width and height are reduced by one so that the one-pixel outline fits
                    // inside the bitmap's last row and column.
                    Rectangle r = new Rectangle(0, 0, borderImage.Width - 1, borderImage.Height - 1);
                    using (Pen p = new Pen(magnColor))
                        g.DrawRectangle(p, r);
                    g.DrawImage(image, Thick, Thick);
                }
                // The scaled image has been copied into the framed one, so it is disposed here,
                // and only the framed bitmap goes back to the caller.
                image.Dispose();
                return borderImage;
            }

        }
    }
}

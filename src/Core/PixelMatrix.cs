/*
 * Keeps a two-colour image as width, height and a list of set pixel coordinates, and converts it
 * to and from bitmap files and generated text. LoadFromFile marks every pixel whose colour differs
 * from the top-left pixel, and SaveImage paints those points in the foreground colour over the
 * background. ToByteList and the HTML and SVG builders carry a count, width, height and one x,y
 * pair per point. PackBits and BuildTextDocument instead carry one bit per pixel. A version helper
 * and CellSet, a holder of four addresses, sit alongside.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using App;

namespace Core
{
	internal static class VersionHelper
	{
		internal const string Version = "6.03.052";

		/// <summary>
		/// Splits CachedText180() on dots and joins the first two pieces with CachedText181();
		/// fewer than two pieces throws IndexOutOfRangeException.
		/// </summary>
		internal static string BuildKey()
		{
			string[] parts = StringTable.CachedText180().Split(new char[1] { '.' });
			string result = parts[0] + StringTable.CachedText181() + parts[1];
			return result;
		}
	}
	public class PixelMatrix
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly int width;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly int height;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string sourcePath;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly List<Point> points = new List<Point>();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Color backgroundColor = Color.Black;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Color foregroundColor = Color.White;

		/// <summary>
		/// LoadFromFile rejects larger images, and both limits fit the single width and height
		/// bytes of ToByteList.
		/// </summary>
		public static int MaxWidth()
		{
			return 128;
		}

		public static int MaxHeight()
		{
			return 64;
		}

		public string BuildHtmlDocument(string title)
		{
			string text = StringTable.ofz() + Path.GetFileName(SourcePath()) + StringTable.nfg();
			text += string.Format(StringTable.oga(), Width(), Height(), PointCount());
			text += string.Format(StringTable.ogb(), DataLength());
			text += StringTable.ogc();
			text += StringTable.ogd();
			text += StringTable.oge();
			text += StringTable.ogf();
			// Point count split into low and high byte; example: 300 points give 44 and 1.
			int countLow = PointCount() % 256;
			int countHigh = PointCount() / 256;
			string data = string.Format(StringTable.ogg(), countLow, countHigh, Width(), Height());
			foreach (Point point in Points())
			{
				data += string.Format(StringTable.ogh(), point.X, point.Y);
			}
			text = text + StringTable.ogi() + title + StringTable.ogj();
			text = text + StringTable.ogk() + data + StringTable.ogl();
			return text;
		}

		/// <summary>
		/// Same header and point payload as BuildHtmlDocument; only the strings wrapped around the
		/// title and the data differ.
		/// </summary>
		public string BuildSvgDocument(string title)
		{
			string text = StringTable.ofz() + Path.GetFileName(SourcePath()) + StringTable.nfg();
			text += string.Format(StringTable.oga(), Width(), Height(), PointCount());
			text += string.Format(StringTable.ogb(), DataLength());
			text += StringTable.ogc();
			text += StringTable.ogd();
			text += StringTable.oge();
			text += StringTable.ogf();
			int countLow = PointCount() % 256;
			int countHigh = PointCount() / 256;
			string data = string.Format(StringTable.ogg(), countLow, countHigh, Width(), Height());
			foreach (Point point in Points())
			{
				data += string.Format(StringTable.ogh(), point.X, point.Y);
			}
			text = text + StringTable.ogm() + title + StringTable.ogn();
			text = text + StringTable.ogo() + data + StringTable.ogp();
			return text;
		}

		/// <summary>
		/// Counts here refer to PackBits bytes, not points, so the size line and the low and high
		/// bytes describe the packed payload.
		/// </summary>
		public string BuildTextDocument(string title)
		{
			string text = StringTable.ofz() + Path.GetFileName(SourcePath()) + StringTable.nfg();
			List<byte> packed = PackBits();
			text += string.Format(StringTable.oga(), Width(), Height(), PointCount());
			text += string.Format(StringTable.ogb(), packed.Count);
			text += StringTable.ogq();
			text += StringTable.ogd();
			text += StringTable.ogr();
			text += StringTable.ogs();
			text += StringTable.ogt();
			text += StringTable.ogu();
			int countLow = packed.Count % 256;
			int countHigh = packed.Count / 256;
			string data = string.Format(StringTable.ogg(), countLow, countHigh, Width(), Height());
			foreach (byte value in packed)
			{
				data += string.Format(StringTable.ogv(), value);
			}
			text = text + StringTable.ogm() + title + StringTable.ogn();
			text = text + StringTable.ogo() + data + StringTable.ogp();
			return text;
		}

		public List<byte> ToByteList()
		{
			List<byte> bytes = new List<byte>();
			// BitConverter uses machine byte order, low byte first on little-endian hardware, and
			// the cast keeps only the low 16 bits of the count; the list length always equals
			// DataLength().
			bytes.AddRange(BitConverter.GetBytes((ushort)PointCount()));
			bytes.Add((byte)Width());
			bytes.Add((byte)Height());
			foreach (Point point in Points())
			{
				bytes.Add((byte)point.X);
				bytes.Add((byte)point.Y);
			}
			return bytes;
		}

		public List<byte> PackBits()
		{
			// One bit per pixel rounded up to whole bytes, or none without points; example: 128x64
			// gives 1024 bytes.
			int byteCount = ((PointCount() <= 0) ? 0 : ((int)Math.Ceiling((double)Width() * Height() / 8.0)));
			byte[] bits = new byte[byteCount];
			foreach (Point point in Points())
			{
				// Bits run row by row, lowest bit first; example: width 10 and point (3,1) give
				// index 13, byte 1, mask 0x20.
				int index = point.Y * Width() + point.X;
				int byteIndex = index / 8;
				byte mask = (byte)(1 << index % 8);
				bits[byteIndex] = (byte)(bits[byteIndex] | mask);
			}
			// The result ends at the last byte holding a set bit, and an all-zero buffer becomes
			// empty; example: only point (0,0) yields the single byte 0x01.
			bits = TrimTrailingZeros(bits);
			return bits.ToList();
		}

		private static byte[] TrimTrailingZeros(byte[] data)
		{
			int zeroCount = data.Reverse().TakeWhile(value => value == 0).Count();
			return data.Take(data.Length - zeroCount).ToArray();
		}

		/// <summary>
		/// Throws when the image is wider than MaxWidth() or taller than MaxHeight(). Colours are
		/// not kept: the top-left pixel defines the background, so it is never a point, and points
		/// are listed row by row, left to right.
		/// </summary>
		public static PixelMatrix LoadFromFile(string path)
		{
			using Bitmap bitmap = (Bitmap)Image.FromFile(path);
			int width = bitmap.Width;
			int height = bitmap.Height;
			if (MaxWidth() < width | MaxHeight() < height)
			{
				string message = string.Format(StringTable.ogw(), MaxWidth(), MaxHeight(), width, height);
				throw new Exception(message);
			}
			Color pixel = bitmap.GetPixel(0, 0);
			List<Point> list = new List<Point>();
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					Color current = bitmap.GetPixel(x, y);
					if (current != pixel)
					{
						list.Add(new Point(x, y));
					}
				}
			}
			PixelMatrix matrix = new PixelMatrix(width, height, list);
			matrix.SetSourcePath(path);
			return matrix;
		}

		/// <summary>
		/// Points outside the bitmap make SetPixel throw. The image is encoded in memory before the
		/// file is opened, and FileMode.Create replaces any existing file.
		/// </summary>
		public void SaveImage(string path, ImageFormat format)
		{
			using Bitmap bitmap = new Bitmap(Width(), Height());
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(BackgroundColor());
			}
			IReadOnlyList<Point> array = Points();
			for (int i = 0; i < array.Count; i++)
			{
				Point point = array[i];
				bitmap.SetPixel(point.X, point.Y, ForegroundColor());
			}
			// A bare file name has an empty directory name and is saved in the current directory.
			string directoryName = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(directoryName)) Directory.CreateDirectory(directoryName);
			using (MemoryStream memoryStream = new MemoryStream())
			{
				bitmap.Save(memoryStream, format);
				using (FileStream fileStream = new FileStream(path, FileMode.Create))
				{
					memoryStream.WriteTo(fileStream);
				}
			}
		}

		[CompilerGenerated]
		public int Width()
		{
			return width;
		}

		[CompilerGenerated]
		public int Height()
		{
			return height;
		}

		[CompilerGenerated]
		public string SourcePath()
		{
			return sourcePath;
		}

		[CompilerGenerated]
		private void SetSourcePath(string value)
		{
			sourcePath = value;
		}

		[CompilerGenerated]
		public int PointCount()
		{
			return PointList().Count;
		}

		/// <summary>
		/// Matches the ToByteList length: four header bytes plus two per point, e.g. 10 points give
		/// 24.
		/// </summary>
		[CompilerGenerated]
		public int DataLength()
		{
			return 4 + 2 * PointCount();
		}

		[CompilerGenerated]
		private List<Point> PointList()
		{
			return points;
		}

		/// <summary>
		/// Returns the internal list itself under a read-only type, not a copy.
		/// </summary>
		[CompilerGenerated]
		public IReadOnlyList<Point> Points()
		{
			return PointList();
		}

		[CompilerGenerated]
		public Color BackgroundColor()
		{
			return backgroundColor;
		}

		[CompilerGenerated]
		public void SetBackgroundColor(Color value)
		{
			backgroundColor = value;
		}

		[CompilerGenerated]
		public Color ForegroundColor()
		{
			return foregroundColor;
		}

		[CompilerGenerated]
		public void SetForegroundColor(Color value)
		{
			foregroundColor = value;
		}

		/// <summary>
		/// Width and height are stored as given, unchecked against the limits or the points.
		/// </summary>
		public PixelMatrix(int width, int height, IEnumerable<Point> pixels)
		{
			this.width = width;
			this.height = height;
			PointList().AddRange(pixels);
		}
	}
	/// <summary>
	/// Holds four HexAddress values, each built by default or from a number and text pair.
	/// </summary>
	public class CellSet
	{
		public readonly HexAddress First;

		public readonly HexAddress Second;

		public readonly HexAddress Third;

		public readonly HexAddress Fourth;

		public CellSet()
		{
			First = new HexAddress();
			Second = new HexAddress();
			Third = new HexAddress();
			Fourth = new HexAddress();
		}

		public CellSet(int firstValue, string firstText, int secondValue, string secondText, int thirdValue, string thirdText, int fourthValue, string fourthText)
		{
			First = new HexAddress(firstValue, firstText);
			Second = new HexAddress(secondValue, secondText);
			Third = new HexAddress(thirdValue, thirdText);
			Fourth = new HexAddress(fourthValue, fourthText);
		}
	}
}

using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Configuration;

namespace Core
{
	/// <summary>
	/// A document made from template bytes: named tables of cells, saved to its file when the
	/// component is disposed. Empty or missing template bytes give a blank document whose tables
	/// are laid out as they are asked for.
	/// </summary>
	public class ComponentBase : Component
	{
		private string file;

		private RowTableCollection tables;

		private bool closed;

		private bool firstFlag;

		private bool secondFlag;

		public ComponentBase(IContainer container, string fileName, byte[] data, bool noEncryption)
		{
			container?.Add(this);
			file = fileName;
			tables = RowTableCollection.Read(data);
		}

		public ComponentBase(IContainer container, string fileName, string templatePath, bool noEncryption)
			: this(container, fileName, File.ReadAllBytes(templatePath), noEncryption)
		{
		}

		public ComponentBase(IContainer container, string fileName, Assembly assembly, string resourceName, bool noEncryption)
			: this(container, fileName, ReadResource(assembly, resourceName), noEncryption)
		{
		}

		private static byte[] ReadResource(Assembly assembly, string resourceName)
		{
			using (Stream stream = assembly.GetManifestResourceStream(resourceName))
			using (MemoryStream memory = new MemoryStream())
			{
				stream.CopyTo(memory);
				return memory.ToArray();
			}
		}

		public DocumentReader CreateReader() => new DocumentReader(this);

		/// <summary>Takes the tables read by CreateReader() as the document's content.</summary>
		public void SetTables(object value) => tables = (RowTableCollection)value;

		public void SetFirstFlag(bool value) => firstFlag = value;

		public void SetSecondFlag(bool value) => secondFlag = value;

		public RowTableCollection Tables() => tables;

		public string kxj() => file;

		internal void SetFile(string fileName) => file = fileName;

		/// <summary>Ends an expired document: its file is removed and it is not saved again.</summary>
		public void kxo()
		{
			closed = true;
			File.Delete(file);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && !closed && file != null)
			{
				closed = true;
				string directory = Path.GetDirectoryName(Path.GetFullPath(file));
				Directory.CreateDirectory(directory);
				File.WriteAllBytes(file, tables.ToBytes());
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>Reads a saved document file for SetTables.</summary>
	public class DocumentReader
	{
		private readonly ComponentBase owner;

		internal DocumentReader(ComponentBase owner)
		{
			this.owner = owner;
		}

		public object Read(string fileName)
		{
			owner.SetFile(fileName);
			return RowTableCollection.Read(File.ReadAllBytes(fileName));
		}
	}

	/// <summary>
	/// The named tables of a document, written in a plain binary form: the table count, then per
	/// table its name and cells (position, name, value, colour, style, width, merge span).
	/// </summary>
	public class RowTableCollection : IEnumerable<RowTable>
	{
		private readonly List<RowTable> tables = new List<RowTable>();

		/// <summary>A table the document lacks is added, empty, under that name.</summary>
		public RowTable Table(string name)
		{
			RowTable table = tables.FirstOrDefault(t => (string)t.Name() == name);
			if (table == null)
			{
				table = new RowTable(new List<Cell>(), name);
				table.Grows = true;
				tables.Add(table);
			}
			return table;
		}

		public IEnumerator<RowTable> GetEnumerator() => tables.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		internal static RowTableCollection Read(byte[] data)
		{
			RowTableCollection result = new RowTableCollection();
			if (data == null || data.Length == 0)
			{
				return result;
			}
			using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
			{
				for (int t = reader.ReadInt32(); t > 0; t--)
				{
					List<Cell> cells = new List<Cell>();
					RowTable table = new RowTable(cells, reader.ReadString());
					for (int c = reader.ReadInt32(); c > 0; c--)
					{
						Cell cell = new Cell(table, reader.ReadInt32(), reader.ReadInt32());
						cell.Name = ReadText(reader);
						switch (reader.ReadByte())
						{
							case 1:
								cell.SetValue(reader.ReadString());
								break;
							case 2:
								cell.SetValue(Enumerable.Range(0, reader.ReadInt32()).Select(i => reader.ReadString()).ToArray());
								break;
						}
						cell.SetColor(Color.FromArgb(reader.ReadInt32()));
						cell.SetStyle(ReadText(reader));
						cell.SetWidth(reader.ReadDouble());
						cell.Merge(reader.ReadInt32(), reader.ReadInt32());
						cells.Add(cell);
					}
					result.tables.Add(table);
				}
			}
			return result;
		}

		private static string ReadText(BinaryReader reader) => reader.ReadBoolean() ? reader.ReadString() : null;

		private static void WriteText(BinaryWriter writer, string text)
		{
			writer.Write(text != null);
			if (text != null)
			{
				writer.Write(text);
			}
		}

		internal byte[] ToBytes()
		{
			MemoryStream memory = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(memory))
			{
				writer.Write(tables.Count);
				foreach (RowTable table in tables)
				{
					List<Cell> cells = (List<Cell>)table.Cells();
					writer.Write((string)table.Name());
					writer.Write(cells.Count);
					foreach (Cell cell in cells)
					{
						writer.Write(cell.Row());
						writer.Write(cell.Column());
						WriteText(writer, cell.Name);
						if (cell.Value is string[] lines)
						{
							writer.Write((byte)2);
							writer.Write(lines.Length);
							foreach (string line in lines)
							{
								writer.Write(line ?? string.Empty);
							}
						}
						else if (cell.Value != null)
						{
							writer.Write((byte)1);
							writer.Write(System.Convert.ToString(cell.Value, CultureInfo.InvariantCulture));
						}
						else
						{
							writer.Write((byte)0);
						}
						writer.Write(cell.Color.ToArgb());
						WriteText(writer, cell.Style);
						writer.Write(cell.Width());
						writer.Write(cell.Rows);
						writer.Write(cell.Columns);
					}
				}
			}
			return memory.ToArray();
		}
	}
}

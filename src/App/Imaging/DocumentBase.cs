/*
 * Binds named cells across the document's tables to a fixed list of summary field keys, fills
 * them, and writes section readings into particular tables through cursor cells. Each constructor
 * lets the base load the tables, then BindFields maps each key to every cell carrying that name;
 * SetFieldValue and WriteSummary write only through that map. The row writers start at the cell
 * named by StringTable.ofy(). On first use they write a label and the reading names, then step
 * down with Below() once per value. AddRow and StartRecord share one cursor, AddDetailRow and
 * AddRows share another, and AddRecordEntry keeps one per table key. The static factories put a
 * template file on disk, create the derived type and load its tables from that file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using App.Shared;
using Configuration;
using Core;

namespace App.Imaging
{
	[ToolboxItem(false)]
	public class DocumentBase : ComponentBase
	{
		[CompilerGenerated]
		public string Title()
		{
			return title;
		}

		[CompilerGenerated]
		public void Title(string value)
		{
			title = value;
		}

		[CompilerGenerated]
		public string Subject()
		{
			return subject;
		}

		[CompilerGenerated]
		public void Subject(string value)
		{
			subject = value;
		}

		[CompilerGenerated]
		public string Owner()
		{
			return owner;
		}

		[CompilerGenerated]
		public void Owner(string value)
		{
			owner = value;
		}

		[CompilerGenerated]
		public string Comment()
		{
			return comment;
		}

		[CompilerGenerated]
		public void Comment(string value)
		{
			comment = value;
		}

		[CompilerGenerated]
		public static string ColumnTitleKey()
		{
			return StringTable.sqt();
		}

		[CompilerGenerated]
		public static string ColumnSubjectKey()
		{
			return StringTable.squ();
		}

		[CompilerGenerated]
		public static string ColumnOwnerKey()
		{
			return StringTable.sqv();
		}

		[CompilerGenerated]
		public static string ColumnDateKey()
		{
			return StringTable.sqw();
		}

		[CompilerGenerated]
		public static string ColumnStampKey()
		{
			return StringTable.sqx();
		}

		[CompilerGenerated]
		public static string ColumnDeviceNameKey()
		{
			return StringTable.sqy();
		}

		[CompilerGenerated]
		public static string ColumnSerialKey()
		{
			return StringTable.sqz();
		}

		[CompilerGenerated]
		public static string ColumnVersionKey()
		{
			return StringTable.sra();
		}

		[CompilerGenerated]
		public static string ColumnPageKey()
		{
			return StringTable.srb();
		}

		[CompilerGenerated]
		public static string ColumnRegionKey()
		{
			return StringTable.src();
		}

		[CompilerGenerated]
		public static string ColumnNoteKey()
		{
			return StringTable.srd();
		}

		[CompilerGenerated]
		public static string ColumnCodeKey()
		{
			return StringTable.sre();
		}

		[CompilerGenerated]
		public static string ColumnLabelKey()
		{
			return StringTable.srf();
		}

		[CompilerGenerated]
		public static string ColumnValueKey()
		{
			return StringTable.srg();
		}

		[CompilerGenerated]
		public static string ColumnFooterKey()
		{
			return StringTable.srh();
		}

		[CompilerGenerated]
		public static string ColumnSignatureKey()
		{
			return StringTable.sri();
		}

		[CompilerGenerated]
		public List<string> ColumnNames()
		{
			return columnNames;
		}

		/// <summary>
		/// Writes the same value into every cell bound to the key, one per table holding a cell of
		/// that name; a key with no bound cell is silently ignored, so a template lacking a field
		/// just shows nothing there.
		/// </summary>
		public void SetFieldValue(string key, object value)
		{
			if (!FieldBindings().ContainsKey(key))
			{
				return;
			}
			foreach (Cell item in FieldBindings()[key])
			{
				item.SetValue(value);
			}
		}

		/// <summary>
		/// Filled by BindFields; keys exist only for names found in at least one table, so each
		/// list here holds one or more cells.
		/// </summary>
		[CompilerGenerated]
		public Dictionary<string, List<Cell>> FieldBindings()
		{
			return fieldBindings;
		}

		/// <summary>
		/// Each key keeps its own cursor. The first call writes the row label and the two leading
		/// values. Every call then appends the ReadingValues() value and advances, so repeated calls fill the
		/// row left to right.
		/// </summary>
		public virtual void AddRecordEntry(string key, ConfigSection section)
		{
			Cell cell;
			if (!recordCells.ContainsKey(key))
			{
				// First call for this key: the start cell is the one named StringTable.ofy() in
				// the table whose name is the key, and only this first section's RowName and
				// ReadingNames are written.
				cell = Tables().Table(key).CellByName(StringTable.ofy());
				cell.SetValue(section.RowName());
				cell = cell.Below();
				cell.SetValue(section.ReadingNames());
				cell = cell.Below();
				recordCells.Add(key, cell);
			}
			Cell current = recordCells[key];
			current.SetValue(section.ReadingValues());
			current = current.Below();
			recordCells[key] = current;
		}

		[CompilerGenerated]
		private RowTable GetRecordTable()
		{
			return Tables().Table(StringTable.srj());
		}

		/// <summary>
		/// Works on the record table and the cursor shared with StartRecord. While the cursor is
		/// null the header is written from this section; once StartRecord has placed it on a found
		/// cell, values start right there with no header.
		/// </summary>
		public virtual void AddRow(ConfigSection section)
		{
			if (currentRecordCell == null)
			{
				currentRecordCell = GetRecordTable().CellByName(StringTable.ofy());
				currentRecordCell.SetValue(section.RowName());
				currentRecordCell = currentRecordCell.Below();
				currentRecordCell.SetValue(section.ReadingNames());
				currentRecordCell = currentRecordCell.Below();
			}
			currentRecordCell.SetValue(section.ReadingValues());
			currentRecordCell = currentRecordCell.Below();
		}

		/// <summary>
		/// If CellByName finds no cell for the key, the cursor is null and the next AddRow opens a new
		/// row.
		/// </summary>
		public virtual void StartRecord(string key)
		{
			currentRecordCell = GetRecordTable().CellByName(key);
		}

		[CompilerGenerated]
		private RowTable GetDetailTable()
		{
			return Tables().Table(StringTable.srk());
		}

		/// <summary>
		/// Like AddRow on the detail table, but the cell after the names is held back as
		/// detailTotalCell and values start one cell lower. Every call overwrites that held cell
		/// with the latest values; example: after three calls the cells read label, names, v3, v1,
		/// v2, v3.
		/// </summary>
		public virtual void AddDetailRow(ConfigSection section)
		{
			if (currentDetailCell == null)
			{
				currentDetailCell = GetDetailTable().CellByName(StringTable.ofy());
				currentDetailCell.SetValue(section.RowName());
				currentDetailCell = currentDetailCell.Below();
				currentDetailCell.SetValue(section.ReadingNames());
				currentDetailCell = currentDetailCell.Below();
				detailTotalCell = currentDetailCell;
				currentDetailCell = currentDetailCell.Below();
			}
			currentDetailCell.SetValue(section.ReadingValues());
			currentDetailCell = currentDetailCell.Below();
			detailTotalCell.SetValue(section.ReadingValues());
		}

		/// <summary>
		/// Shares both cursors with AddDetailRow, so the two can be mixed. An empty array returns
		/// before touching anything; otherwise values go down in order and the held cell ends with
		/// the last row's values, e.g. rows a and b give a and b below and b in the held cell.
		/// </summary>
		public virtual void AddRows(params ConfigSection[] rows)
		{
			if (rows.Length == 0)
			{
				return;
			}
			if (currentDetailCell == null)
			{
				currentDetailCell = GetDetailTable().CellByName(StringTable.ofy());
				// Leading values come from the first row only; later rows add just their ReadingValues()
				// value.
				currentDetailCell.SetValue(rows[0].RowName());
				currentDetailCell = currentDetailCell.Below();
				currentDetailCell.SetValue(rows[0].ReadingNames());
				currentDetailCell = currentDetailCell.Below();
				detailTotalCell = currentDetailCell;
				currentDetailCell = currentDetailCell.Below();
			}
			foreach (ConfigSection row in rows)
			{
				currentDetailCell.SetValue(row.ReadingValues());
				currentDetailCell = currentDetailCell.Below();
			}
			detailTotalCell.SetValue(rows[rows.Length - 1].ReadingValues());
		}

		[CompilerGenerated]
		public RowTable GetSummaryTable()
		{
			return Tables().Table(StringTable.srl());
		}

		[CompilerGenerated]
		public RowTable GetFooterTable()
		{
			return Tables().Table(StringTable.srm());
		}

		[CompilerGenerated]
		public RowTable GetNotesTable()
		{
			return Tables().Table(StringTable.srn());
		}

		/// <summary>
		/// Each value reaches only the cells BindFields found for its key. Device fields are
		/// written only for a non-null device and source fields only for a non-null source, so with
		/// both null just title, subject, owner, stamp, footer and signature are set; the stamp
		/// uses the current local time.
		/// </summary>
		public virtual void WriteSummary(ReportSource source, DeviceClient device)
		{
			SetFieldValue(ColumnTitleKey(), Title());
			SetFieldValue(ColumnSubjectKey(), Subject());
			SetFieldValue(ColumnOwnerKey(), Owner());
			SetFieldValue(ColumnStampKey(), TimeFormatter.ForLog(DateTime.Now));
			SetFieldValue(ColumnFooterKey(), AppBranding.ApplicationTitle() + StringTable.npn() + AppBranding.ApplicationVersion() + StringTable.nov());
			if (device != null)
			{
				SetFieldValue(ColumnDeviceNameKey(), device.GetSession().GetName());
				SetFieldValue(ColumnVersionKey(), device.GetSession().GetRunningVersion());
				SetFieldValue(ColumnRegionKey(), device.GetSession().hfb());
				SetFieldValue(ColumnSerialKey(), device.GetSession().GetSerial());
				SetFieldValue(ColumnPageKey(), device.GetSession().hez());
				SetFieldValue(ColumnNoteKey(), device.GetSession().hfc());
				SetFieldValue(ColumnCodeKey(), device.GetSession().hfm());
			}
			if (source != null)
			{
				SetFieldValue(ColumnLabelKey(), source.Label());
				SetFieldValue(ColumnValueKey(), source.Value());
			}
			SetFieldValue(ColumnSignatureKey(), Comment());
		}

		/// <summary>
		/// File.Copy throws if fileName already exists; setting the attributes to Normal makes a
		/// read-only copy writable. TDocument needs a public constructor taking the container
		/// alone, or Activator throws; the new instance then replaces its tables with those read
		/// from the copy.
		/// </summary>
		public static TDocument CreateFromFile<TDocument>(IContainer container, string fileName, string sourcePath) where TDocument : DocumentBase
		{
			File.Copy(sourcePath, fileName);
			File.SetAttributes(fileName, FileAttributes.Normal);
			TDocument result = (TDocument)Activator.CreateInstance(typeof(TDocument), container);
			result.SetTables(result.CreateReader().Read(fileName));
			return result;
		}

		/// <summary>
		/// The resource name is resourceType's namespace joined to fileName by
		/// StringTable.CachedText181(), looked up in resourceType's assembly. Its bytes are written
		/// to targetPath, creating the directory and replacing any existing file, and the document
		/// is built from that file as in CreateFromFile.
		/// </summary>
		public static TDocument CreateFromResource<TDocument>(IContainer container, Type resourceType, string fileName, string targetPath) where TDocument : DocumentBase
		{
			string path = resourceType.Namespace + StringTable.CachedText181() + fileName;
			Assembly assembly = resourceType.Assembly;
			Stream manifestResourceStream = assembly.GetManifestResourceStream(path);
			byte[] array = new byte[manifestResourceStream.Length];
			manifestResourceStream.Read(array, 0, array.Length);
			manifestResourceStream.Dispose();
			string directoryName = Path.GetDirectoryName(targetPath);
			Directory.CreateDirectory(directoryName);
			File.WriteAllBytes(targetPath, array);
			TDocument result = (TDocument)Activator.CreateInstance(typeof(TDocument), container);
			result.SetTables(result.CreateReader().Read(targetPath));
			return result;
		}

		[CompilerGenerated]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string title = StringTable.sro();

		[CompilerGenerated]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string subject = StringTable.srp();

		[CompilerGenerated]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string owner = StringTable.srp();

		[CompilerGenerated]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string comment = StringTable.CachedText84();

		[CompilerGenerated]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly List<string> columnNames = new List<string>
		{
			ColumnTitleKey(),
			ColumnSubjectKey(),
			ColumnDateKey(),
			ColumnOwnerKey(),
			ColumnStampKey(),
			ColumnDeviceNameKey(),
			ColumnSerialKey(),
			ColumnVersionKey(),
			ColumnPageKey(),
			ColumnRegionKey(),
			ColumnNoteKey(),
			ColumnCodeKey(),
			ColumnLabelKey(),
			ColumnValueKey(),
			ColumnFooterKey(),
			ColumnSignatureKey()
		};

		[CompilerGenerated]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly Dictionary<string, List<Cell>> fieldBindings = new Dictionary<string, List<Cell>>();

		/// <summary>
		/// Per-table cursors for AddRecordEntry, keyed by table name; an entry exists once that
		/// table's header has been written.
		/// </summary>
		private Dictionary<string, Cell> recordCells = new Dictionary<string, Cell>();

		/// <summary>
		/// Shared by AddRow and StartRecord; null means the next AddRow writes the header first.
		/// </summary>
		private Cell currentRecordCell = null;

		private Cell currentDetailCell = null;

		/// <summary>
		/// Held cell just under the reading names in the detail table; assigned with the header and
		/// overwritten by each later detail write.
		/// </summary>
		private Cell detailTotalCell = null;

		public DocumentBase(IContainer container, string fileName, bool noEncryption = false)
			: base(container, fileName, TemplateResources.LoadTemplateBytes(), noEncryption)
		{
			BindFields();
		}

		public DocumentBase(IContainer container, string fileName, string assemblyName, bool noEncryption = false)
            : base(container, fileName, assemblyName, noEncryption)
		{
			BindFields();
		}

		public DocumentBase(IContainer container, string fileName, Assembly assembly, string resourceName, bool noEncryption = false)
			: base(container, fileName, assembly, resourceName, noEncryption)
		{
			BindFields();
		}

		public DocumentBase(IContainer container, string filename, byte[] data, bool noEncryption = false)
			: base(container, filename, data, noEncryption)
		{
			BindFields();
		}

		/// <summary>
		/// Asks every table for a cell under every column name: a name found in two tables gets two
		/// cells, one found nowhere gets no key. Lists are appended to, so a second run would bind
		/// the same cells twice.
		/// </summary>
		private void BindFields()
		{
			foreach (RowTable table in Tables())
			{
				foreach (string name in ColumnNames())
				{
					Cell cell = table.CellByName(name);
					if (cell == null)
					{
						continue;
					}
					if (!FieldBindings().ContainsKey(name))
					{
						FieldBindings()[name] = new List<Cell>();
					}
					FieldBindings()[name].Add(cell);
				}
			}
		}

		/// <summary>
		/// Expired means the current local time is strictly later than the last access time of the
		/// file at kxj() plus the seconds; only then is kxo() called. Example: access at 10:00:00
		/// with 30 seconds gives false at 10:00:30 and true at 10:00:31. A missing file reports a
		/// fixed, very early access time, so it counts as expired.
		/// </summary>
		public bool IsExpired(double seconds)
		{
			DateTime lastAccessTime = File.GetLastAccessTime(kxj());
			DateTime dateTime = lastAccessTime.AddSeconds(seconds);
			DateTime now = DateTime.Now;
			bool expired = now > dateTime;
			if (expired)
			{
				kxo();
			}
			return expired;
		}
	}
}

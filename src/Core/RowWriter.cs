/*
 * Writes section readings down a given table from its cell named StringTable.ofy(): label and
 * names first, one held cell, then one value per record, with the held cell repeating the latest
 * values.
 */
using App;
using Configuration;

namespace Core
{
	public class RowWriter
	{
		private RowTable table;

		private Cell currentCell = null;

		private Cell totalCell = null;

		public RowWriter(RowTable parent)
		{
			table = parent;
		}

		public virtual void AddRecord(ConfigSection section)
		{
			if (currentCell == null)
			{
				currentCell = table.CellByName(StringTable.ofy());
				currentCell.SetValue(section.RowName());
				currentCell = currentCell.Below();
				currentCell.SetValue(section.ReadingNames());
				currentCell = currentCell.Below();
				totalCell = currentCell;
				currentCell = currentCell.Below();
			}
			currentCell.SetValue(section.ReadingValues());
			currentCell = currentCell.Below();
			totalCell.SetValue(section.ReadingValues());
		}

		/// <summary>
		/// An empty array writes nothing; the header comes from the first row only, and the held
		/// cell gets the last row's values.
		/// </summary>
		public virtual void AddRecords(params ConfigSection[] rows)
		{
			if (rows.Length == 0)
			{
				return;
			}
			if (currentCell == null)
			{
				currentCell = table.CellByName(StringTable.ofy());
				currentCell.SetValue(rows[0].RowName());
				currentCell = currentCell.Below();
				currentCell.SetValue(rows[0].ReadingNames());
				currentCell = currentCell.Below();
				totalCell = currentCell;
				currentCell = currentCell.Below();
			}
			foreach (ConfigSection row in rows)
			{
				currentCell.SetValue(row.ReadingValues());
				currentCell = currentCell.Below();
			}
			totalCell.SetValue(rows[rows.Length - 1].ReadingValues());
		}
	}
}

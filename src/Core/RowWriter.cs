using App;
using Configuration;

namespace Core
{
	/// <summary>
	/// Fills one row with the same layout as DocumentBase detail rows: two leading values, a total
	/// cell, then one cell per record.
	/// </summary>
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
				currentCell = table.kxu(StringTable.ofy());
				currentCell.kwg((object)section.kqw());
				currentCell = currentCell.kwv();
				currentCell.kwg((object)section.kqy());
				currentCell = currentCell.kwv();
				totalCell = currentCell;
				currentCell = currentCell.kwv();
			}
			currentCell.kwg((object)section.kqx());
			currentCell = currentCell.kwv();
			// Overwritten on each call, so the total cell holds the latest value.
			totalCell.kwg((object)section.kqx());
		}

		public virtual void AddRecords(params ConfigSection[] rows)
		{
			// An empty call returns without opening a row.
			if (rows.Length == 0)
			{
				return;
			}
			if (currentCell == null)
			{
				currentCell = table.kxu(StringTable.ofy());
				currentCell.kwg((object)rows[0].kqw());
				currentCell = currentCell.kwv();
				currentCell.kwg((object)rows[0].kqy());
				currentCell = currentCell.kwv();
				totalCell = currentCell;
				currentCell = currentCell.kwv();
			}
			foreach (ConfigSection row in rows)
			{
				currentCell.kwg((object)row.kqx());
				currentCell = currentCell.kwv();
			}
			totalCell.kwg((object)rows[rows.Length - 1].kqx());
		}
	}
}

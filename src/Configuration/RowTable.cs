using System.Collections.Generic;
using System.Linq;

namespace Configuration
{
	/// <summary>
	/// A named table of a document. Cells are found by their name or their row and column.
	/// </summary>
	public class RowTable
	{
		private readonly List<Cell> cells;

		private readonly string name;

		/// <summary>
		/// True for a table the template lacked: a name it is asked for gets a cell of its own,
		/// in the next free row and the next column, so named cells never share a row or column.
		/// A table from the template returns null for a name it does not have.
		/// </summary>
		internal bool Grows;

		/// <summary>Cells (a List of Cell, shared) and the table name.</summary>
		public RowTable(object cells, object name)
		{
			this.cells = (List<Cell>)cells;
			this.name = (string)name;
		}

		public object Cells() => cells;

		public object Name() => name;

		public Cell CellByName(object key)
		{
			string text = key.ToString();
			Cell cell = cells.FirstOrDefault(c => c.Name == text);
			if (cell == null && Grows)
			{
				int row = cells.Count == 0 ? 0 : cells.Max(c => c.Row()) + 1;
				cell = CellAt(row, cells.Count(c => c.Name != null));
				cell.Name = text;
			}
			return cell;
		}

		public Cell CellAt(int row, int column)
		{
			Cell cell = cells.FirstOrDefault(c => c.Row() == row && c.Column() == column);
			if (cell == null)
			{
				cell = new Cell(this, row, column);
				cells.Add(cell);
			}
			return cell;
		}
	}
}

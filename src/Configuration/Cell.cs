using System.Drawing;

namespace Configuration
{
	/// <summary>
	/// One cell of a RowTable: a value (a text, or several texts shown as one line), colour,
	/// style, width and merge span. Below() is the cell below.
	/// </summary>
	public class Cell
	{
		private readonly RowTable table;

		private readonly int row;

		private readonly int column;

		private double width;

		internal string Name;

		internal object Value;

		internal Color Color;

		internal string Style;

		internal int Rows;

		internal int Columns;

		internal Cell(RowTable table, int row, int column)
		{
			this.table = table;
			this.row = row;
			this.column = column;
		}

		public void SetValue(object value) => Value = value;

		public void SetStyle(string style) => Style = style;

		public void SetWidth(double width) => this.width = width;

		public void SetColor(Color color) => Color = color;

		/// <summary>Merges this cell with the given number of further rows and columns.</summary>
		public Cell Merge(int rows, int columns)
		{
			Rows = rows;
			Columns = columns;
			return this;
		}

		public Cell Below() => table.CellAt(row + 1, column);

		public int Row() => row;

		public int Column() => column;

		public double Width() => width;
	}
}

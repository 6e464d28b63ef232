using Configuration;

namespace App.Imaging
{
	public class TableWrapper : RowTable
	{
		/// <summary>
		/// Built from the source table's Cells() and Name() results.
		/// </summary>
		public TableWrapper(RowTable source)
			: base(source.Cells(), source.Name())
		{
		}
	}
}

using Configuration;

namespace App.Imaging
{
	public class TableWrapper : RowTable
	{
		/// <summary>
		/// Built from the source table's kxu() and kxw() results.
		/// </summary>
		public TableWrapper(RowTable source)
			: base(source.kxu(), source.kxw())
		{
		}
	}
}

/*
 * Fills the results table of a report built from the fallback template with one block of rows per
 * catalog item, then writes an overall pass or fail status; BuildFilePath gives such a report a
 * path in the data directory.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using App.Hosting;
using App.Imaging;
using App.Shared;
using Configuration;
using Core;

namespace App.Ports
{
	[ToolboxItem(false)]
	public class TestResultReport : DocumentBase
	{
		/// <summary>
		/// Uses the fallback template bytes and turns both base flags off.
		/// </summary>
		public TestResultReport(IContainer container, string fileName)
			: base(container, fileName, TemplateResources.LoadFallbackBytes(), false)
		{
			SetFirstFlag(false);
			SetSecondFlag(false);
		}

		private RowTable ResultsTable => Tables().Table(StringTable.otu());

		private Cell StatusCell => ResultsTable.CellByName(StringTable.ugz());

		private Color AccentColor => Color.FromArgb(48, 117, 207);

		/// <summary>
		/// The name joins the file-name timestamp, device name and serial with fixed strings, so
		/// device must not be null.
		/// </summary>
		public static string BuildFilePath(DeviceClient device)
		{
			string text = AppBranding.GetDataDirectory();
			string path = TimeFormatter.ForFileName(DateTime.Now) + StringTable.CachedText149() + device.GetSession().GetName() + StringTable.GetString927() + device.GetSession().GetSerial() + StringTable.uha();
			return Path.Combine(text, path);
		}

		/// <summary>
		/// Items are written in GetIndex() order. Any item whose IsFailed() is true marks the whole report
		/// failed. An empty catalog leaves the status as passed.
		/// </summary>
		public void PopulateResults(ItemCatalog catalog)
		{
			RowTable table = ResultsTable;
			Cell cell = table.CellByName(StringTable.uhb());
			Cell statusCell = table.CellByName(StringTable.sqw());
			bool failed = false;
			Color color = Color.DimGray;
			// LINQ ordering is stable, so items with equal GetIndex() keep catalog order.
			foreach (Item item in from x in catalog.GetItemsList()
				orderby x.GetIndex()
				select x)
			{
				failed |= item.IsFailed();
				cell.SetValue(string.Format(StringTable.uhc(), item.GetIndex(), item.GetName()));
				cell.SetColor(item.IsFailed() ? Color.Red : AccentColor);
				// The item's pass or fail text goes on its first row, in the same column as the
				// overall status cell.
				Cell resultCell = table.CellAt(cell.Row(), statusCell.Column());
				resultCell.SetColor(item.IsFailed() ? Color.Red : Color.DarkGreen);
				resultCell.SetValue(item.IsFailed() ? StringTable.uhe() : StringTable.uhd());
				cell = cell.Below();
				cell.SetColor(color);
				cell.SetValue(new string[] { StringTable.njy(), StringTable.CachedText84(), item.GetDescription() });
				cell = cell.Below();
				cell.SetColor(color);
				cell.SetValue(new string[] { StringTable.uhf(), StringTable.CachedText84(), item.hml() + StringTable.pcp() + item.hmm() });
				cell = cell.Below();
				// The failure line is written only for items whose IsFailed() is true, so item blocks
				// differ in height.
				if (item.IsFailed())
				{
					cell.SetColor(Color.Red);
					cell.SetValue(new string[] { StringTable.nor(), StringTable.CachedText84(), StringTable.uhg() });
					cell = cell.Below();
				}
				cell.SetColor(color);
				cell.SetValue(new string[] { StringTable.CachedText39(), StringTable.CachedText84(), item.hmn() });
				cell = cell.Below();
				cell.SetColor(color);
				cell.SetValue(new string[] { StringTable.uhh(), StringTable.CachedText84(), item.hmo() });
				cell = cell.Below();
				// Only the first part line carries the label; later parts get an empty one.
				string label = StringTable.uhi();
				double width = cell.Width() - 2.0;
				string borderStyle = StringTable.CachedText411();
				foreach (Item.ItemPart part in item.GetParts())
				{
					cell.SetColor(color);
					Cell mergedCell = cell.Merge(0, 2);
					mergedCell.SetColor(color);
					mergedCell.SetStyle(borderStyle);
					mergedCell.SetWidth(width);
					cell.SetValue(new string[] { label, StringTable.CachedText84(), part.GetText() });
					cell = cell.Below();
					label = string.Empty;
				}
				// Skipping one more cell leaves a blank row between blocks. Example: a passing
				// item with two parts uses eight cells, and a failing one uses nine.
				cell = cell.Below();
			}
			// Written after the loop, so it reflects every item.
			statusCell.SetValue(failed ? StringTable.uhe() : StringTable.uhd());
			statusCell.SetColor(failed ? Color.Red : Color.DarkGreen);
		}
	}
}

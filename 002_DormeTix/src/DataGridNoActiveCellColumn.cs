using System.Drawing;
using System.Windows.Forms;

namespace DormeTix
{
	/// <summary>
	/// A text column for read-only grids: a click on a cell shows no edit box and selects the
	/// whole row instead.
	/// </summary>
	public class DataGridNoActiveCellColumn : DataGridTextBoxColumn
	{
		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
			if (this.DataGridTableStyle != null && this.DataGridTableStyle.DataGrid != null)
				this.DataGridTableStyle.DataGrid.Select(rowNum);
		}
	}
}

/*
 * Exercises the helper classes CControl, CDB, CStr, CEnDe, CEnDe2 and ColumnSorter, one area per
 * test, mostly on the three-row table that People() builds fresh on each call. The test on grid
 * editing shows a real form and pumps its messages with Application.DoEvents before it checks the
 * selection.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using DormeTix;
using Xunit;

namespace Tests
{
	public class HelperTests
	{
		private static DataTable People()
		{
			// No table name, as a table that CADO.OpenTable fills: the unnamed table style maps to it.
			DataTable dt = new DataTable();
			dt.Columns.Add("Id", typeof(int));
			dt.Columns.Add("Name", typeof(string));
			dt.Columns.Add("Photo", typeof(byte[]));
			dt.Rows.Add(1, "Anna", null);
			dt.Rows.Add(2, "Bert", null);
			dt.Rows.Add(3, "Anton", null);
			return dt;
		}

		[Fact]
		public void SetGridRowBuildsReadOnlyColumnsWithWidths()
		{
			DataGrid grid = new DataGrid();
			// Fields and widths pair up by position; a width of 0 does not give a zero-wide
			// column, as the check on the Id column shows.
			CControl.SetGridRow(grid, People(), "Name,Id", "120,0");
			GridColumnStylesCollection styles = grid.TableStyles[0].GridColumnStyles;
			Assert.Equal(2, styles.Count);
			Assert.IsType<DataGridNoActiveCellColumn>(styles[0]);
			Assert.Equal("Name", styles[0].MappingName);
			Assert.Equal(120, styles[0].Width);
			Assert.NotEqual(0, styles[1].Width);
			Assert.True(grid.ReadOnly);
			// Empty field and width lists show every column of the table: Id, Name and Photo.
			CControl.SetGridRow(grid, People(), "", "");
			Assert.Equal(3, grid.TableStyles[0].GridColumnStyles.Count);
		}

		[Fact]
		public void ReadOnlyGridCellSelectsItsRowInsteadOfEditing()
		{
			Form f = new Form();
			DataGrid grid = new DataGrid();
			grid.Dock = DockStyle.Fill;
			f.Controls.Add(grid);
			f.Show();
			CControl.SetDataGrid_Tb(grid, "People", People());
			Assert.Equal("People", grid.CaptionText);
			// Moving the current cell to row 1 must select that row and leave no visible text box
			// editor.
			grid.CurrentCell = new DataGridCell(1, 1);
			Application.DoEvents();
			Assert.True(grid.IsSelected(1));
			foreach (Control c in grid.Controls)
				Assert.False(c is TextBox && c.Visible);
			f.Close();
		}

		[Fact]
		public void SetDataGridViewWithFieldList()
		{
			DataGrid grid = new DataGrid();
			DataView view = new DataView(People(), "Id > 1", "", DataViewRowState.CurrentRows);
			// The view's filter leaves Bert and Anton, and the field list Name gives a single
			// column style.
			CControl.SetDataGrid_View(grid, "View", view, "Name");
			Assert.Single(grid.TableStyles[0].GridColumnStyles);
			Assert.Same(view, grid.DataSource);
			CControl.SetDataGrid(grid, "All", People());
			Assert.Equal("All", grid.CaptionText);
		}

		[Fact]
		public void CombosFillLoadAndSave()
		{
			ComboBox cbo = new ComboBox();
			// The like filter keeps Anna and Anton in table order, so Anton is item 1.
			CControl.SetCombo(cbo, People(), "Name like 'An%'", "Name");
			Assert.Equal(2, cbo.Items.Count);
			Assert.Equal("Anton", cbo.Items[1]);
			// With the blank item at 0, the names follow as Anna 1, Bert 2, Anton 3.
			CControl.SetComboPlusBlank(cbo, People(), "", "Name");
			Assert.Equal(4, cbo.Items.Count);
			Assert.Equal("", cbo.Items[0]);

			// LoadCombo matches the whole text in any case: bert selects Bert at 2, and empty text
			// clears the selection.
			CControl.LoadCombo(cbo, "bert");
			Assert.Equal(2, cbo.SelectedIndex);
			CControl.LoadCombo(cbo, "");
			Assert.Equal(-1, cbo.SelectedIndex);
			// LoadComboWidth selects Anton, which begins with Ant, for the text in either case.
			CControl.LoadComboWidth(cbo, "Ant");
			Assert.Equal(3, cbo.SelectedIndex);
			CControl.LoadComboWidth(cbo, "ant");
			Assert.Equal(3, cbo.SelectedIndex);
			// The test expects AB back for AB-Name, and empty text for AB, which is exactly 2
			// long.
			Assert.Equal("AB", CControl.SaveComboWidth("AB-Name", 2));
			Assert.Equal("", CControl.SaveComboWidth("AB", 2));
		}

		[Fact]
		public void FieldConversions()
		{
			object n = DBNull.Value;
			Assert.Equal(0, CDB.FldToInt(n));
			Assert.Equal(5, CDB.FldToInt((short)5));
			// FldToInt gives 0 for a long, and FldToInt16 throws on a boxed int, so each reader
			// needs its field's own type.
			Assert.Equal(0, CDB.FldToInt(5L));
			Assert.Equal(0, CDB.FldToInt16(n));
			Assert.Equal(7L, CDB.FldToInt64(7L));
			Assert.Equal(0, CDB.FldToInt32(n));
			Assert.Throws<InvalidCastException>(() => CDB.FldToInt16(5));
			Assert.Equal(0.0, CDB.FldToDbl(n));
			Assert.Equal((byte)2, CDB.FldToByte((byte)2));
			Assert.False(CDB.FldToBool(n));
			DateTime d = new DateTime(2020, 1, 2);
			Assert.Equal(d, CDB.FldToDateTime(d));
			DateTime got = d;
			// The ref form returns false on DBNull and true on a date, which it stores in got.
			Assert.False(CDB.FldToDateTime(n, ref got));
			Assert.True(CDB.FldToDateTime(new DateTime(2021, 3, 4), ref got));
			Assert.Equal(2021, got.Year);
			Assert.Equal("O''Neil", CDB.Fix("O'Neil"));
		}

		[Fact]
		public void FilterTableForms()
		{
			DataTable dt = People();
			Assert.Equal("Bert", CDB.FilterTable(dt, "Id = 2", "Name"));
			bool found;
			// The out form tells a miss from a matched field whose value is empty text.
			Assert.Equal("", CDB.FilterTable(dt, "Id = 9", "Name", out found));
			Assert.False(found);
			CDB.FilterTable(dt, "Id = 1", "Name", out found);
			Assert.True(found);
			Assert.True(CDB.FilterTable(dt, "Name = 'Anton'"));
			Assert.False(CDB.FilterTable(dt, "Name = 'Zed'"));
		}

		[Fact]
		public void ImagesToFieldsAndBack()
		{
			DataTable dt = People();
			// A red pixel at (1, 1) on a 4 by 3 bitmap shows that the round trip keeps pixels and
			// does not swap width and height.
			Bitmap bmp = new Bitmap(4, 3);
			bmp.SetPixel(1, 1, Color.Red);
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
			bmp.Save(file, ImageFormat.Png);
			Image img;
			Assert.True(CDB.ImageFileToFld(file, dt.Rows[0], "Photo"));
			Assert.True(CDB.FldToImage(dt.Rows[0]["Photo"], out img));
			Assert.Equal(4, img.Width);
			Assert.Equal(Color.Red.ToArgb(), ((Bitmap)img).GetPixel(1, 1).ToArgb());
			Assert.True(CDB.ImageToFld(Image.FromFile(file), dt.Rows[1], "Photo"));
			Assert.True(CDB.FldToImage(dt.Rows[1]["Photo"], out img));
			Assert.Equal(3, img.Height);
			// A missing file gives false and creates no file of that name.
			Assert.False(CDB.ImageFileToFld(file + ".gone", dt.Rows[2], "Photo"));
			Assert.False(File.Exists(file + ".gone"));
			Assert.False(CDB.FldToImage(DBNull.Value, out img));
			Assert.Null(img);
			File.Delete(file);
		}

		[Fact]
		public void StrParsing()
		{
			Assert.Equal(12, CStr.StrToInt("12"));
			Assert.Equal(0, CStr.StrToInt("x"));
			int i = 4;
			// On failure the ref form returns false and leaves i as it was.
			Assert.False(CStr.StrToInt("x", ref i));
			Assert.Equal(4, i);
			Assert.True(CStr.StrToInt("8", ref i));
			Assert.Equal(8, i);
			Assert.Equal(0.0, CStr.StrToDbl(null));
			double d = 1;
			// Formatting 1.25 with the current culture matches what StrToDbl parses, whatever the
			// decimal separator.
			Assert.True(CStr.StrToDbl(1.25.ToString(), ref d));
			Assert.Equal(1.25, d);
			Assert.False(CStr.StrToDbl("", ref d));
		}

		[Fact]
		public void StrRounding()
		{
			// Halves round away from zero: 2.5 to 3, -2.5 to -3, 1.125 to 1.13, where banker's
			// rounding would give 2, -2 and 1.12.
			Assert.Equal(3.0, CStr.Round(2.5m, 0));
			Assert.Equal(-3.0, CStr.Round(-2.5m, 0));
			Assert.Equal(1.13, CStr.Round(1.125m, 2));
			// RoundUp works as a ceiling (-1.7 to -1) and RoundDown as a floor (-1.7 to -2); whole
			// numbers stay.
			Assert.Equal(3, CStr.RoundUp(2.3));
			Assert.Equal(4, CStr.RoundUp(4.0));
			Assert.Equal(-1, CStr.RoundUp(-1.7));
			Assert.Equal(2, CStr.RoundDown(2.9));
			Assert.Equal(-2, CStr.RoundDown(-1.7));
			// Range rounding goes to a multiple of the step: 7 with step 5 goes up to 10 or down
			// to 5, and 10 stays.
			Assert.Equal(10.0, CStr.RoundRangeUp(7, 5));
			Assert.Equal(10.0, CStr.RoundRangeUp(10, 5));
			Assert.Equal(5.0, CStr.RoundRangeDn(7, 5));
			// Rounding at a decimal place ignores the next digit: 1.234 goes up to 1.24, and 1.236
			// goes down to 1.23.
			Assert.Equal(1.24, CStr.RoundDecUp(1.234, 2), 10);
			Assert.Equal(1.24, CStr.RoundDecUp(1.236, 2), 10);
			Assert.Equal(1.23, CStr.RoundDecDn(1.236, 2), 10);
			Assert.Equal(1.23, CStr.RoundDecDn(1.234, 2), 10);
		}

		[Fact]
		public void StrTimesAndMonths()
		{
			// One second past the hour goes up to the half hour, 10:40 goes up to 11:00, and a
			// time already on a half hour stays.
			Assert.Equal(new DateTime(2020, 1, 1, 10, 30, 0), CStr.RoundTimeUp30(new DateTime(2020, 1, 1, 10, 0, 1)));
			Assert.Equal(new DateTime(2020, 1, 1, 11, 0, 0), CStr.RoundTimeUp30(new DateTime(2020, 1, 1, 10, 40, 0)));
			Assert.Equal(new DateTime(2020, 1, 1, 10, 0, 0), CStr.RoundTimeUp30(new DateTime(2020, 1, 1, 10, 0, 0)));
			Assert.Equal(new DateTime(2020, 1, 1, 10, 30, 0), CStr.RoundTimeDn30(new DateTime(2020, 1, 1, 10, 40, 0)));
			Assert.Equal(new DateTime(2020, 1, 1, 10, 0, 0), CStr.RoundTimeDn30(new DateTime(2020, 1, 1, 10, 20, 0)));
			// The flag picks the first or last day of the month, and the number moves that many
			// months ahead: one month past mid-January in a leap year ends on February 29.
			Assert.Equal(new DateTime(2020, 1, 1), CStr.GetMonthlyDate(new DateTime(2020, 1, 15), true, 0));
			Assert.Equal(new DateTime(2020, 1, 31), CStr.GetMonthlyDate(new DateTime(2020, 1, 15), false, 0));
			Assert.Equal(new DateTime(2020, 2, 29), CStr.GetMonthlyDate(new DateTime(2020, 1, 15), false, 1));
		}

		[Fact]
		public void EncryptionRoundTripsWithDifferentKeys()
		{
			string text = "Geheimes Passwort äöü 123";
			CEnDe a = new CEnDe();
			CEnDe2 b = new CEnDe2();
			string ea = a.En(text);
			string eb = b.En(text);
			Assert.NotEqual(text, ea);
			// The two classes encrypt the same text differently, and each decrypts its own output
			// back to the original.
			Assert.NotEqual(ea, eb);
			Assert.Equal(text, a.De(ea));
			Assert.Equal(text, b.De(eb));
			Assert.Equal(text, a.De(a.En(text)));
		}

		[Fact]
		public void ColumnSorterComparesSubItemText()
		{
			ListViewItem[] items = {
				new ListViewItem(new[] { "0", "Pear", "9" }),
				new ListViewItem(new[] { "1", "Apple", "10" }),
				new ListViewItem(new[] { "2", "Fig", "2" }) };
			ColumnSorter sorter = new ColumnSorter();
			sorter.CurrentColumn = 1;
			Array.Sort(items, sorter);
			Assert.Equal("Apple", items[0].SubItems[1].Text);
			Assert.Equal("Pear", items[2].SubItems[1].Text);
			// Digits sort as text.
			sorter.CurrentColumn = 2;
			Array.Sort(items, sorter);
			// As text, 10 sorts before 2 because the character 1 comes before 2.
			Assert.Equal(new[] { "10", "2", "9" }, Array.ConvertAll(items, i => i.SubItems[2].Text));
		}
	}
}

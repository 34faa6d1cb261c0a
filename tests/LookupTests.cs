/*
 * Drives three lookup forms through their real controls. Each test fills a form with a small fruit
 * table and shows it. It then reads headers, row order and selection back from the grid or list
 * view, and presses buttons to check the returned row and flags. Controls are fetched by name
 * through Find. The Column helpers turn one grid or list view column into a string array, so a
 * whole column can be compared in one assertion. The Show helpers set the public properties before
 * Show, then pump messages before anything is read.
 */
using System.Data;
using System.Windows.Forms;
using DormeTix;
using SourceGrid2;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class LookupTests
	{
		/// <summary>
		/// Rows are added in no particular order. The Qty &lt; 50 filter used below drops Apple and
		/// leaves three rows whose sorted order differs from table order, so each returned DataRow
		/// can be checked against its table position.
		/// </summary>
		private static DataTable Fruit()
		{
			DataTable dt = new DataTable("Fruit");
			dt.Columns.Add("Code", typeof(string));
			dt.Columns.Add("Name", typeof(string));
			dt.Columns.Add("Qty", typeof(int));
			dt.Rows.Add("C", "Cherry", 3);
			dt.Rows.Add("D", "Dates", 40);
			dt.Rows.Add("B", "Banana", 20);
			dt.Rows.Add("A", "Apple", 100);
			return dt;
		}

		/// <summary>
		/// Looks up a direct child by its Name. A control nested inside a panel is not found and
		/// gives null, and a control of another type throws on the cast.
		/// </summary>
		private static T Find<T>(Form f, string name) where T : Control
		{
			return (T)f.Controls[name];
		}

		/// <summary>
		/// Row 0 holds the headers, so the array has RowsCount - 1 entries and entry r - 1 comes
		/// from grid row r.
		/// </summary>
		private static string[] Column(Grid grid, int column)
		{
			string[] s = new string[grid.RowsCount - 1];
			for (int r = 1; r < grid.RowsCount; r++)
				s[r - 1] = grid[r, column].ToString();
			return s;
		}

		/// <summary>
		/// The second caption is left empty, and the first test shows that the header then falls
		/// back to the field name Qty.
		/// </summary>
		private static CLookup ShowLookup(DataTable dt)
		{
			CLookup f = new CLookup();
			f.pubDt = dt;
			f.pubFields = "Name,Qty";
			f.pubFieldsName = "Fruit,";
			f.pubFilter = "Qty < 50";
			f.pubNewButton = true;
			f.Show();
			// DoEvents handles the messages queued by showing the form before the test reads its
			// controls.
			Application.DoEvents();
			return f;
		}

		[Fact]
		public void LookupListsFilteredRowsSortedAndReturnsTheRow()
		{
			DataTable dt = Fruit();
			CLookup f = ShowLookup(dt);
			Grid grid = Find<Grid>(f, "grid1");
			Assert.Equal("Fruit", grid[0, 2].ToString());
			Assert.Equal("Qty", grid[0, 3].ToString());
			// Rows are sorted by the first listed field, giving Banana, Cherry, Dates. Apple (100)
			// fails the filter.
			Assert.Equal(new[] { "Banana", "Cherry", "Dates" }, Column(grid, 2));

			// Grid row 2 is Cherry, which is table row 0, so the form has to map the sorted
			// position back to the original DataRow.
			grid.Rows[2].Focus();
			Find<Button>(f, "butOK").PerformClick();
			Assert.True(f.pubOK);
			Assert.Same(dt.Rows[0], f.pubRow);
		}

		[Fact]
		public void LookupHeaderClickSortsByValueAndTogglesDirection()
		{
			DataTable dt = Fruit();
			CLookup f = ShowLookup(dt);
			Grid grid = Find<Grid>(f, "grid1");
			// Calls the grid header behaviour directly, as a click on the Qty header at row 0,
			// column 3.
			SourceGrid2.BehaviorModels.ColumnHeader header = new SourceGrid2.BehaviorModels.ColumnHeader(true);
			header.OnClick(new PositionEventArgs(new Position(0, 3), grid[0, 3]));
			// Numbers compare as numbers: 3 before 20 before 40.
			Assert.Equal(new[] { "3", "20", "40" }, Column(grid, 3));
			// A second click on the same header reverses the order: 40, 20, 3 gives Dates, Banana,
			// Cherry.
			header.OnClick(new PositionEventArgs(new Position(0, 3), grid[0, 3]));
			Assert.Equal(new[] { "Dates", "Banana", "Cherry" }, Column(grid, 2));

			// Row 1 now holds Dates, which is table row 1.
			grid.Rows[1].Focus();
			Find<Button>(f, "butOK").PerformClick();
			Assert.Same(dt.Rows[1], f.pubRow);
		}

		[Fact]
		public void LookupSearchSelectsTheFirstMatchingRow()
		{
			CLookup f = ShowLookup(Fruit());
			Grid grid = Find<Grid>(f, "grid1");
			// Setting Text searches at once, and "da" matches only Dates.
			Find<TextBox>(f, "txtSearch").Text = "da";
			Assert.Equal("Dates", grid[grid.Selection.SelectedRows[0].Index, 2].ToString());
			Find<TextBox>(f, "txtSearch").Text = "b";
			// Only Banana contains a b, and it is grid row 1 in name order.
			Assert.Equal(1, grid.Selection.SelectedRows[0].Index);
			// Index 1 moves the search to the Qty column, where "4" matches only 40.
			Find<ComboBox>(f, "cboSearch").SelectedIndex = 1;
			Find<TextBox>(f, "txtSearch").Text = "4";
			Assert.Equal("40", grid[grid.Selection.SelectedRows[0].Index, 3].ToString());
			f.Close();
		}

		[Fact]
		public void LookupNewAndCancel()
		{
			CLookup f = ShowLookup(Fruit());
			// Setting pubNewButton to true makes the New button visible. Pressing it sets pubNew
			// but leaves pubOK false.
			Assert.True(Find<Button>(f, "butNew").Visible);
			Find<Button>(f, "butNew").PerformClick();
			Assert.True(f.pubNew);
			Assert.False(f.pubOK);
			// Cancel is tested on a fresh form. It hides the form and leaves both flags false.
			CLookup g = ShowLookup(Fruit());
			Find<Button>(g, "butCancel").PerformClick();
			Assert.False(g.pubOK);
			Assert.False(g.pubNew);
			Assert.False(g.Visible);
		}

		/// <summary>
		/// Sets up the same way as ShowLookup, but gives both captions. pubDefaultSearch names the
		/// caption whose column the search combo starts on.
		/// </summary>
		private static CLookupRow ShowLookupRow(DataTable dt, string defaultSearch)
		{
			CLookupRow f = new CLookupRow();
			f.pubDt = dt;
			f.pubFields = "Name,Qty";
			f.pubFieldsName = "Fruit,Count";
			f.pubFilter = "Qty < 50";
			f.pubDefaultSearch = defaultSearch;
			f.pubNewButton = true;
			f.Show();
			Application.DoEvents();
			return f;
		}

		/// <summary>
		/// Reads one subitem per list item. Subitem 0 is the item's own text.
		/// </summary>
		private static string[] Column(ListView lv, int column)
		{
			string[] s = new string[lv.Items.Count];
			for (int i = 0; i < s.Length; i++)
				s[i] = lv.Items[i].SubItems[column].Text;
			return s;
		}

		[Fact]
		public void LookupRowListsRowsAndReturnsTheRowAfterASort()
		{
			DataTable dt = Fruit();
			CLookupRow f = ShowLookupRow(dt, "");
			ListView lv = Find<ListView>(f, "listView1");
			// The captions begin at list column 1, after the leading column 0.
			Assert.Equal("Fruit", lv.Columns[1].Text);
			Assert.Equal("Count", lv.Columns[2].Text);
			Assert.Equal(new[] { "Banana", "Cherry", "Dates" }, Column(lv, 1));

			// Choosing the second search field also re-sorts by Qty, but as text: "20" before "3"
			// before "40", unlike the grid's numeric order.
			Find<ComboBox>(f, "cboSearch").SelectedIndex = 1;
			Assert.Equal(new[] { "20", "3", "40" }, Column(lv, 2));
			// Item 1 is "3", which is Cherry, table row 0.
			lv.Items[1].Selected = true;
			Find<Button>(f, "butOK").PerformClick();
			Assert.True(f.pubOK);
			Assert.Same(dt.Rows[0], f.pubRow);
		}

		[Fact]
		public void LookupRowDefaultSearchFieldAndWrappingSearch()
		{
			DataTable dt = Fruit();
			// Bael (7) passes the filter and sorts first by name, giving Bael, Banana, Cherry,
			// Dates.
			dt.Rows.Add("E", "Bael", 7);
			CLookupRow f = ShowLookupRow(dt, "Count");
			ComboBox cbo = Find<ComboBox>(f, "cboSearch");
			ListView lv = Find<ListView>(f, "listView1");
			// "Count" is the second caption, so the search combo starts at index 1.
			Assert.Equal(1, cbo.SelectedIndex);
			cbo.SelectedIndex = 0;
			// Selecting Cherry (item 2) sets the row where the search starts.
			lv.Items[2].Selected = true;
			Find<TextBox>(f, "txtSearch").Text = "d";
			Assert.Equal("Dates", lv.SelectedItems[0].SubItems[1].Text);
			// Starting from Dates, "b" matches nothing further down, so the search wraps to the
			// top and picks Bael rather than Banana.
			Find<TextBox>(f, "txtSearch").Text = "b";
			Assert.Equal("Bael", lv.SelectedItems[0].SubItems[1].Text);
			// Typing on keeps the selected row while it still matches.
			Find<TextBox>(f, "txtSearch").Text = "ba";
			Assert.Equal("Bael", lv.SelectedItems[0].SubItems[1].Text);
			Find<Button>(f, "butNew").PerformClick();
			Assert.True(f.pubNew);
			Assert.False(f.pubOK);
		}

		[Fact]
		public void LookupRow5ListsRowsSearchesAndReturnsTheRow()
		{
			DataTable dt = Fruit();
			// Only a table is given, with no fields, filter or captions. The form lists all four
			// rows in table order, with each row's index in column 0.
			CLookupRow5 f = new CLookupRow5();
			f.pubDt = dt;
			f.Show();
			Application.DoEvents();
			ListView lv = Find<ListView>(f, "listView1");
			Assert.Equal(new[] { "0", "1", "2", "3" }, Column(lv, 0));
			Assert.Equal(new[] { "Cherry", "Dates", "Banana", "Apple" }, Column(lv, 2));
			Assert.Equal(new[] { "3", "40", "20", "100" }, Column(lv, 3));

			// Here the search runs when the button is pressed. With combo index 1, "b" selects
			// Banana, which is table row 2.
			Find<ComboBox>(f, "cboSearch").SelectedIndex = 1;
			Find<TextBox>(f, "txtSearch").Text = "b";
			Find<Button>(f, "butSearch").PerformClick();
			Assert.Equal("Banana", lv.SelectedItems[0].SubItems[2].Text);
			Find<Button>(f, "butOK").PerformClick();
			Assert.True(f.pubOK);
			Assert.Same(dt.Rows[2], f.pubRow);
		}
	}
}

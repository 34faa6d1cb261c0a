// Stand-in for SourceGrid2's grid: draws its cells in rows and columns, selects whole rows and
// sorts by a column header.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2.Cells.Real;

namespace SourceGrid2
{
	/// <summary>
	/// Keeps cells as one array per row, sized to the column count when the row is added, so Redim,
	/// which clears the columns and then sets RowsCount, must run before any cell is set. Rows
	/// below FixedRows scroll: the scrollbar's value is firstRow, and painting, hit testing and
	/// SelectRow all place rows from it, each row as high as the larger of AutoSizeMinHeight and
	/// the font height plus 4. Selection.Row holds the one selected row, or -1 for none, and fixed
	/// rows are never selected. A mouse press first runs the pressed cell's behavior, which for a
	/// column header calls SortByColumn, and then selects the row. Sorting moves whole body rows,
	/// keeps the old order for equal values, flips direction when the same column is sorted again,
	/// renumbers each cell's Row and moves the selection along with its row.
	/// </summary>
	public class Grid : Control
	{
		private List<Cell[]> rows = new List<Cell[]>();
		private VScrollBar vScroll = new VScrollBar();
		private int firstRow;
		private int sortColumn = -1;
		private bool sortAscending;
		private BorderStyle borderStyle = BorderStyle.None;

		public int FixedRows;
		public int FixedColumns;
		public int AutoSizeMinHeight = 10;
		public int AutoSizeMinWidth = 10;
		public bool AutoStretchColumnsToFitWidth;
		public bool AutoStretchRowsToFitHeight;
		public ContextMenuStyle ContextMenuStyle;
		public bool CustomSort;
		public bool GridToolTipActive;
		public GridSpecialKeys SpecialKeys;
		public readonly Selection Selection;
		public readonly ColumnInfoCollection Columns = new ColumnInfoCollection();
		public readonly RowInfoCollection Rows;

		public Grid()
		{
			SetStyle(ControlStyles.Selectable | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
				| ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
			BackColor = SystemColors.Window;
			Selection = new Selection(this);
			Rows = new RowInfoCollection(this);
			vScroll.Dock = DockStyle.Right;
			vScroll.Visible = false;
			vScroll.ValueChanged += delegate { firstRow = vScroll.Value; Invalidate(); };
			Controls.Add(vScroll);
		}

		public BorderStyle BorderStyle
		{
			get { return borderStyle; }
			set { borderStyle = value; Invalidate(); }
		}

		public void Redim(int rowsCount, int columnsCount)
		{
			rows.Clear();
			Columns.Items.Clear();
			for (int i = 0; i < columnsCount; i++)
				Columns.Items.Add(new ColumnInfo());
			Selection.Row = -1;
			RowsCount = rowsCount;
		}

		public int RowsCount
		{
			get { return rows.Count; }
			set
			{
				while (rows.Count < value)
					rows.Add(new Cell[Columns.Count]);
				if (rows.Count > value)
					rows.RemoveRange(value, rows.Count - value);
				if (Selection.Row >= value)
					Selection.Row = -1;
				UpdateScroll();
				Invalidate();
			}
		}

		public Cell this[int row, int column]
		{
			get { return rows[row][column]; }
			set
			{
				rows[row][column] = value;
				if (value != null)
				{
					value.Grid = this;
					value.Row = row;
					value.Column = column;
				}
				Invalidate();
			}
		}

		public Cell GetCell(int row, int column)
		{
			return this[row, column];
		}

		private int RowHeight
		{
			get { return Math.Max(AutoSizeMinHeight, Font.Height + 4); }
		}

		// Rows below the fixed rows that fit into the grid.
		private int VisibleRows
		{
			get { return Math.Max(1, (ClientSize.Height - FixedRows * RowHeight) / RowHeight); }
		}

		private void UpdateScroll()
		{
			int visible = VisibleRows;
			if (rows.Count - FixedRows > visible)
			{
				vScroll.Minimum = FixedRows;
				vScroll.Maximum = rows.Count - 1;
				vScroll.LargeChange = visible;
				vScroll.SmallChange = 1;
				firstRow = Math.Max(FixedRows, Math.Min(firstRow, rows.Count - visible));
				vScroll.Value = firstRow;
				vScroll.Visible = true;
			}
			else
			{
				vScroll.Visible = false;
				firstRow = FixedRows;
			}
		}

		// Sizes each column whose AutoSizeMode is not None to its widest text, then stretches
		// them to fill the grid's width.
		public new void AutoSize()
		{
			UpdateScroll();
			List<ColumnInfo> sized = new List<ColumnInfo>();
			int total = 0;
			for (int c = 0; c < Columns.Count; c++)
			{
				ColumnInfo column = Columns[c];
				if (column.AutoSizeMode != AutoSizeMode.None)
				{
					int width = AutoSizeMinWidth;
					foreach (Cell[] row in rows)
						if (row[c] != null)
							width = Math.Max(width, TextRenderer.MeasureText(row[c].ToString(), Font).Width + 6);
					column.Width = width;
					sized.Add(column);
				}
				total += column.Width;
			}
			int free = ClientSize.Width - (vScroll.Visible ? vScroll.Width : 0) - total;
			if (AutoStretchColumnsToFitWidth && free > 0 && sized.Count > 0)
			{
				foreach (ColumnInfo column in sized)
					column.Width += free / sized.Count;
				sized[sized.Count - 1].Width += free % sized.Count;
			}
			Invalidate();
		}

		private int RowTop(int row)
		{
			return row < FixedRows ? row * RowHeight : (FixedRows + row - firstRow) * RowHeight;
		}

		// The cell under a client point, or an empty Position outside the cells.
		public Position PositionAtPoint(Point p, bool fixedCellsIncluded)
		{
			int row = -1;
			if (p.Y >= 0 && p.Y < FixedRows * RowHeight)
				row = p.Y / RowHeight;
			else if (p.Y >= 0)
				row = firstRow + (p.Y - FixedRows * RowHeight) / RowHeight;
			if (row < 0 || row >= rows.Count)
				return Position.Empty;
			int x = 0;
			for (int c = 0; c < Columns.Count; c++)
			{
				if (p.X >= x && p.X < x + Columns[c].Width)
				{
					if (!fixedCellsIncluded && (row < FixedRows || c < FixedColumns))
						return Position.Empty;
					return new Position(row, c);
				}
				x += Columns[c].Width;
			}
			return Position.Empty;
		}

		internal void SelectRow(int row)
		{
			if (row < FixedRows || row >= rows.Count)
				return;
			Selection.Row = row;
			if (row < firstRow)
				firstRow = row;
			else if (row >= firstRow + VisibleRows)
				firstRow = row - VisibleRows + 1;
			if (vScroll.Visible)
				vScroll.Value = firstRow;
			Invalidate();
		}

		private static int CompareValues(object a, object b)
		{
			bool aNull = a == null || a is DBNull;
			bool bNull = b == null || b is DBNull;
			if (aNull || bNull)
				return (aNull ? 0 : 1) - (bNull ? 0 : 1);
			if (a.GetType() == b.GetType() && a is IComparable)
				return ((IComparable)a).CompareTo(b);
			return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
		}

		// Sorts the rows below the fixed rows by one column; whole rows move, so every cell stays
		// with its row.
		internal void SortByColumn(int column)
		{
			sortAscending = !(sortColumn == column && sortAscending);
			sortColumn = column;
			Cell[] selected = Selection.Row < 0 ? null : rows[Selection.Row];
			List<Cell[]> body = rows.GetRange(FixedRows, rows.Count - FixedRows);
			List<KeyValuePair<int, Cell[]>> keyed = new List<KeyValuePair<int, Cell[]>>();
			for (int i = 0; i < body.Count; i++)
				keyed.Add(new KeyValuePair<int, Cell[]>(i, body[i]));
			int sign = sortAscending ? 1 : -1;
			keyed.Sort(delegate(KeyValuePair<int, Cell[]> x, KeyValuePair<int, Cell[]> y)
			{
				Cell cx = x.Value[column];
				Cell cy = y.Value[column];
				int result = sign * CompareValues(cx == null ? null : cx.Value, cy == null ? null : cy.Value);
				return result != 0 ? result : x.Key.CompareTo(y.Key);
			});
			for (int i = 0; i < keyed.Count; i++)
			{
				int r = FixedRows + i;
				rows[r] = keyed[i].Value;
				foreach (Cell cell in rows[r])
					if (cell != null)
						cell.Row = r;
				if (rows[r] == selected)
					Selection.Row = r;
			}
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			int height = RowHeight;
			for (int r = 0; r < rows.Count; r++)
			{
				if (r >= FixedRows && r < firstRow)
					continue;
				int y = RowTop(r);
				if (y > ClientSize.Height)
					break;
				int x = 0;
				for (int c = 0; c < Columns.Count; c++)
				{
					int width = Columns[c].Width;
					if (width > 0)
						DrawCell(g, rows[r][c], new Rectangle(x, y, width, height),
							r < FixedRows || c < FixedColumns, r == Selection.Row);
					x += width;
				}
			}
			if (borderStyle != BorderStyle.None)
				ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
			base.OnPaint(e);
		}

		private void DrawCell(Graphics g, Cell cell, Rectangle r, bool header, bool selected)
		{
			Color fore = SystemColors.WindowText;
			if (header)
			{
				g.FillRectangle(SystemBrushes.Control, r);
				ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
				fore = SystemColors.ControlText;
			}
			else
			{
				if (selected)
				{
					g.FillRectangle(SystemBrushes.Highlight, r);
					fore = SystemColors.HighlightText;
				}
				g.DrawRectangle(SystemPens.ControlLight, r.X, r.Y, r.Width - 1, r.Height - 1);
			}
			if (cell != null)
				TextRenderer.DrawText(g, cell.ToString(), Font, r, fore,
					TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
		}

		protected override void OnResize(EventArgs e)
		{
			UpdateScroll();
			base.OnResize(e);
		}

		// A click on a cell selects its row; a click on a column header runs its behavior.
		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			Position p = PositionAtPoint(e.Location, true);
			if (!p.IsEmpty())
			{
				Cell cell = this[p.Row, p.Column];
				if (cell != null && cell.Behavior != null)
					cell.Behavior.OnClick(new PositionEventArgs(p, cell));
				SelectRow(p.Row);
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if (vScroll.Visible)
				vScroll.Value = Math.Max(vScroll.Minimum, Math.Min(vScroll.Maximum - vScroll.LargeChange + 1, firstRow - e.Delta / 120));
			base.OnMouseWheel(e);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			return keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Up)
				SelectRow(Selection.Row < 0 ? FixedRows : Selection.Row - 1);
			else if (e.KeyCode == Keys.Down)
				SelectRow(Selection.Row < 0 ? FixedRows : Selection.Row + 1);
			base.OnKeyDown(e);
		}
	}
}

// Stand-in for SourceGrid2: the small types that CLookup names.
using System;

namespace SourceGrid2
{
	/// <summary>
	/// Holds the small types the grid uses: Position marks no cell with a negative row or column,
	/// RowInfo and RowInfoCollection are built fresh on each access over the grid's rows, and
	/// DataModel converts convertible values other than DBNull with Convert.ChangeType.
	/// </summary>
	public enum GridSelectionMode
	{
		Row
	}

	public enum ContextMenuStyle
	{
		None
	}

	public enum GridSpecialKeys
	{
		Default
	}

	public enum AutoSizeMode
	{
		None = 0,
		EnableAutoSize = 1
	}

	public struct Position
	{
		private int row;
		private int column;

		public Position(int row, int column)
		{
			this.row = row;
			this.column = column;
		}
		public int Row
		{
			get { return row; }
		}
		public int Column
		{
			get { return column; }
		}
		public static Position Empty
		{
			get { return new Position(-1, -1); }
		}
		public bool IsEmpty()
		{
			return row < 0 || column < 0;
		}
	}

	public class PositionEventArgs : EventArgs
	{
		public readonly Position Position;
		public readonly Cells.Real.Cell Cell;

		public PositionEventArgs(Position position, Cells.Real.Cell cell)
		{
			Position = position;
			Cell = cell;
		}
	}

	// The type that a cell's value is converted to.
	public class DataModel
	{
		internal Type ValueType;

		internal object Convert(object value)
		{
			if (value is IConvertible && !(value is DBNull))
				return System.Convert.ChangeType(value, ValueType);
			return value;
		}
	}

	public class Utility
	{
		public static DataModel CreateDataModel(Type type)
		{
			DataModel model = new DataModel();
			model.ValueType = type;
			return model;
		}
	}

	public class RowInfo
	{
		private Grid grid;
		private int index;

		internal RowInfo(Grid grid, int index)
		{
			this.grid = grid;
			this.index = index;
		}
		public int Index
		{
			get { return index; }
		}
		public void Focus()
		{
			grid.SelectRow(index);
		}
	}

	public class RowInfoCollection
	{
		private Grid grid;

		internal RowInfoCollection(Grid grid)
		{
			this.grid = grid;
		}
		public int Count
		{
			get { return grid.RowsCount; }
		}
		public RowInfo this[int index]
		{
			get { return new RowInfo(grid, index); }
		}
	}

	public class ColumnInfo
	{
		public int Width = 50;
		public AutoSizeMode AutoSizeMode = AutoSizeMode.EnableAutoSize;
	}

	public class ColumnInfoCollection
	{
		internal System.Collections.Generic.List<ColumnInfo> Items = new System.Collections.Generic.List<ColumnInfo>();

		public int Count
		{
			get { return Items.Count; }
		}
		public ColumnInfo this[int index]
		{
			get { return Items[index]; }
		}
	}

	public class Selection
	{
		private Grid grid;
		internal int Row = -1;
		public GridSelectionMode SelectionMode = GridSelectionMode.Row;

		internal Selection(Grid grid)
		{
			this.grid = grid;
		}
		// The selected row, or none.
		public RowInfo[] SelectedRows
		{
			get { return Row < 0 ? new RowInfo[0] : new RowInfo[] { grid.Rows[Row] }; }
		}
	}
}

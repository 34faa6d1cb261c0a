// Stand-in for SourceGrid2: the cells that CLookup puts into the grid.
using System;

namespace SourceGrid2.Cells.Real
{
	public class Cell
	{
		internal Grid Grid;
		internal int Row;
		internal int Column;
		internal object Value;
		internal BehaviorModels.BehaviorModel Behavior;

		public Cell()
		{
		}
		public Cell(object value)
		{
			Value = value;
		}
		public Cell(object value, DataModel dataModel, BehaviorModels.BehaviorModel behavior)
		{
			Value = dataModel.Convert(value);
			Behavior = behavior;
		}
		// Selects the cell's row and scrolls it into view.
		public void Focus()
		{
			if (Grid != null)
				Grid.SelectRow(Row);
		}
		// The display text: the value's text, empty for DBNull.
		public override string ToString()
		{
			return Value == null || Value is DBNull ? "" : Value.ToString();
		}
	}

	public class Header : Cell
	{
	}

	public class RowHeader : Cell
	{
	}

	// A click on it sorts the rows by its column.
	public class ColumnHeader : Cell
	{
		public ColumnHeader(string caption) : base(caption)
		{
			Behavior = new BehaviorModels.ColumnHeader(true);
		}
	}
}

namespace SourceGrid2.BehaviorModels
{
	public class BehaviorModel
	{
		public virtual void OnClick(PositionEventArgs e)
		{
		}
	}

	// The cell takes no focus of its own; in row selection its row still selects.
	public class Unselectable : BehaviorModel
	{
	}

	public class ColumnHeader : BehaviorModel
	{
		private bool sortable;

		public ColumnHeader(bool sortable)
		{
			this.sortable = sortable;
		}
		// Sorts ascending, and descending on the next click on the same column.
		public override void OnClick(PositionEventArgs e)
		{
			if (sortable && e.Cell != null && e.Cell.Grid != null)
				e.Cell.Grid.SortByColumn(e.Position.Column);
		}
	}
}

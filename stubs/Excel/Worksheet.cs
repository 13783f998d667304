// Stand-in for Excel's Worksheet and Range automation objects (see Excel.cs): a sheet's cells as
// read from the file, its selection, and the grid that shows them in the stand-in's window.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Excel
{
	public class Worksheet
	{
		private readonly object[,] values;
		private int sel_row = 1, sel_col = 1, sel_rows = 1, sel_cols = 1, active_row = 1, active_col = 1;
		private DataGridView grid;
		private bool selecting;

		internal Worksheet(Workbook parent, int index, string name, List<object[]> rows)
		{
			Parent = parent;
			Index = index;
			Name = name;
			int cols = 0;
			foreach (object[] row in rows) { cols = Math.Max(cols, row.Length); }
			values = new object[rows.Count, cols];
			for (int r = 0; r < rows.Count; r++)
			{
				for (int c = 0; c < rows[r].Length; c++) { values[r, c] = rows[r][c]; }
			}
		}

		public Workbook Parent { get; private set; }

		public int Index { get; private set; }

		public string Name { get; private set; }

		/// <summary>
		/// Every cell of the sheet, as in Excel: Cells[r, c] is the cell at row r, column c.
		/// </summary>
		public Range Cells
		{
			get { return new Range(this, 1, 1, 1048576, 16384); }
		}

		/// <summary>
		/// Range[a, b] spans from cell a to cell b.
		/// </summary>
		public SheetRange Range
		{
			get { return new SheetRange(this); }
		}

		/// <summary>
		/// The rectangle that holds every filled cell.
		/// </summary>
		public Range UsedRange
		{
			get
			{
				int top = int.MaxValue, left = int.MaxValue, bottom = 0, right = 0;
				for (int r = 0; r < values.GetLength(0); r++)
				{
					for (int c = 0; c < values.GetLength(1); c++)
					{
						if (values[r, c] == null) { continue; }
						top = Math.Min(top, r + 1); left = Math.Min(left, c + 1);
						bottom = Math.Max(bottom, r + 1); right = Math.Max(right, c + 1);
					}
				}
				if (bottom == 0) { return new Range(this, 1, 1, 1, 1); }
				return new Range(this, top, left, bottom - top + 1, right - left + 1);
			}
		}

		public void Select(object Replace)
		{
			Parent.Application.ShowSheet(this);
		}

		internal Range Selection
		{
			get { return new Range(this, sel_row, sel_col, sel_rows, sel_cols); }
		}

		internal Range ActiveCell
		{
			get { return new Range(this, active_row, active_col, 1, 1); }
		}

		internal object Value(int row, int col)
		{
			if (row > values.GetLength(0) || col > values.GetLength(1)) { return null; }
			return values[row - 1, col - 1];
		}

		internal void SetSelection(Range range)
		{
			sel_row = range.Row; sel_col = range.Column;
			sel_rows = range.Rows.Count; sel_cols = range.Columns.Count;
			active_row = range.Row; active_col = range.Column;
			ShowSelection();
		}

		/// <summary>
		/// The sheet's cells in a grid with column letters and row numbers.
		/// </summary>
		internal DataGridView CreateGrid()
		{
			grid = new DataGridView();
			grid.Dock = DockStyle.Fill;
			grid.ReadOnly = true;
			grid.AllowUserToAddRows = false;
			grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
			grid.RowHeadersWidth = 60;
			for (int c = 0; c < Math.Max(values.GetLength(1), 1); c++)
			{
				string letters = string.Empty;
				for (int n = c + 1; n > 0; n = (n - 1) / 26) { letters = (char)('A' + (n - 1) % 26) + letters; }
				grid.Columns.Add(letters, letters);
			}
			for (int r = 0; r < values.GetLength(0); r++)
			{
				object[] row = new object[values.GetLength(1)];
				for (int c = 0; c < row.Length; c++) { row[c] = values[r, c]; }
				grid.Rows.Add(row);
				grid.Rows[r].HeaderCell.Value = (r + 1).ToString();
			}
			grid.SelectionChanged += Grid_SelectionChanged;
			grid.HandleCreated += delegate { ShowSelection(); };
			return grid;
		}

		// What the user selects in the grid becomes Selection and ActiveCell.
		private void Grid_SelectionChanged(object sender, EventArgs e)
		{
			if (selecting || grid.SelectedCells.Count == 0) { return; }
			int top = int.MaxValue, left = int.MaxValue, bottom = 0, right = 0;
			foreach (DataGridViewCell cell in grid.SelectedCells)
			{
				top = Math.Min(top, cell.RowIndex + 1); left = Math.Min(left, cell.ColumnIndex + 1);
				bottom = Math.Max(bottom, cell.RowIndex + 1); right = Math.Max(right, cell.ColumnIndex + 1);
			}
			sel_row = top; sel_col = left; sel_rows = bottom - top + 1; sel_cols = right - left + 1;
			if (grid.CurrentCell != null)
			{
				active_row = grid.CurrentCell.RowIndex + 1;
				active_col = grid.CurrentCell.ColumnIndex + 1;
			}
			else
			{
				active_row = top; active_col = left;
			}
		}

		private void ShowSelection()
		{
			if (grid == null || !grid.IsHandleCreated) { return; }
			selecting = true;
			if (active_row <= grid.RowCount && active_col <= grid.ColumnCount) { grid.CurrentCell = grid[active_col - 1, active_row - 1]; }
			grid.ClearSelection();
			for (int r = sel_row - 1; r < Math.Min(sel_row - 1 + sel_rows, grid.RowCount); r++)
			{
				for (int c = sel_col - 1; c < Math.Min(sel_col - 1 + sel_cols, grid.ColumnCount); c++)
				{
					grid[c, r].Selected = true;
				}
			}
			selecting = false;
		}
	}

	/// <summary>
	/// Worksheet.Range: Range[a, b] spans from cell a to cell b.
	/// </summary>
	public class SheetRange
	{
		private readonly Worksheet sheet;

		internal SheetRange(Worksheet sheet)
		{
			this.sheet = sheet;
		}

		public Range this[object Cell1, object Cell2]
		{
			get
			{
				Range a = (Range)Cell1, b = (Range)Cell2;
				int top = Math.Min(a.Row, b.Row), left = Math.Min(a.Column, b.Column);
				int bottom = Math.Max(a.Row + a.Rows.Count, b.Row + b.Rows.Count);
				int right = Math.Max(a.Column + a.Columns.Count, b.Column + b.Columns.Count);
				return new Range(sheet, top, left, bottom - top, right - left);
			}
		}
	}

	public class Range
	{
		private readonly Worksheet sheet;
		private readonly int rows, columns, count;

		internal Range(Worksheet sheet, int row, int column, int rows, int columns, int count = -1)
		{
			this.sheet = sheet;
			Row = row;
			Column = column;
			this.rows = rows;
			this.columns = columns;
			this.count = (count < 0) ? rows * columns : count;
		}

		public int Row { get; private set; }

		public int Column { get; private set; }

		public Range Rows
		{
			get { return new Range(sheet, Row, Column, rows, columns, rows); }
		}

		public Range Columns
		{
			get { return new Range(sheet, Row, Column, rows, columns, columns); }
		}

		public int Count
		{
			get { return count; }
		}

		/// <summary>
		/// The cell at RowIndex, ColumnIndex counted from this range's top-left cell.
		/// </summary>
		public Range this[object RowIndex, object ColumnIndex]
		{
			get { return new Range(sheet, Row + Convert.ToInt32(RowIndex) - 1, Column + Convert.ToInt32(ColumnIndex) - 1, 1, 1); }
		}

		/// <summary>
		/// A single cell gives its plain value; more cells give object[,] with lower bounds 1.
		/// </summary>
		public dynamic Value2
		{
			get
			{
				if (rows == 1 && columns == 1) { return sheet.Value(Row, Column); }
				object[,] block = (object[,])Array.CreateInstance(typeof(object), new int[] { rows, columns }, new int[] { 1, 1 });
				for (int r = 1; r <= rows; r++)
				{
					for (int c = 1; c <= columns; c++) { block[r, c] = sheet.Value(Row + r - 1, Column + c - 1); }
				}
				return block;
			}
		}

		public void Select()
		{
			sheet.Select(null);
			sheet.SetSelection(this);
		}
	}
}

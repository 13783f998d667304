// Stand-in for Microsoft Excel and its automation objects (Microsoft.Office.Interop.Excel), which
// need COM and Windows. It holds only the members that Excel2FLD calls. Workbooks (.xls, .xlsx,
// .csv) are read with ExcelDataReader; while Visible is true a window shows the open workbook, and
// what is selected there is Selection and ActiveCell, as in Excel.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using ExcelDataReader;

namespace Microsoft.Office.Interop.Excel
{
	public delegate void AppEvents_WorkbookBeforeCloseEventHandler(Workbook Wb, ref bool Cancel);

	/// <summary>
	/// Excel itself: its open workbooks and the window that shows the active one.
	/// </summary>
	public class Application
	{
		private readonly Workbooks workbooks;
		private Form window;
		private TabControl tabs;
		private bool visible;

		public event AppEvents_WorkbookBeforeCloseEventHandler WorkbookBeforeClose;

		public Application()
		{
			workbooks = new Workbooks(this);
		}

		public Workbooks Workbooks { get { return workbooks; } }

		public bool Visible
		{
			get { return visible; }
			set { visible = value; Show(); }
		}

		internal Workbook ActiveWorkbook
		{
			get { return workbooks.Count == 0 ? null : workbooks[workbooks.Count - 1]; }
		}

		public Worksheet ActiveSheet
		{
			get { return ActiveWorkbook == null ? null : ActiveWorkbook.ActiveSheet; }
		}

		public Range Selection
		{
			get { return ActiveSheet == null ? null : ActiveSheet.Selection; }
		}

		public Range ActiveCell
		{
			get { return ActiveSheet == null ? null : ActiveSheet.ActiveCell; }
		}

		public void Quit()
		{
			workbooks.Clear();
			visible = false;
			if (window != null) { window.Dispose(); window = null; }
		}

		/// <summary>
		/// Raises WorkbookBeforeClose; true when a handler cancels the close. As with Excel, an
		/// exception thrown by a handler does not reach Excel's side.
		/// </summary>
		internal bool CancelClose(Workbook wb)
		{
			bool cancel = false;
			if (WorkbookBeforeClose != null)
			{
				foreach (AppEvents_WorkbookBeforeCloseEventHandler handler in WorkbookBeforeClose.GetInvocationList())
				{
					try { handler(wb, ref cancel); }
					catch (Exception) { }
				}
			}
			return cancel;
		}

		/// <summary>
		/// Shows the window of the active workbook, one tab per sheet, built anew for another workbook.
		/// </summary>
		internal void Show()
		{
			Workbook wb = ActiveWorkbook;
			if (!visible || wb == null)
			{
				if (window != null) { window.Hide(); }
				return;
			}
			if (window == null)
			{
				window = new Form();
				window.StartPosition = FormStartPosition.Manual;
				window.Bounds = new System.Drawing.Rectangle(680, 0, 580, 480);
				tabs = new TabControl();
				tabs.Dock = DockStyle.Fill;
				tabs.SelectedIndexChanged += delegate
				{
					if (ActiveWorkbook != null && tabs.SelectedIndex >= 0) { ActiveWorkbook.active = tabs.SelectedIndex; }
				};
				window.Controls.Add(tabs);
				window.FormClosing += Window_FormClosing;
			}
			window.Text = "Excel (stand-in) - " + Path.GetFileName(wb.FullName);
			if (tabs.Tag == wb)
			{
				window.Show();
				return;
			}
			tabs.Tag = wb;
			tabs.TabPages.Clear();
			foreach (Worksheet sheet in wb.sheets)
			{
				TabPage page = new TabPage(sheet.Name);
				page.Controls.Add(sheet.CreateGrid());
				tabs.TabPages.Add(page);
			}
			tabs.SelectedIndex = wb.active;
			window.Show();
		}

		internal void ShowSheet(Worksheet sheet)
		{
			sheet.Parent.active = sheet.Index - 1;
			if (window != null && sheet.Parent == ActiveWorkbook && tabs.TabCount > sheet.Index - 1)
			{
				tabs.SelectedIndex = sheet.Index - 1;
			}
		}

		// Closing the window closes its workbook, which a WorkbookBeforeClose handler may refuse.
		private void Window_FormClosing(object sender, FormClosingEventArgs e)
		{
			e.Cancel = true;
			if (ActiveWorkbook != null)
			{
				ActiveWorkbook.Close(false, null, null);
			}
		}
	}

	public class Workbooks : List<Workbook>
	{
		private readonly Application app;

		internal Workbooks(Application app)
		{
			this.app = app;
		}

		public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format,
			object Password, object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin,
			object Delimiter, object Editable, object Notify, object Converter, object AddToMru,
			object Local, object CorruptLoad)
		{
			Workbook wb = new Workbook(app, Path.GetFullPath(Filename));
			Add(wb);
			app.Show();
			return wb;
		}
	}

	public class Workbook
	{
		private readonly Application app;
		internal readonly List<Worksheet> sheets = new List<Worksheet>();
		internal int active;

		internal Workbook(Application app, string path)
		{
			this.app = app;
			FullName = path;
			using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			using (IExcelDataReader reader = path.EndsWith(".csv", StringComparison.OrdinalIgnoreCase)
				? ExcelReaderFactory.CreateCsvReader(stream)
				: ExcelReaderFactory.CreateReader(stream))
			{
				do
				{
					List<object[]> rows = new List<object[]>();
					while (reader.Read())
					{
						object[] row = new object[reader.FieldCount];
						for (int i = 0; i < row.Length; i++)
						{
							row[i] = ToValue2(reader.GetValue(i));
						}
						rows.Add(row);
					}
					sheets.Add(new Worksheet(this, sheets.Count + 1, reader.Name, rows));
				} while (reader.NextResult());
			}
		}

		public string FullName { get; private set; }

		internal Application Application { get { return app; } }

		public Worksheet ActiveSheet { get { return sheets[active]; } }

		public Sheets Sheets { get { return new Sheets(this); } }

		public void Close(object SaveChanges, object Filename, object RouteWorkbook)
		{
			if (app.CancelClose(this))
			{
				return;
			}
			app.Workbooks.Remove(this);
			app.Show();
		}

		/// <summary>
		/// Value2 as Excel gives it: numbers (and numeric text of a csv) as double, dates as their
		/// OLE Automation double, text as string, an empty cell as null.
		/// </summary>
		private static object ToValue2(object value)
		{
			double number;
			if (value == null || value is DBNull || "".Equals(value)) { return null; }
			if (value is DateTime) { return ((DateTime)value).ToOADate(); }
			if (value is TimeSpan) { return ((TimeSpan)value).TotalDays; }
			if (value is string)
			{
				if (double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) { return number; }
				return value;
			}
			if (value is bool) { return value; }
			return Convert.ToDouble(value, CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// A workbook's sheets, counted from 1 as in Excel.
	/// </summary>
	public class Sheets
	{
		private readonly Workbook wb;

		internal Sheets(Workbook wb)
		{
			this.wb = wb;
		}

		public Worksheet this[object Index]
		{
			get { return wb.sheets[Convert.ToInt32(Index) - 1]; }
		}
	}
}

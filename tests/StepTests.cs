/*
 * Checks time-step exports in four cases: several workbooks written as steps, several steps cut
 * from one sheet, a time label read from a cell for each step, and the file list that orders the
 * workbooks. Each test opens generated csv files through Ui.Main, imports a range and calls
 * Ui.Export, which clicks the send button and returns the lines of the field file; Numbers reads
 * back the data files. Message boxes must be answered in advance with Ui.Answer. Ui.Messages keeps
 * every text for the whole run, so later assertions also list earlier messages.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Excel2FLD.Properties;
using Xunit;

namespace Excel2FLD.Tests
{
	public class StepTests
	{
		/// <summary>
		/// Splits a data file into tokens on spaces and line breaks and drops the empty ones, so
		/// the checks ignore how values are spread over lines.
		/// </summary>
		static string[] Numbers(string path)
		{
			return File.ReadAllText(path).Split(new[] { ' ', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
		}

		[Fact]
		public void Several_workbooks_are_written_as_time_steps()
		{
			// Each workbook has three rows of two numbers, and t1 and t2 add 10 and 20 to t0's
			// values, so any output value shows which workbook it came from.
			string[] books = { Ui.File("t0.csv", "1,2", "3,4", "5,6"), Ui.File("t1.csv", "11,12", "13,14", "15,16"), Ui.File("t2.csv", "21,22", "23,24", "25,26") };
			Ui.Main(form =>
			{
				Ui.Get<CheckBox>(form, "MultiExcel_cBox").Checked = true;
				// Queued before Choose, this action runs when Open_FileList_btn shows the list.
				// Add_File_btn's dialog takes the three books, and selecting item 1 makes t1 the
				// opened workbook.
				Ui.When(f => f is FileList, list =>
				{
					Ui.Click(list, "Add_File_btn");
					Ui.Get<ListView>(list, "listView").Items[1].Selected = true;
					Ui.Click(list, "Close_btn");
				});
				Ui.Choose(books);
				Ui.Click(form, "Open_FileList_btn");
				Assert.Equal(books[1], Ui.Get<TextBox>(form, "Excelfile_tBox").Text);
				Ui.Click(form, "RangeImport_btn");
				Ui.Get<TabControl>(form, "Format_Tab").SelectedIndex = 0;
				Ui.Get<CheckBox>(form, "UseComment_cBox").Checked = true;
				// With labels on and A1 as the label cell, each step's time value is A1 of its own
				// workbook: 1, 11 and 21.
				Ui.Get<Microsoft.Office.Interop.Excel.Application>(form, "ExcelApp").ActiveSheet.Cells[1, 1].Select();
				Ui.Click(form, "Comment_def_btn");
				string[] fld = Ui.Export(form);
				string name = Path.GetFileNameWithoutExtension(Ui.Get<TextBox>(form, "Save_Fname_tBox").Text);
				Assert.Contains("nstep = 3", fld);
				Assert.Equal(new[] { "time value = \"1\"", "time value = \"11\"", "time value = \"21\"" }, fld.Where(l => l.StartsWith("time")));
				Ui.Get<CheckBox>(form, "UseComment_cBox").Checked = false;
				// The filter drops the three time lines, leaving fld.Length - 3 lines. Skipping
				// fld.Length - 9 of them keeps the last six: a variable line and EOT for each
				// step, each pointing at valN.dat in a folder named after the saved file.
				Assert.Equal(new[] { "variable 1  file=" + name + "\\val0.dat filetype=ascii", "EOT",
					"variable 1  file=" + name + "\\val1.dat filetype=ascii", "EOT",
					"variable 1  file=" + name + "\\val2.dat filetype=ascii", "EOT" }, fld.Where(l => !l.StartsWith("time")).Skip(fld.Length - 9));
				for (int step = 0; step < 3; step++)
				{
					// Each step's file lists its workbook's rows from the last row up; step 1, for
					// example, gives 15,16,13,14,11,12.
					Assert.Equal(new[] { 5, 6, 3, 4, 1, 2 }.Select(v => (v + 10 * step).ToString()), Numbers(Ui.Output(form, name + "/val" + step + ".dat")));
				}

				// The list tab names the same files, with the header line skipped.
				Ui.Get<TabControl>(form, "Format_Tab").SelectedIndex = 1;
				Ui.Get<RadioButton>(form, "scat_rBtn").Checked = true;
				Ui.Get<DataGridView>(form, "Col_List_Grid").Rows[0].Cells[0].Value = 1;
				Ui.Get<DataGridView>(form, "Col_List_Grid").Rows[1].Cells[0].Value = 2;
				fld = Ui.Export(form);
				name = Path.GetFileNameWithoutExtension(Ui.Get<TextBox>(form, "Save_Fname_tBox").Text);
				// In scatter mode on the list tab, grid columns 1 and 2 become coordinates. The
				// coord line skips the header line and reads with offset 0 and stride 2. val2.dat
				// starts with the Coord_X and Coord_Y headers, followed by t2's numbers.
				Assert.Contains("coord 1  file=" + name + "\\val2.dat  filetype=ascii  skip=1  offset=0  stride=2", fld);
				Assert.Equal(new[] { "Coord_X", "Coord_Y", "21", "22", "23", "24", "25", "26" }, Numbers(Ui.Output(form, name + "/val2.dat")));

				// An empty cell in a later workbook, or in the first when the range was chosen in another, is refused as at import.
				File.WriteAllLines(books[2], new[] { "21,22", ",24", "25,26" });
				// Each refused export shows one message box, so an OK answer is queued before each
				// click, and both texts end up in Ui.Messages.
				Ui.Answer(DialogResult.OK);
				Ui.Click(form, "SendMAVS_btn");
				File.WriteAllLines(books[0], new[] { "1,2", "3,", "5,6" });
				Ui.Answer(DialogResult.OK);
				Ui.Click(form, "SendMAVS_btn");
				Assert.Equal(new[] { Resources.NO_Numeric_MES, Resources.NO_Numeric_MES }, Ui.Messages);
				// Excel stays visible after both refusals.
				Assert.True(Ui.Get<Microsoft.Office.Interop.Excel.Application>(form, "ExcelApp").Visible);

				// With the range chosen in the first workbook, a second export starts from it again, not from the last.
				File.WriteAllLines(books[0], new[] { "1,2", "3,4", "5,6" });
				File.WriteAllLines(books[2], new[] { "21,22", "23,24", "25,26" });
				// Both files are whole again. Selecting item 0 reopens t0, and the range is then
				// imported there.
				Ui.When(f => f is FileList, list =>
				{
					Ui.Get<ListView>(list, "listView").Items[0].Selected = true;
					Ui.Click(list, "Close_btn");
				});
				Ui.Click(form, "Open_FileList_btn");
				Ui.Click(form, "RangeImport_btn");
				Ui.Get<TabControl>(form, "Format_Tab").SelectedIndex = 0;
				Ui.Export(form);
				// After two exports in a row, step 0's file still holds t0's rows: 5,6,3,4,1,2.
				Ui.Export(form);
				name = Path.GetFileNameWithoutExtension(Ui.Get<TextBox>(form, "Save_Fname_tBox").Text);
				Assert.Equal(new[] { "5", "6", "3", "4", "1", "2" }, Numbers(Ui.Output(form, name + "/val0.dat")));
			}, books[0]);
		}

		[Fact]
		public void Several_steps_are_cut_from_one_sheet()
		{
			Ui.Main(form =>
			{
				Ui.Get<CheckBox>(form, "OneFileM_On_cBox").Checked = true;
				// With 3 steps and one gap row between steps, the 8-row sheet fits 2 rows a step:
				// 2+1+2+1+2 = 8. At 3 rows a step the warning ends with Total_pNum_over and the
				// export is refused with WRONG_NODE_NUM.
				Ui.Get<NumericUpDown>(form, "OneFileM_Step_num").Value = 3;
				Ui.Get<NumericUpDown>(form, "OneFileM_Skip_num").Value = 1;
				Ui.Click(form, "RangeImport_btn");
				Ui.Get<TabControl>(form, "Format_Tab").SelectedIndex = 0;
				NumericUpDown rows = Ui.Get<NumericUpDown>(form, "GridRow_num");
				Label check = Ui.Get<Label>(form, "G_OneFileM_Warning_label");
				rows.Value = 3;
				Assert.EndsWith(Resources.Total_pNum_over, check.Text);
				Ui.Answer(DialogResult.OK);
				Ui.Click(form, "SendMAVS_btn");
				Assert.Equal(new[] { Resources.WRONG_NODE_NUM }, Ui.Messages);
				rows.Value = 2;
				Assert.DoesNotContain(Resources.Total_pNum_over, check.Text);

				// OutCoord_check adds name_cod.dat. Its first two lines are skipped, which matches
				// skip=2 in its coord line.
				Ui.Get<CheckBox>(form, "OutCoord_check").Checked = true;
				string[] fld = Ui.Export(form);
				string name = Path.GetFileNameWithoutExtension(Ui.Get<TextBox>(form, "Save_Fname_tBox").Text);
				Assert.Contains("nstep = 3", fld);
				// Step 1 is sheet rows 4 and 5, written last row first: 13,14,11,12.
				Assert.Equal(new[] { "13", "14", "11", "12" }, Numbers(Ui.Output(form, name + "/val1.dat")));
				Assert.Contains("coord 1  file=" + name + "_cod.dat filetype=ascii skip=2 stride=1", fld);
				Assert.Equal(new[] { "0", "2", "0", "8" }, File.ReadAllLines(Ui.Output(form, name + "_cod.dat")).Skip(2));

				Ui.Get<TabControl>(form, "Format_Tab").SelectedIndex = 1;
				Ui.Get<RadioButton>(form, "scat_rBtn").Checked = true;
				Ui.Get<NumericUpDown>(form, "list_grid_I_num").Value = 2;
				Ui.Get<DataGridView>(form, "Col_List_Grid").Rows[0].Cells[0].Value = 1;
				Ui.Get<DataGridView>(form, "Col_List_Grid").Rows[1].Cells[0].Value = 2;
				Ui.Export(form);
				name = Path.GetFileNameWithoutExtension(Ui.Get<TextBox>(form, "Save_Fname_tBox").Text);
				Assert.Equal(new[] { "Coord_X", "Coord_Y", "21", "22", "23", "24" }, Numbers(Ui.Output(form, name + "/val2.dat")));

				// An empty cell inside a step is refused.
				Ui.Call(form, "Read_Excelfile", Ui.File("hole.csv", "1,2", "3,4", "gap,", "11,12", "13,", "gap,", "21,22", "23,24"));
				// hole.csv has the same layout, but row 5 lacks its second value, which falls
				// inside step 1.
				Ui.Click(form, "RangeImport_btn");
				Ui.Get<TabControl>(form, "Format_Tab").SelectedIndex = 0;
				rows.Value = 2;
				Ui.Answer(DialogResult.OK);
				Ui.Click(form, "SendMAVS_btn");
				// WRONG_NODE_NUM from earlier in this run is still in the list, ahead of the new
				// refusal.
				Assert.Equal(new[] { Resources.WRONG_NODE_NUM, Resources.NO_Numeric_MES }, Ui.Messages);
			}, Ui.File("steps.csv", "1,2", "3,4", "gap,", "11,12", "13,14", "gap,", "21,22", "23,24"));
		}

		[Fact]
		public void Time_labels_come_from_a_cell_for_each_step()
		{
			Ui.Main(form =>
			{
				// The third column holds the labels, by row: t0, a*b, 0.25, t-1, empty, empty,
				// 12.5, empty.
				var excel = Ui.Get<Microsoft.Office.Interop.Excel.Application>(form, "ExcelApp");
				Ui.Get<CheckBox>(form, "UseComment_cBox").Checked = true;
				TextBox label = Ui.Get<TextBox>(form, "Comment_tBox");

				// Refused: several cells, text outside the allowed characters
				excel.ActiveSheet.Range[excel.ActiveSheet.Cells[1, 1], excel.ActiveSheet.Cells[1, 2]].Select();
				// A two-cell selection leaves the label empty without any message box. C2 holds
				// a*b and is refused with INVALID_STR_MSG.
				Ui.Click(form, "Comment_def_btn");
				Assert.Equal("", label.Text);
				excel.ActiveSheet.Cells[2, 3].Select();
				Ui.Answer(DialogResult.OK);
				Ui.Click(form, "Comment_def_btn");
				Assert.Equal(new[] { Resources.INVALID_STR_MSG }, Ui.Messages);

				// A number read as a time of day
				excel.ActiveSheet.Cells[3, 3].Select();
				// C3 holds 0.25, which is shown as it stands. With DateTime_cBox checked it is
				// shown as the time of day that the OA date 0.25 gives.
				Ui.Click(form, "Comment_def_btn");
				Assert.Equal("0.25", label.Text);
				Ui.Get<CheckBox>(form, "DateTime_cBox").Checked = true;
				Assert.Equal(DateTime.FromOADate(0.25).ToLongTimeString(), label.Text);
				Ui.Get<CheckBox>(form, "DateTime_cBox").Checked = false;

				// Three steps in one sheet, the label 3 rows further down for each
				excel.ActiveSheet.Cells[1, 3].Select();
				// With C1 as the label cell and a label step of 3, the steps read rows 1, 4 and 7,
				// giving t0, t-1 and 12.5.
				Ui.Click(form, "Comment_def_btn");
				Ui.Get<CheckBox>(form, "OneFileM_On_cBox").Checked = true;
				Ui.Get<NumericUpDown>(form, "OneFileM_Step_num").Value = 3;
				Ui.Get<NumericUpDown>(form, "OneFileM_Skip_num").Value = 1;
				Ui.Get<NumericUpDown>(form, "OneFileM_Comment_skip_num").Value = 3;
				excel.ActiveSheet.Range[excel.ActiveSheet.Cells[1, 1], excel.ActiveSheet.Cells[8, 2]].Select();
				Ui.Click(form, "RangeImport_btn");
				Ui.Get<TabControl>(form, "Format_Tab").SelectedIndex = 0;
				Ui.Get<NumericUpDown>(form, "GridRow_num").Value = 2;
				string[] fld = Ui.Export(form);
				Assert.Equal(new[] { "time value = \"t0\"", "time value = \"t-1\"", "time value = \"12.5\"" }, fld.Where(l => l.StartsWith("time")));

				// An empty label cell gives an empty label.
				Ui.Get<NumericUpDown>(form, "OneFileM_Comment_skip_num").Value = 2;
				// With a step of 2 the steps read rows 1, 3 and 5: t0, 0.25 and the empty C5.
				fld = Ui.Export(form);
				Assert.Equal(new[] { "time value = \"t0\"", "time value = \"0.25\"", "time value = \"\"" }, fld.Where(l => l.StartsWith("time")));
			}, Ui.File("labels.csv", "1,2,t0", "3,4,a*b", ",,0.25", "11,12,t-1", "13,14,", ",,", "21,22,12.5", "23,24,"));
		}

		[Fact]
		public void The_file_list_orders_and_edits_the_steps()
		{
			// The three workbooks have the same content, so only their names and order tell them
			// apart.
			string a = Ui.File("a.csv", "1,2", "3,4"), b = Ui.File("b.csv", "1,2", "3,4"), c = Ui.File("c.csv", "1,2", "3,4");
			Ui.Main(form =>
			{
				Ui.Get<CheckBox>(form, "MultiExcel_cBox").Checked = true;
				Ui.When(f => f is FileList, list =>
				{
					ListView view = Ui.Get<ListView>(list, "listView");
					Func<string> names = () => string.Join(",", view.Items.Cast<ListViewItem>().Select(i => i.Text));
					// The pending Choose(c, a, b) answers this Add. The list shows a, b, c under
					// four columns, with the full path in the fourth.
					Ui.Click(list, "Add_File_btn");
					Assert.Equal(new[] { Resources.COLUMN_NAME, Resources.COLUMN_C_DATE, Resources.COLUMN_W_DATE, Resources.COLUMN_PATH }, view.Columns.Cast<ColumnHeader>().Select(h => h.Text));
					Assert.Equal("a.csv,b.csv,c.csv", names());
					Assert.Equal(c, view.Items[2].SubItems[3].Text);
					Assert.Equal("3", Ui.Get<Label>(list, "Num_label").Text);
					// Calling the name column's click handler directly sorts the list descending
					// the first time and ascending again the second time.
					Ui.Call(list, "listView_ColumnClick", view, new ColumnClickEventArgs(0));
					Assert.Equal("c.csv,b.csv,a.csv", names());
					Ui.Call(list, "listView_ColumnClick", view, new ColumnClickEventArgs(0));
					Assert.Equal("a.csv,b.csv,c.csv", names());

					// Up on the third item moves c above b; Down on the first item then moves a
					// below c.
					view.Items[2].Selected = true;
					Ui.Click(list, "Up_btn");
					Assert.Equal("a.csv,c.csv,b.csv", names());
					view.SelectedItems.Clear();
					view.Items[0].Selected = true;
					Ui.Click(list, "Down_btn");
					Assert.Equal("c.csv,a.csv,b.csv", names());

					// Yes to the delete prompt leaves two items, and the count label follows.
					Ui.Answer(DialogResult.Yes);
					Ui.Click(list, "SelectDel_btn");
					Assert.Equal("b.csv,c.csv", names());
					Assert.Equal("2", Ui.Get<Label>(list, "Num_label").Text);

					// No to the clear prompt keeps both items. Yes empties the list, shows the
					// warning label and disables Close.
					Ui.Answer(DialogResult.No);
					Ui.Click(list, "Clear_btn");
					Assert.Equal(2, view.Items.Count);
					Ui.Answer(DialogResult.Yes);
					Ui.Click(list, "Clear_btn");
					Assert.Equal(new[] { Resources.DEL_SELECT_LIST_MSG, Resources.DEL_ALL_LIST_MSG, Resources.DEL_ALL_LIST_MSG }, Ui.Messages);
					Assert.True(Ui.Get<Label>(list, "Warning_label").Visible);
					Assert.False(Ui.Get<Button>(list, "Close_btn").Enabled);

					// Queued inside this action, this Choose answers the second Add. The main form
					// then gets the files as a, c with a count of 2.
					Ui.Choose(c, a);
					Ui.Click(list, "Add_File_btn");
					Ui.Click(list, "Close_btn");
				});
				Ui.Choose(c, a, b);
				Ui.Click(form, "Open_FileList_btn");
				Assert.Equal(new[] { a, c }, Params.excel_filenames);
				Assert.Equal("2", Ui.Get<Label>(form, "FileNumVal_label").Text);
			}, a);
		}
	}
}

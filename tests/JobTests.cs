/*
 * Each test writes small CSV workbooks, runs the main form on them through Ui.Main, and drives the
 * form through its buttons and handlers. It then checks what the form shows, writes and starts:
 * the interface language, opening a workbook, importing a range, grid and list exports, output
 * names and folders, the viewer process and help.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Excel2FLD.Properties;
using Xunit;

namespace Excel2FLD.Tests
{
	public class JobTests
	{
		[Fact]
		public void Japanese_by_default_English_with_the_en_argument()
		{
			// Exit_MES must differ between ja and en and must not be empty, so the one message
			// checked at the end shows which language was used.
			string ja = Resources.ResourceManager.GetString("Exit_MES", new CultureInfo("ja"));
			string en = Resources.ResourceManager.GetString("Exit_MES", new CultureInfo("en"));
			Assert.NotEqual(ja, en);
			Assert.False(string.IsNullOrEmpty(ja) || string.IsNullOrEmpty(en));

			string csv = Ui.File("a.csv", "1,2", "3,4");
			foreach (string[] args in new[] { new[] { csv }, new[] { csv, "-en" } })
			{
				bool english = args.Length == 2;
				Ui.Main(form =>
				{
					Assert.Equal(english ? "Close" : "閉じる", Ui.Get<Button>(form, "Close_btn").Text);
					Ui.Click(form, "RangeImport_btn");
					Ui.Export(form);
					// Only the second run, which adds -en, passes " -lang C" to the viewer started
					// after the export.
					Assert.Equal(english, Ui.Viewer().Contains(" -lang C"));
					Ui.Answer(DialogResult.OK);
					Ui.Click(form, "Close_btn");
				}, args);
				// Each run records exactly one message, the exit message in that run's language.
				Assert.Equal(english ? en : ja, Ui.Messages.Single());
			}
		}

		[Fact]
		public void Browse_or_a_dropped_file_opens_the_workbook()
		{
			string a = Ui.File("a.csv", "1,2", "3,4");
			string b = Ui.File("b.csv", "5,6", "7,8");
			Ui.Main(form =>
			{
				var excel = Ui.Get<Microsoft.Office.Interop.Excel.Application>(form, "ExcelApp");
				DataObject drop = new DataObject(DataFormats.FileDrop, new[] { b });
				// The form starts on a, so Single() holding b shows that a dropped file replaces
				// the open workbook instead of adding a second one.
				Ui.Call(form, "ExcelFile2MAVS_DragDrop", form, new DragEventArgs(drop, 0, 0, 0, DragDropEffects.All, DragDropEffects.All));
				Assert.Equal(b, excel.Workbooks.Single().FullName);

				Ui.Choose(a);
				Ui.Click(form, "OpenExcelFile_btn");
				Assert.Equal(a, excel.Workbooks.Single().FullName);
				Assert.Equal(a, Ui.Get<TextBox>(form, "Excelfile_tBox").Text);
			}, a);
		}

		[Fact]
		public void Import_counts_the_range_and_refuses_text()
		{
			string tall = Ui.File("tall.csv", "1,2", "3,4", "5,6", "7,8");
			Ui.Main(form =>
			{
				// Four rows by two columns give tab 1, list rows named DATA0 and DATA1, a grid row
				// count of 4 and a column count of 2.
				Ui.Click(form, "RangeImport_btn");
				Assert.Equal(1, Ui.Get<TabControl>(form, "Format_Tab").SelectedIndex);
				Assert.Equal(2, Ui.Get<DataGridView>(form, "Col_List_Grid").Rows.Count);
				Assert.Equal("DATA1", Ui.Get<DataGridView>(form, "Col_List_Grid").Rows[1].Cells[1].Value);
				Assert.Equal(4, Ui.Get<NumericUpDown>(form, "GridRow_num").Value);
				Assert.Equal("2", Ui.Get<TextBox>(form, "GridCol_tBox").Text);
				Assert.True(Ui.Get<Button>(form, "SendMAVS_btn").Enabled);

				// After a file with the text cell x is read, the import is refused with
				// NO_Numeric_MES and the earlier two-row list stays.
				Ui.Call(form, "Read_Excelfile", Ui.File("text.csv", "1,2,3", "4,x,6"));
				Ui.Answer(DialogResult.OK);
				Ui.Click(form, "RangeImport_btn");
				Assert.Equal(new[] { Resources.NO_Numeric_MES }, Ui.Messages);
				Assert.Equal(2, Ui.Get<DataGridView>(form, "Col_List_Grid").Rows.Count);
			}, tall);
		}

		[Fact]
		public void Grid_export_writes_a_2D_uniform_field_bottom_up()
		{
			Ui.Main(form =>
			{
				Ui.Click(form, "RangeImport_btn");
				// Each coordinate box takes effect through its Leave handler. Ymax = -1 lies below
				// Ymin = 0, so the coordinate file later shows Ymax kept at 2.
				Ui.Get<CheckBox>(form, "OutCoord_check").Checked = true;
				Ui.Get<TextBox>(form, "Xmin_text").Text = "0.5";
				Ui.Call(form, "Xmin_text_Leave", form, EventArgs.Empty);
				Ui.Get<TextBox>(form, "Ymax_text").Text = "-1";
				Ui.Call(form, "Ymax_text_Leave", form, EventArgs.Empty);
				Ui.Get<TextBox>(form, "grid_ValName_tBox").Text = "temp_1";
				Ui.Call(form, "grid_ValName_tBox_Leave", form, EventArgs.Empty);
				string[] fld = Ui.Export(form);
				string name = Path.GetFileNameWithoutExtension(Ui.Get<TextBox>(form, "Save_Fname_tBox").Text);
				// The 2-row, 3-column range gives dim1 = 3 across and dim2 = 2 down.
				Assert.Equal(new[] { "ndim = 2", "dim1 = 3", "dim2 = 2", "nspace = 2", "veclen = 1", "data = float", "field = uniform", "label = temp_1" }, fld.Skip(3).Take(8));
				Assert.Contains("variable 1  file=" + name + "_val.dat filetype=ascii", fld);
				Assert.Contains("coord 2  file=" + name + "_cod.dat filetype=ascii skip=4 stride=1", fld);
				// Rows are written bottom row first, each value right-aligned in three characters,
				// so csv row 4,5,6 becomes the first line.
				Assert.Equal(new[] { "  4  5  6", "  1  2  3" }, File.ReadAllLines(Ui.Output(form, name + "_val.dat")));
				Assert.Equal(new[] { "0.5", "3", "0", "2" }, File.ReadAllLines(Ui.Output(form, name + "_cod.dat")).Skip(2));
			}, Ui.File("grid.csv", "1,2,3", "4,5,6"));
		}

		[Fact]
		public void List_export_writes_scattered_points_and_structured_grids()
		{
			Ui.Main(form =>
			{
				Ui.Click(form, "RangeImport_btn");
				Ui.Get<TabControl>(form, "Format_Tab").SelectedIndex = 1;
				Ui.Get<RadioButton>(form, "scat_rBtn").Checked = true;
				DataGridView columns = Ui.Get<DataGridView>(form, "Col_List_Grid");
				// Cell 0 of a list row is that column's role: column 1 gets 1, column 2 gets
				// ValueType2 and column 4 gets 4, while column 3 is named T.
				columns.Rows[0].Cells[0].Value = 1;
				columns.Rows[1].Cells[0].Value = Resources.ValueType2;
				columns.Rows[3].Cells[0].Value = 4;
				columns.Rows[2].Cells[1].Value = "T";
				string[] fld = Ui.Export(form);
				string val = Ui.Get<TextBox>(form, "Save_Fname_tBox").Text.Replace(".fld", "_val.dat");
				Assert.Equal(new[] { "ndim = 1", "dim1 = 6", "nspace = 2", "veclen = 1", "data = float", "field = irregular", "label = T " }, fld.Skip(3).Take(7));
				// Offsets count columns from 0, with a stride of 4 per line after one header line,
				// so offset 2 is T and offset 1 is the second coordinate.
				Assert.Contains("variable 1  file=" + val + "  filetype=ascii  skip=1  offset=2  stride=4", fld);
				Assert.Contains("coord 2  file=" + val + "  filetype=ascii  skip=1  offset=1  stride=4", fld);
				string[] lines = File.ReadAllLines(Ui.Output(form, val));
				Assert.Equal(new[] { "Coord_X", "Coord_Y", "T", "DATA3" }, lines[0].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
				Assert.Equal(new[] { "1", "1", "3.5", "9" }, lines[5].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));

				// A 2D structured grid of 3 x 2 points
				Ui.Get<RadioButton>(form, "grid2D_rBtn").Checked = true;
				Ui.Get<NumericUpDown>(form, "list_grid_I_num").Value = 3;
				Ui.Get<NumericUpDown>(form, "list_grid_J_num").Value = 2;
				fld = Ui.Export(form);
				Assert.Equal(new[] { "ndim = 2", "dim1 = 3", "dim2 = 2", "nspace = 2" }, fld.Skip(3).Take(4));

				// Refused: a wrong point count, too few coordinates, the same coordinate twice
				Ui.Get<NumericUpDown>(form, "list_grid_J_num").Value = 3;
				columns.Rows[1].Cells[0].Value = 0;
				Ui.Answer(DialogResult.OK);
				Ui.Click(form, "SendMAVS_btn");
				columns.Rows[1].Cells[0].Value = 1;
				Ui.Answer(DialogResult.OK);
				Ui.Click(form, "SendMAVS_btn");
				Assert.Equal(Resources.ERR_LOW_COORD_2D + Environment.NewLine + Resources.WRONG_NODE_NUM, Ui.Messages[0]);
				Assert.Equal(Resources.ERR_DOUBLE_COORD + Environment.NewLine + Resources.WRONG_NODE_NUM, Ui.Messages[1]);
			}, Ui.File("list.csv", "0,0,1.5,1", "1,0,2.5,2", "2,0,2.5,3", "0,1,4.5,4", "1,1,3.5,9", "2,1,0.5,6"));
		}

		[Fact]
		public void Output_goes_to_the_chosen_folder_and_name()
		{
			string folder = Path.Combine(Path.GetDirectoryName(Ui.File("a.csv", "1,2", "3,4")), "out");
			Directory.CreateDirectory(folder);
			Ui.Main(form =>
			{
				Ui.Click(form, "RangeImport_btn");
				Assert.Equal(Params.default_saveDir, Ui.Get<TextBox>(form, "SaveDir_tBox").Text);
				Ui.Export(form);
				Assert.Matches(@"^MArXL_\d{12}\.fld$", Ui.Get<TextBox>(form, "Save_Fname_tBox").Text);

				Ui.Get<CheckBox>(form, "SaveDir_cBox").Checked = true;
				Ui.Choose(folder);
				Ui.Click(form, "SaveDir_btn");
				Assert.Equal(folder, Settings.Default.Save_Dir);
				Ui.Get<CheckBox>(form, "Save_Fname_cBox").Checked = true;
				// With overwrite off, repeated exports named out give out.fld, out_001.fld and
				// out_002.fld, and the box shows the name that was used.
				foreach (string name in new[] { "out.fld", "out_001.fld", "out_002.fld" })
				{
					Ui.Get<TextBox>(form, "Save_Fname_tBox").Text = "out";
					Ui.Export(form);
					Assert.Equal(name, Ui.Get<TextBox>(form, "Save_Fname_tBox").Text);
				}
				Ui.Get<CheckBox>(form, "FileOverwrite_cBox").Checked = true;
				Ui.Get<TextBox>(form, "Save_Fname_tBox").Text = "out.txt";
				Ui.Export(form);
				Assert.Equal(new[] { "out.fld", "out_001.fld", "out_002.fld" }, Directory.GetFiles(folder, "*.fld").Select(Path.GetFileName).OrderBy(n => n));

				Ui.Get<TextBox>(form, "Save_Fname_tBox").Text = "";
				Ui.Answer(DialogResult.OK);
				Ui.Click(form, "SendMAVS_btn");
				Assert.Equal(new[] { Resources.NO_SAVENAME_MES }, Ui.Messages);
				Assert.True(Ui.Get<Microsoft.Office.Interop.Excel.Application>(form, "ExcelApp").Visible);
			}, Path.Combine(Ui.Work, "a.csv"));

			// The chosen folder is kept for the next start.
			Settings.Default.Reload();
			Ui.Main(form =>
			{
				Ui.Get<CheckBox>(form, "SaveDir_cBox").Checked = true;
				Assert.Equal(folder, Ui.Get<TextBox>(form, "SaveDir_tBox").Text);
			}, Path.Combine(Ui.Work, "a.csv"));
		}

		[Fact]
		public void The_viewer_starts_on_the_field_file_and_the_one_before_ends()
		{
			string csv = Ui.File("a.csv", "1,2", "3,4");
			Ui.Main(form =>
			{
				Ui.Click(form, "RangeImport_btn");
				Ui.Export(form);
				System.Diagnostics.Process first = System.Diagnostics.Process.GetProcessById(Params.MAVSprocess_id);
				Assert.Contains("MicroAVS.exe " + Ui.Get<TextBox>(form, "SaveDir_tBox").Text + "\\" + Ui.Get<TextBox>(form, "Save_Fname_tBox").Text, Ui.Viewer());
				Ui.Export(form);
				// The second export ends the first viewer within 5 seconds. Because -server was
				// given at start, the new viewer's arguments end with " -server socket.dat ".
				Assert.True(first.WaitForExit(5000));
				Assert.EndsWith(" -server socket.dat ", Ui.Viewer());

				// A viewer the user has closed is not in the way of the next.
				System.Diagnostics.Process.GetProcessById(Params.MAVSprocess_id).Kill();
				System.Threading.Thread.Sleep(500);
				Ui.Export(form);
				Assert.Contains("MicroAVS.exe", Ui.Viewer());
			}, csv, "-server");
		}

		[Fact]
		public void Help_starts_the_help_viewer_on_the_chapter()
		{
			string topic = Ui.File("topic");
			// A shell script named hh.exe is put first on PATH. It writes its first argument to
			// topic, so the test can read what the help button passed.
			string viewer = Ui.File("hh.exe", "#!/bin/sh", "echo \"$1\" > " + topic);
			System.Diagnostics.Process.Start("chmod", "+x " + viewer).WaitForExit();
			string path = Environment.GetEnvironmentVariable("PATH");
			Environment.SetEnvironmentVariable("PATH", Ui.Work + ":" + path);
			try
			{
				Ui.Main(form =>
				{
					Ui.Click(form, "qHelp_btn");
					for (int i = 0; i < 50 && File.ReadAllText(topic) == ""; i++) { System.Threading.Thread.Sleep(100); }
				}, Ui.File("a.csv", "1,2", "3,4"));
			}
			finally
			{
				Environment.SetEnvironmentVariable("PATH", path);
			}
			// The expected argument is the help file in the folder of the program's assembly,
			// followed by ::/ and the chapter page.
			Assert.Equal(Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "MAVShelp.chm::/c15_excel2fld.htm"), File.ReadAllText(topic).Trim());
		}
	}
}

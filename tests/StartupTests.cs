/*
 * Runs the tool's start-up through Ui, which calls Program.Main and acts as the user by answering
 * queued windows. The tests cover a workbook named on the command line, the Start dialog's
 * one-file, several-file and folder choices, refusal when Excel's automation assembly or the
 * viewer's install key is missing, the exit confirmation that saves settings, and the refusal to
 * close the workbook from Excel's own window. Ui's answer queue and message list are static and
 * are consumed in order, so each test queues its When, Choose and Answer calls in the order the
 * windows will appear.
 */
using System.Windows.Forms;
using Excel2FLD.Properties;
using Excel = Microsoft.Office.Interop.Excel;
using Xunit;

namespace Excel2FLD.Tests
{
	public class StartupTests
	{
		[Fact]
		public void A_workbook_given_on_the_command_line_opens_with_its_used_range_selected()
		{
			// The first row and first column are empty, so the used range starts at row 2, column
			// 2 and covers the three numbered rows by two columns; the assertion expects {2, 2, 3,
			// 2}.
			string csv = Ui.File("a.csv", ",,", ",1,2", ",3,4", ",5,6");
			Ui.Main(form =>
			{
				Excel.Application excel = Ui.Get<Excel.Application>(form, "ExcelApp");
				Excel.Range selection = excel.Selection;
				Assert.Equal(new[] { 2, 2, 3, 2 }, new[] { selection.Row, selection.Column, selection.Rows.Count, selection.Columns.Count });
				Assert.Equal(csv, Ui.Get<TextBox>(form, "Excelfile_tBox").Text);
				Assert.True(Ui.Get<Button>(form, "RangeImport_btn").Enabled);
			}, csv);
		}

		[Fact]
		public void The_Start_dialog_chooses_how_to_read()
		{
			// An empty folder is refused and the dialog stays; Cancel then ends the program.
			string a = Ui.File("a.csv", "1,2", "3,4");
			string empty = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Ui.Work, "empty")).FullName;
			bool opened = false;
			// With no path on the command line the Start dialog comes up. The four answers are
			// taken in queue order: click the folder button, pick the empty folder, acknowledge
			// the refusal, then Cancel.
			Ui.When(f => f is Start, f => Ui.Click(f, "Floder_btn"));
			Ui.Choose(empty);
			Ui.Answer(DialogResult.OK);
			Ui.When(f => f is Start, f => Ui.Click(f, "Cancel_btn"));
			// Cancel ends Main before the main window is shown, so the steps never run and opened
			// stays false.
			Ui.Main(form => opened = true);
			Assert.False(opened);
			Assert.Equal(new[] { Resources.NO_FILE_DIR_MES }, Ui.Messages);

			// Several files: multi-workbook mode, through the file list, on the first file.
			string b = Ui.File("b.csv", "5,6", "7,8");
			// Choosing two files leads on to the file list, and its Close accepts them.
			Ui.When(f => f is Start, f => Ui.Click(f, "MulitFile_btn"));
			Ui.Choose(a, b);
			Ui.When(f => f is FileList, f => Ui.Click(f, "Close_btn"));
			Ui.Main(form =>
			{
				Assert.True(Ui.Get<CheckBox>(form, "MultiExcel_cBox").Checked);
				Assert.Equal("2", Ui.Get<Label>(form, "FileNumVal_label").Text);
				// Ui.Main reruns Params' type initializer, so excel_filenames holds only this
				// run's list.
				Assert.Equal(new[] { a, b }, Params.excel_filenames);
				Assert.Equal(a, Ui.Get<TextBox>(form, "Excelfile_tBox").Text);
			});

			// A folder of csv files: the same, with every file of the folder.
			string folder = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Ui.Work, "csv")).FullName;
			System.IO.File.Copy(a, System.IO.Path.Combine(folder, "a.csv"));
			System.IO.File.Copy(b, System.IO.Path.Combine(folder, "b.csv"));
			// The csv radio button is checked before Floder_btn in the same queued action, and
			// both copied csv files are then expected in the list.
			Ui.When(f => f is Start, f => { Ui.Get<RadioButton>(f, "csv_rBtn").Checked = true; Ui.Click(f, "Floder_btn"); });
			Ui.Choose(folder);
			Ui.When(f => f is FileList, f => Ui.Click(f, "Close_btn"));
			Ui.Main(form => Assert.Equal(new[] { "a.csv", "b.csv" }, System.Linq.Enumerable.Select(Params.excel_filenames, System.IO.Path.GetFileName)));

			// One file: opened.
			Ui.When(f => f is Start, f => Ui.Click(f, "oneFile_btn"));
			Ui.Choose(b);
			Ui.Main(form => Assert.Equal(b, Ui.Get<TextBox>(form, "Excelfile_tBox").Text));
		}

		[Fact]
		public void Start_up_needs_Excel_and_the_viewer_install_key()
		{
			// Without Excel's automation assembly: NEED_EXCEL, in a domain whose folder lacks it.
			string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid().ToString("N"));
			System.IO.Directory.CreateDirectory(folder);
			// Copies every file of the test's bin folder except the Excel interop assembly, so
			// Main runs in a domain based on that folder cannot load it.
			foreach (string file in System.IO.Directory.GetFiles(Ui.Bin))
			{
				if (!file.Contains("Interop.Excel")) { System.IO.File.Copy(file, System.IO.Path.Combine(folder, System.IO.Path.GetFileName(file))); }
			}
			System.AppDomain domain = System.AppDomain.CreateDomain("no Excel", null, new System.AppDomainSetup { ApplicationBase = folder });
			domain.DoCallBack(StartWithoutExcel);
			// The new domain has its own static Ui, so its messages are passed back through
			// SetData and GetData.
			Assert.Equal(new[] { Resources.NEED_EXCEL_MES }, (string[])domain.GetData("messages"));
			System.AppDomain.Unload(domain);

			// Without the install key: ERROR_INSTALL_FOLDER_NOT_FOUND, and no main window.
			bool opened = false;
			Ui.Answer(DialogResult.OK);
			// The install key is a folder under the Mono registry path. Renaming it hides the key,
			// and finally restores it so that later tests still start.
			System.IO.Directory.Move(Ui.Key, Ui.Key + ".off");
			try
			{
				Ui.Main(form => opened = true, Ui.File("a.csv", "1,2", "3,4"));
			}
			finally
			{
				System.IO.Directory.Move(Ui.Key + ".off", Ui.Key);
			}
			Assert.False(opened);
			Assert.Equal(new[] { Resources.ERROR_INSTALL_FOLDER_NOT_FOUND }, Ui.Messages);
		}

		/// <summary>
		/// Runs inside the Excel-less domain as its DoCallBack delegate. Main is non-public, so it
		/// is invoked through reflection with an empty argument array.
		/// </summary>
		static void StartWithoutExcel()
		{
			Ui.Answer(DialogResult.OK);
			typeof(Program).GetMethod("Main", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { new string[0] });
			System.AppDomain.CurrentDomain.SetData("messages", Ui.Messages.ToArray());
		}

		[Fact]
		public void Closing_asks_first_saves_the_settings_and_quits_Excel()
		{
			string csv = Ui.File("a.csv", "1,2", "3,4", "5,6", "7,8");
			Excel.Application excel = null;
			Ui.Main(form =>
			{
				excel = Ui.Get<Excel.Application>(form, "ExcelApp");
				Ui.Get<RadioButton>(form, "grid2D_rBtn").Checked = true;
				Ui.Get<NumericUpDown>(form, "list_grid_J_num").Value = 7;
				// Cancel to the exit prompt keeps the form visible once DoEvents has run. OK to
				// the second prompt closes it, so the exit message is recorded twice.
				Ui.Answer(DialogResult.Cancel);
				Ui.Click(form, "Close_btn");
				Application.DoEvents();
				Assert.True(form.Visible);
				Ui.Answer(DialogResult.OK);
				Ui.Click(form, "Close_btn");
			}, csv);
			Assert.Equal(new[] { Resources.Exit_MES, Resources.Exit_MES }, Ui.Messages);
			// Closing also left Excel with no open workbooks.
			Assert.Empty(excel.Workbooks);

			// Reload rereads the settings saved at that close, so the next run must show the 2D
			// grid choice, ndim 2 and the J count of 7.
			Settings.Default.Reload();
			Ui.Main(form =>
			{
				Assert.True(Ui.Get<RadioButton>(form, "grid2D_rBtn").Checked);
				Assert.Equal(2, Ui.Get<int>(form, "ndim"));
				Assert.Equal(7, Ui.Get<NumericUpDown>(form, "list_grid_J_num").Value);
				// The settings saved as this run closes then hold scat_rBtn again.
				Ui.Get<RadioButton>(form, "scat_rBtn").Checked = true;
			}, csv);
		}

		[Fact]
		public void The_workbook_cannot_be_closed_from_Excels_window()
		{
			string a = Ui.File("a.csv", "1,2", "3,4");
			string b = Ui.File("b.csv", "5,6", "7,8");
			Ui.Main(form =>
			{
				Excel.Application excel = Ui.Get<Excel.Application>(form, "ExcelApp");
				Ui.Answer(DialogResult.OK);
				// Excel's window is found among the open forms by a title starting with "Excel".
				// Closing it is answered with NO_CLOSE_EXCEL_MES, and the one workbook stays open.
				System.Linq.Enumerable.First(System.Linq.Enumerable.OfType<Form>(Application.OpenForms), f => f.Text.StartsWith("Excel")).Close();
				Assert.Equal(new[] { Resources.NO_CLOSE_EXCEL_MES }, Ui.Messages);
				Assert.Single(excel.Workbooks);

				// The tool's own close of the workbook, when it opens another, is not refused.
				Ui.Call(form, "Read_Excelfile", b);
				// Read_Excelfile, called directly, replaced a with b without another message box,
				// leaving b as the single workbook.
				Assert.Single(Ui.Messages);
				Assert.Equal(b, excel.Workbooks[0].FullName);
			}, a);
		}
	}
}

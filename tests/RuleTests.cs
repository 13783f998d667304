/*
 * Checks the form's rules one at a time: column roles and point counts, name and coordinate boxes,
 * step file numbering, cell-to-label text, column letters and the list sorter. Most tests reach
 * private members by name through Ui.Get, Ui.Call or reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Excel2FLD.Properties;
using Xunit;

namespace Excel2FLD.Tests
{
	public class RuleTests
	{
		[Fact]
		public void Column_roles_and_point_counts_are_checked_before_a_list_export()
		{
			Ui.Main(form =>
			{
				Ui.Click(form, "RangeImport_btn");
				DataGridView columns = Ui.Get<DataGridView>(form, "Col_List_Grid");
				Label total = Ui.Get<Label>(form, "list_grid_total_label");
				// check(ndim, coords) picks the structure button and gives the first coords
				// columns roles 1 upward and the rest 0. It returns empty when the check passes,
				// otherwise the trimmed error.
				Func<int, int, string> check = (ndim, coords) =>
				{
					Ui.Get<RadioButton>(form, new[] { "", "scat_rBtn", "grid2D_rBtn", "grid3D_rBtn" }[ndim]).Checked = true;
					for (int i = 0; i < 3; i++) { columns.Rows[i].Cells[0].Value = (i < coords) ? i + 1 : 0; }
					typeof(ExcelFile2MAVS).GetField("gene_ERR_str", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(form, "");
					Ui.Call(form, "List_ValueType_cheacker");
					return Ui.Get<bool>(form, "gene_flag_listSet") ? "" : Ui.Get<string>(form, "gene_ERR_str").Trim();
				};
				// Scattered points need at least two coordinates, a 2D grid accepts none but not
				// one, and a 3D grid needs three. Three coordinates give nspace = 3.
				Assert.Equal(Resources.ERR_SCAT_NO_COORD, check(1, 1));
				Assert.Equal("", check(1, 2));
				Assert.Equal("", check(2, 0));
				Assert.Equal(Resources.ERR_LOW_COORD_2D, check(2, 1));
				Assert.Equal(Resources.ERR_LOW_COORD_3D, check(3, 2));
				Assert.Equal("", check(3, 3));
				Assert.Equal(3, Ui.Get<int>(form, "nspace"));

				// The points set must equal the rows selected: 2 x 2 x 2 = 8 of 8 rows.
				NumericUpDown k = Ui.Get<NumericUpDown>(form, "list_grid_K_num");
				foreach (string name in new[] { "list_grid_I_num", "list_grid_J_num" }) { Ui.Get<NumericUpDown>(form, name).Value = 2; }
				// 2 x 2 x 3 = 12 points exceed the 8 rows, while 2 x 2 x 2 = 8 is neither over nor
				// short. Choosing 2D then gives 2 x 2 = 4, which is short, and leaves
				// gene_flag_nodeNum_list false.
				k.Value = 3;
				Assert.EndsWith(Resources.Total_pNum_over, total.Text);
				k.Value = 2;
				Assert.False(total.Text.EndsWith(Resources.Total_pNum_over) || total.Text.EndsWith(Resources.Total_pNum_short));
				Ui.Get<RadioButton>(form, "grid2D_rBtn").Checked = true;
				Assert.EndsWith(Resources.Total_pNum_short, total.Text);
				Assert.False(Ui.Get<bool>(form, "gene_flag_nodeNum_list"));
			}, Ui.File("eight.csv", Enumerable.Range(1, 8).Select(i => i + ",2,3").ToArray()));
		}

		[Fact]
		public void Names_labels_and_coordinate_boxes_refuse_bad_input()
		{
			Ui.Main(form =>
			{
				Ui.Click(form, "RangeImport_btn");
				// Letters, digits and - _ . : / pass, while Japanese characters and a space fail.
				Assert.True((bool)Ui.Call(form, "StrComp_09AZ", "Temp-1_a.b:c/d"));
				Assert.False((bool)Ui.Call(form, "StrComp_09AZ", "温度"));
				Assert.False((bool)Ui.Call(form, "StrComp_09AZ", "a b"));

				TextBox name = Ui.Get<TextBox>(form, "grid_ValName_tBox");
				name.Text = "ok";
				Ui.Call(form, "grid_ValName_tBox_Leave", name, EventArgs.Empty);
				name.Text = "a b";
				Ui.Answer(DialogResult.OK);
				Ui.Call(form, "grid_ValName_tBox_Leave", name, EventArgs.Empty);
				Assert.Equal("ok", name.Text);

				// A column name typed into the list grid
				Ui.Get<TabControl>(form, "Format_Tab").SelectedIndex = 1;
				DataGridView columns = Ui.Get<DataGridView>(form, "Col_List_Grid");
				columns.CurrentCell = columns.Rows[0].Cells[1];
				columns.BeginEdit(true);
				columns.EditingControl.Text = "x*y";
				Ui.Answer(DialogResult.OK);
				columns.CurrentCell = columns.Rows[1].Cells[1];
				// Leaving the cell holding x*y gives INVALID_STR_MSG twice, and the cell keeps
				// DATA0.
				Assert.Equal(new[] { Resources.INVALID_STR_MSG, Resources.INVALID_STR_MSG }, Ui.Messages);
				Assert.Equal("DATA0", columns.Rows[0].Cells[1].Value);

				// Min stays below max; a non-number puts the kept value back.
				TextBox xmin = Ui.Get<TextBox>(form, "Xmin_text"), xmax = Ui.Get<TextBox>(form, "Xmax_text");
				xmin.Text = "abc";
				Ui.Call(form, "Xmin_text_Leave", xmin, EventArgs.Empty);
				xmax.Text = "0";
				Ui.Call(form, "Xmax_text_Leave", xmax, EventArgs.Empty);
				// abc is not a number, so Xmin keeps 0. Xmax = 0 is not above Xmin = 0, so Xmax
				// keeps 2.
				Assert.Equal(new[] { "0", "2" }, new[] { xmin.Text, xmax.Text });
			}, Ui.File("a.csv", "1,2", "3,4"));
		}

		[Fact]
		public void Step_files_are_numbered_with_the_digits_of_the_step_count()
		{
			Ui.Main(form =>
			{
				Ui.Get<CheckBox>(form, "OneFileM_On_cBox").Checked = true;
				Ui.Get<NumericUpDown>(form, "OneFileM_Step_num").Value = 10;
				Ui.Click(form, "RangeImport_btn");
				Ui.Get<TabControl>(form, "Format_Tab").SelectedIndex = 0;
				Ui.Get<NumericUpDown>(form, "GridRow_num").Value = 2;
				Ui.Get<CheckBox>(form, "Save_Fname_cBox").Checked = true;
				Ui.Get<CheckBox>(form, "FileOverwrite_cBox").Checked = true;
				Ui.Get<TextBox>(form, "Save_Fname_tBox").Text = "digits";
				Ui.Export(form);
				string name = "digits";
				// Ten steps give files val00 to val09 in a folder named after the file, with two
				// digits because 10 has two.
				Assert.Equal(Enumerable.Range(0, 10).Select(i => "val" + i.ToString("00") + ".dat"), Directory.GetFiles(Ui.Output(form, name)).Select(Path.GetFileName).OrderBy(n => n));
				// 20 rows in steps of 2: the last step holds rows 19 and 20, written bottom-up.
				Assert.Equal(new[] { "  20   0", "  19   0" }, File.ReadAllLines(Ui.Output(form, name + "/val09.dat")));
			}, Ui.File("twenty.csv", Enumerable.Range(1, 20).Select(i => i + ",0").ToArray()));
		}

		[Fact]
		public void Cell_values_become_label_text()
		{
			Ui.Main(form =>
			{
				Assert.Equal("t1", Ui.Call(form, "Cell_to_String", "t1"));
				Assert.Equal("12.5", Ui.Call(form, "Cell_to_String", 12.5));
				Ui.Get<CheckBox>(form, "DateTime_cBox").Checked = true;
				// With the date-time box checked, 0.5 becomes a time of day alone, while a value
				// with a date part gives the full date-time text.
				Assert.Equal(DateTime.FromOADate(0.5).ToLongTimeString(), Ui.Call(form, "Cell_to_String", 0.5));
				Assert.Equal(new DateTime(2026, 12, 14, 6, 0, 0).ToString(), Ui.Call(form, "Cell_to_String", new DateTime(2026, 12, 14, 6, 0, 0).ToOADate()));
			}, Ui.File("a.csv", "1,2", "3,4"));
		}

		[Fact]
		public void Column_numbers_become_letters()
		{
			// Bijective base 26: 0 gives an empty string, 26 gives Z, 27 gives AA, 702 gives ZZ
			// and 703 gives AAA.
			Assert.Equal(new[] { "", "A", "Z", "AA", "AZ", "BA", "ZZ", "AAA" }, new[] { 0, 1, 26, 27, 52, 53, 702, 703 }.Select(n => n.ToAlphabet()));
		}

		[Fact]
		public void The_list_sorter_flips_on_the_same_column_and_compares_by_mode()
		{
			Funcs.ListViewItemComparer sorter = new Funcs.ListViewItemComparer();
			ListViewItem ten = new ListViewItem(new[] { "10", "2026/01/02 00:00:00" }), nine = new ListViewItem(new[] { "9", "2026/01/10 00:00:00" });
			// Compared as text by default, "10" sorts before "9", and choosing the current column
			// 0 again flips to descending.
			Assert.True(sorter.Compare(ten, nine) < 0);
			sorter.Column = 0;
			Assert.True(sorter.Compare(ten, nine) > 0);
			sorter.Column = 1;
			// Choosing another column keeps the order, here descending, so the earlier date in
			// column 1 sorts after the later one.
			Assert.Equal(SortOrder.Descending, sorter.Order);
			sorter.ColumnModes = new[] { Funcs.ListViewItemComparer.ComparerMode.Integer, Funcs.ListViewItemComparer.ComparerMode.DateTime };
			Assert.True(sorter.Compare(ten, nine) > 0);
			sorter.Column = 0;
			// Going back to column 0 still keeps descending, so as integers 10 sorts before 9.
			Assert.True(sorter.Compare(ten, nine) < 0);
			sorter.Order = SortOrder.None;
			sorter.Column = 0;
			Assert.Equal(0, sorter.Compare(ten, nine));
		}
	}
}

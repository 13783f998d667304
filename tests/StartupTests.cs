using System.Windows.Forms;
using Excel2FLD.Properties;
using Microsoft.Office.Interop.Excel;
using Xunit;

namespace Excel2FLD.Tests
{
	public class StartupTests
	{
		[Fact]
		public void J3_a_workbook_given_on_the_command_line_opens_with_its_used_range_selected()
		{
			string csv = Ui.File("a.csv", ",,", ",1,2", ",3,4", ",5,6");
			Ui.Main(form =>
			{
				Microsoft.Office.Interop.Excel.Application excel = Ui.Get<Microsoft.Office.Interop.Excel.Application>(form, "ExcelApp");
				Range selection = excel.Selection;
				Assert.Equal(new[] { 2, 2, 3, 2 }, new[] { selection.Row, selection.Column, selection.Rows.Count, selection.Columns.Count });
				Assert.Equal(csv, Ui.Get<TextBox>(form, "Excelfile_tBox").Text);
				Assert.True(Ui.Get<Button>(form, "RangeImport_btn").Enabled);
			}, csv);
		}
	}
}

// Stand-in for the field viewer that Excel2FLD starts on the field file it wrote (DIR\BIN\MicroAVS.exe
// under the install folder named in the registry). It shows, on its standard output and in a small
// window, the arguments and working folder it was started with and the first lines of the .fld, and
// keeps running until it is closed or ended, as the viewer does.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

static class Viewer
{
	[STAThread]
	static void Main(string[] args)
	{
		string text = "arguments: " + string.Join(" ", args) + Environment.NewLine
			+ "working folder: " + Environment.CurrentDirectory + Environment.NewLine;
		string fld = args.FirstOrDefault(a => a.EndsWith(".fld", StringComparison.OrdinalIgnoreCase));
		if (fld != null && File.Exists(fld))
		{
			text += string.Join(Environment.NewLine, File.ReadLines(fld).Take(20)) + Environment.NewLine;
		}
		Console.Write(text);

		Form window = new Form();
		window.Text = "Field viewer (stand-in)";
		window.Size = new System.Drawing.Size(560, 420);
		TextBox box = new TextBox();
		box.Multiline = true;
		box.ReadOnly = true;
		box.ScrollBars = ScrollBars.Both;
		box.Dock = DockStyle.Fill;
		box.Text = text.Replace("\r", "").Replace("\n", Environment.NewLine);
		window.Controls.Add(box);
		Application.Run(window);
	}
}

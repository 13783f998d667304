// Test helper: starts the tool through Program.Main and acts as its user, answering message boxes
// and file dialogs, clicking buttons and reading controls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Excel2FLD.Tests
{
	static class Ui
	{
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		public static readonly string Bin = Path.GetDirectoryName(new Uri(typeof(Ui).Assembly.CodeBase).LocalPath);
		public static readonly string Root = Path.GetFullPath(Path.Combine(Bin, "../../../.."));
		public static readonly List<string> Messages = new List<string>();
		static readonly Queue<Func<Form, bool>> answers = new Queue<Func<Form, bool>>();
		static Timer timer;
		static Exception failure;
		public static string Work;
		public static readonly string Key = Path.Combine(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH"), "LocalMachine/software/dortelio systems/microavs/20.0");

		/// <summary>
		/// The viewer's install key that Program.Main looks for, in the registry folder of .ci/run.
		/// </summary>
		static Ui()
		{
			if (Directory.Exists(Key)) { return; }
			Directory.CreateDirectory(Key);
			System.IO.File.WriteAllText(Path.Combine(Key, "values.xml"),
				"<values><value name=\"DIR\" type=\"string\">" + Root + "/stubs/viewer</value></values>");
		}

		/// <summary>
		/// A new work folder with the given files: name, then its lines.
		/// </summary>
		public static string File(string name, params string[] lines)
		{
			if (Work == null) { Work = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")); Directory.CreateDirectory(Work); }
			string path = Path.Combine(Work, name);
			System.IO.File.WriteAllLines(path, lines);
			return path;
		}

		/// <summary>
		/// Runs Program.Main; steps run once the main window is shown, then the window is closed.
		/// </summary>
		public static void Main(Action<ExcelFile2MAVS> steps, params string[] args)
		{
			typeof(Params).TypeInitializer.Invoke(null, null);
			Messages.Clear();
			failure = null;
			Timer start = new Timer();
			start.Interval = 100;
			start.Tick += delegate
			{
				ExcelFile2MAVS form = Application.OpenForms.OfType<ExcelFile2MAVS>().FirstOrDefault(f => f.Visible);
				if (form == null) { return; }
				start.Stop();
				form.BeginInvoke((MethodInvoker)delegate
				{
					try { steps(form); }
					catch (Exception e) { failure = failure ?? e; }
					answers.Clear();
					if (!form.IsDisposed) { form.Close(); }
				});
			};
			start.Start();
			typeof(Program).GetMethod("Main", Any).Invoke(null, new object[] { args });
			start.Dispose();
			if (Params.MAVS_run_flag) { try { System.Diagnostics.Process.GetProcessById(Params.MAVSprocess_id).Kill(); } catch (ArgumentException) { } }
			if (failure != null) { ExceptionDispatchInfo.Capture(failure).Throw(); }
		}

		/// <summary>
		/// Acts on the next window that match accepts, once it is shown.
		/// </summary>
		public static void When(Func<Form, bool> match, Action<Form> act)
		{
			When(form =>
			{
				if (!match(form)) { return false; }
				form.BeginInvoke((MethodInvoker)delegate
				{
					try { act(form); }
					catch (Exception e) { failure = failure ?? e; form.Close(); }
				});
				return true;
			});
		}

		static void When(Func<Form, bool> act)
		{
			answers.Enqueue(act);
			if (timer != null) { return; }
			timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				if (answers.Count == 0) { return; }
				foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
				{
					if (form.Visible && answers.Peek()(form)) { answers.Dequeue(); break; }
				}
			};
			timer.Start();
		}

		/// <summary>
		/// Answers the next message box with the button that gives result, keeping its text.
		/// </summary>
		public static void Answer(DialogResult result)
		{
			When(form =>
			{
				if (form.GetType().Name != "MessageBoxForm") { return false; }
				Messages.Add((string)Field(form, "msgbox_text"));
				Assert.Contains(result.ToString(), Field(form, "msgbox_buttons").ToString());
				form.DialogResult = result;
				return true;
			});
		}

		/// <summary>
		/// Chooses the files (or the folder) in the next file or folder dialog.
		/// </summary>
		public static void Choose(params string[] paths)
		{
			When(form =>
			{
				if (form.GetType().Name != "DialogForm") { return false; }
				object dialog = Field(form, "owner");
				if (dialog is FolderBrowserDialog)
				{
					((FolderBrowserDialog)dialog).SelectedPath = paths[0];
					((Button)Field(dialog, "okButton")).PerformClick();
					return true;
				}
				((ComboBox)Field(dialog, "fileNameComboBox")).Text = string.Join(" ", paths.Select(p => "\"" + p + "\""));
				((Button)Field(dialog, "openSaveButton")).PerformClick();
				return true;
			});
		}

		public static object Field(object owner, string name)
		{
			for (Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, Any);
				if (field != null) { return field.GetValue(owner); }
			}
			throw new MissingFieldException(owner.GetType().Name, name);
		}

		public static T Get<T>(object owner, string name)
		{
			return (T)Field(owner, name);
		}

		public static object Call(object owner, string name, params object[] args)
		{
			try { return owner.GetType().GetMethod(name, Any).Invoke(owner, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		public static void Click(object owner, string button)
		{
			Get<Button>(owner, button).PerformClick();
		}

		/// <summary>
		/// Exports what was imported; gives the lines of the field file written.
		/// </summary>
		public static string[] Export(ExcelFile2MAVS form)
		{
			Click(form, "SendMAVS_btn");
			return System.IO.File.ReadAllLines(Output(form, Get<TextBox>(form, "Save_Fname_tBox").Text));
		}

		public static string Output(ExcelFile2MAVS form, string name)
		{
			return Get<TextBox>(form, "SaveDir_tBox").Text + "/" + name;
		}

		/// <summary>
		/// The command line of the viewer that the tool started last.
		/// </summary>
		public static string Viewer()
		{
			string line = "";
			for (int i = 0; i < 50 && !line.Contains("MicroAVS.exe"); i++)
			{
				System.Threading.Thread.Sleep(100);
				line = System.IO.File.ReadAllText("/proc/" + Params.MAVSprocess_id + "/cmdline").Replace('\0', ' ');
			}
			return line;
		}
	}
}

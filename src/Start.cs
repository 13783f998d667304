/*
 * Lets the user pick how files are read: one file, several files, or every file of one pattern in
 * a folder. Each choice stores its result in Params (reader_mode 0, 1 or 2, with the file name or
 * names and the count) and closes the dialog with OK. Cancel closes it without touching Params.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Excel2FLD
{
	/// <summary>
	/// 読み込みモード選択ウィンドウ
	/// </summary>
	public partial class Start : Form
	{
		/// <summary>
		/// どのファイルタイプを探すのかの列挙
		/// </summary>
		private int selected_ext;
		/// <summary>
		/// selected_ext indexes this array; its default of 0 matches the *.xls radio button that
		/// the designer checks at start.
		/// </summary>
		private string[] search_patterns = {"*.xls", "*.csv"};

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Start()
		{
			InitializeComponent();
		}


		/// <summary>
		/// 1ファイルを読むモードの選択
		/// </summary>
		private void oneFile_btn_Click(object sender, EventArgs e)
		{
			//Excelシートを一つだけ選択できるようにする
			open_ExcelFile_Dlg.Multiselect = false;

			//Excelファイル選択ダイアログを開く
			if (open_ExcelFile_Dlg.ShowDialog() == DialogResult.OK)
			{
				//ファイル名を得る
				Params.excel_filename = open_ExcelFile_Dlg.FileName;

				//モードの選択
				Params.reader_mode = 0;

				DialogResult = DialogResult.OK;
			}
		}


		/// <summary>
		/// 複数のExcelを読むモードの選択
		/// </summary>
		private void MulitFile_btn_Click(object sender, EventArgs e)
		{
			//Excelシートを複数選択できるようにする
			open_ExcelFile_Dlg.Multiselect = true;

			//Excelファイル選択ダイアログを開く
			if (open_ExcelFile_Dlg.ShowDialog() == DialogResult.OK)
			{
				//ファイル名を得る
				Params.excel_filenames = open_ExcelFile_Dlg.FileNames;
				// file_num is set here because FileList's constructor only builds its list while
				// file_num is at least 1.
				Params.file_num = Params.excel_filenames.Length;

				//モードの選択
				Params.reader_mode = 1;

				DialogResult = DialogResult.OK;
			}
		}


		/// <summary>
		/// フォルダを選択して、フォルダ内にあるExcelを全部読むモード
		/// </summary>
		private void Floder_btn_Click(object sender, EventArgs e)
		{
			if (excel_folder_Dlg.ShowDialog() == DialogResult.OK)
			{
				List<string> file_list = new List<string>();
				// The two-argument GetFiles looks in the chosen folder only, not in its
				// subfolders.
				file_list.AddRange(System.IO.Directory.GetFiles(excel_folder_Dlg.SelectedPath, search_patterns[selected_ext]));


		// With no match, the message is shown and the dialog stays open with Params unchanged.
		if (file_list.Count != 0)
		{
				//リストをExcelファイル名の配列にして返す
				Params.excel_filenames = file_list.ToArray();
				Params.file_num = Params.excel_filenames.Length;

				//モードの選択
				Params.reader_mode = 2;

				DialogResult = DialogResult.OK;
		}
		else
		{
				//メッセージボックスを表示する
				MessageBox.Show(
Properties.Resources.NO_FILE_DIR_MES,
Properties.Resources.NO_FILE_DIR_TITLE,
				MessageBoxButtons.OK,
				MessageBoxIcon.Hand
				);
		}
			}
		}


		/// <summary>
		/// 拡張子の選択
		/// </summary>
		private void xls_rBtn_CheckedChanged(object sender, EventArgs e)
		{
			selected_ext = 0;
		}


		/// <summary>
		/// 拡張子の選択
		/// </summary>
		private void csv_rBtn_CheckedChanged(object sender, EventArgs e)
		{
			selected_ext = 1;
		}


		/// <summary>
		/// モード選択キャンセルボタン
		/// </summary>
		private void Cancel_btn_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
	}
}

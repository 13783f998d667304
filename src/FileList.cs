/*
 * Shows the chosen files in a four-column list (name, creation time, last write time, full path),
 * lets the user add, reorder, delete and sort them, and writes the result back into Params. The
 * constructor builds the list from Params.excel_filenames. create_listView adds rows and refreshes
 * Params.file_num and the count label. Close copies the path column back into
 * Params.excel_filenames in on-screen order. The handlers that move, delete or clear rows detach
 * the sorter first so rows stay where they are put, and a column click reattaches it; del_flag
 * keeps selection changes during a delete from overwriting Params.selected_file_index.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

using Excel2FLD.Properties;


namespace Excel2FLD
{
	/// <summary>
	/// Excelファイルのリストの表示と編集を行うフォーム
	/// </summary>
	public partial class FileList : Form
	{
		/// <summary>
		/// リスト編集で削除した場合はtrue
		/// </summary>
		private bool del_flag;

		/// <summary>
		/// listView用ソーター
		/// </summary>
		private Funcs.ListViewItemComparer listViewItemSorter;


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FileList()
		{
			InitializeComponent();

			//リスト用のカラムを追加
			listView.Columns.Add(Resources.COLUMN_NAME);
			// The path must stay the fourth column, because Close_btn_Click reads it back as
			// SubItems[3].
			listView.Columns.Add(Resources.COLUMN_C_DATE);
			listView.Columns.Add(Resources.COLUMN_W_DATE);
			listView.Columns.Add(Resources.COLUMN_PATH);

			//ソーターをセット
			listViewItemSorter = new Funcs.ListViewItemComparer();
			// The one-element array holds the default ComparerMode.String, so column 0 compares as
			// text and the other columns reuse that same mode. The date columns still order by
			// time because their format pads every field to a fixed width, so text order equals
			// time order.
			listViewItemSorter.ColumnModes = new Funcs.ListViewItemComparer.ComparerMode[1];
			listView.ListViewItemSorter = listViewItemSorter;

			//選ばれたExcelFileのリストを作成
			if (Params.file_num >= 1 && Params.excel_filenames != null)
			{
				create_listView(Params.excel_filenames);
			}

			// Close stays disabled while the list is empty, so it cannot hand back an empty file
			// list; create_listView enables it again.
			if (listView.Items.Count == 0)
			{
				Warning_label.Visible = true;
				Close_btn.Enabled = false;

				Up_btn.Enabled = false;
				Down_btn.Enabled = false;
				SelectDel_btn.Enabled = false;
				Clear_btn.Enabled = false;
			}
		}


		/// <summary>
		/// リスト選択アイテムを上に移動
		/// </summary>
		private void Up_btn_Click(object sender, EventArgs e)
		{
			//Listをソートするとエラーが出るので
			//リストをソートしないようにして使う
			listView.ListViewItemSorter = null;
		
			// Rows are handled from the top down, in the order of SelectedItems. If the topmost
			// selected row is already at index 0, the handler returns before anything moves.
			for (int i = 0; i < listView.SelectedItems.Count; i++)
			{
				ListViewItem item = listView.SelectedItems[i];

				if (item.Index == 0)
					return;

				// Calling Remove and then Insert at the old index minus one swaps the row with its
				// upper neighbour. Because the sorter is detached, the Insert position holds.
				int pos = item.Index - 1;
				item.Remove();
				listView.Items.Insert(pos, item);
			}
		}


		/// <summary>
		/// リスト選択アイテムを下に移動
		/// </summary>
		/// <remarks>
		/// 順番を逆転して選択アイテムが後から動かないか変更することで上のアクションと合わせた
		/// </remarks>
		private void Down_btn_Click(object sender, EventArgs e)
		{
			//Listをソートするとエラーが出るので
			//リストをソートしないようにして使う
			listView.ListViewItemSorter = null;
		
			// Walks the selection from the bottom so the lowest row moves first, mirroring
			// Up_btn_Click. A selected last row stops the handler before any move.
			for (int i = listView.SelectedItems.Count - 1; i >= 0; i--)
			{
				ListViewItem item = listView.SelectedItems[i];

				if (item.Index == listView.Items.Count - 1)
					return;

				int pos = item.Index + 1;
				item.Remove();
				listView.Items.Insert(pos, item);
			}
		}


		/// <summary>
		/// 選択アイテムを削除
		/// </summary>
		private void SelectDel_btn_Click(object sender, EventArgs e)
		{
		if (MessageBox.Show(Resources.DEL_SELECT_LIST_MSG, 
							Resources.DEL_SELECT_LIST_TITLE, 
							MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
		{
				//リストのソートを解除
				listView.ListViewItemSorter = null;

				// While this is true, listView_SelectedIndexChanged ignores selection changes made
				// during the removals.
				del_flag = true;

				//選択したアイテムを削除するループ
				for (int loop = listView.SelectedItems.Count; loop > 0; loop--)
				{
					// The count is taken once before the loop, and each pass removes the first
					// remaining selected row. Three selected rows therefore take three passes,
					// wherever they sit.
					int index = listView.SelectedIndices[0];
					listView.Items[index].Remove();
				}

				if (listView.Items.Count == 0)
				{
					Up_btn.Enabled = false;
					Down_btn.Enabled = false;
					SelectDel_btn.Enabled = false;
					Clear_btn.Enabled = false;
				}

				//リストのソートを元に戻す
				listView.ListViewItemSorter = listViewItemSorter;

				//選択を解除（解除しないとListSelectモードで渡される値がおかしくなることがあるので）
				listView.SelectedItems.Clear();

				// After a delete the old index can point past the end or at another file, so it
				// falls back to the first row.
				Params.selected_file_index = 0;

				if (listView.Items.Count == 0)
				{
					Warning_label.Visible = true;
					Close_btn.Enabled = false;
				}
				// The constructor only rebuilds from Params.excel_filenames while this count is at
				// least 1.
				Params.file_num = listView.Items.Count;
				Num_label.Text = Params.file_num.ToString();

				del_flag = false;
			}
		}


		/// <summary>
		/// 全てのアイテムを削除
		/// </summary>
		private void Clear_btn_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(Resources.DEL_ALL_LIST_MSG, Resources.DEL_ALL_LIST_TITLE, 
								MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
			{
				//リストのソートを解除
				listView.ListViewItemSorter = null;

				//リストをクリアする
				listView.Items.Clear();

				Up_btn.Enabled = false;
				Down_btn.Enabled = false;
				SelectDel_btn.Enabled = false;
				Clear_btn.Enabled = false;

				Warning_label.Visible = true;
				Close_btn.Enabled = false;

				// Emptying the list also zeroes file_num, while excel_filenames itself is left as
				// it was.
				Params.file_num = 0;
				Num_label.Text = Params.file_num.ToString();

				Params.selected_file_index = 0;

//リストを再ソート
listView.ListViewItemSorter = listViewItemSorter;
			}
		}


		/// <summary>
		/// リストを画面に戻して処理を終了する
		/// </summary>
		private void Close_btn_Click(object sender, EventArgs e)
		{
			//リストを構造体変数に返す
			Params.excel_filenames = new String[listView.Items.Count];

			int loop = 0;
			foreach(ListViewItem item in listView.Items)
			{
				// Iteration follows on-screen order, so moves and column sorts decide the order of
				// Params.excel_filenames.
				Params.excel_filenames[loop] = item.SubItems[3].Text;
				loop++;
			}

			// Setting DialogResult on a modal form closes it and returns OK to the caller.
			DialogResult = DialogResult.OK;
		}


		/// <summary>
		/// 選んだExcelファイル名のリストを作成してListに表示
		/// </summary>
		private void Add_File_btn_Click(object sender, EventArgs e)
		{
			//Excelファイル選択ダイアログを開く
			if (open_ExcelFile_Dlg.ShowDialog() == DialogResult.OK)
			{
				// New files are appended to the rows already shown, and a path picked twice
				// appears twice.
				create_listView(open_ExcelFile_Dlg.FileNames);
			}
		}


		/// <summary>
		/// カラムをクリックしたときのソート機能
		/// Listのソートをアイテムがなく、リストにデータがあるときにオンにした場合エラーが起きることがある
		/// AutoResizeColumnsの影響か原因不明
		/// </summary>
		private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			//ソーターのセットを再度行う
			if (listView.ListViewItemSorter == null)
				listView.ListViewItemSorter = listViewItemSorter;

			// Setting Column to the column already sorted flips between ascending and descending,
			// while a new column keeps the current direction. Clicking column 1 twice from the
			// start sorts it ascending, then descending.
			listViewItemSorter.Column = e.Column;

			//ソートする
			listView.Sort();
		}


		/// <summary>
		/// ExcelファイルのパスからリストボックスArrayを作る
		/// </summary>
		/// <param name="filenames">ExcelファイルのStringのArray</param>
		/// <remarks>
		/// リストボックス用の文字列は呼び出し先で持っているのでここは何も保持しない
		/// </remarks>
		private void create_listView(string[] filenames)
		{
			// Only a list that was empty before this call gets sorted after filling. Rows added to
			// a non-empty, possibly hand-ordered list are appended unsorted at the end, and the
			// sorter stays detached.
			bool sortFlag = false;
			
			//ソートされているかの判定
			if (listView.Items.Count == 0)
				sortFlag = true;

			//リストのソートを解除
			if (!sortFlag) 
			{
				listView.ListViewItemSorter = null;
			}
			// BeginUpdate and EndUpdate keep the control from redrawing after each added row.
			listView.BeginUpdate();

			//日付のフォーマット
			string format = "yyyy/MM/dd HH:mm:ss";
		
			//ファイルネームの内、ファイル名のみlistViewに入れる
			foreach(string filename in filenames)
			{
				// Any exception while building one row skips that file, and the loop goes on with
				// the rest.
				try
				{
					ListViewItem item;

					item = new ListViewItem(Path.GetFileName(filename));
					item.SubItems.Add(File.GetCreationTime(filename).ToString(format));
					item.SubItems.Add(File.GetLastWriteTime(filename).ToString(format));
					item.SubItems.Add(filename);
					listView.Items.Add(item);
				}
				catch
				{
				}
			}
			//リストを再開
			listView.EndUpdate();
		
			listView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);

			if (sortFlag)
				listView.Sort();

			// These are re-enabled on every call, since the constructor or a delete may have
			// disabled them.
			Up_btn.Enabled = true;
			Down_btn.Enabled = true;
			SelectDel_btn.Enabled = true;
			Clear_btn.Enabled = true;

			Warning_label.Visible = false;
			Close_btn.Enabled = true;

			Params.file_num = listView.Items.Count;
			Num_label.Text = Params.file_num.ToString();
		}


		/// <summary>
		/// リストのアイテム変更時、選択したアイテムのインデックスを取る
		/// </summary>
		private void listView_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Only a single-row selection is recorded, and not while SelectDel_btn_Click is
			// removing rows; a multi-row selection leaves the previous index in place.
			if ((listView.SelectedItems.Count == 1) && (del_flag == false))
				Params.selected_file_index = listView.SelectedIndices[0];
		}
	}
}

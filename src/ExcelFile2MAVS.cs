using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Excel2FLD.Properties;
using Microsoft.Office.Interop.Excel;
using Microsoft.VisualBasic;
using System.Text;

namespace Excel2FLD
{
    /// <summary>
    /// The form's fields carry state between its event handlers: the open Excel objects, the flags
    /// that gate export, the per-column classification and the imported cell values, alongside the
    /// settings kept in the static Params class.
    /// </summary>
    public class ExcelFile2MAVS : Form
    {
        /// <summary>
        /// The one Excel instance this form starts in the constructor. It is made visible so the
        /// user can select ranges, hidden while an export runs, and quit and released in
        /// ExcelFile2MAVS_FormClosing.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Application ExcelApp;
        /// <summary>
        /// The workbook currently open. Read_Excelfile and Read_Excel_step close the previous one
        /// without saving before they replace it, with the close-cancelling handler detached around
        /// the close.
        /// </summary>
        private Workbook wb;
        /// <summary>
        /// The sheet the current range comes from. In multi-workbook export Read_Excel_step
        /// replaces it for each step, so per-step comment cells are read from that step's workbook.
        /// </summary>
        private Worksheet ws;
        /// <summary>
        /// The working range. It is reassigned by import, by Read_Excel_step and by
        /// Comment_def_btn_Click, so the export rebuilds it from the stored Params addresses
        /// instead of trusting whatever it holds.
        /// </summary>
        private Range cells;
        /// <summary>
        /// The single cell picked as the source of the per-step comment text. It is only released
        /// when the form closes.
        /// </summary>
        private Range cells_comment;
        /// <summary>
        /// A lookup table of display text and integer codes 0 to 4 that backs the column-type
        /// combo. List_ValueType_cheacker also searches it to turn displayed text back into a code.
        /// </summary>
        private System.Data.DataTable ValueType;
        /// <summary>
        /// Kept in a static field so the same delegate instance goes to both += and -= of
        /// WorkbookBeforeClose.
        /// </summary>
        private static AppEvents_WorkbookBeforeCloseEventHandler EventDel_BeforeBookClose = BeforeBookClose;
        /// <summary>
        /// Holds the help file name joined to a chapter with "::/". qHelp_btn_Click prefixes it
        /// with the executable's folder.
        /// </summary>
        private string HelpFile_path;
        /// <summary>
        /// The start-mode dialog, shown only when no file name was passed in. It is disposed right
        /// after it closes.
        /// </summary>
        protected internal Start StartDlg;
        /// <summary>
        /// The file list dialog. openFileListDlg creates a new one whenever the previous one has
        /// been disposed, which happens after every showing.
        /// </summary>
        protected internal FileList FileListDlg;
        // MAVSデータの設定
        private int ndim = 0;
        /// <summary>
        /// The number of coordinate columns found by List_ValueType_cheacker, from 0 to 3. A value
        /// of 0 makes the list export write a uniform field with nspace equal to ndim; any other
        /// value makes it write an irregular field.
        /// </summary>
        private int nspace = 0;
        /// <summary>
        /// The I, J and K node counts, mirrored from the three numeric boxes and saved to the
        /// settings on each change. OutCoord_check_CheckedChanged also uses them to reset the
        /// coordinate maxima to dims[i] - 1.
        /// </summary>
        private int[] dims = { 1, 2, 3 };
        /// <summary>
        /// The lower coordinate bounds, edited through the *_text_Leave handlers. The grid tab
        /// writes them to the _cod.dat file.
        /// </summary>
        private float[] coord_min = { 0.0f, 0.0f, 0.0f };
        /// <summary>
        /// The upper coordinate bounds. Each Leave handler keeps max strictly above min; with
        /// custom coordinates off, Init_GUI_atExcelRead sets X to the column count and Y to the row
        /// count.
        /// </summary>
        private float[] coord_max = { 100.0f, 100.0f, 100.0f };
        /// <summary>
        /// The index equals the combo code, so List_ValueType_cheacker can copy its counts straight
        /// in. Index 0 is the number of data columns and becomes veclen and the label count of the
        /// list export.
        /// </summary>
        private int[] ValueType_count = { 0, 0, 0, 0, 0 };  // data, coord_X, coord_Y, coord_Z, other
        /// <summary>
        /// Set by Calc_Allpoints_Grid; true only when the selected row count equals the rows the
        /// grid tab needs.
        /// </summary>
        private bool gene_flag_nodeNum_grid = false;
        /// <summary>
        /// Set by Calc_Allpoints; true only when the selected row count equals the rows the list
        /// tab needs.
        /// </summary>
        private bool gene_flag_nodeNum_list = false;
        /// <summary>
        /// Set by List_ValueType_cheacker; false after a duplicate coordinate type or too few
        /// coordinate columns for the chosen ndim.
        /// </summary>
        private bool gene_flag_listSet = false;
        /// <summary>
        /// Set true at the start of each import and false when a cell is not numeric.
        /// FLDgeneFlag_cheacker only requires it on the list tab.
        /// </summary>
        private bool gene_flag_rengeNum = false;
        /// <summary>
        /// Holds one name per classified column, in sheet-column order, written as the header line
        /// of each list-tab value file.
        /// </summary>
        private List<string> list_AllRow_Name = new List<string>();
        /// <summary>
        /// Holds the names of the data columns (code 0) in column order; they become the "label ="
        /// entries.
        /// </summary>
        private List<string> list_valueName = new List<string>();
        /// <summary>
        /// Holds the zero-based column index of each data column, parallel to list_valueName; each
        /// index becomes the offset of one "variable" line.
        /// </summary>
        private List<int> list_valueOffset = new List<int>();
        /// <summary>
        /// Holds the zero-based column index of the X, Y and Z columns, or -1 where that axis has
        /// no column.
        /// </summary>
        private int[] coordOffset = { -1, -1, -1 };
        /// <summary>
        /// The last grid value name that passed StrComp_09AZ; the text box is restored to it when a
        /// new entry fails.
        /// </summary>
        private string grid_val_name = String.Empty;
        /// <summary>
        /// The Value2 array of the range, indexed from 1 in both dimensions as Excel returns it.
        /// [row, column] is relative to the range's top-left cell.
        /// </summary>
        private object[,] ImportExcelData;
        /// <summary>
        /// Collects error lines during one export attempt. SendMAVS_btn_Click clears it first and
        /// shows it if the flags block export.
        /// </summary>
        private string gene_ERR_str = string.Empty;
        /// <summary>
        /// The length of the longest cell text. The value files right-align every field to this
        /// length plus 2.
        /// </summary>
        private int cell_str_length_max = 0;
        private List<string> list_RangeHeader_name = new List<string>();

        /// <summary>
        /// The designer container for components such as the tooltip; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl Format_Tab;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Button Close_btn;
        private System.Windows.Forms.TextBox Excelfile_tBox;
        private System.Windows.Forms.Button OpenExcelFile_btn;
        private System.Windows.Forms.Label file_label;
        private System.Windows.Forms.DataGridView Col_List_Grid;
        private System.Windows.Forms.GroupBox StructType_gBox;
        private System.Windows.Forms.RadioButton grid3D_rBtn;
        private System.Windows.Forms.RadioButton grid2D_rBtn;
        private System.Windows.Forms.RadioButton scat_rBtn;
        private System.Windows.Forms.Label list_nodeNum_label;
        private System.Windows.Forms.GroupBox list_gridNum_gBox;
        private System.Windows.Forms.NumericUpDown list_grid_K_num;
        private System.Windows.Forms.Label K_label;
        private System.Windows.Forms.NumericUpDown list_grid_J_num;
        private System.Windows.Forms.NumericUpDown list_grid_I_num;
        private System.Windows.Forms.Label J_label;
        private System.Windows.Forms.Label I_label;
        private System.Windows.Forms.GroupBox Coord_group;
        private System.Windows.Forms.TableLayoutPanel coord_table;
        private System.Windows.Forms.Label Z_label;
        private System.Windows.Forms.Label Y_label;
        private System.Windows.Forms.Label X_label;
        private System.Windows.Forms.Label min_label;
        private System.Windows.Forms.Label max_label;
        private System.Windows.Forms.TextBox Xmin_text;
        private System.Windows.Forms.TextBox Ymin_text;
        private System.Windows.Forms.TextBox Zmin_text;
        private System.Windows.Forms.TextBox Xmax_text;
        private System.Windows.Forms.TextBox Ymax_text;
        private System.Windows.Forms.TextBox Zmax_text;
        private System.Windows.Forms.CheckBox OutCoord_check;
        private System.Windows.Forms.Label GridRow_label;
        private System.Windows.Forms.Button SendMAVS_btn;
        private System.Windows.Forms.Label list_grid_total_label;
        private System.Windows.Forms.CheckBox SaveDir_cBox;
        private System.Windows.Forms.CheckBox Save_Fname_cBox;
        private System.Windows.Forms.Button RangeImport_btn;
        private System.Windows.Forms.Label list_selectCol_label;
        private System.Windows.Forms.Button SaveDir_btn;
        private System.Windows.Forms.FolderBrowserDialog SaveFolder_Dlg;
        private System.Windows.Forms.TextBox SaveDir_tBox;
        private System.Windows.Forms.TextBox Save_Fname_tBox;
        private System.Windows.Forms.CheckBox FileOverwrite_cBox;
        private System.Windows.Forms.Label ReadGrid_label;
        private System.Windows.Forms.TextBox GridCol_tBox;
        private System.Windows.Forms.Label GridCol_label;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TextBox grid_ValName_tBox;
        private System.Windows.Forms.Label grid_ValName_label;
        private System.Windows.Forms.DataGridViewTextBoxColumn val_name;
        private System.Windows.Forms.Button qHelp_btn;
        private System.Windows.Forms.OpenFileDialog open_ExcelFile_Dlg;
        private System.Windows.Forms.CheckBox MultiExcel_cBox;
        private System.Windows.Forms.Button Open_FileList_btn;
        private System.Windows.Forms.Label FileNum_label;
        private System.Windows.Forms.Label FileNumVal_label;
        private System.Windows.Forms.TextBox Comment_tBox;
        private System.Windows.Forms.Button Comment_def_btn;
        private System.Windows.Forms.CheckBox UseComment_cBox;
        private System.Windows.Forms.CheckBox DateTime_cBox;
        private System.Windows.Forms.CheckBox OneFileM_On_cBox;
        private System.Windows.Forms.NumericUpDown OneFileM_Skip_num;
        private System.Windows.Forms.Label OneFileM_Skip_label;
        private System.Windows.Forms.Label OneFileM_Step_label;
        private System.Windows.Forms.NumericUpDown OneFileM_Step_num;
        private System.Windows.Forms.Panel OneFileMultistep_panel;
        private System.Windows.Forms.Panel comment_panel;
        private System.Windows.Forms.Label G_OneFileM_Warning_label;
        /// <summary>
        /// Stays read-only with an increment of 0 unless one-file multi-step mode is on, so outside
        /// that mode it always equals the selected row count.
        /// </summary>
        private System.Windows.Forms.NumericUpDown GridRow_num;
        private System.Windows.Forms.Label OneFileM_Comment_skip_label;
        private System.Windows.Forms.NumericUpDown OneFileM_Comment_skip_num;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ExcelFile2MAVS()
        {
            // Must run first, because every following step touches controls it creates.
            InitializeComponent();

            // リスト編集用データグリッドの初期化
            ValueType = new System.Data.DataTable();
            // Needs the table created on the line above, because it fills that table and binds the
            // combo column to it.
            DataGridView_init();

            // 格納フォルダの初期化
            Init_Prop_Settings();
            // The box shows the default folder even when a saved folder was loaded. The export
            // writes to whatever this box shows, and the saved folder only appears once
            // SaveDir_cBox is checked.
            SaveDir_tBox.Text = Params.default_saveDir;

            // ヘルプファイルの該当チャプター
            HelpFile_path = Params.helpfile_name + "::/" + Params.chapterfile_name;

            // 前回の設定を戻す：scat_rBtnはハンドラ登録前にチェックされているので、ndimはここで合わせる
            int saved_ndim = Excel2FLD.Properties.Settings.Default.ndim;
            // Reads the persisted node counts; they must lie within the numeric boxes' range of 2
            // to 1200000, or assigning them below throws.
            int[] saved_dims = { Excel2FLD.Properties.Settings.Default.dim1,
                                 Excel2FLD.Properties.Settings.Default.dim2,
                                 Excel2FLD.Properties.Settings.Default.dim3 };
            // Changing a radio button raises CheckedChanged for both the button being checked and
            // the one being cleared, so these lines run the ndim handlers, and the handlers
            // rewrite ndim and the saved setting.
            grid2D_rBtn.Checked = (saved_ndim == 2);
            grid3D_rBtn.Checked = (saved_ndim == 3);
            scat_rBtn.Checked = (saved_ndim != 2 && saved_ndim != 3);
            // Any saved value other than 2 or 3 falls back to scatter. For example, a saved 0
            // checks scat_rBtn and gives ndim 1.
            ndim = scat_rBtn.Checked ? 1 : saved_ndim;
            // Writes the normalised value back so an out-of-range saved value is not reloaded next
            // time.
            Excel2FLD.Properties.Settings.Default.ndim = ndim;
            // Each assignment that changes a value raises its ValueChanged handler, which copies
            // the value into dims and settings and recalculates the totals.
            list_grid_I_num.Value = saved_dims[0];
            list_grid_J_num.Value = saved_dims[1];
            list_grid_K_num.Value = saved_dims[2];
            // Makes dims match even when a box already held the saved value and raised no event.
            Array.Copy(saved_dims, dims, 3);

            // ファイルが渡されていなければ読み込みモードを選ぶ。キャンセルなら終了する
            if (string.IsNullOrEmpty(Params.excel_filename))
            {
                // The dialog sets Params.reader_mode and the file name or names that the code
                // below reads.
                StartDlg = new Start();
                if (StartDlg.ShowDialog() != DialogResult.OK)
                {
                    StartDlg.Dispose();
                    // A cancelled start disposes the form before any Excel instance is created, so
                    // the constructor returns without opening anything.
                    this.Dispose();
                    return;
                }
                StartDlg.Dispose();
            }

            // Excelを起動する
            ExcelApp = new Microsoft.Office.Interop.Excel.Application();
            // Excel stays visible so the user can select ranges in it. Export hides it and shows
            // it again.
            ExcelApp.Visible = true;
            // Attaches the same static delegate that is detached later, so only this form's own
            // closes get past BeforeBookClose.
            ExcelApp.WorkbookBeforeClose += EventDel_BeforeBookClose;

            // 選ばれたファイルを開く：0は1ファイル、1と2は複数ファイル
            if (Params.reader_mode == 0)
            {
                // Opens the file and selects its used range; an import still needs
                // RangeImport_btn.
                Read_Excelfile(Params.excel_filename);
            }
            else
            {
                // Checking the box first enables the list controls through its handler; the button
                // handler then shows the list and opens the workbook at
                // Params.selected_file_index.
                MultiExcel_cBox.Checked = true;
                Open_FileList_btn_Click(this, EventArgs.Empty);
            }
        }

        // Excelファイル操作
        private static void BeforeBookClose(Workbook Wb, ref bool Cancel)
        {
            // Runs when a workbook is closed from Excel's own interface. The box is shown with
            // DefaultDesktopOnly and no owner because the event comes from Excel rather than from
            // this form.
            MessageBox.Show(Excel2FLD.Properties.Resources.NO_CLOSE_EXCEL_MES,
                Excel2FLD.Properties.Resources.NO_CLOSE_EXCEL_TITLE,
                MessageBoxButtons.OK, MessageBoxIcon.Warning,
                MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            // Cancelling keeps every workbook open, so only code that detaches this handler first
            // can close one: Read_Excelfile, Read_Excel_step and FormClosing.
            Cancel = true;
            // Releases the runtime callable wrapper handed to the event for Wb.
            System.Runtime.InteropServices.Marshal.ReleaseComObject(Wb);
        }
        // ファイルリストダイアログ呼び出し
        private DialogResult openFileListDlg()
        {
            // The dialog is disposed after each showing, so IsDisposed makes a fresh one appear
            // each time.
            if (FileListDlg == null || FileListDlg.IsDisposed)
            {
                FileListDlg = new FileList();
                FileListDlg.StartPosition = FormStartPosition.CenterParent;
                // Shown modally with this form as owner, so control returns only after it closes.
                FileListDlg.ShowDialog(this);
                FileListDlg.Dispose();

            }

            // Reads the result from the dialog that was just disposed; Open_FileList_btn_Click
            // does not use the returned value.
            return FileListDlg.DialogResult;

        }


        // データ存在判定フラグ処理系署名
        //  ＞計算系

        /// <summary>
        /// 読み込みデータの「値の数」の総数を求め判定フラグを設定：リスト用
        /// </summary>
        private void Calc_Allpoints()
        {
            // Computes the nodes one step needs from the I, J and K boxes according to ndim, then
            // the rows the whole selection must hold. It sets gene_flag_nodeNum_list and colours
            // the total label.
            int val_allnum;
            int step_num;
            val_allnum = decimal.ToInt32(list_grid_I_num.Value);
            // The J and K boxes are only multiplied in when ndim says they are used, even though
            // they keep their values while hidden.
            if (ndim == 2)
            {
                val_allnum *= decimal.ToInt32(list_grid_J_num.Value);
            }
            else if (ndim == 3)
            {
                val_allnum *= decimal.ToInt32(list_grid_J_num.Value) * decimal.ToInt32(list_grid_K_num.Value);
            }

            // The rows needed: nodes times steps, plus the skipped rows between steps. For
            // example, 100 nodes, 3 steps and a skip of 2 give 300 + 2 * 2 = 304 rows.
            step_num = val_allnum;
            // The multiplication only applies when one-file multi-step mode is on; otherwise the
            // count stays at one step's nodes.
            if (OneFileM_On_cBox.Checked == true)
            {
                int step = decimal.ToInt32(OneFileM_Step_num.Value);
                step_num *= step;
                step_num += decimal.ToInt32(OneFileM_Skip_num.Value) * (step - 1);
            }
            // The label gets a second line with the row total only in multi-step mode.
            list_grid_total_label.Text = Excel2FLD.Properties.Resources.Total_pointsNum + val_allnum.ToString("N0");
            if (OneFileM_On_cBox.Checked == true)
            {
                list_grid_total_label.Text += System.Environment.NewLine
                                           + Excel2FLD.Properties.Resources.Total_rowNum_step + step_num.ToString("N0");
            }

            // Exactly one of the three branches runs. More selected rows than needed appends
            // Total_pNum_short in dark cyan, and fewer appends Total_pNum_over in red; both clear
            // the flag.
            if (Params.Row_num > step_num)
            {
                list_grid_total_label.Text += Excel2FLD.Properties.Resources.Total_pNum_short;
                // Builds a bold copy of the current font so the mismatch stands out.
                list_grid_total_label.Font = new System.Drawing.Font(list_grid_total_label.Font, (list_grid_total_label.Font.Style | System.Drawing.FontStyle.Bold));
                list_grid_total_label.ForeColor = Color.DarkCyan;
                gene_flag_nodeNum_list = false;
            }
            else if (Params.Row_num < step_num)
            {
                // For example, 304 rows needed but only 300 selected lands here.
                list_grid_total_label.Text += Excel2FLD.Properties.Resources.Total_pNum_over;
                list_grid_total_label.Font = new System.Drawing.Font(list_grid_total_label.Font, (list_grid_total_label.Font.Style | System.Drawing.FontStyle.Bold));
                list_grid_total_label.ForeColor = Color.Red;
                gene_flag_nodeNum_list = false;
            }
            else if (Params.Row_num == step_num)
            {
                // Only an exact match restores the normal font and colour and allows list export.
                list_grid_total_label.Font = new System.Drawing.Font(list_grid_total_label.Font, FontStyle.Regular);
                list_grid_total_label.ForeColor = SystemColors.ControlText;
                gene_flag_nodeNum_list = true;
            }

        }

        /// <summary>
        /// 読み込みデータの「値の数」の総数を求め判定フラグを設定：グリッド用
        /// </summary>
        private void Calc_Allpoints_Grid()
        {
            // The grid-tab counterpart of Calc_Allpoints. One step is GridRow_num rows by every
            // selected column, and the result sets gene_flag_nodeNum_grid.
            int val_allnum;
            int step_num;
            // Outside multi-step mode GridRow_num is held equal to Params.Row_num, so the flag
            // ends up true.
            val_allnum = decimal.ToInt32(GridRow_num.Value);

            // The step count is taken in rows before the multiplication below turns val_allnum
            // into points.
            step_num = val_allnum;

            // The points are only displayed. For example, 50 rows by 4 columns show 200.
            val_allnum *= Params.Col_num;

            // For example, 50 rows, 3 steps and a skip of 1 need 150 + 2 = 152 selected rows.
            if (OneFileM_On_cBox.Checked == true)
            {
                int step = decimal.ToInt32(OneFileM_Step_num.Value);
                step_num *= step;
                step_num += decimal.ToInt32(OneFileM_Skip_num.Value) * (step - 1);
            }
            G_OneFileM_Warning_label.Text = Excel2FLD.Properties.Resources.Total_pointsNum + val_allnum.ToString("N0");
            if (OneFileM_On_cBox.Checked == true)
            {
                G_OneFileM_Warning_label.Text += System.Environment.NewLine
                                               + Excel2FLD.Properties.Resources.Total_rowNum_step + step_num.ToString("N0");
            }

            // These use the same three-way comparison, colours and messages as the list version.
            if (Params.Row_num > step_num)
            {
                G_OneFileM_Warning_label.Text += Excel2FLD.Properties.Resources.Total_pNum_short;
                G_OneFileM_Warning_label.Font = new System.Drawing.Font(G_OneFileM_Warning_label.Font, (G_OneFileM_Warning_label.Font.Style | System.Drawing.FontStyle.Bold));
                G_OneFileM_Warning_label.ForeColor = Color.DarkCyan;
                gene_flag_nodeNum_grid = false;
            }
            else if (Params.Row_num < step_num)
            {
                G_OneFileM_Warning_label.Text += Excel2FLD.Properties.Resources.Total_pNum_over;
                G_OneFileM_Warning_label.Font = new System.Drawing.Font(G_OneFileM_Warning_label.Font, (G_OneFileM_Warning_label.Font.Style | System.Drawing.FontStyle.Bold));
                G_OneFileM_Warning_label.ForeColor = Color.Red;
                gene_flag_nodeNum_grid = false;
            }
            else if (Params.Row_num == step_num)
            {
                G_OneFileM_Warning_label.Font = new System.Drawing.Font(G_OneFileM_Warning_label.Font, FontStyle.Regular);
                G_OneFileM_Warning_label.ForeColor = SystemColors.ControlText;
                // Only an exact row match allows grid export.
                gene_flag_nodeNum_grid = true;
            }

        }

        /// <summary>
        /// FLD出力用のフラグが全て揃っている事をチェック
        /// </summary>
        /// <returns></returns>
        private bool FLDgeneFlag_cheacker()
        {
            // Combines the readiness flags for the tab in front. The grid tab needs only the
            // row-count flag, because it stays disabled until an import succeeds.
            bool output = false;
            int tab_index = Format_Tab.SelectedIndex;

            // The list tab also requires valid column types and a successful numeric check of the
            // imported range.
            if (tab_index == 1)
            {
                if (gene_flag_listSet == true)
                {
                    if ((gene_flag_nodeNum_list == true) && (gene_flag_rengeNum == true))
                    {
                        output = true;
                    }
                }
            }
            else if (tab_index == 0)
            {
                // Any tab index other than 0 or 1 returns false.
                if (gene_flag_nodeNum_grid == true)
                {
                    output = true;
                }
            }
            return output;
        }

        /// <summary>
        /// Rebuilds the per-column classification from the grid's combo cells: names, data offsets,
        /// coordinate offsets, counts per type and nspace. It also appends any rule violation to
        /// gene_ERR_str.
        /// </summary>
        private void List_ValueType_cheacker()
        {
            // Counts are gathered in local buffers and copied into the fields only after the loop.
            int[] valCount_buff = { 0, 0, 0, 0, 0 };
            int[] coordOffset_buff = { -1, -1, -1 };
            int valType;
            string list_name;

            // Clears results from the previous export attempt, so an early return on duplicates
            // leaves nspace at 0.
            nspace = 0;
            list_AllRow_Name.Clear();
            list_valueName.Clear();
            list_valueOffset.Clear();

            // Starts valid; each failed check below clears it.
            gene_flag_listSet = true;

            for (int i = 0; i < Col_List_Grid.Rows.Count; i++)
            {
                // A cell never opened holds null, which is shown as the type-0 text through the
                // column's NullValue.
                object type_val = Col_List_Grid.Rows[i].Cells[0].Value;
                // Mono's combo cell keeps the text it shows rather than the value member, so that
                // text is looked up in ValueType.
                foreach (DataRow type_row in ValueType.Rows)
                {
                    if (type_row["Display"].Equals(type_val)) { type_val = type_row["value"]; }
                }
                // Null becomes 0, a data column, which matches what the cell displays.
                valType = ((type_val == null) ? 0 : (int)type_val);
                switch (valType)
                {
                    case 0:// その他
                        valCount_buff[0]++;
                        // Uses the typed name, or "DATA" plus a three-digit row index when the
                        // name cell is empty, for example DATA007 for row 7.
                        list_name =  (Col_List_Grid.Rows[i].Cells[1].Value == null)
                                   ? "DATA" + i.ToString("000")
                                   : Col_List_Grid.Rows[i].Cells[1].Value.ToString();
                        list_AllRow_Name.Add(list_name);
                        list_valueName.Add(list_name);
                        list_valueOffset.Add(i);
                        break;
                    case 1:// X座標
                        valCount_buff[1]++;
                        coordOffset_buff[0] = i;
                        // Coordinate columns get fixed names in the header line and never become
                        // variables unless there are no data columns.
                        list_name = "Coord_X";
                        list_AllRow_Name.Add(list_name);
                        break;
                    case 2:// Y座標
                        valCount_buff[2]++;
                        coordOffset_buff[1] = i;
                        list_name = "Coord_Y";
                        list_AllRow_Name.Add(list_name);
                        break;
                    case 3:// Z座標
                        valCount_buff[3]++;
                        coordOffset_buff[2] = i;
                        list_name = "Coord_Z";
                        list_AllRow_Name.Add(list_name);
                        break;
                    // This type only adds its name to the header line, so its column is written to
                    // the value file but referenced by no variable or coord line.
                    case 4:// 空白行
                        valCount_buff[4]++;
                        list_name = (Col_List_Grid.Rows[i].Cells[1].Value == null)
                                  ? "DATA" + i.ToString("000")
                                  : Col_List_Grid.Rows[i].Cells[1].Value.ToString();
                        list_AllRow_Name.Add(list_name);
                        break;
                }

            }

            // The fields now describe the latest grid state, even if the checks below fail.
            Array.Copy(valCount_buff, ValueType_count, 5);
            Array.Copy(coordOffset_buff, coordOffset, 3);
            // 重複座標の判定
            if ((ValueType_count[1] > 1) || (ValueType_count[2] > 1) || (ValueType_count[3] > 1))
            {
                // Two columns marked X (or Y, or Z) stop the remaining checks, because the
                // coordinate offsets would be ambiguous.
                gene_ERR_str += Excel2FLD.Properties.Resources.ERR_DOUBLE_COORD + System.Environment.NewLine;
                gene_flag_listSet = false;
                return;
            }
            // 座標データの必要数チェック
            int scat_coord = ValueType_count[1] + ValueType_count[2] + ValueType_count[3];
            // Scatter needs at least two coordinate columns.
            if ((ndim == 1) && (scat_coord < 2))
            {
                gene_ERR_str += Excel2FLD.Properties.Resources.ERR_SCAT_NO_COORD + System.Environment.NewLine;
                gene_flag_listSet = false;
            }
            // A 2D grid takes 0 coordinate columns (uniform) or at least 2, but not exactly 1.
            if ((ndim == 2) && (scat_coord == 1))
            {
                gene_ERR_str += Excel2FLD.Properties.Resources.ERR_LOW_COORD_2D + System.Environment.NewLine;
                gene_flag_listSet = false;
            }
            // A 3D grid takes either 0 coordinate columns or all 3. Errors from several checks are
            // appended together.
            if ((ndim == 3) && (scat_coord >= 1) && (scat_coord < 3))
            {
                gene_ERR_str += Excel2FLD.Properties.Resources.ERR_LOW_COORD_3D + System.Environment.NewLine;
                gene_flag_listSet = false;
            }
            // Set even when a check failed; export is blocked by the flag anyway.
            nspace = scat_coord;
        }


        /// <summary>
        /// 格納フォルダを初期化
        /// </summary>
        private void Init_Prop_Settings()
        {
            // Only a non-empty saved folder replaces the one already in Params.
            if (!string.IsNullOrEmpty(Excel2FLD.Properties.Settings.Default.Save_Dir))
            {
                Params.Save_Dir = Excel2FLD.Properties.Settings.Default.Save_Dir;
            }
            
        }

        // データグリッド初期化
        /// <summary>
        /// リスト編集用データグリッドの初期化
        /// </summary>
        private void DataGridView_init()
        {

            // The column names "Display" and "value" are referenced by DisplayMember, ValueMember
            // and the lookup in List_ValueType_cheacker.
            ValueType.Columns.Add("Display", typeof(string));
            ValueType.Columns.Add("value", typeof(int));

            ValueType.Rows.Add(new object[] { Excel2FLD.Properties.Resources.ValueType0, 0 });
            ValueType.Rows.Add(new object[] { Excel2FLD.Properties.Resources.ValueType1, 1 });
            ValueType.Rows.Add(new object[] { Excel2FLD.Properties.Resources.ValueType2, 2 });
            ValueType.Rows.Add(new object[] { Excel2FLD.Properties.Resources.ValueType3, 3 });
            ValueType.Rows.Add(new object[] { Excel2FLD.Properties.Resources.ValueType4, 4 });

            DataGridViewComboBoxColumn val_column = new System.Windows.Forms.DataGridViewComboBoxColumn();

            // The rows are added by hand rather than bound, so cell values are read directly from
            // Cells[0].
            val_column.DataPropertyName = "Value_Type_cBox";
            val_column.DataSource = ValueType;
            val_column.DisplayMember = "Display";
            val_column.ValueMember = "value";
            // Shows the data type for unset cells, consistent with null being read as code 0.
            val_column.DefaultCellStyle.NullValue = Excel2FLD.Properties.Resources.ValueType0;

            // Inserting at index 0 pushes the designer's name column to index 1, which is the
            // column that Cells[1] and CellValidating rely on.
            Col_List_Grid.Columns.Insert(0, val_column);
            Col_List_Grid.Columns[0].HeaderText = Excel2FLD.Properties.Resources.ColTitle_ValuType;
            Col_List_Grid.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        }

        /// <summary>
        /// Excelファイル読み込み時のGUI 初期化：手動を含む
        /// </summary>
        private void Init_GUI_atExcelRead()
        {
            // ファイルから各種パラメータ算出
            Params.Row_startNo = cells.Row;
            // Derives the Params bounds from the range. For example, a range starting at row 3,
            // column 2 with 10 rows and 4 columns ends at row 12, column 5.
            Params.Col_startNo = cells.Column;
            Params.Row_endNo = cells.Row + cells.Rows.Count - 1;
            Params.Col_endNo = cells.Column + cells.Columns.Count - 1;
            Params.Row_num = cells.Rows.Count;
            Params.Col_num = cells.Columns.Count;

            // Picks the list tab when rows exceed 1.5 times the columns. For example, 10 rows by 4
            // columns exceed 6 and choose the list tab, while 5 rows by 4 columns choose the grid
            // tab.
            if (Params.Row_num > (Params.Col_num * 1.5))
            {
                Format_Tab.SelectedIndex = 1;
            }
            else
            {
                Format_Tab.SelectedIndex = 0;
            }

            // GUIへ反映
            GridRow_num.Value = Params.Row_num;
            GridCol_tBox.Text = Params.Col_num.ToString("N0");

            // Shows the selection size on the list tab.
            list_nodeNum_label.Text = Excel2FLD.Properties.Resources.Selected_RowNum + Params.Row_num.ToString() + System.Environment.NewLine
                                    + Excel2FLD.Properties.Resources.Selected_ColumnNum + Params.Col_num.ToString();

            // グリッド初期化
            Col_List_Grid.Rows.Clear();
            // Adds one grid row per sheet column, so row i describes column Col_startNo + i.
            for (int i = 0; i < Params.Col_num; i++)
            {
                Col_List_Grid.Rows.Add();
                // The row header is built from the sheet column number converted by ToAlphabet.
                Col_List_Grid.Rows[i].HeaderCell.Value = (Params.Col_startNo + i).ToAlphabet() + " " + Excel2FLD.Properties.Resources.DataGrid_Col_label;
                // The default names are unpadded (DATA0, DATA1), unlike the DATA000 fallback used
                // for an empty name cell.
                Col_List_Grid.Rows[i].Cells[1].Value = "DATA" + i.ToString();
                Col_List_Grid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            }
            // Refreshes the axis labels and totals now that the row and column counts are known.
            ndim_Changed(ndim);
            

            // Without custom coordinates the defaults span 0 to the column count in X and 0 to the
            // row count in Y.
            if (OutCoord_check.Checked == false)
            {
                coord_max[0] = Params.Col_num;
                coord_max[1] = Params.Row_num;
                Xmin_text.Text = "0";
                Xmax_text.Text = coord_max[0].ToString();
                Ymin_text.Text = "0";
                Ymax_text.Text = coord_max[1].ToString();
            }
        }

        /// <summary>
        /// ndimの値に応じたGUI初期化
        /// </summary>
        /// <param name="ndim">次元数</param>
        private void ndim_Changed(int ndim)
        {
            // Does nothing until a range has been imported, because the totals would be compared
            // against zero counts.
            if ((Params.Row_num == 0) || (Params.Col_num == 0))
            {
                return;
            }
            switch (ndim)
            {
                case 1: // 散布図
                    I_label.Text = Excel2FLD.Properties.Resources.dim1_scat_label;
                    J_label.Text = Excel2FLD.Properties.Resources.dim2_non_label;
                    K_label.Text = Excel2FLD.Properties.Resources.dim3_non_label;
                    list_grid_I_num.Value = Params.Row_num;
                    list_grid_J_num.Visible = false;
                    list_grid_K_num.Visible = false;
                    break;
                case 2: // 2D格子
                    I_label.Text = Excel2FLD.Properties.Resources.dim1_grid_label;
                    J_label.Text = Excel2FLD.Properties.Resources.dim2_grid_label;
                    K_label.Text = Excel2FLD.Properties.Resources.dim3_non_label;
                    // The J and K boxes keep their values while hidden, but Calc_Allpoints ignores
                    // them for lower ndim.
                    list_grid_J_num.Visible = true;
                    list_grid_K_num.Visible = false;
                    break;
                case 3: // 3D格子
                    I_label.Text = Excel2FLD.Properties.Resources.dim1_grid_label;
                    J_label.Text = Excel2FLD.Properties.Resources.dim2_grid_label;
                    K_label.Text = Excel2FLD.Properties.Resources.dim3_grid_label;
                    list_grid_J_num.Visible = true;
                    list_grid_K_num.Visible = true;
                    break;
                default:
                    break;
            }
            // Recomputes the list flag for the new dimension.
            Calc_Allpoints();

        }
        // Excel操作

        /// <summary>
        /// Excelブックを開く
        /// </summary>
        /// <param name="filename">Excelファイル名</param>
        private void Read_Excelfile(string filename)
        {
            // Shows the name before opening, so the box reflects the request even if the open
            // fails.
            Excelfile_tBox.Text = filename;
            // Detaches the close guard so this close is not cancelled, then restores it for the
            // new workbook.
            if (wb != null)
            {
                ExcelApp.WorkbookBeforeClose -= EventDel_BeforeBookClose;
                wb.Close(false, Type.Missing, Type.Missing);
                ExcelApp.WorkbookBeforeClose += EventDel_BeforeBookClose;
            }
            
            // エクセルファイルを開く
            wb = ExcelApp.Workbooks.Open(filename, 0, true, Missing.Value,
                Missing.Value, Missing.Value, Missing.Value, Missing.Value,
                Missing.Value, Missing.Value, Missing.Value, Missing.Value,
                Missing.Value, Missing.Value, Missing.Value);

            // The sheet that is active when the file opens becomes the source, and its used range
            // is offered as the starting selection.
            ws = wb.ActiveSheet;

            // The sheet must be selected before a range on it can be selected.
            ws.Select(Missing.Value);
            // The user may change this selection in Excel before pressing the import button.
            cells = ws.UsedRange;
            cells.Select();
            // Import becomes possible once a workbook is open.
            RangeImport_btn.Enabled = true;

        }

        /// <summary>
        /// 2枚目以降のファイル読み込み時の処理
        /// </summary>
        /// <param name="filename">ファイル名</param>
        private void Read_Excel_step(string filename)
        {
            // Opens a further workbook of a multi-workbook export read-only and selects the same
            // sheet index and cell addresses captured at import, so every workbook must hold its
            // data at the same place.
            if (wb != null)
            {
                ExcelApp.WorkbookBeforeClose -= EventDel_BeforeBookClose;
                wb.Close(false, Type.Missing, Type.Missing);
                ExcelApp.WorkbookBeforeClose += EventDel_BeforeBookClose;
            }

            // エクセルファイルを開く
            wb = ExcelApp.Workbooks.Open(filename, 0, true, Missing.Value,
                Missing.Value, Missing.Value, Missing.Value, Missing.Value,
                Missing.Value, Missing.Value, Missing.Value, Missing.Value,
                Missing.Value, Missing.Value, Missing.Value);

            // The sheet is chosen by the index captured at import, not by which sheet is active.
            ws = wb.Sheets[Params.sheet_index];

            ws.Select(Missing.Value);

            // Rebuilds the range from the stored corner cells. For example, start row 3 / column 2
            // and end row 12 / column 5 give the same 10 by 4 block in each file.
            object topLeft = ws.Cells[Params.Row_startNo, Params.Col_startNo];
            object bottomRight = ws.Cells[Params.Row_endNo, Params.Col_endNo];
            // Leaves cells pointing at this workbook's block; callers then read its Value2.
            cells = ws.Range[topLeft, bottomRight];
            cells.Select();

        }

        /// <summary>
        /// 文字列が半角数字とアルファベット小文字大文字とスラッシュ('/')とコロン(':')とハイフン('-')とアンダースコア('_')とQピリオッド('.')
        /// だけで構成されているかチェックする
        /// ファイル名禁止文字（参考）：[ \ / : * ? " < > | ]
        /// </summary>
        /// <param name="input_text">入力文字列</param>
        /// <returns>半角数字とアルファベットとスラッシュとコロンのみで構成されていればTrueを返す</returns>
        private bool StrComp_09AZ(string input_text)
        {
            //半角数字とアルファベット小文字大文字とスラッシュとコロンとハイフンとアンダースコア
            return System.Text.RegularExpressions.Regex.IsMatch(input_text, @"^[-a-zA-Z_0-9.:/]+$");
        }

        /// <summary>
        /// 文字列が半角数字とアルファベット小文字大文字とスラッシュ('/')とコロン(':')とハイフン('-')とアンダースコア('_')とQピリオッド('.')と半角空白文字
        /// だけで構成されているかチェックする
        /// ファイル名禁止文字（参考）：[ \ / : * ? " < > | ]
        /// </summary>
        /// <param name="input_text">入力文字列</param>
        /// <returns>半角数字とアルファベットとスラッシュとコロンのみで構成されていればTrueを返す</returns>
        private bool StrComp_09AZ_forTimeValue(string input_text)
        {
            //半角数字とアルファベット小文字大文字とスラッシュとコロンとハイフンとアンダースコア
            return System.Text.RegularExpressions.Regex.IsMatch(input_text, @"^[-a-zA-Z_0-9. :/]+$");
        }

        /// <summary>
        /// 出力するセルが数値かチェックし、数値でなければ警告してExcelを表示に戻す
        /// </summary>
        /// <param name="cell_val">セルの値</param>
        /// <returns>数値ならTrueを返す</returns>
        private bool Numeric_cheacker(object cell_val)
        {
            // Information.IsNumeric accepts numbers and numeric strings. An empty cell arrives as
            // null, is not numeric, and fails.
            if (Information.IsNumeric(cell_val))
            {
                return true;
            }
            // Export hides Excel, so it is shown again before the warning, letting the user find
            // the cell; callers stop on false.
            ExcelApp.Visible = true;
            MessageBox.Show(Excel2FLD.Properties.Resources.NO_Numeric_MES,
                Excel2FLD.Properties.Resources.NO_Numeric_TITLE,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        // 外部ランチャー起動 //
        private void Run_MicroAVS(string file_path)
        {
            // Kills the viewer this tool started last. An ArgumentException or an
            // InvalidOperationException, raised when that process is already gone or has exited,
            // is ignored, and the stored id is cleared either way.
            if (Params.MAVS_run_flag == true)
            {
                try
                {
                    Process prevProcess = Process.GetProcessById(Params.MAVSprocess_id);
                    prevProcess.Kill();
                }
                catch (ArgumentException) { }
                catch (InvalidOperationException) { }
                finally
                {
                    Params.MAVS_run_flag = false;
                    Params.MAVSprocess_id = 0;
                }
            }
            

            // Starts the viewer given by Params.mavsexe_path, passing the .fld path in quotes so
            // spaces in it survive.
            Process p = new System.Diagnostics.Process();
            p.StartInfo.FileName = Params.mavsexe_path;
            // The working directory is the BIN folder below Params.MAVS_location unless server
            // mode replaces it.
            p.StartInfo.WorkingDirectory = Params.MAVS_location + @"\BIN";
            if (!string.IsNullOrEmpty(file_path))
            {
                // Without a file path the arguments start with the option flags alone.
                p.StartInfo.Arguments = "\"" + file_path + "\"";
            }
        
            // Each option is appended with a leading space after the quoted path.
            if (Params.lang_EN_flag)
            {
                p.StartInfo.Arguments += " -lang C";
            }
            if (Params.MAVSdebug_flag)
            {
                p.StartInfo.Arguments += " -gubed";
            }
            if (Params.MAVSserver_flag)
            {
                // socket.dat is a relative name, so changing the working directory to the default
                // save folder decides where it resolves.
                p.StartInfo.Arguments += " -server socket.dat";
                p.StartInfo.WorkingDirectory = Params.default_saveDir;
            }
            // The process is started without waiting for it.
            p.Start();

            // Remembers the process so the next call can end it before launching again.
            Params.MAVS_run_flag = true;
            Params.MAVSprocess_id = p.Id;
        }

        // 終了確認
        private void Close_btn_Click(object sender, EventArgs e)
        {
            // Closing goes through FormClosing, which saves settings, closes the workbook and
            // quits Excel.
            if (MessageBox.Show(Excel2FLD.Properties.Resources.Exit_MES,
                Excel2FLD.Properties.Resources.Exit_TITLE,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                // The same handler also runs for Esc, because this button is the form's
                // CancelButton.
                this.Close();
            }
        }

        // 参照ボタン動作
        private void button1_Click(object sender, EventArgs e)
        {
            // The dialog allows several files, but only FileName (the first) is opened.
            if (open_ExcelFile_Dlg.ShowDialog() == DialogResult.OK)
            {
                // Stores the name for other code that reads Params.excel_filename.
                Params.excel_filename = open_ExcelFile_Dlg.FileName;
                Read_Excelfile(open_ExcelFile_Dlg.FileName);
            }
        }

        // ドラッグ＆ドロップ処理系署名
        private void DragAndDrop_start(DragEventArgs e)
        {
            // コントロール内にドラッグされたとき実行される
            // ドラッグされたデータ形式を調べ、ファイルのときはコピーとする
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Any drag carrying file names is accepted; other data is refused.
                e.Effect = DragDropEffects.All;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void DragAndDrop_body(string dropfile_path)
        {
            // A drop behaves like choosing the file in the open dialog.
            Params.excel_filename = dropfile_path;
            Read_Excelfile(dropfile_path);
        }


        private void ExcelFile2MAVS_DragEnter(object sender, DragEventArgs e)
        {
            DragAndDrop_start(e);

        }

        private void ExcelFile2MAVS_DragDrop(object sender, DragEventArgs e)
        {
            // コントロール内にドロップされたとき実行される
            // ドロップされたすべてのファイル名を取得する
            string[] fileName =
              (string[])e.Data.GetData(DataFormats.FileDrop, false);

            // Only the first dropped file is opened.
            DragAndDrop_body(fileName[0]);
        }

        private void Format_Tab_DragEnter(object sender, DragEventArgs e)
        {
            DragAndDrop_start(e);
        }

        private void Format_Tab_DragDrop(object sender, DragEventArgs e)
        {
            // The tab control registers its own drag handlers, so drops over it behave like drops
            // on the form.
            string[] fileName =
              (string[])e.Data.GetData(DataFormats.FileDrop, false);

            DragAndDrop_body(fileName[0]);
        }

        // データ形式変更系署名
        private void scat_rBtn_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires when the button is cleared, so this runs whenever scatter
            // is switched on or off.
            ndim = 1;

            // The choice is persisted and restored by the constructor.
            Excel2FLD.Properties.Settings.Default.ndim = 1;
            ndim_Changed(ndim);

        }

        private void grid2D_rBtn_CheckedChanged(object sender, EventArgs e)
        {
            ndim = 2;

            Excel2FLD.Properties.Settings.Default.ndim = 2;
            ndim_Changed(ndim);
        }

        private void grid3D_rBtn_CheckedChanged(object sender, EventArgs e)
        {
            ndim = 3;
            Excel2FLD.Properties.Settings.Default.ndim = 3;

            ndim_Changed(ndim);
        }

        // 格子数変更系署名
        private void list_grid_I_num_ValueChanged(object sender, EventArgs e)
        {
            // Copies the value into dims, which the list export writes as dim1, and persists it.
            dims[0] = decimal.ToInt32(list_grid_I_num.Value);
            // Stored so the next start can restore it in the constructor.
            Excel2FLD.Properties.Settings.Default.dim1 = dims[0];
            Calc_Allpoints();
        }

        private void list_grid_J_num_ValueChanged(object sender, EventArgs e)
        {
            dims[1] = decimal.ToInt32(list_grid_J_num.Value);
            Excel2FLD.Properties.Settings.Default.dim2 = dims[1];
            Calc_Allpoints();
        }

        private void list_grid_K_num_ValueChanged(object sender, EventArgs e)
        {
            dims[2] = decimal.ToInt32(list_grid_K_num.Value);
            Excel2FLD.Properties.Settings.Default.dim3 = dims[2];
            Calc_Allpoints();
        }

        private void Format_Tab_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // Refuses the grid tab when fewer than 2 columns are selected; for example, a
            // one-column selection stays on the list tab.
            if ((Params.Col_num < 2) && (e.TabPageIndex == 0))
            {
                e.Cancel = true;
            }
        }

        private void Format_Tab_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Records the format in Params.read_type and recomputes the flag of the tab now shown,
            // so the flag matches its current inputs.
            int idx = Format_Tab.SelectedIndex;
            switch (idx)
            {
                case 0: // グリッド
                    // Each case updates Params.read_type together with the flag of its own tab.
                    Params.read_type = 0;
                    Calc_Allpoints_Grid();
                    break;
                case 1: // 直接指定
                    Params.read_type = 1;
                    Calc_Allpoints();
                    break;
                default:
                    break;
            }
        }

        private void ExcelFile2MAVS_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Persists dims, ndim and the save folder held in Settings.Default.
            Excel2FLD.Properties.Settings.Default.Save();
            // Detached first so the workbook close below is not cancelled by BeforeBookClose.
            ExcelApp.WorkbookBeforeClose -= EventDel_BeforeBookClose;
            // Closes without saving, consistent with the files having been opened read-only.
            if(wb != null) { wb.Close(false, Missing.Value, Missing.Value); }
            // Quits the Excel instance started in the constructor, which otherwise stays running.
            ExcelApp.Quit();
            // Only COM objects can be released; Excel's objects are COM objects on Windows.
            if (System.Runtime.InteropServices.Marshal.IsComObject(ExcelApp))
            {
            // Releases the wrappers from the smallest objects up to the application.
            if(cells != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(cells); }
            if(cells_comment != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(cells_comment); }
            if(ws != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(ws); }
            if(wb != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(wb); }
            System.Runtime.InteropServices.Marshal.ReleaseComObject(ExcelApp);
            }
        }
        // 格納フォルダ・ファイル名指定動作
        private void SaveDir_cBox_CheckedChanged(object sender, EventArgs e)
        {
            // When the box is checked, the browse button is enabled and a previously chosen folder
            // is shown if there is one.
            if (SaveDir_cBox.Checked)
            {
                Params.SaveDir_flag = true;
                SaveDir_btn.Enabled = true;
                if (!string.IsNullOrEmpty(Params.Save_Dir))
                {
                    SaveDir_tBox.Text = Params.Save_Dir;
                }
            }
            else
            {
                // Unchecking switches the export back to the default folder, because the export
                // reads the folder from the text box.
                Params.SaveDir_flag = false;
                SaveDir_btn.Enabled = false;
                // The chosen folder stays in Params and the settings, so checking again brings it
                // back.
                SaveDir_tBox.Text = Params.default_saveDir;
            }
        }

        private void Save_Fname_cBox_CheckedChanged(object sender, EventArgs e)
        {
            // The name box and overwrite option are only used when a custom name is on; otherwise
            // the export makes a timestamped name.
            if (Save_Fname_cBox.Checked)
            {
                Params.SaveFLD_flag = true;
                Save_Fname_tBox.Enabled = true;
                FileOverwrite_cBox.Enabled = true;
            }
            else
            {
                Params.SaveFLD_flag = false;
                Save_Fname_tBox.Enabled = false;
                FileOverwrite_cBox.Enabled = false;
            }
        }

        private void SaveDir_btn_Click(object sender, EventArgs e)
        {
            if (SaveFolder_Dlg.ShowDialog() == DialogResult.OK)
            {
                // Updates the displayed folder, which is what the export reads.
                Params.Save_Dir = SaveFolder_Dlg.SelectedPath;
                SaveDir_tBox.Text = Params.Save_Dir;
                // Persisted and saved when the form closes.
                Excel2FLD.Properties.Settings.Default.Save_Dir = Params.Save_Dir;
            }
        }

        private void Save_Fname_tBox_TextChanged(object sender, EventArgs e)
        {
            // Mirrors every change, including the export's own rewrite of the text after picking a
            // unique name.
            Params.Save_FLD = Save_Fname_tBox.Text;
        }

        // 範囲選択ボタン動作

        private void RangeImport_btn_Click(object sender, EventArgs e)
        {
            // Set before any checks; only a non-numeric cell clears it below.
            gene_flag_rengeNum = true;

            list_RangeHeader_name.Clear();

            // Without an open workbook nothing is imported.
            if (wb == null) { return; }
            // アクティブワークシートのインデックス番号を取得
            Params.sheet_index = ExcelApp.ActiveSheet.Index;
            // ループ用ワーク     
            cells = ExcelApp.Selection;
            // A single-row selection is ignored, keeping the previous bounds and grid.
            if (cells.Rows.Count < 2 || cells.Columns.Count < 1)
            {
                return;
            }
            // With at least two rows, Value2 is a two-dimensional array and not a single value, so
            // the cast holds.
            ImportExcelData = (object[,])cells.Value2;
            // The width is measured again for each import.
            cell_str_length_max = 0;

            // Checks every cell before anything is applied, so a failed import leaves the grid and
            // bounds from the previous one.
            foreach (object val in ImportExcelData)
            {
                if (Information.IsNumeric(val) == false)
                {
                    // In one-file multi-step mode, text such as step headers may sit between
                    // blocks, so non-numeric cells are skipped here and checked again at export.
                    if (OneFileM_On_cBox.Checked == true)
                    {
                        continue;
                    }
                    else
                    {
                        // Outside that mode the first non-numeric cell ends the check with a
                        // warning.
                        MessageBox.Show(Excel2FLD.Properties.Resources.NO_Numeric_MES,
                            Excel2FLD.Properties.Resources.NO_Numeric_TITLE,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // The Params bounds were not touched, but export stays blocked on the list
                        // tab through this flag.
                        gene_flag_rengeNum = false;
                        break;
                    }
                }
                // Non-numeric values never reach here, so null is excluded and ToString gives the
                // number's text.
                if (val.ToString().Length > cell_str_length_max) { cell_str_length_max = val.ToString().Length; }
            }


            // Only a fully numeric range, or one read in one-file mode, updates the interface.
            if (gene_flag_rengeNum == true)
            {
                // Excelファイル読み込みに伴うGUIの初期化（手動設定部）
                Init_GUI_atExcelRead();

                // Export becomes possible only after a successful import; toggling one-file mode
                // disables these again.
                Format_Tab.Enabled = true;
                SendMAVS_btn.Enabled = true;
            }

        }

        private void OutCoord_check_CheckedChanged(object sender, EventArgs e)
        {
            // With custom coordinates on, the bounds table becomes editable; the Leave handlers
            // validate entries.
            if (OutCoord_check.Checked)
            {
                coord_table.Enabled = true;
            }
            else
            {
                // Turning custom coordinates off makes the maxima follow the node counts.
                coord_table.Enabled = false;
                // For example, dims {10, 5, 2} give maxima 9, 4 and 1, while the minima keep their
                // values.
                for (int i = 0; i < 3; i++)
                {
                    coord_max[i] = dims[i] - 1;
                }
                // G8 formatting shows up to 8 significant digits.
                Xmin_text.Text = coord_min[0].ToString("G8");
                Ymin_text.Text = coord_min[1].ToString("G8");
                Zmin_text.Text = coord_min[2].ToString("G8");
                Xmax_text.Text = coord_max[0].ToString("G8");
                Ymax_text.Text = coord_max[1].ToString("G8");
                Zmax_text.Text = coord_max[2].ToString("G8");
            }
        }

        private void Col_List_Grid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Sends F4 on entering a cell so a combo cell opens its list at once; F4 goes to the
            // name column's cells as well.
            SendKeys.Send("{F4}");

        }

        private void SendMAVS_btn_Click(object sender, EventArgs e)
        {
            // Each attempt collects its own errors.
            gene_ERR_str = string.Empty;

            // The tab in front decides both the checks here and the file layout below.
            if (Format_Tab.SelectedIndex == 1)
            {
                // Classifies the columns before the flags are read, so gene_flag_listSet reflects
                // the current grid.
                List_ValueType_cheacker();
                // This reads the flag from the last recalculation; the call that follows refreshes
                // it and the label for FLDgeneFlag_cheacker.
                if (gene_flag_nodeNum_list == false)
                {
                    gene_ERR_str += Excel2FLD.Properties.Resources.WRONG_NODE_NUM;
                }
                // Recalculating also refreshes the total label for the current counts.
                Calc_Allpoints();
            }
            else if (Format_Tab.SelectedIndex == 0)
            {
                // The grid tab needs only the row-count match.
                if (gene_flag_nodeNum_grid == false)
                {
                    gene_ERR_str += Excel2FLD.Properties.Resources.WRONG_NODE_NUM;
                }
                // As on the list tab, the flag is refreshed after it is read.
                Calc_Allpoints_Grid();
            }

            // 出力設定チェック
            if (FLDgeneFlag_cheacker() == false)
            {
                // When the flags fail with no recorded error, the method returns silently.
                if (!(string.IsNullOrEmpty(gene_ERR_str)))
                {
                    MessageBox.Show(gene_ERR_str, Excel2FLD.Properties.Resources.ERROR, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                // Nothing is written and Excel has not been hidden yet.
                return;
            }

            // Excel is hidden while writing. Each early return below shows it again, directly or
            // through Numeric_cheacker.
            ExcelApp.Visible = false;

            // All three paths start as the folder; the names are appended further down.
            string path = SaveDir_tBox.Text;
            string coodfile_path = SaveDir_tBox.Text;
            string datafile_path = SaveDir_tBox.Text;

            // The chosen folder is created if it does not exist yet.
            if (!System.IO.Directory.Exists(SaveDir_tBox.Text))
            {
                System.IO.Directory.CreateDirectory(SaveDir_tBox.Text);
            }

            // Strips any folder part the user typed, so output always goes to the folder shown.
            Save_Fname_tBox.Text = Path.GetFileName(Save_Fname_tBox.Text);

            // With a custom name the name must be non-empty; otherwise a timestamped name is made.
            if (Save_Fname_cBox.Checked == true)
            {
                // An empty name stops the export with Excel shown again.
                if (string.IsNullOrEmpty(Save_Fname_tBox.Text))
                {
                    MessageBox.Show(Excel2FLD.Properties.Resources.NO_SAVENAME_MES,
                        Excel2FLD.Properties.Resources.NO_SAVENAME_TITLE,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Save_Fname_tBox.Focus();
                    ExcelApp.Visible = true;
                    return;
                }
                else
                {
                    // Forces the .fld extension; for example "result.txt" and "result" both become
                    // "result.fld".
                    string file_name = System.IO.Path.ChangeExtension(Save_Fname_tBox.Text, "fld");
                    if (FileOverwrite_cBox.Checked == false)
                    {
                        // Adds a counter until the name is free. For example, "out.fld" becomes
                        // "out_001.fld"; if that exists, the last four characters "_001" are
                        // removed and "out_002.fld" is tried.
                        int i = 1;
                        while (System.IO.File.Exists(path + @"\" + file_name))
                        {
                            file_name = Path.GetFileNameWithoutExtension(file_name);
                            if (i > 1)
                            {
                                file_name = file_name.Remove(file_name.Length - 4);
                            }
                            else if (i > 999) { break; }
                            // The counter is always three digits.
                            file_name = file_name + "_" + i.ToString("000") + ".fld";
                            i++;
                        }
                    }
                    // Joins with a backslash, giving the .fld path that is later passed to the
                    // viewer.
                    path = path + @"\" + file_name;

                    // The box now holds the final name; the _cod.dat and _val.dat names are
                    // derived from this text.
                    Save_Fname_tBox.Text = file_name;
                }
            }
            else
            {
                DateTime dt = DateTime.Now;

                // The name is "MArXL_" followed by twelve digits for year, month, day, hour and
                // minute.
                string file_name = @"MArXL_" + dt.ToString("yyyyMMddHHmm") + @".fld";
                path = path + @"\" + file_name;

                Save_Fname_tBox.Text = file_name;
            }

            // These two flags decide whether several value files are written.
            bool multiExcel_flag = false;
            bool OneFileM_flag = false;

            // Multi-workbook output needs more than one file in the list.
            if ((MultiExcel_cBox.Checked == true) && (Params.file_num > 1))
            {
                multiExcel_flag = true;
            }
            // One-file multi-step output needs more than one step.
            if ((OneFileM_On_cBox.Checked == true) && (decimal.ToInt32(OneFileM_Step_num.Value) > 1))
            {
                OneFileM_flag = true;
            }

            // When both modes apply, the workbook count wins.
            int file_num = 1;
            if (multiExcel_flag == true)
            {
                file_num = Params.file_num;
            }
            else if (OneFileM_flag == true)
            {
                file_num = decimal.ToInt32(OneFileM_Step_num.Value);
            }
            // The step numbers are zero-padded to the digit count of the step total; for example,
            // 12 steps give val00.dat to val11.dat.
            int fl_num = file_num.ToString().Length;
            // Holds one value file name per step, relative to the step folder.
            string[] valfilenames_out = new string[file_num];
            string value_land_path = String.Empty;
            string step_valfolder_name = String.Empty;
            // Grid coordinates go in <name>_cod.dat next to the .fld, with one step or several.
            coodfile_path += @"\" + System.IO.Path.GetFileNameWithoutExtension(Save_Fname_tBox.Text) + "_cod.dat";

            // Multi-step output goes in a folder named after the .fld without its extension,
            // beside it; for example, out.fld gets out\val0.dat and so on.
            if (multiExcel_flag == true || OneFileM_flag == true)
            {
                // Taken from the final path, so a counter suffix such as out_001 is part of the
                // folder name too.
                step_valfolder_name = System.IO.Path.GetFileNameWithoutExtension(path);
                value_land_path =System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), step_valfolder_name);
                System.IO.Directory.CreateDirectory(value_land_path);


                // Only the names are built here; the files are written in the loop below.
                for (int step = 0; step < file_num; step++)
                {
                    // For example, step 3 of 12 becomes "03".
                    string s_num = step.ToString().PadLeft(fl_num, '0');
                    string filename_out = @"val" + s_num + ".dat";

                    valfilenames_out[step] = filename_out;
                }
            }
            else
            {
                // Single-step output writes <name>_val.dat next to the .fld.
                datafile_path += @"\" + System.IO.Path.GetFileNameWithoutExtension(Save_Fname_tBox.Text) + "_val.dat";
            }

            // Reused for every cell of every step.
            object cell_val;
            // Step 0 must come from the first workbook in the list. The one open may be another,
            // the one the range was chosen in or the last of an earlier export, so the first is
            // opened with the same sheet and cell addresses. Otherwise the stored range is
            // selected again on the stored sheet, so a later change of selection in Excel does
            // not change what is exported.
            if (multiExcel_flag == true)
            {
                Read_Excel_step(Params.excel_filenames[0]);
            }
            else
            {
                ws = wb.Sheets[Params.sheet_index];
                ws.Select(Missing.Value);

                object topLeft = ws.Cells[Params.Row_startNo, Params.Col_startNo];
                object bottomRight = ws.Cells[Params.Row_endNo, Params.Col_endNo];

                cells = ws.Range[topLeft, bottomRight];
                cells.Select();
            }

            // The width is measured again on the range actually exported.
            cell_str_length_max = 0;
            // One-file mode expects text between steps, so only numeric cells count toward the
            // width.
            if (OneFileM_flag == true)
            {
                foreach (object val in cells.Value2)
                {
                    if (Information.IsNumeric(val))
                    {
                        if (val.ToString().Length > cell_str_length_max) { cell_str_length_max = val.ToString().Length; }
                    }
                }
            }
            else
            {
                foreach (object val in cells.Value2)
                {
                    // In multi-workbook mode the first workbook was opened again and may not be
                    // the one imported, so a cell that is not a number stops the export as it
                    // stops the import.
                    if (Numeric_cheacker(val) == false) { return; }
                    if (val.ToString().Length > cell_str_length_max) { cell_str_length_max = val.ToString().Length; }
                }
            }
            // Holds step 0's data, or the whole sheet block in one-file mode.
            ImportExcelData = (object[,])cells.Value2;
            
            //////////////////////////////
            // VAL_file出力
            //////////////////////////////
            // 文字長さを取得し整形用数値作成
            string newline = System.Environment.NewLine;
            // Builds a right-aligned composite format; for example, a widest value "123.45" (6
            // characters) gives "{0,8}" and the text "  123.45".
            string str_format = "{0," + (cell_str_length_max + 2).ToString() + "}";
            int step_num = 1;
            string value_path = String.Empty;
            // In the multi-step modes the first path points into the step folder; otherwise it is
            // the single _val.dat file.
            if (multiExcel_flag == true || OneFileM_flag == true)
            {
                step_num = file_num;
                value_path = System.IO.Path.Combine(value_land_path, valfilenames_out[0]);
            }
            else
            {
                step_num = 1;
                value_path = datafile_path;
            }
            // Holds one comment per step. Entries stay null when comments are off, and they are
            // only read when comments are on.
            string[] time_comments = new string[step_num];
            // The number of rows between the comment cells of consecutive steps in one-file mode.
            int comment_skip = decimal.ToInt32(OneFileM_Comment_skip_num.Value);
            // time_index becomes the number of sheet rows one step writes.
            int time_index = 1;

            // In one-file mode a step covers only part of the block; otherwise it is the whole
            // selection.
            if (OneFileM_flag == true)
            {
                // On the grid tab a step is GridRow_num rows.
                if (Format_Tab.SelectedIndex == 0)
                {
                    time_index = decimal.ToInt32(GridRow_num.Value);
                }
                else if (Format_Tab.SelectedIndex == 1)
                {
                    int val_allnum;
                    val_allnum = decimal.ToInt32(list_grid_I_num.Value);
                    if (ndim == 2)
                    {
                        val_allnum *= decimal.ToInt32(list_grid_J_num.Value);
                    }
                    else if (ndim == 3)
                    {
                        val_allnum *= decimal.ToInt32(list_grid_J_num.Value) * decimal.ToInt32(list_grid_K_num.Value);
                    }
                    time_index = val_allnum;
                }
            }
            else
            {
                // A single step, or a step per workbook, covers every selected row.
                time_index =Params.Row_num;
            }
            // Each pass writes one value file; after it, the next workbook is loaded in
            // multi-workbook mode.
            for (int step = 0; step < step_num; step++)
            {
                // Comment取得
                if (UseComment_cBox.Checked)
                {
                    // In multi-workbook mode ws belongs to this step's workbook, so each step
                    // reads the same cell address from its own file.
                    object comment_cell = ws.Cells[Params.Comment_RowNo, Params.Comment_ColNo];
                    if (OneFileM_flag == true)
                    {
                        // Moves down by step times the comment skip. For example, a comment in row
                        // 2 with a skip of 52 is read from row 106 at step 2.
                        comment_cell = ws.Cells[Params.Comment_RowNo + step * comment_skip, Params.Comment_ColNo];
                    }

                    Range comment_range = ws.Range[comment_cell, comment_cell];
                    // Selecting the cell also moves Excel's selection.
                    comment_range.Select();
                    // Numbers are turned into text, as dates or times when DateTime_cBox is
                    // checked.
                    time_comments[step] = Cell_to_String(comment_range.Value2);
                    // Text containing other characters is replaced by an empty string instead of
                    // stopping the export.
                    if (StrComp_09AZ_forTimeValue(time_comments[step]) == false)
                    {
                        time_comments[step] = "";
                    }
                }

                // Each value file is written in Shift_JIS and replaces any existing file.
                StreamWriter val_w = new StreamWriter(value_path, false, Encoding.GetEncoding("shift_jis"));
                // The finally block closes the writer also when Numeric_cheacker ends the export
                // mid-file.
                try
                {
                    
                    if (Format_Tab.SelectedIndex == 0)
                    {
                        // On the grid tab each line holds one sheet row across all columns.
                        int step_skip_index = 0;
                        if (OneFileM_flag == true)
                        {
                            // A step starts after the previous steps and their skipped rows. For
                            // example, 50 rows with a skip of 2 put step 1's offset at 52.
                            step_skip_index = step * (time_index + decimal.ToInt32(OneFileM_Skip_num.Value));
                        }

                        // Rows are written bottom-up, so the first line of the file is the last
                        // row of the step's block.
                        for (int i = 0; i < time_index; i++)
                        {
                            for (int j = 0; j < Params.Col_num; j++)
                            {
                                int col_no = j + 1;
                                // For example, with 50 rows, i = 0 reads row 50 and i = 49 reads
                                // row 1; with offset 52, step 1 reads rows 102 down to 53.
                                int row_no = time_index- i;
                                if (OneFileM_flag == true)
                                {
                                    row_no += step_skip_index;
                                }
                                // Indices are 1-based, as in Value2, and relative to the range.
                                cell_val = ImportExcelData[row_no, col_no];
                                // In one-file multi-step mode the import passes over cells that
                                // are not numbers, so one inside a step stops the export here.
                                if (Numeric_cheacker(cell_val) == false) { return; }
                                string val = cell_val.ToString();

                                // Every value gets the same width, so the columns line up.
                                val_w.Write(String.Format(str_format, val));
                            }
                            // Ends the row's line.
                            val_w.Write(newline);
                        }
                    }
                    else if (Format_Tab.SelectedIndex == 1)
                    {
                        // The column names are also written as a header, so they can widen the
                        // field as well; the larger width carries into later steps.
                        for (int i = 0; i < list_AllRow_Name.Count; i++)
                        {
                            if (list_AllRow_Name[i].Length > cell_str_length_max) { cell_str_length_max = list_AllRow_Name[i].Length; }
                        }

                        // The format is rebuilt with the possibly wider width.
                        str_format = "{0," + (cell_str_length_max + 2).ToString() + "}";

                        // Uses the same step offset rule as the grid tab: step times (rows per
                        // step plus skip).
                        int step_skip_index = 0;
                        if (OneFileM_flag == true)
                        {
                            step_skip_index = step * (time_index + decimal.ToInt32(OneFileM_Skip_num.Value));
                        }                        
                        // value_file_name行作成
                        for (int i = 0; i < list_AllRow_Name.Count; i++)
                        {
                            // Writes the header line, one name per column; the "skip=1" in the
                            // .fld variable lines passes over it.
                            val_w.Write(String.Format(str_format, list_AllRow_Name[i]));
                        } val_w.Write(newline);
                        // 2行目以降の要素作成
                        for (int i = 0; i < time_index; i++)
                        {
                            for (int j = 0; j < Params.Col_num; j++)
                            {
                                int col_no = j + 1;
                                // The list tab writes rows top-down. For example, with 100 nodes
                                // and a skip of 4, step 1 covers rows 105 to 204.
                                int row_no = i + 1;
                                if (OneFileM_flag == true)
                                {
                                    row_no += step_skip_index;
                                }
                                cell_val = ImportExcelData[row_no, col_no];
                                // In one-file multi-step mode the import passes over cells that
                                // are not numbers, so one inside a step stops the export here.
                                if (Numeric_cheacker(cell_val) == false) { return; }
                                string val = cell_val.ToString();

                                val_w.Write(String.Format(str_format, val));
                            }
                            val_w.Write(newline);
                        }
                        
                    }

                    // Closing flushes the file; the finally block disposes it again without harm.
                    val_w.Close();

                }
                finally
                {
                    // Also runs when a return inside the try leaves a partly written file.
                    if (val_w != null) { val_w.Dispose(); }
                }

                // Nothing is loaded after the last step.
                if (step + 1 < step_num)
                {
                    // Points the next pass at the next name in the step folder.
                    value_path = System.IO.Path.Combine(value_land_path, valfilenames_out[step + 1]);
                    if (multiExcel_flag == true)
                    {
                        // Loads the next workbook's block at the same sheet and addresses,
                        // replacing ws and cells.
                        Read_Excel_step(Params.excel_filenames[step + 1]);
                        // The data is replaced for the next pass, and the width is measured again
                        // for this workbook.
                        ImportExcelData = (object[,])cells.Value2;
                        cell_str_length_max = 0;
                        foreach (object val in cells.Value2)
                        {
                            // A later workbook is checked here as the import checks the first.
                            if (Information.IsNumeric(val) == false && OneFileM_flag == true) { continue; }
                            if (Numeric_cheacker(val) == false) { return; }
                            if (val.ToString().Length > cell_str_length_max) { cell_str_length_max = val.ToString().Length; }
                        }
                        // The format now follows the new workbook's widest value.
                        str_format = "{0," + (cell_str_length_max + 2).ToString() + "}";
                    }

                }
            }
            //////////////////////////////
            // FLD file出力
            //////////////////////////////
            StreamWriter file = new StreamWriter(path, false, System.Text.Encoding.GetEncoding("shift_jis"));

            // The finally block closes the field file even if a write throws.
            try
            {
                //ファイルに書きこむ
                file.Write("# AVS field file\r\n");
                // Line ends are written explicitly as CR LF whatever the platform.
                file.Write("# This file was generated by the \"MicroAVS ExcelFile_to_Field\".\r\n");
                file.Write("\r\n");
                string buff_val;

                // The header layout differs by tab: the grid tab writes a 2D uniform scalar field,
                // and the list tab writes the classified columns.
                if (Format_Tab.SelectedIndex == 0)
                {
                    // The grid tab always writes a 2D field.
                    file.Write("ndim = " + "2" + "\r\n");

                    // dim1 is the column count, the values on each line of the value file.
                    buff_val = "dim1 = " + Params.Col_num.ToString() + "\r\n";
                    file.Write(buff_val);
                    // dim2 is the rows per step, the lines in each value file.
                    buff_val = "dim2 = " + time_index.ToString() + "\r\n";
                    file.Write(buff_val);

                    // The grid tab has two space dimensions and one value per node.
                    file.Write("nspace = " + "2" + "\r\n");
                    file.Write("veclen = " + "1" + "\r\n");

                    file.Write("data = " + "float" + "\r\n");
                    // A uniform field needs no coordinate columns; the optional coord lines below
                    // give its extents.
                    file.Write("field = " + "uniform" + "\r\n");
                    // Reads the text box rather than grid_val_name; the box's Leave and KeyDown
                    // handlers restore it when an entry fails validation.
                    buff_val = "label = " + grid_ValName_tBox.Text + "\r\n";
                    file.Write(buff_val);
                    // Only multi-step output writes nstep, using the same count that set file_num.
                    if (multiExcel_flag == true)
                    {
                        buff_val = "nstep = " + Params.file_num.ToString() + "\r\n";
                        file.Write(buff_val);
                    }
                    else if (OneFileM_flag == true)
                    {
                        buff_val = "nstep = " + decimal.ToInt32(OneFileM_Step_num.Value).ToString() + "\r\n";
                        file.Write(buff_val);
                    }

                    file.Write("\r\n");
                    // Also requires Params.Comment_enable, which is false after a comment cell was
                    // rejected.
                    if(UseComment_cBox.Checked == true && Params.Comment_enable == true)
                    {
                        buff_val = "time value = \"" + time_comments[0] + "\"\r\n";
                        file.Write(buff_val);
                    }
                    // The value path is relative to the .fld file: the step folder plus the file
                    // name.
                    if (multiExcel_flag == true || OneFileM_flag == true)
                    {
                        buff_val = "variable 1"
                                         + "  file="
                                         + step_valfolder_name + @"\" + valfilenames_out[0]
                                         + " filetype=ascii\r\n";
                    }
                    else
                    {
                        buff_val = "variable 1"
                                         + "  file="
                                         + Path.GetFileName(datafile_path)
                                         + " filetype=ascii\r\n";
                    }
                    file.Write(buff_val);

                    // Two coord lines read the _cod.dat file. The skip of 2 passes over its two
                    // header lines to reach Xmin and Xmax, and the skip of 4 reaches Ymin and
                    // Ymax.
                    if (OutCoord_check.Checked)
                    {
                        // FLD座標用インデックス取得
                        for (int i = 0; i < 2; i++)//3Dでも座標データは2D格子になるので
                        {
                            // For example, i = 1 gives "coord 2 ... skip=4 stride=1".
                            buff_val = "coord "
                                        + (i + 1).ToString()
                                        + "  file=" + Path.GetFileName(coodfile_path)
                                        + " filetype=ascii skip=" + (i * 2 + 2).ToString()
                                        + " stride=1\r\n";
                                        
                            file.Write(buff_val);
                        }
                    }
            
                    // After step 0 each further step gets its own time value and variable line,
                    // each block ending with EOT; the coord lines are not repeated.
                    if (multiExcel_flag == true || OneFileM_flag == true)
                    {
                        // This EOT closes step 0.
                        file.Write("EOT\r\n");
                        // Steps start at 1 because step 0 was written above.
                        for (int step = 1; step < file_num; step++)
                        {
                            if ( UseComment_cBox.Checked == true && Params.Comment_enable == true)
                            {
                                buff_val = "time value = \"" + time_comments[step] + "\"\r\n";
                                file.Write(buff_val);
                            }
                            buff_val = "variable 1"
                                 + "  file="
                                 + step_valfolder_name + @"\" + valfilenames_out[step]
                                 + " filetype=ascii\r\n"
                                 + "EOT\r\n";
                            file.Write(buff_val);
                        }
                    }


                }
                else if (Format_Tab.SelectedIndex == 1)
                {
                    // The list tab writes the dimension the user chose and only as many dims as it
                    // uses.
                    buff_val = "ndim = " + ndim.ToString() + "\r\n";
                    file.Write(buff_val);

                    buff_val = "dim1 = " + dims[0].ToString() + "\r\n";
                    file.Write(buff_val);

                    // For example, ndim 2 writes dim1 and dim2 only.
                    if (ndim >= 2)
                    {
                        buff_val = "dim2 = " + dims[1].ToString() + "\r\n";
                        file.Write(buff_val);
                    }
                    if (ndim >= 3)
                    {
                        buff_val = "dim3 = " + dims[2].ToString() + "\r\n";
                        file.Write(buff_val);
                    }

                    // With no coordinate columns, nspace is ndim; for example, a 3D grid without
                    // coordinates gets nspace 3 and a uniform field.
                    if (nspace == 0)
                    {
                        buff_val = "nspace = " + (ndim).ToString() + "\r\n";
                    }
                    else
                    {
                        buff_val = "nspace = " + (nspace).ToString() + "\r\n";
                    }
                    file.Write(buff_val);

                    // With no data columns the coordinates themselves become the values; for
                    // example, a scatter with X and Y only gets veclen 2.
                    if (ValueType_count[0] == 0)
                    {
                        buff_val = "veclen = " + (nspace).ToString() + "\r\n";
                    }
                    else
                    {
                        buff_val = "veclen = " + (ValueType_count[0]).ToString() + "\r\n";
                    }
                    file.Write(buff_val);
                    

                    file.Write("data = float\r\n");

                    // Any coordinate column makes the field irregular, with coordinates read from
                    // the value file.
                    if (nspace == 0)
                    {
                        file.Write("field = uniform\r\n");
                    }
                    else
                    {
                        file.Write("field = irregular\r\n");
                    }
                    buff_val = "label = ";
                    // Writes one label per data column, each followed by a space.
                    if (ValueType_count[0] != 0)
                    {
                        for (int i = 0; i < ValueType_count[0]; i++)
                        {
                            buff_val += list_valueName[i] + @" ";
                        }
                        buff_val += "\r\n";
                    }
                    else
                    {
                        // Without data columns, the labels name the coordinates that serve as
                        // values.
                        buff_val += "Coord_X Coord_Y";
                        if (nspace == 3)
                        {
                            buff_val += " Coord_Z";
                        }
                        buff_val += "\r\n";
                    }
                    file.Write(buff_val);

                    // Uses the same nstep rule as the grid tab.
                    if (multiExcel_flag == true)
                    {
                        buff_val = "nstep = " + Params.file_num.ToString() + "\r\n";
                        file.Write(buff_val);
                    }
                    else if (OneFileM_flag == true)
                    {
                        buff_val = "nstep = " + decimal.ToInt32(OneFileM_Step_num.Value).ToString() + "\r\n";
                        file.Write(buff_val);
                    }
                    file.Write("\r\n");

                    if (UseComment_cBox.Checked == true && Params.Comment_enable == true)
                    {
                        buff_val = "time value = \"" + time_comments[0] + "\"\r\n";
                        file.Write(buff_val);
                    }

                    // Packs the coordinate offsets so the present axes come first; for example, X
                    // in column 0, no Y and Z in column 2 gives {0, 2, -1}.
                    int[] cod_off_KEN = { 0, 0, 0 };// 変数名用キーワード
                    // A missing X moves Y and Z forward.
                    if (coordOffset[0] == -1)
                    {
                        cod_off_KEN[0] = coordOffset[1];
                        cod_off_KEN[1] = coordOffset[2];
                        cod_off_KEN[2] = -1;
                    }
                    else if (coordOffset[1] == -1)
                    {
                        cod_off_KEN[0] = coordOffset[0];
                        cod_off_KEN[1] = coordOffset[2];
                        cod_off_KEN[2] = -1;
                    }
                    else
                    {
                        // With X and Y present the offsets are copied as they are; a missing Z
                        // stays -1 and is not read when nspace is 2.
                        Array.Copy(coordOffset, cod_off_KEN, 3);
                    }

                    // Each variable reads one column: skip=1 passes the header line, offset is the
                    // column index, and stride is the values per line. For example, 4 columns with
                    // data in column 2 give offset=2 stride=4.
                    if (multiExcel_flag == true || OneFileM_flag == true)
                    {
                        // Without data columns, the packed coordinate offsets are listed as the
                        // variables.
                        if (ValueType_count[0] == 0)
                        {
                            for (int i = 0; i < nspace; i++)
                            {
                                // Multi-step output points at step 0's file in the step folder.
                                buff_val = "variable " + (i + 1).ToString()
                                            + "  file=" + step_valfolder_name + @"\" + valfilenames_out[0]
                                            + " filetype=ascii"
                                            + "  skip=1"
                                            + "  offset=" + cod_off_KEN[i].ToString()
                                            + "  stride=" + Params.Col_num.ToString()
                                            + "\r\n";
                                file.Write(buff_val);
                            }
                        }
                        else
                        {
                            // Otherwise there is one variable per data column, at its recorded
                            // offset.
                            for (int i = 0; i < ValueType_count[0]; i++)
                            {
                                // Variable numbers start at 1.
                                buff_val = "variable " + (i + 1).ToString()
                                            + "  file=" + step_valfolder_name + @"\" + valfilenames_out[0]
                                            + "  filetype=ascii"
                                            + "  skip=1"
                                            + "  offset=" + list_valueOffset[i].ToString()
                                            + "  stride=" + Params.Col_num.ToString()
                                            + "\r\n";
                                file.Write(buff_val);
                            }
                        }
                        // Coordinates are read from the same value file as the variables, one
                        // coord line per axis.
                        if (nspace != 0)
                        {
                            for (int i = 0; i < nspace; i++)
                            {
                                buff_val = "coord " + (i + 1).ToString()
                                            + "  file=" + step_valfolder_name + @"\" + valfilenames_out[0]
                                            + "  filetype=ascii"
                                            + "  skip=1"
                                            + "  offset=" + cod_off_KEN[i].ToString()
                                            + "  stride=" + Params.Col_num.ToString()
                                            + "\r\n";
                                file.Write(buff_val);
                            }
                        }
                    }
                    else
                    {
                        // Single-step output uses the same layout against the _val.dat file beside
                        // the .fld.
                        if (ValueType_count[0] == 0)
                        {
                            for (int i = 0; i < nspace; i++)
                            {
                                buff_val = "variable " + (i + 1).ToString()
                                            + "  file=" + Path.GetFileName(datafile_path)
                                            + " filetype=ascii"
                                            + "  skip=1"
                                            + "  offset=" + cod_off_KEN[i].ToString()
                                            + "  stride=" + Params.Col_num.ToString()
                                            + "\r\n";
                                file.Write(buff_val);
                            }
                        }
                        else
                        {
                            for (int i = 0; i < ValueType_count[0]; i++)
                            {
                                buff_val = "variable " + (i + 1).ToString()
                                            + "  file=" + Path.GetFileName(datafile_path)
                                            + "  filetype=ascii"
                                            + "  skip=1"
                                            + "  offset=" + list_valueOffset[i].ToString()
                                            + "  stride=" + Params.Col_num.ToString()
                                            + "\r\n";
                                file.Write(buff_val);
                            }
                        }

                        // The coord lines again point at the single value file.
                        if (nspace != 0)
                        {
                            for (int i = 0; i < nspace; i++)
                            {
                                buff_val = "coord " + (i + 1).ToString()
                                            + "  file=" + Path.GetFileName(datafile_path)
                                            + "  filetype=ascii"
                                            + "  skip=1"
                                            + "  offset=" + cod_off_KEN[i].ToString()
                                             + "  stride=" + Params.Col_num.ToString()
                                             + "\r\n";
                                file.Write(buff_val);
                            }
                        }

                    }

                    // Each later step repeats the full variable and coord block against its own
                    // value file, ending with EOT.
                    if (multiExcel_flag == true || OneFileM_flag == true)
                    {
                        file.Write("EOT\r\n");
                        for (int step = 1; step < file_num; step++)
                        {
                            if (UseComment_cBox.Checked == true && Params.Comment_enable == true)
                            {
                                buff_val = "time value = \"" + time_comments[step] + "\"\r\n";
                                file.Write(buff_val);
                            }
                            // The same choice between data columns and coordinate columns is made
                            // for every step.
                            if (ValueType_count[0] == 0)
                            {
                                for (int i = 0; i < nspace; i++)
                                {
                                    buff_val = "variable " + (i + 1).ToString()
                                                + "  file=" + step_valfolder_name + @"\" + valfilenames_out[step]
                                                + " filetype=ascii"
                                                + "  skip=1"
                                                + "  offset=" + cod_off_KEN[i].ToString()
                                                + "  stride=" + Params.Col_num.ToString()
                                                + "\r\n";
                                    file.Write(buff_val);
                                }
                            }
                            else
                            {
                                for (int i = 0; i < ValueType_count[0]; i++)
                                {
                                    buff_val = "variable " + (i + 1).ToString()
                                                + "  file=" + step_valfolder_name + @"\" + valfilenames_out[step]
                                                + "  filetype=ascii"
                                                + "  skip=1"
                                                + "  offset=" +list_valueOffset[i].ToString()
                                                + "  stride=" + Params.Col_num.ToString()
                                                + "\r\n";
                                    file.Write(buff_val);
                                }
                            }
                            if (nspace != 0)
                            {
                                for (int i = 0; i < nspace; i++)
                                {
                                    buff_val = "coord " + (i + 1).ToString()
                                                + "  file=" + step_valfolder_name + @"\" + valfilenames_out[step]
                                                + "  filetype=ascii"
                                                + "  skip=1"
                                                + "  offset=" + cod_off_KEN[i].ToString()
                                                + "  stride=" + Params.Col_num.ToString()
                                                + "\r\n";
                                    file.Write(buff_val);
                                }
                            }
                            // Ends this step's block.
                            file.Write("EOT\r\n");
                        }
                    }

                }
                
                // Closes the field file before the optional coordinate file is written.
                file.Close();
            }
            finally
            {
                // Also runs when a write throws.
                if (file != null) { file.Dispose(); }
            }

            //////////////////////////////
            // COORD_file出力（有りの場合のみ
            //////////////////////////////
            if (Format_Tab.SelectedIndex == 0 && OutCoord_check.Checked)
            {
                // Only the grid tab with custom coordinates writes _cod.dat, the file the coord
                // lines above refer to.
                StreamWriter coord_w = new StreamWriter(coodfile_path, false, System.Text.Encoding.GetEncoding("shift_jis"));
                try
                {
                    //ファイルに書きこむ
                    coord_w.WriteLine("# Volume Coord data generated by ExcelFile_to_Field");
                    // These two header lines are what "skip=2" in the first coord line passes
                    // over.
                    coord_w.WriteLine("# Xmin, Xmax, Ymin, Ymax");

                    // Writes four values, one per line, in the order Xmin, Xmax, Ymin, Ymax.
                    for (int i = 0; i < 2; i++)
                    {
                        coord_w.WriteLine(coord_min[i].ToString("G8"));
                        coord_w.WriteLine(coord_max[i].ToString("G8"));
                    }

                    coord_w.Close();
                }
                finally
                {
                    if (coord_w != null) { coord_w.Dispose(); }
                }
            }

            // Excel is shown again once all files are written.
            ExcelApp.Visible = true;

            // Ends the viewer from the previous export, if any, and opens the new .fld.
            Run_MicroAVS(path);

        }

        private void Xmin_text_Leave(object sender, EventArgs e)
        {
            // The *_text_Leave handlers share one rule. The text must parse as a float in the
            // current culture and stay strictly on its side of the opposite bound; otherwise the
            // box reverts to the stored value.
            float result;
            if (float.TryParse(Xmin_text.Text, out result))
            {
                // For example, with Xmax at 100, entering 150 as Xmin is rejected and the box
                // shows the old minimum again.
                if (coord_max[0] > result)
                {
                    coord_min[0] = result;
                }
                else
                {
                    Xmin_text.Text = coord_min[0].ToString("G8");
                }
            }
            else
            {
                // Text that does not parse is replaced by the stored value as well.
                Xmin_text.Text = coord_min[0].ToString("G8");
            }
        }

        /// <summary>
        /// Xmax must stay strictly greater than Xmin.
        /// </summary>
        private void Xmax_text_Leave(object sender, EventArgs e)
        {
            float result;
            if (float.TryParse(Xmax_text.Text, out result))
            {
                if (coord_min[0] < result)
                {
                    coord_max[0] = result;
                }
                else
                {
                    Xmax_text.Text = coord_max[0].ToString("G8");
                }
            }
            else
            {
                Xmax_text.Text = coord_max[0].ToString("G8");
            }
        }

        /// <summary>
        /// The Y bounds follow the same rule.
        /// </summary>
        private void Ymin_text_Leave(object sender, EventArgs e)
        {
            float result;
            if (float.TryParse(Ymin_text.Text, out result))
            {
                if (coord_max[1] > result)
                {
                    coord_min[1] = result;
                }
                else
                {
                    Ymin_text.Text = coord_min[1].ToString("G8");
                }
            }
            else
            {
                Ymin_text.Text = coord_min[1].ToString("G8");
            }
        }

        /// <summary>
        /// Ymax must stay strictly greater than Ymin.
        /// </summary>
        private void Ymax_text_Leave(object sender, EventArgs e)
        {
            float result;
            if (float.TryParse(Ymax_text.Text, out result))
            {
                if (coord_min[1] < result)
                {
                    coord_max[1] = result;
                }
                else
                {
                    Ymax_text.Text = coord_max[1].ToString("G8");
                }
            }
            else
            {
                Ymax_text.Text = coord_max[1].ToString("G8");
            }
        }

        /// <summary>
        /// The Z bounds follow the same rule, though only X and Y reach the coordinate file.
        /// </summary>
        private void Zmin_text_Leave(object sender, EventArgs e)
        {
            float result;
            if (float.TryParse(Zmin_text.Text, out result))
            {
                if (coord_max[2] > result)
                {
                    coord_min[2] = result;
                }
                else
                {
                    Zmin_text.Text = coord_min[2].ToString("G8");
                }
            }
            else
            {
                Zmin_text.Text = coord_min[2].ToString("G8");
            }
        }

        /// <summary>
        /// Zmax must stay strictly greater than Zmin.
        /// </summary>
        private void Zmax_text_Leave(object sender, EventArgs e)
        {
            float result;
            if (float.TryParse(Zmax_text.Text, out result))
            {
                if (coord_min[2] < result)
                {
                    coord_max[2] = result;
                }
                else
                {
                    Zmax_text.Text = coord_max[2].ToString("G8");
                }
            }
            else
            {
                Zmax_text.Text = coord_max[2].ToString("G8");
            }
        }

        private void grid_ValName_tBox_Leave(object sender, EventArgs e)
        {
            // Accepts only letters, digits and - _ . : /, one or more of them; for example
            // "temp_1.5" passes and "a b" fails.
            if (StrComp_09AZ(grid_ValName_tBox.Text))
            {
                grid_val_name = grid_ValName_tBox.Text;
            }
            else
            {
                MessageBox.Show(Excel2FLD.Properties.Resources.INVALID_STR_MSG,
                    Excel2FLD.Properties.Resources.INVALID_STR_TITLE,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Restores the last accepted name.
                grid_ValName_tBox.Text = grid_val_name;

            }

        }
        private void grid_ValName_tBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Return and Tab apply the same validation as leaving the box.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
            {
                if (StrComp_09AZ(grid_ValName_tBox.Text))
                {
                    grid_val_name = grid_ValName_tBox.Text;
                }
                else
                {
                    MessageBox.Show(Excel2FLD.Properties.Resources.INVALID_STR_MSG,
                        Excel2FLD.Properties.Resources.INVALID_STR_TITLE,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    grid_ValName_tBox.Text = grid_val_name;

                }
            }
        }

        private void Col_List_Grid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Only the name column (index 1) is validated; the type combo is not.
            if (e.ColumnIndex == 1)
            {
                // The sender is the grid whose current cell is checked.
                DataGridView dgv = (DataGridView)sender;

                // Skips the new-row placeholder and cells the user did not change. Mono's
                // DataGridView never reports a dirty cell, so there a cell being edited counts.
                if (e.RowIndex == dgv.NewRowIndex || !(dgv.IsCurrentCellDirty || dgv.IsCurrentCellInEditMode))
                {
                    return;
                }

                // Uses the same character rule as the grid value name.
                if (!StrComp_09AZ(e.FormattedValue.ToString()))
                {
                    MessageBox.Show(Excel2FLD.Properties.Resources.INVALID_STR_MSG,
                        Excel2FLD.Properties.Resources.INVALID_STR_TITLE,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Restores the cell's previous text.
                    dgv.CancelEdit();
                    // Keeps focus in the cell until a valid name is entered or the edit is
                    // cancelled.
                    e.Cancel = true;

                }
            }

        }

        private void qHelp_btn_Click(object sender, EventArgs e)
        {
            // The help path is resolved against the executable's folder.
            string exe_dir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string help_path = System.IO.Path.Combine(exe_dir, HelpFile_path);

            // hh.exe opens the chapter given after "::/" in the compiled help file.
            Process.Start("hh.exe", help_path);
        }

        private void MultiExcel_cBox_CheckedChanged(object sender, EventArgs e)
        {
            // With the multi-workbook option on, the list button replaces the single-file open
            // button.
            if (MultiExcel_cBox.Checked == true)
            {
                Open_FileList_btn.Enabled = true;
                OpenExcelFile_btn.Enabled = false;
                OpenExcelFile_btn.Visible = false;
                FileNum_label.Enabled = true;
                FileNumVal_label.Enabled = true;
                // Shows how many files the list currently holds.
                FileNumVal_label.Text = Params.file_num.ToString();
            }
            else
            {
                Open_FileList_btn.Enabled = false;
                OpenExcelFile_btn.Enabled = true;
                OpenExcelFile_btn.Visible = true;
                FileNum_label.Enabled = false;
                FileNumVal_label.Enabled = false;
                // Single-file mode always counts one file.
                FileNumVal_label.Text = "1";
            }

        }

        private void Open_FileList_btn_Click(object sender, EventArgs e)
        {
            // The dialog fills Params.excel_filenames, file_num and selected_file_index; its
            // result is not checked here.
            openFileListDlg();
            FileNumVal_label.Text = Params.file_num.ToString();

            // Opens the file selected in the list for range selection; the export starts again
            // from the first file.
            Read_Excelfile(Params.excel_filenames[Params.selected_file_index]);
        }

        private void Comment_def_btn_Click(object sender, EventArgs e)
        {
            // Nothing can be picked before a workbook is open.
            if (wb == null) { return; }
            // ループ用ワーク     
            cells = ExcelApp.Selection;
            // Only a single selected cell is accepted; a larger selection is ignored. This handler
            // also replaces the cells field with that selection.
            if(cells.Rows.Count > 1 || cells.Columns.Count > 1)
            {
                return;
            }

            // The cell address saved here is the one the export reads the comment from for each
            // step.
            cells_comment = ExcelApp.ActiveCell;
            object cell_val = cells_comment.Value2;
            // An empty cell is ignored and the previous choice is kept.
            if (cell_val == null)
            {
                return;
            }
            // Applies the date option, so the box shows what the export would write.
            string time_comment = Cell_to_String(cell_val);
            if (StrComp_09AZ_forTimeValue(time_comment))
            {
                Comment_tBox.Text = time_comment;
                // Storing the address only on success keeps a rejected cell from being used.
                Params.Comment_enable = true;
                Params.Comment_ColNo = cells_comment.Column;
                Params.Comment_RowNo = cells_comment.Row;
            }
            else
            {
                MessageBox.Show(Excel2FLD.Properties.Resources.INVALID_STR_MSG,
                    Excel2FLD.Properties.Resources.INVALID_STR_TITLE,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                // No "time value" lines are written after a rejection until another cell is
                // accepted.
                Params.Comment_enable = false;
            }
        }
        private string Cell_to_String(object cell_obj)
        {
            // Numeric cells become text. With the date option, values up to 1 are read as a
            // fraction of a day (0.25 gives 6:00:00) and larger ones as an OLE Automation date
            // with date and time, both in the current culture's format. Non-numeric input is cast
            // straight to string, and an empty cell gives an empty string.
            string output = string.Empty;
            if (!Information.IsNumeric(cell_obj))
            {
                output = (string)cell_obj ?? string.Empty;
            }
            else
            {
                // A numeric string such as "0.25" parses too, which DateTime_cBox_CheckedChanged
                // uses when it converts the box text.
                double double_time =  double.Parse(cell_obj.ToString());
                if (DateTime_cBox.Checked == true)
                {
                    if (double_time <= 1)
                    {
                        DateTime time = DateTime.FromOADate(double_time);
                        output = time.ToLongTimeString();
                    }
                    else
                    {
                        output = DateTime.FromOADate(double_time).ToString();
                    }
                }
                else
                {
                    output = cell_obj.ToString();
                }
            }
            return output;
        }

        private void UseComment_cBox_CheckedChanged(object sender, EventArgs e)
        {
            // Turning comments on enables the picker and date option; the comment-step control
            // appears only when there is more than one step.
            if(UseComment_cBox.Checked == true)
            {
                Comment_def_btn.Enabled = true;
                Comment_tBox.Enabled = true;
                DateTime_cBox.Enabled = true;
                Params.Comment_enable = true;
                // With a single step there is no second comment to offset.
                if (decimal.ToInt32(OneFileM_Step_num.Value) > 1)
                {
                    OneFileM_Comment_skip_label.Enabled = true;
                    OneFileM_Comment_skip_label.Visible = true;
                    OneFileM_Comment_skip_num.Enabled = true;
                    OneFileM_Comment_skip_num.Visible = true;
                }
            }
            else
            {
                Comment_def_btn.Enabled = false;
                Comment_tBox.Enabled = false;
                DateTime_cBox.Enabled = false;
                // Turning comments off also stops the "time value" lines.
                Params.Comment_enable = false;
            }
        }

        private void DateTime_cBox_CheckedChanged(object sender, EventArgs e)
        {
            // Converts the shown comment again under the new date setting. Text already turned
            // into a time is not numeric, so it stays as it is.
            if(Params.Comment_enable == true && (Comment_tBox.Text != string.Empty))
            {
                // The text box string goes through the same conversion as a cell value.
                Comment_tBox.Text = Cell_to_String(Comment_tBox.Text);
            }
        }

        private void OneFileM_On_cBox_CheckedChanged(object sender, EventArgs e)
        {
            // Turning one-file mode on enables the step count, and the skip controls when there is
            // more than one step.
            if (OneFileM_On_cBox.Checked == true)
            {
                OneFileM_Step_label.Enabled = true;
                OneFileM_Step_num.Enabled = true;
                // With a single step the skips do not apply, so their controls are disabled and
                // the comment skip is reset.
                if (decimal.ToInt32(OneFileM_Step_num.Value) == 1)
                {
                    OneFileM_Skip_label.Enabled = false;
                    OneFileM_Skip_num.Enabled = false;
                    OneFileM_Comment_skip_label.Visible = false;
                    OneFileM_Comment_skip_label.Enabled = false;
                    OneFileM_Comment_skip_num.Visible = false;
                    OneFileM_Comment_skip_num.Enabled = false;
                    OneFileM_Comment_skip_num.Value = 0;
                }
                else
                {
                    OneFileM_Skip_label.Enabled = true;
                    OneFileM_Skip_num.Enabled = true;
                    OneFileM_Comment_skip_label.Visible = true;
                    OneFileM_Comment_skip_label.Enabled = true;
                    OneFileM_Comment_skip_num.Visible = true;
                    OneFileM_Comment_skip_num.Enabled = true;
                }
                // Only this mode lets the user change the rows per step on the grid tab.
                GridRow_num.ReadOnly = false;
                GridRow_num.Increment = 1;
                G_OneFileM_Warning_label.Visible = true;
            }
            else
            {
                OneFileM_Step_label.Enabled = false;
                OneFileM_Step_num.Enabled = false;
                OneFileM_Skip_label.Enabled = false;
                OneFileM_Skip_num.Enabled = false;
                // Leaving the mode locks the grid row count again.
                GridRow_num.ReadOnly = true;
                GridRow_num.Increment = 0;
                G_OneFileM_Warning_label.Visible = false;
                // Restores the rows per step to the full selection, as outside this mode a step is
                // the whole block.
                GridRow_num.Value = Params.Row_num;
                OneFileM_Comment_skip_label.Visible = false;
                OneFileM_Comment_skip_label.Enabled = false;
                OneFileM_Comment_skip_num.Visible = false;
                OneFileM_Comment_skip_num.Enabled = false;
                OneFileM_Comment_skip_num.Value = 0;
            }

            // The import's numeric check depends on this mode, so export stays disabled until the
            // range is imported again.
            Format_Tab.Enabled = false;
            SendMAVS_btn.Enabled = false;

        }


        private void GridRow_num_ValueChanged(object sender, EventArgs e)
        {
            // Outside one-file mode the row count is fixed, so nothing needs recalculating.
            if (OneFileM_On_cBox.Checked == true)
            {
                Calc_Allpoints_Grid();
            }
        }


        private void OneFileM_Step_num_ValueChanged(object sender, EventArgs e)
        {
            // One step makes the skips meaningless, so both are reset to 0; the reset raises the
            // skip handler, which recalculates too.
            if (decimal.ToInt32(OneFileM_Step_num.Value) == 1)
            {
                OneFileM_Skip_label.Enabled = false;
                OneFileM_Skip_num.Enabled = false;
                // Zeroing the skip keeps a hidden value out of the row totals.
                OneFileM_Skip_num.Value = 0;
                OneFileM_Comment_skip_label.Visible = false;
                OneFileM_Comment_skip_label.Enabled = false;
                OneFileM_Comment_skip_num.Visible = false;
                OneFileM_Comment_skip_num.Enabled = false;
                OneFileM_Comment_skip_num.Value = 0;
            }
            else
            {
                OneFileM_Skip_label.Enabled = true;
                OneFileM_Skip_num.Enabled = true;
                if (UseComment_cBox.Checked == true)
                {
                    OneFileM_Comment_skip_label.Visible = true;
                    OneFileM_Comment_skip_label.Enabled = true;
                    OneFileM_Comment_skip_num.Visible = true;
                    OneFileM_Comment_skip_num.Enabled = true;
                }
            }
            // Recalculates the totals for whichever tab is in front.
            if (Format_Tab.SelectedIndex == 1)
            {
                Calc_Allpoints();
            }
            else
            {
                Calc_Allpoints_Grid();
            }
        }

        private void OneFileM_Skip_num_ValueChanged(object sender, EventArgs e)
        {
            // The skip changes the rows needed, so the flag of the current tab is recomputed.
            if (Format_Tab.SelectedIndex == 1)
            {
                Calc_Allpoints();
            }
            else
            {
                Calc_Allpoints_Grid();
            }
        }

        private void OneFileM_Comment_skip_num_ValueChanged(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            // Releases designer components such as the tooltip; the Excel objects are released in
            // FormClosing instead.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls from localized resources and attaches each handler after its initial
        /// value is set, so scat_rBtn starts checked and the numeric boxes start at 2 without
        /// raising events. The I, J, K and row boxes range from 2 to 1200000, the step count starts
        /// at 1, the column grid allows no added or deleted rows, and the form accepts drops and
        /// stays on top.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExcelFile2MAVS));
            this.Format_Tab = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.GridRow_num = new System.Windows.Forms.NumericUpDown();
            this.G_OneFileM_Warning_label = new System.Windows.Forms.Label();
            this.grid_ValName_tBox = new System.Windows.Forms.TextBox();
            this.grid_ValName_label = new System.Windows.Forms.Label();
            this.ReadGrid_label = new System.Windows.Forms.Label();
            this.GridCol_tBox = new System.Windows.Forms.TextBox();
            this.GridCol_label = new System.Windows.Forms.Label();
            this.GridRow_label = new System.Windows.Forms.Label();
            this.Coord_group = new System.Windows.Forms.GroupBox();
            this.coord_table = new System.Windows.Forms.TableLayoutPanel();
            this.Z_label = new System.Windows.Forms.Label();
            this.Y_label = new System.Windows.Forms.Label();
            this.X_label = new System.Windows.Forms.Label();
            this.min_label = new System.Windows.Forms.Label();
            this.max_label = new System.Windows.Forms.Label();
            this.Xmin_text = new System.Windows.Forms.TextBox();
            this.Ymin_text = new System.Windows.Forms.TextBox();
            this.Zmin_text = new System.Windows.Forms.TextBox();
            this.Xmax_text = new System.Windows.Forms.TextBox();
            this.Ymax_text = new System.Windows.Forms.TextBox();
            this.Zmax_text = new System.Windows.Forms.TextBox();
            this.OutCoord_check = new System.Windows.Forms.CheckBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.list_selectCol_label = new System.Windows.Forms.Label();
            this.list_gridNum_gBox = new System.Windows.Forms.GroupBox();
            this.list_grid_K_num = new System.Windows.Forms.NumericUpDown();
            this.list_grid_total_label = new System.Windows.Forms.Label();
            this.K_label = new System.Windows.Forms.Label();
            this.list_grid_J_num = new System.Windows.Forms.NumericUpDown();
            this.list_grid_I_num = new System.Windows.Forms.NumericUpDown();
            this.J_label = new System.Windows.Forms.Label();
            this.I_label = new System.Windows.Forms.Label();
            this.StructType_gBox = new System.Windows.Forms.GroupBox();
            this.grid3D_rBtn = new System.Windows.Forms.RadioButton();
            this.grid2D_rBtn = new System.Windows.Forms.RadioButton();
            this.scat_rBtn = new System.Windows.Forms.RadioButton();
            this.Col_List_Grid = new System.Windows.Forms.DataGridView();
            this.val_name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Comment_tBox = new System.Windows.Forms.TextBox();
            this.Comment_def_btn = new System.Windows.Forms.Button();
            this.Close_btn = new System.Windows.Forms.Button();
            this.Excelfile_tBox = new System.Windows.Forms.TextBox();
            this.OpenExcelFile_btn = new System.Windows.Forms.Button();
            this.file_label = new System.Windows.Forms.Label();
            this.open_ExcelFile_Dlg = new System.Windows.Forms.OpenFileDialog();
            this.list_nodeNum_label = new System.Windows.Forms.Label();
            this.SendMAVS_btn = new System.Windows.Forms.Button();
            this.SaveDir_cBox = new System.Windows.Forms.CheckBox();
            this.Save_Fname_cBox = new System.Windows.Forms.CheckBox();
            this.RangeImport_btn = new System.Windows.Forms.Button();
            this.SaveDir_btn = new System.Windows.Forms.Button();
            this.SaveFolder_Dlg = new System.Windows.Forms.FolderBrowserDialog();
            this.SaveDir_tBox = new System.Windows.Forms.TextBox();
            this.Save_Fname_tBox = new System.Windows.Forms.TextBox();
            this.FileOverwrite_cBox = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.qHelp_btn = new System.Windows.Forms.Button();
            this.UseComment_cBox = new System.Windows.Forms.CheckBox();
            this.DateTime_cBox = new System.Windows.Forms.CheckBox();
            this.MultiExcel_cBox = new System.Windows.Forms.CheckBox();
            this.Open_FileList_btn = new System.Windows.Forms.Button();
            this.OneFileM_On_cBox = new System.Windows.Forms.CheckBox();
            this.OneFileM_Skip_num = new System.Windows.Forms.NumericUpDown();
            this.OneFileM_Comment_skip_num = new System.Windows.Forms.NumericUpDown();
            this.OneFileM_Comment_skip_label = new System.Windows.Forms.Label();
            this.FileNum_label = new System.Windows.Forms.Label();
            this.FileNumVal_label = new System.Windows.Forms.Label();
            this.OneFileM_Skip_label = new System.Windows.Forms.Label();
            this.OneFileM_Step_label = new System.Windows.Forms.Label();
            this.OneFileM_Step_num = new System.Windows.Forms.NumericUpDown();
            this.OneFileMultistep_panel = new System.Windows.Forms.Panel();
            this.comment_panel = new System.Windows.Forms.Panel();
            this.Format_Tab.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GridRow_num)).BeginInit();
            this.Coord_group.SuspendLayout();
            this.coord_table.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.list_gridNum_gBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.list_grid_K_num)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.list_grid_J_num)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.list_grid_I_num)).BeginInit();
            this.StructType_gBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Col_List_Grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OneFileM_Skip_num)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OneFileM_Comment_skip_num)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OneFileM_Step_num)).BeginInit();
            this.OneFileMultistep_panel.SuspendLayout();
            this.comment_panel.SuspendLayout();
            this.SuspendLayout();

            resources.ApplyResources(this.Format_Tab, "Format_Tab");
            this.Format_Tab.Controls.Add(this.tabPage1);
            this.Format_Tab.Controls.Add(this.tabPage2);
            this.Format_Tab.Name = "Format_Tab";
            this.Format_Tab.SelectedIndex = 0;
            this.toolTip1.SetToolTip(this.Format_Tab, resources.GetString("Format_Tab.ToolTip"));
            this.Format_Tab.SelectedIndexChanged += new System.EventHandler(this.Format_Tab_SelectedIndexChanged);
            this.Format_Tab.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.Format_Tab_Selecting);
            this.Format_Tab.DragDrop += new System.Windows.Forms.DragEventHandler(this.Format_Tab_DragDrop);
            this.Format_Tab.DragEnter += new System.Windows.Forms.DragEventHandler(this.Format_Tab_DragEnter);

            this.tabPage1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tabPage1.Controls.Add(this.GridRow_num);
            this.tabPage1.Controls.Add(this.G_OneFileM_Warning_label);
            this.tabPage1.Controls.Add(this.grid_ValName_tBox);
            this.tabPage1.Controls.Add(this.grid_ValName_label);
            this.tabPage1.Controls.Add(this.ReadGrid_label);
            this.tabPage1.Controls.Add(this.GridCol_tBox);
            this.tabPage1.Controls.Add(this.GridCol_label);
            this.tabPage1.Controls.Add(this.GridRow_label);
            this.tabPage1.Controls.Add(this.Coord_group);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.GridRow_num, "GridRow_num");
            this.GridRow_num.Increment = new decimal(new int[] { 0, 0, 0, 0 });
            this.GridRow_num.InterceptArrowKeys = false;
            this.GridRow_num.Maximum = new decimal(new int[] { 1200000, 0, 0, 0 });
            this.GridRow_num.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.GridRow_num.Name = "GridRow_num";
            this.GridRow_num.ReadOnly = true;
            this.GridRow_num.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.GridRow_num.ValueChanged += new System.EventHandler(this.GridRow_num_ValueChanged);

            resources.ApplyResources(this.G_OneFileM_Warning_label, "G_OneFileM_Warning_label");
            this.G_OneFileM_Warning_label.ForeColor = System.Drawing.Color.Red;
            this.G_OneFileM_Warning_label.Name = "G_OneFileM_Warning_label";

            resources.ApplyResources(this.grid_ValName_tBox, "grid_ValName_tBox");
            this.grid_ValName_tBox.Name = "grid_ValName_tBox";
            this.grid_ValName_tBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.grid_ValName_tBox_KeyDown);
            this.grid_ValName_tBox.Leave += new System.EventHandler(this.grid_ValName_tBox_Leave);

            resources.ApplyResources(this.grid_ValName_label, "grid_ValName_label");
            this.grid_ValName_label.Name = "grid_ValName_label";

            resources.ApplyResources(this.ReadGrid_label, "ReadGrid_label");
            this.ReadGrid_label.Name = "ReadGrid_label";

            resources.ApplyResources(this.GridCol_tBox, "GridCol_tBox");
            this.GridCol_tBox.Name = "GridCol_tBox";
            this.GridCol_tBox.ReadOnly = true;
            this.GridCol_tBox.TabStop = false;

            resources.ApplyResources(this.GridCol_label, "GridCol_label");
            this.GridCol_label.Name = "GridCol_label";

            resources.ApplyResources(this.GridRow_label, "GridRow_label");
            this.GridRow_label.Name = "GridRow_label";

            this.Coord_group.Controls.Add(this.coord_table);
            this.Coord_group.Controls.Add(this.OutCoord_check);
            resources.ApplyResources(this.Coord_group, "Coord_group");
            this.Coord_group.Name = "Coord_group";
            this.Coord_group.TabStop = false;

            resources.ApplyResources(this.coord_table, "coord_table");
            this.coord_table.Controls.Add(this.Z_label, 3, 0);
            this.coord_table.Controls.Add(this.Y_label, 2, 0);
            this.coord_table.Controls.Add(this.X_label, 1, 0);
            this.coord_table.Controls.Add(this.min_label, 0, 1);
            this.coord_table.Controls.Add(this.max_label, 0, 2);
            this.coord_table.Controls.Add(this.Xmin_text, 1, 1);
            this.coord_table.Controls.Add(this.Ymin_text, 2, 1);
            this.coord_table.Controls.Add(this.Zmin_text, 3, 1);
            this.coord_table.Controls.Add(this.Xmax_text, 1, 2);
            this.coord_table.Controls.Add(this.Ymax_text, 2, 2);
            this.coord_table.Controls.Add(this.Zmax_text, 3, 2);
            this.coord_table.Name = "coord_table";

            resources.ApplyResources(this.Z_label, "Z_label");
            this.Z_label.Name = "Z_label";

            resources.ApplyResources(this.Y_label, "Y_label");
            this.Y_label.Name = "Y_label";

            resources.ApplyResources(this.X_label, "X_label");
            this.X_label.Name = "X_label";

            resources.ApplyResources(this.min_label, "min_label");
            this.min_label.Name = "min_label";

            resources.ApplyResources(this.max_label, "max_label");
            this.max_label.Name = "max_label";

            this.Xmin_text.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.Xmin_text, "Xmin_text");
            this.Xmin_text.Name = "Xmin_text";
            this.Xmin_text.Leave += new System.EventHandler(this.Xmin_text_Leave);

            this.Ymin_text.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.Ymin_text, "Ymin_text");
            this.Ymin_text.Name = "Ymin_text";
            this.Ymin_text.Leave += new System.EventHandler(this.Ymin_text_Leave);

            this.Zmin_text.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.Zmin_text, "Zmin_text");
            this.Zmin_text.Name = "Zmin_text";
            this.Zmin_text.Leave += new System.EventHandler(this.Zmin_text_Leave);

            this.Xmax_text.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.Xmax_text, "Xmax_text");
            this.Xmax_text.Name = "Xmax_text";
            this.Xmax_text.Leave += new System.EventHandler(this.Xmax_text_Leave);

            this.Ymax_text.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.Ymax_text, "Ymax_text");
            this.Ymax_text.Name = "Ymax_text";
            this.Ymax_text.Leave += new System.EventHandler(this.Ymax_text_Leave);

            this.Zmax_text.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.Zmax_text, "Zmax_text");
            this.Zmax_text.Name = "Zmax_text";
            this.Zmax_text.Leave += new System.EventHandler(this.Zmax_text_Leave);

            resources.ApplyResources(this.OutCoord_check, "OutCoord_check");
            this.OutCoord_check.Name = "OutCoord_check";
            this.toolTip1.SetToolTip(this.OutCoord_check, resources.GetString("OutCoord_check.ToolTip"));
            this.OutCoord_check.UseVisualStyleBackColor = true;
            this.OutCoord_check.CheckedChanged += new System.EventHandler(this.OutCoord_check_CheckedChanged);

            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tabPage2.Controls.Add(this.list_selectCol_label);
            this.tabPage2.Controls.Add(this.list_gridNum_gBox);
            this.tabPage2.Controls.Add(this.StructType_gBox);
            this.tabPage2.Controls.Add(this.Col_List_Grid);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.list_selectCol_label, "list_selectCol_label");
            this.list_selectCol_label.Name = "list_selectCol_label";

            this.list_gridNum_gBox.Controls.Add(this.list_grid_K_num);
            this.list_gridNum_gBox.Controls.Add(this.list_grid_total_label);
            this.list_gridNum_gBox.Controls.Add(this.K_label);
            this.list_gridNum_gBox.Controls.Add(this.list_grid_J_num);
            this.list_gridNum_gBox.Controls.Add(this.list_grid_I_num);
            this.list_gridNum_gBox.Controls.Add(this.J_label);
            this.list_gridNum_gBox.Controls.Add(this.I_label);
            resources.ApplyResources(this.list_gridNum_gBox, "list_gridNum_gBox");
            this.list_gridNum_gBox.Name = "list_gridNum_gBox";
            this.list_gridNum_gBox.TabStop = false;

            resources.ApplyResources(this.list_grid_K_num, "list_grid_K_num");
            this.list_grid_K_num.Maximum = new decimal(new int[] { 1200000, 0, 0, 0 });
            this.list_grid_K_num.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.list_grid_K_num.Name = "list_grid_K_num";
            this.list_grid_K_num.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.list_grid_K_num.ValueChanged += new System.EventHandler(this.list_grid_K_num_ValueChanged);

            resources.ApplyResources(this.list_grid_total_label, "list_grid_total_label");
            this.list_grid_total_label.Name = "list_grid_total_label";

            resources.ApplyResources(this.K_label, "K_label");
            this.K_label.Name = "K_label";

            resources.ApplyResources(this.list_grid_J_num, "list_grid_J_num");
            this.list_grid_J_num.Maximum = new decimal(new int[] { 1200000, 0, 0, 0 });
            this.list_grid_J_num.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.list_grid_J_num.Name = "list_grid_J_num";
            this.list_grid_J_num.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.list_grid_J_num.ValueChanged += new System.EventHandler(this.list_grid_J_num_ValueChanged);

            resources.ApplyResources(this.list_grid_I_num, "list_grid_I_num");
            this.list_grid_I_num.Maximum = new decimal(new int[] { 1200000, 0, 0, 0 });
            this.list_grid_I_num.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.list_grid_I_num.Name = "list_grid_I_num";
            this.list_grid_I_num.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.list_grid_I_num.ValueChanged += new System.EventHandler(this.list_grid_I_num_ValueChanged);

            resources.ApplyResources(this.J_label, "J_label");
            this.J_label.Name = "J_label";

            resources.ApplyResources(this.I_label, "I_label");
            this.I_label.Name = "I_label";

            this.StructType_gBox.Controls.Add(this.grid3D_rBtn);
            this.StructType_gBox.Controls.Add(this.grid2D_rBtn);
            this.StructType_gBox.Controls.Add(this.scat_rBtn);
            resources.ApplyResources(this.StructType_gBox, "StructType_gBox");
            this.StructType_gBox.Name = "StructType_gBox";
            this.StructType_gBox.TabStop = false;

            resources.ApplyResources(this.grid3D_rBtn, "grid3D_rBtn");
            this.grid3D_rBtn.Name = "grid3D_rBtn";
            this.grid3D_rBtn.UseVisualStyleBackColor = true;
            this.grid3D_rBtn.CheckedChanged += new System.EventHandler(this.grid3D_rBtn_CheckedChanged);

            resources.ApplyResources(this.grid2D_rBtn, "grid2D_rBtn");
            this.grid2D_rBtn.Name = "grid2D_rBtn";
            this.grid2D_rBtn.UseVisualStyleBackColor = true;
            this.grid2D_rBtn.CheckedChanged += new System.EventHandler(this.grid2D_rBtn_CheckedChanged);

            resources.ApplyResources(this.scat_rBtn, "scat_rBtn");
            this.scat_rBtn.Checked = true;
            this.scat_rBtn.Name = "scat_rBtn";
            this.scat_rBtn.TabStop = true;
            this.scat_rBtn.UseVisualStyleBackColor = true;
            this.scat_rBtn.CheckedChanged += new System.EventHandler(this.scat_rBtn_CheckedChanged);

            this.Col_List_Grid.AllowUserToAddRows = false;
            this.Col_List_Grid.AllowUserToDeleteRows = false;
            this.Col_List_Grid.AllowUserToResizeRows = false;
            this.Col_List_Grid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.Col_List_Grid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.Col_List_Grid.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.Col_List_Grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.Col_List_Grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.val_name});
            resources.ApplyResources(this.Col_List_Grid, "Col_List_Grid");
            this.Col_List_Grid.Name = "Col_List_Grid";
            this.Col_List_Grid.RowTemplate.Height = 21;
            this.Col_List_Grid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.Col_List_Grid_CellEnter);
            this.Col_List_Grid.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.Col_List_Grid_CellValidating);

            this.val_name.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.val_name, "val_name");
            this.val_name.Name = "val_name";

            resources.ApplyResources(this.Comment_tBox, "Comment_tBox");
            this.Comment_tBox.Name = "Comment_tBox";
            this.Comment_tBox.ReadOnly = true;

            this.Comment_def_btn.BackColor = System.Drawing.Color.SandyBrown;
            resources.ApplyResources(this.Comment_def_btn, "Comment_def_btn");
            this.Comment_def_btn.Name = "Comment_def_btn";
            this.toolTip1.SetToolTip(this.Comment_def_btn, resources.GetString("Comment_def_btn.ToolTip"));
            this.Comment_def_btn.UseVisualStyleBackColor = false;
            this.Comment_def_btn.Click += new System.EventHandler(this.Comment_def_btn_Click);

            resources.ApplyResources(this.Close_btn, "Close_btn");
            this.Close_btn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close_btn.Name = "Close_btn";
            this.Close_btn.UseVisualStyleBackColor = true;
            this.Close_btn.Click += new System.EventHandler(this.Close_btn_Click);

            resources.ApplyResources(this.Excelfile_tBox, "Excelfile_tBox");
            this.Excelfile_tBox.Name = "Excelfile_tBox";
            this.Excelfile_tBox.ReadOnly = true;
            this.Excelfile_tBox.TabStop = false;

            resources.ApplyResources(this.OpenExcelFile_btn, "OpenExcelFile_btn");
            this.OpenExcelFile_btn.Name = "OpenExcelFile_btn";
            this.OpenExcelFile_btn.UseVisualStyleBackColor = true;
            this.OpenExcelFile_btn.Click += new System.EventHandler(this.button1_Click);

            resources.ApplyResources(this.file_label, "file_label");
            this.file_label.Name = "file_label";

            resources.ApplyResources(this.open_ExcelFile_Dlg, "open_ExcelFile_Dlg");
            this.open_ExcelFile_Dlg.Multiselect = true;
            this.open_ExcelFile_Dlg.SupportMultiDottedExtensions = true;

            resources.ApplyResources(this.list_nodeNum_label, "list_nodeNum_label");
            this.list_nodeNum_label.Name = "list_nodeNum_label";

            resources.ApplyResources(this.SendMAVS_btn, "SendMAVS_btn");
            this.SendMAVS_btn.Name = "SendMAVS_btn";
            this.SendMAVS_btn.UseVisualStyleBackColor = true;
            this.SendMAVS_btn.Click += new System.EventHandler(this.SendMAVS_btn_Click);

            resources.ApplyResources(this.SaveDir_cBox, "SaveDir_cBox");
            this.SaveDir_cBox.Name = "SaveDir_cBox";
            this.toolTip1.SetToolTip(this.SaveDir_cBox, resources.GetString("SaveDir_cBox.ToolTip"));
            this.SaveDir_cBox.UseVisualStyleBackColor = true;
            this.SaveDir_cBox.CheckedChanged += new System.EventHandler(this.SaveDir_cBox_CheckedChanged);

            resources.ApplyResources(this.Save_Fname_cBox, "Save_Fname_cBox");
            this.Save_Fname_cBox.Name = "Save_Fname_cBox";
            this.toolTip1.SetToolTip(this.Save_Fname_cBox, resources.GetString("Save_Fname_cBox.ToolTip"));
            this.Save_Fname_cBox.UseVisualStyleBackColor = true;
            this.Save_Fname_cBox.CheckedChanged += new System.EventHandler(this.Save_Fname_cBox_CheckedChanged);

            this.RangeImport_btn.BackColor = System.Drawing.Color.LightGreen;
            resources.ApplyResources(this.RangeImport_btn, "RangeImport_btn");
            this.RangeImport_btn.Name = "RangeImport_btn";
            this.toolTip1.SetToolTip(this.RangeImport_btn, resources.GetString("RangeImport_btn.ToolTip"));
            this.RangeImport_btn.UseVisualStyleBackColor = false;
            this.RangeImport_btn.Click += new System.EventHandler(this.RangeImport_btn_Click);

            resources.ApplyResources(this.SaveDir_btn, "SaveDir_btn");
            this.SaveDir_btn.Name = "SaveDir_btn";
            this.SaveDir_btn.UseVisualStyleBackColor = true;
            this.SaveDir_btn.Click += new System.EventHandler(this.SaveDir_btn_Click);

            resources.ApplyResources(this.SaveDir_tBox, "SaveDir_tBox");
            this.SaveDir_tBox.Name = "SaveDir_tBox";
            this.SaveDir_tBox.ReadOnly = true;
            this.SaveDir_tBox.TabStop = false;

            resources.ApplyResources(this.Save_Fname_tBox, "Save_Fname_tBox");
            this.Save_Fname_tBox.Name = "Save_Fname_tBox";
            this.Save_Fname_tBox.TextChanged += new System.EventHandler(this.Save_Fname_tBox_TextChanged);

            resources.ApplyResources(this.FileOverwrite_cBox, "FileOverwrite_cBox");
            this.FileOverwrite_cBox.Name = "FileOverwrite_cBox";
            this.FileOverwrite_cBox.UseVisualStyleBackColor = true;

            this.toolTip1.IsBalloon = true;

            resources.ApplyResources(this.qHelp_btn, "qHelp_btn");
            this.qHelp_btn.Name = "qHelp_btn";
            this.toolTip1.SetToolTip(this.qHelp_btn, resources.GetString("qHelp_btn.ToolTip"));
            this.qHelp_btn.UseVisualStyleBackColor = true;
            this.qHelp_btn.Click += new System.EventHandler(this.qHelp_btn_Click);

            resources.ApplyResources(this.UseComment_cBox, "UseComment_cBox");
            this.UseComment_cBox.Name = "UseComment_cBox";
            this.toolTip1.SetToolTip(this.UseComment_cBox, resources.GetString("UseComment_cBox.ToolTip"));
            this.UseComment_cBox.UseVisualStyleBackColor = true;
            this.UseComment_cBox.CheckedChanged += new System.EventHandler(this.UseComment_cBox_CheckedChanged);

            resources.ApplyResources(this.DateTime_cBox, "DateTime_cBox");
            this.DateTime_cBox.Name = "DateTime_cBox";
            this.toolTip1.SetToolTip(this.DateTime_cBox, resources.GetString("DateTime_cBox.ToolTip"));
            this.DateTime_cBox.UseVisualStyleBackColor = true;
            this.DateTime_cBox.CheckedChanged += new System.EventHandler(this.DateTime_cBox_CheckedChanged);

            resources.ApplyResources(this.MultiExcel_cBox, "MultiExcel_cBox");
            this.MultiExcel_cBox.Name = "MultiExcel_cBox";
            this.toolTip1.SetToolTip(this.MultiExcel_cBox, resources.GetString("MultiExcel_cBox.ToolTip"));
            this.MultiExcel_cBox.UseVisualStyleBackColor = true;
            this.MultiExcel_cBox.CheckedChanged += new System.EventHandler(this.MultiExcel_cBox_CheckedChanged);

            resources.ApplyResources(this.Open_FileList_btn, "Open_FileList_btn");
            this.Open_FileList_btn.Name = "Open_FileList_btn";
            this.toolTip1.SetToolTip(this.Open_FileList_btn, resources.GetString("Open_FileList_btn.ToolTip"));
            this.Open_FileList_btn.UseVisualStyleBackColor = true;
            this.Open_FileList_btn.Click += new System.EventHandler(this.Open_FileList_btn_Click);

            resources.ApplyResources(this.OneFileM_On_cBox, "OneFileM_On_cBox");
            this.OneFileM_On_cBox.Name = "OneFileM_On_cBox";
            this.toolTip1.SetToolTip(this.OneFileM_On_cBox, resources.GetString("OneFileM_On_cBox.ToolTip"));
            this.OneFileM_On_cBox.UseVisualStyleBackColor = true;
            this.OneFileM_On_cBox.CheckedChanged += new System.EventHandler(this.OneFileM_On_cBox_CheckedChanged);

            resources.ApplyResources(this.OneFileM_Skip_num, "OneFileM_Skip_num");
            this.OneFileM_Skip_num.Maximum = new decimal(new int[] { 1200000, 0, 0, 0 });
            this.OneFileM_Skip_num.Name = "OneFileM_Skip_num";
            this.toolTip1.SetToolTip(this.OneFileM_Skip_num, resources.GetString("OneFileM_Skip_num.ToolTip"));
            this.OneFileM_Skip_num.ValueChanged += new System.EventHandler(this.OneFileM_Skip_num_ValueChanged);

            resources.ApplyResources(this.OneFileM_Comment_skip_num, "OneFileM_Comment_skip_num");
            this.OneFileM_Comment_skip_num.Maximum = new decimal(new int[] { 1200000, 0, 0, 0 });
            this.OneFileM_Comment_skip_num.Name = "OneFileM_Comment_skip_num";
            this.toolTip1.SetToolTip(this.OneFileM_Comment_skip_num, resources.GetString("OneFileM_Comment_skip_num.ToolTip"));
            this.OneFileM_Comment_skip_num.ValueChanged += new System.EventHandler(this.OneFileM_Comment_skip_num_ValueChanged);

            resources.ApplyResources(this.OneFileM_Comment_skip_label, "OneFileM_Comment_skip_label");
            this.OneFileM_Comment_skip_label.Name = "OneFileM_Comment_skip_label";
            this.toolTip1.SetToolTip(this.OneFileM_Comment_skip_label, resources.GetString("OneFileM_Comment_skip_label.ToolTip"));

            resources.ApplyResources(this.FileNum_label, "FileNum_label");
            this.FileNum_label.Name = "FileNum_label";

            resources.ApplyResources(this.FileNumVal_label, "FileNumVal_label");
            this.FileNumVal_label.Name = "FileNumVal_label";

            resources.ApplyResources(this.OneFileM_Skip_label, "OneFileM_Skip_label");
            this.OneFileM_Skip_label.Name = "OneFileM_Skip_label";

            resources.ApplyResources(this.OneFileM_Step_label, "OneFileM_Step_label");
            this.OneFileM_Step_label.Name = "OneFileM_Step_label";

            resources.ApplyResources(this.OneFileM_Step_num, "OneFileM_Step_num");
            this.OneFileM_Step_num.Maximum = new decimal(new int[] { 1200000, 0, 0, 0 });
            this.OneFileM_Step_num.Name = "OneFileM_Step_num";
            this.OneFileM_Step_num.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.OneFileM_Step_num.ValueChanged += new System.EventHandler(this.OneFileM_Step_num_ValueChanged);

            this.OneFileMultistep_panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.OneFileMultistep_panel.Controls.Add(this.OneFileM_On_cBox);
            this.OneFileMultistep_panel.Controls.Add(this.OneFileM_Skip_num);
            this.OneFileMultistep_panel.Controls.Add(this.OneFileM_Step_label);
            this.OneFileMultistep_panel.Controls.Add(this.OneFileM_Skip_label);
            this.OneFileMultistep_panel.Controls.Add(this.OneFileM_Step_num);
            resources.ApplyResources(this.OneFileMultistep_panel, "OneFileMultistep_panel");
            this.OneFileMultistep_panel.Name = "OneFileMultistep_panel";

            this.comment_panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.comment_panel.Controls.Add(this.OneFileM_Comment_skip_label);
            this.comment_panel.Controls.Add(this.OneFileM_Comment_skip_num);
            this.comment_panel.Controls.Add(this.UseComment_cBox);
            this.comment_panel.Controls.Add(this.Comment_def_btn);
            this.comment_panel.Controls.Add(this.DateTime_cBox);
            this.comment_panel.Controls.Add(this.Comment_tBox);
            resources.ApplyResources(this.comment_panel, "comment_panel");
            this.comment_panel.Name = "comment_panel";

            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Close_btn;
            this.Controls.Add(this.comment_panel);
            this.Controls.Add(this.OneFileMultistep_panel);
            this.Controls.Add(this.FileNumVal_label);
            this.Controls.Add(this.FileNum_label);
            this.Controls.Add(this.Open_FileList_btn);
            this.Controls.Add(this.MultiExcel_cBox);
            this.Controls.Add(this.qHelp_btn);
            this.Controls.Add(this.FileOverwrite_cBox);
            this.Controls.Add(this.Save_Fname_tBox);
            this.Controls.Add(this.SaveDir_tBox);
            this.Controls.Add(this.SaveDir_btn);
            this.Controls.Add(this.RangeImport_btn);
            this.Controls.Add(this.Save_Fname_cBox);
            this.Controls.Add(this.SaveDir_cBox);
            this.Controls.Add(this.SendMAVS_btn);
            this.Controls.Add(this.list_nodeNum_label);
            this.Controls.Add(this.file_label);
            this.Controls.Add(this.OpenExcelFile_btn);
            this.Controls.Add(this.Excelfile_tBox);
            this.Controls.Add(this.Close_btn);
            this.Controls.Add(this.Format_Tab);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.Name = "ExcelFile2MAVS";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExcelFile2MAVS_FormClosing);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.ExcelFile2MAVS_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.ExcelFile2MAVS_DragEnter);
            this.Format_Tab.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GridRow_num)).EndInit();
            this.Coord_group.ResumeLayout(false);
            this.Coord_group.PerformLayout();
            this.coord_table.ResumeLayout(false);
            this.coord_table.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.list_gridNum_gBox.ResumeLayout(false);
            this.list_gridNum_gBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.list_grid_K_num)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.list_grid_J_num)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.list_grid_I_num)).EndInit();
            this.StructType_gBox.ResumeLayout(false);
            this.StructType_gBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Col_List_Grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OneFileM_Skip_num)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OneFileM_Comment_skip_num)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OneFileM_Step_num)).EndInit();
            this.OneFileMultistep_panel.ResumeLayout(false);
            this.OneFileMultistep_panel.PerformLayout();
            this.comment_panel.ResumeLayout(false);
            this.comment_panel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

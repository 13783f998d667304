/*
 * Holds the program's shared settings and results as static fields that the forms read and write
 * in turn. Program.Main fills the install paths, the language flag, the server flag and the
 * default save folder from the registry, the settings and the arguments. Start records the chosen
 * mode in reader_mode, together with excel_filename or excel_filenames and file_num. FileList
 * edits excel_filenames, file_num and selected_file_index. Main shows the install-folder message
 * only while mavsexe_path still holds String.Empty, so that field must start empty.
 */
using System;


/// <summary>
/// オプション用クラスParams
/// </summary>
namespace Excel2FLD
{
	/// <summary>
	/// おもにプログラム内でパラメタを受け渡したり、読み書きしたりするライブラリです。
	/// </summary>
	/// <remarks>
	/// リテラルで書いたのはupperCamelCase、グローバル変数の部分はlowerCamelCaseで書き直」
	/// </remarks>
    class Params
    {
		public static bool MAVSdebug_flag = false;

		//MicroAVSのバージョン情報
		public static string mavs_version = "20.0";

		//MicroAVSのレジストリキー
		public static string mavsexe_regkey = @"Software\DORTELIO SYSTEMS\MicroAVS\" + mavs_version;

		//使用するヘルプファイルのファイル名
		public static string helpfile_name = @"MAVShelp.chm";

		//ヘルプファイルの該当のチャプター
		public static string chapterfile_name = @"c15_excel2fld.htm";

		//Excelファイルを保存する際にTabで最初に選ばれているフォルダ
		public static string default_saveDir = String.Empty;

		//MicroAVSのインストールフォルダのパス。
		//mavsexe_pathを参照しないのは、2回計算するのを防ぐためです。
		public static string MAVS_location = String.Empty;

		//MicroAVS本体のパス
		public static string mavsexe_path = String.Empty;

		//語言ファイルの指定
		public static bool lang_EN_flag = false;

		//読み込みモード用
		public static int reader_mode = 0;

		//選択ファイル数
		public static int file_num = 0;

		//選択ファイルインデックス
		public static int selected_file_index = 0;

		//コーディネイトタイプのチェックボックス
		public static bool coord_static = false;

		//1ファイル複数記号処理用
		public static bool OneFile_MultiStep_ON = false;
		public static int step_in_oneFile = 0;
		public static int skip_in_oneFile = 0;

		//Excelファイル名
		public static String excel_filename = String.Empty;

		//シートインデックス
		public static int sheet_index = 1;

		//読込開始、終了列、行インデックス
		public static int Row_startNo = 1;
		/// <summary>
		/// Column numbers default to 1, the smallest value int.ToAlphabet turns into a letter. For
		/// example, 1 gives "A", and 27 gives "AA" (27 % 26 = 1 gives "A", then (27 − 1) / 26 = 1
		/// gives "A"); 0 or less gives an empty string.
		/// </summary>
		public static int Col_startNo = 1;
		public static int Row_endNo = 1;
		public static int Col_endNo = 1;

		//コメント使用するかどうか
		public static bool Comment_enable = false;

		//コメント位置
		public static int Comment_RowNo = 1;
		public static int Comment_ColNo = 1;


		//読込方法
		public static int read_type = 0;

		//読込データ数
		public static int Row_num = 0;
		public static int Col_num = 0;

		//保存ディレクトリをオプションで渡すかどうか
		public static bool SaveDir_flag = false;

		//FLDファイルかディレクトリか判定用
		public static bool SaveFLD_flag = false;

		//保存ディレクトリ
		public static String Save_Dir = String.Empty;

		//MicroAVSのセンデージ値を返すためのもの
		public static String Save_FLD = String.Empty;

		//MicroAVS実行フラグ
		public static bool MAVS_run_flag = false;
		public static int MAVSprocess_id = 0;
		public static bool MAVSserver_flag = false;

		//選択したExcelファイルのパスのリスト
		public static String[] excel_filenames;
    }
}

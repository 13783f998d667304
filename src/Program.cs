using System;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

using Microsoft.Win32;
using Microsoft.VisualBasic;
using Excel2FLD.Properties;


namespace Excel2FLD
{
	/// <summary>
	/// Excelリーダーのメイン部分、Params.sの関数を多用
	/// </summary>
	static class Program
	{
		/// <summary>
		/// MicroAVSからパスが渡されるのを受けて読み込む
		/// </summary>
		/// <param name="args">MicroAVSからコールされた場合はExcelファイルのパス</param>
		/// <remarks>
		/// 各言語フォルダでアプリケーション設定として
		/// readerから開かれた際は日本語、
		/// MicroAVSの個別の読み込みからは英語ファイルを開く設定でビルド
		/// </remarks>
		[STAThread]
		private static void Main(string[] args)
		{
			//Excelがインストールされているかの確認
			Type excelType;
			try
			{
				excelType = Type.GetTypeFromProgID("Excel.Application");
			}
			catch (NotImplementedException)
			{
				// Mono has no COM activation: there Excel's automation assembly must load instead
				excelType = Type.GetType("Microsoft.Office.Interop.Excel.Application, Microsoft.Office.Interop.Excel");
			}
			if (excelType == null)
			{
				//システムメッセージボックスを使用するのに変わる
				MessageBox.Show(
Resources.NEED_EXCEL_MES,
Resources.NEED_EXCEL_TITLE,
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning
				);
				// Without an Excel COM registration the tool exits before any other check.
				return;
			}

			//起動確認
			Process[] myProc = Process.GetProcessesByName(
				"MAVS_Excel2FLD");	//処理の名前から処理を指定

			// Instances are matched by process name only. When another one is running, it is
			// brought to the front and this process exits.
			if (myProc.Length > 1)
			{
				foreach(Process target in myProc)
				{
					if (target.Id != Process.GetCurrentProcess().Id)
					{
						//アプリを自動的にアクティブにする
						//Microsoft.VisualBasic.dllを参照に追加
						Interaction.AppActivate(target.Id);
						return;
					}
				}
			}


			// A NullReferenceException ends in the install-folder message only while the viewer's
			// path is not yet found; one thrown later, by the forms, is not hidden behind it.
			try
			{
				//管理キーが本当にあるかどうか判定する
				RegistryKey regKey;
				// OpenSubKey opens the key read-only. A missing key or a missing DIR value is
				// signalled by NullReferenceException, so both end in the same message below.
				regKey = Registry.LocalMachine.OpenSubKey(
					Params.mavsexe_regkey);

				//regKeyがnullならインストールされていない
				if (regKey == null)
				{
					throw new System.NullReferenceException();
				}

				//MicroAVSのインスト－ルフォルダのパスを取得する
				Params.MAVS_location = (String)regKey.GetValue("DIR");

				//レジストリキーを閉じる
				regKey.Close();

				//MAVSのインスト－ルフォルダのパスが設定されてない場合と、パスがおかしい場合
				if (Params.MAVS_location == null)
				{
					throw new System.NullReferenceException();
				}

				//MAVS本体のパスを生成
				Params.mavsexe_path = Params.MAVS_location + @"\BIN\MicroAVS.exe";

				//------------------------------------------------------------
				//----    アプリケーション設定の内、"UI_LANG"の判定    ----
				//------------------------------------------------------------
				if (Settings.Default.UI_LANG == "English")
				{
					// The UI_LANG setting picks the starting culture; any value other than
					// "English" gives Japanese.
					Thread.CurrentThread.CurrentUICulture
						= new System.Globalization.CultureInfo("en", true);

					Params.lang_EN_flag = true;
				}
				else
				{
					// デフォルトのカルチャを"ja"に設定
					Thread.CurrentThread.CurrentUICulture
						= new System.Globalization.CultureInfo("ja", true);

					Params.lang_EN_flag = false;
				}

				//初期値は日本語
				//日本語かローマ字で言語選択
				if (!Thread.CurrentThread.CurrentUICulture.Name.StartsWith("ja"))
				{
					Thread.CurrentThread.CurrentUICulture
						= new System.Globalization.CultureInfo("en", true);

					//フラグを立てる
					Params.lang_EN_flag = true;
				}

				//パラメータがあるなら解析する
				if (args.Length > 0)
				{
					// Arguments are read in order. "-en" overrides the setting, and "-server" sets
					// the server flag. An existing file path becomes excel_filename, with the last
					// one winning, and anything else is ignored.
					foreach(String param in args)
					{
						//コマンドラインオプションで優先的に言語選択
						if (param == "-en")
						{
							Thread.CurrentThread.CurrentUICulture
								= new System.Globalization.CultureInfo("en", true);

							//フラグを立てる
							Params.lang_EN_flag = true;
						}
						//サーバオプションが設定されているか
						else if(param == "-server")
						{
							Params.MAVSserver_flag = true;
						}
						else if (File.Exists(param))
						{
							//リード時のファイルがあるなら
							//変数に入れる
							Params.excel_filename = param;
						}
					}
				}

				//デフォルト保存先のディレクトリを得る
				Params.default_saveDir = Environment.GetFolderPath(
					Environment.SpecialFolder.MyDocuments) + @"\MicroAVS\Excel_to_FLD";

				//ウィンドウを表示する
				Application.EnableVisualStyles();
				// This must run before the first window is created, which Application.Run does.
				Application.SetCompatibleTextRenderingDefault(false);
				Application.Run(CreateMainForm());
			}
			//インストールフォルダが見つからない場合は終了する
			catch(NullReferenceException) when (Params.mavsexe_path == String.Empty)
			{
				//システムメッセージボックスを使用するのに変わる
				MessageBox.Show(
Resources.ERROR_INSTALL_FOLDER_NOT_FOUND,
Resources.ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand
					);
			}
			//ウィンドウがなくなっているときに表示しようとした場合は終了する
			catch(ObjectDisposedException)
			{
			}
		}

		/// <summary>
		/// メインフォームを作る
		/// </summary>
		/// <remarks>
		/// Mono compiles a method whole, and the main form holds Excel's objects, so it is made here
		/// for Main's Excel check to run even when Excel's automation assembly cannot load.
		/// </remarks>
		private static Form CreateMainForm()
		{
			return new ExcelFile2MAVS();
		}
	}
}

namespace Excel2FLD
{
	partial class Start
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Start));
			this.oneFile_btn = new System.Windows.Forms.Button();
			this.MulitFile_btn = new System.Windows.Forms.Button();
			this.Floder_btn = new System.Windows.Forms.Button();
			this.Cancel_btn = new System.Windows.Forms.Button();
			this.open_ExcelFile_Dlg = new System.Windows.Forms.OpenFileDialog();
			this.excel_folder_Dlg = new System.Windows.Forms.FolderBrowserDialog();
			this.xls_rBtn = new System.Windows.Forms.RadioButton();
			this.csv_rBtn = new System.Windows.Forms.RadioButton();
			this.ext_label = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// oneFile_btn
			// 
			resources.ApplyResources(this.oneFile_btn, "oneFile_btn");
			this.oneFile_btn.Name = "oneFile_btn";
			this.oneFile_btn.UseVisualStyleBackColor = true;
			this.oneFile_btn.Click += new System.EventHandler(this.oneFile_btn_Click);
			// 
			// MulitFile_btn
			// 
			resources.ApplyResources(this.MulitFile_btn, "MulitFile_btn");
			this.MulitFile_btn.Name = "MulitFile_btn";
			this.MulitFile_btn.UseVisualStyleBackColor = true;
			this.MulitFile_btn.Click += new System.EventHandler(this.MulitFile_btn_Click);
			// 
			// Floder_btn
			// 
			resources.ApplyResources(this.Floder_btn, "Floder_btn");
			this.Floder_btn.Name = "Floder_btn";
			this.Floder_btn.UseVisualStyleBackColor = true;
			this.Floder_btn.Click += new System.EventHandler(this.Floder_btn_Click);
			// 
			// Cancel_btn
			// 
			resources.ApplyResources(this.Cancel_btn, "Cancel_btn");
			this.Cancel_btn.Name = "Cancel_btn";
			this.Cancel_btn.UseVisualStyleBackColor = true;
			this.Cancel_btn.Click += new System.EventHandler(this.Cancel_btn_Click);
			// 
			// open_ExcelFile_Dlg
			// 
			resources.ApplyResources(this.open_ExcelFile_Dlg, "open_ExcelFile_Dlg");
			this.open_ExcelFile_Dlg.Multiselect = true;
			this.open_ExcelFile_Dlg.SupportMultiDottedExtensions = true;
			// 
			// excel_folder_Dlg
			// 
			resources.ApplyResources(this.excel_folder_Dlg, "excel_folder_Dlg");
			// 
			// xls_rBtn
			// 
			resources.ApplyResources(this.xls_rBtn, "xls_rBtn");
			this.xls_rBtn.Checked = true;
			this.xls_rBtn.Name = "xls_rBtn";
			this.xls_rBtn.TabStop = true;
			this.xls_rBtn.UseVisualStyleBackColor = true;
			this.xls_rBtn.CheckedChanged += new System.EventHandler(this.xls_rBtn_CheckedChanged);
			// 
			// csv_rBtn
			// 
			resources.ApplyResources(this.csv_rBtn, "csv_rBtn");
			this.csv_rBtn.Name = "csv_rBtn";
			this.csv_rBtn.UseVisualStyleBackColor = true;
			this.csv_rBtn.CheckedChanged += new System.EventHandler(this.csv_rBtn_CheckedChanged);
			// 
			// ext_label
			// 
			resources.ApplyResources(this.ext_label, "ext_label");
			this.ext_label.Name = "ext_label";
			// 
			// Start
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.ext_label);
			this.Controls.Add(this.csv_rBtn);
			this.Controls.Add(this.xls_rBtn);
			this.Controls.Add(this.Cancel_btn);
			this.Controls.Add(this.Floder_btn);
			this.Controls.Add(this.MulitFile_btn);
			this.Controls.Add(this.oneFile_btn);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "Start";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Button oneFile_btn;
		private System.Windows.Forms.Button MulitFile_btn;
		private System.Windows.Forms.Button Floder_btn;
		private System.Windows.Forms.Button Cancel_btn;
		protected internal System.Windows.Forms.OpenFileDialog open_ExcelFile_Dlg;
		private System.Windows.Forms.FolderBrowserDialog excel_folder_Dlg;
		private System.Windows.Forms.RadioButton xls_rBtn;
		private System.Windows.Forms.RadioButton csv_rBtn;
		private System.Windows.Forms.Label ext_label;
	}
}

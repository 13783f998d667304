namespace Excel2FLD
{
	partial class FileList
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileList));
			this.listView = new System.Windows.Forms.ListView();
			this.Up_btn = new System.Windows.Forms.Button();
			this.Down_btn = new System.Windows.Forms.Button();
			this.SelectDel_btn = new System.Windows.Forms.Button();
			this.Clear_btn = new System.Windows.Forms.Button();
			this.listNum_label = new System.Windows.Forms.Label();
			this.Num_label = new System.Windows.Forms.Label();
			this.Add_File_btn = new System.Windows.Forms.Button();
			this.Close_btn = new System.Windows.Forms.Button();
			this.Warning_label = new System.Windows.Forms.Label();
			this.open_ExcelFile_Dlg = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// listView
			// 
			resources.ApplyResources(this.listView, "listView");
			this.listView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listView.FullRowSelect = true;
			this.listView.Name = "listView";
			this.listView.UseCompatibleStateImageBehavior = false;
			this.listView.View = System.Windows.Forms.View.Details;
			this.listView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_ColumnClick);
			this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
			// 
			// Up_btn
			// 
			resources.ApplyResources(this.Up_btn, "Up_btn");
			this.Up_btn.Name = "Up_btn";
			this.Up_btn.UseVisualStyleBackColor = true;
			this.Up_btn.Click += new System.EventHandler(this.Up_btn_Click);
			// 
			// Down_btn
			// 
			resources.ApplyResources(this.Down_btn, "Down_btn");
			this.Down_btn.Name = "Down_btn";
			this.Down_btn.UseVisualStyleBackColor = true;
			this.Down_btn.Click += new System.EventHandler(this.Down_btn_Click);
			// 
			// SelectDel_btn
			// 
			resources.ApplyResources(this.SelectDel_btn, "SelectDel_btn");
			this.SelectDel_btn.Name = "SelectDel_btn";
			this.SelectDel_btn.UseVisualStyleBackColor = true;
			this.SelectDel_btn.Click += new System.EventHandler(this.SelectDel_btn_Click);
			// 
			// Clear_btn
			// 
			resources.ApplyResources(this.Clear_btn, "Clear_btn");
			this.Clear_btn.Name = "Clear_btn";
			this.Clear_btn.UseVisualStyleBackColor = true;
			this.Clear_btn.Click += new System.EventHandler(this.Clear_btn_Click);
			// 
			// listNum_label
			// 
			resources.ApplyResources(this.listNum_label, "listNum_label");
			this.listNum_label.Name = "listNum_label";
			// 
			// Num_label
			// 
			resources.ApplyResources(this.Num_label, "Num_label");
			this.Num_label.Name = "Num_label";
			// 
			// Add_File_btn
			// 
			resources.ApplyResources(this.Add_File_btn, "Add_File_btn");
			this.Add_File_btn.Name = "Add_File_btn";
			this.Add_File_btn.UseVisualStyleBackColor = true;
			this.Add_File_btn.Click += new System.EventHandler(this.Add_File_btn_Click);
			// 
			// Close_btn
			// 
			resources.ApplyResources(this.Close_btn, "Close_btn");
			this.Close_btn.Name = "Close_btn";
			this.Close_btn.UseVisualStyleBackColor = true;
			this.Close_btn.Click += new System.EventHandler(this.Close_btn_Click);
			// 
			// Warning_label
			// 
			resources.ApplyResources(this.Warning_label, "Warning_label");
			this.Warning_label.ForeColor = System.Drawing.Color.Red;
			this.Warning_label.Name = "Warning_label";
			// 
			// open_ExcelFile_Dlg
			// 
			resources.ApplyResources(this.open_ExcelFile_Dlg, "open_ExcelFile_Dlg");
			this.open_ExcelFile_Dlg.Multiselect = true;
			this.open_ExcelFile_Dlg.SupportMultiDottedExtensions = true;
			// 
			// FileList
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.Warning_label);
			this.Controls.Add(this.Close_btn);
			this.Controls.Add(this.Add_File_btn);
			this.Controls.Add(this.Num_label);
			this.Controls.Add(this.listNum_label);
			this.Controls.Add(this.Clear_btn);
			this.Controls.Add(this.SelectDel_btn);
			this.Controls.Add(this.Down_btn);
			this.Controls.Add(this.Up_btn);
			this.Controls.Add(this.listView);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "FileList";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.ListView listView;
		private System.Windows.Forms.Button Up_btn;
		private System.Windows.Forms.Button Down_btn;
		private System.Windows.Forms.Button SelectDel_btn;
		private System.Windows.Forms.Button Clear_btn;
		private System.Windows.Forms.Label listNum_label;
		private System.Windows.Forms.Label Num_label;
		private System.Windows.Forms.Button Add_File_btn;
		private System.Windows.Forms.Button Close_btn;
		private System.Windows.Forms.Label Warning_label;
		protected internal System.Windows.Forms.OpenFileDialog open_ExcelFile_Dlg;
	}
}

namespace CompareFile
{
    partial class Form1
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

        #region Windows フォーム デザイナによって生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.panel1 = new System.Windows.Forms.Panel();
            this.cmbEncoding = new System.Windows.Forms.ComboBox();
            this.ckbWordWrap = new System.Windows.Forms.CheckBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.btnVersion = new System.Windows.Forms.Button();
            this.ckbBinary = new System.Windows.Forms.CheckBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnCompare = new System.Windows.Forms.Button();
            this.btnModifiedFile = new System.Windows.Forms.Button();
            this.txtModifiedFile = new System.Windows.Forms.TextBox();
            this.lblModifiedFile = new System.Windows.Forms.Label();
            this.btnOriginalFile = new System.Windows.Forms.Button();
            this.txtOriginalFile = new System.Windows.Forms.TextBox();
            this.lblOriginalFile = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cmbEncoding);
            this.panel1.Controls.Add(this.ckbWordWrap);
            this.panel1.Controls.Add(this.progressBar1);
            this.panel1.Controls.Add(this.btnVersion);
            this.panel1.Controls.Add(this.ckbBinary);
            this.panel1.Controls.Add(this.btnClose);
            this.panel1.Controls.Add(this.btnCompare);
            this.panel1.Controls.Add(this.btnModifiedFile);
            this.panel1.Controls.Add(this.txtModifiedFile);
            this.panel1.Controls.Add(this.lblModifiedFile);
            this.panel1.Controls.Add(this.btnOriginalFile);
            this.panel1.Controls.Add(this.txtOriginalFile);
            this.panel1.Controls.Add(this.lblOriginalFile);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(779, 111);
            this.panel1.TabIndex = 12;
            // 
            // cmbEncoding
            // 
            this.cmbEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEncoding.FormattingEnabled = true;
            this.cmbEncoding.Items.AddRange(new object[] {
            "Shift-JIS",
            "UTF-16",
            "UTF-8",
            "EUC-JP"});
            this.cmbEncoding.Location = new System.Drawing.Point(683, 47);
            this.cmbEncoding.Name = "cmbEncoding";
            this.cmbEncoding.Size = new System.Drawing.Size(93, 20);
            this.cmbEncoding.TabIndex = 20;
            this.cmbEncoding.Visible = false;
            // 
            // ckbWordWrap
            // 
            this.ckbWordWrap.AutoSize = true;
            this.ckbWordWrap.Location = new System.Drawing.Point(683, 31);
            this.ckbWordWrap.Name = "ckbWordWrap";
            this.ckbWordWrap.Size = new System.Drawing.Size(76, 16);
            this.ckbWordWrap.TabIndex = 19;
            this.ckbWordWrap.Text = "ワードラップ";
            this.ckbWordWrap.UseVisualStyleBackColor = true;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(32, 76);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(627, 23);
            this.progressBar1.TabIndex = 18;
            // 
            // btnVersion
            // 
            this.btnVersion.Location = new System.Drawing.Point(543, 47);
            this.btnVersion.Name = "btnVersion";
            this.btnVersion.Size = new System.Drawing.Size(116, 23);
            this.btnVersion.TabIndex = 17;
            this.btnVersion.Text = "バージョン情報";
            this.btnVersion.UseVisualStyleBackColor = true;
            this.btnVersion.Click += new System.EventHandler(this.btnVersion_Click);
            // 
            // ckbBinary
            // 
            this.ckbBinary.AutoSize = true;
            this.ckbBinary.Location = new System.Drawing.Point(683, 9);
            this.ckbBinary.Name = "ckbBinary";
            this.ckbBinary.Size = new System.Drawing.Size(84, 16);
            this.ckbBinary.TabIndex = 16;
            this.ckbBinary.Text = "バイナリ比較";
            this.ckbBinary.UseVisualStyleBackColor = true;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(683, 76);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(84, 23);
            this.btnClose.TabIndex = 15;
            this.btnClose.Text = "閉じる";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnCompare
            // 
            this.btnCompare.Location = new System.Drawing.Point(543, 7);
            this.btnCompare.Name = "btnCompare";
            this.btnCompare.Size = new System.Drawing.Size(116, 23);
            this.btnCompare.TabIndex = 14;
            this.btnCompare.Text = "比較実行";
            this.btnCompare.UseVisualStyleBackColor = true;
            this.btnCompare.Click += new System.EventHandler(this.btnCompare_Click);
            // 
            // btnModifiedFile
            // 
            this.btnModifiedFile.Location = new System.Drawing.Point(439, 47);
            this.btnModifiedFile.Name = "btnModifiedFile";
            this.btnModifiedFile.Size = new System.Drawing.Size(75, 23);
            this.btnModifiedFile.TabIndex = 13;
            this.btnModifiedFile.Text = "ファイル選択";
            this.btnModifiedFile.UseVisualStyleBackColor = true;
            this.btnModifiedFile.Click += new System.EventHandler(this.btnModifiedFile_Click);
            // 
            // txtModifiedFile
            // 
            this.txtModifiedFile.AllowDrop = true;
            this.txtModifiedFile.Location = new System.Drawing.Point(69, 49);
            this.txtModifiedFile.Name = "txtModifiedFile";
            this.txtModifiedFile.Size = new System.Drawing.Size(355, 19);
            this.txtModifiedFile.TabIndex = 12;
            this.txtModifiedFile.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtModifiedFile_DragDrop);
            this.txtModifiedFile.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtModifiedFile_DragEnter);
            // 
            // lblModifiedFile
            // 
            this.lblModifiedFile.AutoSize = true;
            this.lblModifiedFile.Location = new System.Drawing.Point(12, 52);
            this.lblModifiedFile.Name = "lblModifiedFile";
            this.lblModifiedFile.Size = new System.Drawing.Size(51, 12);
            this.lblModifiedFile.TabIndex = 11;
            this.lblModifiedFile.Text = "後ファイル";
            // 
            // btnOriginalFile
            // 
            this.btnOriginalFile.Location = new System.Drawing.Point(439, 7);
            this.btnOriginalFile.Name = "btnOriginalFile";
            this.btnOriginalFile.Size = new System.Drawing.Size(75, 23);
            this.btnOriginalFile.TabIndex = 10;
            this.btnOriginalFile.Text = "ファイル選択";
            this.btnOriginalFile.UseVisualStyleBackColor = true;
            this.btnOriginalFile.Click += new System.EventHandler(this.btnOriginalFile_Click);
            // 
            // txtOriginalFile
            // 
            this.txtOriginalFile.AllowDrop = true;
            this.txtOriginalFile.Location = new System.Drawing.Point(69, 9);
            this.txtOriginalFile.Name = "txtOriginalFile";
            this.txtOriginalFile.Size = new System.Drawing.Size(355, 19);
            this.txtOriginalFile.TabIndex = 9;
            this.txtOriginalFile.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtOriginalFile_DragDrop);
            this.txtOriginalFile.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtOriginalFile_DragEnter);
            // 
            // lblOriginalFile
            // 
            this.lblOriginalFile.AutoSize = true;
            this.lblOriginalFile.Location = new System.Drawing.Point(12, 12);
            this.lblOriginalFile.Name = "lblOriginalFile";
            this.lblOriginalFile.Size = new System.Drawing.Size(51, 12);
            this.lblOriginalFile.TabIndex = 8;
            this.lblOriginalFile.Text = "前ファイル";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 111);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.splitContainer1.Panel2.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.splitContainer1.Size = new System.Drawing.Size(779, 413);
            this.splitContainer1.SplitterDistance = 259;
            this.splitContainer1.TabIndex = 15;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(779, 524);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.Text = "CompareFiles";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnCompare;
        private System.Windows.Forms.Button btnModifiedFile;
        private System.Windows.Forms.TextBox txtModifiedFile;
        private System.Windows.Forms.Label lblModifiedFile;
        private System.Windows.Forms.Button btnOriginalFile;
        private System.Windows.Forms.TextBox txtOriginalFile;
        private System.Windows.Forms.Label lblOriginalFile;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.CheckBox ckbBinary;
        private System.Windows.Forms.Button btnVersion;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.CheckBox ckbWordWrap;
        private System.Windows.Forms.ComboBox cmbEncoding;
    }
}

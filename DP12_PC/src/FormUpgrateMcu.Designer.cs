namespace DP12_PC
{
    partial class FormUpgrateMcu
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.label_SelectFile = new System.Windows.Forms.Label();
            this.textBox_UpgrateFile = new System.Windows.Forms.TextBox();
            this.button_selectFile = new System.Windows.Forms.Button();
            this.button_Upgrade = new System.Windows.Forms.Button();
            this.button_Cancle = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.label_notice = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label_SelectFile
            // 
            this.label_SelectFile.AutoSize = true;
            this.label_SelectFile.Location = new System.Drawing.Point(12, 14);
            this.label_SelectFile.Name = "label_SelectFile";
            this.label_SelectFile.Size = new System.Drawing.Size(167, 15);
            this.label_SelectFile.TabIndex = 0;
            this.label_SelectFile.Text = "Select Upgrate File:";
            // 
            // textBox_UpgrateFile
            // 
            this.textBox_UpgrateFile.Location = new System.Drawing.Point(185, 11);
            this.textBox_UpgrateFile.Name = "textBox_UpgrateFile";
            this.textBox_UpgrateFile.Size = new System.Drawing.Size(489, 25);
            this.textBox_UpgrateFile.TabIndex = 1;
            // 
            // button_selectFile
            // 
            this.button_selectFile.Location = new System.Drawing.Point(692, 12);
            this.button_selectFile.Name = "button_selectFile";
            this.button_selectFile.Size = new System.Drawing.Size(75, 32);
            this.button_selectFile.TabIndex = 2;
            this.button_selectFile.Text = "File...";
            this.button_selectFile.UseVisualStyleBackColor = true;
            this.button_selectFile.Click += new System.EventHandler(this.Button_selectFile_Click);
            // 
            // button_Upgrade
            // 
            this.button_Upgrade.Location = new System.Drawing.Point(78, 113);
            this.button_Upgrade.Name = "button_Upgrade";
            this.button_Upgrade.Size = new System.Drawing.Size(101, 32);
            this.button_Upgrade.TabIndex = 3;
            this.button_Upgrade.Text = "Upgrade";
            this.button_Upgrade.UseVisualStyleBackColor = true;
            this.button_Upgrade.Click += new System.EventHandler(this.Button_Upgrade_Click);
            // 
            // button_Cancle
            // 
            this.button_Cancle.Location = new System.Drawing.Point(367, 113);
            this.button_Cancle.Name = "button_Cancle";
            this.button_Cancle.Size = new System.Drawing.Size(75, 32);
            this.button_Cancle.TabIndex = 4;
            this.button_Cancle.Text = "Exit";
            this.button_Cancle.UseVisualStyleBackColor = true;
            this.button_Cancle.Click += new System.EventHandler(this.Button_Cancle_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(76, 77);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(598, 23);
            this.progressBar1.TabIndex = 5;
            // 
            // label_notice
            // 
            this.label_notice.AutoSize = true;
            this.label_notice.Location = new System.Drawing.Point(196, 56);
            this.label_notice.Name = "label_notice";
            this.label_notice.Size = new System.Drawing.Size(0, 15);
            this.label_notice.TabIndex = 6;
            // 
            // FormUpgrateMcu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(779, 159);
            this.ControlBox = false;
            this.Controls.Add(this.label_notice);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.button_Cancle);
            this.Controls.Add(this.button_Upgrade);
            this.Controls.Add(this.button_selectFile);
            this.Controls.Add(this.textBox_UpgrateFile);
            this.Controls.Add(this.label_SelectFile);
            this.Name = "FormUpgrateMcu";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Upgrade Mcu";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormUpgrateMcu_FormClosed);
            this.Shown += new System.EventHandler(this.FormUpdateMcu_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label_SelectFile;
        private System.Windows.Forms.TextBox textBox_UpgrateFile;
        private System.Windows.Forms.Button button_selectFile;
        private System.Windows.Forms.Button button_Upgrade;
        private System.Windows.Forms.Button button_Cancle;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label label_notice;
    }
}

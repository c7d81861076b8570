namespace DP12_PC
{
    partial class Form_InputPassWord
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
            this.label_Title = new System.Windows.Forms.Label();
            this.label_Code = new System.Windows.Forms.Label();
            this.textBox_Code = new System.Windows.Forms.TextBox();
            this.label_Confirm = new System.Windows.Forms.Label();
            this.textBox_Confirm = new System.Windows.Forms.TextBox();
            this.label_Hint = new System.Windows.Forms.Label();
            this.buttonM_Ok = new CydeVik.ButtonM();
            this.buttonM_Extra = new CydeVik.ButtonM();
            this.buttonM_Cancel = new CydeVik.ButtonM();
            this.buttonM_Close = new CydeVik.ButtonM();
            this.pictureBox_LineTop = new System.Windows.Forms.PictureBox();
            this.pictureBox_LineBottom = new System.Windows.Forms.PictureBox();
            this.pictureBox_LineLeft = new System.Windows.Forms.PictureBox();
            this.pictureBox_LineRight = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_LineTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_LineBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_LineLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_LineRight)).BeginInit();
            this.SuspendLayout();
            // 
            // label_Title
            // 
            this.label_Title.BackColor = System.Drawing.Color.Transparent;
            this.label_Title.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_Title.Location = new System.Drawing.Point(29, 25);
            this.label_Title.Name = "label_Title";
            this.label_Title.Size = new System.Drawing.Size(300, 23);
            this.label_Title.Text = "DSP Pass Code";
            // 
            // label_Code
            // 
            this.label_Code.BackColor = System.Drawing.Color.Transparent;
            this.label_Code.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_Code.Location = new System.Drawing.Point(40, 88);
            this.label_Code.Name = "label_Code";
            this.label_Code.Size = new System.Drawing.Size(155, 23);
            this.label_Code.Text = "Pass code";
            // 
            // textBox_Code
            // 
            this.textBox_Code.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_Code.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox_Code.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.textBox_Code.Location = new System.Drawing.Point(200, 85);
            this.textBox_Code.MaxLength = 8;
            this.textBox_Code.Name = "textBox_Code";
            this.textBox_Code.PasswordChar = '*';
            this.textBox_Code.Size = new System.Drawing.Size(220, 26);
            this.textBox_Code.TabIndex = 0;
            this.textBox_Code.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxDigits_KeyPress);
            // 
            // label_Confirm
            // 
            this.label_Confirm.BackColor = System.Drawing.Color.Transparent;
            this.label_Confirm.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_Confirm.Location = new System.Drawing.Point(40, 128);
            this.label_Confirm.Name = "label_Confirm";
            this.label_Confirm.Size = new System.Drawing.Size(155, 23);
            this.label_Confirm.Text = "Confirm";
            // 
            // textBox_Confirm
            // 
            this.textBox_Confirm.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_Confirm.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox_Confirm.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.textBox_Confirm.Location = new System.Drawing.Point(200, 125);
            this.textBox_Confirm.MaxLength = 8;
            this.textBox_Confirm.Name = "textBox_Confirm";
            this.textBox_Confirm.PasswordChar = '*';
            this.textBox_Confirm.Size = new System.Drawing.Size(220, 26);
            this.textBox_Confirm.TabIndex = 1;
            this.textBox_Confirm.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxDigits_KeyPress);
            // 
            // label_Hint
            // 
            this.label_Hint.BackColor = System.Drawing.Color.Transparent;
            this.label_Hint.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_Hint.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label_Hint.Location = new System.Drawing.Point(40, 168);
            this.label_Hint.Name = "label_Hint";
            this.label_Hint.Size = new System.Drawing.Size(380, 40);
            this.label_Hint.Text = "";
            // 
            // buttonM_Ok
            // 
            this.buttonM_Ok.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonM_Ok.DisabledTextColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.buttonM_Ok.EnableLongKey = false;
            this.buttonM_Ok.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonM_Ok.ImageClickDown = null;
            this.buttonM_Ok.ImageDisabled = DP12_PC.Properties.Resources.MP6X_SourcePriorityButtonDark;
            this.buttonM_Ok.ImageNotSelected = DP12_PC.Properties.Resources.MP6X_SourcePriorityButtonGray;
            this.buttonM_Ok.ImageSelected = DP12_PC.Properties.Resources.MP6X_SourcePriorityButtonGreen;
            this.buttonM_Ok.ImageSelected_2 = null;
            this.buttonM_Ok.Location = new System.Drawing.Point(24, 235);
            this.buttonM_Ok.Name = "buttonM_Ok";
            this.buttonM_Ok.selected = true;
            this.buttonM_Ok.selected_2 = false;
            this.buttonM_Ok.SelectTextColor = System.Drawing.Color.White;
            this.buttonM_Ok.Size = new System.Drawing.Size(128, 37);
            this.buttonM_Ok.TabIndex = 2;
            this.buttonM_Ok.TextButton = "OK";
            this.buttonM_Ok.UnselectTextColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.buttonM_Ok.Click += new System.EventHandler(this.ButtonOk_Click);
            // 
            // buttonM_Extra
            // 
            this.buttonM_Extra.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonM_Extra.DisabledTextColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.buttonM_Extra.EnableLongKey = false;
            this.buttonM_Extra.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonM_Extra.ImageClickDown = null;
            this.buttonM_Extra.ImageDisabled = DP12_PC.Properties.Resources.MP6X_SourcePriorityButtonDark;
            this.buttonM_Extra.ImageNotSelected = DP12_PC.Properties.Resources.MP6X_SourcePriorityButtonGray;
            this.buttonM_Extra.ImageSelected = DP12_PC.Properties.Resources.MP6X_SourcePriorityButtonGreen;
            this.buttonM_Extra.ImageSelected_2 = null;
            this.buttonM_Extra.Location = new System.Drawing.Point(166, 235);
            this.buttonM_Extra.Name = "buttonM_Extra";
            this.buttonM_Extra.selected = false;
            this.buttonM_Extra.selected_2 = false;
            this.buttonM_Extra.SelectTextColor = System.Drawing.Color.White;
            this.buttonM_Extra.Size = new System.Drawing.Size(128, 37);
            this.buttonM_Extra.TabIndex = 3;
            this.buttonM_Extra.TextButton = "Erase DSP";
            this.buttonM_Extra.UnselectTextColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.buttonM_Extra.Click += new System.EventHandler(this.ButtonExtra_Click);
            // 
            // buttonM_Cancel
            // 
            this.buttonM_Cancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonM_Cancel.DisabledTextColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.buttonM_Cancel.EnableLongKey = false;
            this.buttonM_Cancel.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonM_Cancel.ImageClickDown = null;
            this.buttonM_Cancel.ImageDisabled = DP12_PC.Properties.Resources.MP6X_SourcePriorityButtonDark;
            this.buttonM_Cancel.ImageNotSelected = DP12_PC.Properties.Resources.MP6X_SourcePriorityButtonGray;
            this.buttonM_Cancel.ImageSelected = DP12_PC.Properties.Resources.MP6X_SourcePriorityButtonGreen;
            this.buttonM_Cancel.ImageSelected_2 = null;
            this.buttonM_Cancel.Location = new System.Drawing.Point(308, 235);
            this.buttonM_Cancel.Name = "buttonM_Cancel";
            this.buttonM_Cancel.selected = false;
            this.buttonM_Cancel.selected_2 = false;
            this.buttonM_Cancel.SelectTextColor = System.Drawing.Color.White;
            this.buttonM_Cancel.Size = new System.Drawing.Size(128, 37);
            this.buttonM_Cancel.TabIndex = 4;
            this.buttonM_Cancel.TextButton = "Cancel";
            this.buttonM_Cancel.UnselectTextColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.buttonM_Cancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // buttonM_Close
            // 
            this.buttonM_Close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonM_Close.EnableLongKey = false;
            this.buttonM_Close.ImageClickDown = null;
            this.buttonM_Close.ImageDisabled = null;
            this.buttonM_Close.ImageNotSelected = DP12_PC.Properties.Resources.MP6X_SourcePriorityClose;
            this.buttonM_Close.ImageSelected = null;
            this.buttonM_Close.ImageSelected_2 = null;
            this.buttonM_Close.Location = new System.Drawing.Point(423, 12);
            this.buttonM_Close.Name = "buttonM_Close";
            this.buttonM_Close.selected = false;
            this.buttonM_Close.selected_2 = false;
            this.buttonM_Close.SelectTextColor = System.Drawing.Color.White;
            this.buttonM_Close.Size = new System.Drawing.Size(25, 25);
            this.buttonM_Close.TabIndex = 5;
            this.buttonM_Close.TextButton = "";
            this.buttonM_Close.UnselectTextColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.buttonM_Close.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // pictureBox_LineTop
            // 
            this.pictureBox_LineTop.BackColor = System.Drawing.Color.Black;
            this.pictureBox_LineTop.Location = new System.Drawing.Point(24, 65);
            this.pictureBox_LineTop.Name = "pictureBox_LineTop";
            this.pictureBox_LineTop.Size = new System.Drawing.Size(412, 1);
            this.pictureBox_LineTop.TabStop = false;
            // 
            // pictureBox_LineBottom
            // 
            this.pictureBox_LineBottom.BackColor = System.Drawing.Color.Black;
            this.pictureBox_LineBottom.Location = new System.Drawing.Point(24, 215);
            this.pictureBox_LineBottom.Name = "pictureBox_LineBottom";
            this.pictureBox_LineBottom.Size = new System.Drawing.Size(412, 1);
            this.pictureBox_LineBottom.TabStop = false;
            // 
            // pictureBox_LineLeft
            // 
            this.pictureBox_LineLeft.BackColor = System.Drawing.Color.Black;
            this.pictureBox_LineLeft.Location = new System.Drawing.Point(24, 65);
            this.pictureBox_LineLeft.Name = "pictureBox_LineLeft";
            this.pictureBox_LineLeft.Size = new System.Drawing.Size(1, 151);
            this.pictureBox_LineLeft.TabStop = false;
            // 
            // pictureBox_LineRight
            // 
            this.pictureBox_LineRight.BackColor = System.Drawing.Color.Black;
            this.pictureBox_LineRight.Location = new System.Drawing.Point(435, 65);
            this.pictureBox_LineRight.Name = "pictureBox_LineRight";
            this.pictureBox_LineRight.Size = new System.Drawing.Size(1, 151);
            this.pictureBox_LineRight.TabStop = false;
            // 
            // Form_InputPassWord
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(460, 292);
            this.ControlBox = false;
            this.Controls.Add(this.textBox_Code);
            this.Controls.Add(this.textBox_Confirm);
            this.Controls.Add(this.buttonM_Ok);
            this.Controls.Add(this.buttonM_Extra);
            this.Controls.Add(this.buttonM_Cancel);
            this.Controls.Add(this.buttonM_Close);
            this.Controls.Add(this.label_Title);
            this.Controls.Add(this.label_Code);
            this.Controls.Add(this.label_Confirm);
            this.Controls.Add(this.label_Hint);
            this.Controls.Add(this.pictureBox_LineTop);
            this.Controls.Add(this.pictureBox_LineBottom);
            this.Controls.Add(this.pictureBox_LineLeft);
            this.Controls.Add(this.pictureBox_LineRight);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_InputPassWord";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "DSP Pass Code";
            this.Shown += new System.EventHandler(this.Form_InputPassWord_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_LineTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_LineBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_LineLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_LineRight)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label_Title;
        private System.Windows.Forms.Label label_Code;
        private System.Windows.Forms.Label label_Confirm;
        private System.Windows.Forms.Label label_Hint;
        private System.Windows.Forms.TextBox textBox_Code;
        private System.Windows.Forms.TextBox textBox_Confirm;
        private CydeVik.ButtonM buttonM_Ok;
        private CydeVik.ButtonM buttonM_Extra;
        private CydeVik.ButtonM buttonM_Cancel;
        private CydeVik.ButtonM buttonM_Close;
        private System.Windows.Forms.PictureBox pictureBox_LineTop;
        private System.Windows.Forms.PictureBox pictureBox_LineBottom;
        private System.Windows.Forms.PictureBox pictureBox_LineLeft;
        private System.Windows.Forms.PictureBox pictureBox_LineRight;
    }
}

namespace DP12_PC
{
    partial class Form_AutoMute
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
            this.buttonM_AutoMute = new CydeVik.ButtonM();
            this.label_AutoMute = new System.Windows.Forms.Label();
            this.label_HiLow = new System.Windows.Forms.Label();
            this.numericUpDown_HiLow = new System.Windows.Forms.NumericUpDown();
            this.label_Aux = new System.Windows.Forms.Label();
            this.numericUpDown_Aux = new System.Windows.Forms.NumericUpDown();
            this.label_Optic = new System.Windows.Forms.Label();
            this.numericUpDown_Optic = new System.Windows.Forms.NumericUpDown();
            this.label_BtAndUDisk = new System.Windows.Forms.Label();
            this.numericUpDown_BtAndUDisk = new System.Windows.Forms.NumericUpDown();
            this.label_Hint = new System.Windows.Forms.Label();
            this.buttonM_Ok = new CydeVik.ButtonM();
            this.buttonM_Cancel = new CydeVik.ButtonM();
            this.buttonM_Close = new CydeVik.ButtonM();
            this.pictureBox_LineTop = new System.Windows.Forms.PictureBox();
            this.pictureBox_LineHead = new System.Windows.Forms.PictureBox();
            this.pictureBox_LineRow1 = new System.Windows.Forms.PictureBox();
            this.pictureBox_LineRow2 = new System.Windows.Forms.PictureBox();
            this.pictureBox_LineRow3 = new System.Windows.Forms.PictureBox();
            this.pictureBox_LineBottom = new System.Windows.Forms.PictureBox();
            this.pictureBox_LineLeft = new System.Windows.Forms.PictureBox();
            this.pictureBox_LineRight = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_HiLow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Aux)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Optic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_BtAndUDisk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_LineTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_LineHead)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_LineRow1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_LineRow2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_LineRow3)).BeginInit();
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
            this.label_Title.Text = "Auto Mute";
            // 
            // buttonM_AutoMute
            // 
            this.buttonM_AutoMute.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonM_AutoMute.EnableLongKey = false;
            this.buttonM_AutoMute.ImageClickDown = null;
            this.buttonM_AutoMute.ImageDisabled = null;
            this.buttonM_AutoMute.ImageNotSelected = DP12_PC.Properties.Resources.MP6X_SourcePriorityNotSelect;
            this.buttonM_AutoMute.ImageSelected = DP12_PC.Properties.Resources.MP6X_SourcePrioritySelect;
            this.buttonM_AutoMute.ImageSelected_2 = null;
            this.buttonM_AutoMute.Location = new System.Drawing.Point(48, 67);
            this.buttonM_AutoMute.Name = "buttonM_AutoMute";
            this.buttonM_AutoMute.selected = false;
            this.buttonM_AutoMute.selected_2 = false;
            this.buttonM_AutoMute.SelectTextColor = System.Drawing.Color.White;
            this.buttonM_AutoMute.Size = new System.Drawing.Size(36, 36);
            this.buttonM_AutoMute.TabIndex = 0;
            this.buttonM_AutoMute.TextButton = "";
            this.buttonM_AutoMute.UnselectTextColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.buttonM_AutoMute.Click += new System.EventHandler(this.ButtonAutoMute_Click);
            // 
            // label_AutoMute
            // 
            this.label_AutoMute.BackColor = System.Drawing.Color.Transparent;
            this.label_AutoMute.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_AutoMute.Location = new System.Drawing.Point(123, 74);
            this.label_AutoMute.Name = "label_AutoMute";
            this.label_AutoMute.Size = new System.Drawing.Size(300, 23);
            this.label_AutoMute.Text = "Auto mute";
            // 
            // label_HiLow
            // 
            this.label_HiLow.BackColor = System.Drawing.Color.Transparent;
            this.label_HiLow.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_HiLow.Location = new System.Drawing.Point(48, 115);
            this.label_HiLow.Name = "label_HiLow";
            this.label_HiLow.Size = new System.Drawing.Size(240, 23);
            this.label_HiLow.Text = "Hi / Low gate";
            // 
            // numericUpDown_HiLow
            // 
            this.numericUpDown_HiLow.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericUpDown_HiLow.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.numericUpDown_HiLow.Location = new System.Drawing.Point(330, 110);
            this.numericUpDown_HiLow.Maximum = new decimal(new int[] { 254, 0, 0, 0 });
            this.numericUpDown_HiLow.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.numericUpDown_HiLow.Name = "numericUpDown_HiLow";
            this.numericUpDown_HiLow.Size = new System.Drawing.Size(90, 26);
            this.numericUpDown_HiLow.TabIndex = 1;
            // 
            // label_Aux
            // 
            this.label_Aux.BackColor = System.Drawing.Color.Transparent;
            this.label_Aux.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_Aux.Location = new System.Drawing.Point(48, 153);
            this.label_Aux.Name = "label_Aux";
            this.label_Aux.Size = new System.Drawing.Size(240, 23);
            this.label_Aux.Text = "Aux gate";
            // 
            // numericUpDown_Aux
            // 
            this.numericUpDown_Aux.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericUpDown_Aux.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.numericUpDown_Aux.Location = new System.Drawing.Point(330, 148);
            this.numericUpDown_Aux.Maximum = new decimal(new int[] { 254, 0, 0, 0 });
            this.numericUpDown_Aux.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.numericUpDown_Aux.Name = "numericUpDown_Aux";
            this.numericUpDown_Aux.Size = new System.Drawing.Size(90, 26);
            this.numericUpDown_Aux.TabIndex = 2;
            // 
            // label_Optic
            // 
            this.label_Optic.BackColor = System.Drawing.Color.Transparent;
            this.label_Optic.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_Optic.Location = new System.Drawing.Point(48, 191);
            this.label_Optic.Name = "label_Optic";
            this.label_Optic.Size = new System.Drawing.Size(240, 23);
            this.label_Optic.Text = "Optical gate";
            // 
            // numericUpDown_Optic
            // 
            this.numericUpDown_Optic.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericUpDown_Optic.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.numericUpDown_Optic.Location = new System.Drawing.Point(330, 186);
            this.numericUpDown_Optic.Maximum = new decimal(new int[] { 254, 0, 0, 0 });
            this.numericUpDown_Optic.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.numericUpDown_Optic.Name = "numericUpDown_Optic";
            this.numericUpDown_Optic.Size = new System.Drawing.Size(90, 26);
            this.numericUpDown_Optic.TabIndex = 3;
            // 
            // label_BtAndUDisk
            // 
            this.label_BtAndUDisk.BackColor = System.Drawing.Color.Transparent;
            this.label_BtAndUDisk.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_BtAndUDisk.Location = new System.Drawing.Point(48, 229);
            this.label_BtAndUDisk.Name = "label_BtAndUDisk";
            this.label_BtAndUDisk.Size = new System.Drawing.Size(240, 23);
            this.label_BtAndUDisk.Text = "Bluetooth / U disk gate";
            // 
            // numericUpDown_BtAndUDisk
            // 
            this.numericUpDown_BtAndUDisk.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericUpDown_BtAndUDisk.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.numericUpDown_BtAndUDisk.Location = new System.Drawing.Point(330, 224);
            this.numericUpDown_BtAndUDisk.Maximum = new decimal(new int[] { 254, 0, 0, 0 });
            this.numericUpDown_BtAndUDisk.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.numericUpDown_BtAndUDisk.Name = "numericUpDown_BtAndUDisk";
            this.numericUpDown_BtAndUDisk.Size = new System.Drawing.Size(90, 26);
            this.numericUpDown_BtAndUDisk.TabIndex = 4;
            // 
            // label_Hint
            // 
            this.label_Hint.BackColor = System.Drawing.Color.Transparent;
            this.label_Hint.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_Hint.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label_Hint.Location = new System.Drawing.Point(29, 264);
            this.label_Hint.Name = "label_Hint";
            this.label_Hint.Size = new System.Drawing.Size(440, 36);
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
            this.buttonM_Ok.Location = new System.Drawing.Point(190, 302);
            this.buttonM_Ok.Name = "buttonM_Ok";
            this.buttonM_Ok.selected = true;
            this.buttonM_Ok.selected_2 = false;
            this.buttonM_Ok.SelectTextColor = System.Drawing.Color.White;
            this.buttonM_Ok.Size = new System.Drawing.Size(128, 37);
            this.buttonM_Ok.TabIndex = 5;
            this.buttonM_Ok.TextButton = "OK";
            this.buttonM_Ok.UnselectTextColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.buttonM_Ok.Click += new System.EventHandler(this.ButtonOk_Click);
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
            this.buttonM_Cancel.Location = new System.Drawing.Point(336, 302);
            this.buttonM_Cancel.Name = "buttonM_Cancel";
            this.buttonM_Cancel.selected = false;
            this.buttonM_Cancel.selected_2 = false;
            this.buttonM_Cancel.SelectTextColor = System.Drawing.Color.White;
            this.buttonM_Cancel.Size = new System.Drawing.Size(128, 37);
            this.buttonM_Cancel.TabIndex = 6;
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
            this.buttonM_Close.Location = new System.Drawing.Point(454, 12);
            this.buttonM_Close.Name = "buttonM_Close";
            this.buttonM_Close.selected = false;
            this.buttonM_Close.selected_2 = false;
            this.buttonM_Close.SelectTextColor = System.Drawing.Color.White;
            this.buttonM_Close.Size = new System.Drawing.Size(25, 25);
            this.buttonM_Close.TabIndex = 7;
            this.buttonM_Close.TextButton = "";
            this.buttonM_Close.UnselectTextColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.buttonM_Close.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // pictureBox_LineTop
            // 
            this.pictureBox_LineTop.BackColor = System.Drawing.Color.Black;
            this.pictureBox_LineTop.Location = new System.Drawing.Point(24, 65);
            this.pictureBox_LineTop.Name = "pictureBox_LineTop";
            this.pictureBox_LineTop.Size = new System.Drawing.Size(440, 1);
            this.pictureBox_LineTop.TabStop = false;
            // 
            // pictureBox_LineHead
            // 
            this.pictureBox_LineHead.BackColor = System.Drawing.Color.Black;
            this.pictureBox_LineHead.Location = new System.Drawing.Point(24, 105);
            this.pictureBox_LineHead.Name = "pictureBox_LineHead";
            this.pictureBox_LineHead.Size = new System.Drawing.Size(440, 1);
            this.pictureBox_LineHead.TabStop = false;
            // 
            // pictureBox_LineRow1
            // 
            this.pictureBox_LineRow1.BackColor = System.Drawing.Color.Black;
            this.pictureBox_LineRow1.Location = new System.Drawing.Point(24, 143);
            this.pictureBox_LineRow1.Name = "pictureBox_LineRow1";
            this.pictureBox_LineRow1.Size = new System.Drawing.Size(440, 1);
            this.pictureBox_LineRow1.TabStop = false;
            // 
            // pictureBox_LineRow2
            // 
            this.pictureBox_LineRow2.BackColor = System.Drawing.Color.Black;
            this.pictureBox_LineRow2.Location = new System.Drawing.Point(24, 181);
            this.pictureBox_LineRow2.Name = "pictureBox_LineRow2";
            this.pictureBox_LineRow2.Size = new System.Drawing.Size(440, 1);
            this.pictureBox_LineRow2.TabStop = false;
            // 
            // pictureBox_LineRow3
            // 
            this.pictureBox_LineRow3.BackColor = System.Drawing.Color.Black;
            this.pictureBox_LineRow3.Location = new System.Drawing.Point(24, 219);
            this.pictureBox_LineRow3.Name = "pictureBox_LineRow3";
            this.pictureBox_LineRow3.Size = new System.Drawing.Size(440, 1);
            this.pictureBox_LineRow3.TabStop = false;
            // 
            // pictureBox_LineBottom
            // 
            this.pictureBox_LineBottom.BackColor = System.Drawing.Color.Black;
            this.pictureBox_LineBottom.Location = new System.Drawing.Point(24, 257);
            this.pictureBox_LineBottom.Name = "pictureBox_LineBottom";
            this.pictureBox_LineBottom.Size = new System.Drawing.Size(440, 1);
            this.pictureBox_LineBottom.TabStop = false;
            // 
            // pictureBox_LineLeft
            // 
            this.pictureBox_LineLeft.BackColor = System.Drawing.Color.Black;
            this.pictureBox_LineLeft.Location = new System.Drawing.Point(24, 65);
            this.pictureBox_LineLeft.Name = "pictureBox_LineLeft";
            this.pictureBox_LineLeft.Size = new System.Drawing.Size(1, 193);
            this.pictureBox_LineLeft.TabStop = false;
            // 
            // pictureBox_LineRight
            // 
            this.pictureBox_LineRight.BackColor = System.Drawing.Color.Black;
            this.pictureBox_LineRight.Location = new System.Drawing.Point(463, 65);
            this.pictureBox_LineRight.Name = "pictureBox_LineRight";
            this.pictureBox_LineRight.Size = new System.Drawing.Size(1, 193);
            this.pictureBox_LineRight.TabStop = false;
            // 
            // Form_AutoMute
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(491, 352);
            this.ControlBox = false;
            this.Controls.Add(this.buttonM_AutoMute);
            this.Controls.Add(this.numericUpDown_HiLow);
            this.Controls.Add(this.numericUpDown_Aux);
            this.Controls.Add(this.numericUpDown_Optic);
            this.Controls.Add(this.numericUpDown_BtAndUDisk);
            this.Controls.Add(this.buttonM_Ok);
            this.Controls.Add(this.buttonM_Cancel);
            this.Controls.Add(this.buttonM_Close);
            this.Controls.Add(this.label_Title);
            this.Controls.Add(this.label_AutoMute);
            this.Controls.Add(this.label_HiLow);
            this.Controls.Add(this.label_Aux);
            this.Controls.Add(this.label_Optic);
            this.Controls.Add(this.label_BtAndUDisk);
            this.Controls.Add(this.label_Hint);
            this.Controls.Add(this.pictureBox_LineTop);
            this.Controls.Add(this.pictureBox_LineHead);
            this.Controls.Add(this.pictureBox_LineRow1);
            this.Controls.Add(this.pictureBox_LineRow2);
            this.Controls.Add(this.pictureBox_LineRow3);
            this.Controls.Add(this.pictureBox_LineBottom);
            this.Controls.Add(this.pictureBox_LineLeft);
            this.Controls.Add(this.pictureBox_LineRight);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_AutoMute";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Auto Mute";
            this.Load += new System.EventHandler(this.Form_AutoMute_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_HiLow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Aux)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Optic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_BtAndUDisk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_LineTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_LineHead)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_LineRow1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_LineRow2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_LineRow3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_LineBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_LineLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_LineRight)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label_Title;
        private System.Windows.Forms.Label label_AutoMute;
        private System.Windows.Forms.Label label_HiLow;
        private System.Windows.Forms.Label label_Aux;
        private System.Windows.Forms.Label label_Optic;
        private System.Windows.Forms.Label label_BtAndUDisk;
        private System.Windows.Forms.Label label_Hint;
        private System.Windows.Forms.NumericUpDown numericUpDown_HiLow;
        private System.Windows.Forms.NumericUpDown numericUpDown_Aux;
        private System.Windows.Forms.NumericUpDown numericUpDown_Optic;
        private System.Windows.Forms.NumericUpDown numericUpDown_BtAndUDisk;
        private CydeVik.ButtonM buttonM_AutoMute;
        private CydeVik.ButtonM buttonM_Ok;
        private CydeVik.ButtonM buttonM_Cancel;
        private CydeVik.ButtonM buttonM_Close;
        private System.Windows.Forms.PictureBox pictureBox_LineTop;
        private System.Windows.Forms.PictureBox pictureBox_LineHead;
        private System.Windows.Forms.PictureBox pictureBox_LineRow1;
        private System.Windows.Forms.PictureBox pictureBox_LineRow2;
        private System.Windows.Forms.PictureBox pictureBox_LineRow3;
        private System.Windows.Forms.PictureBox pictureBox_LineBottom;
        private System.Windows.Forms.PictureBox pictureBox_LineLeft;
        private System.Windows.Forms.PictureBox pictureBox_LineRight;
    }
}

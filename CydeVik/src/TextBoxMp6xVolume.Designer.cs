namespace CydeVik
{
    partial class TextBoxMp6xVolume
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextBoxMp6xVolume));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxInt_All = new CydeVik.TextBoxInt();
            this.textBoxInt_Group = new CydeVik.TextBoxInt();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(175, 97);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(77, 45);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(15, 15);
            this.label1.TabIndex = 3;
            this.label1.Text = "%";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(150, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(15, 15);
            this.label2.TabIndex = 4;
            this.label2.Text = "%";
            // 
            // textBoxInt_All
            // 
            this.textBoxInt_All.BackColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.textBoxInt_All.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxInt_All.Location = new System.Drawing.Point(98, 42);
            this.textBoxInt_All.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxInt_All.MaxLength = 3;
            this.textBoxInt_All.MaxValue = 100;
            this.textBoxInt_All.MinValue = 0;
            this.textBoxInt_All.Name = "textBoxInt_All";
            this.textBoxInt_All.Size = new System.Drawing.Size(46, 18);
            this.textBoxInt_All.TabIndex = 2;
            this.textBoxInt_All.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxInt_All.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxInt_KeyDown);
            this.textBoxInt_All.Leave += new System.EventHandler(this.textBoxInt_Leave);
            // 
            // textBoxInt_Group
            // 
            this.textBoxInt_Group.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxInt_Group.Location = new System.Drawing.Point(15, 45);
            this.textBoxInt_Group.MaxLength = 3;
            this.textBoxInt_Group.MaxValue = 100;
            this.textBoxInt_Group.MinValue = 0;
            this.textBoxInt_Group.Name = "textBoxInt_Group";
            this.textBoxInt_Group.Size = new System.Drawing.Size(43, 18);
            this.textBoxInt_Group.TabIndex = 1;
            this.textBoxInt_Group.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxInt_Group.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxInt_KeyDown);
            this.textBoxInt_Group.Leave += new System.EventHandler(this.textBoxInt_Leave);
            // 
            // TextBoxMp6xVolume
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxInt_All);
            this.Controls.Add(this.textBoxInt_Group);
            this.Controls.Add(this.pictureBox1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "TextBoxMp6xVolume";
            this.Size = new System.Drawing.Size(199, 172);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox1;
        private TextBoxInt textBoxInt_Group;
        private TextBoxInt textBoxInt_All;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
    }
}

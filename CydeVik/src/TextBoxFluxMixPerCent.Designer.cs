namespace CydeVik
{
    partial class TextBoxFluxMixPerCent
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

        private void InitializeComponent()
        {
            this.textBoxInt1 = new TextBoxInt();
            this.SuspendLayout();
            // 
            // textBoxInt1
            // 
            this.textBoxInt1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxInt1.CanBeNegtive = true;
            this.textBoxInt1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.textBoxInt1.Location = new System.Drawing.Point(7, 4);
            this.textBoxInt1.MaxLength = 5;
            this.textBoxInt1.MaxValue = 20000;
            this.textBoxInt1.MinValue = 20;
            this.textBoxInt1.Name = "textBoxInt1";
            this.textBoxInt1.Size = new System.Drawing.Size(45, 18);
            this.textBoxInt1.TabIndex = 0;
            this.textBoxInt1.Text = "20000";
            this.textBoxInt1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBoxInt1.Click += new System.EventHandler(this.textBoxInt1_Click);
            this.textBoxInt1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxInt1_KeyDown);
            this.textBoxInt1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxInt1_KeyUp);
            this.textBoxInt1.Leave += new System.EventHandler(this.textBoxInt1_Leave);
            // 
            // TextBoxFluxMixPerCent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Controls.Add(this.textBoxInt1);
            this.Name = "TextBoxFluxMixPerCent";
            this.Size = new System.Drawing.Size(60, 20);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private TextBoxInt textBoxInt1;
    }
}

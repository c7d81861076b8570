/*
 * Edits a whole-number mix percentage in a TextBoxInt with a "%" label, next to a picture that
 * shows a green image for on and a gray one for off. A commit parses the text, clamps it to the
 * inner box's MinValue..MaxValue (0..100 as set up here) and raises ValueEditedEndEvent with the
 * value alone. Clicking the picture only raises PictureBoxClickedEvent; the host decides what that
 * toggles and reports back by setting EnableInput. AllEnable and EnableInput together decide
 * whether the box accepts input, and turning either one off resets the shown value to 0.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CydeVik.Properties;

namespace CydeVik
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TextBoxMp6xMix : UserControl
    {
        //Fields---------------------------------
        private Color _backColor = Color.FromArgb(45, 45, 45);
        /// <summary>
        /// Gray used for the "%" label whenever input is off.
        /// </summary>
        private Color _disableColor = Color.FromArgb(102, 102, 102);
        private int _percentValueAll = 100;
        /// <summary>
        /// Static, so the two resource images are loaded once and shared by every instance.
        /// </summary>
        private static Image _greenClickImage = Resources.MP6X_Mix_Green;
        private static Image _grayClickImage = Resources.MP6X_Mix_Gray;
        /// <summary>
        /// Outer switch; while it is false the picture is disabled too, so clicks on it stop
        /// raising events.
        /// </summary>
        private bool _bAllEnable = true;
        /// <summary>
        /// Starts false, yet the constructor shows the gray image without disabling the box; the
        /// first EnableInput assignment brings the three parts into line.
        /// </summary>
        private bool _bEnableInput = false;

        private System.ComponentModel.IContainer components = null;
        private TextBoxInt textBoxInt1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox pictureBox1;

        //Events---------------------------------
        public delegate void ValueEditedEnd(Object sender, Int32 valueAll);
        [Browsable(true)]
        public event ValueEditedEnd ValueEditedEndEvent;
        /// <summary>
        /// Carries no state; the control does not change the image on a click.
        /// </summary>
        public delegate void PictureBoxClicked(Object sender);
        [Browsable(true)]
        public event PictureBoxClicked PictureBoxClickedEvent;

        //Method---------------------------------
        public TextBoxMp6xMix()
        {
            InitializeComponent();
            this.BackColor = _backColor;

            this.pictureBox1.BackgroundImageLayout = ImageLayout.Zoom;
            this.pictureBox1.BorderStyle = BorderStyle.None;
            this.pictureBox1.Size = new System.Drawing.Size(24, 24);
            // This layout holds only until the next size change, when OnSizeChanged lays the parts
            // out from the control's height.
            this.pictureBox1.Location = new System.Drawing.Point(0, -1);
            this.pictureBox1.BackgroundImage = _grayClickImage;
            this.pictureBox1.Click += PictureBox1_Click;

            this.textBoxInt1.BackColor = _backColor;
            this.textBoxInt1.Location = new System.Drawing.Point(24, 1);
            this.textBoxInt1.Width = 20;
            // Turns off the box's keyboard shortcuts, such as Ctrl+V paste.
            this.textBoxInt1.ShortcutsEnabled = false;

            this.label2.BackColor = _backColor;

            this.Click += TextBoxMp6xMainVolume_Click;
            this.label2.Click += Label2_Click;
        }

        private void PictureBox1_Click(object sender, EventArgs e)
        {
            if (PictureBoxClickedEvent != null)
            {
                PictureBoxClickedEvent(this);
            }
        }

        private void Label2_Click(object sender, EventArgs e)
        {
            this.textBoxInt1.Focus();
            this.textBoxInt1.SelectAll();
        }

        private void TextBoxMp6xMainVolume_Click(object sender, EventArgs e)
        {
            this.textBoxInt1.Focus();
            this.textBoxInt1.SelectAll();
        }

        public Int32 PercentValueAll
        {
            get
            {
                return _percentValueAll;
            }
            set
            {
                // Updates only the field and the text, with no clamping and no event, so the 0
                // written when input is switched off is not reported.
                _percentValueAll = value;
                this.textBoxInt1.Text = _percentValueAll.ToString();
            }
        }
        public Boolean EnableInput
        {
            get
            {
                return _bEnableInput;
            }
            set
            {
                _bEnableInput = value;

                // Input opens only when both switches are on; otherwise the value is shown as 0
                // and the box is locked.
                if (_bEnableInput && _bAllEnable)
                {
                    this.pictureBox1.BackgroundImage = _greenClickImage;
                    this.textBoxInt1.Enabled = true;
                    this.label2.ForeColor = this.textBoxInt1.ForeColor;
                }
                else
                {
                    this.PercentValueAll = 0;
                    this.pictureBox1.BackgroundImage = _grayClickImage;
                    this.textBoxInt1.Enabled = false;
                    this.label2.ForeColor = _disableColor;
                }
            }
        }

        public Boolean AllEnable
        {
            get
            {
                return _bAllEnable;
            }
            set
            {
                _bAllEnable = value;

                // Turning this off zeroes and locks everything, the picture included.
                if (!_bAllEnable)
                {
                    this.PercentValueAll = 0;
                    this.pictureBox1.BackgroundImage = _grayClickImage;
                    this.pictureBox1.Enabled = false;
                    this.textBoxInt1.Enabled = false;
                    this.label2.ForeColor = _disableColor;
                }
                else
                {
                    // Re-enables the picture and the box regardless of EnableInput, and leaves the
                    // gray image and label color as they were; assign EnableInput afterwards to
                    // bring them back in line.
                    this.pictureBox1.Enabled = true;
                    this.textBoxInt1.Enabled = true;
                }
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Lays the parts out from the height. For an 89x24 control the picture is 24x24 at the
            // left, the box starts at x 29 and the "%" label at x 72.
            this.pictureBox1.Size = new System.Drawing.Size(this.Height, this.Height);
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.textBoxInt1.Location = new System.Drawing.Point(this.Height + 5, 4);
            this.label2.Location = new System.Drawing.Point(this.Width - 17, 4);
        }
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            this.textBoxInt1.Font = this.Font;
            this.label2.Font = this.Font;
        }
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            this.textBoxInt1.ForeColor = this.ForeColor;
            this.label2.ForeColor = this.ForeColor;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.Style &= ~0x02000000;
                return cp;
            }

        }

        private void getRightValueAndSendEvent(bool sendToDsp)
        {
            try
            {
                // Empty or non-numeric text, or a number too big for Int32, throws and ends in the
                // catch as MinValue. "150" parses and is clamped to 100.
                _percentValueAll = Convert.ToInt32(this.textBoxInt1.Text);

                if (_percentValueAll >= this.textBoxInt1.MaxValue)
                {
                    _percentValueAll = this.textBoxInt1.MaxValue;
                }
                else if (_percentValueAll < this.textBoxInt1.MinValue)
                {
                    _percentValueAll = this.textBoxInt1.MinValue;
                }
            }
            catch
            {
                _percentValueAll = this.textBoxInt1.MinValue;
            }

            // Rewrites the text so it shows the clamped value.
            this.textBoxInt1.Text = _percentValueAll.ToString();

            if (ValueEditedEndEvent != null)
            {
                ValueEditedEndEvent(this, this._percentValueAll);
            }
        }

        /// <summary>
        /// Up and Down only move the field and the text, with no clamping or report, so a held key
        /// can pass the limits: 99 held up shows 100, 101, 102. The release in textBoxInt1_KeyUp
        /// then clamps to 100 and reports once. Steps start from the shown text when it is a number,
        /// so unsaved typing counts.
        /// </summary>
        private void textBoxInt_KeyDown(Object sender, KeyEventArgs e)
        {
            int shown;
            if ((e.KeyCode == Keys.Up || e.KeyCode == Keys.Down) && int.TryParse(textBoxInt1.Text, out shown))
            {
                _percentValueAll = shown;
            }
            if (e.KeyCode == Keys.Enter)
            {
                getRightValueAndSendEvent(true);
            }
            else if (e.KeyCode == Keys.Up)
            {
                _percentValueAll += 1;
                this.textBoxInt1.Text = _percentValueAll.ToString();
            }
            else if (e.KeyCode == Keys.Down)
            {
                _percentValueAll -= 1;
                this.textBoxInt1.Text = _percentValueAll.ToString();
            }
        }

        /// <summary>
        /// Focus loss commits, so tabbing away also reports the value.
        /// </summary>
        private void textBoxInt_Leave(object sender, EventArgs e)
        {
            getRightValueAndSendEvent(true);
        }

        private void textBoxInt1_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
            {
                getRightValueAndSendEvent(true);
            }
        }

        private void textBoxInt1_MouseDown(object sender, MouseEventArgs e)
        {
        }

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
            this.label2 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.textBoxInt1 = new TextBoxInt();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(68, 1);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(15, 15);
            this.label2.TabIndex = 4;
            this.label2.Text = "%";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(4, 22);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(43, 24);
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // textBoxInt1
            // 
            this.textBoxInt1.BackColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.textBoxInt1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxInt1.CanBeNegtive = true;
            this.textBoxInt1.Location = new System.Drawing.Point(23, 0);
            this.textBoxInt1.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxInt1.MaxLength = 3;
            this.textBoxInt1.MaxValue = 100;
            this.textBoxInt1.MinValue = 0;
            this.textBoxInt1.Name = "textBoxInt1";
            this.textBoxInt1.Size = new System.Drawing.Size(46, 18);
            this.textBoxInt1.TabIndex = 2;
            this.textBoxInt1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxInt1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxInt_KeyDown);
            this.textBoxInt1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxInt1_KeyUp);
            this.textBoxInt1.Leave += new System.EventHandler(this.textBoxInt_Leave);
            this.textBoxInt1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.textBoxInt1_MouseDown);
            // 
            // TextBoxMp6xMix
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxInt1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "TextBoxMp6xMix";
            this.Size = new System.Drawing.Size(89, 72);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

/*
 * Edits a whole-number main volume percentage in a TextBoxInt followed by a "%" label. The
 * accepted range comes from the inner box's MinValue and MaxValue (0..100 as set up here). Enter,
 * focus loss and releasing Up or Down commit by parsing, clamping and reporting through
 * ValueEditedEndEvent with sendToDsp true. Each Up or Down press steps by 1 and reports at once
 * with sendToDsp false. Assigning PercentValueAll only updates the text and raises nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CydeVik
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TextBoxMp6xMainVolume : UserControl
    {
        //Fields---------------------------------
        private Int32 _percentValueAll = 100;
        /// <summary>
        /// Returned by the SetBackColor getter; it stays Black until that property is assigned,
        /// even though the constructor paints the control gray.
        /// </summary>
        private Color _setBackColor = Color.Black;

        private System.ComponentModel.IContainer components = null;
        private TextBoxInt textBoxInt1;
        private System.Windows.Forms.Label label2;

        //Events---------------------------------
        public delegate void ValueEditedEnd(Object sender, Int32 valueAll, bool sendToDsp);
        [Browsable(true)]
        public event ValueEditedEnd ValueEditedEndEvent;

        //Method---------------------------------
        public TextBoxMp6xMainVolume()
        {
            InitializeComponent();
            this.BackColor = Color.FromArgb(38, 38, 38);

            this.textBoxInt1.BackColor = Color.FromArgb(38, 38, 38);
            // Replaces the designer layout so the box and the "%" label sit side by side from the
            // left edge.
            this.textBoxInt1.Location = new System.Drawing.Point(0, 1);
            this.textBoxInt1.Width = 17;

            this.label2.BackColor = Color.FromArgb(38, 38, 38);
            this.label2.Location = new System.Drawing.Point(17, 1);

            this.Click += TextBoxMp6xMainVolume_Click;
            this.label2.Click += Label2_Click;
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
                _percentValueAll = value;

                // No clamping and no event here; an out-of-range value is shown as given until the
                // next commit.
                this.textBoxInt1.Text = _percentValueAll.ToString();
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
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

        public Color SetBackColor
        {
            get
            {
                return _setBackColor;
            }
            set
            {
                // Applies one color to the box, the label and the control so they read as a single
                // field.
                _setBackColor = value;
                this.textBoxInt1.BackColor = _setBackColor;
                this.label2.BackColor = _setBackColor;
                this.BackColor = _setBackColor;
            }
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
                // Empty, non-numeric or Int32-overflowing text throws and falls back to MinValue;
                // "250" is clamped to 100.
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

            this.textBoxInt1.Text = _percentValueAll.ToString();

            if (ValueEditedEndEvent != null)
            {
                ValueEditedEndEvent(this, this._percentValueAll, sendToDsp);
            }
        }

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
                // Steps from the shown text when it is a number. At 100, Up shows 101, and
                // the commit clamps it back to 100 and still reports it with sendToDsp false.
                _percentValueAll += 1;
                this.textBoxInt1.Text = _percentValueAll.ToString();
                getRightValueAndSendEvent(false);
            }
            else if (e.KeyCode == Keys.Down)
            {
                _percentValueAll -= 1;
                this.textBoxInt1.Text = _percentValueAll.ToString();
                getRightValueAndSendEvent(false);
            }
        }

        private void textBoxInt_Leave(object sender, EventArgs e)
        {
            getRightValueAndSendEvent(true);
        }

        /// <summary>
        /// The key release repeats the commit with sendToDsp true, so one press yields a false
        /// report and then a true one.
        /// </summary>
        private void textBoxInt1_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
            {
                getRightValueAndSendEvent(true);
            }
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
            this.textBoxInt1 = new TextBoxInt();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(46, 1);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(15, 15);
            this.label2.TabIndex = 4;
            this.label2.Text = "%";
            // 
            // textBoxInt1
            // 
            this.textBoxInt1.BackColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.textBoxInt1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxInt1.CanBeNegtive = true;
            this.textBoxInt1.Location = new System.Drawing.Point(0, 0);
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
            // 
            // TextBoxMp6xMainVolume
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxInt1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "TextBoxMp6xMainVolume";
            this.Size = new System.Drawing.Size(89, 72);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

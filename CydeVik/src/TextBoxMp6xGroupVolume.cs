/*
 * Edits a decibel gain as a one-decimal number between adjustable limits, in a borderless text box
 * followed by a "dB" label. Keystrokes are filtered as they are typed. A commit step parses the
 * text, clamps it to MinValue..MaxValue, rewrites it with one decimal and raises
 * ValueEditedEndEvent. Enter and leaving the box commit with sendToDsp true. Each Up or Down press
 * steps by 0.1 and commits with false, and the key release commits again with true. Setting
 * GroupValue only updates the text and raises nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace CydeVik
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TextBoxMp6xGroupVolume : UserControl
    {
        //Fields---------------------------------
        private Color _disableColor = Color.FromArgb(102, 102, 102);
        private bool _enable = true;
        /// <summary>
        /// Holds the last committed or assigned value; it is clamped only when a commit runs, so
        /// the default of 100 stays until then.
        /// </summary>
        private double _groupValue = 100;
        private double _maxValue = 6;
        private double _minValue = -6;

        /// <summary>
        /// Set when the text box gains focus and cleared on the next mouse release, so only the
        /// click that gave focus reselects the whole text.
        /// </summary>
        private bool _justFocused = false;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox1;

        //Events---------------------------------
        public delegate void ValueEditedEnd(Object sender, Double valueGroup, bool sendToDsp);
        [Browsable(true)]
        public event ValueEditedEnd ValueEditedEndEvent;

        //Method---------------------------------
        public TextBoxMp6xGroupVolume()
        {
            InitializeComponent();
            BackColor = Color.FromArgb(38, 38, 38);

            // These positions and this width replace the ones set in InitializeComponent.
            this.textBox1.BackColor = Color.FromArgb(38, 38, 38);
            this.textBox1.Location = new System.Drawing.Point(0, 1);
            this.textBox1.Width = 19;
            this.textBox1.GotFocus += TextBox1_GotFocus;
            this.textBox1.MouseUp += TextBox1_MouseUp;

            this.label1.BackColor = Color.FromArgb(38, 38, 38);
            this.label1.Location = new System.Drawing.Point(17, 1);

            this.Click += TextBoxMp6xGroupVolume_Click;
            this.label1.Click += Label1_Click;
        }

        public Boolean SetEnable
        {
            get
            {
                return _enable;
            }
            set
            {
                _enable = value;

                if (_enable)
                {
                    this.textBox1.Enabled = true;
                    // Enabling restores the label to the control's own ForeColor; disabling paints
                    // it with the fixed gray instead.
                    this.label1.ForeColor = this.ForeColor;
                }
                else
                {
                    this.textBox1.Enabled = false;
                    this.label1.ForeColor = _disableColor;
                }
            }
        }

        public Double GroupValue
        {
            get
            {
                return _groupValue;
            }
            set
            {
                _groupValue = value;
                // Shows the value with one decimal, e.g. -3 becomes "-3.0", without clamping or
                // raising the event.
                this.textBox1.Text = _groupValue.ToString("F1", CultureInfo.InvariantCulture);
            }
        }

        public Double MaxValue
        {
            get
            {
                return _maxValue;
            }
            set
            {
                // Only stored; the current value is not rechecked until the next commit.
                _maxValue = value;
            }
        }

        public Double MinValue
        {
            get
            {
                return _minValue;
            }
            set
            {
                _minValue = value;
            }
        }

        private void Label1_Click(object sender, EventArgs e)
        {
            this.textBox1.Focus();
            this.textBox1.SelectAll();
        }

        private void TextBoxMp6xGroupVolume_Click(object sender, EventArgs e)
        {
            this.textBox1.Focus();
            this.textBox1.SelectAll();
        }

        private void TextBox1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A click that gives focus places the caret after GotFocus has selected
                // everything, so the selection is redone on that first release.
                if (_justFocused)
                {
                    this.textBox1.SelectAll();
                }
            }
            _justFocused = false;
        }

        private void TextBox1_GotFocus(object sender, EventArgs e)
        {
            _justFocused = true;
            this.textBox1.SelectAll();

        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
        }
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            this.textBox1.Font = this.Font;
            this.label1.Font = this.Font;
        }
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            this.textBox1.ForeColor = this.ForeColor;
            if (_enable)
            {
                this.label1.ForeColor = this.ForeColor;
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
                // Parses with the invariant number format; an empty box or a lone "-"
                // throws and falls back to 0 in the catch, which skips the range check.
                _groupValue = Convert.ToDouble(this.textBox1.Text, CultureInfo.InvariantCulture);

                // With the default limits, "7.3" clamps to 6 and "-9" clamps to -6.
                if (_groupValue > _maxValue)
                {
                    _groupValue = _maxValue;
                }
                else if (_groupValue < _minValue)
                {
                    _groupValue = _minValue;
                }
            }
            catch
            {
                _groupValue = 0;
            }

            this.textBox1.Text = _groupValue.ToString("F1", CultureInfo.InvariantCulture);

            // Raised on every commit, whether or not the value changed.
            if (ValueEditedEndEvent != null)
            {
                ValueEditedEndEvent(this, _groupValue, sendToDsp);
            }
        }

        /// <summary>
        /// Enter commits and leaves the box focused with its text selected for the next entry. Up
        /// and Down step from the typed text when it is a number, else from the stored value:
        /// with 5.0 stored and "5.5" typed, Up gives 5.6.
        /// </summary>
        private void textBoxInt_KeyDown(Object sender, KeyEventArgs e)
        {
            double shown;
            if ((e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
                && double.TryParse(textBox1.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out shown))
            {
                _groupValue = shown;
            }
            if (e.KeyCode == Keys.Enter)
            {
                getRightValueAndSendEvent(true);
                this.textBox1.Focus();
                this.textBox1.SelectAll();
            }
            else if (e.KeyCode == Keys.Up)
            {
                _groupValue += 0.1;
                // Full-precision text is written first because the commit reads the value back
                // from the box.
                this.textBox1.Text = _groupValue.ToString(CultureInfo.InvariantCulture);
                // Held keys repeat KeyDown, so each repeat clamps and reports; at 5.9 with a
                // maximum of 6, two presses give 6.0 and then 6.1, which is clamped back to 6.0.
                getRightValueAndSendEvent(false);
            }
            else if (e.KeyCode == Keys.Down)
            {
                _groupValue -= 0.1;
                this.textBox1.Text = _groupValue.ToString(CultureInfo.InvariantCulture);
                getRightValueAndSendEvent(false);
            }
        }

        private void textBoxInt_Leave(object sender, EventArgs e)
        {
            getRightValueAndSendEvent(true);
        }

        /// <summary>
        /// Releasing a step key commits the current value once more, this time with sendToDsp true.
        /// </summary>
        private void textBox1_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
            {
                getRightValueAndSendEvent(true);
            }
        }

        private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits, backspace (char 8), '-' and '.' get through; every other character is
            // swallowed.
            if ((e.KeyChar >= '0' && e.KeyChar <= '9') || e.KeyChar == 8 || e.KeyChar == '-' || e.KeyChar == '.')
            { }
            else
            {
                e.Handled = true;
                return;
            }

            // A second decimal point is refused whenever the text already holds one, even if that
            // point is inside a selection that typing would replace.
            if (e.KeyChar == '.' && textBox1.Text.Contains(".") == true)
            {
                e.Handled = true;
                return;
            }

            // A minus sign is accepted only with the caret at position 0, and only when the text
            // has none yet or is fully selected. With the caret at 0 in "3.5" it gives "-3.5",
            // while typing '-' after "3" is refused.
            if (e.KeyChar == '-')
            {
                bool Handled = false;

                if (textBox1.Text.Contains("-") == true && textBox1.SelectedText.Length != textBox1.Text.Length)
                {
                    Handled = true;
                }
                else
                {
                    if (textBox1.SelectionStart != 0)
                    {
                        Handled = true;
                    }
                }

                if (Handled)
                {
                    e.Handled = true;
                    return;
                }
            }

            return;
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
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(53, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(23, 15);
            this.label1.TabIndex = 4;
            this.label1.Text = "dB";
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.Location = new System.Drawing.Point(4, 4);
            this.textBox1.Margin = new System.Windows.Forms.Padding(0);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(46, 18);
            this.textBox1.TabIndex = 5;
            this.textBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxInt_KeyDown);
            this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
            this.textBox1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyUp);
            this.textBox1.Leave += new System.EventHandler(this.textBoxInt_Leave);
            // 
            // TextBoxMp6xGroupVolume
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "TextBoxMp6xGroupVolume";
            this.Size = new System.Drawing.Size(89, 72);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

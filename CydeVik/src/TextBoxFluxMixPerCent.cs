/*
 * Wraps a TextBoxInt and turns its edits into a clamped integer reported through
 * ValueEditedEndEvent. Pressing Return or leaving the box reports the value with sendToDsp true.
 * Up and Down step it by one and report false on each press, then true when the key is released.
 * getRightValueAndSendEvent does the parsing, the clamping to MinValue–MaxValue and the text
 * rewrite for every path, and does nothing while the control is disabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CydeVik
{
    public partial class TextBoxFluxMixPerCent : UserControl
    {
        /// <summary>
        /// sendToDsp is false for each arrow step and true when an edit is finished.
        /// </summary>
        public delegate void ValueEditedEnd(object sender, int value, bool sendToDsp);

        public event ValueEditedEnd ValueEditedEndEvent;


        int _minValue = 0;

        /// <summary>
        /// While false, click focusing and getRightValueAndSendEvent do nothing as well.
        /// </summary>
        public bool SetEnable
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
                    textBoxInt1.Enabled = true;
                }
                else
                {
                    textBoxInt1.Enabled = false;
                }
            }
        }

        public Color SetBackColor
        {
            get
            {
                return _setBackColor;
            }
            set
            {
                _setBackColor = value;
                textBoxInt1.BackColor = _setBackColor;
                this.BackColor = _setBackColor;
            }
        }

        public bool FocusedStatus
        {
            get
            {
                return textBoxInt1.Focused;
            }
        }

        Color _disableColor = Color.FromArgb(102, 102, 102);
        bool _enable = true;
        Color _setBackColor = Color.Black;
        Color _textColor = Color.White;


        public Color TextColor
        {
            get
            {
                return _textColor;
            }
            set
            {
                _textColor = value;
                textBoxInt1.ForeColor = _textColor;
            }
        }

        int _setValue = 100;
        int _maxValue = 20000;
        /// <summary>
        /// Sets the value and its text without clamping and without raising the event.
        /// </summary>
        public int SetValue
        {
            get
            {
                return _setValue;
            }
            set
            {
                _setValue = value;
                textBoxInt1.Text = _setValue.ToString();
            }
        }

        /// <summary>
        /// Used only for clamping in getRightValueAndSendEvent; the inner box keeps the limits the
        /// constructor gave it.
        /// </summary>
        public int MinValue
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

        public int MaxValue
        {
            get
            {
                return _maxValue;
            }
            set
            {
                _maxValue = value;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // The inner box fills the control, offset 2 px down.
            textBoxInt1.Size = new Size(this.Width, this.Height);
            textBoxInt1.Location = new Point(0, 2);
        }

        public TextBoxFluxMixPerCent()
        {
            InitializeComponent();
            this.Click += new EventHandler(TextBoxMp6xFreq_Click);
            textBoxInt1.TextAlign = HorizontalAlignment.Center;

            // Replaces the designer's 20–20000 limits on the inner box with the initial 0 and
            // 20000.
            textBoxInt1.MinValue = _minValue;
            textBoxInt1.MaxValue = _maxValue;
        }

        private void Label1_Click(object sender, EventArgs e)
        {
            if (!textBoxInt1.Focused)
            {
                textBoxInt1.Focus();
                textBoxInt1.SelectAll();
                OnClick(e);
            }
        }

        /// <summary>
        /// A click on the control's own area focuses the inner box and selects its text if the box
        /// was not already focused.
        /// </summary>
        private void TextBoxMp6xFreq_Click(object sender, System.EventArgs e)
        {
            if (!_enable)
            {
                return;
            }
            if (!textBoxInt1.Focused)
            {
                textBoxInt1.Focus();
                textBoxInt1.SelectAll();
            }
        }




        //为了解决 控件显示闪烁而修改的
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.Style &= ~0x02000000; // Turn off WS_CLIPCHILDREN  
                return cp;
            }
        }
        void getRightValueAndSendEvent(bool sendToDsp)
        {
            if (!_enable)
            {
                return;
            }
            try
            {
                // With limits 0–20000, the text "25000" becomes 20000, and the box is rewritten to
                // show it.
                _setValue = Convert.ToInt32(textBoxInt1.Text);
                if (_setValue > _maxValue)
                {
                    _setValue = _maxValue;
                }
                else if (_setValue < _minValue)
                {
                    _setValue = _minValue;
                }

                textBoxInt1.Text = _setValue.ToString();
            }
            catch
            {
                // Text that is empty, non-numeric or outside the Int32 range falls back to
                // MinValue, and the text is left as typed.
                _setValue = _minValue;
            }

            if (ValueEditedEndEvent != null)
            {
                ValueEditedEndEvent(this, _setValue, sendToDsp);
            }
        }

        private void textBoxInt1_Leave(object sender, System.EventArgs e)
        {
            getRightValueAndSendEvent(true);
        }

        private void textBoxInt1_Click(object sender, System.EventArgs e)
        {
            OnClick(e);
        }

        private void textBoxInt1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            int shown;
            if ((e.KeyCode == System.Windows.Forms.Keys.Up || e.KeyCode == System.Windows.Forms.Keys.Down)
                && int.TryParse(textBoxInt1.Text, out shown))
            {
                _setValue = shown;
            }
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                getRightValueAndSendEvent(true);
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.Up)
            {
                // Stepping past a limit, such as Up at 20000, gives 20001, which the clamp brings
                // back to 20000.
                _setValue++;
                textBoxInt1.Text = _setValue.ToString();
                getRightValueAndSendEvent(false);
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.Down)
            {
                _setValue--;
                textBoxInt1.Text = _setValue.ToString();
                getRightValueAndSendEvent(false);
            }
        }

        private void textBoxInt1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Releasing an arrow key reports the final stepped value with sendToDsp true.
            if (e.KeyCode == System.Windows.Forms.Keys.Down || e.KeyCode == System.Windows.Forms.Keys.Up)
            {
                getRightValueAndSendEvent(true);
            }
        }

     



    }
}

/*
 * Wraps one ComboBoxFlux that fills the control and passes colours, font, size, items and
 * highlighting on to it. Its SelectedIndexChanged is relayed as SelectedIndexChangedEvent with the
 * new index. The one change caused by writing SelectedIndex here is swallowed by a flag. Opening
 * the list is relayed as ComboDropDownEvent with this wrapper as sender, and AllowKey can stop Up
 * and Down from changing the choice.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CydeVik
{
    public class ComboxBoxFluxFilter : UserControl
    {
        public delegate void SelectedIndexChanged(object sender, int index);

        public event SelectedIndexChanged SelectedIndexChangedEvent;

        public delegate void ComboDropDown(object sender);

        public event ComboDropDown ComboDropDownEvent;

        private IContainer components;
        private ComboBoxFlux comboBoxFlux1;

        public void BNotShowSelectedIndex(bool showOrNot, string strToShow)
        {
            comboBoxFlux1.BNotShowSelectedIndex(showOrNot, strToShow);
        }

        public bool FocusedStatus
        {
            get
            {
                return comboBoxFlux1.Focused;
            }
        }
        
        private bool _allowKey = true;
        public bool AllowKey
        {
            set { _allowKey = value; }
        }

        /// <summary>
        /// Cleared just before an index is written from code and set again in the change handler,
        /// so the change that write causes is not relayed.
        /// </summary>
        private bool _allowEvent = true;

        public int SelectedIndex
        {
            get
            {
                return comboBoxFlux1.SelectedIndex;
            }

            set
            {
                // Writing the current index raises no change event, so clearing the flag here
                // would leave it false and swallow the next user choice instead.
                if (comboBoxFlux1.SelectedIndex == value)
                {
                    //same index, nothing to change
                    return;
                }

                _allowEvent = false;
                comboBoxFlux1.SelectedIndex = value;
            }
        }

        public ComboxBoxFluxFilter()
        {
            InitializeComponent();
            // The button settings follow InitializeComponent because comboBoxFlux1 is only created
            // there.
            comboBoxFlux1.SetButtonLeftShift(3);
            comboBoxFlux1.SetButtonAreaWidthScale(12);
            comboBoxFlux1.SetButtonScale(5, 4);

            comboBoxFlux1.DropDown += ComboBoxM1_DropDown;
        }

        private void ComboBoxM1_DropDown(object sender, EventArgs e)
        {
            if (ComboDropDownEvent != null)
            {
                ComboDropDownEvent(this);
            }
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            comboBoxFlux1.BackColor = this.BackColor;
            base.OnBackColorChanged(e);
        }
        protected override void OnForeColorChanged(EventArgs e)
        {
            comboBoxFlux1.ForeColor = this.ForeColor;
            base.OnForeColorChanged(e);
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            // Keeps the inner selector the same size as this control, with the designer's origin
            // of (0, 0).
            comboBoxFlux1.Width = this.Size.Width;
            comboBoxFlux1.Height = this.Size.Height;

            base.OnSizeChanged(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            comboBoxFlux1.Font = this.Font;

            base.OnFontChanged(e);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams; 
                cp.Style &= ~0x02000000;  // Turn off WS_CLIPCHILDREN 
                return cp;
            }
        }

        public void SetComboBoxItem(string[] strList)
        {
            comboBoxFlux1.Items.Clear();

            // Strings are added in array order, so an item's index equals its position in strList.
            foreach (string str in strList)
            {
                comboBoxFlux1.Items.Add(str);
            }
        }

        public void SetHighLightArray(bool bHighLight, int[] indexArray, Color hightLightColor)
        {
            comboBoxFlux1.SetHighLightArray(bHighLight, indexArray, hightLightColor);
        }

        private void comboBoxFlux1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectedIndexChangedEvent != null || !_allowEvent)
            {
                if(_allowEvent)
                {
                    // The cast holds because ComboBoxFlux derives from ComboBoxM.
                    SelectedIndexChangedEvent(this, ((ComboBoxM)sender).SelectedIndex);
                }
                else
                {
                    // Uses up the suppression for this one change from code and turns relaying
                    // back on for later ones.
                    _allowEvent = true;
                    return;
                }
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (!_allowKey)
            {
                // Only the bare arrow keys match; with a modifier held, keyData differs and the
                // key passes on. Returning true marks the key handled, so the inner selector never
                // sees it.
                if (keyData == Keys.Up || keyData == Keys.Down)
                {
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.comboBoxFlux1 = new CydeVik.ComboBoxFlux();
            this.SuspendLayout();
            // 
            // comboBoxFlux1
            // 
            this.comboBoxFlux1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFlux1.FormattingEnabled = true;
            this.comboBoxFlux1.Location = new System.Drawing.Point(0, 0);
            this.comboBoxFlux1.Margin = new System.Windows.Forms.Padding(0);
            this.comboBoxFlux1.Name = "comboBoxFlux1";
            this.comboBoxFlux1.Size = new System.Drawing.Size(121, 28);
            this.comboBoxFlux1.TabIndex = 0;
            this.comboBoxFlux1.SelectedIndexChanged += new System.EventHandler(this.comboBoxFlux1_SelectedIndexChanged);
            // 
            // ComboxBoxFluxFilter
            // 
            this.Controls.Add(this.comboBoxFlux1);
            this.Name = "ComboxBoxFluxFilter";
            this.ResumeLayout(false);
        }
    }
}

/*
 * Hosts one ComboBoxM sized to this control, mirrors its colours, font and size onto it, and
 * passes item lists and highlight settings straight through. User changes of the inner choice come
 * out as SelectedIndexChangedEvent with the new index. An index set through this class's
 * SelectedIndex is kept quiet by a one-shot flag. Drop-down openings become ComboDropDownEvent
 * sent from this wrapper, and ProcessCmdKey can block Up and Down when AllowKey is false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CydeVik
{
    public class ComboxBoxMp6x : UserControl
    {
        public delegate void SelectedIndexChanged(object sender, int index);

        public event SelectedIndexChanged SelectedIndexChangedEvent;

        public delegate void ComboDropDown(object sender);

        public event ComboDropDown ComboDropDownEvent;

        private IContainer components;
        private ComboBoxM comboBoxM1;

        public void BNotShowSelectedIndex(bool showOrNot, string strToShow)
        {
            comboBoxM1.BNotShowSelectedIndex(showOrNot, strToShow);
        }

        public bool FocusedStatus
        {
            get
            {
                return comboBoxM1.Focused;
            }
        }
        
        private bool _allowKey = true;
        public bool AllowKey
        {
            set { _allowKey = value; }
        }

        /// <summary>
        /// False only between a SelectedIndex write from code and the change event that write
        /// causes, which the handler then skips.
        /// </summary>
        private bool _allowEvent = true;

        public int SelectedIndex
        {
            get
            {
                return comboBoxM1.SelectedIndex;
            }

            set
            {
                // An equal index fires no change event, so clearing the flag here would mute the
                // next choice the user makes.
                if (comboBoxM1.SelectedIndex == value)
                {
                    //same index, nothing to change
                    return;
                }

                _allowEvent = false;
                comboBoxM1.SelectedIndex = value;
            }
        }

        public ComboxBoxMp6x()
        {
            InitializeComponent();
            // Called after InitializeComponent, which is where comboBoxM1 is created.
            comboBoxM1.SetButtonLeftShift(3);
            comboBoxM1.SetButtonAreaWidthScale(12);
            comboBoxM1.SetButtonScale(5, 4);

            comboBoxM1.DropDown += ComboBoxM1_DropDown;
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
            comboBoxM1.BackColor = this.BackColor;
            base.OnBackColorChanged(e);
        }
        protected override void OnForeColorChanged(EventArgs e)
        {
            comboBoxM1.ForeColor = this.ForeColor;
            base.OnForeColorChanged(e);
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            // Only width and height follow; the designer's offset of (0, -2) stays, so the inner
            // selector starts two pixels above this control's top edge.
            comboBoxM1.Width = this.Size.Width;
            comboBoxM1.Height = this.Size.Height;

            base.OnSizeChanged(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            comboBoxM1.Font = this.Font;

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
            // Clear drops the two sample entries the designer adds, so only the given strings
            // remain, in array order.
            comboBoxM1.Items.Clear();

            foreach (string str in strList)
            {
                comboBoxM1.Items.Add(str);
            }
        }

        public void SetHighLightArray(bool bHighLight, int[] indexArray, Color hightLightColor)
        {
            comboBoxM1.SetHighLightArray(bHighLight, indexArray, hightLightColor);
        }

        private void comboBoxM1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectedIndexChangedEvent != null || !_allowEvent)
            {
                if(_allowEvent)
                {
                    // The sender is comboBoxM1, the only control wired to this handler.
                    SelectedIndexChangedEvent(this, ((ComboBoxM)sender).SelectedIndex);
                }
                else
                {
                    // Re-arms relaying once the single change from code has been skipped.
                    _allowEvent = true;
                    return;
                }
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (!_allowKey)
            {
                // Only the unmodified arrow keys are matched; returning true reports them handled
                // so the choice cannot move by keyboard.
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
            this.comboBoxM1 = new CydeVik.ComboBoxM();
            this.SuspendLayout();
            // 
            // comboBoxM1
            // 
            this.comboBoxM1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxM1.FormattingEnabled = true;
            this.comboBoxM1.Items.AddRange(new object[] {
            "Link",
            "But"});
            this.comboBoxM1.Location = new System.Drawing.Point(0, -2);
            this.comboBoxM1.Margin = new System.Windows.Forms.Padding(0);
            this.comboBoxM1.Name = "comboBoxM1";
            this.comboBoxM1.Size = new System.Drawing.Size(280, 28);
            this.comboBoxM1.TabIndex = 0;
            this.comboBoxM1.SelectedIndexChanged += new System.EventHandler(this.comboBoxM1_SelectedIndexChanged);
            // 
            // ComboxBoxMp6x
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxM1);
            this.Name = "ComboxBoxMp6x";
            this.Size = new System.Drawing.Size(352, 150);
            this.ResumeLayout(false);
        }
    }
}

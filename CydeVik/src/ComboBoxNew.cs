/*
 * Draws a selector from a label that shows the current text and a picture box that holds the
 * arrow, over an optional stretched background image. It keeps its own list of strings, and
 * setting SelectedIndex copies one of them, or a fixed caption, into the label. A click only
 * raises ComboDropDownEvent, so a listener must show the choices and write the chosen index back.
 * Every resize redoes the layout and pins the arrow to the right edge.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CydeVik
{
    public class ComboBoxNew : UserControl
    {
        public delegate void ComboDropDown(object sender);

        public event ComboDropDown ComboDropDownEvent;

        private IContainer components;
        private PictureBox pictureBox1;
        private Label label1;

        /// <summary>
        /// Read only when SetEnable(false) runs, so changing it while already disabled leaves the
        /// label colour as it was until the next disable.
        /// </summary>
        private Color _disableColor = Color.FromArgb(102, 102, 102);
        
        public Color DisableColor
        {
            get { return _disableColor; }
            set { _disableColor = value; }
        }

        private bool _enable = true;
        public bool SetEnable
        {
            get { return _enable; }
            set
            {
                _enable = value;
                if(_enable)
                {
                    pictureBox1.Enabled = true;
                    // Re-enabling takes the control's ForeColor, not the grey the constructor gave
                    // the label.
                    label1.ForeColor = this.ForeColor;
                }
                else
                {
                    pictureBox1.Enabled = false;
                    label1.ForeColor = _disableColor;
                }
            }
        }

        public void SetArrowImage(Image imgArrow, int arrowW, int arrowH, int posX, int posY)
        {
            pictureBox1.Size = new Size(arrowW, arrowH);
            pictureBox1.Image = imgArrow;

            // This position holds only until the next resize, which moves the arrow to x = Width -
            // arrowW, y = 0.
            pictureBox1.Location = new Point(posX, posY);
        }

        public void SetBackImage(Image imgBack)
        {
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.BackgroundImage = imgBack;
        }

        private int _selectIndex;
        public int SelectedIndex
        {
            get
            {
                return _selectIndex;
            }

            set
            {
                _selectIndex = value;
                // In fixed-caption mode the index is still stored, but the label keeps that
                // caption.
                if (_bNotShowSelectIndex)
                {
                    label1.Text = _strToShow;
                }
                else
                {
                    // There is no bounds check: an index below 0 or at or past the list count
                    // makes the ArrayList indexer throw ArgumentOutOfRangeException after
                    // _selectIndex is already stored.
                    label1.Text = _strComboList[value].ToString();
                }
            }
        }

        private ArrayList _strComboList = new ArrayList();
        /// <summary>
        /// Returns the internal list itself, so edits made by callers change what SelectedIndex
        /// displays.
        /// </summary>
        public ArrayList StrComboList
        {
            get { return _strComboList; }
        }

        public ComboBoxNew()
        {
            InitializeComponent();
            BorderStyle = BorderStyle.None;

            pictureBox1.Size = new Size(10, 9);
            pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox1.Image = CydeVik.Properties.Resources.ComboArrow;

            label1.ForeColor = Color.FromArgb(204, 204, 204);
            label1.TextAlign = ContentAlignment.MiddleLeft;

            // All three surfaces share one handler, so a click anywhere on the control raises the
            // same drop-down event.
            pictureBox1.Click += ThisItemBeen_Click;
            label1.Click += ThisItemBeen_Click;
            this.Click += ThisItemBeen_Click;
        }
        
        private void ThisItemBeen_Click(object sender, EventArgs e)
        {
            if (!_enable)
            {
                return;
            }
            if(ComboDropDownEvent != null)
            {
                ComboDropDownEvent(this);
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Example: Width 150 and a 10-pixel arrow give a 135-pixel label and an arrow at x
            // 140.
            label1.Location = new Point(-1, 2);
            label1.Width = this.Width - pictureBox1.Width - 5;
            pictureBox1.Location = new Point(this.Width - pictureBox1.Width, 0);
        }

        public bool FocusedStatus
        {
            get
            {
                return label1.Focused;
            }
        }

        public void SetComboBoxItem(string[] strList)
        {
            // Replaces the list but leaves _selectIndex and the label text untouched; set
            // SelectedIndex afterwards to show an entry.
            _strComboList.Clear();

            foreach (string str in strList)
            {
                _strComboList.Add(str);
            }
        }

        private bool _bNotShowSelectIndex = false;
        private string _strToShow = "";
        public void BNotShowSelectedIndex(bool showOrNot, string strToShow)
        {
            // Passing true makes later SelectedIndex writes show strToShow instead of the list
            // entry; the caption is shown at once either way.
            _bNotShowSelectIndex = showOrNot;
            _strToShow = strToShow;
            label1.Text = strToShow;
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

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The label keeps the text label1 until SelectedIndex or BNotShowSelectedIndex writes it.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 15);
            this.label1.TabIndex = 2;
            this.label1.Text = "label1";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(125, 8);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(10, 9);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // ComboBoxNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Red;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Name = "ComboBoxNew";
            this.Size = new System.Drawing.Size(150, 36);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

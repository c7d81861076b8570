/*
 * A picture box that shows its selection state as a one-pixel light-blue border inset from its
 * edges. Setting PathSelected repaints, and the border rectangle is recomputed on every size
 * change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CydeVik
{
    public class PicPathSelect : System.Windows.Forms.PictureBox
    {

        private bool _pathSelected;
        public bool PathSelected
        {
            get
            {
                return _pathSelected;
            }
            set
            {
                _pathSelected = value;
                this.Invalidate();
            }
        }

        Rectangle rcBorder;
        Pen recPen = new Pen(Color.FromArgb(51, 204, 255),1);

        public PicPathSelect()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Places the box at (x, y) with the given size on parent and adds it there. It is sent to
        /// the back of the parent's controls, because it paints its whole area and would otherwise
        /// hide the controls of the row it outlines. It covers the row, so it takes no input of its
        /// own: disabled, it leaves a click on the row to the parent, which picks the row.
        /// </summary>
        public void SetPathSizeAndAddControls(Control parent, int x, int y, int width, int height)
        {
            this.Enabled = false;
            this.Location = new Point(x, y);
            this.Size = new Size(width, height);
            parent.Controls.Add(this);
            this.SendToBack();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // The rectangle starts at (1, 2) with the size reduced by 2 and 4. DrawRectangle
            // covers width plus one pixels, so the right edge lands at Width − 1 and the bottom at
            // Height − 2.
            rcBorder.Location = new Point(1, 2);
            rcBorder.Size = new Size(this.Width-2, this.Height-4);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Filling with BackColor after the base paint means what shows is the back color plus,
            // when selected, the border.
            e.Graphics.Clear(this.BackColor);
            if (_pathSelected)
                e.Graphics.DrawRectangle(recPen, rcBorder);
        }
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.Style &= ~0x02000000; // Turn off WS_CLIPCHILDREN
                return cp;
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                recPen.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

    }
}

/*
 * Draws a strip of status lamps for two channels and an optional middle lamp, each lamp being a
 * resource image. OnResize splits the width into five equal slots and keeps slots 0, 2 and 4 as
 * the left, middle and right lamp areas. OnPaint picks each lamp's image from the flags, draws
 * only the lit ones into an off-screen bitmap, then copies that bitmap onto the control.
 * Lamp-state setters force a repaint; layout-flag setters do not.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CydeVik.Properties;

namespace CydeVik
{
    public class Pilot : UserControl
    {
        /// <summary>
        /// Lamp areas are filled only by OnResize, so drawing depends on a resize having happened
        /// with the current Width and Height.
        /// </summary>
        private Rectangle leftRect;
        private Rectangle midRect;
        private Rectangle rightRect;

        private bool _hasMiddle = false;
        private bool _onlyLeft = false;
        private bool _onlyRight = false;
        private bool _leftMute = false;
        private bool _leftRevert = false;
        private bool _rightMute = false;
        private bool _rightRevert = false;
        private bool _mix = false;

        private IContainer components = null;

        public bool HasMiddle
        {
            get { return this._hasMiddle; }
            set
            {
                // Unlike the lamp-state setters, the three layout flags do not call Invalidate, so
                // a change appears only at the next repaint.
                this._hasMiddle = value;
            }
        }

        public bool OnlyLeft
        {
            get { return this._onlyLeft; }
            set
            {
                this._onlyLeft = value;
            }
        }

        public bool OnlyRight
        {
            get { return this._onlyRight; }
            set
            {
                this._onlyRight = value;
            }
        }

        public bool LeftMute
        {
            get { return this._leftMute; }
            set
            {
                // Returning early on an unchanged value avoids a needless repaint.
                if (this._leftMute == value) return;
                this._leftMute = value;
                this.Invalidate();
            }
        }

        public bool LeftRevert
        {
            get { return this._leftRevert; }
            set
            {
                if (this._leftRevert == value) return;
                this._leftRevert = value;
                this.Invalidate();
            }
        }

        public bool RightMute
        {
            get { return this._rightMute; }
            set
            {
                if (this._rightMute == value) return;
                this._rightMute = value;
                this.Invalidate();
            }
        }

        public bool RightRevert
        {
            get { return this._rightRevert; }
            set
            {
                if (this._rightRevert == value) return;
                this._rightRevert = value;
                this.Invalidate();
            }
        }

        public bool Mix
        {
            get { return this._mix; }
            set
            {
                if (this._mix == value) return;
                this._mix = value;
                this.Invalidate();
            }
        }

        public Pilot()
        {
            InitializeComponent();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                const int WS_CLIPCHILDREN = 0x02000000;
                CreateParams cp = base.CreateParams;
                // Clearing WS_CLIPCHILDREN means the areas of child controls are not excluded when
                // this control paints.
                cp.Style &= (~WS_CLIPCHILDREN);
                return cp;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Example: a width of 100 gives wr = 20, so left is x 0–20, middle 40–60 and right
            // 80–100, with unlit gaps between them. Integer division leaves any remainder unused:
            // a width of 103 still ends the right lamp at 100.
            int wr = this.Width / 5;
            this.leftRect = new Rectangle(0, 0, wr, this.Height);
            this.midRect = new Rectangle(2 * wr, 0, wr, this.Height);
            this.rightRect = new Rectangle(4 * wr, 0, wr, this.Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Width and Height must be positive here, because the Bitmap constructor rejects a
            // zero size.
            Bitmap b = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(b);
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.Clear(this.BackColor);

            Image ml, mm, mr;
            bool ml_hl = true, mm_hl = true, mr_hl = true;

            // Mute is checked before Revert, so a channel that is both muted and inverted shows
            // red. A gray lamp is marked unlit and is never drawn, which leaves the background
            // color showing.
            if (this._leftMute)
            {
                ml = Resources.imgPilotRed;
            }
            else if (this._leftRevert)
            {
                ml = Resources.imgPilotGreen;
            }
            else
            {
                ml = null;
                ml_hl = false;
            }

            if (this._rightMute)
            {
                mr = Resources.imgPilotRed;
            }
            else if (this._rightRevert)
            {
                mr = Resources.imgPilotGreen;
            }
            else
            {
                mr = null;
                mr_hl = false;
            }

            // OnlyLeft is tested first, so it wins when both single-side flags are set.
            if (this._onlyLeft)
            {
                if (ml_hl)
                    g.DrawImage(ml, this.leftRect);
            }
            else if (this._onlyRight)
            {
                if (mr_hl)
                    g.DrawImage(mr, this.rightRect);
            }
            else
            {
                if (ml_hl)
                    g.DrawImage(ml, this.leftRect);
                if (mr_hl)
                    g.DrawImage(mr, this.rightRect);
            }

            // The middle lamp ignores OnlyLeft and OnlyRight and is drawn whenever HasMiddle and
            // Mix are both true.
            if (this._hasMiddle == true)
            {
                if (this._mix)
                {
                    mm = Resources.imgPilotYellow;
                }
                else
                {
                    mm = null;
                    mm_hl = false;
                }
                if (mm_hl)
                    g.DrawImage(mm, this.midRect);
                if (mm != null) mm.Dispose();
            }

            // The off-screen Graphics is released before its bitmap is read, and the bitmap is
            // released after the copy.
            if (ml != null) ml.Dispose();
            if (mr != null) mr.Dispose();
            g.Dispose();

            //Composite
            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            // The finished bitmap is copied at its own pixel size from the top-left corner.
            e.Graphics.DrawImageUnscaled(b, new Point(0, 0));
            b.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the default size of 100 × 7 and a zero margin, with scaling based on the font.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Pilot
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "Pilot";
            this.Size = new System.Drawing.Size(100, 7);
            this.ResumeLayout(false);
        }

    }
}

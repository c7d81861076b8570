/*
 * A small toggle drawn as a bracket. Top and bottom lines run from the left edge to a vertical
 * line ending at a small box centered on the right, with a gray line through the middle.
 * OnSizeChanged builds the bracket points and the box path; OnPaint only draws them, and draws
 * nothing before the first size change. A left press inside the box shows the pressed color, and
 * releasing inside it raises ClickedIntheRectEvent. Selected and PairLinked are set from outside
 * and only change the look.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Collections.Generic;

namespace CydeVik
{
    public class GroupLink : UserControl
    {
        /// <summary>
        /// The top and bottom bracket polylines, rebuilt on every size change.
        /// </summary>
        List<Point> pt1 = new List<Point>();
        List<Point> pt2 = new List<Point>();
        GraphicsPath rectGraph = new GraphicsPath();

        Pen linePen = new Pen(Color.FromArgb(204, 204, 204), 2);
        Pen backLinePen = new Pen(Color.FromArgb(153, 153, 153),1);

        Color colorNotSelect = Color.FromArgb(102, 102, 102);
        Color colorSelected = Color.FromArgb(51,204,255);
        Color colorClicked = Color.FromArgb(67,63,63);


        /// <summary>
        /// Box width, box height and line width in pixels; layout, hit testing and painting all
        /// derive from these.
        /// </summary>
        private int rectW = 6;
        private int rectH = 16;
        private int lineW = 2;

        enum State 
        {
            up = 0,
            down = 1
        };
        /// <summary>
        /// Stays false until OnSizeChanged has built the paths, so OnPaint draws nothing before
        /// then.
        /// </summary>
        bool bInitOk;
        State mouseState;

        bool _bSelected = false;
        public bool Selected
        {
            get
            {
                return _bSelected;
            }
            set
            {
                _bSelected = value;
                this.Invalidate();
            }
        }

        bool _bPairLinked = true;
        public bool PairLinked
        {
            get
            {
                return _bPairLinked;
            }
            set
            {
                _bPairLinked = value;
                this.Invalidate();
            }
        }

        public delegate void ClickedIntheRect(object sender);
        public event ClickedIntheRect ClickedIntheRectEvent;

        public GroupLink()
        {
            InitializeComponent();
            SetStyle(ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.DoubleBuffer | 
                     ControlStyles.ResizeRedraw | 
                     ControlStyles.Selectable | 
                     ControlStyles.SupportsTransparentBackColor |
                     ControlStyles.UserPaint, true);
        }

        /// <summary>
        /// Worked example at the default 13 by 42 size: x is 8. The top polyline runs (0,0), (8,0),
        /// (8,13), and the bottom one runs (0,40), (8,40), (8,29). The box spans x 5 to 11 and y 13
        /// to 29.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            int x = this.Width - rectW/2 - lineW;
            pt1.Clear();
            pt1.Add(new Point(0, 0));
            pt1.Add(new Point(x, 0));
            pt1.Add(new Point(x, this.Height/2 - rectH/2));

            int y = this.Height - 2;
            pt2.Clear();
            pt2.Add(new Point(0, y));
            pt2.Add(new Point(x,y));
            pt2.Add(new Point(x, this.Height/2 + rectH/2));

            rectGraph.Reset();
            List<Point> pt = new List<Point>();
            pt.Clear();
            pt.Add(new Point(this.Width - rectW - lineW, this.Height/2 - rectH / 2));
            pt.Add(new Point(this.Width - lineW, this.Height/2 - rectH / 2));
            pt.Add(new Point(this.Width - lineW, this.Height / 2 + rectH / 2));
            pt.Add(new Point(this.Width - rectW - lineW, this.Height/2 + rectH / 2));

            rectGraph.AddLines(pt.ToArray());
            rectGraph.CloseAllFigures();
            bInitOk = true;
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                if (isMouseInRect(e.Location))
                {
                    mouseState = State.down;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Any left release returns to the up state, even outside the box, so dragging off cancels
        /// the pressed look. The event fires only when the release is inside the box, and clicking
        /// never changes Selected by itself.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left)
                return;
            // process mouse left release
            mouseState = State.up;
            this.Invalidate();
            
            // process click event
            if (isMouseInRect(e.Location) && ClickedIntheRectEvent != null)
                ClickedIntheRectEvent(this);
        }

        /// <summary>
        /// The hit area is the box grown by two line widths on the left and one above and below,
        /// reaching the right edge. At 13 by 42 this is x 3 to 13 and y 11 to 31.
        /// </summary>
        private bool isMouseInRect(Point pt)
        {
            if (pt.X >= (this.Width - rectW - 2*lineW) && pt.X <= this.Width && pt.Y >= (this.Height / 2 - rectH / 2 - lineW) && pt.Y <= (this.Height / 2 + rectH / 2 + lineW))
                return true;
            return false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!bInitOk)
                return;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.DrawLine(backLinePen, 0, this.Height / 2, this.Width - rectW - lineW, this.Height / 2);

            // Without a pair link, only the middle line and the box are drawn.
            if (_bPairLinked)
            {
                e.Graphics.DrawLines(linePen, pt1.ToArray());
                e.Graphics.DrawLines(linePen, pt2.ToArray());
            }

            e.Graphics.DrawPath(linePen, rectGraph);
            // While the button is held, the pressed color overrides the selected or unselected
            // color.
            if (mouseState == State.up)
            {
                if (_bSelected)
                    using (SolidBrush brush = new SolidBrush(colorSelected)) e.Graphics.FillPath(brush, rectGraph);
                else
                    using (SolidBrush brush = new SolidBrush(colorNotSelect)) e.Graphics.FillPath(brush, rectGraph);
            }
            else
                using (SolidBrush brush = new SolidBrush(colorClicked)) e.Graphics.FillPath(brush, rectGraph);
  
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                linePen.Dispose();
                backLinePen.Dispose();
                rectGraph.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // GroupLink
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.DoubleBuffered = true;
            this.Name = "GroupLink";
            this.Size = new System.Drawing.Size(13, 42);
            this.ResumeLayout(false);

        }
        #endregion
    }
}

/*
 * A horizontal range bar built from three rounded shapes stacked in OnPaint. An outer track fills
 * the control, an inner bar shows the current range, and a mask bar on top shows a second range,
 * drawn in a warning color when OverWarm is set. Values map linearly onto the inner width between
 * a lower and an upper limit. OnSizeChanged recomputes the inner size, then rebuilds all three
 * shapes from the stored values, so values set before the control is sized are drawn correctly
 * once it is.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace CydeVik
{
    public class LineBarValue : UserControl
    {
        private GraphicsPath backGraph;
        private GraphicsPath innerGraph;
        private GraphicsPath maskGrapth;
        /// <summary>
        /// Track width and height inside the one-pixel inset. On every resize they become the
        /// control size minus 2, and both value setters scale by them.
        /// </summary>
        private int _innerWidth = 30;
        private int _innerHeight = 4;
        Color _outColor = Color.Black;
        Color _innerColor = Color.White;
        Color _maskColor = Color.White;

        int interW = 1;
        int interH = 1;
        double _minValue = 0;
        double _maxValue = 100;
        double _minSetValue = 0;
        double _maxSetValue = 100;
        double _minMaskValue = 0;
        double _maxMaskValue = 0;
        bool _overWarm;
        public bool OverWarm
        {
            set
            {
                _overWarm = value;
                this.Invalidate();
            }
        }
        SolidBrush brOuter = new SolidBrush(Color.White);
        SolidBrush brInner = new SolidBrush(Color.White);
        SolidBrush brMask = new SolidBrush(Color.Transparent);
        SolidBrush brWarm = new SolidBrush(Color.FromArgb(216, 255, 51, 0));

        public LineBarValue()
        {
            InitializeComponent();
            SetStyle(ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.DoubleBuffer |
                     ControlStyles.ResizeRedraw |
                     ControlStyles.Selectable |
                     ControlStyles.SupportsTransparentBackColor |
                     ControlStyles.UserPaint, true);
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

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            if (backGraph == null)
                backGraph = new GraphicsPath();
            else
                backGraph.Reset();
            DrawLineOfGraphicsPath(backGraph, 0, 0, this.Width, this.Height);

            // The inner size must be updated before the two setters below run, because they scale
            // values by _innerWidth.
            _innerWidth = this.Width - 2 * interW;
            _innerHeight = this.Height - 2 * interH;

            if (innerGraph == null)
                innerGraph = new GraphicsPath();
            else
                innerGraph.Reset();
            SetCurrentValue(_minSetValue, _maxSetValue);

            if (maskGrapth == null)
                maskGrapth = new GraphicsPath();
            else
                maskGrapth.Reset();
            SetMaskValue(_minMaskValue, _maxMaskValue);

            this.Invalidate();
        }

        public void ChangeInnerSize(int inW, int inH)
        {
        }
        /// <summary>
        /// 设置滑动条外部和内部的颜色
        /// </summary>
        /// <param name="outColor"></param>
        /// <param name="innerColor"></param>
        public void SetOutAndInnerColor(Color outColor, Color innerColor)
        {
            // The colors go into the brushes only and the control is not invalidated, so they
            // appear at the next repaint.
            _outColor = outColor;
            _innerColor = innerColor;

            brOuter.Color = outColor;
            brInner.Color = innerColor;
        }
        /// <summary>
        /// 设置滑块颜色
        /// </summary>
        /// <param name="maskColor"></param>
        public void SetMaskColor(Color maskColor)
        {
            _maskColor = maskColor;

            brMask.Color = maskColor;
        }

        /// <summary>
        /// 设置滑动条数值范围
        /// </summary>
        /// <param name="min">范围下限值</param>
        /// <param name="max">范围上限值</param>
        public void SetMinMaxValue(double min, double max)
        {
            // Resets the current range to the full span and the mask to an empty range at the
            // lower limit. No shape is rebuilt and nothing is invalidated, so the change appears
            // only after the next SetCurrentValue, SetMaskValue or resize.
            _minValue = min;
            _maxValue = max;
            _minSetValue = _minValue;
            _maxSetValue = _maxValue;
            _minMaskValue = _minValue;
            _maxMaskValue = _minValue;
        }
        /// <summary>
        /// 设置滑动条当前值
        /// </summary>
        /// <param name="minSetValue"></param>
        /// <param name="maxSetValue"></param>
        public void SetCurrentValue(double minSetValue, double maxSetValue)
        {
            // A minimum outside the limits becomes the lower limit, and a maximum outside becomes
            // the upper limit, whichever side it left from. With limits 0 to 100, a minimum of 150
            // becomes 0.
            if (minSetValue < _minValue || minSetValue > _maxValue)
                _minSetValue = _minValue;
            else
                _minSetValue = minSetValue;

            if (maxSetValue < _minValue || maxSetValue > _maxValue)
                _maxSetValue = _maxValue;
            else
                _maxSetValue = maxSetValue;


            // With width 102 (so _innerWidth is 100) and limits 0 to 100, values 20 and 60 give x
            // 20 and w 40, drawn from x 21 to 61. When the maximum is below the minimum, w is
            // replaced by interW plus x, so 60 and 20 give w 61.
            int x = (int)((_minSetValue - _minValue) * _innerWidth / (_maxValue - _minValue));
            int w = (int)((_maxSetValue - _minValue) * _innerWidth / (_maxValue - _minValue)) - x;
            if (w < 0)
                w = interW + x;
            if (innerGraph == null)
                innerGraph = new GraphicsPath();
            else
                innerGraph.Reset();
            DrawLineOfGraphicsPath(innerGraph, interW + x, interH, w, _innerHeight);
            this.Invalidate();
        }

        /// <summary>
        /// 设置掩盖滑块数值
        /// </summary>
        /// <param name="minSetValue"></param>
        /// <param name="maxSetValue"></param>
        public void SetMaskValue(double minSetValue, double maxSetValue)
        {
            if (minSetValue < _minValue || minSetValue > _maxValue)
                _minMaskValue = _minValue;
            else
                _minMaskValue = minSetValue;

            if (maxSetValue < _minValue || maxSetValue > _maxValue)
                _maxMaskValue = _maxValue;
            else
                _maxMaskValue = maxSetValue;

            // Uses the same mapping and replacement as SetCurrentValue, applied to the mask range.
            int x = (int)((_minMaskValue - _minValue) * _innerWidth / (_maxValue - _minValue));
            int w = (int)((_maxMaskValue - _minValue) * _innerWidth / (_maxValue - _minValue)) - x;
            if (w < 0)
                w = interW + x;
            if (maskGrapth == null)
                maskGrapth = new GraphicsPath();
            else
                maskGrapth.Reset();
            DrawLineOfGraphicsPath(maskGrapth, interW + x, interH, w, _innerHeight);
            this.Invalidate();
        }

        private void DrawLineOfGraphicsPath(GraphicsPath path, int startX, int startY, int inW, int inH)
        {
            // The shape's ends are arcs of radius half the height. When the width is at most the
            // height, two facing arcs replace the capsule.
            int radiarR = inH / 2;
            int endX = startX + inW;
            int endY = startY + inH;

            if (inW <= 2*radiarR)
            {
                // anl is half of each arc's sweep in degrees, taken from acos((r - w/2) / r). With
                // height 4 (r is 2) and width 2, each arc sweeps 120 degrees: 120 to 240 on the
                // left and -60 to 60 on the right. Width 4 gives full half circles, and width 0
                // gives no sweep. inW / 2 is integer division, so odd widths round down first.
                float anl = (float)(Math.Acos((double)(radiarR - inW / 2) / radiarR) / Math.PI * 180);
                path.AddArc(startX, startY, 2 * radiarR, 2 * radiarR, 180 - anl, 2 * anl);

                path.AddArc(startX - 2 * radiarR + inW, startY, 2 * radiarR, 2 * radiarR, -1 * anl, 2 * anl);
            }
            else
            {
                // Four quarter arcs joined by straight edges, going clockwise from the top-left
                // corner. CloseAllFigures then closes the outline so it can be filled.
                path.AddArc(startX + 0, startY + 0, 2 * radiarR, 2 * radiarR, 180, 90);
                path.AddLine(new Point(startX + radiarR, startY), new Point(endX - radiarR, startY));

                path.AddArc(endX - 2 * radiarR, startY, 2 * radiarR, 2 * radiarR, 270, 90);
                path.AddLine(new PointF(endX, startY + radiarR), new PointF(endX, endY - radiarR));

                path.AddArc(endX - 2 * radiarR, endY - 2 * radiarR, 2 * radiarR, 2 * radiarR, 0, 90);
                path.AddLine(new PointF(endX - radiarR, endY), new PointF(startX + radiarR, endY));

                path.AddArc(startX + 0, endY - 2 * radiarR, 2 * radiarR, 2 * radiarR, 90, 90);
                path.AddLine(new PointF(startX, endY - radiarR), new PointF(startX, startY + radiarR));
            }
            path.CloseAllFigures();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The shapes are filled back to front, so the mask covers the inner bar where they
            // overlap.
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            if (backGraph != null)
                e.Graphics.FillPath(brOuter, backGraph);
            if (innerGraph != null)
                e.Graphics.FillPath(brInner, innerGraph);
            if (maskGrapth != null)
            {
                if (_overWarm)
                    e.Graphics.FillPath(brWarm, maskGrapth);
                else
                    e.Graphics.FillPath(brMask, maskGrapth);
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
                brOuter.Dispose();
                brInner.Dispose();
                brMask.Dispose();
                brWarm.Dispose();
                if (backGraph != null)
                    backGraph.Dispose();
                if (innerGraph != null)
                    innerGraph.Dispose();
                if (maskGrapth != null)
                    maskGrapth.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion

    }
}

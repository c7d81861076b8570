/*
 * A group box drawn entirely by its own OnPaint: a one-pixel frame whose top edge, at y 7, breaks
 * around the caption text, over an optional unscaled background image. ForeColor and BoxLineColor
 * feed a cached brush and pen that OnPaint reuses. A flag, updated whenever the background image
 * changes, decides whether the image is drawn.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace CydeVik
{
    public class GroupBoxWithBox : GroupBox
    {
        /// <summary>
        /// Kept in step with ForeColor by OnForeColorChanged, so painting never needs a new brush.
        /// </summary>
        SolidBrush _brushForeColor = new SolidBrush(DefaultForeColor);
        Pen _penBoxLine = new Pen(DefaultForeColor);

        /// <summary>
        /// 指示是否有背景图片
        /// </summary>
        private bool _HasBackImage;

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public GroupBoxWithBox()
        {
            InitializeComponent();
            this.DoubleBuffered = true;
            // UserPaint hands all drawing to OnPaint, and ResizeRedraw makes the whole frame
            // repaint whenever the size changes.
            SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.UserPaint |
            ControlStyles.ResizeRedraw |
            ControlStyles.Selectable |
            ControlStyles.SupportsTransparentBackColor |
            ControlStyles.AllPaintingInWmPaint |
            ControlStyles.OptimizedDoubleBuffer, true);

            this.SetStyle(ControlStyles.ResizeRedraw |
            ControlStyles.AllPaintingInWmPaint |
            ControlStyles.OptimizedDoubleBuffer, true);

            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            this.SetStyle(ControlStyles.DoubleBuffer, true);
        }
        #endregion

        #region 得到BackgroundImage和ForeColor变化事件
        /// <summary>
        /// 得到BackgroundImage Change事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnBackgroundImageChanged(EventArgs e)
        {
            base.OnBackgroundImageChanged(e);
            _HasBackImage = this.BackgroundImage != null;
        }
        /// <summary>
        /// 得到ForeColor Change事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            _brushForeColor.Color = ForeColor;
        }
        #endregion


        #region 属性

        /// <summary>
        /// 获取或设置直线颜色
        /// </summary>
        public Color BoxLineColor
        {
            // Changing the color does not invalidate the control, so the new color appears at the
            // next repaint.
            set
            {
                _penBoxLine.Color = value;
            }
            get
            {
                return (_penBoxLine.Color);
            }
        }


        #endregion

        #region 控件Pain
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Clearing after base.OnPaint covers whatever the base class painted, so only the
            // frame drawn below appears.
            e.Graphics.Clear(this.BackColor);
            if (_HasBackImage)
                e.Graphics.DrawImage(this.BackgroundImage, 0, 0);
            // The caption starts at x 25 and the left top segment stops at x 15, leaving a gap
            // before the text. The right segment begins at the measured text width plus 45, so
            // text 60 pixels wide makes it start at x 105.
            e.Graphics.DrawString(Text, Font, _brushForeColor, 25, 1);
            e.Graphics.DrawLine(_penBoxLine, 1, 7, 15, 7);
            e.Graphics.DrawLine(_penBoxLine, e.Graphics.MeasureString(this.Text, this.Font).Width + 40 + 5, 7, this.Width - 2, 7);

            // The left, bottom and right edges sit at 1 and at size minus 2, so the one-pixel
            // lines stay inside the client area.
            e.Graphics.DrawLine(_penBoxLine, 1, 7, 1, this.Height - 2);
            e.Graphics.DrawLine(_penBoxLine, 1, this.Height - 2, this.Width - 2, this.Height - 2);
            e.Graphics.DrawLine(_penBoxLine, this.Width - 2, 7, this.Width - 2, this.Height - 2);
        }

        #endregion

        #region 窗口Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                _brushForeColor.Dispose();
                _penBoxLine.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        private System.ComponentModel.IContainer components;
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion


    }
}

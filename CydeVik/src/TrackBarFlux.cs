/*
 * Draws a vertical slider whose block position stands for a value between MinValue and MaxValue,
 * with the top meaning MaxValue. Dragging the block or pressing Up and Down changes the value.
 * ChangeTrackByValue moves the block and the filled strip to match the value, while ChangeValues
 * clamps the value and raises TrackValueChangeEvent. The pixel-to-value factors are computed only
 * on resize, so the range must be set before the control is sized. OnPaint draws the bar, the
 * filled part below the block and a block image chosen by focus.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CydeVik.Properties;
using System.Drawing.Drawing2D;

namespace CydeVik
{
    public partial class TrackBarFlux : UserControl
    {
        /// <summary>
        /// mouseEnd is false for updates during a drag or while an arrow key repeats. It is true
        /// once, when the drag ends or the key is released.
        /// </summary>
        public delegate void ValueChange( object sender, double value, bool mouseEnd );
        public event ValueChange TrackValueChangeEvent;

        public delegate void inTrackDoubleClick(object sender);
        public event inTrackDoubleClick trackDoubleClickEvent;

        /// <summary>
        /// These are the bar background, the filled strip from the block downward, and the block's
        /// drawing rectangle. They are laid out in OnSizeChanged and moved by the drag and value
        /// methods.
        /// </summary>
        private Rectangle backGraph;
        private Rectangle enableRect;
        private Rectangle btnMoveBlock;

        private const int backBarX = 4;
        private const int backBarWidth = 4;
        private const int totalWidth = 18;
        private const int blockHeight = 14;
        /// <summary>
        /// Subtracted in every travel calculation, so at 0 the block can travel the full Height
        /// minus blockHeight.
        /// </summary>
        private int borderWidth = 0;

        private SolidBrush sBrushBack = new SolidBrush(Color.FromArgb(38, 38, 38));
        private Color _trackColor = Color.FromArgb(255,153,0);
        private SolidBrush sBrushBlock = new SolidBrush(Color.FromArgb(255,153,0));
        private Pen penBlock = new Pen(new SolidBrush(Color.FromArgb(204, 204, 204)));
        private Pen penBlockClicked = new Pen(new SolidBrush(Color.FromArgb(102, 102, 102)));
        private SolidBrush sBrushClicked = new SolidBrush(Color.FromArgb(255, 0, 0));
        private SolidBrush sBrushNotSelected = new SolidBrush(Color.FromArgb(204, 204, 204));

        /// <summary>
        /// scaleValue is the block's travel in pixels. inter converts pixels to value units, and
        /// interRevert converts value units to pixels.
        /// </summary>
        private int scaleValue = 100;
        private double inter = 0.01;
        private double interRevert = 0.01;

        private double _value = 50;
        /// <summary>
        /// Holds the last value reported or set through trackValue, and ChangeValues compares
        /// against it to skip events when nothing changed.
        /// </summary>
        private double _lastValue = 50;

        private double _miniInter = 1;

        private double _maxValue = 0;
        private double _minValue = 0;
        private bool isBlockDown = false;

        /// <summary>
        /// Offset between the pointer and the block's top at press time, so dragging keeps the
        /// block under the grab point instead of jumping.
        /// </summary>
        private int grabOffsetY;

        /// <summary>
        /// 得到实际所得到的值
        /// </summary>
        public double trackValue
        {
            get
            {
                return _value;
            }
            // Also sets _lastValue, so a value set from code raises no event and doesn't count as
            // a change later. No clamping happens here.
            set
            {
                _lastValue = value;
                _value = value;
                ChangeTrackByValue();
            }
        }

        /// <summary>
        /// Only stored, and inter and interRevert pick up a new range at the next resize.
        /// </summary>
        public double MaxValue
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

        public double MinValue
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

        /// <summary>
        /// Step added or subtracted for each Up or Down key press, including auto-repeats.
        /// </summary>
        public double MiniInter
        {
            set
            {
                _miniInter = value;
            }
        }

        public Color TrackColor
        {
            get
            {
                return _trackColor;
            }
            set
            {
                _trackColor = value;
                sBrushBlock.Color = value;
                Invalidate();
            }
        }

        bool _bSetBackRed = false; //if true, set back to red, like for input proc bar

        /// <summary>
        /// Only stores the flag, and the red palette appears on the next repaint.
        /// </summary>
        public void SetBackTrackRed(bool inTrue)
        {
            _bSetBackRed = inTrue;
        }

        public TrackBarFlux()
        {
            this.BorderStyle = BorderStyle.None;

            backGraph = new Rectangle();
            enableRect = new Rectangle();
            btnMoveBlock = new Rectangle();
            /*
                ControlStyles.DoubleBuffer
					
				When turned on, this control paints one frame of animation directly into a buffer,
				then copies the completed frame to the screen. All drawing associated with the 
				frame is double-buffered to minimize flicker and tearing.
				When turned off, your application's user interface (UI) is vulnerable to flicker and 
				visual tearing.
				
				True to use double buffering; otherwise, false.
             */
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer,true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.UserPaint, true);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // The background is two pixels wider than the filled strip and starts one pixel to its
            // left, framing it.
            backGraph.Size = new Size(backBarWidth + 2, Height);
            backGraph.Location = new Point(backBarX - 1, 0);

            enableRect.Size = new Size(backBarWidth, Height / 2);
            enableRect.Location = new Point(backBarX, Height / 2);

            btnMoveBlock.Size = new Size(totalWidth, blockHeight);
            btnMoveBlock.Location = new Point(0, Height / 2);

            // Example: Height 114 gives a 100-pixel travel, and with MinValue 0 and MaxValue 50,
            // inter is 0.5 and interRevert is 2.
            scaleValue = Height - blockHeight - borderWidth;
            inter = (_maxValue - _minValue) / scaleValue;
            interRevert = scaleValue / (_maxValue - _minValue);

            // Replaces the mid-height placement above with the one given by the current value.
            ChangeTrackByValue();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);

            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Button == MouseButtons.Left && Enabled)
            {
                // The hit zone is the block plus 10 pixels above and below it, at any X.
                if (e.Y >= (btnMoveBlock.Y - 10) && e.Y <= (btnMoveBlock.Y + blockHeight + 10))
                {
                    isBlockDown = true;
                    grabOffsetY = (e.Y - btnMoveBlock.Y);
                    Invalidate();
                }
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            // WinForms raises DoubleClick after the second MouseDown and before its MouseUp. So
            // isBlockDown tells whether that second press landed in the block's hit zone.
            if (isBlockDown)
            {
                if (trackDoubleClickEvent != null)
                {
                    trackDoubleClickEvent(this);
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (e.Button == MouseButtons.Left)
            {
                if (isBlockDown)
                {
                    // Reports with mouseEnd true even if the drag left the value unchanged.
                    ChangeValues(true);
                }

                isBlockDown = false;
                Invalidate();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (isBlockDown)
            {
                int p = e.Y - grabOffsetY;

                // Clamps the block's top to the range 0 through scaleValue so it stays inside the
                // control.
                if (p < 0)
                {
                    p = 0;
                }
                else if (p >= (Height - blockHeight - borderWidth))
                {
                    p = Height - blockHeight - borderWidth;
                }

                btnMoveBlock.Location = new Point(0, p);
                enableRect.Size = new Size(backBarWidth, Height - (p - this.Location.Y));
                enableRect.Location = new Point(backBarX, p);

                Invalidate();

                // Inverts ChangeTrackByValue. With Height 114, p 50 and inter 0.5, the value is
                // (114 - 50 - 14) * 0.5 = 25 above MinValue. A p of 0 gives MaxValue and a p of
                // 100 gives MinValue.
                double d = (Height - btnMoveBlock.Location.Y - blockHeight - borderWidth) * inter + _minValue;
                _value = d;
                ChangeValues(false);
            }
        }

        private void ChangeTrackByValue()
        {
            // Example: Height 114, MinValue 0, interRevert 2 and value 25 place the block's top at
            // 100 - 50 = 50.
            int yCord = Height - blockHeight - borderWidth - (int)((_value - _minValue) * interRevert);
            btnMoveBlock.Location = new Point(0, yCord);
            // The strip's height also subtracts the control's Location.Y in its parent, and
            // anything past the bottom edge is clipped when drawn.
            enableRect.Size = new Size(backBarWidth, Height - (yCord - this.Location.Y));
            enableRect.Location = new Point(backBarX, yCord);

            Invalidate();
        }

        private void ChangeValues(bool bMouseEnd)
        {
            if (_value>_maxValue)
            {
                _value = _maxValue;
            }
            else if (_value<_minValue)
            {
                _value = _minValue;
            }

            // Drag moves report only real changes, while the end of a drag or a key press always
            // reports.
            if (_value != _lastValue || bMouseEnd)
            {
                _lastValue = _value;
                if (TrackValueChangeEvent != null)
                {
                    TrackValueChangeEvent(this, _value, bMouseEnd);
                }
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            // Releasing an arrow key ends the keyboard adjustment and sends the final report with
            // mouseEnd true.
            if (e.KeyData == Keys.Up || e.KeyData == Keys.Down)
            {
                isBlockDown = false;
                ChangeValues(true);

                Invalidate();
                Focus();
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Returning true consumes the arrow key before it can move focus to another control.
            // Held keys repeat this step.
            if (keyData==Keys.Up)
            {
                isBlockDown = true;
                _value += _miniInter;
                ChangeValues(false);
                ChangeTrackByValue();
                return true;
            }
            else if (keyData==Keys.Down)
            {
                isBlockDown = true;
                _value -= _miniInter;
                ChangeValues(false);
                ChangeTrackByValue();
                return true;
            }
            else
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // Losing focus cancels a drag or key adjustment without reporting, and the repaint
            // switches the block image.
            isBlockDown = false;
            Invalidate();
            base.OnLostFocus(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // In the designer only the base painting runs.
            if (this.DesignMode)
            {
                return;
            }


            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            // Reapplied on each paint, and SupportsTransparentBackColor, set in the constructor,
            // permits a transparent back color.
            this.BackColor = Color.Transparent;
            //相当于背景的一个矩形
            e.Graphics.FillRectangle(sBrushBack, backGraph);
            #region

            using (LinearGradientBrush bush = new LinearGradientBrush(backGraph, Color.Transparent, Color.Transparent, LinearGradientMode.Vertical))
            {
                Color[] c = new Color[3];
                c[0] = Color.FromArgb(181, 181, 181);
                c[1] = Color.FromArgb(151, 151, 151);
                c[2] = Color.FromArgb(105, 105, 105);



                ColorBlend blend = new ColorBlend();

                // The gradient is lightest at the top, a middle tone at half height, and darkest
                // at the bottom.
                blend.Positions = new[] { 0.0f, 0.5f, 1.0f };

                blend.Colors = c;

                bush.InterpolationColors = blend;


                e.Graphics.FillRectangle(bush, backGraph);

            }

            #endregion

            using (LinearGradientBrush bush = new LinearGradientBrush(enableRect, Color.Transparent, Color.Transparent, LinearGradientMode.Vertical))
            {
                Color[] c = new Color[3];
                // c[1] sits at 10% of the strip's height, so the strip's brightest band is near
                // its top, just under the block.
                if (!_bSetBackRed)
                {
                    c[0] = Color.FromArgb(90, 63, 8);
                    c[2] = Color.FromArgb(91, 64, 9);
                   
                    c[1] = Color.FromArgb(195, 134, 35);
                }
                else
                {
                    c[0] = Color.FromArgb(60, 30, 8);
                    c[2] = Color.FromArgb(91, 64, 9);
                   
                    c[1] = Color.FromArgb(220, 15, 15);
                }

                ColorBlend blend = new ColorBlend();

                blend.Positions = new[] { 0.0f, 0.1f, 1.0f };

                blend.Colors = c;

                bush.InterpolationColors = blend;

                e.Graphics.FillRectangle(bush, enableRect);
            }

            //加亮的白色小横条，离开焦点
            if(Focused)
            using (Image img = CydeVik.Properties.Resources.Flux_TrackClicked)
            e.Graphics.DrawImage(img, btnMoveBlock);
            else
            using (Image img = CydeVik.Properties.Resources.Flux_TrackUnClicked)
            e.Graphics.DrawImage(img, btnMoveBlock);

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
    }
}

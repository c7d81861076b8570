/*
 * Draws a vertical volume slider whose value is set by dragging a small block, by the Up and Down
 * arrow keys, or by code through trackValue. OnSizeChanged lays out three rectangles: the
 * background bar, the filled part below the block and the block itself. It also derives the
 * pixel-to-value ratios that ChangeTrackByValue and OnMouseMove use to convert between block
 * position and value. Drags and key presses pass through ChangeValues, which clamps the value to
 * MinValue..MaxValue and raises TrackValueChangeEvent. isBlockDown is shared by the mouse,
 * keyboard and paint code to mark an active press. MaxValue and MinValue must be set before the
 * control is sized, because the ratios are computed only on a size change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace CydeVik
{
	public class TrackBarMp6xVolume : UserControl
    {
        #region 事件定义
        /// <summary>
        /// Raised with the clamped value; mouseEnd is true when a drag or arrow-key press finishes,
        /// and false for the intermediate steps.
        /// </summary>
        public delegate void ValueChange(object sender, double value,bool mouseEnd);
        public event ValueChange TrackValueChangeEvent = null;

        /// <summary>
        /// Raised on a double click only while isBlockDown is set, so only a press on the block's
        /// hit zone triggers it.
        /// </summary>
        public delegate void inTrackDoubleClick(object sender);
        public event inTrackDoubleClick trackDoubleClickEvent = null;
        #endregion
        #region 自定义属性
        /// <summary>
        /// Layout rectangles set in OnSizeChanged: backGraph is the full-height bar, enableRect the
        /// filled part from the block down, and btnMoveBlock the draggable block.
        /// </summary>
        private Rectangle backGraph;
        private Rectangle enableRect;
        private Rectangle btnMoveBlock;
        /// <summary>
        /// True while the block is held by the mouse or an arrow key; it selects the outline pen in
        /// OnPaint and gates the double-click event.
        /// </summary>
        private bool isBlockDown = false;

        /// <summary>
        /// Pixel layout: the bar sits at x 5 and is 5 wide, while the block spans 14 of the 15
        /// pixel width and is 6 tall.
        /// </summary>
        private int backBarX = 5;
        private int backBarWidth = 5;
        private int totalWidth = 15;
        private int blockHeight = 6;
		private int borderWidth = 1;

        private SolidBrush sBrushBack = new SolidBrush(Color.FromArgb(38, 38, 38));
        private Color _trackColor = Color.FromArgb(255, 153, 0);
        private SolidBrush sBrushBlock = new SolidBrush(Color.FromArgb(255, 153, 0));
        private Pen penBlock = new Pen(new SolidBrush(Color.FromArgb(204, 204, 204)));
        private SolidBrush sBrushWarm = new SolidBrush(Color.FromArgb(255, 51, 0));
        private Pen penBlockClicked = new Pen(new SolidBrush(Color.FromArgb(102, 102, 102)));
        private SolidBrush sBrushDisable = new SolidBrush(Color.FromArgb(102, 102, 102));
        private SolidBrush sBrushClicked = new SolidBrush(Color.FromArgb(255, 0, 0));
        private SolidBrush sBrushNotSelected = new SolidBrush(Color.FromArgb(204, 204, 204));

        /// <summary>
        /// Offset from the block's top to the pointer at mouse-down, kept so the block does not
        /// jump under the pointer while dragging.
        /// </summary>
        private int grabOffsetY;
		/// <summary>
		/// Travel range of the block in pixels, plus the value-per-pixel (inter) and
		/// pixel-per-value (interRevert) ratios between that range and MaxValue minus MinValue.
		/// </summary>
		private int scaleValue = 100;
		private double inter = 0.01;
		private double interRevert = 0.01;
        private double _maxValue = 0;
        private double _minValue = 0;
        private double _value = 50;
        private bool _overWarm = false;
        /// <summary>
        /// Value last reported through TrackValueChangeEvent; ChangeValues compares against it to
        /// suppress repeated events.
        /// </summary>
        private double _lastValue = 50;
        /// <summary>
        /// Step applied for each arrow-key press.
        /// </summary>
        private double _miniInter = 1;
		#endregion

		public TrackBarMp6xVolume()
		{
            BorderStyle = BorderStyle.None;

            backGraph = new Rectangle();
			enableRect = new Rectangle();
			btnMoveBlock = new Rectangle();
            // Double buffering with user paint avoids flicker; Selectable lets the control take
            // focus so it receives arrow keys.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.Selectable
                | ControlStyles.SupportsTransparentBackColor
                | ControlStyles.UserPaint, true);
		}

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            backGraph.Size = new System.Drawing.Size(backBarWidth, this.Height);
            backGraph.Location = new Point(backBarX, 0);

            enableRect.Size = new Size(backBarWidth, this.Height/2);
            enableRect.Location = new Point(backBarX, this.Height / 2);

            btnMoveBlock.Size = new Size(totalWidth - borderWidth, blockHeight);
            btnMoveBlock.Location = new Point(0, this.Height/2);

            // Example: Height 107 gives 100 pixels of travel; with MinValue 0 and MaxValue 200,
            // inter is 2 and interRevert is 0.5.
            scaleValue = Height - blockHeight - borderWidth;
            inter = (_maxValue - _minValue) / scaleValue;
            interRevert = scaleValue / (_maxValue - _minValue);

            // Repositions the block for the current value under the new scale.
            ChangeTrackByValue();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            this.Invalidate();
        }

        /// <summary>
        /// Setting the value moves the block without raising TrackValueChangeEvent, because
        /// _lastValue is updated too; the value is not clamped here.
        /// </summary>
        public double trackValue
        {
            get
            {
                return _value;
            }
            set
            {
                _lastValue = value;
                _value = value;
                ChangeTrackByValue();
            }
        }

        /// <summary>
        /// Changing the range does not recompute the scale ratios; they follow only on the next
        /// size change.
        /// </summary>
        public double MaxValue
        {
            set
            {
                _maxValue = value;
            }
            get
            {
                return _maxValue;
            }
        }

        public double MinValue
        {
            set
            {
                _minValue = value;
            }
            get
            {
                return _minValue;
            }
        }

        public double MiniInter
        {
            set
            {
                _miniInter = value;
            }
        }

        public Color TrackColor
        {
            set
            {
                _trackColor = value;
                // The block brush paints both the filled part and the focused block, so both take
                // the new colour.
                sBrushBlock.Color = value;
                Invalidate();
            }
            get
            {
                return _trackColor;
            }
        }

        /// <summary>
        /// When true, OnPaint overdraws the filled part and the block in the warning colour.
        /// </summary>
        public bool OverWarm
        {
            set
            {
                _overWarm = value;
                Invalidate();
            }
        }

        #region 鼠标事件
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                // The hit zone is the block's height extended by 10 pixels above and below, across
                // the full width.
                if (this.Enabled
                    && e.Y >= btnMoveBlock.Y - 10 && e.Y <= btnMoveBlock.Y + blockHeight + 10)
                {
                    isBlockDown = true;
                    grabOffsetY = e.Y - btnMoveBlock.Y;
                    Invalidate();
                }
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);

            if (isBlockDown && trackDoubleClickEvent != null)
            {
                trackDoubleClickEvent(this);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left)
            {
                if (isBlockDown)
                {
                    // Fires with mouseEnd true even when the value did not change, so listeners
                    // always see the end of a drag.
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
                // The block's top follows the pointer minus the grab offset, clamped to
                // 0..scaleValue.
                int y = e.Y - grabOffsetY;
                if (y < 0)
                {
                    y = 0;
                }
				else if (y >= Height - blockHeight - borderWidth)
                {
					y = Height - blockHeight - borderWidth;
                }
                btnMoveBlock.Location = new Point(0, y);
                enableRect.Size = new Size(backBarX, Height- (y-Location.Y));
                enableRect.Location = new Point(backBarX, y);
                Invalidate();

                // The top of travel maps to MaxValue and the bottom to MinValue; with the example
                // sizes, y 75 gives (107-75-6-1)*2 = 50.
                double v = (Height - btnMoveBlock.Location.Y - blockHeight - borderWidth) * inter + _minValue;
                _value = v;
                ChangeValues(false);
            }
        }
        #endregion
        private void ChangeTrackByValue()
        {
            // Inverse of the mapping in OnMouseMove: value 50 with interRevert 0.5 gives 100-25, a
            // block top of 75.
            int barMovY =Height - blockHeight - borderWidth - (int)((_value - _minValue) * interRevert);
            btnMoveBlock.Location = new Point(0, barMovY);
            enableRect.Size = new Size(backBarX, Height - (barMovY - Location.Y));
            enableRect.Location = new Point(backBarX, barMovY);
            Invalidate();
        }

        private  void ChangeValues(bool bMouseEnd)
		{
            // Clamps before reporting, so listeners only receive values within MinValue..MaxValue.
            if (_value > _maxValue)
            {
                _value = _maxValue;
            }
            else if (_value < _minValue)
            {
                _value = _minValue;
            }
            if(_value != _lastValue || bMouseEnd)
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
            // Releasing an arrow key ends the press and reports the final value with mouseEnd
            // true.
            if (e.KeyData == Keys.Up || e.KeyData == Keys.Down)
            {
                isBlockDown = false;
                ChangeValues(true);
                Invalidate();
                this.Focus();
            }

        }

        /// <summary>
        /// Returning true marks the arrow key as handled so it is not processed further; each press
        /// or auto-repeat steps by MiniInter and raises a non-final change.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Up)
            {
                isBlockDown = true;
                _value += _miniInter;
                ChangeValues(false);
                ChangeTrackByValue();
                return true;
            }

            if (keyData == Keys.Down)
            {
                isBlockDown = true;
                _value -= _miniInter;
                ChangeValues(false);
                ChangeTrackByValue();
                return true;
            }


            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // Drops the pressed state when focus leaves, so the outline does not stay in the
            // pressed style.
            isBlockDown = false;
            Invalidate();

            base.OnLostFocus(e);
        }

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Nothing is drawn in the designer.
			if (this.DesignMode)
				return;
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            if (Enabled)
			{
                e.Graphics.FillRectangle(sBrushBack, backGraph);
                e.Graphics.FillRectangle(sBrushBlock, enableRect);
                if (Focused)
                {
                    e.Graphics.FillRectangle(sBrushBlock, btnMoveBlock);
                }
                else
                {
                    e.Graphics.FillRectangle(sBrushNotSelected, btnMoveBlock);
                }

                // The warning colour is painted after the normal fill, so it covers the track
                // colour of both the filled part and the block.
                if (_overWarm)
                {
                    e.Graphics.FillRectangle(sBrushWarm, enableRect);
                    e.Graphics.FillRectangle(sBrushWarm, btnMoveBlock);
                }

            }
			else
			{
                e.Graphics.FillRectangle(sBrushDisable, backGraph);
                e.Graphics.FillRectangle(sBrushDisable, enableRect);
                e.Graphics.FillRectangle(sBrushDisable, btnMoveBlock);
			}

            // The outline is drawn in every state: dark while pressed, light otherwise.
            if (isBlockDown)
            {
                e.Graphics.DrawRectangle(penBlockClicked, btnMoveBlock);
            }
            else
            {
                e.Graphics.DrawRectangle(penBlock, btnMoveBlock);
            }
			
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                sBrushBack.Dispose();
                sBrushBlock.Dispose();
                penBlock.Dispose();
                sBrushWarm.Dispose();
                penBlockClicked.Dispose();
                sBrushDisable.Dispose();
                sBrushClicked.Dispose();
                sBrushNotSelected.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Clears a style bit from the window style built by the base class; this applies when the
        /// handle is created.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                createParams.Style &= ~0x02000000;
                return createParams;
            }
        }
    }
}

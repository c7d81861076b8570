/*
 * Draws a horizontal pill-shaped track with one or two round thumbs and maps each thumb's pixel
 * position to a value on a linear or base-10 logarithmic scale, and back again. OnCreateControl
 * sizes the thumbs, OnResize builds the track paths, and GetLengthToStep derives the
 * pixels-per-unit ratio that both directions of the mapping share. Dragging sets the thumb
 * position first and derives the value from it, whereas setting TrackValue or TrackValue2
 * validates the value first and then moves the thumb to match. Each change raises a per-thumb
 * change event with its direction, and releasing a key raises the final event for the thumb last
 * grabbed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace CydeVik
{
    public class VistaTrackBar : UserControl
    {
        #region - Variable -

        private Rectangle borderbox;
        private Rectangle disableRect;
        private Rectangle enableRect;
        private GraphicsPath backGraph;
        private GraphicsPath EnableGraph;
        private GraphicsPath Slider2AfterGraph;

        /// <summary>
        /// Pixels per value unit on the linear scale, equal to trackLineWidth divided by the
        /// range; a 200 px track and a range of 0 to 100 give 2.
        /// </summary>
        private double pointToStepNormal = 1;
        /// <summary>
        /// Pixels per log unit on the frequency scale, where a log unit is as described for minLog.
        /// </summary>
        private double pointToStepFreq = 1;
        /// <summary>
        /// minLog and maxLog hold ten times the base-10 logarithm of minValue and maxValue, so 20
        /// and 20000 give about 13.01 and 43.01.
        /// </summary>
        private double minLog = 1;
        private double maxLog = 2;
        /// <summary>
        /// Midpoint recorded by GetLengthToStep: the geometric midpoint on the frequency scale, and
        /// half the range width on the linear scale.
        /// </summary>
        private double halfValue = 1;
        private double maxValue = 3600;
        /// <summary>
        /// With these defaults the linear range runs from Int32.MinValue to 3600 until callers set
        /// MinValue and MaxValue.
        /// </summary>
        private double minValue = Int32.MinValue;
        private int step = 1;
        private int tickFrequency = 1;
        private int sliderNum = 1;
        private int ticks = 1; // ticks's count

        /// <summary>
        /// Set by a key step so the next paint shows the active thumb as pressed; OnPaint clears it
        /// after that one paint.
        /// </summary>
        private bool bKeyEvent = false;
        /// <summary>
        /// Hit rectangle and drawn position of thumb 1; its X is the thumb's left edge, not its
        /// centre.
        /// </summary>
        private Rectangle btnMoveBlock;
        private Point btnMoveBlockLocation;
        private Size btnMoveBlockSize;

        private Rectangle btnMoveBlock2;
        private Point btnMoveBlockLocation2;

        /// <summary>
        /// trackHigh is the bar height (a third of the control height), interTrackLen is the bar's
        /// top offset and radius is the end-cap radius, all set in OnResize.
        /// </summary>
        private int trackHigh;
        private int interTrackLen;
        private int radius;
        private bool _bUseAsFreq = false;
        private double trackValue = 0;
        private double trackValue2 = 0;
        private TrackBarColorTable _colorTable = null;

        // left border to right border
        private int blockLeftBorder;
        /// <summary>
        /// A thumb's left edge is kept between blockLeftBorder and this value, which is Width minus
        /// the thumb width so the thumb stays inside the control while dragged.
        /// </summary>
        private int blockRightBorder;
        /// <summary>
        /// Pixel span that a thumb's left edge can travel, Width minus the thumb width; OnResize
        /// and InitialConrol assign it.
        /// </summary>
        private int trackLineWidth;

        /// <summary>
        /// isBlockDown is true while the left button drags a thumb; isSlider2 says which thumb was
        /// last grabbed and also steers key steps and painting.
        /// </summary>
        private bool isBlockDown = false;
        private bool isSlider2 = false;
        /// <summary>
        /// Last reported or set values, compared by ChangeValues and ChangeValues2 to give the Add,
        /// Subtract or None direction.
        /// </summary>
        private double lastTrackValue = 0;
        private double lastTrackValue2 = 0;
        private bool trackValueAssigned = false;
        private bool trackValue2Assigned = false;
        private ValueStatus valueChangeStatus = ValueStatus.None;
        private ValueStatus valueChangeStatus2 = ValueStatus.None;
        /// <summary>
        /// Distance from the thumb's left edge to the point where it was grabbed, kept so the thumb
        /// does not jump under the pointer while it is dragged.
        /// </summary>
        private int grabOffsetX;

        private bool isAdd = false;
        private bool isSub = false;

        #endregion



        #region - Define Event -

        /// <summary>
        /// Change events fire during drags and key steps; the final events fire only from key
        /// release through CalcValue.
        /// </summary>
        public event ValueChange TrackValueChange1 = null;
        public event ValueChange TrackValueChange2 = null;
        public event FinalChange FinalValueChange1;
        public event FinalChange2 FinalValueChange2;
        
        #endregion



        #region - Define Delegate -

        public delegate void ValueChange(VistaTrackBar mVistaTrackBar, ValueStatus AddorSub);
        public delegate void ValueChange2(VistaTrackBar mVistaTrackBar, ValueStatus AddorSub);
        public delegate void FinalChange(object sender, MouseEventArgs e);
        public delegate void FinalChange2(object sender, MouseEventArgs e);
       
        #endregion



        #region Property

        /// <summary>
        /// Property of the bUseAsFreq
        /// </summary>
        public bool bUseAsFreq
        {
            get
            {
                return _bUseAsFreq;
            }
            set
            {
                _bUseAsFreq = value;
                // Switching the scale recomputes the pixel ratio, but the thumbs stay where they
                // are until TrackValue or TrackValue2 is set again.
                GetLengthToStep();
            }
        }

        /// <summary>
        /// Property of maximum value
        /// </summary>
        public double MaxValue
        {
            get
            {
                return maxValue;
            }
            set
            {
                maxValue = value;
                // Every range or step change recomputes the ratios through GetLengthToStep; the
                // thumbs are not moved here.
                GetLengthToStep();
            }
        }

        /// <summary>
        /// Property of minimum value
        /// </summary>
        public double MinValue
        {
            get
            {
                return minValue;
            }
            set
            {
                minValue = value;
                GetLengthToStep();
            }
        }

        /// <summary>
        /// step number (overall range/ step number)
        /// </summary>
        public int Step
        {
            get
            {
                return step;
            }
            set
            {
                step = value;
                GetLengthToStep();
            }
        }

        /// <summary>
        /// Property of tick frequency 
        /// </summary>
        public int TickFrequency
        {
            get
            {
                return tickFrequency;
            }
            set
            {
                // Only feeds Ticks; it does not change drawing or the ratios.
                tickFrequency = value;
            }
        }

        /// <summary>
        /// scroll slider number 
        /// </summary>
        public int SliderNum
        {
            get
            {
                return sliderNum;
            }
            set
            {
                // Takes effect at the next ReDrawPath, which picks the active-fill shape from it,
                // and at the next paint.
                sliderNum = value;
            }
        }

        /// <summary>
        /// Property of the ticks 
        /// </summary>
        /// Property read only
        public int Ticks
        {
            // For a range of 0 to 100 with a frequency of 30 this gives ceil(3.33) = 4.
            get
            {
                // get tick's count,(overall range/ tick frequency)
                ticks = (int)Math.Ceiling(((double)(MaxValue - MinValue)) / tickFrequency);
                return ticks;
            }
        }

        /// <summary>
        /// valid check
        /// </summary>
        private void TrackValueValidCheck(double inValue)
        {         
                // Clamps into [minValue, maxValue]; then, with two thumbs, a value reaching or
                // passing thumb 2 keeps the previous value when that lies below thumb 2, so with
                // thumb 2 at 500 an input of 600 leaves thumb 1 where it was.
                if (inValue > maxValue)
                {
                    trackValue = maxValue;
                }
                else if (inValue < minValue)
                {
                    trackValue = minValue;
                }
                else
                {
                    trackValue = inValue;
                }

                if (sliderNum == 2)
                {
                    if (trackValue >= trackValue2)
                    {
                        trackValue = (lastTrackValue >= minValue && lastTrackValue < trackValue2) ? lastTrackValue : minValue;
                    }
                }
        }

        /// <summary>
        /// Property of the current value of track slider
        /// </summary>
        public double TrackValue
        {
            get
            {
                return trackValue;
            }
            set
            {
                // Validation runs first so the thumb is placed from the stored, corrected value;
                // TrackValueMove also records it as lastTrackValue.
                TrackValueValidCheck(value);
                TrackValueMove();
                trackValueAssigned = true;
            }
        }

        private void Track2ValueValidCheck(double inValue)
        {
            
                // Clamps like TrackValueValidCheck, but the ordering test runs whatever SliderNum
                // is: a value at or below thumb 1 keeps the previous value when that lies above
                // thumb 1, and otherwise jumps to maxValue.
                if (inValue > maxValue)
                {
                    trackValue2 = maxValue;
                }
                else if (inValue < minValue)
                {
                    trackValue2 = minValue;
                }
                else
                {
                    trackValue2 = inValue;
                }

                if (trackValue2 <= trackValue)
                {
                    trackValue2 = (lastTrackValue2 > trackValue && lastTrackValue2 <= maxValue) ? lastTrackValue2 : maxValue;
                }            
        }

        public double TrackValue2
        {
            get
            {
                return trackValue2;
            }
            set
            {
                Track2ValueValidCheck(value);
                TrackValueMove2();
                trackValue2Assigned = true;
            }
        }

        /// <summary>
        /// property to return the rectangle track and button block
        /// </summary>
        /// Property read only
        [Browsable(false)]
        public Rectangle BorderBox
        {
            get
            {
                return borderbox;
            }
        }

        /// <summary>
        /// property to return the rectangle px border
        /// </summary>
        /// Property read only
        [Browsable(false)]
        public Rectangle DisableRect
        {
            get
            {
                return disableRect;
            }
        }

        /// <summary>
        /// Gets or sets the ColorTable that is used to paint the menu.
        /// </summary>
        [Browsable(false)]
        public TrackBarColorTable ColorTable
        {
            get
            {
                // Created on first read, so the getter returns a table even after null has been
                // assigned.
                if (_colorTable == null)
                    _colorTable = new TrackBarColorTable();

                return _colorTable;
            }
            set
            {
                _colorTable = value;
                this.Invalidate();
            }
        }

        #endregion

        public VistaTrackBar()
        {
            // User painting with double buffering avoids flicker on each drag redraw, and
            // Selectable lets the control take focus so arrow keys reach it.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.Selectable | ControlStyles.ResizeRedraw, true);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams param = base.CreateParams;
                param.Style &= ~0x02000000;  // Turn off WS_CLIPCHILDREN
                return param;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Releasing the left button ends the drag; the thumb keeps its last position and
            // value.
            if (e.Button == MouseButtons.Left)
            {
                isBlockDown = false;

                    if (isAdd)
                    {
                        isAdd = false;
                    }

                    if (isSub)
                    {
                        isSub = false;
                    }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
                        
            if (isBlockDown)
            {
                // Turns the pointer X into the thumb's new left edge using the grab offset, then
                // clamps it to the travel range.
                int val = e.X - grabOffsetX;

                if (val < blockLeftBorder )
                {
                    val = blockLeftBorder;
                }
                if (val > blockRightBorder )
                {
                    val = blockRightBorder;
                }

                if (!isSlider2)
                {
                    //Slider1 < Slider2
                    if ((sliderNum == 2) && (val >= (btnMoveBlockLocation2.X - btnMoveBlock.Width / 10)))
                    {
                        // Keeps thumb 1's left edge at least a tenth of a thumb width short of
                        // thumb 2's; with 20 px thumbs that is 2 px.
                        val = btnMoveBlockLocation2.X - btnMoveBlock.Width / 10;
                    }

                    // The position comes straight from the pointer, and the value is derived from
                    // it below.
                    btnMoveBlockLocation.X = val;
                    btnMoveBlockLocation.Y = btnMoveBlock.Location.Y;
                    btnMoveBlock.Location = btnMoveBlockLocation;

                    if (_bUseAsFreq)
                    {
                        // Inverse of TrackValueMove on the log scale: pixels divided by
                        // pointToStepFreq, plus minLog, divided by ten, raised as a power of ten
                        // and truncated; for 20 to 20000 on a 200 px track, 133 px gives about
                        // 1977.
                        int newVal = (int)Math.Pow(10, ((((val - blockLeftBorder) / (pointToStepFreq * 1)) + minLog) / 10));
                        TrackValueValidCheck(newVal);
                    }
                    else
                    {
                        // Linear inverse: pixels divided by pointToStepNormal, plus minValue; with
                        // a ratio of 2 and minValue 0, 60 px gives 30.
                        double newVal = ((val - blockLeftBorder) / pointToStepNormal) + minValue;
                        TrackValueValidCheck(newVal);
                    }
                    ChangeValues();
                }
                else
                {
                    //Slider1 < Slider2
                    if (val <= (btnMoveBlockLocation.X + btnMoveBlock.Width / 10))
                    {
                        val = btnMoveBlockLocation.X + btnMoveBlock.Width / 10;
                    }

                    btnMoveBlockLocation2.X = val;
                    btnMoveBlockLocation2.Y = btnMoveBlock2.Location.Y;
                    btnMoveBlock2.Location = btnMoveBlockLocation2;

                    if (_bUseAsFreq)
                    {
                        int newVal = (int)Math.Pow(10, ((((val - blockLeftBorder) / (pointToStepFreq * 1)) + minLog) / 10));
                        Track2ValueValidCheck(newVal);
                    }
                    else
                    {
                        // Unlike thumb 1, thumb 2's linear value is truncated to a whole number
                        // before validation.
                        int newVal = (int)(((val - blockLeftBorder) / pointToStepNormal) + minValue);
                        Track2ValueValidCheck(newVal);
                    }
                    ChangeValues2();
                }

                // The active fill follows the new thumb centres, then a repaint is queued.
                ReDrawPath();
                this.Invalidate();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Button == MouseButtons.Left)
            {
                Boolean isTrack1 = false;
                Boolean isTrack2 = false;

                // The hit test is inclusive on all four edges of each thumb rectangle.
                if (e.X >= btnMoveBlock.X
                    && e.X <= btnMoveBlock.X + btnMoveBlock.Width
                    && e.Y >= btnMoveBlock.Y
                    && e.Y <= btnMoveBlock.Y + btnMoveBlock.Height)
                {            
                        isTrack1 = true;
                }

                if (sliderNum == 2
                    && e.X >= btnMoveBlock2.X
                    && e.X <= btnMoveBlock2.X + btnMoveBlock2.Width
                    && e.Y >= btnMoveBlock2.Y
                    && e.Y <= btnMoveBlock2.Y + btnMoveBlock2.Height)
                {
                        isTrack2 = true;                    
                }

                // When overlapping thumbs are both hit, the click is split at the midpoint between
                // thumb 1's left edge and thumb 2's right edge: thumbs at 100 and 110 with width
                // 20 give 115, so a click at 116 takes thumb 2.
                if (isTrack1 && isTrack2)
                {
                    int middlePoint = (((btnMoveBlock2.X + btnMoveBlock.Width) - btnMoveBlock.X) / 2) + btnMoveBlock.X;

                    if (e.X > middlePoint)
                    {
                        isTrack1 = false;
                    }
                    else
                    {
                        isTrack2 = false;
                    }
                }

                if (isTrack1)
                {
                    // Records the grab offset and which thumb is active; the repaint shows that
                    // thumb's pressed image.
                    grabOffsetX = e.X - btnMoveBlock.X;
                    isBlockDown = true;

                    isSlider2 = false;

                    Invalidate();
                }

                if (isTrack2)
                {
                    grabOffsetX = e.X - btnMoveBlock2.X;
                    isBlockDown = true;

                    isSlider2 = true;

                    Invalidate();
                }

            }
        }

        private void ReDrawPath()
        {
            // Rebuilds only the active fill and reuses the EnableGraph created in OnResize, so
            // OnResize must have run first; thumb centres are the left edge plus half the thumb
            // width.
            int startX = 0;
            int Track1BallMiddle_X = btnMoveBlockLocation.X + (btnMoveBlockSize.Width / 2);
            int Track2BallMiddle_X = btnMoveBlockLocation2.X + (btnMoveBlockSize.Width / 2);
            int endX = Width;

            EnableGraph.Reset();

            // One thumb fills from the rounded left end to its centre; two thumbs fill a plain
            // rectangle between their centres.
            if (sliderNum == 1)
            {
                // single slider
                #region    single slider

                EnableGraph.AddArc(startX, interTrackLen, radius * 2, radius * 2, 180, 90);
                EnableGraph.AddLine(new Point(startX + radius, interTrackLen), new Point(Track1BallMiddle_X, interTrackLen));
                EnableGraph.AddLine(new Point(Track1BallMiddle_X, interTrackLen), new Point(Track1BallMiddle_X, this.Height - interTrackLen));
                EnableGraph.AddLine(new Point(Track1BallMiddle_X, this.Height - interTrackLen), new PointF(startX + radius, this.Height - interTrackLen));
                EnableGraph.AddArc(startX, this.Height - interTrackLen - radius * 2, radius * 2, radius * 2, 90, 90);
                EnableGraph.AddLine(new PointF(startX, this.Height - interTrackLen - radius), new PointF(startX, interTrackLen + radius));
                EnableGraph.CloseAllFigures();

                #endregion
            }
            else
            {
                // dual sliders
                #region dual sliders

                EnableGraph.AddLine(new Point(Track1BallMiddle_X, interTrackLen), new Point(Track2BallMiddle_X, interTrackLen)); //up
                EnableGraph.AddLine(new Point(Track2BallMiddle_X, interTrackLen), new Point(Track2BallMiddle_X, this.Height - interTrackLen)); //right
                EnableGraph.AddLine(new Point(Track2BallMiddle_X, this.Height - interTrackLen), new Point(Track1BallMiddle_X, this.Height - interTrackLen)); //down
                EnableGraph.AddLine(new Point(Track1BallMiddle_X, this.Height - interTrackLen), new Point(Track1BallMiddle_X, interTrackLen)); //left

                EnableGraph.CloseAllFigures();

                #endregion
                
            }
        }


        #region   Change Event
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            borderbox = new Rectangle(0, 0, Width, Height);


            // With Height 30, trackHigh is 10, interTrackLen is 10 and radius is 5, so the bar
            // spans y 10 to 20 and its ends are half circles.
            trackHigh = this.Height / 3;
            interTrackLen = this.Height / 2 - trackHigh / 2;
            radius = trackHigh / 2;

            disableRect = new Rectangle(0, 0, Width, Height);
            enableRect = new Rectangle(0, 0, Width, Height);

            // Thumb size, right border and travel follow the current size, as in InitialConrol.
            btnMoveBlockSize = new Size((int)(Height * 1.0), (int)(Height * 1.0));
            btnMoveBlock.Size = btnMoveBlockSize;
            btnMoveBlock2.Size = btnMoveBlockSize;
            blockRightBorder = this.Width - btnMoveBlockSize.Width;
            trackLineWidth = Width - btnMoveBlockSize.Width;

            // The paths are rebuilt on every resize; backGraph is the full-width rounded bar used
            // both as the background and as the disabled fill.
            if (backGraph != null) backGraph.Dispose();
            if (EnableGraph != null) EnableGraph.Dispose();
            if (Slider2AfterGraph != null) Slider2AfterGraph.Dispose();
            backGraph = new GraphicsPath();
            EnableGraph = new GraphicsPath();
            Slider2AfterGraph = new GraphicsPath();

            //backGraph
            int startX = 0;
            int endX = Width;

            backGraph.AddArc(startX, interTrackLen, radius * 2, radius * 2, 180, 90);
            backGraph.AddLine(new Point(startX + radius, interTrackLen), new Point(endX - radius, interTrackLen));
            backGraph.AddArc((endX - 2 * radius), interTrackLen, radius * 2, radius * 2, 270, 90);
            backGraph.AddLine(new PointF(endX, interTrackLen + radius), new PointF(endX, this.Height - interTrackLen - radius));
            backGraph.AddArc((endX - 2 * radius), this.Height - interTrackLen - radius * 2, radius * 2, radius * 2, 0, 90);
            backGraph.AddLine(new PointF(endX - radius, this.Height - interTrackLen), new PointF(startX + radius, this.Height - interTrackLen));
            backGraph.AddArc(startX, this.Height - interTrackLen - radius * 2, radius * 2, radius * 2, 90, 90);
            backGraph.AddLine(new PointF(startX, this.Height - interTrackLen - radius), new PointF(startX, interTrackLen + radius));

            backGraph.CloseAllFigures();

            //enableGraph            
                ReDrawPath();            

            // Recomputes the ratios with the trackLineWidth set above.
            GetLengthToStep();

            // Thumbs are placed again from their values on the resized track.
            if (Created)
            {
                TrackValueMove();
                TrackValueMove2();
            }
        }
        #endregion

        private void ChangeValues()
        {
            // The direction is judged against lastTrackValue, and lastTrackValue is then updated
            // so the next call compares with this value.
            if (trackValue > lastTrackValue)
            {
                valueChangeStatus = ValueStatus.Add;
            }
            else if (trackValue < lastTrackValue)
            {
                valueChangeStatus = ValueStatus.Subtract;
            }
            else
            {
                valueChangeStatus = ValueStatus.None;
            }

            // The event is raised without checking that the value changed, so handlers can receive
            // None.
            if ((TrackValueChange1 != null))
                TrackValueChange1(this, valueChangeStatus);

            lastTrackValue = trackValue;
        }

        private void ChangeValues2()
        {
            if (trackValue2 > lastTrackValue2)
            {
                valueChangeStatus2 = ValueStatus.Add;
            }
            else if (trackValue2 < lastTrackValue2)
            {
                valueChangeStatus2 = ValueStatus.Subtract;
            }
            else
            {
                valueChangeStatus2 = ValueStatus.None;
            }

            if ((TrackValueChange2 != null))
                TrackValueChange2(this, valueChangeStatus2);

            lastTrackValue2 = trackValue2;
        }

        private void FuncFinalChangeValues1()
        {
            // Final events carry a blank MouseEventArgs with no button and zero clicks, position
            // and wheel delta.
            MouseEventArgs ea = new MouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, 0, 0, 0);
            if (FinalValueChange1 != null)
                FinalValueChange1(this, ea);
            return;
        }

        private void FuncFinalChangeValues2()
        {
            MouseEventArgs ea = new MouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, 0, 0, 0);
            if (FinalValueChange2 != null)
                FinalValueChange2(this, ea);
            return;
        }

        public void TrackValueMove()
        {
            double length;
            // Maps the value to the thumb's left edge as the inverse of OnMouseMove: on the log
            // scale, ten times log10 minus minLog, times pointToStepFreq, so 2000 on 20 to 20000
            // over 200 px gives about 133 px.
            if (_bUseAsFreq)
            {
                length = (Math.Log10(trackValue) * 10 - minLog) * pointToStepFreq;
            }
            else
            {
                // Linear case: with minValue 0 and a ratio of 2, a value of 30 gives 60 px.
                length = (trackValue - minValue) * pointToStepNormal;
            }

            // Truncated to whole pixels; blockLeftBorder is 0 after InitialConrol.
            int x = (int)(blockLeftBorder + length);

            // modify track point location
            btnMoveBlock.Location = new Point(x, btnMoveBlock.Location.Y);
            btnMoveBlockLocation.X = x;
            // record current track value
            lastTrackValue = trackValue;

            ReDrawPath();
            Invalidate(); // reDraw the trackBar
        }

        public void TrackValueMove2()
        {
            double length;

            if (_bUseAsFreq)
            {
                length = (Math.Log10(trackValue2) * 10 - minLog) * pointToStepFreq;
            }
            else
            {
                length = (trackValue2 - minValue) * pointToStepNormal;
            }

            int x = (int)(blockLeftBorder + length);

            // modify track point location
            btnMoveBlock2.Location = new Point(x, btnMoveBlock2.Location.Y);
            btnMoveBlockLocation2.X = x;

            // record current track value
            lastTrackValue2 = trackValue2;

            ReDrawPath();
            Invalidate(); // reDraw the trackBar
        }

        public double GetStepToPointWidth(int stepNum)
        {
            // Value units per pixel for a given step count, (range / stepNum) / trackLineWidth; a
            // range of 100, stepNum 1 and 200 px give 0.5.
            return (((maxValue - minValue) / stepNum) / trackLineWidth);
        }

        public double GetPointToStep(int stepNum)
        {
            // Reciprocal of GetStepToPointWidth, in pixels per value unit, which is 2 for the same
            // numbers.
            return trackLineWidth / (((maxValue - minValue) / stepNum) * 1);
        }


        /// <summary>
        /// Calculate the ratio := 
        /// step ...  drive length(point)
        ///           Track ball length
        /// </summary>
        public void GetLengthToStep()
        {
            // A nonpositive (range / step) leaves the previous ratios and midpoint untouched; the
            // log branch applies the same check to the log range before it stores minLog and
            // maxLog.
            if (_bUseAsFreq)
            {
                double newMaxLog = 10 * Math.Log10(maxValue);
                double newMinLog = 10 * Math.Log10(minValue);

                if (((newMaxLog - newMinLog) / step) <= 0)
                {
                    return;
                }

                maxLog = newMaxLog;
                minLog = newMinLog;

                // For 20 to 20000, step 1 and 200 px this gives 200 / 30, about 6.67 pixels per
                // log unit.
                pointToStepFreq = trackLineWidth / (maxLog - minLog);

                // The midpoint halfway between the logs is turned back into a value and truncated,
                // so 20 to 20000 gives 10^2.80, about 632.
                double averageValue = (((maxLog - minLog) / 2) + minLog);
                halfValue = (int)(Math.Pow(10, (averageValue / 10)));
            }
            else
            {
                if (((maxValue - minValue) / step) <= 0)
                {
                    return;
                }

                // For 0 to 100 and 200 px this gives 200 / 100 = 2 pixels per unit.
                pointToStepNormal = trackLineWidth / (maxValue - minValue);

                // This is half the range width and is not offset by minValue.
                halfValue = (maxValue - minValue)/2;
            }
        }

        /// <summary>
        /// new control create, do initial control
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            InitialConrol();
        }

        private void InitialConrol()
        {
            // left border as this component left value
            blockLeftBorder = BorderBox.X + 0;

            // Thumbs are squares as tall as the control; thumb 1 starts at the left border and
            // thumb 2 at the right border.
            btnMoveBlockLocation = new Point(blockLeftBorder, BorderBox.Y + 0);
            btnMoveBlockSize = new Size((int)(Height * 1.0), (int)(Height * 1.0));
            btnMoveBlock = new Rectangle(btnMoveBlockLocation, btnMoveBlockSize);

            //right border: this component width - moveBlock width
            blockRightBorder = this.Width  - btnMoveBlock.Width;

            btnMoveBlockLocation2 = new Point(blockRightBorder, BorderBox.Y + 0);
            btnMoveBlock2 = new Rectangle(btnMoveBlockLocation2, btnMoveBlockSize);


            // track overall length = current width - button width
            trackLineWidth = Width - btnMoveBlockSize.Width;

            // Values not assigned at run time before creation are reset to the range ends without
            // validation; their thumbs keep the border positions set above, which match minValue
            // and MaxValue on the linear scale.
            if (DesignMode || !trackValueAssigned)
                trackValue = minValue;
            if (DesignMode || !trackValue2Assigned)
                trackValue2 = MaxValue;

            //Draw the path
            if (!DesignMode)
            {
                // The fill path is built only at run time; in the designer OnPaint runs this
                // method again on each paint.
                ReDrawPath();
            }

            // The ratios come last because they need the trackLineWidth set above.
            GetLengthToStep();

            // Values assigned before creation are placed on the track now that the ratios are known.
            if (!DesignMode)
            {
                if (trackValueAssigned)
                    TrackValueMove();
                if (trackValue2Assigned)
                    TrackValueMove2();
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // Repaints so that the focus-driven pressed image on the active thumb is cleared.
            this.Invalidate(false);
        }

        private void CalcValue(Keys keyData, bool bFinal)
        {
            // Acts on the thumb last grabbed, which is thumb 1 until a thumb is clicked; arrow
            // keys move the value by one unit whatever the Step or scale, while on key release the
            // value is applied again unchanged and the final event is raised instead.
            double value = 0;
            if (isSlider2)
            {
                value = trackValue2;
            }
            else
            {
                value = trackValue;
            }

            double previous = value;

            if (bFinal == false)
            {
                if (keyData == Keys.Left) { value--; }
                else if (keyData == Keys.Right) { value++; }
            }

            // Marks the next paint to show the active thumb as pressed.
            bKeyEvent = true;

            if (isSlider2)
            {
                // Setting the property validates the value and moves the thumb before the event is
                // raised.
                TrackValue2 = value;

                if (bFinal)
                    FuncFinalChangeValues2();
                else
                {
                    lastTrackValue2 = previous;
                    ChangeValues2();
                }
            }
            else
            {
                TrackValue = value;
                if (bFinal)
                    FuncFinalChangeValues1();
                else
                {
                    lastTrackValue = previous;
                    ChangeValues();
                }
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Every key release, not only the arrows, raises the final event for the active thumb.
            CalcValue(e.KeyData, true);
            base.OnKeyUp(e);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Arrow keys would normally move focus between controls, so handling them here lets a
            // focused slider step its value instead; other keys, or a control without focus, are
            // left unprocessed.
            if (!Focused) return false;

            switch (keyData)
            {
                case Keys.Left:
                case Keys.Right:
                    CalcValue(keyData, false);
                    return true;
                default:
                    return false;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            
            if (DesignMode)
            {
                // In the designer the geometry is rebuilt on every paint, so it follows size
                // changes made there.
                InitialConrol();
            }

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // When enabled, the dark background bar is drawn first and the blue active fill over
            // it; each blend uses one colour at every stop, so both fills are solid. When
            // disabled, only a grey bar is drawn, with no active fill.
            if (Enabled == true)
            {
                using (LinearGradientBrush outDisableRectangle = new LinearGradientBrush(disableRect, Color.Transparent, Color.Transparent, LinearGradientMode.Vertical))
                {
                    ColorBlend outDisableRectangleColorBlend = new ColorBlend();
                    outDisableRectangleColorBlend.Colors = new Color[] { Color.FromArgb(51, 51, 51), Color.FromArgb(51, 51, 51), Color.FromArgb(51, 51, 51) };
                    outDisableRectangleColorBlend.Positions = new float[] { 0f, 0.5f, 1f };
                    outDisableRectangle.InterpolationColors = outDisableRectangleColorBlend;

                    e.Graphics.FillPath(outDisableRectangle, backGraph);

                }
                using (LinearGradientBrush enableRectangle = new LinearGradientBrush(enableRect, Color.Transparent, Color.Transparent, LinearGradientMode.Vertical))
                {
                    ColorBlend enableRectangleColorBlend = new ColorBlend();
                    enableRectangleColorBlend.Colors = new Color[] { Color.FromArgb(0, 102, 255), Color.FromArgb(0, 102, 255), Color.FromArgb(0, 102, 255) };
                    enableRectangleColorBlend.Positions = new float[] { 0f, 0.95f, 1f };
                    enableRectangle.InterpolationColors = enableRectangleColorBlend;

                    e.Graphics.FillPath(enableRectangle, EnableGraph);
                }
            }
            else
            {
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(170, 170, 170)))
                {
                    e.Graphics.FillPath(brush, backGraph);
                }
            }

            Image imgsliderA;
            Image imgsliderB;


            imgsliderA = CydeVik.Properties.Resources.circle;
            imgsliderB = CydeVik.Properties.Resources.circle;
            
            // The active thumb shows the pressed image while it is dragged, after a key step, or
            // while the control has focus.
            if (isBlockDown || bKeyEvent == true || Focused == true)
            {
                bKeyEvent = false;
                if (isSlider2)
                {
                    imgsliderB.Dispose();
                    imgsliderB = CydeVik.Properties.Resources.circle_click;
                }
                else
                {
                    imgsliderA.Dispose();
                    imgsliderA = CydeVik.Properties.Resources.circle_click;
                }
            }

            // With two thumbs the active one is drawn last, so it sits on top where they overlap.
            if (sliderNum != 2)
            {
                e.Graphics.DrawImage(imgsliderA, btnMoveBlock.X, btnMoveBlock.Y, btnMoveBlockSize.Width, btnMoveBlockSize.Height);
            }
            else
            {
                if (isSlider2)
                {
                    e.Graphics.DrawImage(imgsliderA, btnMoveBlock.X, btnMoveBlock.Y, btnMoveBlockSize.Width, btnMoveBlockSize.Height);
                    e.Graphics.DrawImage(imgsliderB, btnMoveBlock2.X, btnMoveBlock2.Y, btnMoveBlockSize.Width, btnMoveBlockSize.Height);
                }
                else
                {
                    e.Graphics.DrawImage(imgsliderB, btnMoveBlock2.X, btnMoveBlock2.Y, btnMoveBlockSize.Width, btnMoveBlockSize.Height);
                    e.Graphics.DrawImage(imgsliderA, btnMoveBlock.X, btnMoveBlock.Y, btnMoveBlockSize.Width, btnMoveBlockSize.Height);
                }
            }

            imgsliderA.Dispose();
            imgsliderB.Dispose();
        }
    }
}

/*
 * Draws and edits a multi-band graphic equalizer: a row of gain sliders, one per band, plus three
 * sliders on the right that show and edit the selected band's Q, centre frequency and gain.
 * InitCalcTrackData builds all geometry from the control size and the layout properties, and it
 * resets every band to its default values. The Calc and Move methods turn stored values into knob
 * positions, and mouse drags and arrow keys turn positions or steps back into values. mCircleData,
 * mTrackGraph and mBackRect share one index: bands come first, then the Q, frequency and gain
 * knobs at FreqNum, FreqNum + 1 and FreqNum + 2. FreqIndex names the selected band and trackIndex
 * names the active knob. Every change copies the first 31 bands into mEqs and raises
 * SpecTrackChange, and releasing a key raises FinalSpecValueChange.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using CydeVik.Properties;

namespace CydeVik
{
    public partial class SpecTrack : UserControl
    {
        public EQS[] Eqs
        {
            get { //Out Value
                // Reads back only with the 31-band layout, whose mTrackValue holds 34 entries (as
                // the setter requires); any other count yields null.
                if (mTrackValue.Count != 34)
                {
                    return null;
                }
                for (int i = 0; i < 31; i++)
                {
                    // Fc is cast to UInt16 and Gain and Q to float, and each read refills and
                    // returns the same mEqs array rather than a new one.
                    mEqs[i].Gain = (float)mTrackValue[i];
                    mEqs[i].Fc = (UInt16)mFreq[i];
                    mEqs[i].Q = (float)mQ[i];
                }
                return mEqs;
            }
            set
            {   //input Value
                if (value == null)
                {
                    return;
                }
                // Input is accepted only when 31 bands are given and mTrackValue has 34 entries,
                // which is the layout InitCalcTrackData builds for FreqNum = 31: 31 band slots
                // plus the Q, frequency and gain slots.
                if (value.Length != 31 || mTrackValue.Count != 34)
                {
                    return;
                }
                for (int i = 0; i < 31; i++)
                {
                    // Values are stored as given, without the min/max clamping that TrackValue
                    // applies.
                    mTrackValue[i] = value[i].Gain;
                    mFreq[i] = value[i].Fc;
                    mQ[i] = value[i].Q;
                }
                // The right-hand knobs are placed for the selected band first, then every band
                // knob; CalcQposition uses the stepsQ left by the last TrackValueMove.
                CalcQposition();
                CalcFreqRangeAndPosition();
                CalcParamGainPosition();
                TrackValueMove();
                Invalidate();
            }
        }
        /// <summary>
        /// The layout properties here only store their value; the geometry changes at the next
        /// InitCalcTrackData, which runs on resize or from a ratio setter.
        /// </summary>
        public int TopHigh
        {//顶端高度 
            get
            {
                return _topHigh;
            }
            set
            {
                _topHigh = value;
            }
        }
        public int BottomHigh
        {//底部高度
            get
            {
                return _bottomHigh;
            }
            set
            {
                _bottomHigh = value;
            }
        }
        public int LeftTrackPosX
        {//增益左侧往右多少
            get
            {
                return _LeftTrackPosX;
            }
            set
            {
                _LeftTrackPosX = value;
            }
        }
        public int GainoneTrackWidth
        {//一段的宽度
            get
            {
                return _GainTrackWidth;
            }
            set
            {
                _GainTrackWidth = value;
            }
        }
        public int ParamTrackWidth
        {//Q值和Freq的一侧的宽度
            get
            {
                return _ParamTrackWidth;
            }
            set
            {
                _ParamTrackWidth = value;
            }
        }
        public int ParamTrackPosX
        {//Q,增益和Freq的左侧往右移动
            get
            {
                return _ParamTrackPosX;
            }
            set
            {
                _ParamTrackPosX = value;
            }
        }
        /// <summary>
        /// MinValue and MaxValue bound gains for clamping and scale the gain sliders through steps;
        /// setting them does not move existing knobs until the next layout or value change.
        /// </summary>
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
        /// <summary>
        /// Clamps a gain into [_minValue, _maxValue]; with the defaults 0 and 3600, an input of
        /// 4000 becomes 3600 and -5 becomes 0.
        /// </summary>
        private double TrackValueValidCheck(double inValue)
        {
            double outValue = inValue;
            if (inValue > _maxValue)
            {
                outValue = _maxValue;
            }
            else if (inValue < _minValue)
            {
                outValue = _minValue;
            }
            return outValue;
        }
        /// <summary>
        /// The getter hands out the live list, so edits through it change the control's data
        /// without repositioning knobs or repainting.
        /// </summary>
        public List<double> TrackValue
        {
            get
            {
                return mTrackValue;
            }
            set
            {
                // A longer list is ignored entirely; a shorter one updates only the leading
                // entries, each one clamped.
                if (value.Count > mTrackValue.Count)
                {
                    return;
                }
                for (int i = 0; i < value.Count; i++)
                {
                    mTrackValue[i] = TrackValueValidCheck(value[i]);
                }
                // Only the band knobs are repositioned here; the right-hand gain knob keeps its
                // place until the next CalcParamGainPosition.
                TrackValueMove();
                Invalidate();
            }
        }
        public double MinQ
        {
            get
            {
                return _minQ;
            }
            set
            {
                _minQ = value;
            }
        }
        public double MaxQ
        {
            get
            {
                return _maxQ;
            }
            set
            {
                _maxQ = value;
            }
        }
        /// <summary>
        /// Unlike TrackValue and TrackFreq, this getter returns a copy, so edits to the result do
        /// not reach the control.
        /// </summary>
        public List<double> TrackQ
        {
            get
            {
                List<double> outList = new List<double>();
                for (int i = 0; i < mQ.Count; i++)
                {
                    outList.Add(mQ[i]);
                }
                return outList;
            }
            set
            {
                if (value.Count > mQ.Count)
                {
                    return;
                }
                // Q values are stored without clamping to MinQ/MaxQ, and only the Q knob for the
                // selected band is repositioned.
                for (int i = 0; i < value.Count; i++)
                {
                    mQ[i] = value[i];
                }
                CalcQposition();
                Invalidate();
            }
        }
        
        /// <summary>
        /// The getter returns the live list of the 31 band centre frequencies.
        /// </summary>
        public List<int> TrackFreq
        {
            get
            {
                return mFreq;
            }
            set
            {
                if (value.Count > mFreq.Count)
                {
                    return;
                }
                for (int i = 0; i < value.Count; i++)
                {
                    // Entries below 20 or above 20000 Hz are skipped silently and the old value
                    // stays; no repaint is requested here.
                    if (value[i] >= 20 && value[i] <= 20000)
                    {
                        mFreq[i] = value[i];
                    }
                }
            }
        }
        /// <summary>
        /// Sets the number of band sliders, which is read at the next InitCalcTrackData; the cell
        /// width, the band loop and the index offsets of the three parameter knobs all depend on
        /// it.
        /// </summary>
        public int FreqNum
        {
            get
            {
                return _FreqNum;
            }
            set
            {
                _FreqNum = value;
            }
        }
        /// <summary>
        /// Sets the fraction of each band cell that the knob uses, clamped to 0.1..1.0; setting it
        /// rebuilds the layout at once, which resets all gains, frequencies and Q values.
        /// </summary>
        public double LeftTrackWidthRatio
        {
            get
            {
                return _leftTrackWidthRatio;
            }
            set
            {
                if (value > 1.0)
                {
                    _leftTrackWidthRatio = 1.0;
                }
                else if (value < 0.1)
                {
                    _leftTrackWidthRatio = 0.1;
                }
                else
                {
                    _leftTrackWidthRatio = value;
                }
                InitCalcTrackData();
            }
        }
        /// <summary>
        /// Sets the fraction of the knob width that each band bar uses, clamped to 0.1..1.0; it
        /// rebuilds and resets the layout like LeftTrackWidthRatio.
        /// </summary>
        public double LeftBarRatio
        {
            get
            {
                return _leftBarRatio;
            }
            set
            {
                if (value > 1.0)
                {
                    _leftBarRatio = 1;
                }
                else if (value < 0.1)
                {
                    _leftBarRatio = 0.1;
                }
                else
                {
                    _leftBarRatio = value;
                }
                InitCalcTrackData();
            }
        }
        /// <summary>
        /// Does the same for the three parameter bars on the right.
        /// </summary>
        public double RightBarRatio
        {
            get
            {
                return _rightBarRatio;
            }
            set
            {
                if (value > 1.0)
                {
                    _rightBarRatio = 1.0;
                }
                else if (value < 0.1)
                {
                    _rightBarRatio = 0.1;
                }
                else
                {
                    _rightBarRatio = value;
                }
                InitCalcTrackData();
            }
        }

        #region 事件定义
        /// <summary>
        /// Raised on every intermediate change with the shared mEqs array, which later changes
        /// overwrite in place.
        /// </summary>
        public delegate void ValueChange(SpecTrack mSpecTrack, EQS[] outEqs);
        public event ValueChange SpecTrackChange;
        /// <summary>
        /// Raised when a key is released; the arguments carry no button and zero coordinates, so
        /// handlers get no values from them.
        /// </summary>
        public delegate void FinalValueChange(object sender, MouseEventArgs e);//mou Up up -->Final 
        public event FinalValueChange FinalSpecValueChange;
        #endregion
        #region 控件内部
        /// <summary>
        /// Per-track geometry, all indexed alike: band tracks 0..FreqNum-1, then the Q, frequency
        /// and parameter-gain tracks.
        /// </summary>
        private List<GraphicsPath> mTrackGraph = new List<GraphicsPath>();
        private List<Rectangle> mBackRect = new List<Rectangle>();
        /// <summary>
        /// Knob hit boxes and draw positions; cStartY and cEndY move as values change, while the X
        /// values stay fixed after layout.
        /// </summary>
        private List<circleData> mCircleData = new List<circleData>();

        /// <summary>
        /// Holds one gain per track, FreqNum + 3 in all; drag and key code only write the entry at
        /// the selected band.
        /// </summary>
        private List<double> mTrackValue = new List<double>();
        /// <summary>
        /// mQ and mFreq always hold 31 entries, whatever FreqNum is.
        /// </summary>
        private List<double> mQ = new List<double>();
        private List<int> mFreq = new List<int>();
        /// <summary>
        /// Shared output array, refilled from the lists before each event or Eqs read.
        /// </summary>
        private EQS[] mEqs = new EQS[31];
        /// <summary>
        /// Knob edge length in pixels, which is also the size at which knob images are drawn.
        /// </summary>
        private int oneTrackWidthInt;//Int
        /// <summary>
        /// Whole-pixel band cell width; every steps formula subtracts it from the track height.
        /// </summary>
        private int FreqWInt;
        //判断
        private double oneTrackWidth;
        private double FreqW;
        /// <summary>
        /// Vertical range allowed for a knob's centre during a drag, half a cell inside each end of
        /// the track.
        /// </summary>
        private int circleMaxTop;
        private int circleMaxBottom;
        /// <summary>
        /// Pixels per unit of gain, Q and frequency: turning a value into a position multiplies by
        /// these, and turning a position into a value divides.
        /// </summary>
        private double steps = 1.0;
        private double stepsQ = 1.0;
        private double stepsFreq = 1.0;
        /// <summary>
        /// Allowed frequency range for the selected band, kept between its neighbours by
        /// CalcFreqRangeAndPosition.
        /// </summary>
        private int _minInterF = 20;
        private int _maxInterF = 20000;

        /// <summary>
        /// Set while the left button holds a knob; OnMouseMove acts only while it is set.
        /// </summary>
        private bool isCircleDown = false;
        /// <summary>
        /// trackIndex is the active knob and can be any index into mCircleData; FreqIndex is the
        /// selected band whose Q, frequency and gain the right-hand knobs show.
        /// </summary>
        private int trackIndex = 0;
        private int FreqIndex = 0;
        /// <summary>
        /// The last values seen, used to skip events when a drag does not change the value.
        /// </summary>
        private double lastTrackValue = 0;
        private double lastQ = 0;
        private int lastFreq = 0;
        /// <summary>
        /// Axis label texts and positions; mStrHoriz gets one frequency label per band.
        /// </summary>
        private List<string> mStrHoriz = new List<string>();
        private List<string> mStrVeriz = new List<string>();
        private List<int> mPosVeriz = new List<int>();
        #endregion
        public SpecTrack()
        {
            InitializeComponent();
            // The control paints everything itself into one buffer and skips the background erase,
            // and a transparent BackColor is allowed.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            // Creates the 31 EQS entries once; the same array is refilled and passed out
            // afterwards.
            for (int i = 0; i < 31; i++)
            {
                mEqs[i] = new EQS();
            }
        }
        
        #region 属性定义
        /// <summary>
        /// Default layout in pixels and default value ranges: gains run from 0 to 3600 and Q from
        /// 0.1 to 20.
        /// </summary>
        private int _topHigh = 20;
        private int _bottomHigh = 50;
        private int _LeftTrackPosX = 0;//距左侧
        private int _GainTrackWidth = 100;
        private int _TrackHigh = 100;
        private int _ParamTrackWidth = 100;
        private int _ParamTrackPosX = 200;//距左侧
        private double _minValue = 0;
        private double _maxValue = 3600.0;

        private double _minQ = 0.1;
        private double _maxQ = 20;


        /// <summary>
        /// Eight bands by default, while the Eqs setter accepts data only when 31 bands are laid
        /// out.
        /// </summary>
        private int _FreqNum = 8;
        private double _leftTrackWidthRatio = 1.0;
        private double _leftBarRatio = 1.0;
        private double _rightBarRatio = 1.0;
        #endregion
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Clears one window-style bit from the base parameters before the handle is
                // created.
                cp.Style = cp.Style & ~0x02000000;
                return cp;
            }
        }
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Every resize rebuilds all geometry and so resets all band values to their defaults.
            InitCalcTrackData();
        }
        /// <summary>
        /// Rebuilds everything derived from size and layout, and resets the values: gains go to 0,
        /// frequencies to the log grid and Q to 43. For example, with width 100, 8 bands, ratio 1.0
        /// and height 300, FreqW is 12.5, the knob is 12 px, the track is 230 px and knob centres
        /// stay between y 26 and 244.
        /// </summary>
        private void InitCalcTrackData()
        {
            FreqW = (double)_GainTrackWidth / FreqNum;
            FreqWInt = (int)FreqW;
            oneTrackWidth = FreqW * _leftTrackWidthRatio;
            oneTrackWidthInt = (int)oneTrackWidth;
            _TrackHigh = this.Height - _topHigh - _bottomHigh;
            circleMaxTop = _topHigh + (int)(FreqW / 2);
            circleMaxBottom = this.Height - _bottomHigh - (int)(FreqW / 2);
            //计算增益条的宽度
            float lGainBarWidth = (float)(oneTrackWidth * _leftBarRatio);
            // Bars are at least 2 px wide, so the rounded ends have a radius of at least 1.
            if (lGainBarWidth < 2)
            {
                lGainBarWidth = 2;
            }
            // With a 12.5 px bar r1 is 6, and t1 centres the bar in its cell; t1 is 0 when the bar
            // fills the cell.
            int r1 = (int)(lGainBarWidth / 2);//条之间的空白宽度的一半
            int t1 = (int)((oneTrackWidth / 2) - (lGainBarWidth / 2));//增益条左侧偏离一格背景框的偏离距离
            foreach (GraphicsPath oldPath in mTrackGraph) { oldPath.Dispose(); }
            mTrackGraph.Clear();
            mBackRect.Clear();
            // Clearing here drops every current value, so values have to be set again after any
            // relayout.
            mTrackValue.Clear();
            mCircleData.Clear();

            for (int i = 0; i < FreqNum; i++)
            {//增益条
                GraphicsPath sGraphic = new GraphicsPath();
                int lTrackLeft = _LeftTrackPosX + (int)(i * FreqW) + t1;
                // Bars are inset by an eighth of a cell from the top and bottom of the track area.
                int lTrackTop = _topHigh + (int)(FreqW / 8);
                int lTrackBottom = this.Height - _bottomHigh - (int)(FreqW / 8);

                // The outline runs top half-circle, right edge, bottom half-circle, left edge, and
                // is closed into one capsule shape.
                sGraphic.AddArc(lTrackLeft, lTrackTop, 2 * r1, 2 * r1, 180, 180);
                sGraphic.AddLine(lTrackLeft + 2 * r1, lTrackTop + r1, lTrackLeft + 2 * r1, lTrackBottom - r1);
                sGraphic.AddArc(lTrackLeft, lTrackBottom - 2 * r1, 2 * r1, 2 * r1, 0, 180);
                sGraphic.AddLine(lTrackLeft, lTrackBottom - r1, lTrackLeft, lTrackTop + r1);
                sGraphic.CloseAllFigures();
                // This rectangle only bounds the gradient brush used to fill the path.
                Rectangle mRect = new Rectangle(lTrackLeft, lTrackTop, (int)lGainBarWidth, _TrackHigh);
                mTrackGraph.Add(sGraphic);
                mBackRect.Add(mRect);
                mTrackValue.Add(0);
                circleData rCircleData = new circleData();
                // The knob hit box starts at the cell's left edge and is one knob wide and one
                // knob tall.
                rCircleData.cStartX = _LeftTrackPosX + (int)(i * FreqW);
                rCircleData.cStartY = lTrackTop;
                rCircleData.cEndX = rCircleData.cStartX + oneTrackWidthInt;//假设亮圈的宽度与一格背景框的宽度是一样的
                rCircleData.cEndY = lTrackTop + oneTrackWidthInt;
                mCircleData.Add(rCircleData);
            }
            //Q值 Freq 增益条
            lGainBarWidth = (float)(oneTrackWidth * _rightBarRatio);//计算Q值的条的宽度
            if (lGainBarWidth < 2)
            {
                lGainBarWidth = 2;
            }
            r1 = (int)(lGainBarWidth / 2);
            t1 = (int)((oneTrackWidth / 2) - (lGainBarWidth / 2));

            // Parameter tracks are spaced one cell plus 6 px apart, starting at ParamTrackPosX.
            double trackWidth = FreqW + 6;
            for (int i = 0; i < 3; i++)
            {//增益条
                GraphicsPath sGraphic = new GraphicsPath();
                int lTrackLeft = _ParamTrackPosX + (int)(i * trackWidth) + t1;
                int lTrackTop = _topHigh + (int)(FreqW / 8);
                int lTrackBottom = this.Height - _bottomHigh - (int)(FreqW / 8);

                sGraphic.AddArc(lTrackLeft, lTrackTop, 2 * r1, 2 * r1, 180, 180);
                sGraphic.AddLine(lTrackLeft + 2 * r1, lTrackTop + r1, lTrackLeft + 2 * r1, lTrackBottom - r1);
                sGraphic.AddArc(lTrackLeft, lTrackBottom - 2 * r1, 2 * r1, 2 * r1, 0, 180);
                sGraphic.AddLine(lTrackLeft, lTrackBottom - r1, lTrackLeft, lTrackTop + r1);
                sGraphic.CloseAllFigures();
                Rectangle mRect = new Rectangle(lTrackLeft, lTrackTop, (int)lGainBarWidth, _TrackHigh);
                mTrackGraph.Add(sGraphic);
                mBackRect.Add(mRect);
                mTrackValue.Add(0);
                circleData rCircleData = new circleData();
                rCircleData.cStartX = _ParamTrackPosX + (int)(i * trackWidth);
                rCircleData.cStartY = lTrackTop;
                rCircleData.cEndX = rCircleData.cStartX + oneTrackWidthInt;//假设亮圈的宽度与一格背景框的宽度是一样的
                rCircleData.cEndY = lTrackTop + oneTrackWidthInt;
                mCircleData.Add(rCircleData);
            }
            //Freq值
            double freqMin = 20;
            double freqMax = 20000;
            // The grid is log-spaced in tenths of a decade: logMin is 10*log10(20) and logStep works
            // out to 1, so band i sits at 20 * 10^(i/10). That gives about 20, 200, 2000 and 20000
            // for i = 0, 10, 20 and 30, truncated by the int cast.
            double logMin = 10 * Math.Log10(freqMin);
            double logStep = (10 * Math.Log10(freqMax) - logMin) / 30;
            mStrHoriz.Clear();
            mFreq.Clear();
            mQ.Clear();
            for (int i = 0; i < 31; i++)//31segs
            {
                int bandFreq = (int)Math.Pow(10, (double)(logMin + (logStep * i)) / 10);
                mFreq.Add(bandFreq);
                mQ.Add(4.3);
                if (bandFreq < 1000)
                {
                    mStrHoriz.Add(bandFreq.ToString());
                }
                else 
                {
                    // Labels at 1 kHz and above show the thousands and the hundreds digit, so 1258
                    // gives 1K2 and 2000 gives 2K.
                    int k = bandFreq / 1000;
                    int l = (bandFreq % 1000) / 100;
                    if (l == 0)
                    {
                        mStrHoriz.Add(k.ToString()+"K");
                    }
                    else
                    {
                        mStrHoriz.Add(k.ToString() + "K" + l.ToString());
                    }
                }
            }
            mStrVeriz.Clear();
            mPosVeriz.Clear();
            mPosVeriz.Add(0);
            mStrVeriz.Add("dB");
            // dB labels sit at the track top and at each quarter below it; with a 230 px track seg
            // is 57, giving positions 20, 77, 134, 191 and 248.
            int seg = this._TrackHigh / 4;
            mPosVeriz.Add(this._topHigh);
            mStrVeriz.Add(" 6");
            mPosVeriz.Add(this._topHigh + seg);
            mStrVeriz.Add(" 0");
            mPosVeriz.Add(this._topHigh + seg * 2);
            mStrVeriz.Add("-6");
            mPosVeriz.Add(this._topHigh + seg * 3);
            mStrVeriz.Add("-12");
            mPosVeriz.Add(this._topHigh + seg * 4);
            mStrVeriz.Add("-18");

            // Order matters here: TrackValueMove sets stepsQ, which CalcQposition uses.
            TrackValueMove();
            CalcQposition();
            CalcFreqRangeAndPosition();
            CalcParamGainPosition();
        }
        //处理正确质量
        private string getFreqString(int inFreq)
        {
            // Uses the same label rule as the layout loop, applied when painting the current band
            // frequencies; 12589 gives 12K5.
            string outStr="";
            if (inFreq < 1000)
            {
                outStr = inFreq.ToString();
            }
            else
            {
                int k = inFreq / 1000;
                int l = (inFreq % 1000) / 100;
                if (l == 0)
                {
                    outStr = k.ToString() + "K";
                }
                else
                {
                    outStr = k.ToString() + "K" + l.ToString();
                }
            }
            return outStr;
        }
        /// <summary>
        /// Positions every band knob from its gain: the knob top is (max - value) * steps +
        /// circleMaxTop - half a knob. With steps 218/3600 (about 0.06), gain 3600 puts the knob
        /// top at 20 and gain 0 puts it at 238.
        /// </summary>
        public void TrackValueMove()
        {
            steps = (_TrackHigh - FreqWInt) / (_maxValue - _minValue);
            for (int i = 0; i < FreqNum; i++)
            {
                circleData temp = mCircleData[i];
                temp.cStartY = (int)(((_maxValue - mTrackValue[i]) * steps) + circleMaxTop - oneTrackWidthInt / 2);
                // Only the lower end is limited: a value below the range leaves the knob at
                // circleMaxBottom.
                if (temp.cStartY > circleMaxBottom)
                {
                    temp.cStartY = circleMaxBottom;
                }
                temp.cEndY = temp.cStartY + oneTrackWidthInt;
                mCircleData[i] = temp;
            }
            // stepsQ is refreshed here, so after a relayout TrackValueMove must run before
            // CalcQposition.
            stepsQ = (_TrackHigh - FreqWInt) / (_maxQ - _minQ);
            //Q值的BarPosition也在此计算
        }
        /// <summary>
        /// Places the Q knob (index FreqNum) from the selected band's Q; Q equal to MaxQ puts it at
        /// the track top.
        /// </summary>
        public void CalcQposition()
        {
            circleData temp = mCircleData[FreqNum];
            temp.cStartY = (int)((((_maxQ - mQ[FreqIndex]) * stepsQ) + circleMaxTop) - oneTrackWidthInt / 2);
            if (temp.cStartY > circleMaxBottom)
            {
                temp.cStartY = circleMaxBottom;
            }
            temp.cEndY = temp.cStartY + oneTrackWidthInt;
            mCircleData[FreqNum] = temp;
        }
        /// <summary>
        /// Limits the selected band's frequency to the gap between its neighbours and places the
        /// frequency knob (index FreqNum + 1) within that gap.
        /// </summary>
        public void CalcFreqRangeAndPosition()
        {
            // The first band may go down to 20 Hz and band FreqNum - 1 up to 20000 Hz; other bands
            // stay 1 Hz clear of each neighbour, so neighbours at 160 and 250 give a range of
            // 161..249.
            if (FreqIndex == 0)
            {
                _minInterF = 20;
                _maxInterF = mFreq[FreqIndex + 1] - 1;
            }
            else if (FreqIndex == (FreqNum - 1))
            {
                _minInterF = mFreq[FreqIndex - 1] + 1;
                _maxInterF = 20000;
            }
            else
            {
                _minInterF = mFreq[FreqIndex - 1] + 1;
                _maxInterF = mFreq[FreqIndex + 1] - 1;
            }
            // The whole track height maps onto this narrow range, so drags are fine-grained: 218
            // px over 88 Hz is about 2.5 px per Hz.
            stepsFreq = (_TrackHigh - FreqWInt) / ((double)_maxInterF - (double)_minInterF);
            circleData temp = mCircleData[FreqNum + 1];
            temp.cStartY = (int)((((_maxInterF - mFreq[FreqIndex]) * stepsFreq) + circleMaxTop) - oneTrackWidthInt / 2);
            if (temp.cStartY > circleMaxBottom)
            {
                temp.cStartY = circleMaxBottom;
            }
            temp.cEndY = temp.cStartY + oneTrackWidthInt;
            mCircleData[FreqNum + 1] = temp;
        }
        /// <summary>
        /// Places the right-hand gain knob (index FreqNum + 2) from the selected band's gain, on
        /// the same scale as the band knobs.
        /// </summary>
        public void CalcParamGainPosition()
        {
            circleData temp = mCircleData[FreqNum + 2];
            temp.cStartY = (int)(((_maxValue - mTrackValue[FreqIndex]) * steps) + circleMaxTop - oneTrackWidthInt / 2);
            if (temp.cStartY > circleMaxBottom)
            {
                temp.cStartY = circleMaxBottom;
            }
            temp.cEndY = temp.cStartY + oneTrackWidthInt;
            mCircleData[FreqNum + 2] = temp;
        }
        /// <summary>
        /// Works in the other direction: moves the selected band's own knob after its gain was
        /// edited through the right-hand gain knob or the keys.
        /// </summary>
        public void ChangeFreqGainPosition()
        {
            circleData temp = mCircleData[FreqIndex];
            temp.cStartY = (int)(((_maxValue - mTrackValue[FreqIndex]) * steps) + circleMaxTop - oneTrackWidthInt / 2);
            if (temp.cStartY > circleMaxBottom)
            {
                temp.cStartY = circleMaxBottom;
            }
            temp.cEndY = temp.cStartY + oneTrackWidthInt;
            mCircleData[FreqIndex] = temp;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Releasing the left button ends the drag; no final event is raised here.
            if (e.Button == MouseButtons.Left)
            {
                isCircleDown = false;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // movY is clamped to the range of knob centres; the active knob then follows it, and
            // its value comes from the steps formulas run in reverse.
            if (isCircleDown)
            {//当鼠标在绘制圈圈的时候//Y移动时更新数据
                int movY = e.Y;
                if (movY <= circleMaxTop)
                {
                    movY = circleMaxTop;
                }
                if (movY >= circleMaxBottom)
                {
                    movY = circleMaxBottom;
                }
                circleData temp = mCircleData[trackIndex];
                temp.cStartY = movY - oneTrackWidthInt / 2;
                temp.cEndY = temp.cStartY + oneTrackWidthInt;
                mCircleData[trackIndex] = temp;
                if (trackIndex < FreqNum)
                {//增益条
                    // Band gains are whole units because of the int cast; with steps of about
                    // 0.06, a pointer 100 px below circleMaxTop gives 3600 - 1651 = 1949.
                    double gain = (_maxValue - (int)((movY - circleMaxTop) / steps));
                    // An unchanged value returns early, so sub-step movement raises no event.
                    if (gain == lastTrackValue)
                    {
                        return;
                    }
                    lastTrackValue = gain;
                    mTrackValue[trackIndex] = gain;
                    // Keeps the right-hand gain knob in step with the band being dragged.
                    CalcParamGainPosition();
                    FuncToSendValueEvent();
                    this.Invalidate();
                }
                else if (trackIndex == FreqNum)
                {//Q值
                    // Q is not rounded, so almost every pixel of movement yields a new value and
                    // an event.
                    double q = _maxQ - ((movY - circleMaxTop) / stepsQ);
                    if (q == lastQ)
                    {
                        return;
                    }
                    lastQ = q;
                    mQ[FreqIndex] = q;
                    FuncToSendValueEvent();
                    this.Invalidate();
                }
                else if (trackIndex == FreqNum + 1)
                {//Freq
                    // Frequency falls from _maxInterF at the top, and with no equality check every
                    // move raises an event.
                    int freq = _maxInterF - (int)((movY - circleMaxTop) / stepsFreq);
                    lastFreq = freq;
                    mFreq[FreqIndex] = freq;
                    FuncToSendValueEvent();
                    this.Invalidate();
                }
                else if (trackIndex == FreqNum + 2)
                {//Param中的增益条
                    // Unlike the band knob, this gain is not truncated to whole units.
                    double gain = (_maxValue - ((movY - circleMaxTop) / steps));
                    if (gain == lastTrackValue)
                    {
                        return;
                    }
                    lastTrackValue = gain;
                    mTrackValue[FreqIndex] = gain;
                    ChangeFreqGainPosition();
                    FuncToSendValueEvent();
                    this.Invalidate();
                }
            }
        }
        private void FuncToSendValueEvent()
        {
            // Copies the band entries, at most 31, and not the three knob slots after them; UInt16
            // holds the 20..20000 Hz range.
            for (int i = 0; i < 31 && i < FreqNum; i++)
            {
                mEqs[i].Gain = (float)mTrackValue[i];
                mEqs[i].Fc = (UInt16)mFreq[i];
                mEqs[i].Q = (float)mQ[i];
            }
            if (SpecTrackChange != null)
            {
                // Handlers receive the shared array, so they should copy it if the values must
                // outlive the next change.
                SpecTrackChange(this,mEqs);
            }
        }
        /// <summary>
        /// Refreshes mEqs the same way, then signals that a keyboard change is complete.
        /// </summary>
        private void FuncFinalSendValueEvent()
        {
            //最终输出
            for (int i = 0; i < 31 && i < FreqNum; i++)
            {
                mEqs[i].Gain = (float)mTrackValue[i];
                mEqs[i].Fc = (UInt16)mFreq[i];
                mEqs[i].Q = (float)mQ[i];
            }
            MouseEventArgs arg = new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0);
            if (FinalSpecValueChange != null)
            {
                FinalSpecValueChange(this, arg);
            }
        }
        
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                // Tests the knobs in index order and takes the first whose box contains the
                // pointer, edges included.
                for (int i = 0; i < mCircleData.Count; i++)
                {
                    if (e.X >= mCircleData[i].cStartX && e.X <= mCircleData[i].cEndX && e.Y >= mCircleData[i].cStartY && e.Y <= mCircleData[i].cEndY)
                    {
                        isCircleDown = true;
                        trackIndex = i;
                        // Pressing a band knob selects that band and moves the three right-hand
                        // knobs to its Q, frequency and gain.
                        if (i < FreqNum)
                        {
                            FreqIndex = i;
                            lastTrackValue = mTrackValue[i];
                            lastQ = mQ[i];
                            CalcQposition();
                            CalcFreqRangeAndPosition();
                            CalcParamGainPosition();
                            //和Q值
                            //右侧Freq区域
                            //右侧增益区域
                        }
                        else if (i >= FreqNum)
                        {
                            // Pressing a parameter knob keeps the selected band and records its
                            // values as the start point for the duplicate checks.
                            lastTrackValue = mTrackValue[FreqIndex];
                            lastQ = mQ[FreqIndex];
                            lastFreq = mFreq[FreqIndex];
                        }
                        Invalidate();
                        break;
                    }
                }
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // Repaints on focus changes because knob highlighting is drawn only while the control
            // is focused.
            this.Invalidate(false);
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            this.Invalidate(false);
            base.OnLostFocus(e);
        }

        #region 键盘事件
        /// <summary>
        /// On key-down (bFinal false) this steps the active value and raises SpecTrackChange; on
        /// key-up (bFinal true) it changes nothing and raises FinalSpecValueChange.
        /// </summary>
        private void CalcUpDownKeyValue(Keys keyData, bool bFinal)
        {
            // Band knobs and the right-hand gain knob both edit the selected band's gain, in 0.1
            // steps clamped to MinValue..MaxValue; a gain of 0 with Down stays 0 under the default
            // range.
            if (trackIndex < FreqNum || trackIndex == FreqNum + 2)
            {
                if (!bFinal)
                {
                    double value = mTrackValue[FreqIndex];
                    if (keyData == Keys.Up)
                    {
                        value += 0.1;
                    }
                    else if (keyData == Keys.Down)
                    {
                        value -= 0.1;
                    }
                    mTrackValue[FreqIndex] = TrackValueValidCheck(value);
                    // Both gain knobs are repositioned, since either one may be the active knob.
                    CalcParamGainPosition();
                    ChangeFreqGainPosition();
                }
            }
            else if (trackIndex == FreqNum)
            {
                // Q moves in 0.1 steps and is clamped to MinQ..MaxQ.
                if (!bFinal)
                {
                    if (keyData == Keys.Up)
                    {
                        mQ[FreqIndex] += 0.1;
                    }
                    else if (keyData == Keys.Down)
                    {
                        mQ[FreqIndex] -= 0.1;
                    }
                    if (mQ[FreqIndex] > _maxQ)
                    {
                        mQ[FreqIndex] = _maxQ;
                    }
                    else if (mQ[FreqIndex] < _minQ)
                    {
                        mQ[FreqIndex] = _minQ;
                    }
                    CalcQposition();
                }
            }
            else if (trackIndex == (FreqNum + 1))
            {
                // Frequency moves 1 Hz per press, clamped to the gap between the neighbouring
                // bands.
                if (!bFinal)
                {
                    if (keyData == Keys.Up)
                    {
                        mFreq[FreqIndex]++;
                    }
                    else if (keyData == Keys.Down)
                    {
                        mFreq[FreqIndex]--;
                    }
                    if (mFreq[FreqIndex] > _maxInterF)
                    {
                        mFreq[FreqIndex] = _maxInterF;
                    }
                    else if (mFreq[FreqIndex] < _minInterF)
                    {
                        mFreq[FreqIndex] = _minInterF;
                    }
                    CalcFreqRangeAndPosition();
                }
            }
            else
            {
                // Any other index raises no event and does not repaint.
                return;
            }
            if (bFinal)
            {
                FuncFinalSendValueEvent();
            }
            else
            {
                FuncToSendValueEvent();
            }
            Invalidate();
        }
        /// <summary>
        /// Left and Right move the selection one band, clamped to 0..FreqNum-1, and make that
        /// band's knob active even if a parameter knob was active before.
        /// </summary>
        private void CalcLeftRightKey(Keys keyData, bool bFinal)
        {
            if (!bFinal)
            {
                if (keyData == Keys.Left)
                {
                    FreqIndex--;
                }
                else if (keyData == Keys.Right)
                {
                    FreqIndex++;
                }
                if (FreqIndex < 0)
                {
                    FreqIndex = 0;
                }
                else if (FreqIndex >= FreqNum)
                {
                    FreqIndex = FreqNum - 1;
                }
                trackIndex = FreqIndex;
                CalcQposition();
                CalcFreqRangeAndPosition();
                CalcParamGainPosition();
            }
            if (bFinal)
            {
                FuncFinalSendValueEvent();
            }
            else
            {
                FuncToSendValueEvent();
            }
            Invalidate();
        }
        /// <summary>
        /// FinalSpecValueChange comes from key release, and keys are ignored unless the control has
        /// focus.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (!this.Focused)
            {
                return;
            }
            if (e.KeyData == Keys.Up || e.KeyData == Keys.Down)
            {
                CalcUpDownKeyValue(e.KeyData, true);
            }
            else if (e.KeyData == Keys.Left || e.KeyData == Keys.Right)
            {
                CalcLeftRightKey(e.KeyData, true);
            }
            base.OnKeyUp(e);
        }

        /// <summary>
        /// Runs on key-down and on auto-repeat, so holding an arrow key raises SpecTrackChange
        /// repeatedly.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {

            if (!this.Focused)
            {
                // Returning true marks the key as handled, so nothing further processes it while
                // the control is unfocused.
                return true;
            }
            if (keyData == Keys.Up || keyData == Keys.Down)
            {
                CalcUpDownKeyValue(keyData, false);
                return true;
            }
            else if (keyData == Keys.Left || keyData == Keys.Right)
            {
                CalcLeftRightKey(keyData, false);
                return true;
            }
            
            // Other keys go on to base processing.
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion
        /// <summary>
        /// Paints into an off-screen bitmap, then copies it to the screen in one call.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap canvas = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(canvas);
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = SmoothingMode.HighQuality;
            // Parent.BackColor is read here, so the control must be hosted in a parent before it
            // paints.
            g.Clear(this.Parent.BackColor);
            using (Image img = Resources.eq_trackBack) g.DrawImage(img, this.ClientRectangle);
            
            StringFormat strFor = new StringFormat();
            strFor.LineAlignment = StringAlignment.Near;
            strFor.Alignment = StringAlignment.Near;
            // Each track bar gets a vertical dark-lighter-dark gradient; the blend replaces the
            // colours given to the constructor.
            for (int i = 0; i < mTrackGraph.Count; i++)
            {
                using (LinearGradientBrush linGrBrush = new LinearGradientBrush(this.mBackRect[i], System.Drawing.Color.Transparent, System.Drawing.Color.Transparent, LinearGradientMode.Vertical))
                {
                    Color[] colors = new Color[3];
                    colors[0] = Color.FromArgb(33, 33, 33);
                    colors[1] = Color.FromArgb(40, 40, 40);
                    colors[2] = Color.FromArgb(33, 33, 33);
                    ColorBlend cBlend = new ColorBlend();
                    cBlend.Positions = new float[] { 0f, .5f, 1f };
                    cBlend.Colors = colors;
                    linGrBrush.InterpolationColors = cBlend;
                    g.FillPath(linGrBrush, mTrackGraph[i]);
                }
                // While focused, the selected band knob and the active Q or frequency knob use the
                // highlighted image; without focus every knob is drawn plain.
                if (this.Focused)
                {
                    if (i < FreqNum)
                    {
                        if (i == FreqIndex)
                        {
                            using (Image img = Resources.circle_click) g.DrawImage(img, this.mCircleData[i].cStartX, this.mCircleData[i].cStartY,this.oneTrackWidthInt,this.oneTrackWidthInt);
                        }
                        else
                        {
                            using (Image img = Resources.circle) g.DrawImage(img, this.mCircleData[i].cStartX, this.mCircleData[i].cStartY, this.oneTrackWidthInt, this.oneTrackWidthInt);
                        }
                    }
                    else
                    {
                        if (i < FreqNum + 2)
                        {
                            if (i == this.trackIndex)
                            {
                                using (Image img = Resources.circle_click) g.DrawImage(img, this.mCircleData[i].cStartX, this.mCircleData[i].cStartY, this.oneTrackWidthInt, this.oneTrackWidthInt);
                            }
                            else
                            {
                                using (Image img = Resources.circle) g.DrawImage(img, this.mCircleData[i].cStartX, this.mCircleData[i].cStartY, this.oneTrackWidthInt, this.oneTrackWidthInt);
                            }
                        }
                        // The right-hand gain knob is highlighted whenever neither the Q nor the
                        // frequency knob is active, so it lights up together with the selected
                        // band.
                        if (i == FreqNum + 2)
                        {//右侧增益条
                            if (trackIndex == FreqNum || trackIndex == (FreqNum+1))
                            {
                                using (Image img = Resources.circle) g.DrawImage(img, this.mCircleData[i].cStartX, this.mCircleData[i].cStartY, this.oneTrackWidthInt, this.oneTrackWidthInt);
                            }
                            else
                            {
                                using (Image img = Resources.circle_click) g.DrawImage(img, this.mCircleData[i].cStartX, this.mCircleData[i].cStartY, this.oneTrackWidthInt, this.oneTrackWidthInt);
                            }
                        }
                    }
                }
                else
                {
                    using (Image img = Resources.circle) g.DrawImage(img, this.mCircleData[i].cStartX, this.mCircleData[i].cStartY, this.oneTrackWidthInt, this.oneTrackWidthInt);
                }
                // Bands show their frequency below the track and their gain above it with one
                // decimal; the three right-hand knobs show the selected band's Q, its frequency in
                // Hz and its gain.
                if (i < FreqNum)
                {//Freq在底部
                    Rectangle botRect = new Rectangle(mCircleData[i].cStartX, this.Height - _bottomHigh, 2 * FreqWInt, _bottomHigh);
                    g.DrawString(getFreqString(mFreq[i]), this.Font, Brushes.White, botRect, strFor);
                    Rectangle topRect = new Rectangle(mCircleData[i].cStartX, this._topHigh/3, 2 * FreqWInt, this._topHigh);
                    g.DrawString(mTrackValue[i].ToString("0.0"), this.Font, Brushes.White, topRect, strFor);
                }
                else if (i == FreqNum)
                {//qQvalue
                    Rectangle topRect = new Rectangle(mCircleData[i].cStartX, this._topHigh / 3, 2 * FreqWInt, this._topHigh);
                    g.DrawString(mQ[FreqIndex].ToString("0.0"), this.Font, Brushes.White, topRect, strFor);
                }
                else if (i == (FreqNum + 1))
                {//qFreq
                    Rectangle topRect = new Rectangle(mCircleData[i].cStartX, this._topHigh / 3, 2 * FreqWInt, this._topHigh);
                    g.DrawString(mFreq[FreqIndex].ToString(), this.Font, Brushes.White, topRect, strFor);
                }
                else if (i == (FreqNum + 2))
                {//q增益
                    Rectangle topRect = new Rectangle(mCircleData[i].cStartX, this._topHigh / 3, 2 * FreqWInt, this._topHigh);
                    g.DrawString(mTrackValue[FreqIndex].ToString("0.0"), this.Font, Brushes.White, topRect, strFor);
                }
            }
            g.Dispose();
            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            // Drawn unscaled at the origin, since the bitmap already matches the control size.
            e.Graphics.DrawImageUnscaled(canvas, new Point(0, 0));
            canvas.Dispose();
        }
    }
}

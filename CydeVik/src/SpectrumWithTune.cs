/*
 * Draws a 31-band equalizer response on a logarithmic 20 Hz to 20 kHz axis against a +10 to −25 dB
 * axis, and lets the user move each band's handle with the mouse or the arrow keys. OnResize
 * derives the margins and plot size, then InitBackLine and InitBackText cache the grid, the labels
 * and the pixel scales that the mapping helpers rely on, so no mapping is valid before the first
 * resize. OnPaint has fcurve fill the shared CurveData buffer with pixel offsets for the current
 * filters, shades the area under that curve and draws the handles on top. Drags and key presses
 * edit mEq in place, move the matching rectangle and raise TrackMoveEvent, with endMouse true only
 * when an edit finishes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace CydeVik
{
    public partial class SpectrumWithTune : UserControl
    {
        /// <summary>
        /// Reports the selected band's frequency in Hz and gain in dB; endMouse is false while a
        /// drag or key repeat is under way and true once the mouse button or key is released.
        /// </summary>
        public delegate void TrackMove(int Freq, double gain, bool endMouse);
        public event TrackMove TrackMoveEvent;

        /// <summary>
        /// Number of handles drawn and hit-tested, counted from band 0; it indexes the 31-element
        /// arrays, so it must stay between 0 and 31, and changing it does not repaint.
        /// </summary>
        public int SectorNum
        {
            get
            {
                return _sectorNum;
            }
            set
            {
                _sectorNum = value;
            }
        }
        
        public string StrLablePath
        {
            get
            {
                return _strLablePath;
            }
            set
            {
                _strLablePath = value;
                this.Invalidate();
            }
        }
        //是不是主系统
        public bool BMainEq
        {
            get
            {
                return _bMainEq;
            }
            // When the control stops being the main EQ after it has painted, CurveData still holds
            // its last painted response, so that curve is kept in pathMainEq and drawn as the
            // orange outline on later paints.
            set
            {
                if (value == false && _bMainEq == true && path.PointCount > 0)
                {
                    pathMainEq.Reset();
                    for (int i = 0; i < specWidth - 1; ++i)
                    {
                        pathMainEq.AddLine(LeftWidth + i, topHigh + (float)CurveData[i],
                           LeftWidth + i + 1, topHigh + (float)CurveData[i + 1]);
                    }
                }
                _bMainEq = value;
            }
        }

        /// <summary>
        /// Changes Q of the band last selected by mouse or TrackIndex; the curve picks it up on the
        /// next paint.
        /// </summary>
        public void FuncSetQValue(double qValue)
        {
            mEq[_trackIndex].Q = (float)qValue;
            this.Invalidate();
        }

        int topHigh;//图形头顶的部分高度
        int bottomHigh;//图形底部的部分高度

        /// <summary>
        /// Left margin is one width of the text "100" so the gain labels fit; the right margin is
        /// half of that; both are set in OnResize.
        /// </summary>
        int LeftWidth;
        int rightWidth;

        /// <summary>
        /// Plot size in pixels. specWidth is also the number of curve samples, and drawPathSpectrum
        /// reads CurveData[specWidth], so it must stay below CurveData's length of 4400.
        /// </summary>
        int specWidth;
        int specHigh;

        /// <summary>
        /// Grid segments and axis labels are cached by InitBackLine and InitBackText so that
        /// OnPaint only replays them; dashed lines go in mLine, solid border and decade lines in
        /// mBoldLine.
        /// </summary>
        List<LineData> mLine = new List<LineData>();
        List<LineData> mBoldLine = new List<LineData>();
        List<TextData> mText = new List<TextData>();


        FilterCurve fcurve = new FilterCurve();
        /// <summary>
        /// Shared sample buffer with one entry per plot column, holding the curve's vertical pixel
        /// offset from the top of the plot; both the painted curve and CalcMainEqCurve write into
        /// it, so each overwrites the other.
        /// </summary>
        double[] CurveData = new double[4400];

        /// <summary>
        /// path is rebuilt on every paint as a closed area; pathMainEq keeps an open outline that
        /// persists between paints.
        /// </summary>
        GraphicsPath path = new GraphicsPath();
        GraphicsPath pathMainEq = new GraphicsPath();
        SolidBrush brush = new SolidBrush(Color.FromArgb(191, 102, 255, 255));
        SolidBrush brMainEq = new SolidBrush(Color.FromArgb(191, 255, 153, 0));
        SolidBrush brDisable = new SolidBrush(Color.FromArgb(191, 128, 128, 128));

        Pen penMainEq = new Pen(Color.FromArgb(191, 255, 153, 0), 2);


        Pen mGridPen = new Pen(Color.White, 1);
        Pen mGridPenBold = new Pen(Color.White, 1);
        SolidBrush mAxisBrush = new SolidBrush(Color.White);

        SolidBrush brPathNotifyTxt = new SolidBrush(Color.White);
        SolidBrush brPathNotifyBack = new SolidBrush(Color.FromArgb(0, 0, 0));
        private Rectangle rcPathNotifyLabel = new Rectangle(0, 0, 110, 30);
        private Pen penPathNotifyLable = new Pen(new SolidBrush(Color.White));
        Point pointPathNotify = new Point(3, 3);

        /// <summary>
        /// dLog20 is 10·log10(20) ≈ 13.01, the left end of the frequency axis in tenths of a
        /// decade. ratioX is pixels per such tenth, ratioY pixels per dB and interY the height of 5
        /// dB; InitBackLine sets the last three.
        /// </summary>
        double dLog20;
        double ratioX = 0;
        double ratioY = 1;
        double interY = 1;

        /// <summary>
        /// Each Rectangle stores a handle's top-left corner, so the mapping helpers subtract
        /// rectFreqW/2 to centre the handle on its point.
        /// </summary>
        int rectFreqW = 8;
        Rectangle[] rctangleFreq = new Rectangle[31];
        Pen mRectPen = new Pen(Color.FromArgb(204, 204, 204), 1);
        Pen mRectPenLight = new Pen(Color.FromArgb(255, 253, 0), 1);

        const float maxGain = 10;
        const float minGain = -25;

        System.Drawing.Font fontForCh;
        EQS[] mEq;
        HLPS[] mHlps;

        int _sectorNum = 31;
        string _strLablePath = "CH: 1";

        public SpectrumWithTune()
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.UserPaint, true);
            // Enable this to avoid flick when resise the form.  
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);

            // 24-point font for the channel label; OnFontChanged rebuilds it so it follows the
            // control's font family and style.
            fontForCh = new Font(this.Font.FontFamily, 24, this.Font.Style);
            // This linear spacing is provisional; the loop further down replaces every Fc with log
            // spacing.
            int perInter = 666;
            {
                mEq = new EQS[31];
                for (int i = 0; i < 31; ++i)
                {
                    mEq[i] = new EQS();
                    mEq[i].Gain = 0;
                    mEq[i].Q = 4.3f;
                    mEq[i].Fc = (ushort)(20 + i * perInter);
                    mEq[i].Enable = true;
                }

                mHlps = new HLPS[2];
                for (int i = 0; i < 2; ++i)
                {
                    mHlps[i] = new HLPS();
                    mHlps[i].Enable = false;
                }
            }

            // 20 Hz to 20 kHz spans three decades, 30 units of 10·log10, so dLogPer is 1 and band
            // i sits at 20·10^(i/10) Hz: band 10 at 200, band 20 at 2000, band 30 at 20000. The
            // ushort cast truncates, so band 1 becomes 25 from 25.18.
            dLog20 = 10 * Math.Log10(20);
            double dlog20000 = 10 * Math.Log10(20000);
            double dLogPer = (dlog20000 - dLog20) / 30.0;
            for (int i = 0; i < 31; ++i)
            {
                mEq[i].Fc = (ushort)Math.Pow(10, (dLog20 + dLogPer * i) / 10.0);
            }

            for (int i = 0; i < 31; ++i)
            {
                rctangleFreq[i] = new Rectangle();
                rctangleFreq[i].Size = new Size(rectFreqW, rectFreqW);
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            fontForCh = new Font(this.Font.FontFamily, 24, this.Font.Style);
        }


        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            
            // The label box is filled with the control background so the grid behind it is hidden.
            brPathNotifyBack.Color = BackColor;
            penPathNotifyLable.Color = BackColor;
        }

        //为了解决 控件显示闪烁而修改的
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.Style &= ~0x02000000; // Turn off WS_CLIPCHILDREN  
                return cp;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Margins come from the size of "100" in the current font: the top gets half a text
            // height and the bottom one and a half for the frequency labels. Everything that
            // depends on plot size is rebuilt here, and fcurve gets the same 20–20000 Hz and +10
            // to −25 dB ranges as the grid.
            Graphics g1 = this.CreateGraphics();
            SizeF s1 = g1.MeasureString("100", this.Font);
            g1.Dispose();

            topHigh = (int)s1.Height / 2;
            bottomHigh = (int)s1.Height * 3 / 2;

            LeftWidth = (int)s1.Width ;
            rightWidth = (int)s1.Width /2;

            specWidth = this.Width - LeftWidth - rightWidth;
            specHigh = this.Height - topHigh - bottomHigh;

            InitBackLine();
            InitBackText();

            fcurve.SetFilterCurveRange(20, 20000);
            fcurve.SetFilterPictureSize(specWidth, specHigh);
            fcurve.SetFilterGainValue(10, -25);

            // The channel label box and its text sit just inside the plot's top-left corner.
            rcPathNotifyLabel.X = LeftWidth + 1;
            rcPathNotifyLabel.Y = topHigh + 1;

            pointPathNotify.X = LeftWidth + 3;
            pointPathNotify.Y = topHigh;
        }


        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);

            // The selected-handle pen is orange whatever ForeColor is. The label border follows
            // ForeColor here but BackColor in OnBackColorChanged, so whichever colour changed last
            // wins.
            mRectPen.Color = ForeColor;
            mRectPenLight.Color = Color.FromArgb(255, 153, 0);
            mGridPen.Color = ForeColor;
            mGridPen.DashStyle = DashStyle.Dash;
            mGridPenBold.Color = ForeColor;
            mAxisBrush.Color = ForeColor;

            brPathNotifyTxt.Color = ForeColor;
            penPathNotifyLable.Color = ForeColor;
        }

        /// <summary>
        /// Returns a handle's left x for a frequency. With specWidth 600, ratioX is 20, so 200 Hz
        /// (23.01 in these units, 10.00 above dLog20) maps to LeftWidth + 200 − 4.
        /// </summary>
        int FuncGetFreqX(double freq)
        {
            return (int)((10 * Math.Log10(freq) - dLog20) * ratioX) + LeftWidth - rectFreqW / 2;
        }

        /// <summary>
        /// Inverse of FuncGetFreqX, truncated to whole Hz; it divides by ratioX, so InitBackLine
        /// must have run first.
        /// </summary>
        int FuncGetFreqByX(int xPos)
        {
            return (int)Math.Pow(10.0, (((xPos + rectFreqW / 2 - LeftWidth) / ratioX + dLog20) / 10.0));
        }

        /// <summary>
        /// Returns a handle's top y for a gain, with 0 dB two interY steps below the top. With
        /// specHigh 350, ratioY is 10 and interY 50: +10 dB gives topHigh − 4, 0 dB gives topHigh +
        /// 96 and −25 dB gives topHigh + 346.
        /// </summary>
        int FuncGetFreqY(double gain)
        {
            return (int)(ratioY * gain * -1 + topHigh + 2 * interY - rectFreqW / 2);
        }

        /// <summary>
        /// Inverse of FuncGetFreqY; positions above or below the plot are capped to the +10 and −25
        /// dB limits.
        /// </summary>
        double FuncGetGainByY(int yPos)
        {
            double gain = -1.0 * ((yPos + rectFreqW / 2 - 2.0 * interY - topHigh) / ratioY);
            if (gain > 10)
                gain = 10;
            else if (gain < -25)
                gain = -25;
            return gain;
        }

        void InitBackLine()
        {
            mLine.Clear();
            mBoldLine.Clear();
            double dlog20000 = 10 * Math.Log10(20000);
            ratioX = specWidth / (dlog20000 - dLog20);
            // Grid frequencies step by the current decade: 20, 30 … 100, 200 … 1000, 2000 … 10000,
            // 20000. The next step, to 30000, ends the loop; 20 Hz, 20 kHz and each decade are
            // drawn solid.
            for (int fre = 20; fre <= 20000; )
            {
                int xPos = (int)((10 * Math.Log10(fre) - dLog20) * ratioX) + LeftWidth;
                if ((fre == 20 || fre == 20000))
                {
                    mBoldLine.Add(new LineData(xPos, topHigh, xPos, this.Height - bottomHigh));
                }
                else
                {
                    switch (fre)
                    {
                        case 100:
                        case 1000:
                        case 10000:
                            mBoldLine.Add(new LineData(xPos, topHigh, xPos, this.Height - bottomHigh));
                            break;
                        default:
                            mLine.Add(new LineData(xPos, topHigh, xPos, this.Height - bottomHigh));
                            break;
                    }
                }

                if (fre < 100)
                    fre += 10;
                else if (fre < 1000)
                    fre += 100;
                else if (fre < 10000)
                    fre += 1000;
                else if (fre < 100000)
                    fre += 10000;
            }

            //Y轴的绘制，
            ratioY = specHigh / 35.0;
            // interY is computed by integer division, so the 5 dB step is a whole number of
            // pixels, and both the grid lines and the handle mapping use it.
            interY = specHigh / 7;

            mBoldLine.Add(new LineData(LeftWidth, topHigh, this.Width - rightWidth, topHigh));
            mBoldLine.Add(new LineData(LeftWidth, this.Height - bottomHigh, this.Width - rightWidth,
                this.Height - bottomHigh));
            // Dashed lines at 2, 4 and 6 steps below the top mark 0, −10 and −20 dB.
            for (int ifreq = 2; ifreq < 7; ifreq += 2)
            {
                int posY = (int)(ifreq * interY) + topHigh;
                mLine.Add(new LineData(LeftWidth, posY, this.Width - rightWidth, posY));
            }
            
            //生成坐标点
            for (int i = 0; i < 31; ++i)
            {
                // The handles are repositioned because the scales have just changed.
                rctangleFreq[i].X = FuncGetFreqX(mEq[i].Fc);
                rctangleFreq[i].Y = FuncGetFreqY(mEq[i].Gain);
            }
        }

        void InitBackText()
        {
            mText.Clear();
            int posX = LeftWidth;

            int posY = this.Height - bottomHigh + 2;

            double dlog20 = 10 * Math.Log10(20);
            double dLog100 = 10 * Math.Log10(100);
            double dLog1000 = 10 * Math.Log10(1000);
            double dLog10000 = 10 * Math.Log10(10000);
            double dlog20000 = 10 * Math.Log10(20000);

            double ratioX = specWidth / (dlog20000 - dlog20);
            mText.Add(new TextData(posX, posY, "20"));
            // Labels after "20" are moved 10 px left so they sit roughly centred on their grid
            // lines.
            int nPosX100 = (int)((dLog100 - dlog20) * ratioX) + posX - 10;
            mText.Add(new TextData(nPosX100, posY, "100"));
            int nPosX1000 = (int)((dLog1000 - dlog20) * ratioX) + posX - 10;
            mText.Add(new TextData(nPosX1000, posY, "1000"));
            int nPosX10K = (int)((dLog10000 - dlog20) * ratioX) + posX - 10;
            mText.Add(new TextData(nPosX10K, posY, "10k"));
            int nPosX20K = (int)((dlog20000 - dlog20) * ratioX) + posX - 10;
            mText.Add(new TextData(nPosX20K, posY, "20k"));

            // Gain labels start near the bottom for −25 dB, rise one step for −20, then two steps
            // for each further 10 dB, matching the horizontal lines.
            int interVal = specHigh / 7;
            int startPosY = posY - bottomHigh + 8;
            int nCurPosY = startPosY;
            mText.Add(new TextData(0, nCurPosY, "-25"));
            nCurPosY -= interVal;
            mText.Add(new TextData(0, nCurPosY, "-20"));
            nCurPosY -= 2 * interVal;
            mText.Add(new TextData(0, nCurPosY, "-10"));
            nCurPosY -= 2 * interVal;
            mText.Add(new TextData(0, nCurPosY, "  0"));
            nCurPosY -= 2 * interVal;
            mText.Add(new TextData(0, nCurPosY, " 10"));
        }

        /// <summary>
        /// Loads bands and pass filters through StaticFunc, then moves every handle to match and
        /// repaints.
        /// </summary>
        public void EqSetPassBandAndEq(HLPS[] hlps, EQS[] eq)
        {
            StaticFunc.CopyEqs(eq, mEq);
            StaticFunc.CopyHlpsTo(hlps, mHlps);

            for (int i = 0; i < 31; ++i)
            {
                rctangleFreq[i].X = FuncGetFreqX(mEq[i].Fc);
                rctangleFreq[i].Y = FuncGetFreqY(mEq[i].Gain);
            }
            this.Invalidate();
        }

        void FuncRefresh()
        {
            this.Invalidate();
        }

        /// <summary>
        /// Rewrites each 5-value group in place: the first three are reversed, and the last two are
        /// swapped and negated. A group (1, 2, 3, 4, 5) becomes (3, 2, 1, −5, −4). coff must hold
        /// at least 5·num values.
        /// </summary>
        private void CoffToDspFormat(double[] coff, byte num)
        {
            double x0, x1, x2, y1, y2;
            for (int i = 0; i < num; ++i)
            {
                x0 = coff[i * 5];
                x1 = coff[i * 5 + 1];
                x2 = coff[i * 5 + 2];
                y1 = coff[i * 5 + 3];
                y2 = coff[i * 5 + 4];
                coff[i * 5] = x2;
                coff[i * 5 + 1] = x1;
                coff[i * 5 + 2] = x0;
                coff[i * 5 + 3] = -1.0 * y2;
                coff[i * 5 + 4] = -1.0 * y1;
            }
        }

        /// <summary>
        /// Always returns at least four groups: if fcurve yields fewer, the rest are filled with
        /// the unit group 1, 0, 0, 0, 0 before reordering, so coff needs room for 20 values. More
        /// than four groups pass through unpadded.
        /// </summary>
        public void HlpGetCoff(HLPS hlp, double[] coff, out byte mCoffGroupNum)
        {
            fcurve.HlpGetCoff(hlp, coff, out mCoffGroupNum);
            if (mCoffGroupNum < 4)
            {
                for (int j = mCoffGroupNum; j < 4; ++j)
                {
                    coff[5 * j] = 1;
                    coff[5 * j + 1] = 0;
                    coff[5 * j + 2] = 0;
                    coff[5 * j + 3] = 0;
                    coff[5 * j + 4] = 0;
                }
                mCoffGroupNum = 4;
            }
             
            CoffToDspFormat(coff, mCoffGroupNum);
        }

        /// <summary>
        /// Fills and reorders a single 5-value group for one band.
        /// </summary>
        public void EqGetCoff(EQS eq, double[] coff)
        {
            fcurve.EqGetCoff(eq, coff);
            CoffToDspFormat(coff, 1);
        }

        void drawGrid(System.Drawing.Graphics g)
        {
            for (int i = 0; i < mLine.Count; ++i)
            {
                g.DrawLine(mGridPen, mLine[i].psX, mLine[i].psY, mLine[i].peX, mLine[i].peY);
            }

            for (int i = 0; i < mBoldLine.Count; ++i)
            {
                g.DrawLine(mGridPenBold, mBoldLine[i].psX, mBoldLine[i].psY, mBoldLine[i].peX, mBoldLine[i].peY);
            }
        }

        void drawFreqRect(System.Drawing.Graphics g)
        {
            for (int i = 0; i < _sectorNum; ++i)
            {
                if ((i == _trackIndex))
                {
                    g.DrawRectangle(mRectPenLight, rctangleFreq[i]);
                }
                else
                {
                    g.DrawRectangle(mRectPen, rctangleFreq[i]);
                }
            }
        }

        void PlotAxisLabe(System.Drawing.Graphics g)
        {
            for (int i = 0; i < mText.Count; ++i)
            {
                g.DrawString(mText[i].strShow, this.Font, mAxisBrush, mText[i].pX, mText[i].pY);
            }
        }

        /// <summary>
        /// Starts every column at 1, adds a 31-band response from fcurve and keeps the result as
        /// the outline pathMainEq. The next paint overwrites CurveData, but the outline stays until
        /// this runs again or BMainEq turns off.
        /// </summary>
        public void CalcMainEqCurve(EQS[] eq)
        {
            if (pathMainEq == null)
                return;
            for (int i = 0; i < specWidth; ++i)
            {
                CurveData[i] = 1;
            }
            fcurve.CalcEqCurveWithOutNew(eq, 31, CurveData);
            pathMainEq.Reset();
            for (int i = 0; i < specWidth - 1; ++i)
            {
                pathMainEq.AddLine(LeftWidth + i, topHigh + (float)CurveData[i],
                   LeftWidth + i + 1, topHigh + (float)CurveData[i + 1]);
            }
        }

        void drawPathSpectrum(System.Drawing.Graphics g)
        {
            // Both calls write into CurveData, pass filters first and bands second, before any of
            // it is read.
            fcurve.CalcLpHpCurveWithOutNew(mHlps, 2, CurveData);
            fcurve.CalcEqCurveWithOutNew(mEq, 31, CurveData);

            path.Reset();
            for (int i = 0; i < specWidth - 1; ++i)
                path.AddLine(LeftWidth + i, topHigh + (float)CurveData[i],
                   LeftWidth + i + 1, topHigh + (float)CurveData[i + 1]);
            // After the curve, the path runs down the right edge, along the bottom and up the left
            // edge, so filling it shades the area under the curve. The right edge reads
            // CurveData[specWidth], one past the last plotted column.
            path.AddLine(LeftWidth + specWidth, topHigh + (float)CurveData[specWidth], LeftWidth + specWidth, topHigh + specHigh);
            path.AddLine(LeftWidth + specWidth, topHigh + specHigh, LeftWidth, topHigh + specHigh);
            path.AddLine(LeftWidth, topHigh + specHigh, LeftWidth, topHigh + (float)CurveData[0]);

            path.CloseAllFigures();

            // Main-EQ colour takes priority over the enabled or disabled colour.
            if (_bMainEq)
                g.FillPath(brMainEq, path);
            else if (this.Enabled)
                g.FillPath(brush, path);
            else
                g.FillPath(brDisable, path);
        }

        void drawPathLabelText(System.Drawing.Graphics g)
        {
            g.FillRectangle(brPathNotifyBack, rcPathNotifyLabel);
            g.DrawRectangle(penPathNotifyLable, rcPathNotifyLabel);
            g.DrawString(_strLablePath, fontForCh, brPathNotifyTxt, pointPathNotify);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Paint order sets the layering: the grid lies under the label box and the filled
            // curve, the axis labels over the curve, the main-EQ outline is drawn only on controls
            // that are not the main EQ, and the handles come last so nothing covers them.
            base.OnPaint(e);
            e.Graphics.Clear(BackColor);
            this.drawGrid(e.Graphics);
            this.drawPathLabelText(e.Graphics);
            this.drawPathSpectrum(e.Graphics);
            this.PlotAxisLabe(e.Graphics);
            if (_bMainEq == false)
                e.Graphics.DrawPath(penMainEq, pathMainEq);
            this.drawFreqRect(e.Graphics);
        }

        /// <summary>
        /// Pointer offset inside the grabbed handle, so a drag keeps the same grip point instead of
        /// jumping the corner to the pointer.
        /// </summary>
        int grabOffsetX;
        int grabOffsetY;
        bool _bMainEq = false;

        /// <summary>
        /// Set while a handle is dragged or adjusted by arrow keys; mouse moves only edit while it
        /// is set.
        /// </summary>
        bool isTrackDown = false;

        /// <summary>
        /// Selected band; it starts at 0, so keys and FuncSetQValue act on band 0 before anything
        /// is selected.
        /// </summary>
        int _trackIndex;

        public int TrackIndex
        {
            get
            {
                return _trackIndex;
            }
            set
            {
                _trackIndex = value;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                // A press inside a handle picks it at once. Otherwise each handle within 10 px
                // horizontally is a candidate: it replaces the current pick when their horizontal
                // distances differ by more than 10 px, and otherwise only when its top edge is
                // vertically nearer. The first candidate always wins, because minXDram starts at
                // int.MaxValue. With no candidate, nothing is selected and no event is raised.
                int minXDram = int.MaxValue;
                int minYDram = int.MaxValue;
                int trackIndex = int.MaxValue;
                for (int i = 0; i < _sectorNum; ++i)
                {
                    //将鼠标实际的位置换成调整好的点。//按在上面
                    if (e.X >= rctangleFreq[i].X && e.X <= rctangleFreq[i].X + rectFreqW
                        && e.Y >= rctangleFreq[i].Y && e.Y <= rctangleFreq[i].Y + rectFreqW)
                    {
                        trackIndex = i;
                        break;
                    }
                    else if (e.X >= rctangleFreq[i].X - 10 && e.X <= rctangleFreq[i].X + rectFreqW + 10)
                    {
                        {
                            int minDramX = Math.Abs(e.X - rctangleFreq[i].X);
                            int minDramY = Math.Abs(e.Y - rctangleFreq[i].Y);

                            if (Math.Abs(minDramX - minXDram) > 10)
                            {
                                minXDram = minDramX;
                                minYDram = minDramY;
                                trackIndex = i;
                            }
                            else if (minDramY < minYDram)
                            {
                                minXDram = minDramX;
                                minYDram = minDramY;
                                trackIndex = i;
                            }
                        }
                    }
                }

                if (!trackIndex.Equals(int.MaxValue))
                {
                    grabOffsetX = e.X - rctangleFreq[trackIndex].X;
                    grabOffsetY = e.Y - rctangleFreq[trackIndex].Y;
                    isTrackDown = true;
                    _trackIndex = trackIndex;
                    if (TrackMoveEvent != null)
                    {
                        TrackMoveEvent(mEq[_trackIndex].Fc, mEq[_trackIndex].Gain, false);
                    }
                    FuncRefresh();
                }
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            // Acts only while a handle is held: it resets that band to 0 dB and moves its handle.
            // No event is raised here, so listeners see the change on the next report for this
            // band, such as the mouse-up.
            if (isTrackDown)
            {
                mEq[_trackIndex].Gain = 0;
                rctangleFreq[_trackIndex].X = FuncGetFreqX(mEq[_trackIndex].Fc);
                rctangleFreq[_trackIndex].Y = FuncGetFreqY(mEq[_trackIndex].Gain);
            }
        }


        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (isTrackDown)
            {
                // The handle centre is kept inside the plot horizontally. Vertically the handle
                // may rise to y 0, above the plot, where FuncGetGainByY caps the gain at +10 dB;
                // it stops at the −25 dB line at the bottom.
                int nowPosX = e.X - grabOffsetX;
                int nowPosY = e.Y - grabOffsetY;
                if (nowPosX < LeftWidth - rectFreqW / 2)
                    nowPosX = LeftWidth - rectFreqW / 2;
                else if (nowPosX > LeftWidth + specWidth - rectFreqW / 2)
                    nowPosX = LeftWidth + specWidth - rectFreqW / 2;

                if (nowPosY < 0)
                    nowPosY = 0;
                else if (nowPosY > topHigh + specHigh - rectFreqW / 2)
                    nowPosY = topHigh + specHigh - rectFreqW / 2;

                rctangleFreq[_trackIndex].X = nowPosX;
                rctangleFreq[_trackIndex].Y = nowPosY;


                // The ushort cast truncates Fc to whole Hz, while the gain keeps its fraction.
                mEq[_trackIndex].Fc = (ushort)FuncGetFreqByX(nowPosX);
                mEq[_trackIndex].Gain = (float)FuncGetGainByY(nowPosY);

                if (TrackMoveEvent != null)
                {
                    TrackMoveEvent(mEq[_trackIndex].Fc, mEq[_trackIndex].Gain, false);
                }
                FuncRefresh();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left)
            {
                // Only a release that ends a drag reports endMouse true, but any left release
                // clears the drag.
                if (isTrackDown)
                {
                    if (TrackMoveEvent != null)
                    {
                        TrackMoveEvent(mEq[_trackIndex].Fc, mEq[_trackIndex].Gain, true);
                    }
                }
                isTrackDown = false;
                FuncRefresh();
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            // Any key release, arrow or not, ends key adjustment and reports the selected band
            // with endMouse true, so listeners get a final value after each burst of auto-repeated
            // arrow presses.
            isTrackDown = false;
            if (TrackMoveEvent != null)
            {
                TrackMoveEvent(mEq[_trackIndex].Fc, mEq[_trackIndex].Gain, true);
            }
            this.Focus();
        }


        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // Arrow keys are consumed here by returning true, so they adjust the selected band
            // instead of moving focus: Up and Down change gain by 0.1 dB, Left and Right change Fc
            // by 1 Hz. Every press, auto-repeats included, raises an in-progress event through
            // Func_JudgeAndChangeShow.
            if (keyData == Keys.Up)
            {
                isTrackDown = true;
                mEq[_trackIndex].Gain += 0.1f;
                Func_JudgeAndChangeShow();
                return true;
            }
            else if (keyData == Keys.Down)
            {
                isTrackDown = true;
                mEq[_trackIndex].Gain -= 0.1f;
                Func_JudgeAndChangeShow();
                return true;
            }
            else if (keyData == Keys.Left)
            {
                isTrackDown = true;
                mEq[_trackIndex].Fc--;
                Func_JudgeAndChangeShow();
                return true;
            }
            else if (keyData == Keys.Right)
            {
                isTrackDown = true;
                mEq[_trackIndex].Fc++;
                Func_JudgeAndChangeShow();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }


        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // Losing focus ends any drag, so a later mouse move over the control cannot edit a
            // band.
            isTrackDown = false;
        }

        void Func_JudgeAndChangeShow()
        {
            // Keeps the selected band within +10 to −25 dB and 20–20000 Hz. At Fc 20, Left gives
            // 19, which is set back to 20; at 20000, Right gives 20001, which is set back to
            // 20000.
            if (mEq[_trackIndex].Gain > maxGain)
                mEq[_trackIndex].Gain = maxGain;
            else if (mEq[_trackIndex].Gain < minGain)
                mEq[_trackIndex].Gain = minGain;


            if (mEq[_trackIndex].Fc > 20000)
            {
                mEq[_trackIndex].Fc = 20000;
            }
            else if (mEq[_trackIndex].Fc < 20)
            {
                mEq[_trackIndex].Fc = 20;
            }
            rctangleFreq[_trackIndex].X = FuncGetFreqX(mEq[_trackIndex].Fc);
            rctangleFreq[_trackIndex].Y = FuncGetFreqY(mEq[_trackIndex].Gain);

            if (TrackMoveEvent != null)
            {
                TrackMoveEvent(mEq[_trackIndex].Fc, mEq[_trackIndex].Gain, false);
            }
            this.Invalidate();
        }

    }
}

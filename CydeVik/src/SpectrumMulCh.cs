/*
 * Draws response lines for up to 17 channels, or one curve built from all of them, on a 20 Hz to
 * 20 kHz grid spanning ±30 dB. Nothing is drawn off-screen: the Calc methods build GraphicsPath
 * objects and OnPaint strokes the grid, the labels and whichever paths EachOrSum selects. In sum
 * mode the caller feeds every channel through CalcAllChCurve and then calls CalcEqSumEnd.
 * ClearAllChCurve resets the shown channels and the sum counter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CydeVik {
    public class SpectrumMulCh : UserControl {

        int topHigh;
        int bottomHigh;
        int LeftWidth;
        int rightWidth;
        int specWidth;
        int specHigh;
        /// <summary>
        /// Stroke width shared by every channel pen and the sum pen.
        /// </summary>
        static float penWidth = 2;

        /// <summary>
        /// The ±30 dB range matches the limits passed to FilterCurve and the seven gain labels.
        /// </summary>
        const float maxGain = 30.0f;
        const float minGain = (-1.0f * maxGain);
        /// <summary>
        /// Y pixel of the 0 dB line, three of six divisions below the top edge.
        /// </summary>
        float m0dB_Y;

        /// <summary>
        /// Counts the channels below 16 already added into the sum. The first one zeroes the
        /// accumulator, and only ClearAllChCurve sets the count back to 0, so a new sum needs a
        /// clear first.
        /// </summary>
        int mGotCh;
        double ratioX;
        private IContainer components;

        List<LineData> mLine = new List<LineData>();
        List<LineData> mBoldLine = new List<LineData>();
        List<TextData> mText = new List<TextData>();

        /// <summary>
        /// Only channels marked here are stroked in per-channel mode; index 0 to 16.
        /// </summary>
        bool[] bChShow = new bool[17];
        System.Drawing.Drawing2D.GraphicsPath[] pathAllCh = new GraphicsPath[17];
        Pen[] penAllCh = new Pen[17];

        /// <summary>
        /// True draws each channel separately, false draws the sum. It is read only in OnPaint, and
        /// the setter neither rebuilds paths nor repaints.
        /// </summary>
        bool _bEachOrSum = true;
        /// <summary>
        /// 绘制每个通道的复合均衡还是均衡效果的总和
        /// </summary>
        public bool EachOrSum {
            get {
                return _bEachOrSum;
            }
            set {
                _bEachOrSum = value;
            }
        }

        GraphicsPath pathEqSum = new GraphicsPath();
        Pen penEqSum = new Pen(Color.FromArgb(0,255,0), penWidth);
        
        FilterCurve fcurve = new FilterCurve();
        /// <summary>
        /// Accumulates the summed curve, or holds the curve of one channel in per-channel mode;
        /// CurveData1 holds a single channel while it is added into the sum.
        /// </summary>
        double[] CurveData = new double[4400];
        double[] CurveData1 = new double[4400];

        Pen mGridPen = new Pen(Color.White, 1);
        Pen mGridPenBold = new Pen(Color.White, 1);
        SolidBrush mAxisBrush = new SolidBrush(Color.White);

        double dLog20 = 10 * Math.Log10(20);
        double interY = 1;
        public SpectrumMulCh() {
            InitializeComponent();
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            for (int i = 0; i < 17; ++i) {
                pathAllCh[i] = new GraphicsPath();
                penAllCh[i] = new Pen(Color.FromArgb(255, 255, 153, 0), penWidth);
            }
        }
        protected override void OnFontChanged(EventArgs e) {
            base.OnFontChanged(e);
        }
        protected override void OnBackColorChanged(EventArgs e) {
            base.OnBackColorChanged(e);
        }

        protected override CreateParams CreateParams {
            get {
                CreateParams cp = base.CreateParams;
                cp.Style &= ~0x02000000;  // Turn off WS_CLIPCHILDREN
                return cp;
            }
        }
        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            Graphics g = this.CreateGraphics();
            SizeF height =  g.MeasureString("100", this.Font);
            g.Dispose();
            topHigh = (int)height.Height / 2;
            // The bottom margin is one and a half text lines tall to leave room for the frequency
            // labels under the grid.
            bottomHigh = (int)height.Height *3 / 2;
            LeftWidth = (int)height.Width;
            rightWidth = (int)height.Width / 2;
            specWidth = this.Width - LeftWidth - rightWidth;
            specHigh = this.Height - topHigh - bottomHigh;
            InitBackLine();
            InitBackText();
            fcurve.SetFilterCurveRange(20, 20000);
            fcurve.SetFilterPictureSize(specWidth, specHigh);
            // The gain range here has to match maxGain and the labels, or the curves would not
            // line up with the grid.
            fcurve.SetFilterGainValue(30, -30);
        }

        protected override void OnForeColorChanged(EventArgs e) {
            base.OnForeColorChanged(e);
            // The pens and brush stay white until ForeColor changes; the dashed style of the minor
            // lines is set here along with the colour.
            mGridPen.Color = ForeColor;
            mGridPen.DashStyle = DashStyle.Dash;
            mGridPenBold.Color = ForeColor;
            mAxisBrush.Color = ForeColor;
        }

        //画刻度线、边线
        private void InitBackLine() {
            mLine.Clear();
            mBoldLine.Clear();
            //需要用对数计算坐标尺度
            double mPici20kLog = 10 * Math.Log10(20000);
            ratioX = specWidth / (mPici20kLog - dLog20);
            int tmpX;
            //计算登时轴坐标
            for (int mCountLine = 20; mCountLine <= 20000; ) {
                tmpX = (int)((10 * Math.Log10(mCountLine) - dLog20) * ratioX) + LeftWidth;
                if (mCountLine == 20 || mCountLine == 20000) {
                    mBoldLine.Add(new LineData(tmpX, topHigh, tmpX, this.Height - bottomHigh));
                } else if (mCountLine == 100 || mCountLine == 1000 || mCountLine == 10000) {
                    mBoldLine.Add(new LineData(tmpX, topHigh, tmpX, this.Height - bottomHigh));
                } else
                    mLine.Add(new LineData(tmpX, topHigh, tmpX, this.Height - bottomHigh));
                if (mCountLine < 100)
                    mCountLine += 10;
                else if (mCountLine < 1000)
                    mCountLine += 100;
                else if (mCountLine < 10000)
                    mCountLine += 1000;
                else if (mCountLine < 100000)
                    mCountLine += 10000;
            }
            // The division is done in floating point so the grid spans the full height. With specHigh 300,
            // interY is 50, the five inner lines sit 50 to 250 px below the top, and each division
            // is 10 dB.
            interY = specHigh / 6.0;
            mBoldLine.Add(new LineData(LeftWidth, topHigh, this.Width - rightWidth, topHigh));
            mBoldLine.Add(new LineData(LeftWidth, this.Height - bottomHigh, this.Width - rightWidth, this.Height - bottomHigh));

            int lineY;
            for (int mCountLine = 0; mCountLine < 5; ++mCountLine) {
                lineY = (int)((mCountLine + 1) * interY) + topHigh;
                mLine.Add(new LineData(LeftWidth, lineY, this.Width - rightWidth, lineY));
            }
            m0dB_Y = (float)(3 * interY) + topHigh;
        }

        //做刻度
        private void InitBackText() {
            mText.Clear();
            //登间轴文本
            int x = LeftWidth;
            int y = this.Height - bottomHigh + 2;
            //需要用对数计算坐标尺度
            double mPici100 = 10 * Math.Log10(100);
            double mPici1000 = 10 * Math.Log10(1000);
            double mPici10k = 10 * Math.Log10(10000);
            double mPici20kLog = 10 * Math.Log10(20000);
            double ratioX = specWidth / (mPici20kLog - dLog20);
            mText.Add(new TextData(x, y, "20"));
            int labelX;
            labelX = (int)((mPici100 - dLog20) * ratioX) + x - 10;
            mText.Add(new TextData(labelX, y, "100"));
            labelX = (int)((mPici1000 - dLog20) * ratioX) + x - 10;
            mText.Add(new TextData(labelX, y, "1000"));
            labelX = (int)((mPici10k - dLog20) * ratioX) + x - 10;
            mText.Add(new TextData(labelX, y, "10k"));
            // 20k sits on the right edge, so its label moves 20 px left to stay inside the
            // control.
            labelX = (int)((mPici20kLog - dLog20) * ratioX) + x - 20;
            mText.Add(new TextData(labelX, y, "20k"));

            // Labels start at -30 dB near the bottom gridline and rise one interY per 10 dB up to
            // +30.
            int tmpBaseY = y - bottomHigh + 8;
            int labelY;
            string[] strValue = { "-30", "-20", "-10", "0", "10", "20", "30" };
            for (int mCountLine = 0; mCountLine < 7; ++mCountLine) {
                labelY = (int)(tmpBaseY - mCountLine * interY);
                mText.Add(new TextData(0, labelY, strValue[mCountLine]));
            }
        }

        private void FuncRefresh() {
            Invalidate();
        }

        //画网格
        private void drawGrid(Graphics g) {
            for (int i = 0; i < mLine.Count; ++i) {
                LineData ln = mLine[i];
                g.DrawLine(mGridPen, ln.psX, ln.psY, ln.peX, ln.peY);
            }
            for (int i = 0; i < mBoldLine.Count; ++i) {
                LineData ln = mBoldLine[i];
                g.DrawLine(mGridPenBold, ln.psX, ln.psY, ln.peX, ln.peY);
            }
        }
        //画刻度
        private void PlotAxisLabe(Graphics g) {
            for (int i = 0; i < mText.Count; ++i) {
                g.DrawString(mText[i].strShow, this.Font, mAxisBrush, mText[i].pX, mText[i].pY);
            }
        }

        /// <summary>
        /// 清除复合均衡效果曲线
        /// </summary>
        public void ClearAllChCurve() {
            // Hides every channel and empties its path, and resets the sum counter; the sum path
            // itself is left as it is.
            for (int i = 0; i < 17; ++i) { bChShow[i] = false; pathAllCh[i].Reset(); }
            mGotCh = 0;
            Invalidate();
        }
        /// <summary>
        /// 画单通道复合均衡曲线
        /// </summary>
        /// <param name="inCh">从0开始</param>
        public void CalcAllChCurve(int inCh,EQS[] inEqs,HLPS[] inHlps,double inGain) {
            // inCh counts from 0, and per-channel mode accepts 0 to 16.
            if (_bEachOrSum)
                CaclEachEqChCurve(inCh, inEqs, inHlps, inGain);
            else
                CaclEqSumCurve(inCh, inEqs, inHlps, inGain);
        }
        private void CaclEqSumCurve(int inCh, EQS[] inEqs, HLPS[] inHlps, double inGain) {
            // Channels 0 to 15 are each computed with their pass-band filters from a buffer of
            // ones and then added point by point into CurveData. With channels 0 and 1, CurveData
            // holds c0 + c1.
            if (inCh < 16) {
                if (mGotCh == 0) for (int i = 0; i < specWidth; ++i) { CurveData[i] = 0; }
                ++mGotCh;
                for (int i = 0; i < specWidth; ++i) CurveData1[i] = 1;
                fcurve.CalcLpHpCurveWithOutNewWithNoInit(inHlps, 2, CurveData1);
                fcurve.CalcEqCurveWithOutNewWithGainNotShow(inEqs, 31, CurveData1, inGain);
                for (int i = 0; i < specWidth; ++i) CurveData[i] += CurveData1[i];
            } else {
                // Channel 16 is not added into the sum: only its EQ is applied to the running
                // total, and mGotCh does not change. If it comes first, it starts from ones.
                if (mGotCh == 0) for (int i = 0; i < specWidth; ++i) { CurveData[i] = 1; }
                fcurve.CalcEqCurveWithOutNewWithGainNotShow(inEqs, 31, CurveData, inGain);
            }
        }
        /// <summary>
        /// Call after every channel has gone through CalcAllChCurve in sum mode. FilterCurve maps
        /// the accumulated values to pixel offsets below topHigh, and the path is then built from
        /// them.
        /// </summary>
        public void CalcEqSumEnd() {
            fcurve.CalcFitGainRangeDataWithOutNew(CurveData);
            pathEqSum.Reset();
            for (int i = 0; i < specWidth - 1; ++i) {
                pathEqSum.AddLine(LeftWidth + i, (int)(topHigh + CurveData[i]), LeftWidth + i + 1, (int)(topHigh + CurveData[i + 1]));
            }
            Invalidate();
        }

        /// <summary>
        /// Replaces the sum curve with a flat line at 0 dB.
        /// </summary>
        public void SetNotPathCurve() {
            pathEqSum.Reset();
            for (int i = 0; i < specWidth - 1; ++i) {
                pathEqSum.AddLine(LeftWidth + i, m0dB_Y, LeftWidth + i + 1, m0dB_Y);
            }
            Invalidate();
        }
        private void CaclEachEqChCurve(int inCh,EQS[] inEqs,HLPS[] inHlps,double inGain){
            bChShow[inCh] = true;
            // The buffer is reset to ones on each call and the path is built straight away, so
            // CurveData can be reused for the next channel.
            for (int i = 0; i < specWidth; ++i) CurveData[i] = 1;
            // Unlike the sum mode, this uses every entry of inHlps and not just 2.
            fcurve.CalcLpHpCurveWithOutNew(inHlps, inHlps.Length, CurveData);
            fcurve.CalcEqCurveWithOutNewWithGain(inEqs, 31, CurveData, inGain);
            pathAllCh[inCh].Reset();
            for (int i = 0; i < specWidth - 1; ++i) {
                pathAllCh[inCh].AddLine(LeftWidth + i, (int)(topHigh + CurveData[i]), LeftWidth + i + 1, (int)(topHigh + CurveData[i + 1]));
            }
            Invalidate();
        }
        /// <summary>
        /// 设置各通道显示复合均衡的颜色
        /// </summary>
        /// <param name="inColor">数组长度必须17</param>
        public void SetAllChCurveColor(Color[] inColor) {
            // inColor needs at least 17 entries. There is no repaint here, so new colours appear
            // at the next paint.
            for (int i = 0; i < 17; ++i) { penAllCh[i].Color = inColor[i]; }
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            e.Graphics.Clear(BackColor);
            drawGrid(e.Graphics);
            PlotAxisLabe(e.Graphics);
            // The mode is chosen at paint time, so switching EachOrSum without recomputing shows
            // whichever paths were built last for that mode.
            if (_bEachOrSum) {
                for (int i = 0; i < 17; ++i) {
                    if (bChShow[i])
                        e.Graphics.DrawPath(penAllCh[i], pathAllCh[i]);
                }
            } else {
                e.Graphics.DrawPath(penEqSum, pathEqSum);
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            if (disposing) {
                for (int i = 0; i < 17; ++i) { penAllCh[i].Dispose(); pathAllCh[i].Dispose(); }
                penEqSum.Dispose();
                pathEqSum.Dispose();
                mGridPen.Dispose();
                mGridPenBold.Dispose();
                mAxisBrush.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }

    }
}

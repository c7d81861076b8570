/*
 * Draws one channel's combined pass-band and EQ response as a filled area on a logarithmic
 * frequency grid, and turns filter settings into processor coefficients. OnResize measures the
 * font to set the margins, builds the gridline and label lists, sets up FilterCurve and starts a
 * background thread on the first resize. That thread polls flags: it reallocates the bitmaps after
 * a resize, and redraws grid, labels and curve into bitmap whenever EqOrPassbandChange has raised
 * bNewEq or bMissEq. OnPaint only blits a finished bitmap. Destroying the handle stops the thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Threading;
namespace CydeVik {
    /// <summary>
    /// One gridline as start and end pixel coordinates in control space, built by InitBackLine and
    /// drawn by drawGrid.
    /// </summary>
    internal struct LineData {
        public int psX; public int psY;
        public int peX; public int peY;
        public LineData(int insX, int insY, int ineX, int ineY) { psX = insX; psY = insY; peX = ineX; peY = ineY; }
    }
    /// <summary>
    /// A label string and the top-left pixel where DrawString places it.
    /// </summary>
    internal struct TextData {
        public int pX;public int pY;
        public string strShow;
        public TextData(int inX, int inY, string inStr) { pX = inX; pY = inY; strShow = inStr; }
    }
    public class SpectrumAndRta : UserControl {
        private int topHigh;
        private int bottomHigh;
        private int LeftWidth;
        private int rightWidth;
        private int specWidth;
        private int specHigh;
        private Thread tCalcThread;
        /// <summary>
        /// Stop flag for CalcThread; once it is true the loop ends and the thread disposes bitmap
        /// and graph.
        /// </summary>
        private bool bTextCalcThread;
        /// <summary>
        /// True while mEq and mHlps hold settings that are not drawn yet; CalcThread clears it when
        /// it starts a redraw, and ReCalcImageSize sets it so a resized bitmap is painted again.
        /// </summary>
        private bool bNewEq;
        /// <summary>
        /// True when a change arrived while bNewEq was still pending; those settings wait in
        /// mMissEq and mMissHlps until CalcThread moves them into the live arrays.
        /// </summary>
        private bool bMissEq;
        private EQS[] mMissEq;
        private EQS[] mEq;
        private HLPS[] mHlps;
        private HLPS[] mMissHlps;
        private System.ComponentModel.IContainer components;
        //定义绘图用的线
        List<LineData> mLine = new List<LineData>();
        List<LineData> mBoldLine = new List<LineData>();
        List<TextData> mText = new List<TextData>();
        //绘图计算类
        FilterCurve fcurve = new FilterCurve();
        /// <summary>
        /// One value per pixel column of the spectrum area, plus one for the right edge, so the
        /// spectrum width must stay below 4400 pixels.
        /// </summary>
        float[] CurveData = new float[4400];
        GraphicsPath path = new GraphicsPath();
        /// <summary>
        /// Alpha 70 makes the filled curve translucent, so the grid stays visible underneath it.
        /// </summary>
        SolidBrush brush = new SolidBrush(Color.FromArgb(70, 19, 139, 217));

        public SpectrumAndRta() {
            InitializeComponent();
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            // All 31 bands start enabled at 0 dB gain, so they leave the curve flat until real
            // settings arrive; both pass-band filters start disabled.
            mEq = new EQS[31];
            mMissEq = new EQS[31];
            for (int i = 0; i < 31; ++i) {
                mMissEq[i] = new EQS();
                mEq[i] = new EQS();
                mEq[i].Gain = 0;
                mEq[i].Q = (float)4.3;
                mEq[i].Fc = 1000;
                mEq[i].Enable = true;
            }
            mHlps = new HLPS[2];
            mMissHlps = new HLPS[2];
            for (int i = 0; i < 2; ++i) {
                mMissHlps[i] = new HLPS();
                mHlps[i] = new HLPS();
                mHlps[i].Enable = false;
            }
        }
        //防止闪烁的窗体代码
        protected override CreateParams CreateParams {
            get {
                CreateParams cp = base.CreateParams;
                cp.Style &= ~0x02000000;  // Turn off WS_CLIPCHILDREN
                return cp;
            }
        }
        /// <summary>
        /// The flag must be set before Join, or Join would wait on a loop that never ends; the
        /// thread leaves within about one 10 ms sleep.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e) {
            base.OnHandleDestroyed(e);
            bTextCalcThread = true;
            if (tCalcThread != null)
                tCalcThread.Join();
        }
        //码农方式变化窗口尺寸
        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            // The drawing thread starts on the first resize only, and never in the designer.
            if (!DesignMode && tCalcThread == null){
                tCalcThread = new Thread(new ThreadStart(CalcThread));
                tCalcThread.Start();
            }
            Graphics g = this.CreateGraphics();
            SizeF height =  g.MeasureString("100", this.Font);
            g.Dispose();
            // Margins come from the size of "100" in the current font: half a line above, one line
            // below for the frequency labels, one label width on the left for the gain labels, and
            // half a width on the right.
            topHigh = (int)height.Height / 2;
            bottomHigh = (int)height.Height;
            LeftWidth = (int)height.Width;
            rightWidth = (int)height.Width / 2;
            specWidth = this.Width - LeftWidth - rightWidth;
            specHigh = this.Height - topHigh - bottomHigh;
            InitBackLine();
            InitBackText();
            // FilterCurve gets the same 20 Hz to 20 kHz span and pixel size as the grid, and a 10
            // to -25 dB range that matches the labels from InitBackText.
            fcurve.SetFilterCurveRange(20, 20000);
            fcurve.SetFilterPictureSize(specWidth, specHigh);
            fcurve.SetFilterGainValue(10, -25);
            // The bitmaps are not replaced here; CalcThread sees this flag and reallocates them on
            // its own thread.
            bReSizeImage = true;
        }
        //根据多种因素做背景线位置初始化
        private void InitBackLine() {
            mLine.Clear();
            mBoldLine.Clear();
            //需要用对数计算坐标尺度
            double mPici20 = 10 * Math.Log10(20);
            double mPici20kLog = 10 * Math.Log10(20000);
            // The scale is 10·log10 of frequency, so the 20 Hz to 20 kHz span is 30 units wide;
            // with specWidth 600, ratioX is 20 and 100 Hz lands 10·log10(5)·20 ≈ 139 px right of
            // LeftWidth.
            double ratioX = specWidth / (mPici20kLog - mPici20);
            int tmpX;
            //计算登时轴坐标
            for (int mCountLine = 20; mCountLine <= 20000; ) {
                tmpX = (int)((10*Math.Log10(mCountLine) - mPici20) * ratioX) + LeftWidth;
                if (mCountLine == 20 || mCountLine == 20000) {
                    mBoldLine.Add(new LineData(tmpX, topHigh, tmpX, this.Height - bottomHigh));
                } else if (mCountLine == 100 || mCountLine == 1000 || mCountLine == 10000){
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
            // The height splits into 7 divisions of 5 dB across the 35 dB range, so the dashed
            // lines at 2, 4 and 6 divisions down mark 0, -10 and -20 dB.
            int tmpHigh = specHigh / 7;
            int lineY;
            mBoldLine.Add(new LineData(LeftWidth, topHigh, this.Width - rightWidth, topHigh));
            mBoldLine.Add(new LineData(LeftWidth, this.Height - bottomHigh, this.Width - rightWidth, this.Height - bottomHigh));
            for (int mCountLine = 2; mCountLine < 7; mCountLine += 2) {
                lineY = mCountLine * tmpHigh + topHigh;
                mLine.Add(new LineData(LeftWidth, lineY, this.Width - rightWidth, lineY));
            }
        }
        //根据多种因素计算轴文本、线的位置
        private void InitBackText() {
            mText.Clear();
            //登间轴文本
            int x = LeftWidth;
            int y = this.Height - bottomHigh + 2;
            //需要用对数计算坐标尺度
            double mPici20 = 10 * Math.Log10(20);
            double mPici100 = 10 * Math.Log10(100);
            double mPici1000 = 10 * Math.Log10(1000);
            double mPici10k = 10 * Math.Log10(10000);
            double mPici20kLog = 10 * Math.Log10(20000);
            double ratioX = specWidth / (mPici20kLog - mPici20);
            mText.Add(new TextData(x, y, "20"));
            int labelX;
            // The -10 pixel shift moves each label left, so its text sits roughly centred on its
            // decade line.
            labelX = (int)((mPici100 - mPici20) * ratioX) + x - 10;
            mText.Add(new TextData(labelX, y, "100"));
            labelX = (int)((mPici1000 - mPici20) * ratioX) + x - 10;
            mText.Add(new TextData(labelX, y, "1000"));
            labelX = (int)((mPici10k - mPici20) * ratioX) + x - 10;
            mText.Add(new TextData(labelX, y, "10000"));
            int tmpHigh = specHigh / 7;
            // Label tops start bottomHigh-8 pixels above the bottom gridline and rise one division
            // (tmpHigh) per 5 dB, which is why -10 dB is 3 divisions up and +10 dB is 7.
            int tmpBaseY = y - bottomHigh + 8;
            int labelY = tmpBaseY; 
            mText.Add(new TextData(0, labelY, "-25"));
            labelY = tmpBaseY - tmpHigh; 
            mText.Add(new TextData(0, labelY, "-20"));
            labelY = tmpBaseY - 3 * tmpHigh;
            mText.Add(new TextData(0, labelY, "-10"));
            labelY = tmpBaseY - 5 * tmpHigh;
            mText.Add(new TextData(0, labelY, "  0"));
            labelY = tmpBaseY - 7 * tmpHigh;
            mText.Add(new TextData(0, labelY, " 10"));
        }


        bool bReSizeImage = false;
        bool bUpdateImg = false;
        bool bPainting = false;
        Bitmap bitmap = null;
        Graphics graph = null;

        Bitmap bitmapStore = null;
        Graphics graphStore = null;
        private readonly object imgLock = new object();

        //重新计算保存图像的大小
        private void ReCalcImageSize() {
            // Runs only on CalcThread, so the old bitmaps are never freed while that thread draws
            // into them. Both bitmaps match the control size because OnPaint draws them unscaled.
            bReSizeImage = false;
            int w = Width, h = Height;
            if (w <= 0 || h <= 0) return;
            lock (imgLock) {
                if (bitmap != null) bitmap.Dispose();
                if (bitmapStore != null) bitmapStore.Dispose();
                if (graph != null) graph.Dispose();
                if (graphStore != null) graphStore.Dispose();
                bitmap = new Bitmap(w, h);
                bitmapStore = new Bitmap(w, h);
                graph = Graphics.FromImage(bitmap);
                graphStore = Graphics.FromImage(bitmapStore);

                graph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            }
            bNewEq = true;
        }

        /// <summary>
        /// Polls every 10 ms. A redraw renders into bitmap and then copies the finished frame to
        /// bitmapStore. Reallocation after a resize also happens here, so a resize never swaps
        /// bitmaps in the middle of a draw.
        /// </summary>
        private void CalcThread() {
            while (!bTextCalcThread) {
                if (bNewEq || bMissEq) {
                    if (mEq == null || mHlps == null || graph == null) {
                        if (bReSizeImage) {
                            ReCalcImageSize();
                        }
                        Thread.Sleep(10);
                        continue;
                    }
                    // While this is set, OnPaint shows bitmapStore, the last complete frame, and
                    // not the half-drawn bitmap.
                    lock (imgLock) {
                        bUpdateImg = true;
                    }
                    // Parked settings are loaded only when no newer direct change is pending, so
                    // the live arrays always hold the latest settings that were accepted.
                    if (!bNewEq) {
                        bMissEq = false;
                        StaticFunc.CopyEqs(mMissEq, mEq);
                        StaticFunc.CopyHlpsTo(mMissHlps, mHlps);
                    }
                    bNewEq = false;
                    graph.Clear(BackColor);
                    drawGrid(graph);
                    PlotAxisLabe(graph);
                    drawPathSpectrum(graph);
                    Invalidate();
                    // bitmapStore is refreshed only after the drawing is complete, so it never
                    // holds a partial frame.
                    if (!bPainting){
                        lock (imgLock) {
                            graphStore.Clear(BackColor);
                            graphStore.DrawImage(bitmap, new Point(0, 0));
                        }
                    }
                    bUpdateImg = false;
                }
                if (bReSizeImage) {
                    ReCalcImageSize();
                }
                Thread.Sleep(10);
            }

            if (bitmap != null) bitmap.Dispose();
            if (graph != null) graph.Dispose();
            if (bitmapStore != null) bitmapStore.Dispose();
            if (graphStore != null) graphStore.Dispose();

        }

        /// <summary>
        /// If the previous change is still waiting to be drawn, the new settings go to the miss
        /// arrays and bMissEq queues a second redraw. Otherwise they go straight into mEq and
        /// mHlps, and bNewEq is raised last so the thread starts only after the copy.
        /// </summary>
        public void EqOrPassbandChange(HLPS[] hlps, EQS[] eq) {
            if (bNewEq) {
                bMissEq = true;
                StaticFunc.CopyEqs(eq, mMissEq);
                StaticFunc.CopyHlpsTo(hlps, mMissHlps);
                return;
            }
            bMissEq = false;
            StaticFunc.CopyEqs(eq, mEq);
            StaticFunc.CopyHlpsTo(hlps, mHlps);

            Invalidate();
            Update();
            bNewEq = true;
        }

        /// <summary>
        /// Each 5-value section arrives as a0,a1,a2,b1,b2 and is rewritten in place as
        /// a2,a1,a0,-b2,-b1. For example, [1, 0.5, 0.25, 0.1, 0.2] becomes [0.25, 0.5, 1, -0.2,
        /// -0.1]. coff must hold at least 5·num values.
        /// </summary>
        private void CoffToDspFormat(double[] coff, byte num) {
            for (int i = 0; i < num; ++i) {
                double a0 = coff[i * 5];
                double a1 = coff[i * 5 + 1];
                double a2 = coff[i * 5 + 2];
                double b1 = coff[i * 5 + 3];
                double b2 = coff[i * 5 + 4];
                coff[i * 5] = a2;
                coff[i * 5 + 1] = a1;
                coff[i * 5 + 2] = a0;
                coff[i * 5 + 3] = -1.0 * b2;
                coff[i * 5 + 4] = -1.0 * b1;
            }
        }

        /// <summary>
        /// Pads the result to at least 4 sections with pass-through sections (1,0,0,0,0) before
        /// reordering. If FilterCurve returns 2 sections, sections 2 and 3 become unity and
        /// mCoffGroupNum is 4, so coff needs room for 20 values. Counts above 4 are kept as they
        /// are.
        /// </summary>
        public void HlpGetCoff(HLPS hlp, double[] coff, out byte mCoffGroupNum) {
            fcurve.HlpGetCoff(hlp, coff, out mCoffGroupNum);
            if (mCoffGroupNum < 4) {
                for(int i=mCoffGroupNum;i<4;++i){
                    coff[5 * i] = 1;
                    coff[5 * i + 1] = 0;
                    coff[5 * i + 2] = 0;
                    coff[5 * i + 3] = 0;
                    coff[5 * i + 4] = 0;
                }
                mCoffGroupNum = 4;
            }
            CoffToDspFormat(coff, mCoffGroupNum);
        }

        /// <summary>
        /// An EQ band always gives exactly one 5-value section.
        /// </summary>
        public void EqGetCoff(EQS eq, double[] coff) {
            fcurve.EqGetCoff(eq, coff);
            CoffToDspFormat(coff, 1);
        }

        /// <summary>
        /// Both pens are 1 pixel wide; minor lines differ from the decade and border lines only by
        /// the dash style.
        /// </summary>
        private void drawGrid(Graphics g) {
            Pen gridPen = new Pen(ForeColor);
            gridPen.DashStyle = DashStyle.Dash;
            Pen boldGridPen = new Pen(ForeColor);
            for (int i = 0; i < mLine.Count; ++i) {
                LineData ln = mLine[i];
                g.DrawLine(gridPen, ln.psX, ln.psY, ln.peX, ln.peY);
            }
            for (int i = 0; i < mBoldLine.Count; ++i) {
                LineData ln = mBoldLine[i];
                g.DrawLine(boldGridPen, ln.psX, ln.psY, ln.peX, ln.peY);
            }
            gridPen.Dispose();
            boldGridPen.Dispose();
        }
        private void PlotAxisLabe(Graphics g) {
            SolidBrush textBrush = new SolidBrush(ForeColor);
            for (int i = 0; i < mText.Count; ++i) {
                TextData td = mText[i];
                g.DrawString(td.strShow, Font, textBrush, td.pX, td.pY);
            }
            textBrush.Dispose();

        }

        /// <summary>
        /// Pass-band filters are computed first and the 31 bands are applied into the same buffer.
        /// The values serve as pixel offsets below topHigh. The outline runs across the curve, down
        /// the right edge, along the bottom and up the left edge, so FillPath shades the area under
        /// the response.
        /// </summary>
        private void drawPathSpectrum(Graphics g) {
            fcurve.CalcLpHpCurve(mHlps, 2, CurveData);
            fcurve.CalcEqCurve(mEq, 31, CurveData);
            path.Reset();
            for (int i = 0; i < specWidth - 1; ++i) {
                path.AddLine(LeftWidth + i, topHigh + CurveData[i], LeftWidth + i + 1, topHigh + CurveData[i + 1]);
            }
            path.AddLine(LeftWidth + specWidth, topHigh + CurveData[specWidth], LeftWidth + specWidth, topHigh + specHigh);
            path.AddLine(LeftWidth + specWidth, topHigh + specHigh, LeftWidth, topHigh + specHigh);
            path.AddLine(LeftWidth, topHigh + specHigh, LeftWidth, topHigh + CurveData[0]);
            path.CloseAllFigures();
            g.FillPath(brush, path);
        }


        /// <summary>
        /// Draws no grid itself; everything comes from a bitmap that CalcThread prepared.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            lock (imgLock) {
                if (bUpdateImg && bitmapStore != null) {
                    e.Graphics.DrawImageUnscaled(bitmapStore, new Point(0, 0));
                } else if (bitmap != null) {
                    e.Graphics.DrawImageUnscaled(bitmap, new Point(0, 0));
                }
            }
            bPainting = false;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}

/*
 * A vertical level meter of 13 bars lit from the bottom up. SetGainRange fixes a logarithmic
 * scale, and the CurrentLevel setter converts a value on that scale into a count of lit bars and
 * repaints. The layout splits the height into 25 equal slots, so bars and gaps alternate. Lit bars
 * use fixed colors from the bottom: five green, four yellow-green, two orange and two red. The
 * rest are gray.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CydeVik
{
    public class PathVolume : System.Windows.Forms.UserControl
    {
        const int rectNum = 13;
        private double _maxGain;
        /// <summary>
        /// Stays 0 until SetGainRange runs, so every level computes to 0 and the meter stays all
        /// gray.
        /// </summary>
        private double _RatioCalc;
        private const int mul = 10000;
        Rectangle[] rcList = new Rectangle[rectNum];
        SolidBrush[] brList = new SolidBrush[rectNum];

        Color[] clList = new Color[13]{Color.FromArgb(51,255,0),Color.FromArgb(51,255,0),Color.FromArgb(51,255,0),
                                        Color.FromArgb(51,255,0),Color.FromArgb(51,255,0),
                                        Color.FromArgb(204,255,0),Color.FromArgb(204,255,0),Color.FromArgb(204,255,0),Color.FromArgb(204,255,0),
                                        Color.FromArgb(255,102,0), Color.FromArgb(255,102,0),
                                        Color.FromArgb(255,0,0), Color.FromArgb(255,0,0)};

        SolidBrush brGray = new SolidBrush(Color.FromArgb(153, 153, 153));
        private int _currentLevel;
        /// <summary>
        /// The lit count is log10(value × 10000) minus the lower log bound, times 13 over the log
        /// span. With a range of 0.01 to 1, the bounds are 2 and 4 and the ratio is 6.5. A value of
        /// 0.1 then gives (3 − 2) × 6.5, truncated to 6 lit bars. Values of 0.009 or less become
        /// 1e-12, whose count is far below zero, so every bar is gray.
        /// </summary>
        public double CurrentLevel
        {
            set
            {
                if (value <= 0.009)
                    value = 0.000000000001;
                _currentLevel = (int)((Math.Log10(value * 10000) - _minGain) * _RatioCalc);
                this.Invalidate();
            }
        }

        private double _minGain = -45;
        public void SetGainRange(double inMin, double inMax)
        {
            // Both bounds are multiplied by mul before log10, matching the 10000 factor used in
            // CurrentLevel.
            _minGain = Math.Log10(inMin * mul);
            _maxGain = Math.Log10(inMax * mul);
            _RatioCalc = rectNum / (_maxGain - _minGain);
        }

        public PathVolume()
        {
            InitializeComponent();

            SetStyle(ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.DoubleBuffer |
                     ControlStyles.ResizeRedraw |
                     ControlStyles.Selectable |
                     ControlStyles.SupportsTransparentBackColor |
                     ControlStyles.UserPaint, true);
            for (int a = 0; a < rectNum; a++)
            {
                rcList[a] = new Rectangle();
                brList[a] = new SolidBrush(clList[a]);
            }
            SetRectangleSizeAndLocation();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            SetRectangleSizeAndLocation();
        }

        private void SetRectangleSizeAndLocation()
        {
            // Each slot is Height / 25 pixels, using integer division, and bar a sits at Height −
            // (2a + 1)·h. With height 100 and h 4, bar 0 is at y 96 and bar 12 at y 0, with one
            // empty slot between neighbouring bars.
            int h = this.Height / 25;
            for(int a = 0; a < rectNum; a++)
            {
                rcList[a].Location = new Point(0, this.Height - a * h * 2 - h);
                rcList[a].Size = new Size(this.Width, h);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.Clear(this.BackColor); 

            for (int a = 0; a < rectNum; a++)
            {

                // Bars whose index is at or above the lit count are drawn gray.
                if (a >= _currentLevel)
                    e.Graphics.FillRectangle(brGray, rcList[a]);
                else
                    e.Graphics.FillRectangle(brList[a], rcList[a]);
            }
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
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                for (int a = 0; a < rectNum; a++)
                {
                    if (brList[a] != null)
                        brList[a].Dispose();
                }
                brGray.Dispose();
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

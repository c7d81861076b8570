/*
 * Shows the USB link state as one painted strip: a background image first, then a fill and text
 * chosen by UsbStatusValue, then an optional mask image on top. While reading, the fill width
 * follows a progress counter that ProgressNum resets and Increase advances one step at a time.
 * After a successful read, the product name is drawn on the left and the firmware label plus
 * version on the right. The text setters and UsbStatusValue repaint at once, while ColorProcess,
 * BackImage and MaskImage take effect at the next repaint.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CydeVik
{
    public class UsbStatus : UserControl
    {
        #region 变量声明
        /// <summary>
        /// USB_Disconnect is the first member, so a new control starts in that state and paints the
        /// offline text.
        /// </summary>
        public enum Enum_UsbStatus
        {
            USB_Disconnect,
            USB_Reading,
            USB_ReadSuccecss,
            USB_UpgradeConnect
        };

        private Enum_UsbStatus _usbStatusValue;
        private Image _backImage;
        private Image _maskImage;
        /// <summary>
        /// Steps completed so far, kept within 0..ProgressNum by Increase.
        /// </summary>
        private int _progressNow = 0;
        #endregion

        public UsbStatus()
        {
            InitializeComponent();
            // Double buffering with user paint keeps the per-step progress repaints from
            // flickering.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            BackgroundImageLayout = ImageLayout.Zoom;
        }

        private string _strOffLine = "DSP Offline Mode";
        public string StrOffLine
        {
            set
            {
                _strOffLine = value;
                Invalidate();
            }
            get
            {
                return _strOffLine;
            }
        }

        private string _strReading = "DSP Reading";
        public string StrReading
        {
            set
            {
                _strReading = value;
                Invalidate();
            }
            get
            {
                return _strReading;
            }
            
        }

        private string _strFirmWareLable = "Firmware: ";
        public string StrFirmwareLable
        {
            set
            {
                _strFirmWareLable = value;
                Invalidate();
            }
        }

        private string _strUpgrateConnect = "Upgrade Mode";
        public string StrUpgradeMode
        {
            set
            {
                _strUpgrateConnect = value;
                Invalidate();
            }
        }

        private string _strProductName = "  AP8";
        public string StrProductName
        {
            set
            {
                _strProductName = value;
                Invalidate();
            }
        }

        private string _strProductVersion = "1.8";
        public string StrProductVersion
        {
            set
            {
                _strProductVersion = value;
                Invalidate();
            }
        }
        public Enum_UsbStatus UsbStatusValue
        {
            get{
                return _usbStatusValue;
            }
            set
            {
                _usbStatusValue = value;
                this.Invalidate();
            }
        }

        private SolidBrush _sbProcess = new SolidBrush(Color.FromArgb(102, 255, 51));
        public Color ColorProcess
        {
            get
            {
                return _sbProcess.Color;
            }
            set
            {
                _sbProcess.Color = value;
            }
        }

        public Image BackImage
        {
            get
            {
                return _backImage;
            }
            set
            {
                _backImage = value;
            }
        }

        public Image MaskImage
        {
            get
            {
                return _maskImage;
            }
            set
            {
                _maskImage = value;
            }
        }

        private int _progressNum = 100;
        /// <summary>
        /// Setting the step count restarts progress at zero but does not repaint.
        /// </summary>
        public int ProgressNum
        {
            get
            {
                return _progressNum;
            }
            set
            {
                _progressNum = value;
                _progressNow = 0;
            }
        }

        /// <summary>
        /// Advances one step, never past ProgressNum, then calls Refresh so the bar is redrawn
        /// immediately instead of waiting for a queued paint.
        /// </summary>
        public void Increase()
        {
            if (_progressNow < _progressNum)
                _progressNow++;
            else
                _progressNow = _progressNum;
            Refresh();
        }

        /// <summary>
        /// Static brushes shared by all instances: white for the reading and offline text, black
        /// for text drawn over the full process fill.
        /// </summary>
        private static SolidBrush brushDisconnetStr = new SolidBrush(Color.White);
        private static SolidBrush brushReadOkStr = new SolidBrush(Color.Black);
        /// <summary>
        /// Vertically centred formats that place text in the middle, at the left edge or at the
        /// right edge of the client area.
        /// </summary>
        private StringFormat sfCenter = new StringFormat() { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center };
        private StringFormat sfLeft = new StringFormat() { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Near };
        private StringFormat sfRight = new StringFormat() { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Far };
        protected override void OnPaint(PaintEventArgs e)
        { 
            base.OnPaint(e);
            Graphics g = e.Graphics;
            // Drawn first, so every state's fill and text lie over it.
            if (_backImage != null)
                g.DrawImage(_backImage, this.ClientRectangle);

            if (Enum_UsbStatus.USB_ReadSuccecss == _usbStatusValue)
            {
                g.FillRectangle(_sbProcess, this.ClientRectangle);
                g.DrawString(_strProductName, this.Font, brushReadOkStr,this.ClientRectangle, sfLeft);
                g.DrawString(_strFirmWareLable + _strProductVersion, this.Font, brushReadOkStr, this.ClientRectangle, sfRight);
            }
            else if (Enum_UsbStatus.USB_Reading == _usbStatusValue)
            {
                // Width is multiplied before dividing so integer division keeps precision: Width
                // 208 at 37 of 100 steps gives 208*37/100 = 76 pixels, whereas 37/100 alone would
                // be 0.
                g.FillRectangle(_sbProcess, new Rectangle(0,0, this.Width * _progressNow / _progressNum, this.Height));                
                g.DrawString(_strReading, this.Font, brushDisconnetStr, this.ClientRectangle, sfCenter);
            }
            else if (Enum_UsbStatus.USB_UpgradeConnect == _usbStatusValue)
            {
                g.FillRectangle(_sbProcess, this.ClientRectangle);
                g.DrawString(_strUpgrateConnect, this.Font,brushReadOkStr, this.ClientRectangle, sfCenter);
            }
            else
            {
                g.DrawString(_strOffLine, this.Font, brushDisconnetStr, this.ClientRectangle, sfCenter);
            }

            // Drawn last, over the fill and text.
            if (_maskImage != null)
                g.DrawImage(_maskImage, this.ClientRectangle);
        }

        /// <summary>
        /// Clears the same style bit from the base window style as the slider control does, when
        /// the handle is created.
        /// </summary>
        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                createParams.Style &= ~0x02000000;
                return createParams;
            }
        }

        /// <summary>
        /// Releases the designer container when disposing explicitly, then lets the base control
        /// free its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                _sbProcess.Dispose();
                sfCenter.Dispose();
                sfLeft.Dispose();
                sfRight.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the 208 by 61 default size and font-based scaling, with layout suspended while
        /// these are applied.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(8F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "UsbStatus";
            this.Size = new Size(208, 61);
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
    }
}

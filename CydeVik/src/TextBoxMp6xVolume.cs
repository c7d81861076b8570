/*
 * Edits two percentages, a group value and an overall value, each typed into its own digit box
 * with a percent label beside it, over a scaled background image. Setting PercentValueGroup or
 * PercentValueAll only rewrites the box text. When the user presses Enter in either box or leaves
 * it, both value fields are re-read from the box text and ValueEditedEndEvent reports them
 * together. Font and ForeColor set on the control are copied to the child boxes and labels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CydeVik
{
    public partial class TextBoxMp6xVolume : UserControl
    {
        #region Property

        /// <summary>
        /// Handlers always receive both values, whichever box was edited.
        /// </summary>
        public delegate void ValueEditedEnd (object sender, int valueGroup, int valueAll) ;

        public event ValueEditedEnd ValueEditedEndEvent;

        private int _percentValueGroup = 100;
        /// <summary>
        /// Setting this raises no event, and the number is shown in the box without a range check.
        /// </summary>
        public int PercentValueGroup 
        {
            get { return _percentValueGroup; }
            set 
            {
                _percentValueGroup = value;
                textBoxInt_Group.Text = _percentValueGroup.ToString();
            }
        }

        private int _percentValueAll = 100;
        public int PercentValueAll
        {
            get { return _percentValueAll; }
            set
            {
                _percentValueAll = value;
                textBoxInt_All.Text = _percentValueAll.ToString();
            }
        }

        private bool _groupTextBoxEnable = true;
        /// <summary>
        /// Write-only. Disabling also grays the percent label next to the group box, and enabling
        /// restores that label to the control's ForeColor.
        /// </summary>
        public bool GroupTextBoxEnable
        {
            set
            {
               _groupTextBoxEnable = value;
               textBoxInt_Group.Enabled = value;
               label1ColorEnable(value);
            }
        }

        
#endregion

        public TextBoxMp6xVolume()
        {
            // Must run first, since it creates the child controls that the lines below move to
            // fixed positions and widths, replacing the designer's layout.
            InitializeComponent();

            textBoxInt_Group.BackColor = Color.FromArgb(38, 38, 38); ;
            textBoxInt_Group.Location = new Point(5, 2);
            textBoxInt_Group.Width = 17;

            textBoxInt_All.BackColor = Color.FromArgb(38, 38, 38);
            textBoxInt_All.Location = new Point(44, 2);
            textBoxInt_All.Width = 17;

            label1.BackColor = Color.FromArgb(38, 38, 38);
            label1.Width = 5;
            label1.Location = new Point(22, 2);

            label2.BackColor = Color.FromArgb(38, 38, 38);
            label2.Location = new Point(61, 2);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Stretches the background image over the whole control, and the designer's Zoom mode
            // scales it while keeping its aspect ratio.
            pictureBox1.Size = new Size(Width, Height);
        }

        // Set control's font according to outside setting
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            textBoxInt_Group.Font = Font;
            textBoxInt_All.Font = Font;
            label1.Font = Font;
            label2.Font = Font;
            
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);

            textBoxInt_Group.ForeColor = ForeColor;
            textBoxInt_All.ForeColor = ForeColor;
            label1ColorEnable(_groupTextBoxEnable);
            label2.ForeColor = ForeColor;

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


        void getRightValueAndSendEvent()
        {
            try
            {
                // Convert.ToInt32 throws on empty or non-numeric text and on numbers outside
                // Int32. In those cases the fallback is the box's MinValue, which the designer
                // sets to 0.
                _percentValueGroup = Convert.ToInt32(textBoxInt_Group.Text);
            }
            catch
            {
                _percentValueGroup = textBoxInt_Group.MinValue;
            }

            try
            {
                _percentValueAll = Convert.ToInt32(textBoxInt_All.Text);
            }
            catch
            {
                _percentValueAll = textBoxInt_All.MinValue;
            }

            if (ValueEditedEndEvent != null)
            {
                ValueEditedEndEvent(this, _percentValueGroup, _percentValueAll);
            }
        }

        private void textBoxInt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Enter and Leave both end an edit, so pressing Enter and then moving focus away
                // reports the same pair twice.
                getRightValueAndSendEvent();
            }
        }

        private void textBoxInt_Leave(object sender, EventArgs e)
        {
            getRightValueAndSendEvent();
        }


        // When disable, gray the label color
        private void label1ColorEnable(bool lbEnable)
        {
            if (lbEnable)
            {
                label1.ForeColor = ForeColor;
            }
            else
            {
                label1.ForeColor = Color.FromArgb(102, 102, 102);
            }
        }
    }
}

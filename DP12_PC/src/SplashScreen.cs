/*
 * Start-up splash for Form1.DoSplash: a small borderless window in the middle of the screen with
 * the product logo, program name and version of the current platform (DifferentUiSet). DoSplash
 * only shows it and keeps no reference, so it closes itself after ShowTimeMs or on a click.
 */
using System;
using System.Windows.Forms;

namespace DP12_PC
{
    public partial class SplashScreen : Form
    {
        private const int ShowTimeMs = 2000;

        public SplashScreen()
        {
            InitializeComponent();
            DifferentUiSet ui = new DifferentUiSet();
            pictureBox_Logo.BackgroundImage = ui.mProductLogo;
            label_Name.Text = (ui.mDefaultSoftName ?? "").Trim() + "  " + ui.mProductVersion;
            timer_Close.Interval = ShowTimeMs;
        }

        private void SplashScreen_Shown(object sender, EventArgs e)
        {
            timer_Close.Start();
        }

        private void CloseSplash(object sender, EventArgs e)
        {
            timer_Close.Stop();
            Close();
        }
    }
}

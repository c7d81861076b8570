/*
 * Shows a 200-step bar while the device restores factory settings, driven by a 100 ms timer that
 * starts when the form is shown. Every 10th tick (1 s) it asks parentFrm, which must be a Form1,
 * whether the device can receive again or the USB link has closed. Either result ends the wait and
 * drops the interval to 10 ms so the bar finishes quickly. The form closes and disposes itself
 * once the bar is full and the wait has ended.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace DP12_PC
{
    public partial class Form_RestoreFatory : Form
    {
        public Form parentFrm;
        private System.Windows.Forms.Timer restoreTimer = new System.Windows.Forms.Timer();
        bool bRestoreEnd = false;
        int mRestoreCount = 0;
        System.Collections.Hashtable tableLang = null;
        public Form_RestoreFatory()
        {
            InitializeComponent();
            tableLang = MulLanguage.ReadResource("Form_RestoreFactory");
            this.Text = tableLang["msg_rf_title"].ToString();
            label1.Text = tableLang["msg_rf_lable"].ToString();
        }

        private void Form_RestoreFatory_Shown(object sender, EventArgs e)
        {
            restoreTimer.Tick += TimerRestoreCallback;
            restoreTimer.Interval = 100; // 100ms 中断一次
            restoreTimer.Enabled = true;
            progressBar1.Minimum = 0;
            progressBar1.Maximum = 200;
            progressBar1.Value = 0;
            bRestoreEnd = false;
            mRestoreCount = 0;
        }
        private void TimerRestoreCallback(object sender, EventArgs e)
        {
            restoreTimer.Enabled = false;
            mRestoreCount++;
            // Once bRestoreEnd is set the device is no longer polled. Until then the bar fills in
            // 20 s at 100 ms per step and then holds at Maximum while polling continues.
            if (!bRestoreEnd && (0==mRestoreCount%10)) // 每 1s 检测一次
            {
                if (((Form1)parentFrm).TestIfMcuUsbCanRecv())
                { // bRestoreEnd=true 时改为10ms间隔
                    bRestoreEnd = true;
                    restoreTimer.Interval = 10;
                }

                // Checked on the same tick as the receive test; a closed link sets the same end
                // flag but also shows the failure message.
                if (!((Form1)parentFrm).usbIntr.CheckUsbOpened())
                { 
                    bRestoreEnd = true;
                    restoreTimer.Interval = 10;
                    System.Windows.Forms.MessageBox.Show(tableLang["msg_rf_fail"].ToString());
                }
            }
            ProgressIncrease(); // bRestoreEnd = false 时, 进度条设定为20s时间; 直到 bRestoreEnd = true 为止
            // ProgressIncrease may have closed and disposed the form during this tick, so the
            // timer is re-armed only while the form is not disposed.
            if (!this.IsDisposed) restoreTimer.Enabled = true;
        }
        private void ProgressIncrease()
        {
            if (progressBar1.Value < progressBar1.Maximum) progressBar1.Value++;
            // Both conditions are required: a full bar alone just keeps the window open while
            // polling goes on.
            if (progressBar1.Value == progressBar1.Maximum && bRestoreEnd) {
                if (restoreTimer != null) restoreTimer.Stop();
                this.Close();
                this.Dispose();
            }
        }
    }
}

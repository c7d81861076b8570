/*
 * Borderless, always-on-top progress window that other code drives directly: set the maximum and
 * the label text, then call Increase once per step.
 */
using System;
using System.Windows.Forms;

namespace DP12_PC
{
    public partial class Form_Progressing : Form
    {
        string strNotify = "";
        public Form_Progressing()
        {
            InitializeComponent();
            progressBar1.Minimum = 0;
            progressBar1.Maximum = 50;
            progressBar1.Value = 0;
            this.TopMost = true;
        }

        private void Form_Progressing_Load(object sender, EventArgs e)
        {

        }
        public void ResetProgress()
        {
            progressBar1.Value = progressBar1.Minimum;
        }
        public void FuncSetMaxValue(int inMax)
        {
            progressBar1.Maximum = inMax;
            progressBar1.Value = progressBar1.Minimum;
        }
        public void FuncSetNotify(string inStr)
        {
            // The padded copy is kept for Increase; the label shows the unpadded text until the
            // first step.
            strNotify = inStr + "   ";
            label_Status.Text = inStr;
        }
        /// <summary>
        /// Stops at Maximum; each step rewrites the label as the notify text, then "value :
        /// maximum", e.g. "Reading   3 : 50".
        /// </summary>
        public void Increase()
        {
            if (progressBar1.Value < progressBar1.Maximum)
            {
                progressBar1.Value++;
                label_Status.Text = strNotify + progressBar1.Value.ToString() + " : " + progressBar1.Maximum.ToString();
            }
        }
    }
}

/*
 * Text box that ignores every typed character except the digits 0 to 9 and backspace.
 */
using System.Windows.Forms;

namespace CydeVik
{
    public partial class textbox_inputInt : TextBox
    {
        public textbox_inputInt()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 限制输入
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != 8)
            {
                // Marking the key handled keeps the character out of the box and skips base
                // processing.
                e.Handled = true;
                return;
            }
            base.OnKeyPress(e);
        }

      
    }
}

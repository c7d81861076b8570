/*
 * Text box that ignores every typed character except the digits 0 to 9 and backspace, and a minus
 * sign where CanBeNegtive is set. MinValue and MaxValue hold the range its hosts clamp to.
 */
using System.Windows.Forms;

namespace CydeVik
{
    public partial class TextBoxInt : TextBox
    {
        public int MinValue { get; set; }
        public int MaxValue { get; set; } = 100;
        public bool CanBeNegtive { get; set; }

        public TextBoxInt()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 限制输入
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != 8 && !(CanBeNegtive && e.KeyChar == '-'))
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

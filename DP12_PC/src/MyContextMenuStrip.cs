/*
 * A ContextMenuStrip subclass that adds nothing beyond the base constructor.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
namespace DP12_PC
{
    class MyContextMenuStrip : ContextMenuStrip
    {
        public MyContextMenuStrip()
            : base()
        {
        }
    }
}

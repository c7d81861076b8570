/*
 * Defines a context menu strip that uses the professional renderer, shows no check or image
 * margins, does not auto-size, and highlights the selected item in DodgerBlue through a nested
 * color table.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace DP12_PC
{
    public class ComboBoxContextMenuStrip : ContextMenuStrip
    {
        private IContainer components = null;

        public ComboBoxContextMenuStrip()
        {
            this.InitializeComponent();
            this.RenderMode = ToolStripRenderMode.Professional;
            this.Renderer = new ToolStripProfessionalRenderer(new SelectedItemColorTable());
            this.ShowCheckMargin = false;
            base.BackColor = MP6X_Param.MP6X_textBoxColor;
            base.ForeColor = MP6X_Param.MP6X_LabelColor;
            this.ShowCheckMargin = false;
            this.ShowImageMargin = false;
            this.AutoSize = false;
            // This assignment comes after the MP6X_Param color, so the menu background ends up
            // black.
            base.BackColor = System.Drawing.Color.Black;
        }


         /// <summary>
         /// Disposes the components container created in InitializeComponent before the base strip
         /// runs its own cleanup.
         /// </summary>
         protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }

        /// <summary>
        /// Overrides only the selected-item color; every other color comes from the
        /// ProfessionalColorTable defaults.
        /// </summary>
        private class SelectedItemColorTable : ProfessionalColorTable
        {
            public override Color MenuItemSelected
            {
                get
                {
                    return Color.DodgerBlue;
                }
            }
        }
    }
}

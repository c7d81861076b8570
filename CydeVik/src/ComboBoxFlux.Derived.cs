/*
 * Derives from ComboBoxM and adds no members or overrides.
 */
using System.Windows.Forms;

namespace CydeVik
{
    public class ComboBoxFlux : ComboBoxM
    {
    }

}

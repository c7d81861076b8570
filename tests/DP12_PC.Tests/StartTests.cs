/*
 * Checks that a fresh start of the main window builds the MP6X main, input and EQ view panels and
 * every page-switch button, and that closing it disposes the form.
 */
using System.Windows.Forms;
using CydeVik;
using Xunit;

namespace DP12_PC.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowBuildsTheMp6xPanel()
        {
            Ui.Run(() =>
            {
                var form = Ui.Start();
                Assert.NotNull(Ui.Get(form, "picMP6X_MainPannel"));
                Assert.NotNull(Ui.Get(form, "picMP6X_InputPannel"));
                Assert.NotNull(Ui.Get(form, "picMP6X_EqViewPannel"));
                Assert.All((ButtonM[])Ui.Get(form, "button_mp6x_main_switch"), Assert.NotNull);
                Ui.Close(form);
                Assert.True(form.IsDisposed);
            });
        }
    }
}

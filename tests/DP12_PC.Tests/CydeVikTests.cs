using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CydeVik;
using Xunit;

namespace DP12_PC.Tests
{
    public class CydeVikTests
    {
        static void Raise(Control c, string method, object args) =>
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new[] { args });

        [Fact]
        public void MixBoxClampsTypedValueToItsBoxRange() => Ui.Run(() =>
        {
            var mix = new TextBoxMp6xMix();
            var box = mix.Controls.OfType<TextBoxInt>().Single();
            int reported = -1;
            mix.ValueEditedEndEvent += (s, v) => reported = v;

            box.Text = "150";
            Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
            Assert.Equal(100, reported);
            Assert.Equal("100", box.Text);

            box.Text = "abc";
            Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
            Assert.Equal(0, reported);
        });

        [Theory]
        [InlineData('7', false, false)]
        [InlineData('\b', false, false)]
        [InlineData('x', false, true)]
        [InlineData('-', false, true)]
        [InlineData('-', true, false)]
        public void IntBoxTakesDigitsAndMinusOnlyWhereNegativeAllowed(char key, bool negative, bool refused) => Ui.Run(() =>
        {
            var box = new TextBoxInt { CanBeNegtive = negative };
            var e = new KeyPressEventArgs(key);
            Raise(box, "OnKeyPress", e);
            Assert.Equal(refused, e.Handled);
        });
    }
}

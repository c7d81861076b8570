/*
 * Checks single CydeVik controls without a form: each test builds one control, raises its
 * protected event methods through Raise, and asserts on what the control reports or holds.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CydeVik;
using Xunit;

namespace DP12_PC.Tests
{
    public class CydeVikTests
    {
        /// <summary>
        /// Finds a protected Control method such as OnKeyDown by name and invokes it with one
        /// argument, so the control's own handlers run as for real input; a misspelt name makes
        /// GetMethod return null and Invoke then throws.
        /// </summary>
        static void Raise(Control c, string method, object args) =>
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new[] { args });

        [Fact]
        public void MixBoxClampsTypedValueToItsBoxRange() => Ui.Run(() =>
        {
            var mix = new TextBoxMp6xMix();
            var box = mix.Controls.OfType<TextBoxInt>().Single();
            int reported = -1;
            mix.ValueEditedEndEvent += (s, v) => reported = v;

            // 150 lies above the box's range, so Enter reports 100 and also rewrites the text to
            // 100.
            box.Text = "150";
            Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
            Assert.Equal(100, reported);
            Assert.Equal("100", box.Text);

            // Text that is not a number is reported as 0.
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
            // Handled set to true means the key was refused: a digit and backspace pass, a letter
            // never does, and minus passes only when CanBeNegtive is set.
            Assert.Equal(refused, e.Handled);
        });

        [Fact]
        public void ArrowPaintsAfterItsListsAreShortened() => Ui.Run(() =>
        {
            var arrow = new Arrow { Size = new Size(130, 51), InX = new List<int> { 10, 120 }, InIndex = new List<int> { 0, 1 } };
            using (var bmp = new Bitmap(130, 51))
            using (var g = Graphics.FromImage(bmp))
            {
                // With OutX never filled, the test passes only if this paint throws nothing.
                Raise(arrow, "OnPaint", new PaintEventArgs(g, arrow.ClientRectangle));   // OutX never filled
                arrow.OutX = new List<int> { 90, 60 };
                arrow.OutIndex = 1;
                // Each index now points past the end of its shortened list (InIndex holds 1,
                // OutIndex is 1), and the second paint must still throw nothing.
                arrow.InX = new List<int> { 10 };                                        // both lists shortened after the indexes
                arrow.OutX = new List<int> { 90 };
                Raise(arrow, "OnPaint", new PaintEventArgs(g, arrow.ClientRectangle));
            }
        });

        [Fact]
        public void SpecTrackLayoutStartsEveryBandQInsideItsRange() => Ui.Run(() =>
        {
            var track = new SpecTrack { Size = new Size(600, 300) };
            Assert.All(track.TrackQ, q => Assert.InRange(q, track.MinQ, track.MaxQ));
        });
    }
}

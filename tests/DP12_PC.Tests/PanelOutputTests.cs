/*
 * Tests of the panel's output page: each test runs inside Panel with the form f, drives its
 * controls through clicks, typing, keys and menu picks, then checks the output model read through
 * Mp and Out, the text the boxes show and, in places, the words the simulated DSP holds in memory
 * record 1. Several tests end by handing Survives a selector over another form g that reads back
 * the same settings. The last test also calls Modal.ReadAsksNothing, which queues two No answers
 * for message boxes, runs "Read config from DSP" and asserts that no box opened.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CydeVik;
using LibUsbDotNet.Simulated;
using Xunit;

namespace DP12_PC.Tests
{
    /// <summary>J16-J22: tabs, output selection, mute, link, level, crossover, delay, phase.</summary>
    public partial class PanelTests
    {
        [Fact]
        public void TabsShowTheirPageAndEachBankKeepsItsOutput()
        {
            Panel(f =>
            {
                Tab(f, 1);
                // Tab 1 is the second bank of eight outputs, so its first output button reads "9"
                // and clicking the button at index 2 selects channel 8 + 2 = 10.
                Assert.Equal(8, Mp(f).mPath8And16Base);
                Assert.Equal("9", C<ButtonM[]>(f, "button_mp6x_output")[0].TextButton);
                ClickOn(C<ButtonM[]>(f, "button_mp6x_output")[2]);
                Assert.Equal(10, Mp(f).mOutputChannel);

                Tab(f, 2);
                Assert.True(C<Control>(f, "picMP6X_InputPannel").Visible);
                // The input page replaces the main output panel instead of drawing over it.
                Assert.False(Main(f).Visible);
                Tab(f, 3);
                Assert.True(C<Control>(f, "picMP6X_EqViewPannel").Visible);

                Tab(f, 0);
                Assert.True(Main(f).Visible);
                // Tab 0 shows its own selection, still 0, while tab 1 gives back the 10 chosen
                // before, so each bank keeps a separate selected output.
                Assert.Equal(0, Mp(f).mOutputChannel);
                Tab(f, 1);
                Assert.Equal(10, Mp(f).mOutputChannel);
            });
        }

        /// <summary>
        /// Every way of picking row 5 must give the same result: channel index 5, that row's path
        /// marked as selected, and the spectrum labelled "CH 6" because the label counts from one.
        /// </summary>
        [Theory]
        [InlineData("output button")]
        [InlineData("row")]
        [InlineData("input label")]
        [InlineData("level box")]
        [InlineData("low frequency box")]
        [InlineData("high frequency box")]
        [InlineData("delay box")]
        public void OutputIsSelectedFromItsRow(string by)
        {
            Panel(f =>
            {
                const int row = 5;
                // The rows are 45 pixels apart, so row 5 is hit at y = 31 + 5 * 45 + 40 = 296,
                // with x = 1012.
                if (by == "row")
                    ClickAt(Main(f), new Point(1012, 31 + row * 45 + 40));
                else
                    ClickOn(by == "output button" ? C<ButtonM[]>(f, "button_mp6x_output")[row]
                        : by == "input label" ? C<Label[]>(f, "lb_mp6x_inputSum")[row]
                        : by == "level box" ? C<TextBoxFluxGainLevel[]>(f, "textBoxOutLevel")[row]
                        : by == "low frequency box" ? C<TextBoxMp6xEqFreq[]>(f, "textBoxFreqLow")[row]
                        : by == "high frequency box" ? C<TextBoxMp6xEqFreq[]>(f, "textBoxFreqHigh")[row]
                        : (Control)C<TextBoxMp6xDelay[]>(f, "textBoxDelay")[row]);
                Assert.Equal(row, Mp(f).mOutputChannel);
                Assert.True(C<PicPathSelect[]>(f, "picMp6xSelectPath")[row].PathSelected);
                Assert.Equal("CH 6", C<SpectrumWithTune>(f, "specWithTune").StrLablePath);
            });
        }

        [Fact]
        public void MuteButtonMutesItsOutput()
        {
            Panel(f =>
            {
                var mute = C<ButtonM[]>(f, "button_mp6x_outputMute")[3];
                bool was = Out(f, 3).bMute;     // a factory device has its outputs muted
                ClickOn(mute);
                Assert.Equal(!was, Out(f, 3).bMute);
                Assert.Equal(!was, mute.selected);
                // The neighbouring output 2 keeps its old state, so the click reaches only output
                // 3.
                Assert.Equal(was, Out(f, 2).bMute);
                Survives(g => (Out(g, 3).bMute, Out(g, 2).bMute));
            });
        }

        [Fact]
        public void LinkingAPairCopiesTheSelectedOutputToItsPartner()
        {
            Panel(f =>
            {
                ClickOn(C<ButtonM[]>(f, "button_mp6x_output")[3]);
                Type(C<TextBoxFluxGainLevel[]>(f, "textBoxOutLevel")[3], "-12.5");
                Type(C<TextBoxMp6xEqFreq[]>(f, "textBoxFreqLow")[3], "250");
                Type(C<TextBoxFluxGainLevel>(f, "textboxEqGain"), "-4.5");

                // Pair group 1 joins outputs 2 and 3. It is clicked 3 pixels inside its right
                // edge, and output 3 was selected first, so its level, low crossover and EQ gain
                // are copied to output 2.
                var pair = C<GroupLink[]>(f, "glPair")[1];
                Click(pair, pair.Width - 3, pair.Height / 2);
                Assert.True(pair.PairLinked);
                Assert.True(Out(f, 2).bLinkPair && Out(f, 3).bLinkPair);
                Assert.Equal(-12.5, Out(f, 2).mGain);
                Assert.Equal(250, Out(f, 2).mHlps[0].Fc);
                Assert.Equal(-4.5f, Out(f, 2).mEq[0].Gain);
                // Output 1 belongs to another pair, and reading it back shows that linking pair 1
                // left it unlinked.
                Survives(g => (Out(g, 2).bLinkPair, Out(g, 3).bLinkPair, Out(g, 1).bLinkPair,
                    F1(Out(g, 2).mGain), Out(g, 2).mHlps[0].Fc, F1(Out(g, 2).mEq[0].Gain)));
            });
        }

        [Fact]
        public void OutputLevelIsTypedAndSteppedWithPlusMinusAndLongPress()
        {
            Panel(f =>
            {
                var level = C<TextBoxFluxGainLevel[]>(f, "textBoxOutLevel")[1];
                Type(level, "-12.5");
                Assert.Equal(-12.5, Out(f, 1).mGain);

                var minus = C<ButtonM[,]>(f, "button_mp6x_outAddSub")[1, 0];
                var plus = C<ButtonM[,]>(f, "button_mp6x_outAddSub")[1, 1];
                Click(minus);
                Assert.Equal("-12.6", F1(Out(f, 1).mGain));
                Click(plus);
                Assert.Equal("-12.5", F1(Out(f, 1).mGain));

                // Held past the 500 ms start, the button steps every 40 ms until released.
                var e = new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0);
                Ui.Call(plus, "OnMouseDown", e);
                Ui.Pump(900);
                Ui.Call(plus, "OnMouseUp", e);
                // With 900 ms pumped, the 500 ms start leaves room for about (900 - 500) / 40 = 10
                // steps of 0.1 from -12.5. The bound of -12.15 only needs four steps, so timing
                // jitter does not fail the test.
                Assert.True(Out(f, 1).mGain > -12.15, "long press stepped " + Out(f, 1).mGain);
                // The box must keep pace with steps made by the timer, not only with those made by
                // clicks.
                Assert.Equal(F1(Out(f, 1).mGain), Box(level).Text);
                Survives(g => F1(Out(g, 1).mGain));
            });
        }

        [Fact]
        public void CrossoverFrequencyFilterTypeAndSlopeAreSet()
        {
            Panel(f =>
            {
                Tab(f, 1);                       // row 0 is output 9
                Type(C<TextBoxMp6xEqFreq[]>(f, "textBoxFreqLow")[0], "120");
                Type(C<TextBoxMp6xEqFreq[]>(f, "textBoxFreqHigh")[0], "5000");
                // Column 3 steps the high frequency up, so the typed 5000 becomes 5001.
                Click(C<ButtonM[,]>(f, "button_mp6x_freqAddSub")[0, 3]);
                Assert.Equal(120, Out(f, 8).mHlps[0].Fc);
                Assert.Equal(5001, Out(f, 8).mHlps[1].Fc);

                var type = C<ComboBoxNew[,]>(f, "cbFreqType");
                var slope = C<ComboBoxNew[,]>(f, "cbFreqOrder");
                Pick(f, type[0, 0], "contextMenuStripFilterType", 1);
                Assert.Equal(1, Out(f, 8).mHlps[0].filterType);
                // Output 0 is checked to prove that the filter type went only to output 9 (index
                // 8).
                Assert.Equal(0, Out(f, 0).mHlps[0].filterType);
                // A Linkwitz filter offers no 6 dB slope.
                Assert.False(Pick(f, slope[0, 0], "contextMenuStripFilterOrder", 0, click: false).Enabled);
                Pick(f, slope[0, 1], "contextMenuStripFilterOrder", 3);
                // The high filter keeps its own type, so its slope menu still offers item 0 while
                // the Linkwitz low filter of the same row does not.
                Assert.True(Pick(f, slope[0, 1], "contextMenuStripFilterOrder", 0, click: false).Enabled);
                Assert.Equal(3, Out(f, 8).mHlps[1].Slope);
                Assert.Equal(3, slope[0, 1].SelectedIndex);
                Survives(g => (Out(g, 8).mHlps[0].Fc, Out(g, 8).mHlps[1].Fc, Out(g, 8).mHlps[0].filterType, Out(g, 8).mHlps[1].Slope));
            });
        }

        [Fact]
        public void DelayIsTypedSteppedAndMovesItsGroupTogether()
        {
            Panel(f =>
            {
                var delay = C<TextBoxMp6xDelay[]>(f, "textBoxDelay");
                Type(delay[0], "2.5");
                Type(delay[1], "1");
                // The Up key steps 2.5 to 2.6, and the minus button in column 0 steps it back to
                // 2.5.
                Key(delay[0], Keys.Up);
                Assert.Equal("2.6", F1(Out(f, 0).mDelay));
                Click(C<ButtonM[,]>(f, "button_mp6x_delayAddSub")[0, 0]);
                Assert.Equal("2.5", F1(Out(f, 0).mDelay));

                var group = C<ButtonM[]>(f, "button_mp6x_delayGroup");
                ClickOn(group[0]);
                ClickOn(group[1]);
                Assert.True(Mp(f).mDelayGroup[0, 0] && Mp(f).mDelayGroup[0, 1]);
                // Outputs 0 and 1 are now in delay group 0, so one plus click on output 0 moves
                // both by 0.1: 2.5 to 2.6 and 1 to 1.1.
                Click(C<ButtonM[,]>(f, "button_mp6x_delayAddSub")[0, 1]);
                Assert.Equal(("2.6", "1.1"), (F1(Out(f, 0).mDelay), F1(Out(f, 1).mDelay)));
                Assert.Equal("1.1", Box(delay[1]).Text);
                // Group slot 2 is read back so the check can show that output 2 stayed out of the
                // group.
                Survives(g => (F1(Out(g, 0).mDelay), F1(Out(g, 1).mDelay), Mp(g).mDelayGroup[0, 0], Mp(g).mDelayGroup[0, 1], Mp(g).mDelayGroup[0, 2]));
            });
        }

        [Fact]
        public void DelayUnitShowsCmAndInchAndBypassSendsNoDelay()
        {
            Panel(f =>
            {
                var delay = C<TextBoxMp6xDelay[]>(f, "textBoxDelay");
                Type(delay[0], "10");
                var unit = DelayUnit(f);
                ClickOn(unit);
                // 10 ms shows as 340 cm, which is 34 cm per ms. In inches 340 / 2.54 is about
                // 133.9, shown as 133. The stored delay stays at 10 ms whatever the unit.
                Assert.Equal(("cm", "340"), (unit.TextButton, Box(delay[0]).Text));
                ClickOn(unit);
                Assert.Equal(("in", "133"), (unit.TextButton, Box(delay[0]).Text));
                Assert.Equal(10.0, Out(f, 0).mDelay);

                var bypass = C<ButtonM>(f, "button_mp6x_delayByPass");
                Assert.False(bypass.Visible);
                // The bypass button stays hidden until Ctrl+Alt+P.
                Ui.Keys(f, "ctrl+alt+p");
                Assert.True(bypass.Visible);
                ClickOn(bypass);
                Assert.False(delay[0].SetEnable);
                // During bypass the device word reads 0. Turning bypass off writes 10 ms back as
                // 1000 hundredths of a ms.
                Assert.Equal(0, DeviceDelay(0));
                ClickOn(bypass);
                Assert.Equal(1000, DeviceDelay(0));
            });
        }

        [Fact]
        public void SteppedLevelAndDelayTypedInInchesReachTheDeviceAsShown()
        {
            Panel(f =>
            {
                var level = C<TextBoxFluxGainLevel[]>(f, "textBoxOutLevel")[0];
                Type(level, "-3.25");
                // -3.25 is shown with one decimal as -3.3, and the device stores 33 tenths of a dB
                // down.
                Assert.Equal("-3.3", Box(level).Text);
                Assert.Equal(33, System.BitConverter.ToUInt16(SimulatedDsp.Record(1), 1692 + 4));
                Type(level, "-12.5");
                // Three minus steps take -12.5 to -12.8, which the device stores as 128.
                for (int i = 0; i < 3; i++) Click(C<ButtonM[,]>(f, "button_mp6x_outAddSub")[0, 0]);
                Assert.Equal("-12.8", Box(level).Text);
                Assert.Equal(128, System.BitConverter.ToUInt16(SimulatedDsp.Record(1), 1692 + 4));   // tenths of a dB down

                var unit = DelayUnit(f);
                // Two clicks move the unit from ms through cm to inches.
                ClickOn(unit);
                ClickOn(unit);
                Type(C<TextBoxMp6xDelay[]>(f, "textBoxDelay")[0], "20");
                // 20 in is 50.8 cm, and 50.8 / 34 is about 1.494 ms. This is kept as 1.49 and sent
                // as 149 hundredths.
                Assert.Equal("1.49", Out(f, 0).mDelay.ToString("F2"));
                Assert.Equal(149, DeviceDelay(0));
                // After these edits the panel and the device must agree, so reading the config
                // from the DSP must ask nothing.
                Modal.ReadAsksNothing(f);
            });
        }

        /// <summary>The delay unit button, found while it shows "ms".</summary>
        static ButtonM DelayUnit(Form1 f) => (ButtonM)Main(f).Controls.Cast<Control>().Single(c => c is ButtonM b && b.TextButton == "ms");

        /// <summary>Output delay word of memory 1 the device holds (hundredths of a ms).</summary>
        static int DeviceDelay(int path) => System.BitConverter.ToUInt16(SimulatedDsp.Record(1), 1692 + 36 + 2 * path);

        [Fact]
        public void PhaseButtonTurnsItsOutput180Degrees()
        {
            Panel(f =>
            {
                var phase = C<ButtonM[]>(f, "button_mp6x_180Revert")[6];
                ClickOn(phase);
                Assert.True(phase.selected);
                Assert.True(Out(f, 6).b180Dge);
                // Clicking a phase button also selects that button's output.
                Assert.Equal(6, Mp(f).mOutputChannel);
                // Output 7 is read back so the check can show that it kept its phase.
                Survives(g => (Out(g, 6).b180Dge, Out(g, 7).b180Dge));
            });
        }
    }
}

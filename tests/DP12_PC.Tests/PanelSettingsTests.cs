/*
 * Drives the MP6X panel's source, memory, EQ, group and main volume, mute, Mix and EQ view
 * controls the way a user does. Each test then checks the settings objects, and uses Survives or
 * DeviceGives to check the values the device and a saved config give back. Each test runs inside
 * Panel, which opens Form1 on a reset simulated DSP and closes it at the end. Survives and
 * DeviceGives close the form they were given and leave a new one in the shared field open, so any
 * step after them must use open, not f. The last group of tests checks range clamping, parsing
 * that ignores the culture, and round trips of mix percent and EQ values.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using CydeVik;
using LibUsbDotNet.Simulated;
using Xunit;

namespace DP12_PC.Tests
{
    /// <summary>J23-J29: source, memory, EQ, group and main volume, main mute, the Mix and EQ view pages.</summary>
    public partial class PanelTests
    {
        /// <summary>
        /// The output selector buttons. Clicking one makes that output the one the EQ and level
        /// boxes edit.
        /// </summary>
        static ButtonM[] Outputs(Form1 f) => C<ButtonM[]>(f, "button_mp6x_output");

        [Fact]
        public void InputSourceIsPickedAmongTheAllowedSources()
        {
            Panel(f =>
            {
                var source = C<ButtonM[]>(f, "button_mp6x_source");
                var hook = C<ButtonM[]>(f, "button_mp6x_sourceHook");
                // Source 5 can be clicked at once, so on a fresh factory device its button starts
                // enabled.
                ClickOn(source[5]);
                Assert.Equal(DP12_Param.DP12_Usb, Dp(f).mInputSource);
                Assert.True(source[5].selected && !source[0].selected);
                ClickOn(hook[5]);                       // the playing source is no longer allowed: back to Hi-Level
                Assert.False(source[5].Enabled);
                // 0x1F has bits 0 to 4 set and bit 5 clear, which matches hook 5 just being
                // unticked.
                Assert.Equal(0x1F, Dp(f).mbUserMaskSource);
                Assert.Equal((DP12_Param.DP12_High, true), (Dp(f).mInputSource, source[0].selected));
                // The change must also reach the simulated DSP: element 2 of Record(2) must now
                // hold the Hi-Level source.
                Assert.Equal(DP12_Param.DP12_High, SimulatedDsp.Record(2)[2]);
                // All five values are compared as one tuple, so the disabled source button and the
                // cleared hook must come back from the device and from a saved file as well.
                Survives(g => (Dp(g).mInputSource, Dp(g).mbUserMaskSource, C<ButtonM[]>(g, "button_mp6x_source")[5].selected,
                    C<ButtonM[]>(g, "button_mp6x_sourceHook")[5].selected, C<ButtonM[]>(g, "button_mp6x_source")[5].Enabled));
            });
        }

        [Fact]
        public void MemoryPresetIsPickedAmongTheAllowedMemories()
        {
            Panel(f =>
            {
                var memory = C<ButtonM[]>(f, "button_mp6x_memory");
                // Memory 2 starts disabled. Ticking its hook sets bit 2, and with bit 0 already
                // set the mask becomes 0x05.
                Assert.False(memory[2].Enabled);
                ClickOn(C<ButtonM[]>(f, "button_mp6x_memoryHook")[2]);
                Assert.True(memory[2].Enabled);
                Assert.Equal(0x05, Dp(f).mbUserMaskMemory);
                ClickOn(memory[2]);
                Assert.Equal(2, Dp(f).mMemory);
                // A level typed while memory 2 is current writes only memory 2's row, so output 0
                // in memory 0 keeps its own gain.
                Type(C<TextBoxFluxGainLevel[]>(f, "textBoxOutLevel")[0], "-9.5");
                Assert.Equal(-9.5, Out(f, 0, 2).mGain);
                Assert.NotEqual(-9.5, Out(f, 0, 0).mGain);
                // F1 compares the gains at one decimal place, for the panel, the device and the
                // opened file alike.
                Survives(g => (Dp(g).mMemory, Dp(g).mbUserMaskMemory, C<ButtonM[]>(g, "button_mp6x_memory")[2].Enabled,
                    F1(Out(g, 0, 2).mGain), F1(Out(g, 0, 0).mGain)));
                // Unticking the active memory's hook moves to memory 1 and shows its rows.
                ClickOn(C<ButtonM[]>(open, "button_mp6x_memoryHook")[2]);
                // Survives has replaced the form, so these checks read open. After the move, the
                // level box must show memory 0's gain for output 0.
                Assert.Equal(0, Dp(open).mMemory);
                Assert.Equal(F1(Out(open, 0, 0).mGain), F1(C<TextBoxFluxGainLevel[]>(open, "textBoxOutLevel")[0].GainValue));
            });
        }

        [Fact]
        public void MemoryIsCopiedToAnotherWhichIsThenShown()
        {
            Panel(f =>
            {
                // A level and a 180Revert invert are set on output 4 of memory 0 first, so the
                // copy has non-default values to carry.
                Type(C<TextBoxFluxGainLevel[]>(f, "textBoxOutLevel")[4], "-7.5");
                ClickOn(C<ButtonM[]>(f, "button_mp6x_180Revert")[4]);
                // The answer is queued before the copy starts, so the watcher timer closes the
                // confirm box the copy opens with OK.
                Ui.Answer(box => box.DialogResult = DialogResult.OK);
                // Entry 2 of the copy menu targets memory 3, which becomes current. Memory 3 is
                // also enabled, giving mask 0x09 (bits 0 and 3).
                Pick(f, C<ComboBoxNew>(f, "cbCopyMemTo"), "contextMenuStripCopyTo", 2);
                Assert.Equal(3, Dp(f).mMemory);
                Assert.Equal((-7.5, true), (Out(f, 4, 3).mGain, Out(f, 4, 3).b180Dge));
                Assert.True(C<ButtonM[]>(f, "button_mp6x_memory")[3].Enabled);
                Assert.Equal(0x09, Dp(f).mbUserMaskMemory);
                // The copy shows a progress dialog. The DSP record is checked only after that
                // dialog hides.
                var progress = C<Form>(f, "processingDialog");
                Ui.Until(() => !progress.Visible);
                Assert.Equal(3, SimulatedDsp.Record(2)[3]);
                Survives(g => (F1(Out(g, 4, 3).mGain), Out(g, 4, 3).b180Dge, Dp(g).mbUserMaskMemory, Dp(g).mMemory));
            });
        }

        [Fact]
        public void EqBandIsDraggedOnTheCurveAndSetInItsBoxes()
        {
            Panel(f =>
            {
                // Output 2 is selected, so the curve handles and the EQ boxes act on its bands.
                ClickOn(Outputs(f)[2]);
                var spec = C<SpectrumWithTune>(f, "specWithTune");
                // The handle rectangles come from rctangleFreq. Index 12 is the handle that the
                // drag below makes the tracked band.
                var handle = ((Rectangle[])Ui.Get(spec, "rctangleFreq"))[12];
                // The press lands 2 px inside the handle, and the move and release come 30 px
                // higher (from Y+2 to Y-28), which must raise band 12's gain above 1.
                Ui.Call(spec, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, handle.X + 2, handle.Y + 2, 0));
                var up = new MouseEventArgs(MouseButtons.Left, 0, handle.X + 2, handle.Y - 28, 0);
                Ui.Call(spec, "OnMouseMove", up);
                Ui.Call(spec, "OnMouseUp", up);
                Assert.Equal(12, spec.TrackIndex);
                float dragged = Out(f, 2).mEq[12].Gain;
                Assert.True(dragged > 1, "dragged to " + dragged);
                // The gain box must show the dragged gain rounded to one decimal.
                Assert.Equal(F1(dragged), Box(C<Control>(f, "textboxEqGain")).Text);

                // Frequency and Q typed into the boxes land on band 12, because the drag left it
                // as the tracked band.
                Type(C<Control>(f, "textboxEqFreq"), "1000");
                Type(C<Control>(f, "textboxEqQ"), "2.5");
                Assert.Equal((1000, 2.5f), (Out(f, 2).mEq[12].Fc, Out(f, 2).mEq[12].Q));
                Survives(g => (F1(Out(g, 2).mEq[12].Gain), Out(g, 2).mEq[12].Fc, F1(Out(g, 2).mEq[12].Q)));
            });
        }

        [Fact]
        public void EqBypassAndMainEqAreSetForTheirOutput()
        {
            Panel(f =>
            {
                var eq = C<ButtonM[]>(f, "button_mp6x_EqButton");
                // Output 1 is selected and its band 0 is set to 6 before bypass button eq[1] is
                // clicked.
                ClickOn(Outputs(f)[1]);
                Type(C<Control>(f, "textboxEqGain"), "6");
                ClickOn(eq[1]);
                Assert.True(Out(f, 1).bEqBypass && eq[1].selected);

                // eq[0] moves the EQ editor to the main EQ, held at output index 16, and turns off
                // the bypass button's lit state. A second click returns to output 1.
                ClickOn(eq[0]);
                Assert.Equal(16, Mp(f).mOutputChannel);
                Assert.False(eq[1].selected);
                Type(C<Control>(f, "textboxEqGain"), "-3");
                Assert.Equal(-3f, Out(f, 16).mEq[0].Gain);
                ClickOn(eq[0]);
                Assert.Equal(1, Mp(f).mOutputChannel);
                // Both gains go through the file check, but the bypass flags of outputs 1 and 2
                // are checked on the device only. Output 2 was never bypassed.
                Survives(g => (F1(Out(g, 1).mEq[0].Gain), F1(Out(g, 16).mEq[0].Gain)), g => (Out(g, 1).bEqBypass, Out(g, 2).bEqBypass));
            });
        }

        [Fact]
        public void EqBandCountLaysOutTheBandsAndResetClearsThem()
        {
            Panel(f =>
            {
                var eq = C<ButtonM[]>(f, "button_mp6x_EqButton");
                var spec = C<SpectrumWithTune>(f, "specWithTune");
                // Band 0 gets 6 before the band count changes. eq[3] (10 bands) keeps that gain,
                // puts band 1 at the default frequency for 10 bands, and leaves band 10 at 20.
                Type(C<Control>(f, "textboxEqGain"), "6");
                ClickOn(eq[3]);
                Assert.Equal(10, spec.SectorNum);
                Assert.Equal((6f, DP12_SetData.FuncGetDefaultFreq(10)[1], 20), (Out(f, 0).mEq[0].Gain, (int)Out(f, 0).mEq[1].Fc, (int)Out(f, 0).mEq[10].Fc));
                // eq[4] lays out 31 bands, with band 30 at the last default frequency for 31.
                ClickOn(eq[4]);
                Assert.Equal(31, spec.SectorNum);
                Assert.Equal(DP12_SetData.FuncGetDefaultFreq(31)[30], (int)Out(f, 0).mEq[30].Fc);

                // eq[2] is the reset: every band's gain goes back to 0, whatever the band count.
                ClickOn(eq[2]);
                Assert.All(Out(f, 0).mEq, band => Assert.Equal(0f, band.Gain));
                // The whole band list is compared as one string of frequency:gain pairs, so a
                // single changed band fails the test.
                Survives(g => string.Join(" ", Out(g, 0).mEq.Select(b => b.Fc + ":" + F1(b.Gain))));
            });
        }

        [Fact]
        public void GroupVolumeIsSetForItsMemberOutputs()
        {
            Panel(f =>
            {
                var member = C<ButtonM[]>(f, "button_mp6x_outputGroup");
                var box = C<TextBoxMp6xGroupVolume>(f, "textboxGroupVolume");
                // The group box stays disabled until an output joins the group. Here outputs 0 and
                // 9 join.
                Assert.False(box.SetEnable);
                ClickOn(member[0]);
                ClickOn(member[9]);
                Assert.True(Mp(f).mOutVolumeGroup[0] && Mp(f).mOutVolumeGroup[9] && box.SetEnable);
                Type(box, "-3.5");
                Assert.Equal(-3.5, Mp(f).mGroupVolume[0]);
                // Each arrow step adds 0.1 dB, so two Up steps take -3.5 to -3.3, and the text box
                // follows the slider.
                Slide(C<TrackBarMp6xVolume>(f, "trackBarMp6xVolGroup"), Keys.Up, 2);
                Assert.Equal(("-3.3", "-3.3"), (F1(Mp(f).mGroupVolume[0]), Box(box).Text));
                // Output 1 never joined the group, so its false flag must come back as well.
                Survives(g => (F1(Mp(g).mGroupVolume[0]), Mp(g).mOutVolumeGroup[0], Mp(g).mOutVolumeGroup[9], Mp(g).mOutVolumeGroup[1]));
            });
        }

        [Fact]
        public void MainVolumeIsTypedSlidAndResetByDoubleClick()
        {
            Panel(f =>
            {
                var box = C<TextBoxMp6xMainVolume>(f, "textboxMainVolume");
                var slider = C<TrackBarMp6xVolume>(f, "trackBarMp6xVolAll");
                // The main volume box takes a slider position, and the volume is -60 + 0.6 ×
                // position dB. Position 50 gives -60 + 30 = -30.
                Type(box, "50");
                Assert.Equal((-30.0, 50.0), (Dp(f).mMainVolume, slider.trackValue));

                // A double click on the slider's block puts it back at the default volume.
                var block = (Rectangle)Ui.Get(slider, "btnMoveBlock");
                // Both presses land at x 7, 3 px below the top of the slider's block. A full
                // single click followed by a press with a count of 2 raises the double click.
                var e = new MouseEventArgs(MouseButtons.Left, 1, 7, block.Y + 3, 0);
                var e2 = new MouseEventArgs(MouseButtons.Left, 2, 7, block.Y + 3, 0);
                Click(slider, e.X, e.Y);
                Ui.Call(slider, "OnMouseDown", e2);
                Ui.Call(slider, "OnDoubleClick", e2);
                Ui.Call(slider, "OnMouseDoubleClick", e2);
                Ui.Call(slider, "OnMouseUp", e2);
                // This inverts that mapping and truncates to an int, so the slider and the box
                // hold a whole position. For example, a default of -30 dB would give (30 × 100) /
                // 60 = 50.
                int defaultPosition = (int)((DP12_Param.DP12_OutputGainDefault + 60) * 100 / 60);
                Assert.Equal((double)defaultPosition, slider.trackValue);
                Assert.Equal(defaultPosition.ToString(), Box(box).Text);

                // Two Up steps add 2 to the position, which is 1.2 dB. The volume is compared to
                // six decimals.
                Slide(slider, Keys.Up, 2);
                Assert.Equal((defaultPosition + 2).ToString(), Box(box).Text);
                Assert.Equal(-60 + 0.6 * (defaultPosition + 2), Dp(f).mMainVolume, 6);
                Survives(g => F1(Dp(g).mMainVolume));
            });
        }

        [Fact]
        public void MainMuteIsToggledByItsButtonAndSpace()
        {
            Panel(f =>
            {
                var mute = C<ButtonM>(f, "button_mp6x_mute");
                // Space pressed on the form toggles the mute back off, just as the button does.
                ClickOn(mute);
                Assert.True(Dp(f).mMainMute && mute.selected);
                Ui.Call(f, "OnKeyDown", new KeyEventArgs(Keys.Space));
                Assert.False(Dp(f).mMainMute || mute.selected);
                ClickOn(mute);
                // A third toggle leaves mute on. Only the device round trip is checked for it.
                DeviceGives(g => (Dp(g).mMainMute, C<ButtonM>(g, "button_mp6x_mute").selected));
            });
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(4)]
        [InlineData(5)]
        public void MixPageCellsSetTheMixOfEachSource(int source)
        {
            Panel(f =>
            {
                // Tab 2 is the Mix page.
                Tab(f, 2);
                var tabs = C<ButtonM[]>(f, "button_mp6x_mixSource");
                // Sources 0 and 1 have their own tabs. Sources 2 to 5 share tab 2 and are picked
                // by a second row of buttons at index source - 2, so source 4 picks button 2.
                ClickOn(tabs[Math.Min(source, 2)]);
                if (source >= 2) ClickOn(C<ButtonM[]>(f, "button_mp6x_mixAuxOptBtSelect")[source - 2]);
                ClickOn(C<ButtonM[]>(f, "button_mp6x_mixLeftRight")[1]);   // outputs 9-16

                TextBoxMp6xMix cell, other;
                Func<Form1, MP6X_InputSet> cellSet, otherSet;
                // Hi and Lo share a two-dimensional grid of cells. On the 9-16 page, row 1 is
                // output 9 in the settings, so cell [1,2] is stored at [source, 9, 2].
                if (source < 2)
                {
                    cell = C<TextBoxMp6xMix[,]>(f, "textBoxMp6xHighLowMix")[1, 2];
                    other = C<TextBoxMp6xMix[,]>(f, "textBoxMp6xHighLowMix")[1, 3];
                    cellSet = g => Mp(g).mMp6xHighLowInputMix[source, 9, 2];
                    otherSet = g => Mp(g).mMp6xHighLowInputMix[source, 9, 3];
                }
                else
                {
                    // The other four sources have one grid each, indexed first by source - 2.
                    cell = C<TextBoxMp6xMix[,,]>(f, "textBoxMp6xAuxOptBtMix")[source - 2, 1, 0];
                    other = C<TextBoxMp6xMix[,,]>(f, "textBoxMp6xAuxOptBtMix")[source - 2, 1, 1];
                    cellSet = g => Mp(g).mMp6xAuxOptBtInputMix[source - 2, 9, 0];
                    otherSet = g => Mp(g).mMp6xAuxOptBtInputMix[source - 2, 9, 1];
                }
                Type(cell, "37");
                // The neighbour is clicked at a point inside the shared parent, so ClickAt reaches
                // whichever enabled child lies there, its on/off picture.
                ClickAt(other.Parent, new Point(other.Left + 4, other.Top + 4));   // its on/off picture
                // The stored gain is turned back into a percent by the form's own conversion. The
                // current input source is read too, because picking a Mix tab must also make that
                // source the playing one.
                Func<Form1, object> mix = g => (Dp(g).mInputSource,
                    (int)Ui.Call(g, "Func_MP6X_GetPercentByInputGain", cellSet(g).mInputGain), cellSet(g).mbEnable, otherSet(g).mbEnable);
                // Typing 37 must store a gain that converts back to 37 and must enable the cell.
                // The clicked neighbour ends off.
                Assert.Equal((source, 37, true, false), mix(f));
                Assert.False(other.EnableInput);
                Survives(mix);
            });
        }

        [Fact]
        public void EqViewDrawsThePickedCurvesEachOrSummed()
        {
            Panel(f =>
            {
                ClickOn(Outputs(f)[4]);
                Type(C<Control>(f, "textboxEqGain"), "8");
                Tab(f, 3);
                var ch = C<ButtonM[]>(f, "button_mp6x_EqView_Ch");
                var view = C<SpectrumMulCh>(f, "specWithMulCh");
                var paths = (GraphicsPath[])Ui.Get(view, "pathAllCh");
                ClickOn(ch[4]);
                ClickOn(ch[5]);
                Assert.Equal(new[] { true, false, false, false, true, true }, ((bool[])Ui.Get(view, "bChShow")).Take(6));
                Assert.NotEqual(paths[5].PathPoints.Select(p => p.Y), paths[4].PathPoints.Select(p => p.Y));
                ClickOn(ch[0]);
                Assert.False(((bool[])Ui.Get(view, "bChShow"))[0]);

                ClickOn(C<ButtonM[]>(f, "button_mp6x_EqView_EachOrSum")[1]);
                Assert.False(view.EachOrSum);
                Assert.True(((GraphicsPath)Ui.Get(view, "pathEqSum")).PointCount > 0);
            });
        }

        // ---- the rules the jobs rest on ----

        [Theory]
        [InlineData("level", "-55", "-40.0")]
        [InlineData("level", "7", "0.0")]
        [InlineData("delay", "30", "25.0")]
        [InlineData("low frequency", "5", "20")]
        [InlineData("high frequency", "25000", "20000")]
        [InlineData("eq gain", "-30", "-25.0")]
        [InlineData("eq gain", "15", "10.0")]
        [InlineData("eq q", "50", "20.0")]
        [InlineData("eq q", "0.01", "0.1")]
        [InlineData("main volume", "250", "0.0")]
        [InlineData("mix", "150", "100")]
        [InlineData("level", "-3.5", "-3.5", "de-DE")]   // a point is the decimal sign whatever the culture
        [InlineData("delay", "2.5", "2.5", "de-DE")]
        public void PanelBoxesClampTypedValuesToTheirRange(string box, string typed, string stored, string culture = null)
        {
            Panel(f =>
            {
                // Mix cells are on tab 2, and every other box is on tab 0.
                Tab(f, box == "mix" ? 2 : 0);
                var mix = C<TextBoxMp6xMix[,]>(f, "textBoxMp6xHighLowMix")[0, 0];
                Control control =
                    box == "level" ? C<TextBoxFluxGainLevel[]>(f, "textBoxOutLevel")[0]
                    : box == "delay" ? C<TextBoxMp6xDelay[]>(f, "textBoxDelay")[0]
                    : box == "low frequency" ? C<TextBoxMp6xEqFreq[]>(f, "textBoxFreqLow")[0]
                    : box == "high frequency" ? C<TextBoxMp6xEqFreq[]>(f, "textBoxFreqHigh")[0]
                    : box == "eq gain" ? C<Control>(f, "textboxEqGain")
                    : box == "eq q" ? C<Control>(f, "textboxEqQ")
                    : box == "main volume" ? C<Control>(f, "textboxMainVolume")
                    : (Control)mix;
                // The culture is changed only around the typing and is restored in finally, so a
                // failing step cannot leave de-DE set for later tests.
                var was = CultureInfo.CurrentCulture;
                if (culture != null) CultureInfo.CurrentCulture = new CultureInfo(culture);
                try { Type(control, typed); }
                finally { CultureInfo.CurrentCulture = was; }
                var o = Out(f, 0);
                // Each box writes its own field, mostly on output 0 of the current memory. For
                // example, "-55" typed as a level reads back as -40.0, and "25000" in the high
                // frequency box reads back as 20000.
                string value =
                    box == "level" ? F1(o.mGain)
                    : box == "delay" ? F1(o.mDelay)
                    : box == "low frequency" ? o.mHlps[0].Fc.ToString()
                    : box == "high frequency" ? o.mHlps[1].Fc.ToString()
                    : box == "eq gain" ? F1(o.mEq[0].Gain)
                    : box == "eq q" ? F1(o.mEq[0].Q)
                    : box == "main volume" ? F1(Dp(f).mMainVolume)
                    : Ui.Call(f, "Func_MP6X_GetPercentByInputGain", Mp(f).mMp6xHighLowInputMix[0, 0, 0].mInputGain).ToString();
                Assert.Equal(stored, value);
            });
        }

        /// <summary>A mix cell's percent goes to the device as tenths of a dB of cut (0: off) and comes back as typed.</summary>
        [Theory]
        [InlineData("0")]
        [InlineData("1")]
        [InlineData("99")]
        [InlineData("100")]
        public void MixPercentComesBackFromTheDeviceAsTyped(string percent)
        {
            Panel(f =>
            {
                // The percent is typed on the Mix page and tab 0 is shown again. Inside
                // DeviceGives the restarted form is switched to tab 2 before its cell is read.
                Tab(f, 2);
                Type(C<TextBoxMp6xMix[,]>(f, "textBoxMp6xHighLowMix")[3, 5], percent);
                Tab(f, 0);
                DeviceGives(g =>
                {
                    Tab(g, 2);
                    return Box(C<TextBoxMp6xMix[,]>(g, "textBoxMp6xHighLowMix")[3, 5]).Text;
                });
                // The restarted form is reached through open and must show the typed text itself,
                // so 0 and 100 at the ends of the range must round-trip exactly.
                Assert.Equal(percent, Box(C<TextBoxMp6xMix[,]>(open, "textBoxMp6xHighLowMix")[3, 5]).Text);
            });
        }

        /// <summary>An EQ band's gain (sign and tenths) and Q (tenths) come back from the device as typed.</summary>
        [Theory]
        [InlineData("-25.0", "0.100")]
        [InlineData("-0.1", "1.500")]
        [InlineData("0.1", "20.000")]
        [InlineData("10.0", "4.300")]
        public void EqGainAndQComeBackFromTheDeviceAsTyped(string gain, string q)
        {
            Panel(f =>
            {
                // Gain and Q go to the tracked band of output 0. Because the expected text is the
                // typed string, the gain box must show one decimal and the Q box three.
                Type(C<Control>(f, "textboxEqGain"), gain);
                Type(C<Control>(f, "textboxEqQ"), q);
                DeviceGives(g => (Box(C<Control>(g, "textboxEqGain")).Text, Box(C<Control>(g, "textboxEqQ")).Text));
                // DeviceGives only compares the old box text with the new one. This line also
                // requires the new text to equal what was typed.
                Assert.Equal((gain, q), (Box(C<Control>(open, "textboxEqGain")).Text, Box(C<Control>(open, "textboxEqQ")).Text));
            });
        }
    }
}

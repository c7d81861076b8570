/*
 * Drives Form1 built for the Flux platform against the simulated DSP as a user would: reflection
 * raises protected event methods on controls, Ui.Get reads private fields, and dialog answers are
 * queued before the action that opens the dialogs. Flux switches the platform and product id,
 * starts a form, waits for its read and runs the test body, then restores both values and deletes
 * the test's temp files. Survives checks one edit three times: on the live form, on a fresh form
 * that reads the device, and on a form that opened a file written from it. Each of those steps
 * closes the previous form and stores the new one in the shared open field, so cleanup always
 * reaches the latest form.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CydeVik;
using LibUsbDotNet.Simulated;
using Xunit;

namespace DP12_PC.Tests
{
    /// <summary>
    /// The Flux panel's jobs (J30-J38 and the File menu) through Form1 built for Flux, driven as a
    /// user drives the controls. Each edit is checked on the panel, then after a fresh Form1 reads
    /// it back from the simulated DSP, then after a file written from that form is opened again.
    /// </summary>
    public class FluxTests
    {
        // ---- running the Flux build ----

        static Form1 open;
        /// <summary>
        /// Paths handed out by TempFile during one test; Flux deletes each one in its finally block
        /// and clears the list, so a failing test still removes its files.
        /// </summary>
        static readonly List<string> files = new List<string>();

        /// <summary>Starts Form1 as the Flux build (device reset) and runs body on it; restores the build after.</summary>
        static void Flux(Action<Form1> body)
        {
            Ui.Run(() =>
            {
                // The platform and product id are static and shared by later tests, so both are
                // saved here and put back in finally.
                var plat = Plat.CurPlat;
                uint pid = SimulatedDsp.ProductId;
                try
                {
                    Plat.CurPlat = Plat.PlatType.Plat_Flux;
                    SimulatedDsp.ProductId = 0x22000000;
                    // open is assigned before body runs so that finally can close it even when
                    // body throws.
                    open = Read(Ui.Start());
                    body(open);
                }
                finally
                {
                    // A helper may already have closed this form; the IsDisposed check keeps it
                    // from being closed a second time.
                    if (open != null && !open.IsDisposed) Ui.Close(open);
                    open = null;
                    Plat.CurPlat = plat;
                    SimulatedDsp.ProductId = pid;
                    foreach (var file in files) File.Delete(file);
                    files.Clear();
                }
            });
        }

        /// <summary>Waits until the form has read the device.</summary>
        static Form1 Read(Form1 form)
        {
            var status = (UsbStatus)Ui.Get(form, "usbShow");
            // Polls until the status reports a successful read, then pumps a little longer so work
            // the read queued is done before the caller checks the panel.
            Ui.Until(() => status.UsbStatusValue == UsbStatus.Enum_UsbStatus.USB_ReadSuccecss);
            Ui.Pump(100);
            return form;
        }

        /// <summary>Closes the form and starts a new one on the same device, which reads what the device holds.</summary>
        static Form1 FromDevice(Form1 form)
        {
            Ui.Close(form);
            // Unlike Ui.Start this resets nothing, so the new form reads back what the previous
            // form wrote to the simulated device.
            open = new Form1();
            open.Show();
            // The form must report its window open before Read waits on its status.
            Ui.Until(() => (bool)Ui.Get(open, "bWindowOpen"));
            return Read(open);
        }

        /// <summary>Writes the form's settings to a file (as Save As does once its dialog closes), then
        /// opens that file in a new form on a factory device (as Open does once its dialog closes).</summary>
        static Form1 FromFile(Form1 form)
        {
            string path = TempFile();
            // Order matters: the current settings go into the save parameters first, and the file
            // name call then writes those parameters to path.
            Ui.Call(form, "FuncCopyCurrentCfgToSaveParam");
            Ui.Call(form, "ChangeParamSaveFileName", path);
            Ui.Close(form);
            // Ui.Start gives a factory device, so whatever the new form shows after the next two
            // calls came from the file and not from the device.
            open = Read(Ui.Start());
            Ui.Call(open, "ChangeReadConfigFileNameAndPath", path);
            // Loading the file alone changes the settings; this call brings the controls in line
            // with them.
            Ui.Call(open, "ChangeCurrentUiStatus");
            return open;
        }

        /// <summary>Checks the edit on the panel, after a read back from the device and after a file round trip.</summary>
        static void Survives(Form1 form, Action<Form1> check)
        {
            check(form);
            // FromDevice stores its new form in open, so the next line hands that same form on to
            // the file round trip.
            check(FromDevice(form));
            check(FromFile(open));
        }

        static string TempFile()
        {
            // A GUID in N format makes each name unique, so repeated runs never share a file.
            string path = Path.Combine(Path.GetTempPath(), "flux-" + Guid.NewGuid().ToString("N") + ".idsp");
            files.Add(path);
            return path;
        }

        // ---- the settings ----

        static DP12_SetData Dp12(Form1 f) => (DP12_SetData)Ui.Get(f, "mDP12SetData");
        static MP6X_SetData Mp6x(Form1 f) => (MP6X_SetData)Ui.Get(f, "mMP6XSetData");
        /// <summary>
        /// The memory index is read from the DP12 settings on each call, so after a preset change
        /// the helper follows the newly selected memory.
        /// </summary>
        static HLPS[,] Filters(Form1 f, int ch) => ((Flux_SetData)Ui.Get(f, "mFluxSetData")).mFluxOutputSet[Dp12(f).mMemory, ch].mHlps;
        static DP12_OutputSet Out(Form1 f, int ch) => Dp12(f).mDp12OutputSet[Dp12(f).mMemory, ch];
        /// <summary>
        /// Casts a private field of the form by name; a wrong type argument fails with an
        /// InvalidCastException.
        /// </summary>
        static T C<T>(Form1 f, string field) => (T)Ui.Get(f, field);

        // ---- driving the controls as a user does ----

        static void Raise(Control c, string method, object args) =>
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new[] { args });

        /// <summary>
        /// Invokes the protected OnClick, so the control's Click handlers run without a real mouse
        /// event.
        /// </summary>
        static void Click(Control c) => Raise(c, "OnClick", EventArgs.Empty);

        /// <summary>A short press and release of a button that steps on long press.</summary>
        static void Press(ButtonM b)
        {
            // Left button, one click, at point (2, 2); raising down and up at once counts as a
            // short press, which the tests expect to move a value by a single step such as 0.1.
            var e = new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0);
            Raise(b, "OnMouseDown", e);
            Raise(b, "OnMouseUp", e);
        }

        /// <summary>
        /// Returns the control itself when it is a TextBox, otherwise the first TextBox found depth
        /// first among its children, or null when there is none.
        /// </summary>
        static TextBox Box(Control c) => c as TextBox ?? c.Controls.Cast<Control>().Select(Box).FirstOrDefault(b => b != null);

        /// <summary>Types text into the control's text box and presses Enter.</summary>
        static void Type(Control c, string text)
        {
            var box = Box(c);
            box.Text = text;
            // The typed text is only committed by the key handler, so Return must be raised on the
            // inner box after the text is set.
            Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Return));
        }

        /// <summary>Presses and releases an arrow key in the control's text box.</summary>
        static void Arrow(Control c, Keys key)
        {
            var box = Box(c);
            Raise(box, "OnKeyDown", new KeyEventArgs(key));
            Raise(box, "OnKeyUp", new KeyEventArgs(key));
        }

        /// <summary>Arrow key held on a slider for a number of steps, then released.</summary>
        static void Slide(TrackBarFlux bar, Keys key, int steps)
        {
            var process = typeof(TrackBarFlux).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance);
            // Each call stands for one auto-repeat of a held key, passed with an empty Message;
            // the single KeyUp afterwards ends the hold.
            for (int i = 0; i < steps; i++) process.Invoke(bar, new object[] { new Message(), key });
            Raise(bar, "OnKeyUp", new KeyEventArgs(key));
        }

        /// <summary>Opens a drop-down picker (it shows its menu) and clicks entry index.</summary>
        static void Pick(Form1 f, string combos, int i, int j, string menu, int index)
        {
            // Clicking the picker opens its menu; the entry is clicked by position and the strip
            // closed so the next Pick starts with no menu open.
            Click(C<ComboBoxNew[,]>(f, combos)[i, j]);
            var strip = C<ContextMenuStrip>(f, menu);
            strip.Items[index].PerformClick();
            strip.Close();
        }

        /// <summary>
        /// The stored filterType is not the menu index: these tests expect entry 0 to be stored as
        /// 2, entry 1 as 0, entry 2 as 6, entry 3 as 4, entry 5 as 7 and entry 6 as 3.
        /// </summary>
        static void Filter(Form1 f, int i, int j, int type) => Pick(f, "cbFluxFreqType", i, j, "contextMenuStripFluxFilterType", type);

        /// <summary>
        /// Queues an answer for the next dialog; setting DialogResult closes a modal form, and
        /// queued answers are used in the order they were added.
        /// </summary>
        static void Answer(DialogResult result) => Ui.Answer(d => d.DialogResult = result);

        /// <summary>
        /// Shared by the handlers queued through OnDialog and by Opens, which clears it before each
        /// action.
        /// </summary>
        static Exception dialogError;

        /// <summary>Queues a handler for the next dialog. Whatever the handler does, the dialog is closed
        /// (Cancel if the handler left it open), and an error in it is raised again by Opens.</summary>
        static void OnDialog(Action<Form> handler) => Ui.Answer(d =>
        {
            // An assert failing inside a dialog is caught and kept rather than thrown inside the
            // modal loop; the finally always sets a result so the dialog closes and the action
            // that showed it can return.
            try { handler(d); }
            catch (Exception e) { dialogError = e; }
            finally { if (d.DialogResult == DialogResult.None) d.DialogResult = DialogResult.Cancel; }
        });

        /// <summary>Runs the action that opens the dialogs queued with OnDialog, then raises any error met in them.</summary>
        static void Opens(Action action)
        {
            // Cleared first so an error from an earlier dialog is not reported again; the stored
            // exception is kept as the inner exception.
            dialogError = null;
            action();
            if (dialogError != null) throw new Exception("in a dialog: " + dialogError.Message, dialogError);
        }

        /// <summary>Answers a file dialog of this Mono build: types the path as file name and clicks Save or Open.</summary>
        static void ChooseFile(string path) => OnDialog(d =>
        {
            // Depends on the layout of the Mono file dialog: the second control whose type is
            // exactly ComboBox, not a subclass, takes the file name, and the button reading Save
            // or Open confirms it.
            d.Controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).ElementAt(1).Text = path;
            d.Controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
        });

        static void WaitProcessing(Form1 f)
        {
            var dialog = C<Form>(f, "processingDialog");
            // Pumping first lets the processing dialog appear; without it, a dialog not yet shown
            // would pass the check at once.
            Ui.Pump(100);
            Ui.Until(() => !dialog.Visible);
        }

        // ---- J30 ----

        [Fact]
        public void PresetsCopyToAndSelectKeepEachMemory() => Flux(f =>
        {
            // The starting mute state of Ch 1 is read rather than assumed, and each click toggles
            // it.
            bool factory = Out(f, 0).bMute;
            Click(C<ButtonM[]>(f, "button_flux_GainAnd180ChannelMute")[0]);   // memory 1: Ch 1 mute, Ch 3 delay
            Click(C<ButtonM[]>(f, "button_flux_DelayEnable")[2]);
            Type(C<TextBoxMp6xDelay[]>(f, "textboxFluxDelay")[2], "2.5");
            Click(C<ButtonM>(f, "button_flux_presets"));
            var presets = C<ContextMenuStrip>(f, "FluxContextMenuStripSelectMem");
            // The preset already selected is the first entry and is offered disabled.
            Assert.False(presets.Items[0].Enabled);
            // Queued before the copy so the confirmation that the copy raises receives OK.
            Answer(DialogResult.OK);
            ((ToolStripMenuItem)presets.Items[4]).DropDownItems[2].PerformClick();   // copy to preset 3
            presets.Close();
            WaitProcessing(f);
            // Copying to preset 3 also selects it, memory index 2, on the panel and on the device.
            Assert.Equal(2, Dp12(f).mMemory);
            Assert.Equal(2, SimulatedDsp.Record(2)[3]);
            Click(C<ButtonM>(f, "button_flux_presets"));
            presets.Items[0].PerformClick();                                           // back to preset 1
            presets.Close();
            Modal.ReadAsksNothing(f);

            Survives(f, g =>
            {
                // Memories 1 and 3 hold the toggled mute and memory 2 keeps the factory value,
                // which shows the copy carried memory 1's settings across.
                Assert.Equal(0, Dp12(g).mMemory);
                Assert.Equal(!factory, Dp12(g).mDp12OutputSet[0, 0].bMute);
                Assert.Equal(!factory, Dp12(g).mDp12OutputSet[2, 0].bMute);
                Assert.Equal(factory, Dp12(g).mDp12OutputSet[1, 0].bMute);
                Assert.True(Mp6x(g).mDelayGroup[0, 2] && Mp6x(g).mDelayGroup[2, 2]);
                Assert.Equal(2.5, Dp12(g).mDp12OutputSet[0, 2].mDelay, 3);
                Assert.Equal(!factory, C<ButtonM[]>(g, "button_flux_GainAnd180ChannelMute")[0].selected);
            });
        });

        [Fact]
        public void ResetButtonRestoresTheFactorySettings() => Flux(f =>
        {
            Filter(f, 0, 0, 1);
            Type(C<TextBoxMp6xEqFreq[,]>(f, "textBoxFluxFreq")[0, 0], "150");
            // Entry 1 is stored as type 0, and the same value shows in device record 6.
            Assert.Equal(0, SimulatedDsp.Record(6)[872 + 13]);

            // Answers are queued in dialog order. The wait form is given no result of its own; its
            // handler only hooks FormClosed, so the OK for the restored message is queued once
            // that form has closed itself.
            Answer(DialogResult.Yes);                  // restore factory settings?
            Answer(DialogResult.No);                   // save the changed settings?
            Ui.Answer(wait => wait.FormClosed += (s, e) => Answer(DialogResult.OK));   // closes itself, then "restored"
            Click(C<ButtonM>(f, "button_flux_reset"));

            // After the reset the device byte, the panel's filter data and the picker all show the
            // factory type 2 again, and the filter is turned off.
            Assert.Equal(2, SimulatedDsp.Record(6)[872 + 13]);
            Assert.Equal(2, Filters(f, 0)[0, 0].filterType);
            Assert.False(Filters(f, 0)[0, 0].Enable);
            Assert.Equal(0, C<ComboBoxNew[,]>(f, "cbFluxFreqType")[0, 0].SelectedIndex);
        });

        // ---- J31 ----

        [Fact]
        public void FrequencyChartDrawsTheChosenChannelsAndKeepsTheChoice() => Flux(f =>
        {
            Filter(f, 0, 0, 3);                                                          // high shelf on Ch 1
            Type(C<TextBoxFluxGainLevel[,]>(f, "textBoxFluxGain")[0, 0], "6");
            float spread = 0;
            bool[] drawn = null;
            OnDialog(d =>
            {
                var spec = (SpectrumMulCh)Ui.Get(d, "specWithMulCh");
                var ys = ((GraphicsPath[])Ui.Get(spec, "pathAllCh"))[0].PathPoints.Select(p => p.Y).ToArray();
                // The vertical spread of Ch 1's curve must exceed 5, so the +6 shelf is drawn
                // rather than a flat line.
                spread = ys.Max() - ys.Min();
                Click(((ButtonM[])Ui.Get(d, "button_Path"))[2]);
                // Copied so the values asserted below are those present when the button was
                // clicked.
                drawn = (bool[])((bool[])Ui.Get(spec, "bChShow")).Clone();
                Click((ButtonM)Ui.Get(d, "buttonClose"));
            });
            Opens(() => Click(C<ButtonM>(f, "button_flux_frequencyChart")));
            Assert.True(spread > 5, "Ch 1 curve shows its shelf");
            Assert.True(drawn[0] && drawn[2] && !drawn[1]);

            bool again = false;
            OnDialog(d =>
            {
                // A second opening must still show Ch 3 selected, so the choice outlives the
                // dialog.
                again = ((ButtonM[])Ui.Get(d, "button_Path"))[2].selected;
                Click((ButtonM)Ui.Get(d, "buttonClose"));
            });
            Opens(() => Click(C<ButtonM>(f, "button_flux_frequencyChart")));
            Assert.True(again);
        });

        // ---- J32 ----

        [Fact]
        public void RightThenSubCopiesTheFiltersAndGroupVolumeTakesThePair() => Flux(f =>
        {
            var side = C<ButtonM[]>(f, "button_flux_leftRightSub");
            Click(side[1]);                                                              // Right: Ch 2
            Filter(f, 0, 0, 1);
            Type(C<TextBoxMp6xEqFreq[,]>(f, "textBoxFluxFreq")[0, 0], "120");
            // With Right selected the edits land on channel index 1, while Ch 1 keeps the factory
            // type 2.
            Assert.Equal(120, Filters(f, 1)[0, 0].Fc);
            Assert.Equal(2, Filters(f, 0)[0, 0].filterType);
            // Selecting Sub leaves both channels holding Right's type 0 at 120 Hz, as the checks
            // below expect.
            Click(side[2]);                                                              // Sub: both
            Click(side[3]);                                                              // Group Vol

            Survives(f, g =>
            {
                for (int ch = 0; ch < 2; ch++)
                {
                    Assert.Equal(0, Filters(g, ch)[0, 0].filterType);
                    Assert.Equal(120, Filters(g, ch)[0, 0].Fc);
                }
                // Group Vol ties the first two output volumes together and leaves the third alone.
                Assert.Equal(new[] { true, true, false }, Mp6x(g).mOutVolumeGroup.Take(3));
            });
        });

        // ---- J33 ----

        [Fact]
        public void FiltersOnChannels9To16KeepTypeSlopeFrequencyGainAndQ() => Flux(f =>
        {
            Click(C<ButtonM[]>(f, "button_flux_1_8_9_16")[1]);                          // 9-16: Channel 9 + 10
            // The 9-16 page selects output index 8, so Filters(g, 8) below reads Channel 9.
            Assert.Equal(8, Mp6x(f).mOutputChannel);
            Filter(f, 0, 0, 1);                                                          // Butterworth
            Pick(f, "cbFluxFreqSlope", 0, 0, "contextMenuStripFluxSlope", 3);           // 24 dB
            Type(C<TextBoxMp6xEqFreq[,]>(f, "textBoxFluxFreq")[0, 0], "80");
            Filter(f, 1, 0, 4);                                                          // low shelf, then
            // Going from low shelf straight to high shelf must keep the later choice, stored as 4.
            Filter(f, 1, 0, 3);                                                          // straight to high shelf
            Type(C<TextBoxMp6xEqFreq[,]>(f, "textBoxFluxFreq")[1, 0], "250");
            Type(C<TextBoxFluxGainLevel[,]>(f, "textBoxFluxGain")[1, 0], "-4.5");
            Filter(f, 2, 1, 2);                                                          // variable
            Type(C<TextBoxMp6xEqQ[,]>(f, "textboxFluxQ")[2, 1], "2.5");
            // Edits to other rows leave the first row's 24 dB slope selected.
            Assert.Equal(3, C<ComboBoxNew[,]>(f, "cbFluxFreqSlope")[0, 0].SelectedIndex);
            Filter(f, 3, 1, 1);                                                          // Butterworth at 24 dB, then all-pass
            Pick(f, "cbFluxFreqSlope", 3, 1, "contextMenuStripFluxSlope", 3);
            // Switching to all-pass resets the slope to 1 and, in the row below, the shelf's +6
            // gain to 0.
            Filter(f, 3, 1, 5);
            Filter(f, 3, 0, 3);                                                          // shelf at +6 dB, then all-pass
            Type(C<TextBoxFluxGainLevel[,]>(f, "textBoxFluxGain")[3, 0], "6");
            Filter(f, 3, 0, 5);

            Survives(f, g =>
            {
                var h = Filters(g, 8);
                Assert.Equal((0, 3, 80, 0), (h[0, 0].filterType, h[0, 0].Slope, h[0, 0].Fc, h[0, 0].hiLowType));
                Assert.Equal((4, 250, -4.5), (h[1, 0].filterType, h[1, 0].Fc, Math.Round(h[1, 0].Gain_Value, 3)));
                Assert.Equal((6, 2.5, 1), (h[2, 1].filterType, Math.Round(h[2, 1].Q_Value, 3), h[2, 1].hiLowType));
                // Channel 10 at index 9 was not edited and keeps the factory type 2.
                Assert.Equal((7, 1, 7, 0.0), (h[3, 1].filterType, h[3, 1].Slope, h[3, 0].filterType, h[3, 0].Gain_Value));
                Assert.Equal(2, Filters(g, 9)[0, 0].filterType);
            });
        });

        // ---- J34 ----

        [Fact]
        public void EqSliderPlusMinusAndBandDialogSetBothRows() => Flux(f =>
        {
            Click(C<ButtonM[]>(f, "button_flux_channel")[2]);                           // Channel 5 + 6
            // Three held steps raise Ch 5 band 11 by 0.3 while Ch 6 band 11 stays 0; the plus and
            // minus buttons change both rows.
            Slide(C<TrackBarFlux[,]>(f, "trackBarFluxEq")[0, 10], Keys.Up, 3);          // Ch 5 band 11 +0.3
            Press(C<ButtonM[,]>(f, "button_Flux_EqGainAddSub")[20, 1]);                 // band 21 -0.1 on both
            OnDialog(d =>
            {
                var dlg = (Form_FluxEqSet)d;
                Type(dlg.textBoxGain[0], "-3.5");
                Type(dlg.textBoxGain[1], "2");
                Type(dlg.textBoxQ, "1.4");
                Type(dlg.textBoxFreq, "89");
                Press(((ButtonM[,])Ui.Get(dlg, "button_AddSub"))[3, 0]);                 // freq +1
                // The narrow button with Tag 0 adds 0.1 to both gains, so -3.5 and 2 become -3.4
                // and 2.1; the frequency button turns 89 into 90.
                Press(dlg.Controls.OfType<ButtonM>().First(b => b.Width == 12 && (string)b.Tag == "0"));   // both gains +0.1
                Click(dlg.Controls.OfType<ButtonM>().First(b => b.TextButton == "OK"));
            });
            Opens(() => Click(C<ButtonM[]>(f, "button_flux_EqSet")[5]));               // band 6 dialog
            Assert.Equal("0.3", C<Label[,]>(f, "lb_Flux_EqGain")[0, 10].Text);
            Assert.Equal("90", C<Label[,]>(f, "lb_Flux_EqFreq")[1, 5].Text);

            Survives(f, g =>
            {
                var d = Dp12(g);
                EQS[] ch5 = d.mDp12OutputSet[0, 4].mEq, ch6 = d.mDp12OutputSet[0, 5].mEq;
                Assert.Equal(0.3, ch5[10].Gain, 2);
                Assert.Equal(0, ch6[10].Gain, 2);
                Assert.Equal(-0.1, ch5[20].Gain, 2);
                Assert.Equal(-0.1, ch6[20].Gain, 2);
                Assert.Equal((-3.4, 2.1), (Math.Round(ch5[5].Gain, 2), Math.Round(ch6[5].Gain, 2)));
                Assert.Equal((1.4, 1.4), (Math.Round(ch5[5].Q, 2), Math.Round(ch6[5].Q, 2)));
                Assert.Equal((90, 90), (ch5[5].Fc, ch6[5].Fc));
            });
        });

        // ---- J35 ----

        [Fact]
        public void OutputGainLinkMuteAndPhase() => Flux(f =>
        {
            bool factoryMute = Out(f, 3).bMute;
            var link = C<ButtonM[]>(f, "button_flux_GainAnd180Link");
            Type(C<TextBoxFluxGainLevel[]>(f, "textBoxFluxOutLevel")[2], "-6.5");      // Ch 3
            Click(link[0]);                                                              // link Ch 1 and Ch 2
            Click(link[1]);
            // With Ch 1 and Ch 2 linked, one press lowers both to -0.1, while the typed -6.5 on Ch
            // 3 stays as it was.
            Press(C<ButtonM[,]>(f, "button_flux_GainAnd180GainAddSub")[0, 1]);          // Ch 1 -0.1, Ch 2 follows
            Click(C<ButtonM[]>(f, "button_flux_GainAnd180ChannelMute")[3]);              // Ch 4
            // Typing 180 turns Ch 5's phase inversion on, and the phase button on Ch 1 also
            // inverts its linked Ch 2; Ch 3 stays off.
            Type(C<TextBoxFluxRevert180[]>(f, "textBoxFluxRevert180")[4], "180");       // Ch 5
            Click(C<ButtonM[,]>(f, "button_flux_GainAnd180RevertAddSub")[0, 0]);        // Ch 1 phase, Ch 2 follows
            Assert.Equal("-0.1", Box(C<TextBoxFluxGainLevel[]>(f, "textBoxFluxOutLevel")[1]).Text);

            Survives(f, g =>
            {
                Assert.Equal(-6.5, Out(g, 2).mGain, 2);
                Assert.Equal((-0.1, -0.1), (Math.Round(Out(g, 0).mGain, 2), Math.Round(Out(g, 1).mGain, 2)));
                Assert.Equal((true, true, false), (Out(g, 0).bLinkPair, Out(g, 1).bLinkPair, Out(g, 2).bLinkPair));
                Assert.Equal(!factoryMute, Out(g, 3).bMute);
                Assert.Equal((true, true, true, false), (Out(g, 0).b180Dge, Out(g, 1).b180Dge, Out(g, 4).b180Dge, Out(g, 2).b180Dge));
                Assert.True(C<TextBoxFluxRevert180[]>(g, "textBoxFluxRevert180")[4].Revert180);
            });
        });

        // ---- J36 ----

        [Fact]
        public void DelayEnableValueArrowsPlusMinusAndUnit() => Flux(f =>
        {
            var delay = C<TextBoxMp6xDelay[]>(f, "textboxFluxDelay");
            Click(C<ButtonM[]>(f, "button_flux_DelayEnable")[2]);                       // Ch 3
            Assert.True(delay[2].Enabled);
            Type(delay[2], "3.5");
            Arrow(delay[2], Keys.Up);
            Arrow(delay[2], Keys.Up);
            Press(C<ButtonM[,]>(f, "button_fluxDelayAddSub")[2, 1]);
            // Two Ups and one press of the minus button take the typed 3.5 to 3.51.
            Assert.Equal(3.51, Out(f, 2).mDelay, 3);
            Click(C<ButtonM[]>(f, "button_fluxDelayUnitChange")[1]);                    // cm
            // The cm unit changes only the display to 119; the stored delay stays at 3.51.
            Assert.Equal("119", Box(delay[2]).Text);
            Assert.Equal(3.51, Out(f, 2).mDelay, 3);

            Survives(f, g =>
            {
                Assert.True(Mp6x(g).mDelayGroup[0, 2]);
                // The looser tolerance allows the delay to come back a little off after the device
                // and file round trips.
                Assert.True(Math.Abs(Out(g, 2).mDelay - 3.51) < 0.011);
                Assert.True(C<TextBoxMp6xDelay[]>(g, "textboxFluxDelay")[2].Enabled);
            });
        });

        // ---- J37 ----

        [Fact]
        public void MasterVolumePercentAndSlider() => Flux(f =>
        {
            Type(C<TextBoxMp6xMainVolume>(f, "textBoxFluxMainVolumePercent"), "50");
            // 50 percent maps to -30 dB.
            Assert.Equal(-30, Dp12(f).mMainVolume, 3);
            // Five steps down give 45 percent and -33 dB, which is 0.6 dB for each percent in this
            // range.
            Slide(C<TrackBarFlux>(f, "trackFluxBarMainVolume"), Keys.Down, 5);

            Survives(f, g =>
            {
                Assert.Equal(-33, Dp12(g).mMainVolume, 3);
                Assert.Equal(45, C<TrackBarFlux>(g, "trackFluxBarMainVolume").trackValue);
                Assert.Equal("45", Box(C<TextBoxMp6xMainVolume>(g, "textBoxFluxMainVolumePercent")).Text);
            });
        });

        // ---- J38 ----

        [Fact]
        public void MixerSourcesPagesAndCells() => Flux(f =>
        {
            var toggle = C<ButtonM>(f, "button_flux_main_mix");
            Click(toggle);
            // The toggle swaps the main panel for the mix panel, and a second click swaps them
            // back.
            Assert.True(C<Panel>(f, "picFlux_MixPannel").Visible);
            Assert.False(C<Panel>(f, "picFlux_MainPannel").Visible);
            var source = C<ButtonM[]>(f, "button_Flux_Mix_Source");
            Click(source[1]);                                                            // RCA
            // 50 percent in the RCA grid cell for output 3, input 4 is expected to be stored
            // enabled at -10.
            Type(C<TextBoxFluxMixPerCent[,]>(f, "textBoxFluxHighLowMix")[2, 3], "50");  // out 3, in 4
            Click(source[2]);                                                            // others
            Assert.True(C<Panel>(f, "picFlux_Mix_SourceOthers").Visible);
            Click(C<ButtonM[]>(f, "button_Flux_MixAuxOptBtSelect")[1]);                 // Optical
            var others = C<TextBoxFluxMixPerCent[,,]>(f, "textBoxFluxAuxOptBtMix");
            // 75 percent for output 2, input 1 under Optical is expected to be stored as -5.
            Type(others[1, 1, 0], "75");                                                 // out 2, in 1
            Click(C<ButtonM[]>(f, "button_Flux_Mix_Channel_LeftRight")[1]);             // outputs 9-16
            // Setting Text without Enter is not committed by itself; the Up that follows steps
            // from 24 and commits the result, expected as -15 on output index 8 because the 9-16
            // page is shown.
            Box(others[1, 0, 1]).Text = "24";                                            // out 9, in 2: typed,
            Arrow(others[1, 0, 1], Keys.Up);                                             // then Up from there
            Click(C<ButtonM[]>(f, "button_Flux_Mix_Channel_LeftRight")[0]);             // back to 1-8
            Click(toggle);
            Assert.True(C<Panel>(f, "picFlux_MainPannel").Visible);

            Survives(f, g =>
            {
                var m = Mp6x(g);
                // The chosen source must read back as input source 3.
                Assert.Equal(3, Dp12(g).mInputSource);
                Assert.Equal((true, -10.0), (m.mMp6xHighLowInputMix[1, 2, 3].mbEnable, m.mMp6xHighLowInputMix[1, 2, 3].mInputGain));
                Assert.Equal((true, -5.0), (m.mMp6xAuxOptBtInputMix[1, 1, 0].mbEnable, m.mMp6xAuxOptBtInputMix[1, 1, 0].mInputGain));
                Assert.Equal((true, -15.0), (m.mMp6xAuxOptBtInputMix[1, 8, 1].mbEnable, m.mMp6xAuxOptBtInputMix[1, 8, 1].mInputGain));
                // The reloaded form shows the typed 75 again in the mix cell.
                Assert.Equal(75, C<TextBoxFluxMixPerCent[,,]>(g, "textBoxFluxAuxOptBtMix")[1, 1, 0].SetValue);
            });
        });

        // ---- File menu ----

        [Fact]
        public void FileMenuHidesLanguageAndSaveAsThenOpenCarryTheFilters() => Flux(f =>
        {
            Click(C<ButtonM>(f, "button_FileMenu"));
            var menu = C<ContextMenuStrip>(f, "contextMenuStripMain");
            // On Flux the Language entry is hidden while Save As stays visible.
            Assert.False(C<ToolStripMenuItem>(f, "languageToolStripMenuItem").Visible);
            Assert.True(C<ToolStripMenuItem>(f, "saveAsToolStripMenuItem").Visible);
            menu.Close();
            Filter(f, 3, 1, 6);                                                          // notch
            Filter(f, 0, 0, 1);                                                          // crossover, Q 0.707
            Filter(f, 1, 0, 3);                                                          // high shelf
            Type(C<TextBoxFluxGainLevel[,]>(f, "textBoxFluxGain")[1, 0], "-4.3");
            Type(C<TextBoxMp6xEqFreq[,]>(f, "textBoxFluxFreq")[3, 1], "440");
            // The file is written from what the device returned, not from the panel that made the
            // edits.
            f = FromDevice(f);                                                           // the filters as the device holds them
            string path = TempFile();
            // The file dialog answer is queued before Save As opens it, and any error met inside
            // the dialog is raised by Opens.
            ChooseFile(path);
            Opens(() => Ui.Menu(f, "saveAsToolStripMenuItem"));
            Assert.Contains("FluxMemory", File.ReadAllText(path));

            Ui.Close(f);
            var g = open = Read(Ui.Start());
            ChooseFile(path);
            // Queued after the file choice, since Open asks to write the loaded file to the device
            // once the file dialog has closed.
            Answer(DialogResult.Yes);                                                    // write it to the DSP?
            Opens(() => Ui.Menu(g, "openConfigFileToolStripMenuItem"));
            WaitProcessing(g);
            // The notch, picked as entry 6, comes back stored as type 3 at 440 Hz, with the picker
            // showing 6 again.
            Assert.Equal((3, 440), (Filters(g, 0)[3, 1].filterType, Filters(g, 0)[3, 1].Fc));
            Assert.Equal(6, C<ComboBoxNew[,]>(g, "cbFluxFreqType")[3, 1].SelectedIndex);
            var device = SimulatedDsp.Record(6);
            // Device record 6 must hold the same 440 and type 3 as the panel, so the file's
            // settings were written to the device.
            Assert.Equal(440, BitConverter.ToInt32(device, 872 + 56 * 7));
            Assert.Equal(3, device[872 + 56 * 7 + 13]);
            Modal.ReadAsksNothing(g);
        });
    }
}

/*
 * Builds and drives the MP6X panel's EQ editor and its volume, output-group, mute and version
 * controls, all held on picMP6X_MainPannel. Each EQ edit, whether it comes from a text box, a
 * button or a drag on the spectrum control, goes through the same steps. It is written into
 * mDP12SetData.mDp12OutputSet for the current memory and the channel in
 * mMP6XSetData.mOutputChannel. It is then mirrored to the linked partner channel, redrawn through
 * FuncSetEqValueShowStatus, and sent to the DSP. Channel index 16 stands for the main EQ, which
 * has no partner. Main volume is a 0 to 100 percent value that maps linearly onto the main gain
 * track range.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LibUsbDotNet;
using LibUsbDotNet.Main;
using System.Resources;
using CydeVik;
using System.Media;
using DP12_PC.Properties;

namespace DP12_PC
{
    public partial class Form1 : Form
    {
        #region MP6X读取Eq参数和Tune的操作
        private void MP6X_CreateEqTune()
        {
            // The curve is first drawn from the slot at index MP6X_Param.Max_Out_Ch, the slot the
            // main-EQ view draws from, not from the channel currently chosen.
            specWithTune.Font = Dp12_NewFont(MP6X_Param.MP6X_LabelNumSize);
            specWithTune.ForeColor = MP6X_Param.MP6X_LabelColor;
            specWithTune.Size = new System.Drawing.Size(692, 190);
            specWithTune.CalcMainEqCurve(mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,MP6X_Param.Max_Out_Ch].mEq);
            specWithTune.Location = new System.Drawing.Point(210, 445);
            // Drag feedback from the spectrum reaches the model only through
            // SpecWithTune_mp6x_FreqMove.
            specWithTune.TrackMoveEvent += new CydeVik.SpectrumWithTune.TrackMove(SpecWithTune_mp6x_FreqMove);
            picMP6X_MainPannel.Controls.Add(specWithTune);
        }
        /// <summary>
        /// Builds five buttons that other methods reach by index: 0 toggles main EQ, 1 toggles
        /// bypass, 2 resets, 3 picks 10 bands and 4 picks 31 bands.
        /// </summary>
        private void MP6X_NewItemCreateEqButton()
        {
            string[] strTest = { tableLang["eq_main_eq"].ToString(), tableLang["eq_bypass"].ToString(), tableLang["eq_reset"].ToString(), tableLang["eq_10band"].ToString(), tableLang["eq_31band"].ToString() };
            int[,] position={
                {226,409},
                {299,409},
                {372,409},
                {784,409},
                {854,409}
                            };
            // The loop count must match the length of both strTest and position, and the size of
            // button_mp6x_EqButton.
            for (int z = 0; z < 5; z++)
            {
                button_mp6x_EqButton[z] = new CydeVik.ButtonM()
                {
                    ImageNotSelected = Properties.Resources.MP6X_Source_Notselect,
                    ImageSelected = Properties.Resources.MP6X_Source_Select,
                    Size = new System.Drawing.Size(60, 24),
                    Location = new System.Drawing.Point(position[z, 0], position[z, 1]),
                    TextButton = strTest[z]
                };
                button_mp6x_EqButton[z].SelectTextColor = button_mp6x_EqButton[z].UnselectTextColor = MP6X_Param.MP6X_OutColor;
                // Button_mp6x_Eq10or31_Click reads this tag to tell the 10-band button (tag "3")
                // from the 31-band button.
                button_mp6x_EqButton[z].Tag = z.ToString();
                picMP6X_MainPannel.Controls.Add(button_mp6x_EqButton[z]); 
            }
            button_mp6x_EqButton[0].Click += new System.EventHandler(Button_mp6x_EqAll_Click);
            button_mp6x_EqButton[1].Click += new System.EventHandler(Button_mp6x_Bypass_Click);
            // Only the reset button gets a click-down image, so it gives a short press look and
            // does not stay toggled.
            button_mp6x_EqButton[2].ImageClickDown = Properties.Resources.MP6X_Source_Select;
            button_mp6x_EqButton[2].Click += new System.EventHandler(Button_mp6x_EqReset_Click);
            button_mp6x_EqButton[3].Click += new System.EventHandler(Button_mp6x_Eq10or31_Click);
            button_mp6x_EqButton[4].Click += new System.EventHandler(Button_mp6x_Eq10or31_Click);
            // The 31-band button starts selected, which matches a spectrum that starts in 31-band
            // mode.
            button_mp6x_EqButton[4].selected = true;
        }

        /// <summary>
        /// Adds the F, G and Q captions and their three numeric boxes, then fills the boxes from
        /// the model. Because of that last step, specWithTune and mMP6XSetData must already be set
        /// up.
        /// </summary>
        private void MP6X_NewItemCreateEqTextBox()
        {
            string[] strTest={"F", "G", "Q"};
            int[,] position={
                {460,419},
                {542,419},
                {628,419}
                            };
            for (int i = 0; i < 3; i++)
            {
                System.Windows.Forms.Label label = new System.Windows.Forms.Label()
                {
                    Text = strTest[i],
                    ForeColor = MP6X_Param.MP6X_LabelColor,
                    Location = new System.Drawing.Point(position[i, 0], position[i, 1]),
                    Size = new System.Drawing.Size(11, 14)
                };
                picMP6X_MainPannel.Controls.Add(label);
            }
            textboxEqFreq.MaxValue = DP12_Param.DP12_FreqMax;
            textboxEqFreq.MinValue = DP12_Param.DP12_FreqMin;
            textboxEqFreq.ForeColor = MP6X_Param.MP6X_LabelColor;
            textboxEqFreq.Font = Dp12_NewFont(MP6X_Param.MP6X_TextBoxFontSize);
            textboxEqFreq.Size = new System.Drawing.Size(60, 21);
            // Each box sits just right of its caption and a little higher. The x offset is +15 for
            // F and Q and +17 for G.
            textboxEqFreq.Location = new System.Drawing.Point(position[0, 0] + 15, position[0, 1] - 6);
            textboxEqFreq.ValueEditedEndEvent += TextBoxMp6xEqFreq_ValueEditedEndEvent;
            picMP6X_MainPannel.Controls.Add(textboxEqFreq);


            textboxEqGain.MaxValue = DP12_Param.DP12_EqGainMax;
            textboxEqGain.MinValue = DP12_Param.DP12_EqGainMin;
            textboxEqGain.ForeColor = MP6X_Param.MP6X_LabelColor;
            textboxEqGain.Font = Dp12_NewFont(MP6X_Param.MP6X_TextBoxFontSize);
            textboxEqGain.Size = new System.Drawing.Size(60, 21);
            textboxEqGain.Location = new System.Drawing.Point(position[1, 0] + 17, position[1, 1] - 6);
            textboxEqGain.ValueEditedEndEvent += TextBoxMp6xEqGain_ValueEditedEndEvent;
            picMP6X_MainPannel.Controls.Add(textboxEqGain);


            // Unlike frequency and gain, the Q box gets no Max/Min values here.
            textboxEqQ.ForeColor = MP6X_Param.MP6X_LabelColor;
            textboxEqQ.Font = Dp12_NewFont(MP6X_Param.MP6X_TextBoxFontSize);
            textboxEqQ.Size = new System.Drawing.Size(60, 21);
            textboxEqQ.Location = new System.Drawing.Point(position[2, 0] + 15, position[2, 1] - 6);
            textboxEqQ.ValueEditedEndEvent += TextBoxMp6xEqQ_ValueEditedEndEvent;
            picMP6X_MainPannel.Controls.Add(textboxEqQ);

            Func_MP6X_EqTextBoxStatus();
        }
        /// <summary>
        /// Shows Fc, Gain and Q of the band picked by specWithTune.TrackIndex on the current
        /// channel. TrackIndex must be a valid index into that channel's mEq array.
        /// </summary>
        private void Func_MP6X_EqTextBoxStatus()
        {
            textboxEqFreq.FreqValue = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,mMP6XSetData.mOutputChannel].mEq[specWithTune.TrackIndex].Fc;
            textboxEqGain.GainValue = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,mMP6XSetData.mOutputChannel].mEq[specWithTune.TrackIndex].Gain;
            textboxEqQ.QValue = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,mMP6XSetData.mOutputChannel].mEq[specWithTune.TrackIndex].Q;
        }

        /// <summary>
        /// Toggles the main-EQ view. On entry the current channel is saved in mRestoreOut and the
        /// view moves to 16. On exit the saved channel comes back. For example, with channel 3
        /// shown, one click shows 16 and a second click shows 3 again.
        /// </summary>
        private void Button_mp6x_EqAll_Click(object sender, System.EventArgs e)
        {
            button_mp6x_EqButton[0].selected = !button_mp6x_EqButton[0].selected;
            if (button_mp6x_EqButton[0].selected)
            {
                mMP6XSetData.mRestoreOut=mMP6XSetData.mOutputChannel;
                mMP6XSetData.mOutputChannel = 16;
            }
            else 
            {
                mMP6XSetData.mOutputChannel = mMP6XSetData.mRestoreOut;
            }
            // The channel index in the model is converted to its display index before the path,
            // pass band and EQ views are switched.
            Func_MP6XChangeOutPathAndPassBandAndEq(Func_RealPath2ShowPath(mMP6XSetData.mOutputChannel));
        }
        private void Button_mp6x_Bypass_Click(object sender, System.EventArgs e)
        {
            // Flips bypass on the current channel, then sets button 1 from the model so the button
            // matches what was stored.
            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,mMP6XSetData.mOutputChannel].SetEqBypass(!mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,mMP6XSetData.mOutputChannel].bEqBypass);
            button_mp6x_EqButton[1].selected = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,mMP6XSetData.mOutputChannel].bEqBypass;
            // The copy to the partner has to come before the send, because
            // Func_MP6XSendEqToDspAndMcu also sends the partner's EQ.
            Func_MP6XCopyEqDataToLinkPair(mMP6XSetData.mOutputChannel);
            FuncSetEqValueShowStatus(true);
            Func_MP6XSendEqToDspAndMcu(mMP6XSetData.mOutputChannel);
        }
        private void Button_mp6x_EqReset_Click(object sender, System.EventArgs e)
        {
            // After the reset, every path is laid out again on the grid for the current 10- or
            // 31-band count.
            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, mMP6XSetData.mOutputChannel].ResetEqValue();
            Func_MP6X10or31Sector(specWithTune.SectorNum);
            Func_MP6XCopyEqDataToLinkPair(mMP6XSetData.mOutputChannel);
            FuncSetEqValueShowStatus(true);
            Func_MP6XSendEqToDspAndMcu(mMP6XSetData.mOutputChannel);
        }
        private void Button_mp6x_Eq10or31_Click(object sender, System.EventArgs e)
        {
            // The same handler serves both band-count buttons. The tag picks the branch, and any
            // tag other than "3" means 31 bands.
            CydeVik.ButtonM button = (CydeVik.ButtonM)sender;
            int iwhichSec;
            iwhichSec = Convert.ToInt32(button.Tag.ToString());
            if (3 == iwhichSec)
            {
                button_mp6x_EqButton[3].selected = true;
                button_mp6x_EqButton[4].selected = false;
                specWithTune.SectorNum = 10;
                // Only the switch to 10 bands moves the selection back to band 0, so the chosen
                // band is one of the ten in use. The 31-band branch keeps the current TrackIndex.
                specWithTune.TrackIndex = 0;
                Func_MP6X10or31Sector(10);
            }
            else
            {
                button_mp6x_EqButton[3].selected = false;
                button_mp6x_EqButton[4].selected = true;
                specWithTune.SectorNum = 31;
                Func_MP6X10or31Sector(31);
            }
            FuncSetEqValueShowStatus(true);
        }
        /// <summary>
        /// Rebuilds the EQ of every path index from 0 up to and including MP6X_Param.Max_Out_Ch for
        /// sectNum bands. Bands whose gain is not zero are kept and packed at the front. The other
        /// slots take default values. For each path it builds a full default array, overwrites the
        /// front with the kept bands, then copies the whole array back into the model.
        /// </summary>
        private void Func_MP6X10or31Sector(int sectNum)
        {
            for (int z = 0; z <= MP6X_Param.Max_Out_Ch; z++)
            {
                int iCurrentPath = z;
                CydeVik.EQS[] defaultEqs = new CydeVik.EQS[DP12_Param.DP12_EqNumPerGroup];
                List<int> defaultFreqs;
                int iValidIndex=0;
                //初始化默认值
                for (int i = 0; i < DP12_Param.DP12_EqNumPerGroup; i++)
                    defaultEqs[i] = new CydeVik.EQS();
                // Assumes FuncGetDefaultFreq returns at least sectNum frequencies, since the next
                // loop reads defaultFreqs[0] to defaultFreqs[sectNum-1].
                defaultFreqs = DP12_SetData.FuncGetDefaultFreq(sectNum);
                for (int i = 0; i < sectNum; i++)
                {
                    defaultEqs[i].Fc = (UInt16)defaultFreqs[i];
                    defaultEqs[i].Enable = true;
                    defaultEqs[i].Gain = 0;
                    defaultEqs[i].Q = 4.3f;
                }
                // Slots past the band count get a fixed 20 Hz, 0 gain, Q 4.3 and enabled. This
                // gives unused slots a known state.
                for (int i = sectNum; i < DP12_Param.DP12_EqNumPerGroup; i++)
                {
                    defaultEqs[i].Fc = 20;
                    defaultEqs[i].Gain = 0;
                    defaultEqs[i].Q = 4.3f;
                    defaultEqs[i].Enable = true;
                }


                //复制实际值
                iValidIndex = 0;
                // Bands with gain 0 are left out, so only audible bands survive. Example with
                // sectNum 10, where bands 3 and 20 have gain: slot 0 takes band 3 and slot 1 takes
                // band 20. Slots 2 to 9 keep default frequencies 2 to 9, and default frequencies 0
                // and 1 are overwritten.
                for (int i = 0; i < DP12_Param.DP12_EqNumPerGroup; i++)
                {
                    if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, iCurrentPath].mEq[i].Gain == 0)
                        continue;
                    defaultEqs[iValidIndex].Fc = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, iCurrentPath].mEq[i].Fc;
                    defaultEqs[iValidIndex].Gain = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, iCurrentPath].mEq[i].Gain;
                    defaultEqs[iValidIndex].Q = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, iCurrentPath].mEq[i].Q;
                    defaultEqs[iValidIndex].Type = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, iCurrentPath].mEq[i].Type;
                    defaultEqs[iValidIndex].Enable = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, iCurrentPath].mEq[i].Enable;
                    iValidIndex++;
                    // When there are more non-zero bands than sectNum, the ones after the first
                    // sectNum are dropped.
                    if (iValidIndex >= sectNum)
                        break;
                }
                //最后其余值赋给初始值
                for (int i = 0; i < DP12_Param.DP12_EqNumPerGroup; i++)
                {
                    mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, iCurrentPath].mEq[i].Fc = defaultEqs[i].Fc;
                    mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, iCurrentPath].mEq[i].Gain = defaultEqs[i].Gain;
                    mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, iCurrentPath].mEq[i].Q = defaultEqs[i].Q;
                    mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, iCurrentPath].mEq[i].Type = defaultEqs[i].Type;
                    mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, iCurrentPath].mEq[i].Enable = defaultEqs[i].Enable;
                }
            }

        }
        /// <summary>
        /// Writes the edited frequency into the band picked by TrackIndex and mirrors it to the
        /// partner. It redraws at once, but sends to the DSP only when the text box asks for it.
        /// </summary>
        private void TextBoxMp6xEqFreq_ValueEditedEndEvent(object sender, int value, bool sendToDsp)
        {
            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, mMP6XSetData.mOutputChannel].mEq[specWithTune.TrackIndex].Fc = (UInt16)value;
            Func_MP6XCopyEqDataToLinkPair(mMP6XSetData.mOutputChannel);
            FuncSetEqValueShowStatus(true);
            if(sendToDsp)
                Func_MP6XSendEqToDspAndMcu(mMP6XSetData.mOutputChannel);
        }
        private void TextBoxMp6xEqGain_ValueEditedEndEvent(object sender, double value, bool sendToDsp)
        {
            // The gain value arrives as a double and is narrowed to float for storage.
            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, mMP6XSetData.mOutputChannel].mEq[specWithTune.TrackIndex].Gain = (float)value;
            Func_MP6XCopyEqDataToLinkPair(mMP6XSetData.mOutputChannel);
            FuncSetEqValueShowStatus(true);
            if(sendToDsp)
                Func_MP6XSendEqToDspAndMcu(mMP6XSetData.mOutputChannel);
        }
        private void TextBoxMp6xEqQ_ValueEditedEndEvent(object sender, double value, bool sendToDsp)
        {
            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,mMP6XSetData.mOutputChannel].mEq[specWithTune.TrackIndex].Q = (float)value;
            Func_MP6XCopyEqDataToLinkPair(mMP6XSetData.mOutputChannel);
            FuncSetEqValueShowStatus(true);
            if(sendToDsp)
                Func_MP6XSendEqToDspAndMcu(mMP6XSetData.mOutputChannel);
        }

        /// <summary>
        /// Refreshes everything the EQ view shows for the current channel. It first sets the
        /// pass-band filter flags from their frequencies. It then sets the path caption and the
        /// bypass button. The curve is redrawn only when bChangeEq is true, and the F/G/Q boxes are
        /// always filled again.
        /// </summary>
        private void FuncSetEqValueShowStatus(bool bChangeEq)
        {
            // A filter at its end of the range is treated as off. mHlps[1] at the top frequency,
            // or mHlps[0] at the bottom frequency, is disabled. Any other frequency turns it on.
            if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,mMP6XSetData.mOutputChannel].mHlps[1].Fc == DP12_Param.DP12_FreqMax)
                mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,mMP6XSetData.mOutputChannel].mHlps[1].Enable = false;
            else
                mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,mMP6XSetData.mOutputChannel].mHlps[1].Enable = true;
            if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,mMP6XSetData.mOutputChannel].mHlps[0].Fc == DP12_Param.DP12_FreqMin)
                mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,mMP6XSetData.mOutputChannel].mHlps[0].Enable = false;
            else
                mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,mMP6XSetData.mOutputChannel].mHlps[0].Enable = true;
            if (16 == mMP6XSetData.mOutputChannel)
            {
                specWithTune.StrLablePath = tableLang["eq_main_eq"].ToString();
                specWithTune.BMainEq = true;
            }
            else
            {
                string sTemp = "CH ";
                int pairFirstCh;
                // Rounds the zero-based channel down to an even index, then changes it to the
                // one-based first channel of the pair. For example, channel 4 and channel 5 both
                // give 5. Linked, the label is "CH 5+6". Unlinked, channel 5 alone shows "CH 6".
                pairFirstCh = ((mMP6XSetData.mOutputChannel / 2) * 2) + 1;
                if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,mMP6XSetData.mOutputChannel].bLinkPair)
                    sTemp += pairFirstCh.ToString() + "+" + (pairFirstCh + 1).ToString();
                else
                    sTemp += (mMP6XSetData.mOutputChannel + 1).ToString();

                specWithTune.StrLablePath = sTemp;
                specWithTune.BMainEq = false;
            }
            button_mp6x_EqButton[1].selected = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,mMP6XSetData.mOutputChannel].bEqBypass;
            if (bChangeEq)
                specWithTune.EqSetPassBandAndEq(mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,mMP6XSetData.mOutputChannel].mHlps, mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,mMP6XSetData.mOutputChannel].mEq);
            Func_MP6X_EqTextBoxStatus();
        }

        private void FuncGetMainEqCurve()
        {
        }

        /// <summary>
        /// Called as a band is dragged on the spectrum. During the drag only the boxes follow the
        /// pointer. The new Fc and Gain are stored, copied and sent only when endMouse is true.
        /// </summary>
        private void SpecWithTune_mp6x_FreqMove(int freq, double gain, bool endMouse)
        {
            textboxEqFreq.FreqValue = freq;
            textboxEqGain.GainValue = gain;
            textboxEqQ.QValue = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,mMP6XSetData.mOutputChannel].mEq[specWithTune.TrackIndex].Q;
            // Moving a band cancels bypass on the current channel. The display is then refreshed
            // without redrawing the curve, since the drag keeps it in motion.
            if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,mMP6XSetData.mOutputChannel].bEqBypass || button_mp6x_EqButton[1].selected)
            {
                mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,mMP6XSetData.mOutputChannel].SetEqBypass(false);
                FuncSetEqValueShowStatus(false);
            }

            if (endMouse)
            {
                // The drag frequency is narrowed to UInt16 and the gain to float before they are
                // stored.
                mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,mMP6XSetData.mOutputChannel].mEq[specWithTune.TrackIndex].Fc = (UInt16)freq;
                mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,mMP6XSetData.mOutputChannel].mEq[specWithTune.TrackIndex].Gain = (float)gain;
                Func_MP6XCopyEqDataToLinkPair(mMP6XSetData.mOutputChannel);
                Func_MP6XSendEqToDspAndMcu(mMP6XSetData.mOutputChannel);
            }
        }
        /// <summary>
        /// Copies the EQ bands and the bypass flag from a channel to its linked partner. Index 16
        /// and above, which includes the main EQ, has no partner and is left alone.
        /// </summary>
        private void Func_MP6XCopyEqDataToLinkPair(int pathIndex)
        {
            if (pathIndex >= 16)
                return;
            if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,pathIndex].bLinkPair)
            {
                int iotherpath = Func_GetOtherPath(pathIndex);
                CydeVik.StaticFunc.CopyEqs(mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,pathIndex].mEq, mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,iotherpath].mEq);
                mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,iotherpath].SetEqBypass(mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,pathIndex].bEqBypass);
            }
        }
        /// <summary>
        /// Always sends the given path. The partner is sent as well only when the index is below
        /// MP6X_Param.Max_Out_Ch and the channel is linked. Callers copy to the partner first, so
        /// both sides send the same data.
        /// </summary>
        private void Func_MP6XSendEqToDspAndMcu(int pathIndex)
        {
            DspSendEqOfOnePathConfigData(mDP12SetData.mMemory, pathIndex);
            if (pathIndex >= MP6X_Param.Max_Out_Ch)
                return;
            if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,pathIndex].bLinkPair)
            {
                int iotherpath = Func_GetOtherPath(pathIndex);
                DspSendEqOfOnePathConfigData(mDP12SetData.mMemory, iotherpath);
            }
        }
        #endregion
        #region MP6X音量条、输出分组、Mute的操作
        /// <summary>
        /// Builds the volume column, then syncs it from the model. The main slider and box come
        /// from mMainVolume, and the group view starts at 0.
        /// </summary>
        private void MP6X_CreateVolumeItem()
        {
            MP6X_NewItemOutputGroup();
            MP6X_NewItemVolumeForGroupAndAll();
            MP6X_NewItemVolumeTrackBar();
            MP6X_NewItemVolumeMute();
            MP6X_NewItemVolumeVersion();
            Func_MP6XMainVolumeStatus();
            Func_MP6XGroupVolumeShow(0, true);
        }
        /// <summary>
        /// Adds a background image and places the group box on its left and the main-volume box on
        /// its right. Both locations are relative to that image, not to the panel.
        /// </summary>
        private void MP6X_NewItemVolumeForGroupAndAll()
        {
            System.Windows.Forms.PictureBox picMP6X_VolumeBack=new System.Windows.Forms.PictureBox()
            {
                 Image=Properties.Resources.MP6X_VolumeBack,
                 SizeMode=System.Windows.Forms.PictureBoxSizeMode.Zoom,
                 Size=new System.Drawing.Size(91,22),
                 Location=new System.Drawing.Point(926,413)
            };
            picMP6X_MainPannel.Controls.Add(picMP6X_VolumeBack);

            textboxMainVolume.ForeColor = MP6X_Param.MP6X_LabelColor;
            textboxMainVolume.Font = Dp12_NewFont(MP6X_Param.MP6X_TextBoxFontSize);
            textboxMainVolume.Size = new System.Drawing.Size(40, 18);
            textboxMainVolume.Location = new System.Drawing.Point(50,2);
            textboxMainVolume.ValueEditedEndEvent+=TextBoxMp6xMainVolume_ValueEditedEndEvent;
            picMP6X_VolumeBack.Controls.Add(textboxMainVolume);
            // The main box starts at 100 percent and the group box at 0. Func_MP6XMainVolumeStatus
            // later replaces the main value with the stored volume.
            textboxMainVolume.PercentValueAll = 100;


            textboxGroupVolume.ForeColor = MP6X_Param.MP6X_LabelColor;
            textboxGroupVolume.Font = Dp12_NewFont(MP6X_Param.MP6X_TextBoxFontSize);
            textboxGroupVolume.Size = new System.Drawing.Size(40, 18);
            textboxGroupVolume.Location = new System.Drawing.Point(3, 2);
            textboxGroupVolume.ValueEditedEndEvent += TextBoxMp6xGroupVolume_ValueEditedEndEvent;
            picMP6X_VolumeBack.Controls.Add(textboxGroupVolume);
            textboxGroupVolume.MaxValue = DP12_Param.DP12_GroupGainMax;
            textboxGroupVolume.MinValue = DP12_Param.DP12_GroupGainMin;
            textboxGroupVolume.GroupValue = 0;
        }
        private void MP6X_NewItemVolumeTrackBar()
        {
            // The group slider moves in steps of 0.1 across the group gain range. The main slider
            // below works in whole percent steps from 0 to 100.
            trackBarMp6xVolGroup.MiniInter=0.1;
            trackBarMp6xVolGroup.MaxValue = DP12_Param.DP12_GroupGainMax;
            trackBarMp6xVolGroup.MinValue = DP12_Param.DP12_GroupGainMin;
            trackBarMp6xVolGroup.Size = new System.Drawing.Size(15,120);
            trackBarMp6xVolGroup.Location = new System.Drawing.Point(952,444);
            trackBarMp6xVolGroup.TrackColor = MP6X_Param.MP6X_GroupVolumeColor;
            trackBarMp6xVolGroup.TrackValueChangeEvent += TrackBarMp6xGroupVolume_ChangedEvent;
            trackBarMp6xVolGroup.trackDoubleClickEvent += GroupVolumeOnDoubleClick;
            picMP6X_MainPannel.Controls.Add(trackBarMp6xVolGroup);
            trackBarMp6xVolGroup.trackValue = 0;
            trackBarMp6xVolGroup.Enabled = true;


            trackBarMp6xVolAll.MiniInter = 1;
            trackBarMp6xVolAll.MaxValue = 100;
            trackBarMp6xVolAll.MinValue = 0;
            trackBarMp6xVolAll.Size = new System.Drawing.Size(15,120);
            trackBarMp6xVolAll.Location = new System.Drawing.Point(989,444);
            trackBarMp6xVolAll.TrackColor = MP6X_Param.MP6X_LineBarBandPassColor;
            trackBarMp6xVolAll.TrackValueChangeEvent += TrackBarMp6xAllVolume_ChangedEvent;
            trackBarMp6xVolAll.DoubleClick += TrackBarMp6xVolAll_DoubleClick;
            picMP6X_MainPannel.Controls.Add(trackBarMp6xVolAll);
            trackBarMp6xVolAll.trackValue = 100;
            
        }

        /// <summary>
        /// Double-click sets main volume back to its default and ends main mute. It then changes
        /// the gain back to a slider percent with the same linear mapping used elsewhere, and sends
        /// the run status.
        /// </summary>
        void TrackBarMp6xVolAll_DoubleClick(object sender, EventArgs e)
        {
            mDP12SetData.mMainVolume = DP12_Param.DP12_OutputGainDefault;
            Func_ExitMainMute();
            trackBarMp6xVolAll.trackValue = (int)((mDP12SetData.mMainVolume - DP12_Param.DP12_MainGainTrackMin) * 100 / (DP12_Param.DP12_MainGainTrackMax - DP12_Param.DP12_MainGainTrackMin));
            DspSendRunStatusConfigData();
        }

        /// <summary>
        /// Adds 16 channel switches in two columns of eight, 15 pixels apart starting at y 450.
        /// Indexes 0 to 7 sit at x 928 and 8 to 15 at x 938. It then adds captions marking the ends
        /// of each column, and clickable numbers 1 to 8 beside the first column.
        /// </summary>
        private void MP6X_NewItemOutputGroup()
        {
            int oriY = 450;
            int oriX = 918;
            for (int z = 0; z < 16; z++)
            {
                button_mp6x_outputGroup[z] = new CydeVik.ButtonM();
                button_mp6x_outputGroup[z].ImageNotSelected = Properties.Resources.MP6X_GraySwitch;
                button_mp6x_outputGroup[z].ImageSelected = Properties.Resources.MP6X_BlueSwitch;
                button_mp6x_outputGroup[z].ImageDisabled = Properties.Resources.MP6X_DarkSwitch;
                button_mp6x_outputGroup[z].Size = new System.Drawing.Size(8, 8);
                if (z < 8)
                    button_mp6x_outputGroup[z].Location = new System.Drawing.Point(oriX + 10, oriY + z * 15);
                else
                    button_mp6x_outputGroup[z].Location = new System.Drawing.Point(oriX + 20, oriY + (z - 8) * 15);
                // The tag holds the zero-based channel index that Button_mp6x_OutputGroup_Click
                // reads.
                button_mp6x_outputGroup[z].Tag = z.ToString();
                button_mp6x_outputGroup[z].Click+=new System.EventHandler(Button_mp6x_OutputGroup_Click);
                picMP6X_MainPannel.Controls.Add(button_mp6x_outputGroup[z]);
            }
            int[,]position ={
                                {920,435},
                                {920,565},
                                {938,435},
                                {935,565}
                            };
            // Each caption width in iforSize fits its text, which is why "16" gets the widest box.
            string[] Tostring = { "1", "8", "9", "16" };
            int[] iforSize = { 15, 15, 12, 22 };
            for (int i = 0; i < 4; i++)
            {
                System.Windows.Forms.Label lbl = new System.Windows.Forms.Label();
                lbl.ForeColor = MP6X_Param.MP6X_LabelColor;
                lbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                lbl.Location = new Point(position[i,0],position[i,1]);
                lbl.Size = new System.Drawing.Size(iforSize[i], 12);
                lbl.Text = Tostring[i];
                picMP6X_MainPannel.Controls.Add(lbl);
            }
            //鼠标键打开PATH
            for (int z = 0; z < 8; z++)
            {
                lb_mp6x_outputGroup[z] = new Label();
                lb_mp6x_outputGroup[z].Text = (z + 1).ToString();
                lb_mp6x_outputGroup[z].Size=new System.Drawing.Size(15,15);
                lb_mp6x_outputGroup[z].BackColor = Color.Transparent;
                lb_mp6x_outputGroup[z].ForeColor = MP6X_Param.MP6X_LabelColor;
                lb_mp6x_outputGroup[z].Tag = z.ToString();
                lb_mp6x_outputGroup[z].Click += new System.EventHandler(Lable_mp6x_input_Click);
                lb_mp6x_outputGroup[z].Font = Dp12_NewFont(MP6X_Param.MP6X_LabelNumSize);
                // Each number label is raised 3 pixels so its text lines up with the switch in the
                // same row.
                lb_mp6x_outputGroup[z].Location = new Point(oriX, oriY + z * 15 - 3);
                lb_mp6x_outputGroup[z].Click += new System.EventHandler(Lb_mp6x_OutputGroup_Click);
                picMP6X_MainPannel.Controls.Add(lb_mp6x_outputGroup[z]);
            }
        }
        private void MP6X_NewItemVolumeMute()
        {
            button_mp6x_mute.ImageNotSelected = Properties.Resources.MP6X_NotMute;
            button_mp6x_mute.ImageSelected = Properties.Resources.MP6X_Mute;
            button_mp6x_mute.Size = new System.Drawing.Size(82, 17);
            button_mp6x_mute.Location = new System.Drawing.Point(931, 605);
            button_mp6x_mute.Click += new System.EventHandler(Button_mp6x_Mute_Click);
            picMP6X_MainPannel.Controls.Add(button_mp6x_mute);
            // Sets the mute button from the stored mute flag right after creating it.
            MP6X_FuncChangeMuteStatus();
        }
        private void MP6X_NewItemVolumeVersion()
        {
            lb_soft_version.Size = new System.Drawing.Size(60, 20);
            lb_soft_version.Location = new System.Drawing.Point(960, 625);
            lb_soft_version.ForeColor = MP6X_Param.MP6X_LabelColor;
            lb_soft_version.Text = mDifferentUi.mProductVersion;
            picMP6X_MainPannel.Controls.Add(lb_soft_version);
        }
        /// <summary>
        /// Shows the product name and firmware version when USB is open, and clears the label
        /// otherwise. Each of the five mProductName words holds four characters, low byte first.
        /// Reading stops at the first zero byte, so the name is at most 20 characters.
        /// </summary>
        private void FuncSetHardWareName()
        {

            if (usbIntr.CheckUsbOpened())
            {
                string sTemp = "";
                bool bEndTra = false;
                for (int z = 0; z < 5; z++)
                {
                    for (int c = 0; c < 4; c++)
                    {
                        char cTemp=(char)(mProductDetailGot.mProductName[z] >> (8 * c)&0xff);
                        if (cTemp == 0)
                        {
                            bEndTra = true;
                            break;
                        }
                        else
                            sTemp += cTemp;
                    }
                    if (bEndTra)
                        break;

                }

                // The high 16 bits of productVersion are the major number and the low 16 bits the
                // minor number. For example, 0x00020005 shows as "2.5".
                lb_FirmwareVersion.Text = sTemp + "  " + tableLang["top_firmware"].ToString() + (mProductDetailGot.productVersion >> 16).ToString() + "." + (mProductDetailGot.productVersion & 0xffff).ToString();
            }
            else
                lb_FirmwareVersion.Text = "";

        }




        /// <summary>
        /// Turns an edited main-volume percent into gain with gain = Min + (Max − Min) × percent /
        /// 100. With a range of 0 to 60, 50 percent gives 30. It keeps the slider in step and ends
        /// main mute.
        /// </summary>
        private void TextBoxMp6xMainVolume_ValueEditedEndEvent(object sender, int valueAll, bool sendToDsp)
        {
            trackBarMp6xVolAll.trackValue = valueAll;
            mDP12SetData.mMainVolume = ((DP12_Param.DP12_MainGainTrackMax - DP12_Param.DP12_MainGainTrackMin) * valueAll / 100) + DP12_Param.DP12_MainGainTrackMin;
            Func_ExitMainMute();
            if(sendToDsp)
                DspSendRunStatusConfigData();
        }
        /// <summary>
        /// An edited group value moves the group slider and redraws the group view. It is sent to
        /// the DSP only when the box asks for it.
        /// </summary>
        private void TextBoxMp6xGroupVolume_ValueEditedEndEvent(object sender, double valueGroup, bool sendToDsp)
        {
            trackBarMp6xVolGroup.trackValue = valueGroup;
            Func_MP6XGroupVolumeShow(valueGroup, true);
            if(sendToDsp)
                DspSendGroupVolumeCmd();
        }


        /// <summary>
        /// Slider moves update the group box and view right away. The group command is sent only
        /// when the mouse is released, to limit DSP traffic during a drag.
        /// </summary>
        private void TrackBarMp6xGroupVolume_ChangedEvent(object sender, double value, bool mouseEnd)
        {
            textboxGroupVolume.GroupValue = value;
            Func_MP6XGroupVolumeShow(value, false);
            if(mouseEnd)
                DspSendGroupVolumeCmd();
        }
        private void GroupVolumeOnDoubleClick(object sender)
        {
            Func_MP6XGroupVolumeShow(0, true);
        }
        /// <summary>
        /// Uses the same percent-to-gain mapping as the main-volume box, and sends the run status
        /// only when the drag ends.
        /// </summary>
        private void TrackBarMp6xAllVolume_ChangedEvent(object sender, double value, bool mouseEnd)
        {
            textboxMainVolume.PercentValueAll = (int)value;
            mDP12SetData.mMainVolume = ((DP12_Param.DP12_MainGainTrackMax - DP12_Param.DP12_MainGainTrackMin) * value / 100) + DP12_Param.DP12_MainGainTrackMin;
            Func_ExitMainMute();
            if(mouseEnd)
                DspSendRunStatusConfigData();
        }
        private void Button_mp6x_Mute_Click(object sender, System.EventArgs e)
        {
            MainMuteFunction();
        }
        /// <summary>
        /// Focus moves to the group slider after the click, so later keyboard input goes there and
        /// not to the small switch.
        /// </summary>
        private void Button_mp6x_OutputGroup_Click(object sender, System.EventArgs e)
        {
            CydeVik.ButtonM button = (CydeVik.ButtonM)sender;
            int ichannel = Convert.ToInt32(button.Tag.ToString());
            Func_DoGroupClikeEvent(ichannel);
            trackBarMp6xVolGroup.Focus();
        }
        private void Lb_mp6x_OutputGroup_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Label label = (System.Windows.Forms.Label)sender;
            int iwhichSec;
            iwhichSec = Convert.ToInt32(label.Tag.ToString());
            Func_DoGroupClikeEvent(iwhichSec);
        }
        /// <summary>
        /// Toggles whether the channel belongs to the volume group, resets the group view at 0,
        /// then sends the new group setting to the DSP.
        /// </summary>
        private void Func_DoGroupClikeEvent(int pathIndex)
        {
            mMP6XSetData.mOutVolumeGroup[pathIndex] = !mMP6XSetData.mOutVolumeGroup[pathIndex];
            Func_MP6XGroupVolumeShow(0, true);
            DspSendGroupVolumeCmd();
        }
        private void MP6X_FuncChangeMuteStatus()
        {
            button_mp6x_mute.selected = mDP12SetData.mMainMute;
        }
        /// <summary>
        /// This is the inverse of the percent-to-gain mapping. For example, gain 30 on a 0 to 60
        /// range gives 50. The cast to int drops any fraction, and the result sets both the slider
        /// and the box.
        /// </summary>
        private void Func_MP6XMainVolumeStatus()
        {
            int percent=(int)((mDP12SetData.mMainVolume - DP12_Param.DP12_MainGainTrackMin) * 100 / (DP12_Param.DP12_MainGainTrackMax - DP12_Param.DP12_MainGainTrackMin));
            trackBarMp6xVolAll.trackValue = percent;
            textboxMainVolume.PercentValueAll = percent;
            
        }

        #endregion
    }
}

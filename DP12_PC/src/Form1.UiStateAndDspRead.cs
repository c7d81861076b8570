/*
 * Keeps the output-channel, source and memory controls of the main form in step with the connected
 * DSP, and drives the timed reads and writes that fetch its product details. Group-volume display
 * reads the selected outputs' gains through Func_MP6XOutGroupSelected, clamps the group offset so
 * no selected output leaves the gain track range, and maps each real path to its on-screen slot.
 * The enable and disable routines rely on mProductDetailGot only while usbIntr reports the port
 * open; offline they enable the hardware-dependent controls. A read or write starts in
 * FuncDoThingWithProcessing, which arms a one-shot timer whose ID picks the routine, run back on
 * the UI thread through BeginInvoke. Replies are polled under GlobalParam.mutexReadDSPNew and
 * routed to a parser by their command index.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO.Ports; //usb

using System.Threading;
using System.Windows.Forms.VisualStyles;

using DP12_PC.Properties;

using CydeVik;

namespace DP12_PC
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// type for reply
        /// </summary>
        enum EnumReturnReadMcu
        {
            // did nothing
            ReadMcu_NoneDo,
            // read successfully
            ReadMcu_Success,
            // read successfully, but need to write
            ReadMcu_OkButNeedWrite,
            // usb fail
            ReadMcu_Fail,
            // need refactory
            ReadMcu_Refactory,
            // cancle
            ReadMcu_Cancle,
            /// <summary>
            /// The device answered in upgrade mode; ReadFromMcuUseUsbStatusBar only switches the
            /// status bar to USB_UpgradeConnect for this value.
            /// </summary>
            ReadMcu_UpgradeConnecting
        };

        /// <summary>
        /// Shows the group volume and masks the level bar of each selected output with that
        /// output's own gain plus the clamped group offset. Passing false for bChangeTrackValue
        /// updates the text box but leaves the track bar position untouched.
        /// </summary>
        private void Func_MP6XGroupVolumeShow(double groupGain, bool bChangeTrackValue)
        {
            double outBiggetGain;
            double outSmallestGain;
            // only calculate showing path
            int pathSelectedCount = Func_MP6XOutGroupSelected(out outBiggetGain, out outSmallestGain);
            // The group controls are usable only when at least one group member lies within the
            // counted paths.
            bool bmShowWarmEnable = pathSelectedCount > 0;

            // set the selected status
            for (int i = 0; i < 16; i++)
            {
                // The group buttons mirror mOutVolumeGroup for all 16 paths, including those not
                // on the current page.
                button_mp6x_outputGroup[i].selected = mMP6XSetData.mOutVolumeGroup[i];
            }

            // set group gain
            textboxGroupVolume.SetEnable = bmShowWarmEnable;
            trackBarMp6xVolGroup.Enabled = bmShowWarmEnable;
            if (bmShowWarmEnable)
            {
                textboxGroupVolume.GroupValue = groupGain;
                if (bChangeTrackValue)
                    trackBarMp6xVolGroup.trackValue = groupGain;
            }


            // Clamp example: with a track maximum of M, a largest selected gain of M-4 and a group
            // gain of +6, actGain becomes 4 and the warning lights. With nothing selected, the
            // sentinels -500 and 500 keep both tests false unless groupGain lies more than 500
            // beyond the range.
            double actGain = groupGain;
            if ((outBiggetGain + groupGain) > DP12_Param.DP12_OutputGainTrackMax)
            {
                // 如果加上group的值会超过最大值则要集体下调值
                actGain = DP12_Param.DP12_OutputGainTrackMax - outBiggetGain;
                trackBarMp6xVolGroup.OverWarm = true;
            }
            else if ((outSmallestGain + groupGain) < DP12_Param.DP12_OutputGainTrackMin)
            {
                actGain = DP12_Param.DP12_OutputGainTrackMin - outSmallestGain;
                trackBarMp6xVolGroup.OverWarm = true;
            }
            else
                trackBarMp6xVolGroup.OverWarm = false;
            // The clamped offset is what gets stored for the current memory, so the text box can
            // show groupGain while the stored value is smaller.
            mMP6XSetData.mGroupVolume[mDP12SetData.mMemory] = actGain;

            // Only paths on the current page are drawn: base 0 handles paths 0-7 and base 8
            // handles 8-15. Any other base value lets all 16 through.
            for (int i = 0; i < 16; i++)
            {
                // work with 16 ch
                if (mMP6XSetData.mPath8And16Base == 0 && i >= 8)
                    continue;
                if (mMP6XSetData.mPath8And16Base == 8 && i < 8)
                    continue;
                // For example, with base 8, real path 11 lands in slot 3.
                int showPath = Func_RealPath2ShowPath(i);
                // select in group
                if (mMP6XSetData.mOutVolumeGroup[i])
                {
                    double showGain = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, i].mGain + actGain;

                    // The mask runs from the track minimum up to the combined gain. An output
                    // outside the group collapses to the minimum in the else branch.
                    lbvVolume[showPath].SetMaskValue(DP12_Param.DP12_OutputGainTrackMin, showGain);

                    // The warning checks the requested groupGain, not actGain, so a zero group
                    // gain never flags an output even at 0 dB or above.
                    if (showGain >= 0f && groupGain != 0f)
                        lbvVolume[showPath].OverWarm = true;
                    else
                        lbvVolume[showPath].OverWarm = false;

                }
                else
                    lbvVolume[showPath].SetMaskValue(DP12_Param.DP12_OutputGainTrackMin, DP12_Param.DP12_OutputGainTrackMin);

            }

        }

        /// <summary>
        /// Counts group members among the first N paths and returns the highest and lowest gain
        /// they hold in the current memory. N is 16 offline; when connected it is the product's
        /// output count, capped at 16. When the count is zero, the outputs stay at the -500 and 500
        /// sentinels.
        /// </summary>
        private int Func_MP6XOutGroupSelected(out double biggestGain, out double smallestGain)
        {

            int selectedCount = 0;
            double bigGain = -500;
            double smallGain = 500;

            //先得到实际路数
            int showPathCount = 16;
            //usb ready 以后才读出路数
            if (usbIntr != null && usbIntr.CheckUsbOpened())
            {
                showPathCount = mProductDetailGot.mProductOutPathCount > 16 ? 16 : mProductDetailGot.mProductOutPathCount;
            }

            for (int i = 0; i < showPathCount; i++)
            {
                if (mMP6XSetData.mOutVolumeGroup[i])
                {
                    selectedCount++;
                    if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, i].mGain > bigGain)
                    {
                        bigGain = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, i].mGain;
                    }
                    if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, i].mGain < smallGain)
                    {
                        smallGain = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, i].mGain;
                    }
                }
            }
            biggestGain = bigGain;
            smallestGain = smallGain;
            return selectedCount;
        }

        /// <summary>
        /// Reloads every caption from tableLang, so every key looked up here is expected to be
        /// present. It also rebuilds the crossover combo items and then restores their selection
        /// from the current memory.
        /// </summary>
        private void FuncMP6XRefreshLanguage()
        {
            FuncMP6XMixRefreshLanguage();
            FuncMP6XEqViewRefreshLanguage();

            #region 刷新控件字段
            //通用
            String[] StringUnit;
            // The order of the keys must match the button indexes 0-3.
            StringUnit = new String[] {tableLang["main_switch_1_8"].ToString(),
                                         tableLang["main_switch_9_16"].ToString(),
                                         tableLang["main_switch_mixconfig"].ToString(),
                                         tableLang["main_switch_eq_view"].ToString()};
            for (int i = 0; i < 4; i++)
                button_mp6x_main_switch[i].TextButton = StringUnit[i];

            lb_mp6xbottom[0].Text = tableLang["source"].ToString();
            lb_mp6xbottom[1].Text = tableLang["memory"].ToString();
            lb_mp6xbottom[2].Text = tableLang["group_vol"].ToString();
            lb_mp6xbottom[3].Text = tableLang["main_vol"].ToString();

            usbShow.StrOffLine = tableLang["dsp_offline_status"].ToString();
            usbShow.StrProductName = tableLang["dsp_connected_status"].ToString();
            usbShow.StrReading = tableLang["dsp_reading"].ToString();
            usbShow.StrFirmwareLable = tableLang["dsp_firmware_version"].ToString();
            usbShow.StrUpgradeMode = tableLang["dsp_upgrade_mode"].ToString();

            // source

            String[] StringInputSource;
            StringInputSource = new String[] { tableLang["source_hi_level"].ToString(),
                                               tableLang["source_low_level"].ToString(),
                                               tableLang["source_aux"].ToString(),
                                               tableLang["source_optic"].ToString(),
                                               tableLang["source_bluetooth"].ToString(),
                                               tableLang["source_usb_store"].ToString() };
            for (int i = 0; i < 6; i++)
                button_mp6x_source[i].TextButton = StringInputSource[i];

            String[] StringMemorySelect;

            // Each memory label is the same localized text followed by the digits 1 to 4.
            StringMemorySelect = new String[] { tableLang["memory_set_button"].ToString() + "1",
                                               tableLang["memory_set_button"].ToString() + "2",
                                               tableLang["memory_set_button"].ToString() + "3",
                                               tableLang["memory_set_button"].ToString() + "4" };
            for (int i = 0; i < 4; i++)
                button_mp6x_memory[i].TextButton = StringMemorySelect[i];

            String[] StringOutputPath;
            StringOutputPath = new String[] { tableLang["top_output"].ToString(),
                                               tableLang["top_input_mix"].ToString(),
                                               tableLang["top_output_level"].ToString(),
                                               tableLang["top_lowfreq"].ToString(),
                                               tableLang["top_highfreq"].ToString(),
                                               tableLang["top_delay"].ToString() };
            for (int i = 0; i < 6; i++)
                lb_mp6x_TopLable[i].Text = StringOutputPath[i];

            //均衡器
            String[] StringEqButtonName;
            StringEqButtonName = new String[] { tableLang["eq_main_eq"].ToString(),
                                               tableLang["eq_bypass"].ToString(),
                                               tableLang["eq_reset"].ToString(),
                                               tableLang["eq_10band"].ToString(),
                                               tableLang["eq_31band"].ToString() };
            for (int i = 0; i < 5; i++)
                button_mp6x_EqButton[i].TextButton = StringEqButtonName[i];


            // The spectrum label is reset only while the selected channel is Max_Out_Ch.
            if (MP6X_Param.Max_Out_Ch == mMP6XSetData.mOutputChannel)
                specWithTune.StrLablePath = tableLang["eq_main_eq"].ToString();


            String[] crossoverType = new String[]{ tableLang["crossover_buttworth"].ToString(),
                                                   tableLang["crossover_linkwitz"].ToString() };

            // Setting the items can drop the current choice, so SelectedIndex is set again from
            // the filter type of the real path behind each shown slot, for both filter slots j.
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    cbFreqType[i, j].SetComboBoxItem(crossoverType);
                    cbFreqType[i, j].SelectedIndex = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, Func_ShowPath2RealPath(i)].mHlps[j].filterType;
                }
            }

            int iShowGet = 0;
            // The context menu must have no more items than the two crossover names, because the
            // index runs straight into crossoverType.
            foreach (ToolStripMenuItem item in contextMenuStripFilterType.Items)
            {
                item.Text = crossoverType[iShowGet++];
            }

            // 重新显示硬件名称
            FuncSetHardWareName();
            // 刷新工具条
            FuncSetToolStripMenuShow();

            #endregion
        }

        /// <summary>
        /// Offline, the EQ editor stays usable. When connected, it is enabled only for a channel
        /// below the product's output count or for channel 16 exactly.
        /// </summary>
        private void Func_SetCurrentFreqSpectrumEnableOrDisable()
        {
            // 只要连接上就可以了
            if (usbIntr.CheckUsbOpened())
            {
                // 如果当前为有效通道
                if (mMP6XSetData.mOutputChannel < mProductDetailGot.mProductOutPathCount || mMP6XSetData.mOutputChannel == 16)
                {
                    specWithTune.Enabled = textboxEqFreq.SetEnable = textboxEqGain.SetEnable = textboxEqQ.Enabled = true;
                }
                // 无效通道的话
                else
                {
                    specWithTune.Enabled = textboxEqFreq.SetEnable = textboxEqGain.SetEnable = textboxEqQ.Enabled = false;
                }
            }
            else
            {
                specWithTune.Enabled = textboxEqFreq.SetEnable = textboxEqGain.SetEnable = textboxEqQ.Enabled = true;
            }
        }

        /// <summary>
        /// Sets the enable state of one page of output controls. A slot is live offline, and when
        /// connected only if its real path exists on the product.
        /// </summary>
        private void Func_SetOutPathItemEnableOrDisable()
        {
            for (int showIndex = 0; showIndex < MP6X_Param.Max_Out_Ch_By_Page; showIndex++)
            {
                bool enable = true;
                // 打开有效性识别
                if (usbIntr.CheckUsbOpened())
                    enable = Func_ShowPath2RealPath(showIndex) < mProductDetailGot.mProductOutPathCount ? true : false;
                // 组延时在其列
                bool enableDelay = button_mp6x_delayByPass.selected & enable;

                button_mp6x_output[showIndex].Enabled = enable;

                // One pair control serves two adjacent slots, so slots 2k and 2k+1 both write
                // glPair[k]. The later slot's state wins.
                glPair[showIndex / 2].Enabled = enable;

                button_mp6x_outputMute[showIndex].Enabled = enable;

                textBoxOutLevel[showIndex].SetEnable = enable;

                lb_mp6x_outputGroup[showIndex].Enabled = enable;

                cbFreqType[showIndex, 0].SetEnable = cbFreqType[showIndex, 1].SetEnable =
                                                           cbFreqOrder[showIndex, 0].SetEnable =
                                                           cbFreqOrder[showIndex, 1].SetEnable =
                                                           textBoxFreqLow[showIndex].SetEnable =
                                                           textBoxFreqHigh[showIndex].SetEnable =
                                                           button_mp6x_180Revert[showIndex].Enabled =
                                                           button_mp6x_outAddSub[showIndex, 0].Enabled =
                                                           button_mp6x_outAddSub[showIndex, 1].Enabled =
                                                           button_mp6x_freqAddSub[showIndex, 0].Enabled =
                                                           button_mp6x_freqAddSub[showIndex, 1].Enabled =
                                                           button_mp6x_freqAddSub[showIndex, 2].Enabled =
                                                           button_mp6x_freqAddSub[showIndex, 3].Enabled =
                                                           enable;
                textBoxDelay[showIndex].SetEnable = enableDelay;

                button_mp6x_delayAddSub[showIndex, 0].Enabled =
                    button_mp6x_delayAddSub[showIndex, 1].Enabled = enableDelay;
                button_mp6x_delayGroup[showIndex].Enabled = enableDelay;
            }

            //当前通道显示
            Func_SetCurrentFreqSpectrumEnableOrDisable();
        }
        // 设置子项失效
        private void Func_SetItemEnableOrDisable()
        {
            // The mix and EQ visibility helpers run first, then the per-path states, then the
            // source and memory buttons below, whose later loops override earlier Enabled values.
            Func_Mix_HiLow_InputShowOrHide();
            Func_Mix_HiLow_OutputShowOrHide();
            Func_Mix_AuxOptBt_OutputShowOrHide();
            Func_MP6X_Mix_SourceShowOrHide();
            Func_EqView_ShowOrHide();


            Func_SetOutPathItemEnableOrDisable();

            // When connected, the product details decide which group buttons, source buttons and
            // page switch are available.
            if (usbIntr.CheckUsbOpened())
            {
                //组调整
                for (int index = 0; index < 16; index++)
                {
                    // Group buttons beyond the product's output count are disabled.
                    bool bShow = index < mProductDetailGot.mProductOutPathCount ? true : false;
                    button_mp6x_outputGroup[index].Enabled = bShow;
                }

                //source
                button_mp6x_source[0].Enabled = button_mp6x_sourceHook[0].Enabled = ((mProductDetailGot.mProductInputSource & 0x01) > 0 ? true : false);
                // Bits 0-5 of mProductInputSource map to source buttons 0-5. For example, 0x05
                // enables only sources 0 and 2.
                button_mp6x_source[1].Enabled = button_mp6x_sourceHook[1].Enabled = ((mProductDetailGot.mProductInputSource & 0x02) > 0 ? true : false);
                button_mp6x_source[2].Enabled = button_mp6x_sourceHook[2].Enabled = ((mProductDetailGot.mProductInputSource & 0x04) > 0 ? true : false);
                button_mp6x_source[3].Enabled = button_mp6x_sourceHook[3].Enabled = ((mProductDetailGot.mProductInputSource & 0x08) > 0 ? true : false);
                button_mp6x_source[4].Enabled = button_mp6x_sourceHook[4].Enabled = ((mProductDetailGot.mProductInputSource & 0x10) > 0 ? true : false);
                button_mp6x_source[5].Enabled = button_mp6x_sourceHook[5].Enabled = ((mProductDetailGot.mProductInputSource & 0x20) > 0 ? true : false);

                // 如果不支持16通道的话，16通道按钮无效
                if (mProductDetailGot.mProductOutPathCount <= MP6X_Param.Max_Out_Ch_By_Page)
                    button_mp6x_main_switch[1].Enabled = false;

            }
            else
            {
                for (int index = 0; index < 16; index++)
                {
                    button_mp6x_outputGroup[index].Enabled = true;
                }
                for (int index = 0; index < 6; index++)
                {
                    button_mp6x_source[index].Enabled = true;
                    button_mp6x_sourceHook[index].Enabled = true;
                }
                button_mp6x_main_switch[1].Enabled = true;

                // Offline, all six source bits are set so the loop below depends only on the user
                // mask.
                mProductDetailGot.mProductInputSource = 0x3f;
            }

            // A source button ends up enabled only when both the user mask and the product mask
            // have its bit set. For example, a user mask of 0x03 with a product mask of 0x02
            // leaves only source 1. This overrides the Enabled value set just above for
            // button_mp6x_source, while the hook buttons keep their earlier enable state.
            for (int index = 0; index < 6; index++)
            {
                bool enable = (mDP12SetData.mbUserMaskSource & (1 << index)) == 0 ? false : true;
                enable = enable && ((mProductDetailGot.mProductInputSource & (1 << index)) == 0 ? false : true);
                button_mp6x_sourceHook[index].selected = enable;
                button_mp6x_source[index].Enabled = enable;
            }

            // Memory buttons follow the user mask alone, with bits 0-3 for memories 1-4.
            for (int index = 0; index < 4; index++)
            {
                bool enable = (mDP12SetData.mbUserMaskMemory & (1 << index)) == 0 ? false : true;
                button_mp6x_memoryHook[index].selected = enable;
                button_mp6x_memory[index].Enabled = enable;
            }
        }

        /// <summary>
        /// Zeroes the level meter of each slot on the page.
        /// </summary>
        private void FUnc_SetPathVolumeGray()
        {
            for (int index = 0; index < MP6X_Param.Max_Out_Ch_By_Page; index++)
            {
                pvOutVolume[index].CurrentLevel = 0;
            }
        }


        /// <summary>
        /// Packs the link-pair and delay-group flags of all four memories into 32 bytes and sends
        /// them as config command 5. Each memory gives a 16-bit mask where bit n is path n. Pair
        /// masks fill words 0-3 and delay masks fill words 4-7, each stored low byte first. For
        /// example, memory 0 with paths 0 and 1 paired gives val[0]=0x3, so configData[0]=0x03 and
        /// bytes 1-3 are 0. The send result is ignored.
        /// </summary>
        private void Func_SendPairAndDelayGroupToDsp()
        {
            // every memory takes uint, 4byte
            uint[] val = new uint[8];
            // the byte array which is sent
            byte[] configData = new byte[32];

            for (int index = 0; index < 16; index++)
                configData[index] = 0;

            // get value to send from mDp12OutputSet and mDelayGroup
            for (int memIndex = 0; memIndex < 4; memIndex++)
            {
                uint tVal = 0;
                uint tVal2 = 0;
                for (int pathIndex = 0; pathIndex < 16; pathIndex++)
                {
                    tVal |= (uint)(mDP12SetData.mDp12OutputSet[memIndex, pathIndex].bLinkPair ? 1 : 0) << pathIndex;
                    tVal2 |= (uint)(mMP6XSetData.mDelayGroup[memIndex, pathIndex] ? 1 : 0) << pathIndex;
                }
                val[memIndex] = tVal;
                val[4 + memIndex] = tVal2;
            }
            // transfer unit to byte
            for (int index = 0; index < 8; index++)
            {
                configData[index * 4 + 0] = (byte)(val[index] & 0xff);
                configData[index * 4 + 1] = (byte)((val[index] >> 8) & 0xff);
                configData[index * 4 + 2] = (byte)((val[index] >> 16) & 0xff);
                configData[index * 4 + 3] = (byte)((val[index] >> 24) & 0xff);
            }
            // send to dsp
            if (DspSendConfigCmd(5, 0, 0, 0, configData))
            {
            }
        }

        // 定时读取 参数
        private void TimerRefreshVolumeCallback(System.Object sender, EventArgs e)
        {
            // Holds mutexReadDSPVolume while copying so that other code taking the same mutex
            // cannot change mCmdDataVolume mid-read.
            GlobalParam.mutexReadDSPVolume.WaitOne();
            if (usbIntr.bmVolumeGot)
            {
                for (int index = 0; index < 6; index++)
                {
                    // Each of the six meters takes 4 bytes with byte 0 most significant. Bytes 12
                    // 34 56 78 give 0x12345678 before DspDataTrans.CalcQ8_24DecimalOfHex converts
                    // the word.
                    uint tempHex = (uint)(usbIntr.mCmdDataVolume[index * 4 + 0] << 24) | (uint)(usbIntr.mCmdDataVolume[index * 4 + 1] << 16) | (uint)(usbIntr.mCmdDataVolume[index * 4 + 2] << 8) | usbIntr.mCmdDataVolume[index * 4 + 3];
                    double value = DspDataTrans.CalcQ8_24DecimalOfHex(tempHex);
                    pvOutVolume[index].CurrentLevel = value;
                }
                // Clearing the flag makes each volume reply update the meters only once.
                usbIntr.bmVolumeGot = false;
            }

            GlobalParam.mutexReadDSPVolume.ReleaseMutex();
        }

        /// <summary>
        /// 将相对Form的点位置转换为相对于屏幕的位置   
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private Point Func_PointToScreen(Point p)
        {
            // When maximized, form coordinates are scaled by screenRatio and shifted right by
            // mMaxLeftShift before conversion. For example, a ratio of 1.5 and a shift of 100 turn
            // (40,20) into (160,30).
            Point newPoint = p;
            if (WindowState == FormWindowState.Maximized)
            {
                newPoint.X = (int)(newPoint.X * screenRatio) + mMaxLeftShift;
                newPoint.Y = (int)(newPoint.Y * screenRatio);
            }

            return this.PointToScreen(newPoint);
        }
        // 显示contextmenu
        private void Func_contextMenuShow(ComboBoxContextMenuStrip cboxCms, Point p, int comboBoxWidth)
        {
            // Uses the same maximized scaling as Func_PointToScreen, and also scales the menu
            // width so it matches the scaled combo box.
            if (WindowState == FormWindowState.Maximized)
            {
                p.X = (int)(p.X * screenRatio) + mMaxLeftShift;
                p.Y = (int)(p.Y * screenRatio);
                cboxCms.Width = (int)(comboBoxWidth * screenRatio);
            }
            else
                cboxCms.Width = comboBoxWidth;

            Point _p = this.PointToScreen(p);
            cboxCms.Show(_p);
        }
        // 从本通道得到混音的通道
        private int Func_GetOtherPath(int inPath)
        {
            // Returns the partner of a stereo pair: an even index gains 1 and an odd index loses
            // 1, so 4 gives 5 and 7 gives 6. Indexes of 16 and above are returned unchanged.
            if (inPath >= 16)
                return inPath;

            int desPath = inPath;
            if (inPath % 2 == 0)
                desPath++;
            else
                desPath--;
            return desPath;
        }

        /// <summary>
        /// 实际的path转换成显示用的path
        /// </summary>
        /// <param name="realPathIndex"></param>
        /// <returns></returns>
        private int Func_RealPath2ShowPath(int realPathIndex)
        {
            // if the index is the stereo path
            if (realPathIndex >= MP6X_Param.Max_Out_Ch)
                return realPathIndex;

            // this is not stereo path
            // if the index is in page 2
            if (realPathIndex >= MP6X_Param.Max_Out_Ch_By_Page)
                return realPathIndex - mMP6XSetData.mPath8And16Base;
            // else the index is in page 1
            else
                return realPathIndex;

        }

        /// <summary>
        /// 显示用的path转换成实际的path
        /// </summary>
        /// <param name="showPathIndex"></param>
        /// <returns></returns>
        private int Func_ShowPath2RealPath(int showPathIndex)
        {
            // if the index is the stereo path
            if (showPathIndex >= MP6X_Param.Max_Out_Ch_By_Page && showPathIndex < MP6X_Param.Max_Out_Ch)
                return MP6X_Param.Max_Out_Ch;

            // Slots from the page size up to Max_Out_Ch all map to Max_Out_Ch, and Max_Out_Ch maps
            // to itself. Every other slot gets the page base added, so with base 8, slot 2 becomes
            // path 10.
            if (showPathIndex == MP6X_Param.Max_Out_Ch)
                return showPathIndex;

            // this is not stereo path
            return showPathIndex + mMP6XSetData.mPath8And16Base;

        }

        #region MuteStatus
        //退出静音
        private void Func_ExitMainMute()
        {
            // The flag is cleared first because MP6X_FuncChangeMuteStatus applies the current mute
            // state.
            mDP12SetData.mMainMute = false;
            MP6X_FuncChangeMuteStatus();
        }
        #endregion

        #region 得到一个数的log值，然后乘以1000
        private int FreqGetLogFreqMul1000(int inFreq)
        {
            // Truncates log10 times 1000: 1000 Hz gives 3000 and 20 Hz gives 1301.
            return (int)((double)System.Math.Log10(inFreq) * 1000);
        }
        #endregion

        #region 读取Dsp中固定信息
        // 和Dsp通讯解析
        public void Func_GetUsbDspCmdData(byte[] headData, byte[] cmdData)
        {
            StructTransHead stCmdCatch = (StructTransHead)BytesToStuct(headData, typeof(StructTransHead));
        }

        // 等待Dsp发放指令信
        private Boolean WaitDspSendBackCmd(byte backCmd)
        {
            Boolean bmDspSendStatus = false;
            // Polls roughly every 5 ms until a reply arrives, the port closes or the ClassTimeOut
            // built with 3000 expires. The latter two return false.
            ClassTimeOut timeOut = new ClassTimeOut(3000f);
            while (true)
            {
                // 超时或usb已断开，跳出
                if (!usbIntr.CheckUsbOpened())
                    return false;
                if (timeOut.IfTimeOut())
                {
                    return false;
                }

                // 锁定
                GlobalParam.mutexReadDSPNew.WaitOne();

                // 读收到读数据
                if (usbIntr.bmCmdGot)
                {
                    // Once any reply is flagged, the method returns after this one check. A reply
                    // whose cmdIndex differs from backCmd yields false rather than further
                    // waiting.
                    StructTransHead stCmd = (StructTransHead)BytesToStuct(usbIntr.mCmdHeadToBeRead,
                       typeof(StructTransHead));

                    // 是否需要等待的返回指令
                    if (stCmd.cmdIndex == backCmd)
                    {
                        // The command index picks the parser, and the parser's result becomes the
                        // return value. Indexes other than 1-6 also give false.
                        if (stCmd.cmdIndex == 1)
                        {
                            bmDspSendStatus = UseBaseDspData(usbIntr.mCmdDataToBeRead);
                        }
                        else if (stCmd.cmdIndex == 2)
                        {
                            bmDspSendStatus = UseMainStatusDspData(usbIntr.mCmdDataToBeRead);
                        }
                        else if (stCmd.cmdIndex == 3)
                        {
                            bmDspSendStatus = UseEqAndPassBandData(stCmd, usbIntr.mCmdDataToBeRead);
                        }
                        else if (stCmd.cmdIndex == 6)
                        {
                            bmDspSendStatus = UseFluxEqAndPassBandData(stCmd, usbIntr.mCmdDataToBeRead);
                        }
                        else if (stCmd.cmdIndex == 4) // 得到MCU产品参数
                        {
                            bmDspSendStatus = UseProductDeteilData(stCmd, usbIntr.mCmdDataToBeRead);
                        }
                        else if (stCmd.cmdIndex == 5) // Mcu返回参数
                        {
                            bmDspSendStatus = UseGotMcuDetailData(stCmd, usbIntr.mCmdDataToBeRead);
                        }
                    }
                    // 解锁
                    GlobalParam.mutexReadDSPNew.ReleaseMutex();
                    return bmDspSendStatus;
                }

                // 解锁
                GlobalParam.mutexReadDSPNew.ReleaseMutex();

                Thread.Sleep(5);
            }

        }

        // 读取Dsp状态
        public bool ReadMcuProductDataFromMcu()
        {
            // Sends request 4 and then waits for the reply with the same index, which
            // UseProductDeteilData handles. Either step failing gives false.
            if (!ReadDspDataSendCmd(4, 0, 0, 0))
            {
                return false;
            }

            if (!WaitDspSendBackCmd(4))
                return false;
            return true;
        }
        // 返回MCu 状态
        public StructProductDetail ReadProductDetail()
        {
            return mProductDetailGot;
        }
        #endregion


        #region 与硬件处理中的读写有关
        #region 延时正务
        /// <summary>
        /// Runs on the timer thread, so the UI work is queued to the form's thread with
        /// BeginInvoke.
        /// </summary>
        private void DelayReadTimeOut(Object source, System.Timers.ElapsedEventArgs e)
        {
            // usb probe work, 非主线程更新UI
            this.BeginInvoke(new DelayOverHandler(DelayOver));
        }
        private void DelayOver()
        {
            // Does nothing once the window is no longer open.
            if (bWindowOpen == false)
                return;

            FuncDoThingWithProcessing(ProcessID.ProcessID_ReadDsp);
        }
        #endregion
        #region 进度条
        /// <summary>
        /// Returns false when disconnected, or when a read is asked for while the read error count
        /// is nonzero. A read keeps the progress dialog hidden, while both writes show it. Each
        /// process has its own maximum progress value.
        /// </summary>
        private Boolean FuncDoThingWithProcessing(ProcessID inId)
        {
            // 再在这里判断usb是否开通的话，如果usb还刚刚开通的话，会有bug出现
            if (!usbIntr.CheckUsbOpened())
                return false;

            //进度条参数设定
            processingDialog.StartPosition = FormStartPosition.CenterScreen;

            // 设定弹出对话框
            if (inId == ProcessID.ProcessID_ReadDsp)
            {
                if (bmReadDspConfigProductIdErrorCount != 0)
                    return false;

                processingDialog.FuncSetNotify(tableLang["prg_read_dsp"].ToString());
                processingDialog.FuncSetMaxValue(56);
                processingDialog.Hide();
            }
            else if (inId == ProcessID.ProcessID_WriteTotalDsp)
            {
                processingDialog.FuncSetNotify(tableLang["prg_write_dsp"].ToString());
                processingDialog.FuncSetMaxValue(116);
                processingDialog.Show();
            }
            else if (inId == ProcessID.ProcessID_WriteMemDsp)
            {
                processingDialog.FuncSetNotify(tableLang["prg_write_mem"].ToString());
                processingDialog.FuncSetMaxValue(31);
                processingDialog.Show();
            }
            Func_timerEndToRead(inId);
            return true;
        }
        #endregion
        /************处理延时线程读取DSP部分*************/
        private void Func_timerEndToRead(ProcessID inId)
        {
            // A one-shot timer built with 10 carries the ProcessID as its ID, so
            // DelayShowReadDialog can pick the routine. The handler is attached before Enabled
            // starts the timer.
            MyTaskTimer timer = new MyTaskTimer(10);
            timer.ID = (int)inId;
            timer.Elapsed += new System.Timers.ElapsedEventHandler(DelayShowReadDialog);
            timer.AutoReset = false;

            timer.Enabled = true;
        }

        // 处理任务定时
        private void DelayShowReadDialog(Object source, System.Timers.ElapsedEventArgs e)
        {
            //通过ID来实现自身定时器定时处理
            MyTaskTimer myTimerReadDsp = (MyTaskTimer)source;
            //读取DSP信息
            if (myTimerReadDsp.ID == 0)
                this.BeginInvoke(new DelayDialogShowOverHandler(ReadFromMcuUseUsbStatusBar));
            else if (myTimerReadDsp.ID == 1)
                this.BeginInvoke(new DelayDialogShowOverHandler(FuncWriteTotalDspDataToMcu));
            else if (myTimerReadDsp.ID == 2)
                this.BeginInvoke(new DelayDialogShowOverHandler(FuncWriteMemDspDataToMcu));
        }

        // 读取DSP信息正常
        private void FuncReadDspOkShow()
        {
            // The name is decoded from five 32-bit words, four characters each, low byte first,
            // and stops at the first zero byte, so it has at most 20 characters. For example,
            // 0x44434241 gives "ABCD".
            String productNow = "";
            bool bmIsEnd = false;
            // 主机名称
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    char c = (char)((mProductDetailGot.mProductName[i] >> (8 * j)) & 0xff);
                    if (c == 0)
                    {
                        bmIsEnd = true;
                        break;
                    }
                    productNow += c;
                }
                if (bmIsEnd)
                {
                    break;
                }
            }
            // 连接成功状态显示
            usbShow.StrProductName = tableLang["dsp_connected_status"].ToString();

            // The upper 16 bits form the major number and the lower 16 bits the minor, so
            // 0x00020005 shows as "2.5".
            usbShow.StrProductVersion = (mProductDetailGot.productVersion >> 16).ToString() + "." + (mProductDetailGot.productVersion & 0xffff).ToString();

            //设定为读取正确状态
            usbShow.UsbStatusValue = UsbStatus.Enum_UsbStatus.USB_ReadSuccecss;
        }

        // 判断是否产生于正常的productId
        private bool Func_JudgeRightManufacture()
        {
            // Every bit set in ManuMaskId must also be set in productId. With mask 0x0F00, 0x1F23
            // passes and 0x1E23 fails.
            uint productIdMask = mDifferentUi.ManuMaskId;
            if ((mProductDetailGot.productId & productIdMask) != productIdMask)
                return false;
            return true;
        }

        /// <summary>
        /// Does nothing when disconnected. In upgrade mode it only changes the status. Otherwise it
        /// reads the DSP and handles each outcome of ReadDspDataFromMucByUsbBar.
        /// </summary>
        private void ReadFromMcuUseUsbStatusBar()
        {
            if (!usbIntr.CheckUsbOpened())
                return;

            //升级模式
            if (bUpgrate)
            {
                usbShow.UsbStatusValue = UsbStatus.Enum_UsbStatus.USB_UpgradeConnect;
            }
            else
            {
                //进度条设定
                usbShow.ProgressNum = 56;

                usbShow.UsbStatusValue = UsbStatus.Enum_UsbStatus.USB_Reading;
                //Usb连接之后读取dsp信息
                switch (ReadDspDataFromMucByUsbBar())
                {
                    // 读取失败
                    case EnumReturnReadMcu.ReadMcu_Fail:
                        // More than 10 failures in a row reset the count and close the port. Below
                        // that, a retry is scheduled and the early return keeps the count from
                        // being cleared at the end.
                        bmReadDspConfigProductIdErrorCount++;
                        // 重复读取产品Id失败十次就关闭
                        if (bmReadDspConfigProductIdErrorCount > 10)
                        {
                            bmReadDspConfigProductIdErrorCount = 0;
                            FuncUsbClosedAndShow();
                        }
                        else
                        {
                            // 读取出错的话需要重新读取
                            Func_timerReReadMcuForIdError();
                            return;
                        }
                        break;

                    // 读取成功
                    case EnumReturnReadMcu.ReadMcu_Success:
                        FuncReadDspOkShow();
                        break;

                    // 读取成功，但需要写入
                    case EnumReturnReadMcu.ReadMcu_OkButNeedWrite:
                        FuncReadDspOkShow();
                        bmReadDspConfigProductIdErrorCount = 0;
                        break;

                    case EnumReturnReadMcu.ReadMcu_Refactory:
                        // FuncReFactory's result decides between showing success and closing the
                        // port.
                        if (FuncReFactory())
                            FuncReadDspOkShow();
                        else
                            FuncUsbClosedAndShow();
                        break;

                    case EnumReturnReadMcu.ReadMcu_Cancle:
                        FuncUsbClosedAndShow();
                        break;
                    case EnumReturnReadMcu.ReadMcu_UpgradeConnecting:
                        usbShow.UsbStatusValue = UsbStatus.Enum_UsbStatus.USB_UpgradeConnect;
                        break;

                    case EnumReturnReadMcu.ReadMcu_NoneDo:
                        break;
                }
                // Every outcome that reaches here clears the failure count, so the check in
                // FuncDoThingWithProcessing does not block the next read.
                bmReadDspConfigProductIdErrorCount = 0;
            }
        }
        #endregion
    }
}

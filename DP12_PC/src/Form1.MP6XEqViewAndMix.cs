/*
 * Builds and drives two pages of the form: the EQ view, which draws the EQ curves of the selected
 * output channels, and the Mix page, which edits how inputs are mixed into outputs. On the EQ
 * view, 17 channel toggles and an Each/Sum pair decide which curves specWithMulCh draws from the
 * current memory's output settings. On the Mix page, a top bar holds three source buttons, eight
 * output column labels and a left/right pair that switches mPath8And16Base between 0 and 8. Below
 * it, a High/Low grid and an Aux/Opt/Bt grid share one position, and mInputSource decides which is
 * visible. Edits are written into mMP6XSetData and sent to the DSP, and every NewItem method must
 * run before the refresh methods that read the controls it creates.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using CydeVik;

namespace DP12_PC
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        #region EqView页面处理


        /// <summary>
        /// Creates the 17 EQ-view channel toggles in one column at x 127. Rows 0 to 15 follow the
        /// Mix page row spacing, and index 16 is then moved to its own row.
        /// </summary>
        private void MP6X_EqView_NewItem_SelectButton()
        {
            for (int i = 0; i < 17; i++)
            {
                button_mp6x_EqView_Ch[i] = new ButtonM();
                button_mp6x_EqView_Ch[i].Size = new Size(30, 30);
                // Row i sits i row heights below the top line plus 8 pixels, so the toggles line
                // up with the Mix grid rows.
                button_mp6x_EqView_Ch[i].Location = new Point(127, ((i) * MP6X_Param.MP6X_Mix_YInter + MP6X_Param.MP6X_Mix_TopLine_StartY + 8));
                button_mp6x_EqView_Ch[i].ImageNotSelected = DP12_PC.Properties.Resources.MP6X_EqViewButton_NotSelect;
                button_mp6x_EqView_Ch[i].ImageSelected = DP12_PC.Properties.Resources.MP6X_EqViewButton_Select;
                button_mp6x_EqView_Ch[i].Click += new EventHandler(Button_MP6X_EqView_Ch_Click);
                picMP6X_EqViewPannel.Controls.Add(button_mp6x_EqView_Ch[i]);
            }
            // Moving index 16 up by 17 rows leaves it at 16 − 17 = −1 rows, one row above channel
            // 0.
            button_mp6x_EqView_Ch[16].Top -= 17 * MP6X_Param.MP6X_Mix_YInter;

            // Channel 0 starts selected, so the first refresh draws one curve and not the empty
            // state.
            button_mp6x_EqView_Ch[0].selected = true;
        }

        /// <summary>
        /// Shared handler for all 17 toggles. Each click flips only the clicked button, so any mix
        /// of channels can be shown, including none, and the curves are redrawn straight away.
        /// </summary>
        private void Button_MP6X_EqView_Ch_Click(object sender, EventArgs e)
        {
            ButtonM button = (ButtonM)sender;
            button.selected = !button.selected;
            MP6X_EqView_RefreshEachCh();
        }

        //添加选择类型
        private void MP6X_EqView_NewItem_EachOrSum()
        {
            // Two buttons side by side at x 500 and 600 on the same row at y 100.
            int[] lp_intx = { 500, 600 };
            int lp_inty = 100;
            for (int i = 0; i < 2; i++)
            {
                button_mp6x_EqView_EachOrSum[i] = new ButtonM();
                button_mp6x_EqView_EachOrSum[i].SelectTextColor = button_mp6x_EqView_EachOrSum[i].UnselectTextColor = Color.White;
                button_mp6x_EqView_EachOrSum[i].Size = new Size(60, 24);
                button_mp6x_EqView_EachOrSum[i].Location = new Point(lp_intx[i], lp_inty);
                button_mp6x_EqView_EachOrSum[i].ImageNotSelected = DP12_PC.Properties.Resources.MP6X_Source_Notselect;
                button_mp6x_EqView_EachOrSum[i].ImageSelected = DP12_PC.Properties.Resources.MP6X_Source_Select;
                button_mp6x_EqView_EachOrSum[i].Click += new EventHandler(Button_MP6X_EqView_EachOrSum_Click);
                // The index is kept as text in Tag and read back by
                // Button_MP6X_EqView_EachOrSum_Click to know which button was pressed.
                button_mp6x_EqView_EachOrSum[i].Tag = i.ToString();
                picMP6X_EqViewPannel.Controls.Add(button_mp6x_EqView_EachOrSum[i]);
            }
            button_mp6x_EqView_EachOrSum[0].TextButton = tableLang["mp6x_eqview_each_eq"].ToString();
            button_mp6x_EqView_EachOrSum[1].TextButton = tableLang["mp6x_eqview_sum_eq"].ToString();
            // Each mode is the default, so curves start out drawn one per channel.
            button_mp6x_EqView_EachOrSum[0].selected = true;
        }

        /// <summary>
        /// Makes the two buttons act as a radio pair and redraws the curves in the mode just
        /// chosen.
        /// </summary>
        private void Button_MP6X_EqView_EachOrSum_Click(object sender, EventArgs e)
        {
            ButtonM button = (ButtonM)sender;
            int lp_Which = Convert.ToInt32(button.Tag.ToString());
            // Pressing the button that is already selected does nothing. One of the two is
            // therefore always selected, and no redraw happens without a change.
            if (button.selected)
                return;
            // Tag 0 selects Each and clears Sum, and any other tag does the opposite.
            button_mp6x_EqView_EachOrSum[0].selected = 0 == lp_Which ? true : false;
            button_mp6x_EqView_EachOrSum[1].selected = 0 != lp_Which ? true : false;
            MP6X_EqView_RefreshEachCh();
        }

        /// <summary>
        /// Puts the current language's text back on the EQ view. Output labels 0 to 15 read as the
        /// output text plus the 1-based number, and label 16 gets the main-EQ text, matching the
        /// extra toggle at index 16.
        /// </summary>
        private void FuncMP6XEqViewRefreshLanguage()
        {
            for (int i = 0; i < 16; i++)
            {
                lb_mp6x_EqView_OutputCh[i].Text = tableLang["mp6x_eqview_lable_output"].ToString() + (i + 1).ToString();
            }
            lb_mp6x_EqView_OutputCh[16].Text = tableLang["eq_main_eq"].ToString();
            button_mp6x_EqView_EachOrSum[0].TextButton = tableLang["mp6x_eqview_each_eq"].ToString();
            button_mp6x_EqView_EachOrSum[1].TextButton = tableLang["mp6x_eqview_sum_eq"].ToString();
            lb_mp6x_EqView_FreqGainShow[0].Text = tableLang["label_eq_freq"].ToString();
            lb_mp6x_EqView_FreqGainShow[1].Text = tableLang["label_eq_gain"].ToString();
        }


        /// <summary>
        /// 添加 平面图
        /// </summary>
        private void MP6X_EqView_NewItem_SpectrumAllPath()
        {
            // Each row holds the x and y of one label. The frequency label goes to (520, 550),
            // just below the spectrum's bottom edge at 150 + 400 = 550. The gain label goes to
            // (130, 120), left of the spectrum's left edge at x 190.
            int[,] lp_inty = { { 520, 550 }, { 130, 120 } };
            string[] lp_strname = new string[] {
                tableLang["label_eq_freq"].ToString(),tableLang["label_eq_gain"].ToString()
            };
            for (int i = 0; i < 2; i++)
            {
                lb_mp6x_EqView_FreqGainShow[i] = new Label();
                lb_mp6x_EqView_FreqGainShow[i].Font = Dp12_NewFont(10);
                lb_mp6x_EqView_FreqGainShow[i].ForeColor = MP6X_Param.MP6X_LabelColor;
                lb_mp6x_EqView_FreqGainShow[i].TextAlign = ContentAlignment.MiddleCenter;
                lb_mp6x_EqView_FreqGainShow[i].Size = new Size(160, 24);
                lb_mp6x_EqView_FreqGainShow[i].Location = new Point(lp_inty[i, 0], lp_inty[i, 1]);
                lb_mp6x_EqView_FreqGainShow[i].Text = lp_strname[i];
                picMP6X_EqViewPannel.Controls.Add(lb_mp6x_EqView_FreqGainShow[i]);
            }

            // The spectrum control is created once. A later call keeps the existing control and
            // its colours.
            if (specWithMulCh == null)
            {
                specWithMulCh = new SpectrumMulCh();
                specWithMulCh.Size = new Size(820, 400);
                specWithMulCh.Location = new Point(190, 150);
                // Each channel curve gets its colour from cl_mp6x_EqView_OutColor.
                specWithMulCh.SetAllChCurveColor(cl_mp6x_EqView_OutColor);
                picMP6X_EqViewPannel.Controls.Add(specWithMulCh);
            }
        }

        /// <summary>
        /// 刷新所有被选中的曲线
        /// </summary>
        private void MP6X_EqView_RefreshEachCh()
        {
            // Reads the Each/Sum mode from the Each button. It must run after
            // MP6X_EqView_NewItem_EachOrSum and MP6X_EqView_NewItem_SpectrumAllPath, since it uses
            // both.
            bool lp_bEach = button_mp6x_EqView_EachOrSum[0].selected ? true : false;
            specWithMulCh.EachOrSum = lp_bEach;
            // All curves are cleared first, so channels deselected since the last refresh drop out
            // of the plot.
            specWithMulCh.ClearAllChCurve();
            int lp_sels = 0;
            for (int i = 0; i < 17; i++)
            {
                if (!button_mp6x_EqView_Ch[i].selected)
                {
                    continue;
                }
                lp_sels++;
                // Index 16 passes a gain of 0 but still reads its EQ and high/low-pass data from
                // row 16 of the current memory, so mDp12OutputSet must hold 17 entries per memory.
                // Rows 0 to 15 pass their own output gain.
                double lp_gains = 16 == i ? 0 : mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, i].mGain;
                specWithMulCh.CalcAllChCurve(i, mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, i].mEq,
                    mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, i].mHlps,lp_gains);
            }
            // With nothing selected, SetNotPathCurve draws the empty state. In Sum mode with at
            // least one channel, CalcEqSumEnd finishes the summed curve after all channels have
            // been added. In Each mode, the curves added in the loop are the final result.
            if (lp_sels == 0)
            {
                specWithMulCh.SetNotPathCurve();
            }
            else if (!lp_bEach)
                specWithMulCh.CalcEqSumEnd();
        }

        /// <summary>
        /// 根据状态，判断按钮是否显示或隐藏
        /// </summary>
        private void Func_EqView_ShowOrHide()
        {
            // While a device is connected, only as many output channels as it reports are offered.
            // Index 16 is never hidden or deselected here.
            if (usbIntr.CheckUsbOpened())
            {
                for (int i = 0; i < 16; i++)
                {
                    // For example, with mProductOutPathCount 6, channels 0 to 5 stay visible and 6
                    // to 15 are hidden.
                    bool lp_show = i < mProductDetailGot.mProductOutPathCount ? true : false;
                    button_mp6x_EqView_Ch[i].Visible = lp_show;
                    lb_mp6x_EqView_OutputCh[i].Visible = lp_show;
                    pbMp6x_EqView_Ch[i].Visible = lp_show;
                    if (!lp_show)
                    {
                        // A hidden channel is also deselected, so it cannot keep drawing a curve
                        // the user can no longer switch off.
                        button_mp6x_EqView_Ch[i].selected = false;
                    }
                }
            }
            else
            {
                // With no device, all 16 channels are shown again, and each keeps its earlier
                // selection state.
                for (int i = 0; i < 16; i++)
                {
                    button_mp6x_EqView_Ch[i].Visible = true;
                    lb_mp6x_EqView_OutputCh[i].Visible = true;
                    pbMp6x_EqView_Ch[i].Visible = true;
                }
            }

            // Redraws the curves so that channels deselected above disappear from the plot.
            MP6X_EqView_RefreshEachCh();
        }
        #endregion

        #region Mix界面


        /// <summary>
        /// 添加所有Mix界面的控件
        /// </summary>
        private void MP6X_Mix_NewItemAll()
        {
            // Builds the top bar first, then the High/Low panel, then the Aux/Opt/Bt panel. Both
            // panels are added to picMP6X_InputPannel at the same position.
            MP6X_Mix_NewTopLableAndItemAll();
            MP6X_Mix_New_HiLowItemAll();
            MP6X_Mix_New_AuxOptBtItemAll();
        }

        /// <summary>
        /// Brings the whole Mix page in line with the stored state. The top bar is refreshed, then
        /// the panel that matches mInputSource is filled and shown while the other is hidden. Any
        /// source other than High or Low counts as the Aux/Opt/Bt case.
        /// </summary>
        private void MP6X_Mix_All_Refresh()
        {
            Func_MP6X_MixTopRefresh();
            if (DP12_Param.DP12_High == mDP12SetData.mInputSource || DP12_Param.DP12_Low == mDP12SetData.mInputSource)
            {
                Func_Mix_HiLow_OutputShowOrHide();
                Func_MP6X_ShowMixHighLowInputValue();
                picMP6X_Mix_HighLow.Visible = true;
                picMP6X_Mix_AuxOptBt.Visible = false;
            }
            else
            {
                Func_Mix_AuxOptBt_OutputShowOrHide();
                Func_MP6X_ShowMixAuxOptBtInputValue();
                picMP6X_Mix_HighLow.Visible = false;
                picMP6X_Mix_AuxOptBt.Visible = true;
            }
        }

        #region 所有通用的
        /// <summary>
        /// 添加Mix上部分的界面
        /// </summary>
        private void MP6X_Mix_NewTopLableAndItemAll()
        {
            // Func_MP6X_MixTopRefresh must come last, since it reads the source buttons, output
            // labels and left/right buttons created by the calls above.
            MP6X_Mix_NewTopLineItem();
            MP6X_Mix_NewTopButtonItem();
            MP6X_Mix_NewTopOutputLabelItem();
            Func_mp6x_NewMixLeftRightItem();
            Func_MP6X_MixTopRefresh();
        }

        //添加进去子面板
        private void MP6X_Mix_NewTopLineItem()
        {
            // Draws a 2-pixel horizontal rule across the full 1024-pixel width where the mix rows
            // begin.
            PictureBox picLine = new PictureBox();
            picLine.Size = new Size(1024, 2);
            picLine.BackColor = MP6X_Param.MP6X_LineColor;
            picLine.Location = new Point(0, MP6X_Param.MP6X_Mix_TopLine_StartY);
            picMP6X_InputPannel.Controls.Add(picLine);

            PictureBox picLine2 = new PictureBox();
            // The vertical rule that separates the input-name column is 10 pixels taller than the
            // top line's y, so it reaches past the horizontal rule.
            picLine2.Size = new Size(2, MP6X_Param.MP6X_Mix_TopLine_StartY + 10);
            picLine2.BackColor = MP6X_Param.MP6X_LineVericalColor;
            picLine2.Location = new Point(MP6X_Param.MP6X_Mix_TopHor_StartX, 0);
            picMP6X_InputPannel.Controls.Add(picLine2);
        }

        /// <summary>
        /// 添加前个按键部分
        /// </summary>
        private void MP6X_Mix_NewTopButtonItem()
        {
            // Button texts for the High, Low and Others sources, in the same order as the button
            // indices.
            string[] lp_strButtonTextTable = {tableLang["source_hi_no_level"].ToString(),
                        tableLang["source_low_no_level"].ToString(),
                        tableLang["source_others"].ToString()};
            for (int i = 0; i < 3; i++)
            {
                button_mp6x_mixSource[i] = new ButtonM();
                button_mp6x_mixSource[i].Size = new Size(45, 24);
                // The buttons are 45 wide and 52 apart, giving x values of 3, 55 and 107.
                button_mp6x_mixSource[i].Location = new Point(3 + i * 52, 5);
                button_mp6x_mixSource[i].SelectTextColor = button_mp6x_mixSource[i].UnselectTextColor = Color.White;
                button_mp6x_mixSource[i].ImageNotSelected = DP12_PC.Properties.Resources.MP6X_Mix_HighLowOtherGray;
                button_mp6x_mixSource[i].ImageSelected = DP12_PC.Properties.Resources.MP6X_Mix_HighLowOtherYellow;
                button_mp6x_mixSource[i].TextButton = lp_strButtonTextTable[i];
                button_mp6x_mixSource[i].Tag = i.ToString();
                button_mp6x_mixSource[i].Click += new EventHandler(Func_mp6x_mixSource_Click);
                picMP6X_InputPannel.Controls.Add(button_mp6x_mixSource[i]);
            }
            // High is the starting choice. Func_MP6X_MixTopRefresh later replaces it with the
            // button matching mInputSource.
            button_mp6x_mixSource[0].selected = true;
        }
        
        /// <summary>
        /// 添加输出通道Label
        /// </summary>
        private void MP6X_Mix_NewTopOutputLabelItem()
        {
            // Creates the eight output column headers. They share x positions with the eight
            // text-box columns of both grids.
            for (int i = 0; i < 8; i++)
            {
                lb_mp6x_outputCh[i] = new Label();
                lb_mp6x_outputCh[i].Size = new Size(75, 34);
                lb_mp6x_outputCh[i].Location = new Point(MP6X_Param.MP6X_Mix_OutStartX + i * MP6X_Param.MP6X_Mix_XInter, 2);
                // The header shows Func_ShowPath2RealPath(i) plus one, so the channel number is
                // 1-based and follows that mapping. Func_MP6X_MixTopRefresh rewrites it whenever
                // the page changes.
                lb_mp6x_outputCh[i].Text = tableLang["mp6x_mix_lable_output"].ToString() + "\n" + tableLang["mp6x_mix_lable_ch"].ToString() +
                    (Func_ShowPath2RealPath(i) + 1).ToString();
                lb_mp6x_outputCh[i].Font = Dp12_NewFont(MP6X_Param.MP6X_TopLabelSize);
                lb_mp6x_outputCh[i].ForeColor = MP6X_Param.MP6X_LabelColor;
                lb_mp6x_outputCh[i].TextAlign = ContentAlignment.MiddleCenter;
                picMP6X_InputPannel.Controls.Add(lb_mp6x_outputCh[i]);
            }
        }

        //添加设置Path按钮组
        private void Func_mp6x_NewMixLeftRightItem()
        {
            // The left button starts at the vertical rule and the right button at x 974, which is
            // 1024 − 50, so it ends at the right edge.
            int[] lp_intx = { MP6X_Param.MP6X_Mix_TopHor_StartX, 974 };
            int lp_inty = 0;
            for (int i = 0; i < 2; i++)
            {
                button_mp6x_mixLeftRight[i] = new ButtonM();
                button_mp6x_mixLeftRight[i].Size = new Size(50, 35);
                button_mp6x_mixLeftRight[i].Location = new Point(lp_intx[i], lp_inty);
                if (0 == i)
                {
                    button_mp6x_mixLeftRight[i].ImageNotSelected = DP12_PC.Properties.Resources.MP6X_Mix_LeftGray;
                    button_mp6x_mixLeftRight[i].ImageSelected = DP12_PC.Properties.Resources.MP6X_Mix_LeftYellow;
                }
                else
                {
                    button_mp6x_mixLeftRight[i].ImageNotSelected = DP12_PC.Properties.Resources.MP6X_Mix_RightGray;
                    button_mp6x_mixLeftRight[i].ImageSelected = DP12_PC.Properties.Resources.MP6X_Mix_RightYellow;
                }
                // The index is kept in Tag, and the click handler uses it to tell left from right.
                button_mp6x_mixLeftRight[i].Tag = i.ToString();
                button_mp6x_mixLeftRight[i].Click += new EventHandler(Button_mp6x_mixLeftRight_Click);
                picMP6X_InputPannel.Controls.Add(button_mp6x_mixLeftRight[i]);
            }
        }

        /// <summary>
        /// 三个输入源操作函数
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="e"></param>
        private void Func_mp6x_mixSource_Click(object Sender, EventArgs e)
        {
            // Handler for the three source buttons. The pressed button becomes the only selected
            // one, main mute is exited, and the matching grid is filled and shown.
            ButtonM button = (ButtonM)Sender;
            int lp_selIndex = System.Convert.ToInt32(button.Tag);

            for (int i = 0; i < 3; i++)
            {
                if (i == lp_selIndex)
                    button_mp6x_mixSource[i].selected = true;
                else
                    button_mp6x_mixSource[i].selected = false;
            }
            Func_ExitMainMute();
            // For High or Low, the source is set straight away and the run status is sent.
            // Func_Mix_HiLow_OutputShowOrHide runs before mInputSource is changed.
            if (lp_selIndex == 0 || 1 == lp_selIndex)
            {
                Func_Mix_HiLow_OutputShowOrHide();
                mDP12SetData.mInputSource = lp_selIndex == 0 ? DP12_Param.DP12_High : DP12_Param.DP12_Low;
                Func_MP6X_ShowMixHighLowInputValue();
                picMP6X_Mix_HighLow.Visible = true;
                picMP6X_Mix_AuxOptBt.Visible = false;
                DspSendRunStatusConfigData();
            }
            else if (2 == lp_selIndex)
            {
                // For Others, Func_MP6X_MixDealWithOtherClick picks the concrete source and does
                // any sending. The Aux/Opt/Bt grid is then filled and shown.
                Func_Mix_AuxOptBt_OutputShowOrHide();
                Func_MP6X_MixDealWithOtherClick();
                Func_MP6X_ShowMixAuxOptBtInputValue();
                picMP6X_Mix_HighLow.Visible = false;
                picMP6X_Mix_AuxOptBt.Visible = true;
            }
        }

        /// <summary>
        /// Turns a press of Others into a concrete input source. It acts only when the current
        /// source is High or Low, so pressing Others while another source is already active changes
        /// nothing. When connected, it reuses the last non-High/Low source if the device reports
        /// it, else it falls back to the first reported one. When offline, it restores the last
        /// source without sending anything.
        /// </summary>
        private void Func_MP6X_MixDealWithOtherClick()
        {
            if (DP12_Param.DP12_High == mDP12SetData.mInputSource || DP12_Param.DP12_Low == mDP12SetData.mInputSource)
            {
                if (usbIntr.CheckUsbOpened())
                {
                    bool lp_bNeedChange = false;
                    // Device bits tested for each source: 0x04 Aux, 0x08 Optical, 0x10
                    // Bluetooth-and-USB, 0x20 USB. lp_bNeedChange turns true when the remembered
                    // source's bit is set, meaning it can be kept.
                    if (DP12_Param.DP12_Aux == mDP12SetData.mLastInputSourceInOthers)
                    {
                        if ((mProductDetailGot.mProductInputSource & 0x04) == 0x04)
                            lp_bNeedChange = true;
                    }
                    else if (DP12_Param.DP12_Optical == mDP12SetData.mLastInputSourceInOthers)
                    {
                        if ((mProductDetailGot.mProductInputSource & 0x08) == 0x08)
                            lp_bNeedChange = true;
                    }
                    else if (DP12_Param.DP12_BlueToothAndUsb == mDP12SetData.mLastInputSourceInOthers)
                    {
                        if ((mProductDetailGot.mProductInputSource & 0x10) > 0)
                            lp_bNeedChange = true;
                    }
                    else if (DP12_Param.DP12_Usb == mDP12SetData.mLastInputSourceInOthers)
                    {
                        if ((mProductDetailGot.mProductInputSource & 0x20) > 0)
                            lp_bNeedChange = true;
                    }
                    // Fallback order is Aux, Optical, Bluetooth-and-USB, then USB. For example,
                    // with input bits 0x18 and Aux remembered, 0x04 is missing, so Optical (0x08)
                    // is chosen. With none of the four bits set, the method returns and
                    // mInputSource stays High or Low.
                    if (!lp_bNeedChange)
                    {
                        if ((mProductDetailGot.mProductInputSource & 0x04) == 0x04)
                            mDP12SetData.mLastInputSourceInOthers = DP12_Param.DP12_Aux;
                        else if ((mProductDetailGot.mProductInputSource & 0x08) == 0x08)
                            mDP12SetData.mLastInputSourceInOthers = DP12_Param.DP12_Optical;
                        else if ((mProductDetailGot.mProductInputSource & 0x10) > 0)
                            mDP12SetData.mLastInputSourceInOthers = DP12_Param.DP12_BlueToothAndUsb;
                        else if ((mProductDetailGot.mProductInputSource & 0x20) > 0)
                            mDP12SetData.mLastInputSourceInOthers = DP12_Param.DP12_Usb;
                        else
                            return;
                    }
                    // The new source is stored and the run status sent only after a usable source
                    // has been found.
                    Func_ExitMainMute();
                    mDP12SetData.mInputSource = mDP12SetData.mLastInputSourceInOthers;
                    DspSendRunStatusConfigData();
                }
                else
                {
                    // Offline, a remembered High or Low cannot count as an "other" source, so both
                    // fields are set to Aux.
                    if (DP12_Param.DP12_High == mDP12SetData.mLastInputSourceInOthers || DP12_Param.DP12_Low == mDP12SetData.mLastInputSourceInOthers)
                    {
                        mDP12SetData.mInputSource = DP12_Param.DP12_Aux;
                        mDP12SetData.mLastInputSourceInOthers = DP12_Param.DP12_Aux;
                    }
                    else
                        mDP12SetData.mInputSource = mDP12SetData.mLastInputSourceInOthers;
                }
            }
        }

        /// <summary>
        /// 设置左右Path按键
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="e"></param>
        private void Button_mp6x_mixLeftRight_Click(object Sender, EventArgs e)
        {
            // Switches the mix columns between the two output pages. Left acts only when the base
            // is 8, and right only when the base is 0, so pressing toward the page already shown
            // does nothing.
            ButtonM button = (ButtonM)Sender;
            int lp_selIndex = System.Convert.ToInt32(button.Tag.ToString());
            if ((0 == lp_selIndex && 8 == mMP6XSetData.mPath8And16Base) ||
                (1 == lp_selIndex && 0 == mMP6XSetData.mPath8And16Base))
            {
                // The base flips between 0 and 8, and every column is then mapped again through
                // Func_ShowPath2RealPath.
                mMP6XSetData.mPath8And16Base = 0 == mMP6XSetData.mPath8And16Base ? 8 : 0;
                Func_MP6X_MixTopRefresh();
                // Only the visible grid gets new values, chosen by whether the Others button is
                // selected. Output visibility is then updated for both grids, so the hidden one
                // matches when it is shown again.
                if (button_mp6x_mixSource[2].selected)
                    Func_MP6X_ShowMixAuxOptBtInputValue();
                else
                    Func_MP6X_ShowMixHighLowInputValue();
                Func_Mix_HiLow_OutputShowOrHide();
                Func_Mix_AuxOptBt_OutputShowOrHide();
            }
        }

        /// <summary>
        /// Redraws the top bar from the stored state: the left/right highlight, the output headers
        /// and the selected source button.
        /// </summary>
        private void Func_MP6X_MixTopRefresh()
        {
            // With base 8, the left button is selected and the right is not. With base 0, the
            // reverse holds. The highlighted arrow is the one that will change the page.
            int lp_which = 0 != mMP6XSetData.mPath8And16Base ? 0 : 1;
            bool lp_bselected = 0 != lp_which ? true : false;
            button_mp6x_mixLeftRight[0].selected = !lp_bselected;
            button_mp6x_mixLeftRight[1].selected = lp_bselected;
            for (int i = 0; i < 8; i++)
            {
                lb_mp6x_outputCh[i].Text = tableLang["mp6x_mix_lable_output"].ToString() + "\n" + tableLang["mp6x_mix_lable_ch"].ToString() +
                    (Func_ShowPath2RealPath(i) + 1).ToString();
            }
            // High maps to button 0, Low to button 1, and every other source to the Others button.
            int lp_source = 0;
            if (DP12_Param.DP12_High == mDP12SetData.mInputSource)
                lp_source = 0;
            else if (DP12_Param.DP12_Low == mDP12SetData.mInputSource)
                lp_source = 1;
            else
                lp_source = 2;
            for (int i = 0; i < 3; i++)
                button_mp6x_mixSource[i].selected = i == lp_source ? true : false;
        }

        #endregion

        #region 处理高低音的
        /// <summary>
        /// 添加高低音所有界面
        /// </summary>
        private void MP6X_Mix_New_HiLowItemAll()
        {
            // The panel must exist before the lines, labels and text boxes are added to it.
            MP6X_Mix_NewHighLowItemPanel();
            MP6X_Mix_NewHiLowBackLine();
            MP6X_Mix_NewItemInputLable();
            MP6X_Mix_NewItemHiLowInputTextBox();
        }

        private void MP6X_Mix_NewHighLowItemPanel()
        {
            // The panel is created only once, so a later call adds no second panel.
            if (picMP6X_Mix_HighLow == null)
            {
                picMP6X_Mix_HighLow = new Panel();
                // One row per input, 16 rows of MP6X_Mix_YInter each, starting 2 pixels below the
                // top rule so it sits under the 2-pixel line.
                picMP6X_Mix_HighLow.Size = new Size(1024, 16 * MP6X_Param.MP6X_Mix_YInter);
                picMP6X_Mix_HighLow.Location = new Point(0, MP6X_Param.MP6X_Mix_TopLine_StartY + 2);
                picMP6X_InputPannel.Controls.Add(picMP6X_Mix_HighLow);
            }
        }

        /// <summary>
        /// Draws the grid lines of the High/Low panel. It reads the panel's Height, so
        /// MP6X_Mix_NewHighLowItemPanel must run first.
        /// </summary>
        private void MP6X_Mix_NewHiLowBackLine()
        {
            picMp6xMixHiLowHorLine = new PictureBox();
            picMp6xMixHiLowHorLine.Size = new Size(2, picMP6X_Mix_HighLow.Height);
            picMp6xMixHiLowHorLine.BackColor = MP6X_Param.MP6X_LineVericalColor;
            picMp6xMixHiLowHorLine.Location = new Point(MP6X_Param.MP6X_Mix_TopHor_StartX, 0);
            picMP6X_Mix_HighLow.Controls.Add(picMp6xMixHiLowHorLine);
            for (int i = 0; i < 16; i++)
            {
                picMp6xMixHiLowVerLine[i] = new PictureBox();
                picMp6xMixHiLowVerLine[i].Size = new Size(1024, 1);
                picMp6xMixHiLowVerLine[i].BackColor = MP6X_Param.MP6X_LineVericalColor;
                // Each 1-pixel rule sits on the last pixel of its row. Row 0's rule is at YInter −
                // 1, and row 15's is at the panel's bottom edge.
                picMp6xMixHiLowVerLine[i].Location = new Point(0, (i + 1) * MP6X_Param.MP6X_Mix_YInter - 1);
                picMP6X_Mix_HighLow.Controls.Add(picMp6xMixHiLowVerLine[i]);
            }
        }

        private void MP6X_Mix_NewItemInputLable()
        {
            for (int i = 0; i < 16; i++)
            {
                lb_mp6x_lowhigh_inputCh[i] = new Label();
                lb_mp6x_lowhigh_inputCh[i].Font = Dp12_NewFont(MP6X_Param.MP6X_TopLabelSize);
                lb_mp6x_lowhigh_inputCh[i].ForeColor = MP6X_Param.MP6X_LabelColor;
                lb_mp6x_lowhigh_inputCh[i].TextAlign = ContentAlignment.MiddleCenter;
                // The label fills its cell left of the vertical rule with a 2-pixel margin on each
                // side, so its size is the column width and row height minus 4.
                lb_mp6x_lowhigh_inputCh[i].Size = new Size(MP6X_Param.MP6X_Mix_TopHor_StartX - 4, MP6X_Param.MP6X_Mix_YInter - 4);
                lb_mp6x_lowhigh_inputCh[i].Location = new Point(2, ((i) * MP6X_Param.MP6X_Mix_YInter + 2));
                lb_mp6x_lowhigh_inputCh[i].Text = tableLang["mp6x_mix_lable_input"].ToString() + (i + 1).ToString();
                picMP6X_Mix_HighLow.Controls.Add(lb_mp6x_lowhigh_inputCh[i]);
            }
        }


        private void MP6X_Mix_NewItemHiLowInputTextBox()
        {
            // Creates an 8 × 16 grid of mix boxes, indexed first by output column and then by
            // input row.
            for (int outCh = 0; outCh < 8; outCh++)
            {
                for (int inCh = 0; inCh < 16; inCh++)
                {
                    textBoxMp6xHighLowMix[outCh, inCh] = new TextBoxMp6xMix();
                    textBoxMp6xHighLowMix[outCh, inCh].Font = Dp12_NewFont(MP6X_Param.MP6X_TextBoxFontSize);
                    textBoxMp6xHighLowMix[outCh, inCh].ForeColor = MP6X_Param.MP6X_LabelColor;
                    textBoxMp6xHighLowMix[outCh, inCh].Size = new Size(75, 24);
                    // Each column uses the header's x and the same 75-pixel width. Each row sits 5
                    // pixels below its row top.
                    textBoxMp6xHighLowMix[outCh, inCh].Location = new Point(MP6X_Param.MP6X_Mix_OutStartX + outCh * MP6X_Param.MP6X_Mix_XInter,
                        5 + inCh * MP6X_Param.MP6X_Mix_YInter);
                    // The "out,in" text in Tag is how the edit and click handlers find the cell,
                    // using Func_MP6X_GetOutAndInChByString.
                    textBoxMp6xHighLowMix[outCh, inCh].Tag = outCh.ToString() + "," + inCh.ToString();
                    // The boxes start at 100 until Func_MP6X_ShowMixHighLowInputValue loads the
                    // stored values at the end of this method.
                    textBoxMp6xHighLowMix[outCh, inCh].PercentValueAll = 100;
                    textBoxMp6xHighLowMix[outCh, inCh].ValueEditedEndEvent += new TextBoxMp6xMix.ValueEditedEnd(TextBoxMp6xHighLowMix_ValueEditedEndEvent);
                    textBoxMp6xHighLowMix[outCh, inCh].PictureBoxClickedEvent += new TextBoxMp6xMix.PictureBoxClicked(MP6X_MixInputTextBox_HiLow_PictureBoxClickedEvent);
                    picMP6X_Mix_HighLow.Controls.Add(textBoxMp6xHighLowMix[outCh, inCh]);
                }
            }
            Func_MP6X_ShowMixHighLowInputValue();
        }

        /// <summary>
        /// Stores an edited mix value for the cell. The bank index is 0 for High and 1 for anything
        /// else, and the output column is mapped through Func_ShowPath2RealPath so the current page
        /// is respected.
        /// </summary>
        private void TextBoxMp6xHighLowMix_ValueEditedEndEvent(object sender, int valueAll)
        {
            TextBoxMp6xMix textBoxMix = (TextBoxMp6xMix)sender;
            int lp_outCh, lp_inCh;
            Func_MP6X_GetOutAndInChByString(textBoxMix.Tag.ToString(), out lp_outCh, out lp_inCh);
            MP6X_InputSet set = mMP6XSetData.mMp6xHighLowInputMix[mDP12SetData.mInputSource == DP12_Param.DP12_High ? 0 : 1,
                Func_ShowPath2RealPath(lp_outCh), lp_inCh];
            // An edit to 0 switches the cell off: the enable flag is cleared, the gain is set to 0
            // and the box is greyed.
            if (0 == valueAll)
            {
                set.mbEnable = false;
                set.mInputGain = 0;
                textBoxMix.EnableInput = false;
            }
            else
            {
                // A nonzero value only converts the percentage to a gain. The enable flag is left
                // as it was.
                set.mInputGain = Func_MP6X_GetInputGainByPercent(valueAll);
            }

            // The mix settings for the current source are sent after every edit.
            DspSendMixHiLowConfigData(mDP12SetData.mInputSource);
        }

        /// <summary>
        /// Clicking the picture part of a box turns that cell on or off. When turned on, the box
        /// shows the cell's stored gain again. After an edit to 0, that stored gain is 0.
        /// </summary>
        private void MP6X_MixInputTextBox_HiLow_PictureBoxClickedEvent(object sender)
        {
            TextBoxMp6xMix textBoxMix = (TextBoxMp6xMix)sender;
            int lp_outCh, lp_inCh;
            Func_MP6X_GetOutAndInChByString(textBoxMix.Tag.ToString(), out lp_outCh, out lp_inCh);
            MP6X_InputSet set = mMP6XSetData.mMp6xHighLowInputMix[mDP12SetData.mInputSource == DP12_Param.DP12_High ? 0 : 1,
                Func_ShowPath2RealPath(lp_outCh), lp_inCh];
            set.mbEnable = !set.mbEnable;
            textBoxMix.EnableInput = set.mbEnable;
            if (set.mbEnable)
                textBoxMix.PercentValueAll = Func_MP6X_GetPercentByInputGain(set.mInputGain);
            DspSendMixHiLowConfigData(mDP12SetData.mInputSource);
        }

        /// <summary>
        /// Loads all 128 High/Low boxes from the bank for the current source and output page.
        /// Returns at once if the source is neither High nor Low, so the grid keeps its last
        /// values.
        /// </summary>
        private void Func_MP6X_ShowMixHighLowInputValue()
        {
            if (mDP12SetData.mInputSource != DP12_Param.DP12_High && mDP12SetData.mInputSource != DP12_Param.DP12_Low)
                return;
            for (int outCh = 0; outCh < 8; outCh++)
            {
                for (int inCh = 0; inCh < 16; inCh++)
                {
                    MP6X_InputSet set = mMP6XSetData.mMp6xHighLowInputMix[mDP12SetData.mInputSource == DP12_Param.DP12_High ? 0 : 1,
                Func_ShowPath2RealPath(outCh), inCh];
                    textBoxMp6xHighLowMix[outCh, inCh].PercentValueAll = Func_MP6X_GetPercentByInputGain(set.mInputGain);
                    textBoxMp6xHighLowMix[outCh, inCh].EnableInput = set.mbEnable;
                }
            }
        }
        #endregion

        #region 处理Aux Opt Bt的
        /// <summary>
        /// 添加AuxOptBt的界面
        /// </summary>
        private void MP6X_Mix_New_AuxOptBtItemAll()
        {
            // The panel is created first. The text boxes are then built and filled by
            // Func_MP6X_ShowMixAuxOptBtInputValue.
            MP6X_Mix_NewAuxOptBtItemPanel();
            MP6X_Mix_NewAuxOptBtBackLine();
            MP6X_Mix_NewItemAuxOptBtInputTextBox();
            MP6X_Mix_NewItemAuxOptBtInputLable();
            MP6X_Mix_NewItemAuxOptBtSelectButton();
            Func_MP6X_ShowMixAuxOptBtInputValue();
        }

        private void MP6X_Mix_NewAuxOptBtItemPanel()
        {
            // Creates the Aux/Opt/Bt panel only once. It uses the same position as the High/Low
            // panel.
            if (picMP6X_Mix_AuxOptBt == null)
            {
                picMP6X_Mix_AuxOptBt = new Panel();

                picMP6X_Mix_AuxOptBt = new Panel();
                // Twelve rows: three for each of the four sources.
                picMP6X_Mix_AuxOptBt.Size = new Size(1024, 12 * MP6X_Param.MP6X_Mix_YInter);
                picMP6X_Mix_AuxOptBt.Location = new Point(0, MP6X_Param.MP6X_Mix_TopLine_StartY + 2);
                picMP6X_InputPannel.Controls.Add(picMP6X_Mix_AuxOptBt);
                // Starts hidden, because the High/Low panel is shown by default at the same spot.
                picMP6X_Mix_AuxOptBt.Visible = false;
            }
        }

        /// <summary>
        /// Draws the same grid as the High/Low panel, but over 12 rows. It reads the panel's
        /// Height, so the panel must already exist.
        /// </summary>
        private void MP6X_Mix_NewAuxOptBtBackLine()
        {
            PictureBox picHorLine = new PictureBox();
            picHorLine.Size = new Size(2, picMP6X_Mix_AuxOptBt.Height);
            picHorLine.BackColor = MP6X_Param.MP6X_LineVericalColor;
            picHorLine.Location = new Point(MP6X_Param.MP6X_Mix_TopHor_StartX, 0);
            picMP6X_Mix_AuxOptBt.Controls.Add(picHorLine);
            for (int i = 0; i < 12; i++)
            {
                PictureBox picVerLine = new PictureBox();
                picVerLine.Size = new Size(1024, 1);
                picVerLine.BackColor = MP6X_Param.MP6X_LineVericalColor;
                picVerLine.Location = new Point(0, (i + 1) * MP6X_Param.MP6X_Mix_YInter - 1);
                picMP6X_Mix_AuxOptBt.Controls.Add(picVerLine);
            }
        }

        /// <summary>
        /// Creates 4 sources × 8 outputs × 2 inputs = 64 mix boxes, indexed by source, output
        /// column and input.
        /// </summary>
        private void MP6X_Mix_NewItemAuxOptBtInputTextBox()
        {
            for (int source = 0; source < 4; source++)
            {
                for (int outCh = 0; outCh < 8; outCh++)
                {
                    for (int inCh = 0; inCh < 2; inCh++)
                    {
                        textBoxMp6xAuxOptBtMix[source, outCh, inCh] = new TextBoxMp6xMix();

                        textBoxMp6xAuxOptBtMix[source, outCh, inCh].Font = Dp12_NewFont(MP6X_Param.MP6X_TextBoxFontSize);
                        textBoxMp6xAuxOptBtMix[source, outCh, inCh].ForeColor = MP6X_Param.MP6X_LabelColor;
                        textBoxMp6xAuxOptBtMix[source, outCh, inCh].Size = new Size(75, 24);
                        // Each source takes a block of three rows. The boxes fill the second and
                        // third row, and the first row of each block has no boxes. For example,
                        // source 2 with input 1 lands on row 1 + 1 + 6 = 8.
                        textBoxMp6xAuxOptBtMix[source, outCh, inCh].Location = new Point(MP6X_Param.MP6X_Mix_OutStartX + outCh * MP6X_Param.MP6X_Mix_XInter,
                            5 + (inCh + 1 + source * 3) * MP6X_Param.MP6X_Mix_YInter);
                        textBoxMp6xAuxOptBtMix[source, outCh, inCh].ValueEditedEndEvent += new TextBoxMp6xMix.ValueEditedEnd(TextBoxMp6xAuxOptBtMix_ValueEditedEndEvent);
                        textBoxMp6xAuxOptBtMix[source, outCh, inCh].PictureBoxClickedEvent += new TextBoxMp6xMix.PictureBoxClicked(MP6X_MixInputTextBox_AuxOptBt_PictureBoxClickedEvent);
                        // The "source,out,in" text in Tag identifies the cell when the edit and
                        // click handlers for this grid read it back.
                        textBoxMp6xAuxOptBtMix[source, outCh, inCh].Tag = source.ToString() + "," + outCh.ToString() + "," + inCh.ToString();
                        picMP6X_Mix_AuxOptBt.Controls.Add(textBoxMp6xAuxOptBtMix[source, outCh, inCh]);
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}

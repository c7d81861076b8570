/*
 * Builds and refreshes a mixer page with three tabs. Two tabs share an 8×16 percent grid for the
 * High-Level and RCA inputs. The third tab shows four stacked groups (Aux, Optical, Bluetooth, USB
 * Disk), each with an 8×2 grid and an on/off circle. The creation methods parent their controls to
 * panels and group boxes made earlier, so Flux_Mix_SourcePanel must run before the grid builders,
 * and every builder must run before any refresh indexes the control arrays. Edits write gains into
 * the mMP6XSetData mix arrays and send them to the DSP. Flux_Mix_All_Refresh reads
 * mDP12SetData.mInputSource and mMP6XSetData.mPath8And16Base to pick the visible panel, the eight
 * output columns on screen, and the values shown.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using CydeVik;

namespace DP12_PC
{
    public partial class Form1
    {
        #region Refresh
        /// <summary>
        /// Main resync of the page, called after the source or the output page changes; the first
        /// three calls run for every source, then one of two branches fills the panel for the
        /// current source.
        /// </summary>
        void Flux_Mix_All_Refresh()
        {
            Flux_Mix_SourceShowOrHide();
            Func_Flux_MixTopRefresh();
            Flux_Mix_TopShowOrHide();
            // High and Low (RCA) share one grid and one data array, told apart only by
            // mInputSource; every other source value falls to the Others branch.
            if (DP12_Param.DP12_High == mDP12SetData.mInputSource || DP12_Param.DP12_Low == mDP12SetData.mInputSource)//high or low
            {
                Flux_Mix_HiLow_OutputShowOrHide();
                Func_Flux_ShowMixHighLowInputValue();
                // This runs after Func_Flux_MixTopRefresh, which also writes this caption, so the
                // caption set here is the one that stays.
                if (DP12_Param.DP12_High == mDP12SetData.mInputSource)
                    gp_Flux_MixHighAndLow.Text = "High-Level";
                else
                    gp_Flux_MixHighAndLow.Text = "RCA";
                // Both panels sit at the same spot, so swapping Visible is what switches the tab
                // content.
                picFlux_Mix_SourceHighLow.Visible = true;
                picFlux_Mix_SourceOthers.Visible = false;
            }
            else
            {
                Flux_Mix_AuxOptBt_OutputShowOrHide();
                Flux_ShowMixAuxOptBtInputValue();
                Flux_MixAuxOptBtButtonShow();
                picFlux_Mix_SourceHighLow.Visible = false;
                picFlux_Mix_SourceOthers.Visible = true;
            }
        }
        #endregion

        #region Mix
        /// <summary>
        /// Creates the two overlapping content panels under picFlux_MixPannel.
        /// </summary>
        private void Flux_Mix_SourcePanel()
        {
            // The null checks make a repeat call add nothing, so the panels and their children
            // survive a second call.
            if (picFlux_Mix_SourceHighLow == null)
            {
                // Starting at y 64 leaves a top strip for the source tabs (y 0, height 30) and the
                // output labels (y 30, height 34), since 30 + 34 = 64.
                picFlux_Mix_SourceHighLow = new Panel()//Panel new
                {
                    Size = new Size(MP6X_Param.Flux_MainPanelWidth, MP6X_Param.Flux_MainPanelHigh - 64),
                    Location = new Point(0, 64),// left  , high panel
                    BackColor = MP6X_Param.Flux_MainBackColor
                };
                picFlux_MixPannel.Controls.Add(picFlux_Mix_SourceHighLow);
                picFlux_Mix_SourceHighLow.Parent = picFlux_MixPannel;
            }
            if (picFlux_Mix_SourceOthers == null)
            {
                picFlux_Mix_SourceOthers = new Panel()//Panel new
                {
                    Size = new Size(MP6X_Param.Flux_MainPanelWidth, MP6X_Param.Flux_MainPanelHigh - 64),
                    Location = new Point(0, 64),// left  , high panel
                    BackColor = MP6X_Param.Flux_MainBackColor
                };
                picFlux_MixPannel.Controls.Add(picFlux_Mix_SourceOthers);
                picFlux_Mix_SourceOthers.Parent = picFlux_MixPannel;
                // The High/Low panel is the one visible at start, matching source tab 0 being
                // selected.
                picFlux_Mix_SourceOthers.Visible = false;
            }
        }

        /// <summary>
        /// Builds the three source tabs; tab index 0 means High, 1 means RCA, 2 means all other
        /// sources.
        /// </summary>
        private void Flux_Mix_NewItem_InputSource()
        {
            // Each button is 290 wide and the x values step by 290, so the tabs abut: 60–350,
            // 350–640, 640–930.
            int[,] buttonLocations = new int[,]{{60, 0},
                {350, 0},
                {640, 0}};
            string[] stringTop = { "High-Level Mixer", "RCA Mixer", "Others Mixer" };
            for (int i = 0; i < 3; i++)
            {
                button_Flux_Mix_Source[i] = new ButtonM();
                button_Flux_Mix_Source[i].Parent = picFlux_MixPannel;
                button_Flux_Mix_Source[i].Size = new Size(290, 30);
                button_Flux_Mix_Source[i].Location = new Point(buttonLocations[i, 0], buttonLocations[i, 1]);
                button_Flux_Mix_Source[i].ImageNotSelected = Properties.Resources.Flux_Ch_UnClicked;
                button_Flux_Mix_Source[i].ImageSelected = Properties.Resources.Flux_Ch_Clicked;
                button_Flux_Mix_Source[i].Font = Dp12_NewFontBold(MP6X_Param.MP6X_MainSwitchSize);
                button_Flux_Mix_Source[i].UnselectTextColor = MP6X_Param.Flux_LabelColor;
                button_Flux_Mix_Source[i].SelectTextColor = MP6X_Param.Flux_YellowColor;
                button_Flux_Mix_Source[i].TextButton = stringTop[i];
                // The index is stored as a string and parsed back to an int by
                // Flux_Mixer_SourceButton_Click.
                button_Flux_Mix_Source[i].Tag = i.ToString();
                button_Flux_Mix_Source[i].Click += new System.EventHandler(Flux_Mixer_SourceButton_Click);
                picFlux_MixPannel.Controls.Add(button_Flux_Mix_Source[i]);
            }
            button_Flux_Mix_Source[0].selected = true;
        }
        /// <summary>
        /// Switches the source from a tab click. For tabs 0 and 1 it sets mInputSource itself. For
        /// tab 2 it hands over to Func_MP6X_MixDealWithOtherClick.
        /// </summary>
        private void Flux_Mixer_SourceButton_Click(Object sender, EventArgs e)
        {
            int index = Convert.ToInt32(((ButtonM)sender).Tag.ToString());
            Flux_Mixer_SourceTopSelected(index);
            Func_ExitMainMute();
            if (index == 0 || 1 == index)
            {
                Flux_Mix_HiLow_OutputShowOrHide();
                // Must happen before Flux_Mix_All_Refresh, which reads mInputSource to choose the
                // panel and the caption.
                mDP12SetData.mInputSource = index == 0 ? DP12_Param.DP12_High : DP12_Param.DP12_Low;
                DspSendRunStatusConfigData();
            }
            else
            {
                Func_MP6X_MixDealWithOtherClick();
            }
            Flux_Mix_All_Refresh();
            DspSendRunStatusConfigData();
        }
        /// <summary>
        /// Lights only the tab at index; an index outside 0..2 leaves all three unlit.
        /// </summary>
        void Flux_Mixer_SourceTopSelected(int index)
        {

            for (int i = 0; i < 3; i++)
            {
                button_Flux_Mix_Source[i].selected = i == index ? true : false;
            }
        }
        private void Flux_Mixer_NewItemOutputChannel()
        {
            Flux_Mixer_NewItemOutputLable();
            FLux_Mixer_NewItemOutput_1_8_9_16_Button();
            
        }
        /// <summary>
        /// Builds the two arrows that page the eight output columns: index 0 is the left arrow at x
        /// 90, index 1 the right arrow at x 930.
        /// </summary>
        private void FLux_Mixer_NewItemOutput_1_8_9_16_Button()
        {
            int[] x = new int[] { 90, 930 };
            for (int i = 0; i < 2; i++)
            {
                button_Flux_Mix_Channel_LeftRight[i] = new ButtonM();
                button_Flux_Mix_Channel_LeftRight[i].Size = new Size(18, 21);
                button_Flux_Mix_Channel_LeftRight[i].Location = new Point(x[i], 35);
                button_Flux_Mix_Channel_LeftRight[i].ImageNotSelected = i == 0 ? Properties.Resources.Flux_LeftArrowGray : Properties.Resources.Flux_RightArrowGray;
                button_Flux_Mix_Channel_LeftRight[i].ImageSelected = i == 0 ? Properties.Resources.Flux_LeftArrowGreen : Properties.Resources.Flux_RightArrowGreen;
                button_Flux_Mix_Channel_LeftRight[i].Tag = i.ToString();
                button_Flux_Mix_Channel_LeftRight[i].Click += new System.EventHandler(Flux_Button_Mix_Channel_LeftRight_Click);
                picFlux_MixPannel.Controls.Add(button_Flux_Mix_Channel_LeftRight[i]);
            }
            // Starts with the right arrow lit, which is the state Func_Flux_MixTopRefresh sets
            // when mPath8And16Base is 0.
            button_Flux_Mix_Channel_LeftRight[1].selected = true;
        }
        private void Flux_Mixer_NewItemOutputLable()
        {
            // Builds the eight output column headers at x steps of MP6X_Mix_XInter; this text is
            // replaced with the tableLang text on each Func_Flux_MixTopRefresh.
            for (int i = 0; i < 8; i++)
            {
                lb_flux_outputCh[i] = new Label();
                lb_flux_outputCh[i].Size = new Size(75, 34);
                lb_flux_outputCh[i].Location = new Point(MP6X_Param.Flux_Mix_OutStartX + i * MP6X_Param.MP6X_Mix_XInter, 30);
                lb_flux_outputCh[i].Text = "Output\nChannel " + (Func_ShowPath2RealPath(i) + 1).ToString();
                lb_flux_outputCh[i].Font = Dp12_NewFont(MP6X_Param.MP6X_TopLabelSize);
                lb_flux_outputCh[i].ForeColor = MP6X_Param.Flux_LabelColor;
                lb_flux_outputCh[i].TextAlign = ContentAlignment.MiddleCenter;
                picFlux_MixPannel.Controls.Add(lb_flux_outputCh[i]);
            }
        }
        /// <summary>
        /// Pages between the two output banks by flipping mPath8And16Base between 0 and 8.
        /// </summary>
        private void Flux_Button_Mix_Channel_LeftRight_Click(Object sender, EventArgs e)
        {
            int index = Convert.ToInt32(((ButtonM)sender).Tag.ToString());
            // Only the arrow that points to the other bank acts. With base 0, right (index 1) sets
            // 8. With base 8, left (index 0) sets 0. Pressing the arrow for the bank already shown
            // does nothing and skips the refresh.
            if ((0 == index && 8 == mMP6XSetData.mPath8And16Base) || (1 == index && 0 == mMP6XSetData.mPath8And16Base))
            {
                mMP6XSetData.mPath8And16Base = mMP6XSetData.mPath8And16Base == 0 ? 8 : 0;
                Flux_Mix_All_Refresh();
            }
        }
        private void Flux_Mixter_NewItem_HighLow()
        {
            Flux_Mixer_NewItem_HighLowGroupBox();
            Flux_Mixer_NewItem_HighLowTextBox();
            Flux_Mixer_HighLow_InputChannel();
        }
        /// <summary>
        /// Reuses an existing box if there is one, but reparents and resizes it each call; the
        /// height OutStartY + 16 × YInter gives room for all sixteen input rows.
        /// </summary>
        private void Flux_Mixer_NewItem_HighLowGroupBox()
        {
            if (gp_Flux_MixHighAndLow == null)
                gp_Flux_MixHighAndLow = new GroupBoxWithBox();
            gp_Flux_MixHighAndLow.Parent = picFlux_Mix_SourceHighLow;
            gp_Flux_MixHighAndLow.BoxLineColor = MP6X_Param.Flux_GroupBoxLineColor;
            gp_Flux_MixHighAndLow.Size = new Size(MP6X_Param.Flux_MainPanelWidth - 40, MP6X_Param.Flux_Mix_OutStartY + MP6X_Param.Flux_Mix_YInter * 16);
            gp_Flux_MixHighAndLow.Location = new Point(20, 0);
            gp_Flux_MixHighAndLow.Text = "High-Level";
            picFlux_Mix_SourceHighLow.Controls.Add(gp_Flux_MixHighAndLow);
        }
        /// <summary>
        /// Builds the 8×16 grid: first index i is the on-screen output column, second index j the
        /// input row, with a "%" label beside each box.
        /// </summary>
        private void Flux_Mixer_NewItem_HighLowTextBox()
        {
            // Shifts every box 10 px left of the column's header x.
            int specialx = -10;
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 16; j++)
                {
                    textBoxFluxHighLowMix[i, j] = new TextBoxFluxMixPerCent();
                    textBoxFluxHighLowMix[i, j].Font = Dp12_NewFont(MP6X_Param.MP6X_TextBoxFontSize);
                    textBoxFluxHighLowMix[i, j].Size = new Size(50, 20);
                    textBoxFluxHighLowMix[i, j].TextColor = MP6X_Param.Flux_LabelColor;
                    textBoxFluxHighLowMix[i, j].SetBackColor = MP6X_Param.Flux_ComboxBackColor;
                    textBoxFluxHighLowMix[i, j].Location = new Point(MP6X_Param.Flux_Mix_OutStartX + i * MP6X_Param.Flux_Mix_XInter + specialx, MP6X_Param.Flux_Mix_OutStartY + j * MP6X_Param.Flux_Mix_YInter);
                    // The "i,j" tag is how the edit handler finds the cell, since all 128 boxes
                    // share one handler.
                    textBoxFluxHighLowMix[i, j].Tag = i.ToString() + "," + j.ToString();
                    textBoxFluxHighLowMix[i, j].MaxValue = 100;
                    textBoxFluxHighLowMix[i, j].MinValue = 0;
                    // Starts at 100 until Func_Flux_ShowMixHighLowInputValue loads stored values.
                    textBoxFluxHighLowMix[i, j].SetValue = 100;
                    textBoxFluxHighLowMix[i, j].ValueEditedEndEvent += new TextBoxFluxMixPerCent.ValueEditedEnd(Flux_Mixer_HighLow_TextBox_ValueEditedEndEvent);
                    gp_Flux_MixHighAndLow.Controls.Add(textBoxFluxHighLowMix[i, j]);
                    lb_flux_percent[i, j] = new Label();
                    lb_flux_percent[i, j].Font = Dp12_NewFont(MP6X_Param.MP6X_TextBoxFontSize);
                    lb_flux_percent[i, j].Width = 15;
                    lb_flux_percent[i, j].Text = "%";
                    // The x offset of 52 puts the "%" just right of the 50‑px box, and the +3
                    // lowers it to line up with the box text.
                    lb_flux_percent[i, j].Location = new Point(MP6X_Param.Flux_Mix_OutStartX + i * MP6X_Param.Flux_Mix_XInter + specialx + 52, MP6X_Param.Flux_Mix_OutStartY + j * MP6X_Param.Flux_Mix_YInter + 3);
                    lb_flux_percent[i, j].ForeColor = MP6X_Param.Flux_LabelColor;
                    gp_Flux_MixHighAndLow.Controls.Add(lb_flux_percent[i, j]);
                }
            }
        }
        /// <summary>
        /// Stores an edited percent into the High or RCA mix and sends that whole mix config to the
        /// DSP.
        /// </summary>
        private void Flux_Mixer_HighLow_TextBox_ValueEditedEndEvent(Object sender, int value, bool sendToDsp)
        {
            TextBoxFluxMixPerCent temp = (TextBoxFluxMixPerCent)sender;
            int i, j;
            Func_MP6X_GetOutAndInChByString(temp.Tag.ToString(), out i, out j);
            // The first index is 0 for High and 1 for any other source. The column i is passed
            // through Func_ShowPath2RealPath before use as the output index, while the input row j
            // is used as is.
            MP6X_InputSet in1 = mMP6XSetData.mMp6xHighLowInputMix[
                mDP12SetData.mInputSource == DP12_Param.DP12_High? 0: 1, // high low index
                Func_ShowPath2RealPath(i), // out 
                j];// in
            // Zero percent means off: the cell is disabled with gain 0. Any other value enables it
            // with the gain from Func_MP6X_GetInputGainByPercent.
            if (value == 0)
            {
                in1.mbEnable = false;
                in1.mInputGain = 0;
            }
            else
            {
                in1.mbEnable = true;
                in1.mInputGain = Func_MP6X_GetInputGainByPercent(value);
            }
            DspSendMixHiLowConfigData(mDP12SetData.mInputSource);
        }
        /// <summary>
        /// Builds the sixteen "Input Channel n" row labels, placed 130 px left of the first column
        /// and 2 px lower than their row.
        /// </summary>
        private void Flux_Mixer_HighLow_InputChannel()
        {
            int specialx = -130;
            int specialy = 2;
            for (int j = 0; j < 16; j++)
            {
                lb_flux_mix_highlow_input[j] = new Label();
                lb_flux_mix_highlow_input[j].Font = Dp12_NewFont(MP6X_Param.MP6X_TopLabelSize);
                lb_flux_mix_highlow_input[j].ForeColor = MP6X_Param.MP6X_LabelColor;
                lb_flux_mix_highlow_input[j].TextAlign = ContentAlignment.TopLeft;
                lb_flux_mix_highlow_input[j].Size = new Size(120, 15);
                lb_flux_mix_highlow_input[j].Location = new Point(MP6X_Param.Flux_Mix_OutStartX + specialx, MP6X_Param.Flux_Mix_OutStartY + j * MP6X_Param.Flux_Mix_YInter + specialy);
                lb_flux_mix_highlow_input[j].Text = "Input Channel " + (j + 1).ToString();
                gp_Flux_MixHighAndLow.Controls.Add(lb_flux_mix_highlow_input[j]);
            }
        }
        /// <summary>
        /// Loads stored High or RCA gains into the grid as percents; it does nothing while another
        /// source is active.
        /// </summary>
        void Func_Flux_ShowMixHighLowInputValue()
        {
            if (mDP12SetData.mInputSource != DP12_Param.DP12_High && mDP12SetData.mInputSource != DP12_Param.DP12_Low)
                return;

            for (int m = 0; m < 8; m++)
            {

                for (int n = 0; n < 16; n++)
                {
                    // Reads the same [source, output, input] cell that
                    // Flux_Mixer_HighLow_TextBox_ValueEditedEndEvent writes, so a stored value
                    // reappears in the box it came from.
                    MP6X_InputSet in1 = mMP6XSetData.mMp6xHighLowInputMix[
                        mDP12SetData.mInputSource == DP12_Param.DP12_High? 0: 1, // high low index
                        Func_ShowPath2RealPath(m), // out
                        n]; // in
                    textBoxFluxHighLowMix[m, n].SetValue = Func_Flux_GetPercentByInputGain(in1);
                }
            }
        }
        /// <summary>
        /// Builds the four Others groups, each with an 8×2 percent grid, a selection circle, an
        /// on/off label and two input row labels.
        /// </summary>
        private void Flux_Mixter_NewItem_OthersSource()
        {
            int specialx = -10;
            int specialy = 30;
            int specialx2 = -115;
            int specialy2 = 3;
            int specialx3 = -120;
            int specialy3 = 30;
            // The caption order sets the group index i, which Flux_MixAuxOptBtChangeSrcByIndex
            // maps to Aux, Optical, BlueToothAndUsb and Usb in the same order.
            string[] sourceTop = new string[] { "Aux", "Optical", "Bluetooth", "USB Disk" };

            for (int i = 0; i < 4; i++)
            {
                gp_Flux_MixOther[i] = new GroupBoxWithBox();
                gp_Flux_MixOther[i].Parent = picFlux_Mix_SourceOthers;
                gp_Flux_MixOther[i].BoxLineColor = MP6X_Param.Flux_GroupBoxLineColor;
                gp_Flux_MixOther[i].Size = new Size(MP6X_Param.Flux_MainPanelWidth - 40, 120);
                // Groups are 120 tall and placed every 140 px, leaving a 20‑px gap; group 3 starts
                // at y 420.
                gp_Flux_MixOther[i].Location = new Point(20, 140 * i);
                gp_Flux_MixOther[i].Text = sourceTop[i];
                picFlux_Mix_SourceOthers.Controls.Add(gp_Flux_MixOther[i]);
                for (int j = 0; j < 8; j++)
                {
                    for (int k = 0; k < 2; k++)
                    {
                        textBoxFluxAuxOptBtMix[i, j, k] = new TextBoxFluxMixPerCent();
                        textBoxFluxAuxOptBtMix[i, j, k].Font = Dp12_NewFont(MP6X_Param.MP6X_TextBoxFontSize);
                        textBoxFluxAuxOptBtMix[i, j, k].Size = new Size(50, 20);
                        textBoxFluxAuxOptBtMix[i, j, k].TextColor = MP6X_Param.Flux_LabelColor;
                        textBoxFluxAuxOptBtMix[i, j, k].SetBackColor = MP6X_Param.Flux_ComboxBackColor;
                        // specialy = 30 pushes the two rows down so the circle and on/off label
                        // fit on top.
                        textBoxFluxAuxOptBtMix[i, j, k].Location = new Point(MP6X_Param.Flux_Mix_OutStartX + j * MP6X_Param.Flux_Mix_XInter + specialx, MP6X_Param.Flux_Mix_OutStartY + k * MP6X_Param.Flux_Mix_YInter + specialy);
                        // The "src,out,in" tag is parsed by Func_MP6X_GetSrcAndOutAndInChByString
                        // in the edit handler.
                        textBoxFluxAuxOptBtMix[i, j, k].Tag = i.ToString() + "," + j.ToString() + "," + k.ToString();
                        textBoxFluxAuxOptBtMix[i, j, k].MaxValue = 100;
                        textBoxFluxAuxOptBtMix[i, j, k].MinValue = 0;
                        textBoxFluxAuxOptBtMix[i, j, k].SetValue = 100;
                        textBoxFluxAuxOptBtMix[i, j, k].ValueEditedEndEvent += new TextBoxFluxMixPerCent.ValueEditedEnd(Flux_Mixer_Others_TextBox_ValueEditedEndEvent);
                        textBoxFluxAuxOptBtMix[i, j, k].Tag = i.ToString() + "," + j.ToString() + "," + k.ToString();
                        gp_Flux_MixOther[i].Controls.Add(textBoxFluxAuxOptBtMix[i, j, k]);
                        lb_flux_other_percent[i, j, k] = new Label();
                        lb_flux_other_percent[i, j, k].Font = Dp12_NewFont(MP6X_Param.MP6X_TextBoxFontSize);
                        lb_flux_other_percent[i, j, k].Width = 15;
                        lb_flux_other_percent[i, j, k].Text = "%";
                        lb_flux_other_percent[i, j, k].Location = new Point(MP6X_Param.Flux_Mix_OutStartX + j * MP6X_Param.Flux_Mix_XInter + specialx + 52, MP6X_Param.Flux_Mix_OutStartY + k * MP6X_Param.Flux_Mix_YInter + 3 + specialy);
                        lb_flux_other_percent[i, j, k].ForeColor = MP6X_Param.Flux_LabelColor;
                        gp_Flux_MixOther[i].Controls.Add(lb_flux_other_percent[i, j, k]);
                    }
                }

                // Circle button whose tag is the group index; it shows which of the four sources
                // is active.
                button_Flux_MixAuxOptBtSelect[i] = new ButtonM
                {
                    BackColor = Color.Transparent,
                    ImageNotSelected = Properties.Resources.Flux_BigCircle_Gray,
                    ImageSelected = Properties.Resources.Flux_BigCircle_Green,
                    ImageDisabled = Properties.Resources.Flux_BigCircle_Dark,
                    Size = new Size(16, 16),
                    Location = new Point(MP6X_Param.Flux_Mix_OutStartX + specialx2, MP6X_Param.Flux_Mix_OutStartY + specialy2),
                    Tag = i.ToString(),
                };
                button_Flux_MixAuxOptBtSelect[i].Click += new System.EventHandler(Flux_Mixer_Button_Others_AuxOptBt_Click);
                gp_Flux_MixOther[i].Controls.Add(button_Flux_MixAuxOptBtSelect[i]);
                Label onOffLabel = new Label();
                onOffLabel.Font = Dp12_NewFont(MP6X_Param.MP6X_TextBoxFontSize);
                onOffLabel.Width = 50;
                onOffLabel.Text = "on/off";
                onOffLabel.Location = new Point(MP6X_Param.Flux_Mix_OutStartX + specialx2 + 20, MP6X_Param.Flux_Mix_OutStartY + specialy2);
                onOffLabel.ForeColor = MP6X_Param.Flux_LabelColor;
                gp_Flux_MixOther[i].Controls.Add(onOffLabel);
                for (int j = 0; j < 2; j++)
                {
                    Label inputLabel = new Label();
                    inputLabel.Font = Dp12_NewFont(MP6X_Param.MP6X_TopLabelSize);
                    inputLabel.ForeColor = MP6X_Param.MP6X_LabelColor;
                    inputLabel.TextAlign = ContentAlignment.TopLeft;
                    inputLabel.Size = new Size(120, 15);
                    inputLabel.Location = new Point(MP6X_Param.Flux_Mix_OutStartX + specialx3, MP6X_Param.Flux_Mix_OutStartY + j * MP6X_Param.Flux_Mix_YInter + specialy3);
                    inputLabel.Text = "Input Channel " + (j + 1).ToString();
                    gp_Flux_MixOther[i].Controls.Add(inputLabel);
                }
            }
        }
        /// <summary>
        /// Makes the clicked group's source active and sends the run status to the DSP.
        /// </summary>
        private void Flux_Mixer_Button_Others_AuxOptBt_Click(Object sender, EventArgs e)
        {
            int index = Convert.ToInt32(((ButtonM)sender).Tag.ToString());
            Flux_MixAuxOptBtChangeSrcByIndex(index);
            DspSendRunStatusConfigData();
        }
        /// <summary>
        /// Edits a cell in one of the four groups.
        /// </summary>
        private void Flux_Mixer_Others_TextBox_ValueEditedEndEvent(Object sender, int value, bool sendToDsp)
        {
            TextBoxFluxMixPerCent temp = (TextBoxFluxMixPerCent)sender;
            int i, j, k;
            Func_MP6X_GetSrcAndOutAndInChByString(temp.Tag.ToString(), out i, out j, out k);
            // Editing any box first makes its group's source the active one, so the send below
            // uses that source.
            Flux_MixAuxOptBtChangeSrcByIndex(i);
            // Output columns go through Func_ShowPath2RealPath, as in the High/Low grid; k is the
            // input row 0 or 1.
            MP6X_InputSet in1 = mMP6XSetData.mMp6xAuxOptBtInputMix[i, // src 
                Func_ShowPath2RealPath(j), // out
                k]; // in
            // Same rule as the High/Low grid: 0 disables the cell with gain 0, and any other
            // percent enables it with the converted gain.
            if (value == 0)
            {
                in1.mbEnable = false;
                in1.mInputGain = 0;
            }
            else
            {
                in1.mbEnable = true;
                in1.mInputGain = Func_MP6X_GetInputGainByPercent(value);
            }
            DspSendMixAuxOptBtConfigData(mDP12SetData.mInputSource);
        }
        /// <summary>
        /// Maps a group index to an input source. An index outside 0..3 leaves mInputSource as it
        /// was, but the steps below still run.
        /// </summary>
        private void Flux_MixAuxOptBtChangeSrcByIndex(int src)
        {
            if (src == 0)
                mDP12SetData.mInputSource = DP12_Param.DP12_Aux;
            else if (1 == src)
                mDP12SetData.mInputSource = DP12_Param.DP12_Optical;
            else if (2 == src)
                mDP12SetData.mInputSource = DP12_Param.DP12_BlueToothAndUsb;
            else if (3 == src)
                mDP12SetData.mInputSource = DP12_Param.DP12_Usb;

            // Records the chosen source as the last one used among the Others sources.
            mDP12SetData.mLastInputSourceInOthers = mDP12SetData.mInputSource;
            Func_ExitMainMute();
            Flux_MixAuxOptBtButtonShow();
        }
        /// <summary>
        /// Syncs the page header with the current state: the arrows, the translated output headers
        /// and the lit source tab.
        /// </summary>
        void Func_Flux_MixTopRefresh()
        {
            bool showsPaths1To8;
            if (mMP6XSetData.mPath8And16Base != 0)
                showsPaths1To8 = false;
            else
                showsPaths1To8 = true;

            // The lit arrow is the one that leads to the other bank. Base 0 lights the right
            // arrow, and base 8 lights the left.
            button_Flux_Mix_Channel_LeftRight[0].selected = !showsPaths1To8;
            button_Flux_Mix_Channel_LeftRight[1].selected = showsPaths1To8;
            for (int m = 0; m < 8; m++)
            {
                // The numbers come from Func_ShowPath2RealPath(m) + 1, so the headers follow the
                // current bank.
                lb_flux_outputCh[m].Text = tableLang["mp6x_mix_lable_output"].ToString() + "\n"
                    + tableLang["mp6x_mix_lable_ch"].ToString() + (Func_ShowPath2RealPath(m) + 1).ToString();
            }

            // High selects tab 0 and Low tab 1. Every other source selects tab 2.
            int index = 0;
            if (DP12_Param.DP12_High == mDP12SetData.mInputSource)
            {
                index = 0;
            }
            else if (DP12_Param.DP12_Low == mDP12SetData.mInputSource)
            {
                index = 1;
                gp_Flux_MixHighAndLow.Text = "High-Level";
            }
            else
            {
                index = 2;
                gp_Flux_MixHighAndLow.Text = "RCA";
            }
            for (int n = 0; n < 3; n++)
                button_Flux_Mix_Source[n].selected = n == index ? true : false;
        }
        /// <summary>
        /// Turns a stored gain into a 0..100 percent by its linear place between
        /// DP12_InputGainTrackMin and DP12_InputGainTrackMax. A disabled cell reads 0 whatever its
        /// gain.
        /// </summary>
        int Func_Flux_GetPercentByInputGain(MP6X_InputSet inInput)
        {
            // Example: a gain halfway between min and max gives 50, and a gain at max gives 100.
            // Multiplying by 100 before dividing keeps precision, and the (int) cast drops any
            // fraction.
            if (inInput.mbEnable)
                return (int)((inInput.mInputGain - DP12_Param.DP12_InputGainTrackMin) * 100 / (DP12_Param.DP12_InputGainTrackMax - DP12_Param.DP12_InputGainTrackMin));
            else
                return 0;
        }

        /// <summary>
        /// Shows only the High/Low cells the connected product has. With no USB interface object it
        /// changes nothing; with the interface closed it shows every cell.
        /// </summary>
        void Flux_Mix_HiLow_OutputShowOrHide()
        {
            if (usbIntr == null)
                return;
            if (usbIntr.CheckUsbOpened())
            {
                // Column limit for the current bank. Example: a product with 12 outputs on base 0
                // gets limited = 8, so all eight columns show; on base 8 the count comes from
                // Func_RealPath2ShowPath.
                int limited = Func_RealPath2ShowPath(mProductDetailGot.mProductOutPathCount);
                if (mProductDetailGot.mProductOutPathCount >= 8 && mMP6XSetData.mPath8And16Base == 0)
                    limited = 8;
                for (int i = 0; i < 8; i++)
                {
                    // A cell shows only if both its column is within limited and its row is within
                    // mProductInPathCount.
                    bool isTotalVisible = i < limited ? true : false;
                    for (int j = 0; j < 16; j++)
                    {
                        bool visiOrNot = j < mProductDetailGot.mProductInPathCount ? true : false;
                        visiOrNot = visiOrNot && isTotalVisible;
                        textBoxFluxHighLowMix[i, j].Visible = visiOrNot;
                        lb_flux_mix_highlow_input[j].Visible = visiOrNot;
                        lb_flux_percent[i, j].Visible = visiOrNot;
                    }
                }

                // Resets each row label from the input count alone, overriding the last per-cell
                // value from the loop above, so a row label stays shown even when every column is
                // hidden.
                for (int j = 0; j < 16; j++)
                {
                    bool hasInput = j < mProductDetailGot.mProductInPathCount ? true : false;
                    lb_flux_mix_highlow_input[j].Visible = hasInput;
                }
            }
            else
            {
                for (int i = 0; i < 8; i++)
                {
                    for (int j = 0; j < 16; j++)
                    {
                        textBoxFluxHighLowMix[i, j].Visible = true;
                        lb_flux_mix_highlow_input[j].Visible = true;
                        lb_flux_percent[i, j].Visible = true;
                    }
                }
            }
        }
        /// <summary>
        /// Same column and row limits as the High/Low grid, applied to all four Others groups; here
        /// there are only two input rows, and the output headers are also set.
        /// </summary>
        void Flux_Mix_AuxOptBt_OutputShowOrHide()
        {
            if (usbIntr == null)
                return;
            if (usbIntr.CheckUsbOpened())
            {
                int limited = Func_RealPath2ShowPath(mProductDetailGot.mProductOutPathCount);
                if (mProductDetailGot.mProductOutPathCount >= 8 && mMP6XSetData.mPath8And16Base == 0)
                    limited = 8;
                // The output headers are set again on each of the four passes, with the same
                // result every time.
                for (int m = 0; m < 4; m++)                 
                {

                    for (int i = 0; i < 8; i++)
                    {
                        bool visiableOrNot = i < limited ? true : false;
                        lb_flux_outputCh[i].Visible = visiableOrNot;
                        for (int j = 0; j < 2; j++)
                        {
                            bool isTotalVisible = j < mProductDetailGot.mProductInPathCount ? true : false;
                            isTotalVisible = isTotalVisible && visiableOrNot;
                            textBoxFluxAuxOptBtMix[m, i, j].Visible = isTotalVisible;
                            lb_flux_other_percent[m, i, j].Visible = isTotalVisible;
                        }
                    }
                }
            }
            else
            {
                for (int m = 0; m < 4; m++)                 
                {
                    for (int i = 0; i < 8; i++)
                    {
                        lb_flux_outputCh[i].Visible = true;
                        for (int j = 0; j < 2; j++)
                        {
                            textBoxFluxAuxOptBtMix[m, i, j].Visible = true;
                            lb_flux_other_percent[m, i, j].Visible = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sets header and arrow visibility from the product's output count.
        /// </summary>
        void Flux_Mix_TopShowOrHide()
        {
            if (usbIntr == null)
                return;
            if (usbIntr.CheckUsbOpened())
            {
                // Uses the same column limit rule as the two grid methods, so headers and cells
                // hide together.
                int limited = Func_RealPath2ShowPath(mProductDetailGot.mProductOutPathCount);
                if (mProductDetailGot.mProductOutPathCount >= 8 && mMP6XSetData.mPath8And16Base == 0)
                    limited = 8;
                for (int i = 0; i < 8; i++)
                {
                    bool isVisible = i < limited ? true : false;
                    lb_flux_outputCh[i].Visible = isVisible;
                }

                // Products with eight or fewer outputs have a single bank, so both arrows are
                // hidden; this method makes them visible again only in the branch where the USB
                // interface is not open.
                if (mProductDetailGot.mProductOutPathCount <= 8)
                {
                    button_Flux_Mix_Channel_LeftRight[0].Visible = false;
                    button_Flux_Mix_Channel_LeftRight[1].Visible = false;
                }
            }
            else
            {
                for (int i = 0; i < 8; i++)
                {
                    lb_flux_outputCh[i].Visible = true;
                }
                button_Flux_Mix_Channel_LeftRight[0].Visible = true;
                button_Flux_Mix_Channel_LeftRight[1].Visible = true;
            }
        }

        /// <summary>
        /// Loads stored gains into all four Others grids, reading the same [src, output, input]
        /// cells the edit handler writes, then relights the circle for the current source.
        /// </summary>
        void Flux_ShowMixAuxOptBtInputValue()
        {
            for (int m = 0; m < 4; m++)
            {
                for (int i = 0; i < 8; i++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        MP6X_InputSet in1 = mMP6XSetData.mMp6xAuxOptBtInputMix[m,// src 
                            Func_ShowPath2RealPath(i), // out
                            j]; // in
                        textBoxFluxAuxOptBtMix[m, i, j].SetValue = Func_Flux_GetPercentByInputGain(in1);
                    }
                }
            }
            Flux_MixAuxOptBtButtonShow();
        }
        /// <summary>
        /// Lights the circle of the active Others source.
        /// </summary>
        void Flux_MixAuxOptBtButtonShow()
        {
            // 4 matches no circle, so all four go dark when the source is High, Low or any other
            // value.
            int index = 4;
            if (mDP12SetData.mInputSource == DP12_Param.DP12_Aux)
                index = 0;
            else if (mDP12SetData.mInputSource == DP12_Param.DP12_Optical)
                index = 1;
            else if (mDP12SetData.mInputSource == DP12_Param.DP12_BlueToothAndUsb)
                index = 2;
            else if (mDP12SetData.mInputSource == DP12_Param.DP12_Usb)
                index = 3;

            for (int i = 0; i < 4; i++)
            {
                if (i == index)
                    button_Flux_MixAuxOptBtSelect[i].selected = true;
                else
                    button_Flux_MixAuxOptBtSelect[i].selected = false;
            }
        }
        #endregion


    }
}

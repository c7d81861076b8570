/*
 * Builds and drives the Flux panel's per-output controls for polarity inversion, delay and master
 * volume, plus the preset select and copy menu and a few frequency and channel helpers. Creator
 * methods place labels, buttons and text boxes on picFlux_MainPannel and hook their events. The
 * handlers map each displayed path to a real output with Func_ShowPath2RealPath and write into the
 * current memory slot of mDP12SetData or mMP6XSetData. Link buttons copy a change to other outputs
 * whose bLinkPair flag is set. The DSP is sent data only when the caller's sendToDsp, mouse-end or
 * click flag says so.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using DP12_PC;
using CydeVik;


namespace DP12_PC
{
    public partial class Form1 : Form
    {
        //////////////////////
        //Revert180

        private void Flux_TextBox_Revert180_ValueEditedEndEvent(object sender, bool Revert180, bool sendToDsp) {
            // The sender's Tag holds the displayed path index as text, so the real output index
            // must be looked up before the model is written.
            TextBoxFluxRevert180 tempText = (TextBoxFluxRevert180)sender;

            int path = System.Convert.ToInt32(tempText.Tag.ToString());
            int realPath = Func_ShowPath2RealPath(path);

            // The model slot is keyed by the current memory and the real output, while the text
            // box array is keyed by the displayed path.
            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].b180Dge = Revert180;
            textBoxFluxRevert180[path].Revert180 = Revert180;

            // When this path's link button is selected, every output flagged bLinkPair gets the
            // same polarity, and the linked text boxes are refreshed.
            if (button_flux_GainAnd180Link[path].selected)
                Flux_180Revert_Link_Method(Revert180);

            if (sendToDsp)
                DspSendOutputConfigData(mDP12SetData.mMemory);
        }

        /// <summary>
        /// Click handler for a polarity button: inverts the displayed path's flag, stores it in the
        /// model and always sends the output config afterwards.
        /// </summary>
        private void Flux_Button_180Revert_AddSub_Click(object sender, EventArgs e) {
            ButtonM tempButton = (ButtonM)sender;
            // The Tag has the form "path,n"; only the path part is used to choose the channel.
            Func_MP6X_GetOutAndInChByString(tempButton.Tag.ToString(), out int path, out int addOrSub);

            bool revert180 = !textBoxFluxRevert180[path].Revert180;
            textBoxFluxRevert180[path].Revert180 = revert180;
            int realPath = Func_ShowPath2RealPath(path);
            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].b180Dge = revert180;

            if (button_flux_GainAnd180Link[path].selected)
                Flux_180Revert_Link_Method(revert180);

            DspSendOutputConfigData(mDP12SetData.mMemory);

        }

        /// <summary>
        /// Copies bRevert to the model of every output whose bLinkPair flag is set, across all
        /// MP6X_Param.Max_Out_Ch outputs. It then reloads the text box of each of the 8 displayed
        /// paths whose link button is selected from its real output's model.
        /// </summary>
        private void Flux_180Revert_Link_Method(bool bRevert) {

            // link，同步revert180
            for (int index = 0; index < MP6X_Param.Max_Out_Ch; index++)
            {
                if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, index].bLinkPair)
                {
                    // link , same value.
                    mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, index].b180Dge = bRevert;
                }
            }
            // The second loop runs over displayed paths, so each real output must be looked up
            // again before reading its value back.
            for (int Path = 0; Path < 8; Path++) {
                if (button_flux_GainAnd180Link[Path].selected) {
                    int realPath = Func_ShowPath2RealPath(Path);

                    textBoxFluxRevert180[Path].Revert180 = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].b180Dge;

                }
            }
        }

        //////////////////////
        //Delay
        private void Flux_Delay_AllShowRefresh()
        {
            // Relabels the channels first, then reloads the enable state and delay value of each
            // of the 8 displayed paths for the current memory.
            Flux_TimeDelayShowChannelStringByChNumber();
            Flux_TimeDelayShow_DelayEnable_ByChNumber();
        }

        /// <summary>
        /// Creation order: labels, enable buttons, text boxes, step buttons, unit buttons. All
        /// per-path arrays must be filled before Flux_TimeDelayShow_DelayEnable_ByChNumber reads
        /// them.
        /// </summary>
        private void Flux_Delay_NewItem()
        {
            Flux_Delay_NewItemChannelLabel();
            FLux_Delay_NewItemEnableButton();
            FLux_Delay_NewItemTextBox();
            FLux_Delay_NewItemAddSubButton();
            FLux_Delay_NewItemMsCmButton();
        }

        private void Flux_Delay_NewItemChannelLabel()
        {
            // The eight paths form a grid of four columns and two rows: index / 2 picks the column
            // and index % 2 the row. Index 5, for example, sits in column 2 on the lower row.
            int xShift = 12;
            int yShift = 0;

            for (int index = 0; index < 8; index++)
            {
                // The starting text follows the displayed index;
                // Flux_TimeDelayShowChannelStringByChNumber later replaces it with the real
                // channel number.
                lb_Flux_DelayChannel[index] = new System.Windows.Forms.Label
                {
                    Size = new System.Drawing.Size(35, 18),
                    Location = new System.Drawing.Point(MP6X_Param.Flux_Delay_XStart + (index / 2) * MP6X_Param.Flux_Delay_XInter + xShift, MP6X_Param.Flux_Delay_YStart + (index % 2 == 0 ? 0 : MP6X_Param.Flux_Delay_YInter) + yShift),
                    AutoSize = false,
                    ForeColor = MP6X_Param.Flux_LabelColor,
                    Font = Dp12_NewFontBold(MP6X_Param.Flux_Eq_LabelSize),
                    TextAlign = ContentAlignment.MiddleCenter,
                    Text = "Ch" + (index + 1)
                };
                picFlux_MainPannel.Controls.Add(lb_Flux_DelayChannel[index]);
            }
        }

        private void FLux_Delay_NewItemEnableButton()
        {
            // The enable button sits 60 pixels right of the label and 3 pixels lower, in the same
            // grid cell.
            int xShift = 60;
            int yShift = 3;

            for (int index = 0; index < 8; index++)
            {
                // The Tag holds the displayed path so Flux_Button_DelayEnable_Click can find its
                // row.
                button_flux_DelayEnable[index] = new ButtonM
                {
                    Visible = true,
                    BackColor = Color.Transparent,
                    ImageNotSelected = DP12_PC.Properties.Resources.Flux_GainAnd180_Gray,
                    ImageSelected = DP12_PC.Properties.Resources.Flux_GainAnd180_Green,
                    UnselectTextColor = MP6X_Param.Flux_LabelColor,
                    Font = Dp12_NewFont(MP6X_Param.Flux_Eq_ButtonTextSize),
                    Size = new System.Drawing.Size(13, 13),
                    Location = new System.Drawing.Point(MP6X_Param.Flux_Delay_XStart + (index / 2) * MP6X_Param.Flux_Delay_XInter + xShift, MP6X_Param.Flux_Delay_YStart + (index % 2 == 0 ? 0 : MP6X_Param.Flux_Delay_YInter) + yShift),
                    Tag = index.ToString()
                };
                button_flux_DelayEnable[index].Click += new System.EventHandler(this.Flux_Button_DelayEnable_Click);
                picFlux_MainPannel.Controls.Add(button_flux_DelayEnable[index]);
            }
        }

        private void FLux_Delay_NewItemTextBox()
        {
            int xShift = 12;
            int yShift = 20;

            for (int index = 0; index < 8; index++)
            {
                // The text box starts with the real output at the same index in the current
                // memory, and is limited to the DP12 input delay track range.
                textboxFluxDelay[index] = new TextBoxMp6xDelay()
                {
                    Font = Dp12_NewFont(MP6X_Param.MP6X_TextBoxFontSize),
                    SetBackColor = MP6X_Param.Flux_ComboxBackColor,
                    TextColor = MP6X_Param.MP6X_LabelColor,
                    MaxDelay = DP12_Param.DP12_InputDelayTrackMax,
                    MinDelay = DP12_Param.DP12_InputDelayTrackMin,
                    Size = new System.Drawing.Size(48, 19),
                    Location = new System.Drawing.Point(MP6X_Param.Flux_Delay_XStart + (index / 2) * MP6X_Param.Flux_Delay_XInter + xShift, MP6X_Param.Flux_Delay_YStart + (index % 2 == 0 ? 0 : MP6X_Param.Flux_Delay_YInter) + yShift),
                    DelayValue = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, index].mDelay,
                    Tag = index.ToString()
                };
                textboxFluxDelay[index].ValueEditedEndEvent += new TextBoxMp6xDelay.ValueEditedEnd(Flux_delay_TextBox_ValueEditedEndEvent);
                textboxFluxDelay[index].KeyUpDownEvent += new TextBoxMp6xDelay.KeyUpDownValueEditedEnd(Flux_delay_KeyUpDownEvent);
                // Starts disabled; the delay-group state for the channel enables it later.
                textboxFluxDelay[index].Enabled = false;
                picFlux_MainPannel.Controls.Add(textboxFluxDelay[index]);

            }
        }

        private void FLux_Delay_NewItemAddSubButton()
        {
            int xShift = 60;
            int yShift = 20;

            for (int index = 0; index < 8; index++)
            {
                // Index 0 of each pair is the add button at yShift and index 1 the subtract button
                // 10 pixels below it.
                for (int addSubIndex = 0; addSubIndex < 2; addSubIndex++)
                {
                    button_fluxDelayAddSub[index, addSubIndex] = new ButtonM
                    {
                        Visible = true,
                        BackColor = Color.Transparent,
                        ImageNotSelected = addSubIndex == 0 ? DP12_PC.Properties.Resources.Flux_EqGainAdd : DP12_PC.Properties.Resources.Flux_EqGainSub,
                        ImageSelected = addSubIndex == 0 ? DP12_PC.Properties.Resources.Flux_EqGainAdd : DP12_PC.Properties.Resources.Flux_EqGainSub,
                        ImageHover = addSubIndex == 0 ? DP12_PC.Properties.Resources.Flux_EqGainAddHover : DP12_PC.Properties.Resources.Flux_EqGainSubHover,
                        UnselectTextColor = MP6X_Param.Flux_LabelColor,
                        Font = Dp12_NewFont(MP6X_Param.Flux_Eq_ButtonTextSize),
                        Size = new System.Drawing.Size(14, 10),
                        Location = new System.Drawing.Point(MP6X_Param.Flux_Delay_XStart + (index / 2) * MP6X_Param.Flux_Delay_XInter + xShift, MP6X_Param.Flux_Delay_YStart + (index % 2 == 0 ? 0 : MP6X_Param.Flux_Delay_YInter) + (addSubIndex == 0 ? yShift : yShift + 10)),
                        Tag = index.ToString() + "," + addSubIndex.ToString(),
                        EnableLongKey = true
                    };
                    button_fluxDelayAddSub[index, addSubIndex].ButtonLongPressEvent += new ButtonM.ButtonLongPress(Flux_DlayAddSub_ButtonLongPressEvent);
                    picFlux_MainPannel.Controls.Add(button_fluxDelayAddSub[index, addSubIndex]);
                    // Also disabled until the delay group for the channel is enabled.
                    button_fluxDelayAddSub[index, addSubIndex].Enabled = false;
                }

            }

        }

        /// <summary>
        /// Makes the two unit buttons stacked 25 pixels apart at the left edge: index 0 chooses
        /// milliseconds and index 1 centimetres. Milliseconds is marked selected at start.
        /// </summary>
        private void FLux_Delay_NewItemMsCmButton()
        {
            int xShift = -15;
            int[] yShift = { 30, 55 };

            for (int index = 0; index < 2; index++)
            {
                button_fluxDelayUnitChange[index] = new ButtonM
                {
                    Visible = true,
                    BackColor = Color.Transparent,
                    ImageNotSelected = DP12_PC.Properties.Resources.Flux_Unit_Gray,
                    ImageSelected = DP12_PC.Properties.Resources.Flux_Unit_Green,
                    UnselectTextColor = MP6X_Param.Flux_LabelColor,
                    Font = Dp12_NewFont(MP6X_Param.Flux_Eq_ButtonTextSize),
                    Size = new System.Drawing.Size(13, 13),
                    Location = new System.Drawing.Point(MP6X_Param.Flux_Delay_XStart + xShift, MP6X_Param.Flux_Delay_YStart + yShift[index]),
                    Tag = index.ToString()
                };
                button_fluxDelayUnitChange[index].Click += new System.EventHandler(this.Flux_Button_Delay_Unit_Change_Click);
                picFlux_MainPannel.Controls.Add(button_fluxDelayUnitChange[index]);
            }
            button_fluxDelayUnitChange[0].selected = true;
            button_fluxDelayUnitChange[1].selected = false;

        }

        private void Flux_TimeDelayShowChannelStringByChNumber()
        {
            for (int index = 0; index < 8; index++)
            {
                // Shows the real channel number, 1-based, so the labels follow the current path
                // mapping.
                lb_Flux_DelayChannel[index].Text = "Ch" + (Func_ShowPath2RealPath(index) + 1);
            }
        }

        /// <summary>
        /// For each displayed path, reads the delay-group flag of its real output in the current
        /// memory. The flag sets the enable button and enables the text box and both step buttons,
        /// and the delay value is reloaded too.
        /// </summary>
        private void Flux_TimeDelayShow_DelayEnable_ByChNumber() {
            for (int index = 0; index < 8; index++)
            {
                int realPath = Func_ShowPath2RealPath(index);
                button_flux_DelayEnable[index].selected = mMP6XSetData.mDelayGroup[mDP12SetData.mMemory, realPath];
                textboxFluxDelay[index].Enabled = button_flux_DelayEnable[index].selected;
                for (int indexAddSub = 0; indexAddSub < 2; indexAddSub++)
                    button_fluxDelayAddSub[index, indexAddSub].Enabled = button_flux_DelayEnable[index].selected;
                textboxFluxDelay[index].DelayValue = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mDelay;
            }
        }


        /// <summary>
        /// Toggles the delay-group flag of the clicked path's real output in the current memory. It
        /// then mirrors the flag onto the button, step buttons and text box, and sends pair and
        /// delay-group data to the DSP.
        /// </summary>
        private void Flux_Button_DelayEnable_Click(object sender, EventArgs e) {

            ButtonM tempButton = (ButtonM)sender;
            int path = System.Convert.ToInt32(tempButton.Tag.ToString());
            int realPath = Func_ShowPath2RealPath(path);
            mMP6XSetData.mDelayGroup[mDP12SetData.mMemory, realPath] = !mMP6XSetData.mDelayGroup[mDP12SetData.mMemory, realPath];

            tempButton.selected = mMP6XSetData.mDelayGroup[mDP12SetData.mMemory, realPath];
            for (int indexAddSub = 0; indexAddSub < 2; indexAddSub++)
                button_fluxDelayAddSub[path, indexAddSub].Enabled = tempButton.selected;

            textboxFluxDelay[path].Enabled = tempButton.selected;

            Func_SendPairAndDelayGroupToDsp();

        }

        /// <summary>
        /// A call with sendToDsp false steps the text box by 0.01, with AddOrSub true meaning up,
        /// and applies the same step to linked outputs. Every call then stores the text box value
        /// for this path and sends it only when sendToDsp is true.
        /// </summary>
        private void Flux_delay_KeyUpDownEvent(object sender, bool AddOrSub, bool sendToDsp) {
            TextBoxMp6xDelay tempText = (TextBoxMp6xDelay)sender;
            int path = System.Convert.ToInt32(tempText.Tag.ToString());

            if (!sendToDsp)
            {
                if (AddOrSub)
                    textboxFluxDelay[path].DelayValue = textboxFluxDelay[path].DelayValue + 0.01;
                else
                    textboxFluxDelay[path].DelayValue = textboxFluxDelay[path].DelayValue - 0.01;

                // Linked outputs must be stepped here, because Flux_Delay_SaveValue_AndChange only
                // writes this one path.
                Flux_Delay_SaveValue_AndChangeWithLink(path, AddOrSub);
            }
            Flux_Delay_SaveValue_AndChange(path, sendToDsp);


        }

        /// <summary>
        /// A typed value has already been applied to the text box, so only saving and the optional
        /// send remain; no link propagation happens on this path.
        /// </summary>
        private void Flux_delay_TextBox_ValueEditedEndEvent(object sender, double value, bool sendToDsp)
        {
            TextBoxMp6xDelay tempText = (TextBoxMp6xDelay)sender;
            int path = System.Convert.ToInt32(tempText.Tag.ToString());

            Flux_Delay_SaveValue_AndChange(path, sendToDsp);


        }

        /// <summary>
        /// Each long-press event steps the delay by 0.01, with addOrSub 0 meaning up, and steps the
        /// linked outputs too. The EndMouse flag decides whether the DSP is sent the result.
        /// </summary>
        private void Flux_DlayAddSub_ButtonLongPressEvent(object sender, bool EndMouse) {
            ButtonM tempButton = (ButtonM)sender;
            Func_MP6X_GetOutAndInChByString(tempButton.Tag.ToString(), out int path, out int addOrSub);

            if (addOrSub == 0)
                textboxFluxDelay[path].DelayValue = textboxFluxDelay[path].DelayValue + 0.01;
            else
                textboxFluxDelay[path].DelayValue = textboxFluxDelay[path].DelayValue - 0.01;

            Flux_Delay_SaveValue_AndChangeWithLink(path, addOrSub == 0 ? true : false);

            Flux_Delay_SaveValue_AndChange(path, EndMouse);
        }

        /// <summary>
        /// Writes the displayed text box value into the model for the path's real output in the
        /// current memory. The text box is the source of truth here, not the model.
        /// </summary>
        private void Flux_Delay_SaveValue_AndChange(int pathIndex, bool sendToDsp)
        {
            int realPath = Func_ShowPath2RealPath(pathIndex);
            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mDelay = textboxFluxDelay[pathIndex].DelayValue;

            if (sendToDsp)
                DspSendOutputConfigData(mDP12SetData.mMemory);
        }

        /// <summary>
        /// Steps one real output's stored delay by 0.01 and clamps it to the DP12 input delay track
        /// range. A value 0.005 below the maximum plus 0.01 is set back to the maximum.
        /// </summary>
        private void Flux_Delay_AddOrSubDelay(bool bAdd, int realPath)
        {
            if (bAdd)
                mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mDelay += 0.01;
            else
                mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mDelay -= 0.01;

            if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mDelay > DP12_Param.DP12_InputDelayTrackMax)
                mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mDelay = DP12_Param.DP12_InputDelayTrackMax;
            else if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mDelay < DP12_Param.DP12_InputDelayTrackMin)
                mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mDelay = DP12_Param.DP12_InputDelayTrackMin;
        }

        /// <summary>
        /// Applies to other outputs only when this displayed path's link button is selected.
        /// </summary>
        private void Flux_Delay_SaveValue_AndChangeWithLink(int pathIndex, bool bAdd)
        {
            // 获取当前路径映射回实际输出通道
            int realPath = Func_ShowPath2RealPath(pathIndex);

            if (button_flux_GainAnd180Link[pathIndex].selected)
            {
                for (int index = 0; index < MP6X_Param.Max_Out_Ch; index++)
                {
                    // The edited path is skipped because its own value comes from the text box in
                    // Flux_Delay_SaveValue_AndChange.
                    if (index == realPath)
                    {
                        continue;
                    }

                    // Link membership in the model is judged by bLinkPair, not by the on-screen
                    // link buttons.
                    if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, index].bLinkPair)
                    {
                        // link , same value.
                        Flux_Delay_AddOrSubDelay(bAdd, index);
                    }
                }



                // Refreshes each other displayed path whose link button is selected, so their text
                // boxes show the stepped model values.
                for (int Path = 0; Path < 8; Path++)
                {
                    if (Path == pathIndex)
                        continue;

                    if (button_flux_GainAnd180Link[Path].selected)
                    {
                        int realPath1 = Func_ShowPath2RealPath(Path);
                        textboxFluxDelay[Path].DelayValue = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath1].mDelay;
                    }

                }
            }
        }


        /// <summary>
        /// Tag 0 switches all eight delay text boxes to milliseconds and any other tag switches
        /// them to centimetres. The two unit buttons are then set so only the clicked one shows
        /// selected.
        /// </summary>
        private void Flux_Button_Delay_Unit_Change_Click(object sender, EventArgs e) {
            ButtonM tempButton = (ButtonM)sender;
            int index = System.Convert.ToInt32(tempButton.Tag.ToString());

            for (int loopIndex = 0; loopIndex < 8; loopIndex++)
            {
                if (index == 0)
                    textboxFluxDelay[loopIndex].DelayTypeMp6X= TextBoxMp6xDelay.DelayType.DelayType_ms;
                else
                    textboxFluxDelay[loopIndex].DelayTypeMp6X= TextBoxMp6xDelay.DelayType.DelayType_cm;
            }

            button_fluxDelayUnitChange[0].selected = (index == 0 ? true : false);
            button_fluxDelayUnitChange[1].selected = (index == 0 ? false : true);

        }

        //////////////////////
        //MainVolume


        private void FLux_MainVolume_NewItem()
        {
            // The refresh comes last so the track bar and text box, created with 0 and 100, show
            // the stored master volume.
            Flux_MainVolume_NewItem_Lable();
            Flux_MainVolume_NewTrackBar();
            Flux_MainVolume_NewItem_TextBox();
            Flux_MainVolumeStatusRefresh();
        }
        private void Flux_MainVolume_NewItem_Lable()
        {
            lb_Flux_MainVolume = new System.Windows.Forms.Label();
            lb_Flux_MainVolume.Size = new System.Drawing.Size(45, 35);
            lb_Flux_MainVolume.BackColor = System.Drawing.Color.Transparent;
            lb_Flux_MainVolume.TextAlign = ContentAlignment.TopCenter;
            lb_Flux_MainVolume.Location = new System.Drawing.Point(MP6X_Param.Flux_MainVolume_XStart - 15, MP6X_Param.Flux_MainVolume_YStart - 35);
            lb_Flux_MainVolume.AutoSize = false;
            lb_Flux_MainVolume.ForeColor = MP6X_Param.Flux_LabelColor;
            lb_Flux_MainVolume.Font = Dp12_NewFontBold(7);
            lb_Flux_MainVolume.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // The "\r" puts the two words on separate lines of the fixed-size, centred label.
            lb_Flux_MainVolume.Text = "Master\rVolume";
            picFlux_MainPannel.Controls.Add(lb_Flux_MainVolume);

        }

        private void Flux_MainVolume_NewTrackBar()
        {
            trackFluxBarMainVolume = new TrackBarFlux();
            trackFluxBarMainVolume.SetBackTrackRed(true);

            // The track runs over a 0 to 100 percent scale in steps of 1. The stored volume is
            // mapped onto that scale in the handlers.
            trackFluxBarMainVolume.MiniInter = 1;
            trackFluxBarMainVolume.MaxValue = 100;
            trackFluxBarMainVolume.MinValue = 0;
            trackFluxBarMainVolume.Size = new System.Drawing.Size(18, 67);
            trackFluxBarMainVolume.Location = new System.Drawing.Point(MP6X_Param.Flux_MainVolume_XStart, MP6X_Param.Flux_MainVolume_YStart);
            trackFluxBarMainVolume.TrackValueChangeEvent += new TrackBarFlux.ValueChange(this.TrackFluxBarMainVolume_TrackValueChangeEvent);
            picFlux_MainPannel.Controls.Add(trackFluxBarMainVolume);
            // Set to 0 after the event is wired; whether this raises TrackValueChangeEvent depends
            // on TrackBarFlux.
            trackFluxBarMainVolume.trackValue = 0;
        }

        private void Flux_MainVolume_NewItem_TextBox()
        {
            textBoxFluxMainVolumePercent = new TextBoxMp6xMainVolume();
            textBoxFluxMainVolumePercent.Font = Dp12_NewFont(MP6X_Param.MP6X_TextBoxFontSize);
            textBoxFluxMainVolumePercent.Size = new System.Drawing.Size(35, 16);
            textBoxFluxMainVolumePercent.ForeColor = MP6X_Param.Flux_LabelColor;
            textBoxFluxMainVolumePercent.SetBackColor = MP6X_Param.Flux_ComboxBackColor;
            textBoxFluxMainVolumePercent.Location = new System.Drawing.Point(MP6X_Param.Flux_MainVolume_XStart - 10, MP6X_Param.Flux_MainVolume_YStart + 75);
            textBoxFluxMainVolumePercent.PercentValueAll = 100;
            textBoxFluxMainVolumePercent.ValueEditedEndEvent += new TextBoxMp6xMainVolume.ValueEditedEnd(TextBoxFluxMainVolumePercent_ValueEditedEndEvent);
            picFlux_MainPannel.Controls.Add(textBoxFluxMainVolumePercent);
        }

        /// <summary>
        /// Maps the typed percentage onto the gain range linearly: 25 percent gives the minimum
        /// plus a quarter of (max - min). Zero percent also sets mute.
        /// </summary>
        private void TextBoxFluxMainVolumePercent_ValueEditedEndEvent(object sender, int valueAll, bool sendToDsp)
        {
            // Keeps the slider in step with the typed value before the model is changed.
            trackFluxBarMainVolume.trackValue = valueAll;

            mDP12SetData.mMainVolume = ((DP12_Param.DP12_MainGainTrackMax - DP12_Param.DP12_MainGainTrackMin) * valueAll / 100.0) + DP12_Param.DP12_MainGainTrackMin;
            mDP12SetData.mMainMute = valueAll == 0 ? true : false;

            if (sendToDsp)
                DspSendRunStatusConfigData();
        }

        /// <summary>
        /// Same linear mapping as the text box handler, driven by the slider. The DSP is sent run
        /// status only when the mouse action has ended.
        /// </summary>
        private void TrackFluxBarMainVolume_TrackValueChangeEvent(object sender, double value, bool mouseEnd)
        {
            textBoxFluxMainVolumePercent.PercentValueAll= (int)value;

            mDP12SetData.mMainVolume = ((DP12_Param.DP12_MainGainTrackMax - DP12_Param.DP12_MainGainTrackMin) * value / 100) + DP12_Param.DP12_MainGainTrackMin;
            // A slider value of exactly zero mutes; any other value clears mute.
            mDP12SetData.mMainMute = (0 == value) ? true:false;

            if (mouseEnd)
                DspSendRunStatusConfigData();
        }

        /// <summary>
        /// Inverse of the handlers' mapping: the share of the gain range above the minimum, times
        /// 100, cut down to an int. A volume 37.9 percent of the way up therefore shows as 37.
        /// </summary>
        private void Flux_MainVolumeStatusRefresh()
        {
            int valueAll = (int)(((mDP12SetData.mMainVolume - DP12_Param.DP12_MainGainTrackMin) * 100.0) / (DP12_Param.DP12_MainGainTrackMax - DP12_Param.DP12_MainGainTrackMin));

            trackFluxBarMainVolume.trackValue= valueAll;
            textBoxFluxMainVolumePercent.PercentValueAll = valueAll;
        }

        //////////////////////
        //CopyTo
        private void Flux_CopyToNewItem()
        {
            // The first four entries are preset names; the fifth heads the copy submenu and has no
            // click handler of its own.
            string[] sToolStrip = { "Preset1 ", "Preset2 ", "Preset3 ", "Preset4 ", "Copy To" };
            FluxContextMenuStripSelectMem.Size = new Size(100, 120);
            FluxContextMenuStripSelectMem.BackColor = Color.Black;

            for (int index = 0; index < 5; index++)
            {
                var tsi = new ToolStripMenuItem(index.ToString());
                tsi.Tag = index.ToString();
                if (4 != index)
                    tsi.Click += new EventHandler(Flux_Select_Memory_Tsmi_Click);
                tsi.Text = sToolStrip[index];
                FluxContextMenuStripSelectMem.Items.Add(tsi);

                // The copy submenu reuses the four preset names; each sub-item's Tag is the target
                // memory index.
                if (4 == index)
                {
                    ToolStripMenuItem next = null;
                    for (int i = 0; i < 4; i++)
                    {
                        ToolStripMenuItem temp = new ToolStripMenuItem("1");
                        temp.Tag = i.ToString();
                        temp.Text = sToolStrip[i];
                        temp.Click += new System.EventHandler(this.Flux_CopyTo_Tsmi_sub_Click);
                        tsi.DropDownItems.Add(temp);
                        next = temp;
                    }

                    // The Owner of a drop-down item is the submenu itself, so this captures the
                    // copy drop-down for styling and for Flux_ChangeCopyToComboBoxList.
                    FluxContextMenuStripCopyTo = (ToolStripDropDownMenu)next.Owner;
                    FluxContextMenuStripCopyTo.BackColor = Color.Black;
                    FluxContextMenuStripCopyTo.ForeColor = Color.White;
                    FluxContextMenuStripCopyTo.ShowCheckMargin = false;
                    FluxContextMenuStripCopyTo.ShowImageMargin = false;
                }
            }
        }

        /// <summary>
        /// After an OK from the dialog, copies entries 0 to 16 of both output sets, and the
        /// delay-group flags below DP12_MaxPath, from the current memory to the chosen one. It then
        /// makes the target current, refreshes the views and writes memory to the DSP.
        /// </summary>
        private void Flux_CopyTo_Tsmi_sub_Click(object sender, EventArgs e) {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            int tag = System.Convert.ToInt32(item.Tag);
            // The message names the source and target presets 1-based; Cancel leaves all data
            // untouched.
            if (DialogResult.Cancel == MessageBox.Show(tableLang["msg_copy_setup_note1"].ToString() + (mDP12SetData.mMemory + 1) + tableLang["msg_copy_setup_note2"].ToString() + (tag + 1), tableLang["msg_copy_setup_notify"].ToString(), MessageBoxButtons.OKCancel))
                return;

            for (int index = 0; index <= 16; index++)
            {
                mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, index].CopyDataTo(mDP12SetData.mDp12OutputSet[tag, index]);
                mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, index].CopyDataTo(mFluxSetData.mFluxOutputSet[tag, index]);
                if (index < DP12_Param.DP12_MaxPath) mMP6XSetData.mDelayGroup[tag, index] = mMP6XSetData.mDelayGroup[mDP12SetData.mMemory, index];
            }

            // The copy target becomes the active memory, so the refresh calls below show the
            // copied data.
            mDP12SetData.mMemory = tag;
            Flux_FormMainRefresh();
            Flux_Mix_All_Refresh();

            FuncDoThingWithProcessing(ProcessID.ProcessID_WriteMemDsp);
        }

        /// <summary>
        /// Switches the active memory to the chosen preset, refreshes both views from it and sends
        /// run status to the DSP.
        /// </summary>
        private void Flux_Select_Memory_Tsmi_Click(object sender, EventArgs e) {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;

            int tag = System.Convert.ToInt32(item.Tag);

            mDP12SetData.mMemory = tag;

            Flux_FormMainRefresh();
            Flux_Mix_All_Refresh();
            DspSendRunStatusConfigData();
        }


        /// <summary>
        /// Disables the menu entry whose position equals the current memory in both the preset list
        /// and the copy submenu, so neither offers the active preset. The position counter restarts
        /// at 0 for the second menu.
        /// </summary>
        private void Flux_ChangeCopyToComboBoxList() {
            int index = 0;
            foreach (ToolStripMenuItem tsi in FluxContextMenuStripSelectMem.Items)
            {
                if (mDP12SetData.mMemory == index)
                    tsi.Enabled = false;
                else
                    tsi.Enabled = true;

                index++;
            }

            index = 0;
            foreach (ToolStripMenuItem it in FluxContextMenuStripCopyTo.Items)
            {
                if (mDP12SetData.mMemory == index)
                    it.Enabled = false;
                else
                    it.Enabled = true;

                index++;
            }
        }


        //////////////////////
        //utility

        private string Flux_GetFreqShowString(int mInFreq)
        {
            // Below 1000 the plain number is returned and exact thousands get a "k": 500 gives
            // "500", 2000 gives "2k".
            if (mInFreq < 1000)
                return mInFreq.ToString();
            else if (mInFreq % 1000 == 0)
                return (mInFreq / 1000).ToString() + "k";
            else
            {
                int kHz = mInFreq / 1000;

                // Below 10 kHz two digits of hundredths are kept: 2500 gives "2k50", and 2005
                // gives 0 hundredths and so "2k".
                if (mInFreq < 10000)
                {
                    int fractionDigits = ((mInFreq % 1000) / 10);
                    if (fractionDigits == 0)
                        return kHz.ToString() + "k";
                    else
                        return kHz.ToString() + "k" + fractionDigits.ToString("D2");
                }
                else
                {
                    // From 10 kHz up only the tenth digit is kept: 12500 gives "12k5", and 12050
                    // gives "12k".
                    int fractionDigits = ((mInFreq % 1000) / 100);
                    if (fractionDigits == 0)
                        return kHz.ToString() + "k";
                    else
                        return kHz.ToString() + "k" + fractionDigits.ToString();

                }
            }
        }


        /// <summary>
        /// Rounds the current output channel down to the even start of its pair and adds chShift:
        /// channel 5 with shift 1 gives 5, and with shift 0 gives 4.
        /// </summary>
        private int Flux_GetRealChannelNumber(int chShift)
        {
            return (mMP6XSetData.mOutputChannel / 2) * 2 + chShift;
        }

        /// <summary>
        /// Uses the same pair start as Flux_GetRealChannelNumber, adding 1 only when
        /// flux_LeftRightBothIndex is 1; any other value gives the even channel.
        /// </summary>
        private int Flux_GetRealChannelNumberByLeftRight()
        {
            // index==0左通道
            // index==1右通道
            if (1 == flux_LeftRightBothIndex)
                return (mMP6XSetData.mOutputChannel / 2) * 2 + 1;
            else
                return (mMP6XSetData.mOutputChannel / 2) * 2;
        }

        private int Flux_GetOtherChannelNumber(int currentPathIndex)
        {
            // Returns the partner in an even/odd pair: 4 gives 5 and 5 gives 4.
            return (currentPathIndex % 2 == 0) ? currentPathIndex + 1 : currentPathIndex - 1;
        }

        /////////
        ///MixEQ

        private void MP6X_EqView_NewItemAll() {
            // Creation order for the EQ view panel; the output labels use cl_mp6x_EqView_OutColor
            // only through the colour bars built just before.
            MP6X_EqView_NewItem_VerticalLine();
            MP6X_EqView_NewItem_SelectButton();
            MP6X_EqView_NewItem_OutColor();
            MP6X_EqView_NewItem_OutputLable();
            MP6X_EqView_NewItem_SpectrumAllPath();
            MP6X_EqView_NewItem_EachOrSum();
        }

        private void MP6X_EqView_RefreshAll() {
            MP6X_EqView_RefreshEachCh();
        }

        private void MP6X_EqView_NewItem_VerticalLine()
        {
            PictureBox PicVericalLine = new PictureBox();

            // A full-height 2-pixel line at MP6X_Mix_TopHor_StartX separates the channel names
            // from the area to their right.
            PicVericalLine.Size = new System.Drawing.Size(2, this.Height);
            PicVericalLine.BackColor = MP6X_Param.MP6X_LineVericalColor;
            PicVericalLine.Location = new System.Drawing.Point(DP12_PC.MP6X_Param.MP6X_Mix_TopHor_StartX, 0);
            picMP6X_EqViewPannel.Controls.Add(PicVericalLine);
        }

        //显示Output:通道 Lable
        private void MP6X_EqView_NewItem_OutputLable() {
            // Builds 17 labels, one per row; the first 16 are named as outputs 1 to 16.
            for (int index = 0; index < 17; index++)
            {
                lb_mp6x_EqView_OutputCh[index] = new System.Windows.Forms.Label();
                lb_mp6x_EqView_OutputCh[index].Font = Dp12_NewFont(MP6X_Param.MP6X_TopLabelSize);
                lb_mp6x_EqView_OutputCh[index].ForeColor = MP6X_Param.MP6X_LabelColor;
                lb_mp6x_EqView_OutputCh[index].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                lb_mp6x_EqView_OutputCh[index].Size = new System.Drawing.Size(MP6X_Param.MP6X_Mix_TopHor_StartX - 4, MP6X_Param.MP6X_Mix_YInter - 4);
                lb_mp6x_EqView_OutputCh[index].Location = new System.Drawing.Point(2, index * MP6X_Param.MP6X_Mix_YInter + MP6X_Param.MP6X_Mix_TopLine_StartY + 2);
                lb_mp6x_EqView_OutputCh[index].Text = tableLang["mp6x_eqview_lable_output"].ToString() + (index + 1);
                picMP6X_EqViewPannel.Controls.Add(lb_mp6x_EqView_OutputCh[index]);
            }

            // The 17th label is moved up by 17 rows, to one row above the first output, and
            // renamed to the main EQ text.
            lb_mp6x_EqView_OutputCh[16].Top -= 17 * MP6X_Param.MP6X_Mix_YInter;
            lb_mp6x_EqView_OutputCh[16].Text = tableLang["eq_main_eq"].ToString();
        }

        //显示Output:输出通道 Color
        private void MP6X_EqView_NewItem_OutColor()
        {
            // Each of the 17 colour bars sits 26 pixels below its row's top line, in that output's
            // colour from cl_mp6x_EqView_OutColor.
            for (int index = 0; index < 17; index++)
            {
                pbMp6x_EqView_Ch[index] = new System.Windows.Forms.PictureBox();
                pbMp6x_EqView_Ch[index].BackColor = cl_mp6x_EqView_OutColor[index];
                pbMp6x_EqView_Ch[index].Size = new System.Drawing.Size(100, 3);
                pbMp6x_EqView_Ch[index].Location = new System.Drawing.Point(25, index * MP6X_Param.MP6X_Mix_YInter + MP6X_Param.MP6X_Mix_TopLine_StartY + 26);
                picMP6X_EqViewPannel.Controls.Add(pbMp6x_EqView_Ch[index]);

                // As with its label, the 17th bar is moved up 17 rows, to one row above output 1.
                if (16 == index)
                {
                    pbMp6x_EqView_Ch[index].Top -= 17 * MP6X_Param.MP6X_Mix_YInter;
                }
            }
        }

    }
}

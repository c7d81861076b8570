/*
 * Builds and drives the Flux page of the main form. It has a two-row EQ section, where each band
 * carries a gain track, gain and frequency labels and add/sub buttons, and an eight-column output
 * strip with channel label, colour bar, link, gain, 180 and mute controls. Handlers read and write
 * mDP12SetData.mDp12OutputSet, indexed by the current mMemory and a real channel. They get that
 * channel by mapping an on-screen EQ row through Flux_GetRealChannelNumber or a strip column
 * through Func_ShowPath2RealPath, and they recover the row, column or band from the Tag set when
 * the control was created. The NewItem methods fill the control arrays that the refresh methods
 * and handlers index, so they must run first.
 */
using CydeVik;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DP12_PC
{
    public partial class Form1 : Form
    {
        #region FluxForm1Portion

        /// <summary>
        /// Creates the frequency label grid. The first index is the EQ row (0 or 1) and the second
        /// is the band.
        /// </summary>
        private void Flux_Eq_NewItemFreqLabel()
        {
            // Vertical offsets from Flux_Eq_YStart for the two rows: row 0 at 110 px and row 1 a
            // further Flux_Eq_YInter below.
            int[] doubleYInter = { 110, 110 +  MP6X_Param.Flux_Eq_YInter};

            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < DP12_Param.DP12_EqNumPerGroup; j++)
                {
                    lb_Flux_EqFreq[i, j] = new Label();
                    lb_Flux_EqFreq[i, j].BackColor = Color.Transparent;
                    lb_Flux_EqFreq[i, j].Size = new Size(28, 18);
                    lb_Flux_EqFreq[i, j].Location = new Point(MP6X_Param.Flux_Eq_XStart + j * MP6X_Param.Flux_Eq_XInter - 5, MP6X_Param.Flux_Eq_YStart + doubleYInter[i]);
                    lb_Flux_EqFreq[i, j].AutoSize = false;
                    // Bands alternate colour by index. Bands 0, 2, 4… use Flux_LabelColor and
                    // bands 1, 3, 5… use Flux_YellowColor.
                    lb_Flux_EqFreq[i, j].ForeColor = (j%2 == 0) ? MP6X_Param.Flux_LabelColor : MP6X_Param.Flux_YellowColor;
                    lb_Flux_EqFreq[i, j].Font = Dp12_NewFontBold(MP6X_Param.Flux_Eq_LabelSize);
                    lb_Flux_EqFreq[i, j].TextAlign = ContentAlignment.MiddleCenter;
                    // Both rows take their first text from the same channel,
                    // mMP6XSetData.mOutputChannel, in the current memory. Flux_EqAllShowRefresh
                    // later writes each row from its own mapped channel.
                    lb_Flux_EqFreq[i, j].Text = Flux_GetFreqShowString(mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, mMP6XSetData.mOutputChannel].mEq[j].Fc);
                    picFlux_MainPannel.Controls.Add(lb_Flux_EqFreq[i, j]);
                }
            }
        }

        /// <summary>
        /// Creates one add/sub pair per band, not per row. The handler behind these buttons applies
        /// each step to both EQ rows at once.
        /// </summary>
        private void Flux_Eq_NewItemAddSub()
        {
            int[] doubleXInter = { -2, MP6X_Param.Flux_Eq_XInter };
            // The add button (j = 0) sits 130 px below the start and the sub button (j = 1) sits
            // 140 px below it. With the 10 px button height the two stack with no gap.
            int[] doubleYInter = { 130, 140 };

            for (int i = 0; i < DP12_Param.DP12_EqNumPerGroup; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    button_Flux_EqGainAddSub[i, j] = new ButtonM();
                    button_Flux_EqGainAddSub[i, j].Visible = true;
                    button_Flux_EqGainAddSub[i, j].BackColor = Color.Transparent;
                    button_Flux_EqGainAddSub[i, j].ImageNotSelected = button_Flux_EqGainAddSub[i, j].ImageSelected = (j == 0) ? Properties.Resources.Flux_EqGainAdd : Properties.Resources.Flux_EqGainSub;
                    button_Flux_EqGainAddSub[i, j].ImageClickDown = (j == 0) ? Properties.Resources.Flux_EqGainAdd : Properties.Resources.Flux_EqGainSub;
                    button_Flux_EqGainAddSub[i, j].ImageHover = (j == 0) ? Properties.Resources.Flux_EqGainAddHover : Properties.Resources.Flux_EqGainSubHover;
                    button_Flux_EqGainAddSub[i, j].UnselectTextColor = MP6X_Param.Flux_LabelColor;
                    button_Flux_EqGainAddSub[i, j].Font = Dp12_NewFont(MP6X_Param.Flux_Eq_ButtonTextSize);
                    button_Flux_EqGainAddSub[i, j].Size = new Size(14, 10);
                    // Each pair sits 2 px left of its band's column start.
                    button_Flux_EqGainAddSub[i, j].Location = new Point(MP6X_Param.Flux_Eq_XStart + i * MP6X_Param.Flux_Eq_XInter + doubleXInter[0], MP6X_Param.Flux_Eq_YStart + doubleYInter[j]);
                    button_Flux_EqGainAddSub[i, j].EnableLongKey = true;
                    // The bool raised with ButtonLongPressEvent reaches
                    // Flux_Button_EqGain_AddSub_PressLongAndShort as EndMouse. That value decides
                    // whether the DSP is sent the result.
                    button_Flux_EqGainAddSub[i, j].ButtonLongPressEvent += Flux_button_EqGain_LongPress_AddSubClick;
                    // Tag format is "band,dir", where dir 0 is add and 1 is sub. For example, the
                    // sub button of band 3 carries "3,1".
                    button_Flux_EqGainAddSub[i, j].Tag = i.ToString() + "," + j;
                    picFlux_MainPannel.Controls.Add(button_Flux_EqGainAddSub[i, j]);
                }
            }
        }

        /// <summary>
        /// Handles movement of an EQ gain track whose Tag gives row then band. The model gain is
        /// written on every call, so label and data track the drag. The channel's EQ is sent to the
        /// DSP only when mouseEnd is true, which gives one send when the drag ends.
        /// </summary>
        private void Flux_TrackValueChangeEvent(object sender, double value, bool mouseEnd)
        {
            int OutChannel, EqIndex;
            Func_MP6X_GetOutAndInChByString(((TrackBarFlux)sender).Tag.ToString(), out OutChannel, out EqIndex);

            //set gain value to label
            lb_Flux_EqGain[OutChannel, EqIndex].Text = value.ToString("F1");

            //send value to dsp
            int realChannel = Flux_GetRealChannelNumber(OutChannel);
            // The track value is a double and Gain is a float, so the value is narrowed here.
            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realChannel].mEq[EqIndex].Gain = (float)value;
            if(mouseEnd)
            {
                DspSendEqOfOnePathConfigData(mDP12SetData.mMemory, realChannel);
                // Records the row last changed so Flux_Button_Eq_Setup_Click can return focus to
                // that row's track.
                indexFocusTrackBarFluxEq = OutChannel;
            }
        }

        /// <summary>
        /// Resets one band on one row to Flux_EqGainDefault. It writes the track, label and model,
        /// then sends that channel's EQ immediately.
        /// </summary>
        private void Flux_trackDoubleClickEvent(object sender)
        {
            //reset track value
            int OutChannel, EqIndex;
            Func_MP6X_GetOutAndInChByString(((TrackBarFlux)sender).Tag.ToString(), out OutChannel, out EqIndex);

            trackBarFluxEq[OutChannel, EqIndex].trackValue = Flux_Param.Flux_EqGainDefault;
            // The label is formatted from the track after assignment, so it shows what the track
            // actually holds.
            lb_Flux_EqGain[OutChannel, EqIndex].Text = trackBarFluxEq[OutChannel, EqIndex].trackValue.ToString("F1");

            int realChannel = Flux_GetRealChannelNumber(OutChannel);
            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realChannel].mEq[EqIndex].Gain = (float)Flux_Param.Flux_EqGainDefault;
            DspSendEqOfOnePathConfigData(mDP12SetData.mMemory, realChannel);
            indexFocusTrackBarFluxEq = OutChannel;
        }

        /// <summary>
        /// Opens the EQ settings dialog for one band; the Tag holds only the band index. Gain is
        /// loaded separately for each row, but Q and frequency are read from row 0's channel only.
        /// On OK, the dialog's single Q and frequency are written to both rows, so both rows share
        /// them while keeping separate gains.
        /// </summary>
        private void Flux_Button_Eq_Setup_Click(object sender, EventArgs e)
        {
            int EqIndex = Convert.ToInt32(((ButtonM)sender).Tag.ToString());
            Form_FluxEqSet Dlg = new Form_FluxEqSet(); // eq set form ;

            // set up dialog parameter ;
            Dlg.Size = new Size(459, 332);
            Dlg.DragHeight = 30;
            Dlg.freqIndex = EqIndex;
            Dlg.StartPosition = FormStartPosition.CenterParent;

            // gain reflash ;
            for (int i = 0; i < 2; ++i)
            {
                // The dialog has one gain box per EQ row, indexed 0 and 1 like the rows.
                Dlg.textBoxGain[i].GainValue 
                    = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, Flux_GetRealChannelNumber(i)].mEq[EqIndex].Gain;
            }

            // Q reflash ;
            Dlg.textBoxQ.QValue = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,
                Flux_GetRealChannelNumber(0)].mEq[EqIndex].Q;

            // freq reflash ;
            Dlg.textBoxFreq.FreqValue = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,
                Flux_GetRealChannelNumber(0)].mEq[EqIndex].Fc;

            // show or cancel ;
            if (DialogResult.OK == Dlg.ShowDialog())
            {
                // Each row's model, track and labels are updated, and that row's channel is then
                // sent on its own, giving two DSP sends per OK.
                for (int i = 0; i < 2; ++i)
                {
                    int chNumTemp = Flux_GetRealChannelNumber(i);
                    // get gain from dlg ;
                    mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, chNumTemp].mEq[EqIndex].Gain
                           = (float)Dlg.textBoxGain[i].GainValue;

                    // gain value refrash ;
                    trackBarFluxEq[i, EqIndex].trackValue
                        = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, chNumTemp].mEq[EqIndex].Gain;
                    // The track and label are filled from the stored float, not the dialog's
                    // double, so they show the value as kept.
                    lb_Flux_EqGain[i, EqIndex].Text
                        = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, chNumTemp].mEq[EqIndex].Gain.ToString("F1");

                    // get Q from dlg ;
                    mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,
                        chNumTemp].mEq[EqIndex].Q = (float)Dlg.textBoxQ.QValue;

                    // get Freq from dlg ;
                    mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,
                        chNumTemp].mEq[EqIndex].Fc = (ushort)Dlg.textBoxFreq.FreqValue;
                    // Fc is a ushort, so the dialog frequency was narrowed when stored. The label
                    // is built from that stored value.
                    lb_Flux_EqFreq[i, EqIndex].Text
                        = Flux_GetFreqShowString(mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, chNumTemp].mEq[EqIndex].Fc);

                    // send eq data to dp12 ;
                    DspSendEqOfOnePathConfigData(mDP12SetData.mMemory, chNumTemp);
                }
            }

            // Reached after both OK and cancel. On OK, every value has already been copied out of
            // the dialog.
            Dlg.Dispose();

            // track focus ;
            if (indexFocusTrackBarFluxEq < 2)
            {
                // Restores focus to the track of the row last touched, for this band. A stored
                // index of 2 or more skips this step, which also keeps the first array index in
                // range.
                trackBarFluxEq[indexFocusTrackBarFluxEq, EqIndex].Focus();
            }
        }

        /// <summary>
        /// Forwards ButtonLongPressEvent to the shared step routine with the button's tag string
        /// and end flag.
        /// </summary>
        private void Flux_button_EqGain_LongPress_AddSubClick(object sender, bool EndMouse)
        {
            Flux_Button_EqGain_AddSub_PressLongAndShort(((ButtonM)sender).Tag.ToString(), EndMouse);
        }

        /// <summary>
        /// Steps one band's gain by 0.1 on both EQ rows. The tag "band,dir" puts the band into
        /// OutChannel and the direction into EqIndex (0 adds, anything else subtracts), so
        /// OutChannel indexes mEq and the band column of the track and label arrays. The result is
        /// clamped: a gain 0.05 below Flux_EqGainMax plus 0.1 lands 0.05 above it and is stored as
        /// Flux_EqGainMax. Because 0.1 is inexact as a float, repeated steps can drift (say
        /// 0.3000001), and the F1 label still shows "0.3".
        /// </summary>
        private void Flux_Button_EqGain_AddSub_PressLongAndShort(string inTag, bool EndMouse)
        {
            // get eq index and add or sub from tag ;
            double GainAdd = 0.1; // eq gain Add or sub step value ;
            int OutChannel, EqIndex;
            Func_MP6X_GetOutAndInChByString(inTag, out OutChannel, out EqIndex);

            for (int i = 0; i < 2; ++i)
            {
                // Each row maps to its own real channel, so the step is applied independently to
                // both channels' copies of this band.
                int chNumTemp = Flux_GetRealChannelNumber(i);
                // add or sub gain ;
                if (EqIndex == 0) mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, chNumTemp].mEq[OutChannel].Gain
                                       += (float)GainAdd;
                else mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, chNumTemp].mEq[OutChannel].Gain -= (float)GainAdd;

                // gain limit control ;
                if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,
                        chNumTemp].mEq[OutChannel].Gain > Flux_Param.Flux_EqGainMax)
                    mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, chNumTemp].mEq[OutChannel].Gain
                        = (float)Flux_Param.Flux_EqGainMax;
                else if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,
                             chNumTemp].mEq[OutChannel].Gain < Flux_Param.Flux_EqGainMin)
                    mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, chNumTemp].mEq[OutChannel].Gain
                        = (float)Flux_Param.Flux_EqGainMin;

                // gain value refrash ;
                trackBarFluxEq[i, OutChannel].trackValue
                    = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, chNumTemp].mEq[OutChannel].Gain;
                // The label uses the clamped value, so it never shows a gain outside
                // Flux_EqGainMin..Flux_EqGainMax.
                lb_Flux_EqGain[i, OutChannel].Text
                    = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, chNumTemp].mEq[OutChannel].Gain.ToString("F1");

                // send eq data to dp12 ;
                if (EndMouse)  DspSendEqOfOnePathConfigData(mDP12SetData.mMemory, chNumTemp);
            }
        }

        /// <summary>
        /// Rewrites the track, gain label and frequency label for both rows and every band from the
        /// current mMemory. It reads through the row mapping as it stands at call time, so calling
        /// it after mMemory or the mapping changes brings the controls back in line with the model.
        /// </summary>
        private void Flux_EqAllShowRefresh()
        {
            // refresh eq show of each path ;
            for (int e = 0; e < 2; ++e)
            {
                int realStage = Flux_GetRealChannelNumber(e);
                for (int i = 0; i < DP12_Param.DP12_EqNumPerGroup; ++i)
                {
                    // set value to track ;
                    trackBarFluxEq[e, i].trackValue
                            = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realStage].mEq[i].Gain;

                    // set gain value to label ;
                    lb_Flux_EqGain[e, i].Text
                            = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realStage].mEq[i].Gain.ToString("F1");

                    // set freq value to label ;
                    lb_Flux_EqFreq[e, i].Text
                            = Flux_GetFreqShowString(mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realStage].mEq[i].Fc);
                }
            }
        }

        /// <summary>
        /// Refreshes the eight-column strip from the current memory: labels, mute, link, gain and
        /// 180 state, each through Func_ShowPath2RealPath. The gain-link logic tests the link
        /// buttons' selected state, so these buttons must match bLinkPair before any gain edit
        /// relies on them.
        /// </summary>
        private void Flux_GainRevert_AllShowRefresh()
        {
            // channel string ref ;
            Flux_GainAnd180ShowChannelStringByChNumber();

            // Channel Mute fresh ;
            Flux_GainAnd180ShowMuteByChNumber();

            // Gain And 180 Channel Link refresh ;
            Flux_GainAnd180_ShowLink_ByChNumber();

            // Gain And 180 Channel Gain refresh ;
            Flux_GainAnd180_ShowGainTextBox_ByChNumber();

            // Gain And 180 Channel 180 refresh ;
            Flux_GainAnd180_Show180_ByChNumber();
        }

        /// <summary>
        /// Creates the strip controls. Every item in column i is placed at Flux_GainAnd180_XStart +
        /// i * FLux_GainAnd180_XInter plus its own XIndent. Vertical offsets from
        /// Flux_GainAnd180_YStart are: label 0, bar 17, link 25, gain 45, gain buttons 45 and 55,
        /// 180 box 80, 180 buttons 80 and 90, and mute 105. This must run before
        /// Flux_GainRevert_AllShowRefresh, which writes into these arrays.
        /// </summary>
        private void Flux_GainAnd180_NewItem()
        {
            //0.color bar
            Flux_GainAnd180_NewGainChannelColorBar();

            //1. lable Channel
            Flux_GainAnd180_NewItemPathLabel();

            //2. Ch Link ;
            Flux_GainAnd180_NewItemGainLinkButton();

            //3.Gain
            Flux_GainAnd180_NewItemGainTextbox();

            //4.Gain Add/Sub
            Flux_GainAnd180_NewGainAddAndSubButton();

            //5.180
            Flux_GainAnd180_NewItem180TextBox();

            //6.180 Add/Sub
            Flux_GainAnd180_NewItemRevertAddSub();

            //7.Mute
            Flux_GainAnd180_NewItemChannelMute();
        }

        /// <summary>
        /// Labels start as "Ch1" to "Ch8" by column. Flux_GainAnd180ShowChannelStringByChNumber
        /// later replaces them with the mapped real channel, written with a space ("Ch 4").
        /// </summary>
        private void Flux_GainAnd180_NewItemPathLabel() // process item lable new ;
        {
            int XIndent = 12;
            int YIndent = 0;
            for (int i = 0; i < 8; ++i)
            {
                lb_Flux_GainAnd180Channel[i] = new Label();
                lb_Flux_GainAnd180Channel[i].Size = new Size(35, 18);
                lb_Flux_GainAnd180Channel[i].Location = new Point(MP6X_Param.Flux_GainAnd180_XStart + i * MP6X_Param.FLux_GainAnd180_XInter + XIndent, MP6X_Param.Flux_GainAnd180_YStart + YIndent);
                lb_Flux_GainAnd180Channel[i].AutoSize = false;
                lb_Flux_GainAnd180Channel[i].ForeColor =MP6X_Param.Flux_LabelColor;
                lb_Flux_GainAnd180Channel[i].Font = Dp12_NewFontBold(MP6X_Param.Flux_Eq_LabelSize);
                lb_Flux_GainAnd180Channel[i].TextAlign =
                    ContentAlignment.MiddleCenter;
                lb_Flux_GainAnd180Channel[i].Text = "Ch" + (i + 1);
                picFlux_MainPannel.Controls.Add(lb_Flux_GainAnd180Channel[i]);
            }
        }

        /// <summary>
        /// The link toggle shows the gray image when off and the green image when selected. Its
        /// selected state is what Flux_GainAnd180_SaveValue_AndChangeWithLink tests.
        /// </summary>
        private void Flux_GainAnd180_NewItemGainLinkButton() // setup button link 
        {
            int XIndent = 20;
            int YIndent = 25;
            for (int i = 0; i < 8; ++i)
            {
                button_flux_GainAnd180Link[i] = new ButtonM();
                button_flux_GainAnd180Link[i].Visible = true;
                button_flux_GainAnd180Link[i].BackColor = Color.Transparent;
                button_flux_GainAnd180Link[i].ImageNotSelected = Properties.Resources.Flux_GainAnd180_Gray;
                button_flux_GainAnd180Link[i].ImageSelected = Properties.Resources.Flux_GainAnd180_Green;
                button_flux_GainAnd180Link[i].UnselectTextColor = MP6X_Param.Flux_LabelColor;
                button_flux_GainAnd180Link[i].Font = Dp12_NewFont(MP6X_Param.Flux_Eq_ButtonTextSize);
                button_flux_GainAnd180Link[i].Size = new Size(13, 13);
                button_flux_GainAnd180Link[i].Location = new Point(MP6X_Param.Flux_GainAnd180_XStart + i * MP6X_Param.FLux_GainAnd180_XInter + XIndent, MP6X_Param.Flux_GainAnd180_YStart + YIndent);
                button_flux_GainAnd180Link[i].Tag = i.ToString();
                button_flux_GainAnd180Link[i].Click += Flux_GainAnd180_GainLink_Click;
                picFlux_MainPannel.Controls.Add(button_flux_GainAnd180Link[i]);
            }
        }

        /// <summary>
        /// Creates a gain box per column, bounded by DP12_OutputGainTrackMin..Max. These are the
        /// same bounds Flux_GainAnd180_AddOrSubGain clamps to, so typed values and stepped values
        /// share one range.
        /// </summary>
        private void Flux_GainAnd180_NewItemGainTextbox() // setup value text box item ;
        {
            int XIndent = 5;
            int YIndent = 45;
            for (int i = 0; i < 8; ++i)
            {
                textBoxFluxOutLevel[i] = new TextBoxFluxGainLevel()
                {
                    SetBackColor = MP6X_Param.Flux_ComboxBackColor,
                    ForeColor = MP6X_Param.MP6X_LabelColor,
                    Location = new Point(MP6X_Param.Flux_GainAnd180_XStart + i * MP6X_Param.FLux_GainAnd180_XInter + XIndent, MP6X_Param.Flux_GainAnd180_YStart + YIndent),
                    Tag = i.ToString(),
                    GainValue = 0
                };
                textBoxFluxOutLevel[i].Size = new Size(39, 19);
                textBoxFluxOutLevel[i].MinValue = DP12_Param.DP12_OutputGainTrackMin;
                textBoxFluxOutLevel[i].MaxValue = DP12_Param.DP12_OutputGainTrackMax;
                textBoxFluxOutLevel[i].Tag = i.ToString();
                textBoxFluxOutLevel[i].ValueEditedEndEvent += Flux_textBox_OutLevel_ValueEditedEndEvent;
                picFlux_MainPannel.Controls.Add(textBoxFluxOutLevel[i]);
            }
        }

        /// <summary>
        /// The gain box spans XIndent 5 to 44 (width 39), so these buttons at XIndent 44 sit right
        /// against its edge. Add is at offset 45 and sub at 55.
        /// </summary>
        private void Flux_GainAnd180_NewGainAddAndSubButton() // setup gain add or sub button;
        {
            int XIndent = 44;
            int YIndent = 45;
            for (int i = 0; i < 8; ++i)
            {
                for (int j = 0; j < 2; ++j)
                {
                    button_flux_GainAnd180GainAddSub[i, j] = new ButtonM();
                    button_flux_GainAnd180GainAddSub[i, j].Visible = true;
                    button_flux_GainAnd180GainAddSub[i, j].BackColor = Color.Transparent;
                    button_flux_GainAnd180GainAddSub[i, j].ImageNotSelected = button_flux_GainAnd180GainAddSub[i, j].ImageSelected 
                        = (j == 0) ? Properties.Resources.Flux_EqGainAdd : Properties.Resources.Flux_EqGainSub;
                    button_flux_GainAnd180GainAddSub[i, j].ImageHover = (j == 0) ? Properties.Resources.Flux_EqGainAddHover : Properties.Resources.Flux_EqGainSubHover;
                    button_flux_GainAnd180GainAddSub[i, j].UnselectTextColor = MP6X_Param.Flux_LabelColor;
                    button_flux_GainAnd180GainAddSub[i, j].Font = Dp12_NewFont(MP6X_Param.Flux_Eq_ButtonTextSize);
                    button_flux_GainAnd180GainAddSub[i, j].Size = new Size(14, 10);
                    button_flux_GainAnd180GainAddSub[i, j].Location = new Point(MP6X_Param.Flux_GainAnd180_XStart + i * MP6X_Param.FLux_GainAnd180_XInter + XIndent, MP6X_Param.Flux_GainAnd180_YStart + (j == 0 ? YIndent : YIndent + 10));
                    // Tag "column,dir", where dir 0 is add and 1 is sub.
                    // Flux_Button_GainAnd180_OutGain_Long_Click parses it back.
                    button_flux_GainAnd180GainAddSub[i, j].Tag = i.ToString() + "," + j;
                    button_flux_GainAnd180GainAddSub[i, j].EnableLongKey = true;
                    button_flux_GainAnd180GainAddSub[i, j].ButtonLongPressEvent += Flux_Button_GainAnd180_OutGain_Long_Click;
                    picFlux_MainPannel.Controls.Add(button_flux_GainAnd180GainAddSub[i, j]);
                }
            }
        }

        /// <summary>
        /// The 22x3 colour bar takes its colour from cl_mp6x_EqView_OutColor by display column, not
        /// by real channel, so the colours stay fixed when the mapping changes.
        /// </summary>
        private void Flux_GainAnd180_NewGainChannelColorBar() // setup channel color bar ;
        {
            int XIndent = 15;
            int YIndent = 17;
            for (int i = 0; i < 8; ++i)
            {
                pic_flux_GainAnd180ChannelBar[i] = new PictureBox();
                pic_flux_GainAnd180ChannelBar[i].Size = new Size(22, 3);
                pic_flux_GainAnd180ChannelBar[i].BorderStyle = BorderStyle.None;
                pic_flux_GainAnd180ChannelBar[i].BackColor = cl_mp6x_EqView_OutColor[i];
                pic_flux_GainAnd180ChannelBar[i].Location = new Point(MP6X_Param.Flux_GainAnd180_XStart + i * MP6X_Param.FLux_GainAnd180_XInter + XIndent, MP6X_Param.Flux_GainAnd180_YStart + YIndent);
                picFlux_MainPannel.Controls.Add(pic_flux_GainAnd180ChannelBar[i]);
            }
        }

        /// <summary>
        /// The 180 box starts unset until Flux_GainAnd180_Show180_ByChNumber loads b180Dge for the
        /// mapped channel.
        /// </summary>
        private void Flux_GainAnd180_NewItem180TextBox() // setup revert 180 text box item ;
        {
            int XIndent = 5;
            int YIndent = 80;
            for (int i = 0; i < 8; ++i)
            {
                textBoxFluxRevert180[i] = new TextBoxFluxRevert180();
                textBoxFluxRevert180[i].SetBackColor = MP6X_Param.Flux_ComboxBackColor;
                textBoxFluxRevert180[i].ForeColor = MP6X_Param.MP6X_LabelColor;
                textBoxFluxRevert180[i].Location = new Point(MP6X_Param.Flux_GainAnd180_XStart + i * MP6X_Param.FLux_GainAnd180_XInter + XIndent, MP6X_Param.Flux_GainAnd180_YStart + YIndent);
                textBoxFluxRevert180[i].Size = new Size(39, 19);
                textBoxFluxRevert180[i].Revert180 = false;
                textBoxFluxRevert180[i].Tag = i.ToString();
                textBoxFluxRevert180[i].ValueEditedEndEvent += Flux_TextBox_Revert180_ValueEditedEndEvent;
                picFlux_MainPannel.Controls.Add(textBoxFluxRevert180[i]);
            }
        }

        /// <summary>
        /// These buttons use the same box-adjacent layout as the gain buttons. They use plain Click
        /// with no long-key mode, so each press raises a single event with no end flag.
        /// </summary>
        private void Flux_GainAnd180_NewItemRevertAddSub() // setup 180 revert add and sub button;
        {
            int XIndent = 44;
            int YIndent = 80;
            for (int i = 0; i < 8; ++i)
            {
                for (int j = 0; j < 2; ++j)
                {
                    button_flux_GainAnd180RevertAddSub[i, j] = new ButtonM();
                    button_flux_GainAnd180RevertAddSub[i, j].Visible = true;
                    button_flux_GainAnd180RevertAddSub[i, j].BackColor = Color.Transparent;
                    button_flux_GainAnd180RevertAddSub[i, j].ImageNotSelected =
                        button_flux_GainAnd180RevertAddSub[i, j].ImageSelected 
                        = (j == 0) ? Properties.Resources.Flux_EqGainAdd : Properties.Resources.Flux_EqGainSub;
                    button_flux_GainAnd180RevertAddSub[i, j].ImageHover = (j == 0) ? Properties.Resources.Flux_EqGainAddHover : Properties.Resources.Flux_EqGainSubHover;
                    button_flux_GainAnd180RevertAddSub[i, j].UnselectTextColor = MP6X_Param.Flux_LabelColor;
                    button_flux_GainAnd180RevertAddSub[i, j].Font = Dp12_NewFont(MP6X_Param.Flux_Eq_ButtonTextSize);
                    button_flux_GainAnd180RevertAddSub[i, j].Size = new Size(14, 10);
                    button_flux_GainAnd180RevertAddSub[i, j].Location = new Point(MP6X_Param.Flux_GainAnd180_XStart + i * MP6X_Param.FLux_GainAnd180_XInter + XIndent, MP6X_Param.Flux_GainAnd180_YStart + (j == 0 ? YIndent : YIndent + 10));
                    button_flux_GainAnd180RevertAddSub[i, j].Tag = i.ToString() + "," + j;
                    button_flux_GainAnd180RevertAddSub[i, j].Click += Flux_Button_180Revert_AddSub_Click;
                    picFlux_MainPannel.Controls.Add(button_flux_GainAnd180RevertAddSub[i, j]);
                }
            }
        }

        /// <summary>
        /// The mute toggle uses the same gray/green images as the link toggle; its selected state
        /// mirrors bMute.
        /// </summary>
        private void Flux_GainAnd180_NewItemChannelMute() // setup channel mute button ;
        {
            int XIndent = 20;
            int YIndent = 105;
            for (int i = 0; i < 8; ++i)
            {
                button_flux_GainAnd180ChannelMute[i] = new ButtonM();
                button_flux_GainAnd180ChannelMute[i].Visible = true;
                button_flux_GainAnd180ChannelMute[i].BackColor = Color.Transparent;
                button_flux_GainAnd180ChannelMute[i].ImageNotSelected = Properties.Resources.Flux_GainAnd180_Gray;
                button_flux_GainAnd180ChannelMute[i].ImageSelected = Properties.Resources.Flux_GainAnd180_Green;
                button_flux_GainAnd180ChannelMute[i].UnselectTextColor = MP6X_Param.Flux_LabelColor;
                button_flux_GainAnd180ChannelMute[i].Font = Dp12_NewFont(MP6X_Param.Flux_Eq_ButtonTextSize);
                button_flux_GainAnd180ChannelMute[i].Size = new Size(13, 13);
                button_flux_GainAnd180ChannelMute[i].Location = new Point(MP6X_Param.Flux_GainAnd180_XStart + i * MP6X_Param.FLux_GainAnd180_XInter + XIndent, MP6X_Param.Flux_GainAnd180_YStart + YIndent);
                button_flux_GainAnd180ChannelMute[i].Tag = i.ToString();
                button_flux_GainAnd180ChannelMute[i].Click += Flux_Button_GainAnd180_Mute_Click;
                picFlux_MainPannel.Controls.Add(button_flux_GainAnd180ChannelMute[i]);
            }
        }

        private void Flux_GainAnd180ShowChannelStringByChNumber() // refrash channel label string ;
        {
            for (int i = 0; i < 8; ++i)
            {
                // Shows the mapped real channel, one-based. For example, if column 0 maps to real
                // channel 3, its label reads "Ch 4".
                lb_Flux_GainAnd180Channel[i].Text = "Ch " + (Func_ShowPath2RealPath(i) + 1);
            }
        }

        private void Flux_GainAnd180ShowMuteByChNumber() // refrash channel mute button;
        {
            for (int i = 0; i < 8; ++i)
            {
                int realChannel = Func_ShowPath2RealPath(i);
                button_flux_GainAnd180ChannelMute[i].selected = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realChannel].bMute;
            }
        }

        /// <summary>
        /// Toggles bMute of the column's real channel and mirrors it on the button. It then sends
        /// the whole output config for the memory rather than one channel.
        /// </summary>
        private void Flux_Button_GainAnd180_Mute_Click(object sender, EventArgs e)
        {
            ButtonM Temp = (ButtonM)sender;
            int tagVale = Convert.ToInt32(Temp.Tag.ToString());
            int realChannel = Func_ShowPath2RealPath(tagVale);
            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realChannel].bMute
                = !mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realChannel].bMute;
            Temp.selected = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realChannel].bMute;
            DspSendOutputConfigData(mDP12SetData.mMemory);
        }

        private void Flux_GainAnd180_ShowLink_ByChNumber() // refrash channel link ;
        {
            for (int i = 0; i < 8; ++i)
            {
                int realChannel = Func_ShowPath2RealPath(i);
                button_flux_GainAnd180Link[i].selected = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realChannel].bLinkPair;
            }
        }

        /// <summary>
        /// Toggles bLinkPair for the column's real channel and sends the pair and delay grouping
        /// instead of the output config. The button is set from the model right after the toggle
        /// because the gain-link code tests the button, not the model, when choosing which boxes to
        /// refresh.
        /// </summary>
        private void Flux_GainAnd180_GainLink_Click(object sender, EventArgs e)
        {
            ButtonM Temp = (ButtonM)sender;
            int tagVale = Convert.ToInt32(Temp.Tag.ToString());
            int realChannel = Func_ShowPath2RealPath(tagVale);
            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realChannel].bLinkPair
                = !mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realChannel].bLinkPair; // link state revert ;
            Temp.selected = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realChannel].bLinkPair;
            Func_SendPairAndDelayGroupToDsp();
        }

        private void Flux_GainAnd180_ShowGainTextBox_ByChNumber()
        {
            for (int i = 0; i < 8; ++i)
            {
                int realChannel = Func_ShowPath2RealPath(i);
                textBoxFluxOutLevel[i].GainValue = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realChannel].mGain;
            }
        }

        /// <summary>
        /// Handles the end of an edit in an output gain box. When sendToDsp is false, a value equal
        /// to the stored mGain returns without writing anything. Otherwise linked channels move one
        /// 0.1 step in the direction of the change, whatever its size: an edit from 0.0 to 3.0
        /// raises each linked channel by 0.1 only. The new value is then stored. When sendToDsp is
        /// true, the equality check and link step are skipped, and the value is stored and sent.
        /// </summary>
        private void Flux_textBox_OutLevel_ValueEditedEndEvent(object sender, double value, bool sendToDsp)
        {
            //get path from tag
            int pathTemp = Convert.ToInt32(((TextBoxFluxGainLevel)sender).Tag.ToString());
            int RealChannel = Func_ShowPath2RealPath(pathTemp);

            if (sendToDsp == false)
            {
                bool bAdd = true;
                // The old gain must be read before the store further down overwrites it, since it
                // is the only record of which way the value moved.
                double oldGainValue = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, RealChannel].mGain;
                if (oldGainValue == textBoxFluxOutLevel[pathTemp].GainValue)
                {
                    return;
                }
                if (oldGainValue < textBoxFluxOutLevel[pathTemp].GainValue) bAdd = true;
                else if (oldGainValue > textBoxFluxOutLevel[pathTemp].GainValue) bAdd = false;

                Flux_GainAnd180_SaveValue_AndChangeWithLink(pathTemp, bAdd);
            }

            // Gain is taken from the box for this column, which is the sender itself.
            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, RealChannel].mGain = textBoxFluxOutLevel[pathTemp].GainValue;
            if (sendToDsp) DspSendOutputConfigData(mDP12SetData.mMemory);
        }

        /// <summary>
        /// Handles a long press of a strip gain button. It steps the column's own channel, then the
        /// linked channels, then shows the clamped stored gain in the box. The output config goes
        /// to the DSP only when EndMouse is true.
        /// </summary>
        private void Flux_Button_GainAnd180_OutGain_Long_Click(object sender, bool EndMouse)
        {
            int outChannel, AddOrSub;
            Func_MP6X_GetOutAndInChByString(((ButtonM)sender).Tag.ToString(), out outChannel, out AddOrSub);
            int realChannel = Func_ShowPath2RealPath(outChannel);
            // The own channel is stepped here. Flux_GainAnd180_SaveValue_AndChangeWithLink skips
            // the source channel, so it is not stepped twice.
            Flux_GainAnd180_AddOrSubGain(AddOrSub == 0 ? true : false, realChannel);
            Flux_GainAnd180_SaveValue_AndChangeWithLink(outChannel, AddOrSub == 0 ? true : false);
            textBoxFluxOutLevel[outChannel].GainValue = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realChannel].mGain;
            if (EndMouse) DspSendOutputConfigData(mDP12SetData.mMemory);
        }

        /// <summary>
        /// Steps mGain by 0.1 as a double and clamps it to DP12_OutputGainTrackMin..Max. A gain
        /// already at the maximum plus 0.1 is stored back as the maximum, so holding a button at a
        /// bound leaves the value unchanged.
        /// </summary>
        private void Flux_GainAnd180_AddOrSubGain(bool bAdd, int realPath)
        {
            if (bAdd) mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mGain += 0.1;
            else mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mGain -= 0.1;

            // gain min and max value ;
            if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mGain >
                DP12_Param.DP12_OutputGainTrackMax)
                mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mGain =
                    DP12_Param.DP12_OutputGainTrackMax;

            else if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mGain <
                     DP12_Param.DP12_OutputGainTrackMin)
                mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mGain =
                    DP12_Param.DP12_OutputGainTrackMin;
        }
        /// <summary>
        /// Spreads one gain step to linked channels, but only when the source column's link button
        /// is selected. The first loop walks the real channels 0 to Max_Out_Ch - 1 and steps those
        /// whose model bLinkPair is set. The second loop refreshes the boxes of the other display
        /// columns whose link buttons are selected. The caller handles the source's own gain.
        /// </summary>
        private void Flux_GainAnd180_SaveValue_AndChangeWithLink(int pathIndex, bool bAdd)
        {
            int RealChannel = Func_ShowPath2RealPath(pathIndex);
            if (button_flux_GainAnd180Link[pathIndex].selected)
            {
                int cycleTime = 0;
                while (cycleTime < MP6X_Param.Max_Out_Ch)
                {
                    // The source real channel is skipped because the caller already stepped it or
                    // is about to store its typed value.
                    if (cycleTime == RealChannel)
                    {
                        // nothing... ;
                    }
                    else
                    {
                        if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, cycleTime].bLinkPair)
                        {
                            Flux_GainAnd180_AddOrSubGain(bAdd, cycleTime);
                        }
                    }
                    ++cycleTime;
                }

                // spindly output channel add or sub gain ;
                for (int e = 0; e < 8; ++e)
                {
                    // The source column's box is left alone because the caller writes it.
                    if (e == pathIndex)
                    {
                        // nothing ;
                    }
                    else
                    {
                        if (button_flux_GainAnd180Link[e].selected)
                        {
                            int linkedRealChannel = Func_ShowPath2RealPath(e);
                            // Each refreshed box shows the already-clamped model gain of its
                            // mapped channel.
                            textBoxFluxOutLevel[e].GainValue = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, linkedRealChannel].mGain;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads b180Dge of each column's mapped channel into its 180 box.
        /// </summary>
        private void Flux_GainAnd180_Show180_ByChNumber()
        {
            for (int i = 0; i < 8; ++i)
            {
                int realChannel = Func_ShowPath2RealPath(i);
                textBoxFluxRevert180[i].Revert180 = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, 
                    realChannel].b180Dge;
            }
        }
        #endregion
    }
}

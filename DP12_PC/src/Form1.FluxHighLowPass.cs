/*
 * Builds and drives the Flux main panel's grid of high/low pass filter cells, its group-volume
 * toggle and the controls of a two-row EQ. Each cell (row i 0–3, column j 0–1) gets a slope combo,
 * a frequency box, a gain box and a Q box, all tagged with the two-digit string i then j so that
 * shared handlers can recover the cell. Edits write into mFluxSetData.mFluxOutputSet for the
 * current memory and channel and push that path to the DSP. When flux_LeftRightBothIndex is 2,
 * both steps are repeated for the paired channel. Drop-down events store the cell tag on a shared
 * context menu before showing it, and the menu's click handler reads it back;
 * Flux_HighLowPass_Refresh then rebuilds the control states from the stored data.
 */
using System;
using System.Drawing;
using System.Windows.Forms;



using CydeVik;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;


namespace DP12_PC
{
    public partial class Form1 : Form
    {
        #region Flux

        #region Flux Main Pannel
        #region LeftRight Both

        #endregion
        #region filter
        /// <summary>
        /// Creates the shared four-entry slope context menu and the 4×2 grid of slope combos. Every
        /// combo opens this one menu instead of its own list, so the menu has to be told which cell
        /// opened it (see CbFluxFreqSlope_ComboDropDownEvent).
        /// </summary>
        private void Flux_HighLowPass_NewFilterSlopeComboBox()
        {
            // Horizontal offset of the slope combo from its column's start X. The frequency, gain
            // and Q boxes use 210, 280 and 330, so the four controls of a cell line up in one row.
            int width = 120;
            String[] strSlope = new String[] { "6dB", "12dB", "18dB", "24dB" };
            // Height 25*4 = 100, one 25-pixel step for each of the four slope entries.
            contextMenuStripFluxSlope.Size = new Size(MP6X_Param.FLux_ComboBoxWidth_FilterSlope, 25*4);
            contextMenuStripFluxSlope.BackColor = MP6X_Param.Flux_ComboxBackColor;
            for (int i = 0; i < strSlope.Length; i++)
            {

                ToolStripMenuItem item = new ToolStripMenuItem(strSlope[i]);
                // The item's Tag is its position as a string ("0".."3"). The click handler
                // converts it back and uses it both as the combo index and as the stored Slope, so
                // the order of strSlope ties menu entries to slope codes.
                item.Tag = i.ToString();
                item.Click += new EventHandler(Flux_ToolStripMenuItem_FilterSlope_Click);
                contextMenuStripFluxSlope.Items.Add(item);
            }

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    // Row i sets the Y position (Flux_FilterStartY + i * Flux_FilterInterY), and
                    // column j picks the X origin from Flux_HiLowFilterStartX.
                    cbFluxFreqSlope[i, j] = new ComboBoxNew();
                    cbFluxFreqSlope[i, j].BackColor = MP6X_Param.Flux_ComboxSlopeBackColor;
                    cbFluxFreqSlope[i, j].ForeColor = MP6X_Param.MP6X_LabelColor;
                    cbFluxFreqSlope[i, j].Font = Dp12_NewFont(MP6X_Param.MP6X_TextBoxFontSize);
                    cbFluxFreqSlope[i, j].SetComboBoxItem(strSlope);
                    cbFluxFreqSlope[i, j].Size = new Size(MP6X_Param.FLux_ComboBoxWidth_FilterSlope, MP6X_Param.Flux_ComboBoxHigh);
                    cbFluxFreqSlope[i, j].SetBackImage(DP12_PC.Properties.Resources.Flux_FilterSlopeBack);
                    cbFluxFreqSlope[i, j].SetArrowImage(DP12_PC.Properties.Resources.Flux_filter_typeArrow,20,19,60,0);
                    cbFluxFreqSlope[i, j].Location = new Point(MP6X_Param.Flux_HiLowFilterStartX[j] + width, MP6X_Param.Flux_FilterStartY + i * MP6X_Param.Flux_FilterInterY);
                    cbFluxFreqSlope[i, j].ComboDropDownEvent += new ComboBoxNew.ComboDropDown(CbFluxFreqSlope_ComboDropDownEvent);
                    // Tag is "ij"; for example, row 3 column 1 gives "31". Handlers read character
                    // 0 as i and character 1 as j, which works because both indices stay single
                    // digits.
                    String str = i.ToString() + j.ToString();
                    cbFluxFreqSlope[i, j].Tag = str;
                    // Saves where the slope menu is shown for this cell: the combo location
                    // shifted by the main panel offset and 22 pixels lower, passed later to
                    // Func_contextMenuShow.
                    locFluxSlope[i, j] = new Point(cbFluxFreqSlope[i, j].Location.X + MP6X_Param.Flux_MainPanelPos[0],
                        cbFluxFreqSlope[i, j].Location.Y + MP6X_Param.Flux_MainPanelPos[1] + 20 + 2);
                    picFlux_MainPannel.Controls.Add(cbFluxFreqSlope[i, j]);
                    // Selected after the control is on the panel; index 0 is the first slope
                    // entry.
                    cbFluxFreqSlope[i, j].SelectedIndex = 0;
                }
            }
        }
        /// <summary>
        /// Opens the shared filter type menu for the clicked cell. The cell tag is stored on the
        /// menu first so that Flux_Combox_ContextMenu_FilterType_Tsmi_Click can find the cell
        /// through item.Owner.Tag; without it the click would act on whichever cell last opened the
        /// menu.
        /// </summary>
        private void CbFluxFreqType_ComboDropDownEvent(Object sender)
        {
            ComboBoxNew comboBox = (ComboBoxNew)sender;
            string str = comboBox.Tag.ToString();
            int j = Convert.ToInt32(str[1].ToString());
            int i = Convert.ToInt32(str[0].ToString());

            contextMenuStripFluxFilterType.Tag = str;
            Func_contextMenuShow(contextMenuStripFluxFilterType, locFluxFilter[i, j], MP6X_Param.Flux_ComboBoxWidth_FilterType);
        }
        /// <summary>
        /// Same pattern for the slope menu: tag the menu with the cell, then show it at the
        /// position saved in locFluxSlope.
        /// </summary>
        private void CbFluxFreqSlope_ComboDropDownEvent(Object sender)
        {
            ComboBoxNew comboBox = (ComboBoxNew)sender;
            string str = comboBox.Tag.ToString();
            int j = Convert.ToInt32(str[1].ToString());
            int i = Convert.ToInt32(str[0].ToString());

            contextMenuStripFluxSlope.Tag = str;
            Func_contextMenuShow(contextMenuStripFluxSlope, locFluxSlope[i, j], MP6X_Param.FLux_ComboBoxWidth_FilterSlope);
        }
        /// <summary>
        /// Creates the 4×2 frequency boxes on the same grid, each tagged "ij" and wired to the
        /// frequency edit handler.
        /// </summary>
        private void Flux_HighLowPass_NewItemFreqTextBox()
        {
            int width = 210;

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    textBoxFluxFreq[i, j] = new TextBoxMp6xEqFreq();
                    textBoxFluxFreq[i, j].Size = new Size(60, 19);
                    textBoxFluxFreq[i, j].TextColor = MP6X_Param.Flux_LabelColor;
                    textBoxFluxFreq[i, j].SetBackColor = MP6X_Param.Flux_ComboxSlopeBackColor;
                    textBoxFluxFreq[i, j].Location = new Point(MP6X_Param.Flux_HiLowFilterStartX[j] + width, MP6X_Param.Flux_FilterStartY + i * MP6X_Param.Flux_FilterInterY);
                    textBoxFluxFreq[i, j].Tag = (i.ToString() + j.ToString());

                    textBoxFluxFreq[i, j].ValueEditedEndEvent += new TextBoxMp6xEqFreq.ValueEditedEnd(Flux_TextBox_HighLow_Freq_ValueEditedEndEvent);
                    picFlux_MainPannel.Controls.Add(textBoxFluxFreq[i, j]);
                }
            }
        }
        /// <summary>
        /// Creates the 4×2 gain boxes, starting at 0 and wired to the gain edit handler.
        /// </summary>
        private void Flux_HighLowPass_NewItemGainTextBox()
        {
            int width = 280;
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    textBoxFluxGain[i, j] = new TextBoxFluxGainLevel();
                    textBoxFluxGain[i, j].Size = new Size(40, 19);
                    textBoxFluxGain[i, j].TextColor = MP6X_Param.Flux_LabelColor;
                    textBoxFluxGain[i, j].SetBackColor = MP6X_Param.Flux_ComboxSlopeBackColor;
                    textBoxFluxGain[i, j].Location = new Point(MP6X_Param.Flux_HiLowFilterStartX[j] + width, MP6X_Param.Flux_FilterStartY + i * MP6X_Param.Flux_FilterInterY);
                    textBoxFluxGain[i, j].GainValue = 0;
                    textBoxFluxGain[i, j].Tag = (i.ToString() + j.ToString());

                    textBoxFluxGain[i, j].ValueEditedEndEvent += new TextBoxFluxGainLevel.ValueEditedEnd(Flux_textBox_HighLow_Gain_ValueEditedEndEvent);
                    picFlux_MainPannel.Controls.Add(textBoxFluxGain[i, j]);
                }
            }
        }
        /// <summary>
        /// Creates the 4×2 Q boxes, wired to the Q edit handler.
        /// </summary>
        private void Flux_HighLowPass_NewItemQTextBox()
        {
            int width = 330;
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    textboxFluxQ[i, j] = new TextBoxMp6xEqQ();
                    textboxFluxQ[i, j].Size = new Size(65, 19);
                    textboxFluxQ[i, j].ForeColor = MP6X_Param.Flux_LabelColor;
                    textboxFluxQ[i, j].SetBackColor = MP6X_Param.Flux_ComboxSlopeBackColor;
                    textboxFluxQ[i, j].Location = new Point(MP6X_Param.Flux_HiLowFilterStartX[j] + width, MP6X_Param.Flux_FilterStartY + i * MP6X_Param.Flux_FilterInterY);
                    // Starts at 4, the same Q that the "off" entry of the filter type menu resets
                    // a cell to.
                    textboxFluxQ[i, j].QValue = 4;
                    textboxFluxQ[i, j].Tag = (i.ToString() + j.ToString());

                    textboxFluxQ[i, j].ValueEditedEndEvent += new TextBoxMp6xEqQ.ValueEditedEnd(Flux_TextBox_HighLow_Q_ValueEditedEndEvent);
                    picFlux_MainPannel.Controls.Add(textboxFluxQ[i, j]);
                }
            }
        }
        /// <summary>
        /// Writes the edited gain into the cell of the channel chosen by
        /// Flux_GetRealChannelNumberByLeftRight and sends that channel's pass band data. In both
        /// mode (flux_LeftRightBothIndex 2) it also writes and sends the paired channel, keeping
        /// the two equal. Only Gain_Value changes; the cell's other fields are untouched.
        /// </summary>
        private void Flux_textBox_HighLow_Gain_ValueEditedEndEvent(Object sender, double value, bool sendToDsp)
        {
            string str = ((TextBoxFluxGainLevel)sender).Tag.ToString();
            int j = Convert.ToInt32(str[1].ToString());
            int i = Convert.ToInt32(str[0].ToString());

            int chnIndex = Flux_GetRealChannelNumberByLeftRight();
            mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Gain_Value = value;
            DspSendFlux_PassBandOfOnePathConfigData(mDP12SetData.mMemory, chnIndex);
            if (2 == flux_LeftRightBothIndex)
            {
                int otherChn = Flux_GetOtherChannelNumber(chnIndex);
                mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, otherChn].mHlps[i, j].Gain_Value = value;
                DspSendFlux_PassBandOfOnePathConfigData(mDP12SetData.mMemory, otherChn);

            }
        }

        /// <summary>
        /// Same flow as the gain handler for the integer cutoff Fc: write the current channel, send
        /// it, and mirror to the pair in both mode.
        /// </summary>
        private void Flux_TextBox_HighLow_Freq_ValueEditedEndEvent(Object sender, int value, bool sendToDsp)
        {
            string str = ((TextBoxMp6xEqFreq)sender).Tag.ToString();
            int j = Convert.ToInt32(str[1].ToString());
            int i = Convert.ToInt32(str[0].ToString());

            int chnIndex = Flux_GetRealChannelNumberByLeftRight();
            mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Fc = value;
            DspSendFlux_PassBandOfOnePathConfigData(mDP12SetData.mMemory, chnIndex);
            if (2 == flux_LeftRightBothIndex)
            {
                int otherChn = Flux_GetOtherChannelNumber(chnIndex);
                mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, otherChn].mHlps[i, j].Fc = value;
                DspSendFlux_PassBandOfOnePathConfigData(mDP12SetData.mMemory, otherChn);

            }
        }
        /// <summary>
        /// Same flow for Q_Value: write the current channel, send it, and mirror to the pair in
        /// both mode.
        /// </summary>
        private void Flux_TextBox_HighLow_Q_ValueEditedEndEvent(Object sender, double value, bool sendToDsp)
        {
            string str = ((TextBoxMp6xEqQ)sender).Tag.ToString();
            int j = Convert.ToInt32(str[1].ToString());
            int i = Convert.ToInt32(str[0].ToString());

            int chnIndex = Flux_GetRealChannelNumberByLeftRight();
            mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Q_Value = value;
            DspSendFlux_PassBandOfOnePathConfigData(mDP12SetData.mMemory, chnIndex);
            if (2 == flux_LeftRightBothIndex)
            {
                int otherChn = Flux_GetOtherChannelNumber(chnIndex);
                mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, otherChn].mHlps[i, j].Q_Value = value;
                DspSendFlux_PassBandOfOnePathConfigData(mDP12SetData.mMemory, otherChn);

            }
        }
        /// <summary>
        /// Handles a slope menu pick. The cell comes from the owning menu's Tag, set when the
        /// drop-down opened, and the item's Tag "0".."3" becomes both the combo's selected index
        /// and the stored Slope. Unlike the filter type handler, it does not call
        /// Flux_HighLowPass_Refresh, so only the combo changes on screen.
        /// </summary>
        private void Flux_ToolStripMenuItem_FilterSlope_Click(Object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            int index = Convert.ToInt32(item.Tag);
            String tag = item.Owner.Tag.ToString();
            int j = Convert.ToInt32(tag[1].ToString());
            int i = Convert.ToInt32(tag[0].ToString());

            cbFluxFreqSlope[i, j].SelectedIndex = index;
            int chnIndex = Flux_GetRealChannelNumberByLeftRight();
            mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Slope = index;
            DspSendFlux_PassBandOfOnePathConfigData(mDP12SetData.mMemory, chnIndex);
            if (2 == flux_LeftRightBothIndex)
            {
                int otherChn = Flux_GetOtherChannelNumber(chnIndex);
                mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, otherChn].mHlps[i, j].Slope = index;
                DspSendFlux_PassBandOfOnePathConfigData(mDP12SetData.mMemory, otherChn);
            }
        }
        /// <summary>
        /// Handles a filter type pick for the cell named by the menu's Tag. It maps the menu entry
        /// to a stored filterType code, loads that type's defaults when the type changes, sends the
        /// channel (and its pair in both mode), then redraws the grid.
        /// </summary>
        private void Flux_Combox_ContextMenu_FilterType_Tsmi_Click(Object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            int index = Convert.ToInt32(item.Tag);
            String tag = item.Owner.Tag.ToString();
            int j = Convert.ToInt32(tag[1].ToString());
            int i = Convert.ToInt32(tag[0].ToString());
            int chnIndex = Flux_GetRealChannelNumberByLeftRight();
            // Menu entry 0 disables the cell; any other entry enables it.
            mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Enable = (index==0)?false:true;
            // hiLowType follows the column only: column 0 gets 0 and column 1 gets 1, whatever
            // type is picked.
            mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].hiLowType = (j == 0) ? 0 : 1;
            // Each branch below resets Slope, Fc, Gain and Q to that type's defaults only when the
            // stored filterType differs, so picking the active type again keeps the user's
            // settings. Menu index to filterType: 0→2, 1→0, 2→6, 3→4, 4→5, 5→7, 6→3.
            if (0 == index)
            {
                if (2 != mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].filterType)
                {
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].filterType = 2;
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Slope = 0;
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Fc = MP6X_Param.Flux_DefaultFc;
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Gain_Value = 0;
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Q_Value = 4.0;
                }
            }
            else if (1 == index)
            {
                if (0 != mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].filterType)
                {
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].filterType = 0;
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Slope = 0;
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Fc = MP6X_Param.Flux_DefaultFc;
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Gain_Value = 0;
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Q_Value = 0.707;
                }
            }
            else if (2 == index)
            {
                if (6 != mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].filterType)
                {
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].filterType = 6;
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Slope = 1;
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Fc = MP6X_Param.Flux_DefaultFc;
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Gain_Value = 0;
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Q_Value = 1.0;

                }
            }
            else if (3 == index || 4 == index)
            {
                // Switching between the two shelf types (4 and 5) keeps the existing parameters;
                // defaults load only when entering the shelf pair from another type. filterType is
                // assigned after this check so the check still sees the old type.
                if (4 != mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].filterType && 5 != mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].filterType)
                {
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Slope = 1;
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Fc = MP6X_Param.Flux_DefaultShelfFc;
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Gain_Value = 0;
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Q_Value = 0.707;
                }
                // Index 3 gives type 4 and index 4 gives type 5.
                mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].filterType = (3 == index) ? 4 : 5;
            }
            else if (5 == index)
            {
                if (7 != mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].filterType)
                {
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].filterType = 7;
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Slope = 1;
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Fc = MP6X_Param.Flux_DefaultShelfFc;
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Gain_Value = 0;
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Q_Value = 1.0;
                }
            }
            else if (6 == index)
            {
                if (3 != mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].filterType)
                {
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].filterType = 3;
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Slope = 1;
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Fc = MP6X_Param.Flux_DefaultShelfFc;
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Gain_Value = 0;
                    mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j].Q_Value = 30.0;
                }
            }
            // Sends the current channel once all of the cell's fields are set.
            DspSendFlux_PassBandOfOnePathConfigData(mDP12SetData.mMemory, chnIndex);
            if (2 == flux_LeftRightBothIndex)
            {
                int otherChn = Flux_GetOtherChannelNumber(chnIndex);
                // Copies the whole cell instead of one field, because a type change may have reset
                // several values at once.
                mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, otherChn].mHlps[i, j].CopyFrom(mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, chnIndex].mHlps[i, j]);
                DspSendFlux_PassBandOfOnePathConfigData(mDP12SetData.mMemory, otherChn);
            }
            // Redraws from the data so that enable states and value ranges follow the new type.
            Flux_HighLowPass_Refresh();
        }
        /// <summary>
        /// Maps the stored cells back to the controls. It is the reverse of the filter type
        /// handler: filterType 0→entry 1, 6→2, 4→3, 5→4, 7→5, 3→6, and disabled→0. Each type
        /// enables only the inputs it uses and sets their ranges.
        /// </summary>
        private void Flux_HighLowPass_Refresh()
        {
            int i, j;
            // Reads the first channel of the pair, or the next channel when
            // flux_LeftRightBothIndex is 1. In both mode (2) the first channel is shown, which
            // matches the second because edits are mirrored.
            int startChn = Flux_GetRealChannelNumber(0);
            if (1 == flux_LeftRightBothIndex)
                startChn += 1;

            for (i = 0; i < 4; i++)
            {
                for (j = 0; j < 2; j++)
                {
                    // Disabled cell: the type combo shows entry 0 and every input is disabled. The
                    // boxes keep whatever values they already showed.
                    if (false == mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, startChn].mHlps[i, j].Enable)
                    {
                        cbFluxFreqType[i, j].SelectedIndex = 0;
                        cbFluxFreqSlope[i, j].SetEnable= false;
                        textBoxFluxFreq[i, j].SetEnable = false;
                        textBoxFluxGain[i, j].SetEnable = false;
                        textboxFluxQ[i, j].Enabled = false;
                    }
                     else
                    {
                        // filterType 0 shows entry 1 and is the only type that enables the slope
                        // combo; gain and Q stay off.
                        if (mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, startChn].mHlps[i, j].filterType == 0)//low
                        {
                            cbFluxFreqType[i, j].SelectedIndex = 1;
                            cbFluxFreqSlope[i, j].SetEnable = true;
                            textBoxFluxFreq[i, j].SetEnable = true;
                            textBoxFluxGain[i, j].SetEnable = false;
                            textboxFluxQ[i, j].Enabled = false;

                        }
                        else if (6 == mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, startChn].mHlps[i, j].filterType)//high
                        {
                            cbFluxFreqType[i, j].SelectedIndex = 2;

                            cbFluxFreqSlope[i, j].SetEnable = false;
                            textBoxFluxFreq[i, j].SetEnable = true;
                            textBoxFluxGain[i, j].SetEnable = false;
                            textboxFluxQ[i, j].Enabled = true;

                            // The Q range for this type is set before the stored values are loaded
                            // below.
                            textboxFluxQ[i, j].QMinValue = 0.5;
                            textboxFluxQ[i, j].QMaxValue = 12;

                        }
                        else if (4 == mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, startChn].mHlps[i, j].filterType ||
                            5 == mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, startChn].mHlps[i, j].filterType)//low shelf  or high shelf
                        {
                            // Type 4 maps to entry 3 and type 5 to entry 4. Shelves are the only
                            // types that enable gain, with a range of -12 to 12.
                            cbFluxFreqType[i, j].SelectedIndex = (4 == mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, startChn].mHlps[i, j].filterType) ? 3 : 4;

                            cbFluxFreqSlope[i, j].SetEnable = false;
                            textBoxFluxFreq[i, j].SetEnable = true;
                            textBoxFluxGain[i, j].SetEnable = true;
                            textboxFluxQ[i, j].Enabled = false;

                            textBoxFluxGain[i, j].MinValue = -12;
                            textBoxFluxGain[i, j].MaxValue = 12;
                        }
                        else if (7 == mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, startChn].mHlps[i, j].filterType)
                        {
                            cbFluxFreqType[i, j].SelectedIndex = 5;

                            cbFluxFreqSlope[i, j].SetEnable = false;
                            textBoxFluxFreq[i, j].SetEnable = true;
                            textBoxFluxGain[i, j].SetEnable = false;
                            textboxFluxQ[i, j].Enabled = true;

                            textboxFluxQ[i, j].QMinValue = 0.5;
                            textboxFluxQ[i, j].QMaxValue = 12;
                        }
                        else if (3 == mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, startChn].mHlps[i, j].filterType)
                        {
                            // Type 3 has the widest Q range, 0.25 to 128; its default Q of 30 from
                            // the filter type handler lies inside it.
                            cbFluxFreqType[i, j].SelectedIndex = 6;
                            cbFluxFreqSlope[i, j].SetEnable = false;
                            textBoxFluxFreq[i, j].SetEnable = true;
                            textBoxFluxGain[i, j].SetEnable = false;
                            textboxFluxQ[i, j].Enabled = true;

                            textboxFluxQ[i, j].QMinValue = 0.25;
                            textboxFluxQ[i, j].QMaxValue = 128;
                        }

                        // Values are loaded into every enabled cell, including inputs that are
                        // disabled for its type, so the boxes still show the stored numbers. An
                        // enabled cell whose filterType matches none of the branches above keeps
                        // its previous enable states but still gets its values here.
                        cbFluxFreqSlope[i, j].SelectedIndex = mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, startChn].mHlps[i, j].Slope;
                        textBoxFluxFreq[i, j].FreqValue = mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, startChn].mHlps[i, j].Fc;
                        textBoxFluxGain[i, j].GainValue = mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, startChn].mHlps[i, j].Gain_Value;
                        textboxFluxQ[i, j].QValue = mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, startChn].mHlps[i, j].Q_Value;
                    }
                }
            }
        }
        #endregion
        #region Group Volume
        /// <summary>
        /// Toggles the group-volume button (index 3), rewrites the 16 output group flags from its
        /// new state, then sends the output config.
        /// </summary>
        private void Flux_GroupVolumeSelected()
        {
            button_flux_leftRightSub[3].selected = !button_flux_leftRightSub[3].selected;

            int chnIndex = Flux_GetRealChannelNumberByLeftRight();
            int chn = Flux_GetOtherChannelNumber(chnIndex);
            if (button_flux_leftRightSub[3].selected)
            {
                // Selecting makes the group exactly the current channel, plus its pair in both
                // mode; all other flags are cleared first.
                for (int j = 0; j < 16; j++)
                    mMP6XSetData.mOutVolumeGroup[j] = false;
                mMP6XSetData.mOutVolumeGroup[chnIndex] = true;
                if (2 == flux_LeftRightBothIndex)
                {
                    mMP6XSetData.mOutVolumeGroup[chn] = true;
                }
            }
            else
            {
                // Deselecting in both mode clears every flag. In the other modes every flag except
                // the paired channel's is cleared; for example, with channel 4 and pair 5, only
                // flag 5 keeps its old value.
                if (2 == flux_LeftRightBothIndex)
                {
                    for (int j = 0; j < 16; j++)
                        mMP6XSetData.mOutVolumeGroup[j] = false;
                }
                else
                {
                    for (int j = 0; j < 16; j++)
                        if (chn != j)
                            mMP6XSetData.mOutVolumeGroup[j] = false;
                }
            }
            DspSendOutputConfigData(mDP12SetData.mMemory);
        }
        /// <summary>
        /// Sets the button from the flags. In single modes it mirrors the current channel's flag;
        /// in both mode it shows selected only when both the channel and its pair are grouped.
        /// </summary>
        private void Flux_RefreshGroupVolumeShow()
        {
            int chnIndex = Flux_GetRealChannelNumberByLeftRight();
            if (flux_LeftRightBothIndex<2)
            {
                button_flux_leftRightSub[3].selected = (mMP6XSetData.mOutVolumeGroup[chnIndex])? true:false;
            }
            else
            {
                int chn = Flux_GetOtherChannelNumber(chnIndex);
                if (mMP6XSetData.mOutVolumeGroup[chnIndex] && mMP6XSetData.mOutVolumeGroup[chn])
                    button_flux_leftRightSub[3].selected = true;
                else
                    button_flux_leftRightSub[3].selected = false;
            }
        }
        #endregion
        #region Eq
        /// <summary>
        /// Creates the EQ controls in a fixed order: set buttons, sliders, gain labels, frequency
        /// labels, then add/sub controls.
        /// </summary>
        private void Flux_Eq_NewItem()
        {
            Flux_Eq_NewItemSet();
            Flux_Eq_NewItemTrackBar();
            Flux_Eq_NewItemGainLable();
            Flux_Eq_NewItemFreqLabel();
            Flux_Eq_NewItemAddSub();
        }
        /// <summary>
        /// Builds two rows of DP12_EqNumPerGroup sliders. Row 0 sits 40 pixels below
        /// Flux_Eq_YStart, row 1 a further Flux_Eq_YInter down, and each column j steps right by
        /// Flux_Eq_XInter.
        /// </summary>
        private void Flux_Eq_NewItemTrackBar()
        {
            int[] height = new int[2] { 40, 40 + MP6X_Param.Flux_Eq_YInter };

            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < DP12_Param.DP12_EqNumPerGroup; j++)
                {
                    trackBarFluxEq[i, j] = new TrackBarFlux();
                    trackBarFluxEq[i, j].MiniInter = 0.1;
                    trackBarFluxEq[i, j].MaxValue = Flux_Param.Flux_EqGainMax;
                    trackBarFluxEq[i, j].MinValue = Flux_Param.Flux_EqGainMin;

                    trackBarFluxEq[i, j].Size = new Size(18, 67);
                    trackBarFluxEq[i, j].Location = new Point(MP6X_Param.Flux_Eq_XStart + j * MP6X_Param.Flux_Eq_XInter, MP6X_Param.Flux_Eq_YStart + height[i]);
                    trackBarFluxEq[i, j].TrackColor = MP6X_Param.MP6X_LineBarBandPassColor;
                    // The tag here is "i,j" with a comma, a different format from the "ij" tags of
                    // the filter grid.
                    trackBarFluxEq[i, j].Tag = (i.ToString()+","+j.ToString());
                    trackBarFluxEq[i, j].TrackValueChangeEvent += new TrackBarFlux.ValueChange(Flux_TrackValueChangeEvent);
                    trackBarFluxEq[i, j].trackDoubleClickEvent += new TrackBarFlux.inTrackDoubleClick(Flux_trackDoubleClickEvent);


                    picFlux_MainPannel.Controls.Add(trackBarFluxEq[i, j]);
                    // The starting value 0 is set last, after the events are attached and the
                    // slider is on the panel.
                    trackBarFluxEq[i, j].trackValue = 0;
                }
            }
        }

        /// <summary>
        /// Creates one set button per EQ column at Flux_Eq_YStart, above both slider rows. Each is
        /// shifted 5 pixels left like the gain labels and tagged with its column index.
        /// </summary>
        private void Flux_Eq_NewItemSet()
        {
            for (int i = 0; i < DP12_Param.DP12_EqNumPerGroup; i++)
            {
                button_flux_EqSet[i] = new ButtonM();
                button_flux_EqSet[i].Visible = true;
                button_flux_EqSet[i].BackColor = Color.Transparent;
                button_flux_EqSet[i].ImageNotSelected = button_flux_EqSet[i].ImageSelected = DP12_PC.Properties.Resources.Flux_Eq_set;
                button_flux_EqSet[i].ImageClickDown = DP12_PC.Properties.Resources.Flux_Eq_set;
                button_flux_EqSet[i].ImageHover = DP12_PC.Properties.Resources.Flux_Eq_set_Hover;

                button_flux_EqSet[i].Size = new Size(24, 20);
                button_flux_EqSet[i].Location = new Point(MP6X_Param.Flux_Eq_XStart + i * MP6X_Param.Flux_Eq_XInter-5, MP6X_Param.Flux_Eq_YStart);
                button_flux_EqSet[i].Tag = i.ToString();
                button_flux_EqSet[i].Click += new EventHandler(Flux_Button_Eq_Setup_Click);
                picFlux_MainPannel.Controls.Add(button_flux_EqSet[i]);
            }
        }
        /// <summary>
        /// Gain labels sit 20 pixels below each row's origin, 20 pixels above the sliders at 40,
        /// with the same 5-pixel left shift. Their text "0.0" matches the sliders' starting value
        /// of 0.
        /// </summary>
        private void Flux_Eq_NewItemGainLable()
        {
            int[] height = new int[2] { 20, 20 + MP6X_Param.Flux_Eq_YInter };

            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < DP12_Param.DP12_EqNumPerGroup; j++)
                {
                    lb_Flux_EqGain[i, j] = new Label();
                    lb_Flux_EqGain[i, j].BackColor = Color.Transparent;
                    lb_Flux_EqGain[i, j].Size = new Size(27, 18);
                    lb_Flux_EqGain[i, j].Location = new Point(MP6X_Param.Flux_Eq_XStart + j * MP6X_Param.Flux_Eq_XInter-5, MP6X_Param.Flux_Eq_YStart + height[i]);
                    lb_Flux_EqGain[i, j].AutoSize = false;
                    lb_Flux_EqGain[i, j].ForeColor = MP6X_Param.Flux_LabelColor;
                    lb_Flux_EqGain[i, j].Font = Dp12_NewFontBold(MP6X_Param.Flux_Eq_LabelSize);
                    lb_Flux_EqGain[i, j].TextAlign = ContentAlignment.MiddleCenter;
                    lb_Flux_EqGain[i, j].Text = "0.0";

                    picFlux_MainPannel.Controls.Add(lb_Flux_EqGain[i, j]);
                }
            }
        }
        #endregion

        #endregion

        #endregion



    }
}

/*
 * Builds and drives the crossover part of the output panel: eight rows, each with low and high
 * cutoff text boxes, plus/minus buttons, a pass-band bar, and filter type and slope drop-downs,
 * plus the delay unit, delay bypass and delay group buttons. Each control keeps its row, and for
 * crossover controls its low or high side, in its Tag. Handlers parse that tag, map the shown row
 * to a real channel with Func_ShowPath2RealPath, and write into mDP12SetData.mDp12OutputSet for
 * the current memory. After an edit, data is copied to a linked partner, rows are redrawn, and the
 * pass band of mMP6XSetData.mOutputChannel is sent with DspSendPassBandOfOnePathConfigData.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DP12_PC.Properties;
using CydeVik;

namespace DP12_PC
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Refreshes the eight volume bars from the output gains of one bank of channels.
        /// mPath8And16Base selects the bank: with 0, channels 0 to 7 fill bars 0 to 7. With 8,
        /// channels 8 and up fill bar i - 8, so channel 10 drives lbvVolume[2]. Any other base
        /// updates no bar.
        /// </summary>
        private void Func_MP6XCalcAllOutLineBar()
        {
            for (int i = 0; i < MP6X_Param.Max_Out_Ch; i++)
            {
                if ((mMP6XSetData.mPath8And16Base == 0)
                    && (i < 8))
                {
                    lbvVolume[i].SetCurrentValue(DP12_Param.DP12_OutputGainTrackMin,
                                                    mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, i].mGain);
                }
                else if ((8 == mMP6XSetData.mPath8And16Base) &&
                         (i >= 8))
                {
                    lbvVolume[i - 8].SetCurrentValue(DP12_Param.DP12_OutputGainTrackMin,
                                                      mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, i].mGain);
                }
            }
        }

        /// <summary>
        /// pathIndex is a shown row, not a channel. Rows 8 and above are ignored, since only eight
        /// rows exist.
        /// </summary>
        private void Func_MP6XCopyOutLevelToLinkPairAndShow(int pathIndex)
        {
            if (pathIndex >= 8)
            {
                return;
            }

            int realPath = Func_ShowPath2RealPath(pathIndex);
            // Only a linked channel passes its gain on. The partner's row is found through
            // Func_RealPath2ShowPath, so the partner's text box and bar are updated even when its
            // row differs from pathIndex.
            if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].bLinkPair == true)
            {
                int realPath2 = Func_GetOtherPath(realPath);

                mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath2].mGain = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mGain;

                // The partner's text box copies the edited row's shown value, while its bar reads
                // the gain just stored in the data, so both match the source channel.
                textBoxOutLevel[Func_RealPath2ShowPath(realPath2)].GainValue = textBoxOutLevel[pathIndex].GainValue;

                lbvVolume[Func_RealPath2ShowPath(realPath2)].SetCurrentValue(DP12_Param.DP12_OutputGainTrackMin,
                                                                  mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath2].mGain);
            }
        }

        #region 初始化函数

        /// <summary>
        /// Builds the crossover controls and then fills them from the stored settings.
        /// Func_MP6XChangePassbandSet writes into the text boxes, combo boxes and bars made by the
        /// calls before it, so it has to run last.
        /// </summary>
        private void MP6X_NewItemBanpass()
        {
            MP6X_NewItemFreqTextBox();
            MP6X_NewItemFreqPlusAndSubButton();
            MP6X_NewItemFreqLineBar();
            MP6X_NewItemComboBoxFreqType();
            MP6X_NewItemComboBoxFreqOrder();
            Func_MP6XChangePassbandSet();
        }

        /// <summary>
        /// Makes the shared filter-type menu and one combo box for each row and side: k = 0 is the
        /// low side (x 284), k = 1 the high side (x 571).
        /// </summary>
        private void MP6X_NewItemComboBoxFreqType()
        {
            int[] locx ={284,571 };
            int yStart = MP6X_Param.MP6X_StartY;
            string[] strArray ={
                                tableLang["crossover_buttworth"].ToString(),
                                tableLang["crossover_linkwitz"].ToString(),                           
                              };

            contextMenuStripFilterType.Size = new System.Drawing.Size(80, 50);
            for (int i = 0; i < strArray.Length; i++)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(strArray[i]);
                // The item's Tag is its position as text. ToolStripMenuItemFilterType_click turns
                // it into the filter type index.
                item.Tag = i.ToString();
                item.Click += new EventHandler(ToolStripMenuItemFilterType_click);
                contextMenuStripFilterType.Items.Add(item);
            }

         
            for (int j = 0; j < 8; j++)
            {
                for (int k = 0; k < 2; k++)
                {
                    cbFreqType[j, k] = new ComboBoxNew();
                    cbFreqType[j, k].BackColor = MP6X_Param.MP6X_textBoxColor;
                    cbFreqType[j, k].ForeColor = MP6X_Param.MP6X_LabelColor;
                    cbFreqType[j, k].Font = Dp12_NewFont(MP6X_Param.MP6X_TextBoxFontSize);
                    cbFreqType[j, k].SetComboBoxItem(strArray);
                    cbFreqType[j, k].Size = new System.Drawing.Size(MP6X_Param.MP6X_ComboBoxWidth_FilterType, 20);
                    cbFreqType[j, k].Location = new System.Drawing.Point(locx[k], yStart + j * MP6X_Param.MP6X_OUT_INTER);
                    cbFreqType[j, k].SetArrowImage(Resources.MP6X_ComboArrow, 12, 20, MP6X_Param.MP6X_ComboBoxWidth_FilterType - 12, 0);
                    // Stores the spot where the shared menu pops up for this combo box, a small
                    // offset from its top-left corner. CbFreqType_DropDownEvent reads it by row
                    // and side.
                    locFilterType[j, k] = new System.Drawing.Point(cbFreqType[j, k].Location.X + 2, cbFreqType[j, k].Location.Y + 52);
                    // Tag is the row digit followed by L or H, for example "3H" for row 3, high
                    // side. Handlers read tag[0] as the row and tag[1] as the side, which only
                    // works while rows stay single digits.
                    string tag = j.ToString();
                    if (0 == k)
                    {
                        tag += "L";
                    }
                    else
                    {
                        tag += "H";
                    }

                    cbFreqType[j, k].Tag = tag;
                    cbFreqType[j, k].ComboDropDownEvent += new ComboBoxNew.ComboDropDown(CbFreqType_DropDownEvent);
                    picMP6X_MainPannel.Controls.Add(cbFreqType[j, k]);
                    // Starts at the first entry. The real stored type is set later by
                    // Func_MP6XChangePassbandSet.
                    cbFreqType[j, k].SelectedIndex = 0;
                }
            }  
        }

        /// <summary>
        /// Opens the shared filter-type menu under the combo box that was clicked, instead of a
        /// normal drop-down list.
        /// </summary>
        private void CbFreqType_DropDownEvent(object sender)
        {
            ComboBoxNew comboBoxNew = (ComboBoxNew)sender;
            string tag = comboBoxNew.Tag.ToString();
            int pathIndex = System.Convert.ToInt32(tag[0].ToString());

            int lowHighIndex = (tag[1] == 'L') ? 0 : 1;

            // The menu is shared by all sixteen filter-type boxes. Stamping the menu with this
            // box's tag is how the later item click learns which row and side to change, so this
            // must happen before the menu is shown.
            contextMenuStripFilterType.Tag = tag;

            Func_contextMenuShow(contextMenuStripFilterType, locFilterType[pathIndex, lowHighIndex],MP6X_Param.MP6X_ComboBoxWidth_FilterType);

            Func_MP6XCheckAndChangeOutPathAndPassBandAndEq(pathIndex);

        }

        /// <summary>
        /// Runs when an entry of the filter-type menu is chosen. The row and side come from the tag
        /// that CbFreqType_DropDownEvent put on the menu (menuItem.Owner). The entry index comes
        /// from the item's own Tag.
        /// </summary>
        private void ToolStripMenuItemFilterType_click(object sender, EventArgs e)
        {
         

            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            int filterOrderIndex = System.Convert.ToInt32(menuItem.Tag);

            string str = menuItem.Owner.Tag.ToString();

            int pathIndex = System.Convert.ToInt32(str[0].ToString());
            int lowHighIndex = 0;
            if (str[1] == 'H')
            {
                lowHighIndex = 1;
            }

            cbFreqType[pathIndex, lowHighIndex].SelectedIndex = filterOrderIndex;


            // Index 1 stores filter type 1. Any other index stores 0.
            int ftype = 0;
            
            if(filterOrderIndex == 1)
            {
                ftype = 1;
            }

            // The data is indexed by the real channel, while the combo box array is indexed by the
            // shown row.
            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,
                                                Func_ShowPath2RealPath(pathIndex)].mHlps[lowHighIndex]. filterType = ftype;

            // The link copy has to follow the store and come before the redraw and send, so a
            // linked partner shows and sends the new type too.
            Func_MP6XCopyPassBandDataToLinkPair(pathIndex);

            //这里设置滤波器类型
            Func_MP6XChangeOutPathAndPassBandAndEq(pathIndex);


            // Sends the channel held in mMP6XSetData.mOutputChannel, not the edited row.
            // Func_MP6XSendPassBandToDspAndMcu adds the linked partner.
            Func_MP6XSendPassBandToDspAndMcu(mMP6XSetData.mOutputChannel);

        }



        /// <summary>
        /// Makes the shared slope menu and a slope combo box for each row and side: low at x 369,
        /// high at x 656. The tags follow the same "digit then L or H" scheme as the filter-type
        /// boxes.
        /// </summary>
        private void MP6X_NewItemComboBoxFreqOrder()
        {
            int[] locx ={ 369, 656};
            int yStart = MP6X_Param.MP6X_StartY;
            // Entry position is stored as the slope: index 0 is "6dB" and index 7 is "48dB", in 6
            // dB steps.
            string[] strArray ={"6dB","12dB"
                                    ,"18dB","24dB"
                                    ,"30dB","36dB","42dB","48dB",
                                   };

            contextMenuStripFilterOrder.Size = new System.Drawing.Size(60, 180);
            for (int i = 0; i < strArray.Length; i++)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(strArray[i]);
                item.Tag = i.ToString();
                item.Click += new EventHandler(ToolStripMenuItemFilterOrder_click);
                contextMenuStripFilterOrder.Items.Add(item);
            }

            for (int j = 0; j < 8; j++)
            {
                for (int k = 0; k < 2; k++)
                {
                    cbFreqOrder[j, k] = new ComboBoxNew();
                    cbFreqOrder[j, k].BackColor = MP6X_Param.MP6X_textBoxColor;
                    cbFreqOrder[j, k].ForeColor = MP6X_Param.MP6X_LabelColor;
                    cbFreqOrder[j, k].Font = Dp12_NewFont(MP6X_Param.MP6X_TextBoxFontSize);
                    cbFreqOrder[j, k].SetComboBoxItem(strArray);
                    cbFreqOrder[j, k].Size = new System.Drawing.Size(MP6X_Param.MP6X_ComboBoxWidth_OrderType, 20);
                    cbFreqOrder[j, k].Location = new System.Drawing.Point(locx[k], yStart + j * MP6X_Param.MP6X_OUT_INTER);
                    cbFreqOrder[j, k].SetArrowImage(Resources.MP6X_ComboArrow, 12, 20, MP6X_Param.MP6X_ComboBoxWidth_OrderType - 12, 0);
                    locOrder[j, k] = new System.Drawing.Point(cbFreqOrder[j, k].Location.X + 2, cbFreqOrder[j, k].Location.Y + 52);

                    string strTag = j.ToString();
                    strTag += (k == 0) ? "L" : "H";

                    cbFreqOrder[j, k].Tag = strTag;
                    cbFreqOrder[j, k].ComboDropDownEvent += new ComboBoxNew.ComboDropDown(CbFreqOrder_DropDownEvent);
                    picMP6X_MainPannel.Controls.Add(cbFreqOrder[j, k]);
                    cbFreqOrder[j, k].SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Same flow as CbFreqType_DropDownEvent, but for the slope menu. It also updates the "6dB"
        /// entry for this row and side before the user picks.
        /// </summary>
        private void CbFreqOrder_DropDownEvent(object sender)
        {
            ComboBoxNew comboBoxNew = (ComboBoxNew)sender;
            string tag = comboBoxNew.Tag.ToString();

            int lowHighIndex = (tag[1] == 'L') ? 0 : 1;

            int outpathIndex = System.Convert.ToInt32(tag[0].ToString());

            contextMenuStripFilterOrder.Tag = tag;

            Func_contextMenuShow(contextMenuStripFilterOrder, locOrder[outpathIndex, lowHighIndex], MP6X_Param.MP6X_ComboBoxWidth_OrderType);

            // Only the first menu entry, "6dB", is enabled or disabled, based on the filter type
            // of this row's real path. Type 1 disallows that slope.
            foreach (ToolStripMenuItem i in contextMenuStripFilterOrder.Items)
            {
                if (i.Tag.ToString().Equals("0"))
                {
                    if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,
                                                    Func_ShowPath2RealPath(outpathIndex)].mHlps[lowHighIndex].filterType == 1)
                    {
                        i.Enabled = false;
                    }
                    else
                    {
                        i.Enabled = true;
                    }
                    break;
                }
            }

       
            Func_MP6XCheckAndChangeOutPathAndPassBandAndEq(outpathIndex);
        }

        /// <summary>
        /// Stores the chosen menu position as the slope of the row and side found in the menu's
        /// tag. For example, choosing "24dB" stores Slope 3.
        /// </summary>
        private void ToolStripMenuItemFilterOrder_click(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;

            int filterOrderIndex = System.Convert.ToInt32(menuItem.Tag);

            string str = menuItem.Owner.Tag.ToString();

            int pathIndex = System.Convert.ToInt32(str[0].ToString());

            int lowHighIndex = 0;
            if (str[1] == 'H')
            {
                lowHighIndex = 1;
            }

            int value = filterOrderIndex;

            // The combo box is set directly, so the box shows the choice even before the full
            // redraw below.
            cbFreqOrder[pathIndex, lowHighIndex].SelectedIndex = filterOrderIndex;

            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,
                                               Func_ShowPath2RealPath(pathIndex)].mHlps[lowHighIndex].Slope = value;

            

            // Copy to the partner first, then redraw, then send, the same order as the filter-type
            // handler.
            Func_MP6XCopyPassBandDataToLinkPair(pathIndex);

            //这里设置滤波器类型
            Func_MP6XChangeOutPathAndPassBandAndEq(pathIndex);


            Func_MP6XSendPassBandToDspAndMcu(mMP6XSetData.mOutputChannel);

        }


        /// <summary>
        /// Makes the low (x 457) and high (x 744) cutoff boxes for each row. Their tags put the
        /// side letter first and the row digit second, for example "L5", the reverse of the combo
        /// box tags.
        /// </summary>
        private void MP6X_NewItemFreqTextBox()
        {
            int yStart = MP6X_Param.MP6X_StartY;

            for (int j = 0; j < 8; j++)
            {
                textBoxFreqLow[j] = new TextBoxMp6xEqFreq();
                textBoxFreqHigh[j] = new TextBoxMp6xEqFreq();

                textBoxFreqLow[j].MaxValue = DP12_Param.DP12_FreqMax;
                textBoxFreqLow[j].MinValue = DP12_Param.DP12_FreqMin;

                // The chained assignment gives both boxes the same colors and size.
                textBoxFreqHigh[j].SetBackColor = textBoxFreqLow[j].SetBackColor = MP6X_Param.MP6X_textBoxColor;
                textBoxFreqHigh[j].TextColor = textBoxFreqLow[j].TextColor = MP6X_Param.MP6X_LabelColor;
                textBoxFreqHigh[j].Size = textBoxFreqLow[j].Size = new System.Drawing.Size(60, 20);

                textBoxFreqLow[j].Location = new System.Drawing.Point(457, yStart + j * MP6X_Param.MP6X_OUT_INTER);
                textBoxFreqHigh[j].Location = new System.Drawing.Point(744, yStart + j * MP6X_Param.MP6X_OUT_INTER);

                textBoxFreqLow[j].Tag = "L" + j.ToString();
                textBoxFreqHigh[j].Tag = "H" + j.ToString();

                textBoxFreqLow[j].ValueEditedEndEvent += new TextBoxMp6xEqFreq.ValueEditedEnd(TextBoxMp6xFreq1_ValueEditedEndEvent);
                textBoxFreqHigh[j].ValueEditedEndEvent += new TextBoxMp6xEqFreq.ValueEditedEnd(TextBoxMp6xFreq1_ValueEditedEndEvent);

                textBoxFreqLow[j].Click += new EventHandler(TextBoxMp6xFreq_Click);
                textBoxFreqHigh[j].Click += new EventHandler(TextBoxMp6xFreq_Click);

                picMP6X_MainPannel.Controls.Add(textBoxFreqLow[j]);
                picMP6X_MainPannel.Controls.Add(textBoxFreqHigh[j]);

                // These first values use j as the channel index. Func_MP6XChangePassbandSet later
                // overwrites them with the values of the mapped real channel.
                textBoxFreqLow[j].FreqValue = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, j].mHlps[0].Fc;
                textBoxFreqHigh[j].FreqValue = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, j].mHlps[1].Fc;
            }

        }

        /// <summary>
        /// Makes four step buttons per row, in x order: low minus, low plus, high minus, high plus.
        /// Long-key mode lets a held button repeat.
        /// </summary>
        private void MP6X_NewItemFreqPlusAndSubButton()
        {
            int[] locx ={439, 520,726, 807 };
            int yStart = MP6X_Param.MP6X_AddSubStartY;
            for (int j = 0; j < 8; j++)
            {
                for (int k = 0; k < 4; k++)
                {
                    // Tag is row digit, side digit (0 low, 1 high), then S for minus or A for
                    // plus. For example "21A" raises row 2's high cutoff.
                    // Button_mp6x_FreqSubAddClickEvenTotal needs exactly three characters.
                    string tag1 = j.ToString();

                    if (k == 0 || k == 1)
                        tag1 += "0";
                    else
                        tag1 += "1";

                    button_mp6x_freqAddSub[j, k] = new ButtonM();
                    button_mp6x_freqAddSub[j, k].EnableLongKey = true;
                    if (k % 2 == 0)
                    {
                        button_mp6x_freqAddSub[j, k].ImageNotSelected = Resources.MP6X_Sub;
                        button_mp6x_freqAddSub[j, k].ImageClickDown = Resources.MP6X_SubClickDown;
                        tag1 += "S";
                    }
                    else
                    {
                        button_mp6x_freqAddSub[j, k].ImageNotSelected = Resources.MP6X_Add;
                        button_mp6x_freqAddSub[j, k].ImageClickDown = Resources.MP6X_AddClickDown;
                        tag1 += "A";
                    }

                    button_mp6x_freqAddSub[j, k].Tag = tag1;
                    button_mp6x_freqAddSub[j, k].Size = new System.Drawing.Size(14, 16);
                    button_mp6x_freqAddSub[j, k].Location = new System.Drawing.Point(locx[k], yStart + j * MP6X_Param.MP6X_OUT_INTER);
                    button_mp6x_freqAddSub[j, k].ButtonLongPressEvent += new ButtonM.ButtonLongPress(ButtonMp6xFreq_ButtonLongPressEvent1);
                    picMP6X_MainPannel.Controls.Add(button_mp6x_freqAddSub[j, k]);
                }
            }
        }

        /// <summary>
        /// Passes the long-press event on unchanged. EndMouse tells the shared handler whether the
        /// press has ended, and that decides whether it focuses a box and sends.
        /// </summary>
        private void ButtonMp6xFreq_ButtonLongPressEvent1(object sender, bool EndMouse)
        {
            Button_mp6x_FreqSubAddClickEvenTotal(sender, EndMouse);
        }


        /// <summary>
        /// Makes one pass-band bar per row. Limits and current values both go through
        /// FreqGetLogFreqMul1000, so the bar ends and the low and high marks use the same scale.
        /// </summary>
        private void MP6X_NewItemFreqLineBar()
        {
            int xBar = 370;
            for (int j = 0; j < 8; j++)
            {
                lbvPassBand[j] = new LineBarValue();
                lbvPassBand[j].Size = new System.Drawing.Size(346, MP6X_Param.MP6X_LineBarOuterHigh);
                lbvPassBand[j].ChangeInnerSize(344, MP6X_Param.MP6X_LineBarInnerHigh);
                lbvPassBand[j].SetOutAndInnerColor(MP6X_Param.MP6X_LineBarBackColor, MP6X_Param.MP6X_LineBarBandPassColor);
                lbvPassBand[j].SetMinMaxValue(FreqGetLogFreqMul1000(DP12_Param.DP12_FreqMin), FreqGetLogFreqMul1000(DP12_Param.DP12_FreqMax));
                lbvPassBand[j].Location = new System.Drawing.Point(xBar, MP6X_Param.MP6X_LineBarStartY + j * MP6X_Param.MP6X_OUT_INTER);
                picMP6X_MainPannel.Controls.Add(lbvPassBand[j]);
                lbvPassBand[j].SetCurrentValue(FreqGetLogFreqMul1000(mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, j].mHlps[0].Fc),
                                                FreqGetLogFreqMul1000(mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, j].mHlps[1].Fc));

                lbvPassBand[j].Tag = j.ToString();
                lbvPassBand[j].Click += new EventHandler(LbvPassBandClick);
            }
        }

        /// <summary>
        /// Clicking the bar chooses a side by where the mouse hit. Left of half the bar width
        /// focuses the low box, otherwise the high box. With a 346-pixel bar, X = 100 is below 173,
        /// so the low box gets focus.
        /// </summary>
        private void LbvPassBandClick(object sender, EventArgs e)
        {
            LineBarValue lineBarValue = (LineBarValue)sender;

            // The click arguments are cast to MouseEventArgs to get the hit point.
            MouseEventArgs ms = (MouseEventArgs)e;
            int pathIndex = System.Convert.ToInt32(lineBarValue.Tag);

            // lbvPassBand[0].Width serves for every row because all bars are built the same size.
            if (ms.Location.X < lbvPassBand[0].Width / 2)
            {
                textBoxFreqLow[pathIndex].Focus();
            }
            else
            {
                textBoxFreqHigh[pathIndex].Focus();
            }

            Func_MP6XCheckAndChangeOutPathAndPassBandAndEq(pathIndex);
        
        }

        #endregion



        #region Passband赋值事件

        /// <summary>
        /// Runs when a cutoff box finishes an edit. The tag is letter then digit, so tag[1] is the
        /// row and tag[0] is the side. Tags that are not two characters long, and values outside
        /// DP12_FreqMin to DP12_FreqMax, are dropped without any change.
        /// </summary>
        private void TextBoxMp6xFreq1_ValueEditedEndEvent(object sender, int value, bool sendToDsp)
        {
            TextBoxMp6xEqFreq textBoxCrossoverValue = (TextBoxMp6xEqFreq)sender;
            string tag = textBoxCrossoverValue.Tag.ToString();
            if (tag.Length != 2) return;

            int pathIndex = System.Convert.ToInt32(tag[1].ToString());

            if (value > DP12_Param.DP12_FreqMax ||
               value < DP12_Param.DP12_FreqMin)
            {
                return;
            }

            int realPath = Func_ShowPath2RealPath(pathIndex);



            // Keeps the high cutoff from falling below the low one. For example, low 1000 and high
            // entered as 800 gives a stored high of 1001, and the box is rewritten to match. Since
            // the test is a strict "less than", a value equal to the other cutoff is kept as
            // entered.
            if (tag[0] == 'H')
            {
                if (value < mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mHlps[0].Fc)
                {
                    value = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mHlps[0].Fc + 1;
                    textBoxCrossoverValue.FreqValue = value;
                }
                mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mHlps[1].Fc = value;
            }
            else
            {
                if (value > mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mHlps[1].Fc)
                {
                    value = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mHlps[1].Fc - 1;
                    textBoxCrossoverValue.FreqValue = value;

                }
                mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mHlps[0].Fc = value;
            }

            // After the store, the partner copy and a full redraw of all rows follow. sendToDsp
            // lets the text box ask for a data-only update without sending.
            Func_MP6XCopyPassBandDataToLinkPair(pathIndex);
            Func_MP6XChangePassbandSet();

            FuncSetEqValueShowStatus(true);

            if (sendToDsp == true)
            {
                Func_MP6XSendPassBandToDspAndMcu(mMP6XSetData.mOutputChannel);
            }
        }

        /// <summary>
        /// Clicking a cutoff box passes its row, read from tag[1], to
        /// Func_MP6XCheckAndChangeOutPathAndPassBandAndEq.
        /// </summary>
        private void TextBoxMp6xFreq_Click(object sender, EventArgs e)
        {
            TextBoxMp6xEqFreq textBoxMp6xFreq = (TextBoxMp6xEqFreq)sender;
            string tag = textBoxMp6xFreq.Tag.ToString();
            if (tag.Length != 2) return;

            int pathIndex = System.Convert.ToInt32(tag[1].ToString());

            Func_MP6XCheckAndChangeOutPathAndPassBandAndEq(pathIndex);

        
        }

        /// <summary>
        /// A plain click counts as a finished press, so it focuses the box and sends, the same as
        /// the end of a long press.
        /// </summary>
        private void Button_mp6x_FreqSubAdd_Click(object sender, EventArgs e)
        {
            Button_mp6x_FreqSubAddClickEvenTotal(sender, true);
        }

        /// <summary>
        /// Steps one cutoff by one unit. While a button is held (endMouse false), each repeat only
        /// changes data and redraws. Focus and the send to the device happen only when endMouse is
        /// true.
        /// </summary>
        private void Button_mp6x_FreqSubAddClickEvenTotal(object sender, bool endMouse)
        {
            string tag = ((ButtonM)sender).Tag.ToString();
            if (tag.Length != 3) return;

            int pathIndex = System.Convert.ToInt32(tag[0].ToString());
            int lowOrHigh = System.Convert.ToInt32(tag[1].ToString());

            if (endMouse)
            {
                if (0 == lowOrHigh)
                {
                    textBoxFreqLow[pathIndex].Focus();
                }
                else if (1 == lowOrHigh)
                {
                    textBoxFreqHigh[pathIndex].Focus();
                }
            }

            int realPath2 = Func_ShowPath2RealPath(pathIndex);

            // A step is plus or minus 1 in the stored Fc units.
            if (tag[2] == 'A')
            {
                mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath2].mHlps[lowOrHigh].Fc++;
            }
            else
            {
                mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath2].mHlps[lowOrHigh].Fc--;
            }


            // Range limits come first. The low/high order check below runs only when the value is
            // inside DP12_FreqMin to DP12_FreqMax, so a value clamped to a limit skips it.
            if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath2].mHlps[lowOrHigh].Fc < DP12_Param.DP12_FreqMin)
            {
                mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath2].mHlps[lowOrHigh].Fc = DP12_Param.DP12_FreqMin;
            }
            else if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath2].mHlps[lowOrHigh].Fc > DP12_Param.DP12_FreqMax)
            {
                mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath2].mHlps[lowOrHigh].Fc = DP12_Param.DP12_FreqMax;
            }
            else
            {
                // Keeps at least one unit between the sides. For example, low 999 and high 1000:
                // stepping low up gives 1000, which is at or above high, so low goes back to 999.
                if (lowOrHigh == 0)
                {
                    if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath2].mHlps[lowOrHigh].Fc >= mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath2].mHlps[1].Fc)
                    {
                        mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath2].mHlps[lowOrHigh].Fc = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath2].mHlps[1].Fc - 1;
                    }
                }
                else if (lowOrHigh == 1)
                {
                    if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath2].mHlps[lowOrHigh].Fc <= mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath2].mHlps[0].Fc)
                    {
                        mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath2].mHlps[lowOrHigh].Fc = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath2].mHlps[0].Fc + 1;
                    }
                }
            }

            Func_MP6XCopyPassBandDataToLinkPair(pathIndex);
            Func_MP6XChangeOutPathAndPassBandAndEq(pathIndex);

            if (endMouse == true)
            {
                Func_MP6XSendPassBandToDspAndMcu(mMP6XSetData.mOutputChannel);
            }

        }


        /// <summary>
        /// Like ToolStripMenuItemFilterType_click, but the type arrives as a selected index. It
        /// indexes the data by pathIndex as given, with no mapping through Func_ShowPath2RealPath.
        /// </summary>
        private void ComboBoxFilterType_SelectedIndexChanged(object sender, int value)
        {
            ComboBoxNew comboBoxNew = (ComboBoxNew)sender;
            string tag = comboBoxNew.Tag.ToString();
            int pathIndex = System.Convert.ToInt32(tag[0].ToString());

            int lowHighIndex = 0;
            if (tag[1] == 'H')
            {
                lowHighIndex = 1;
            }

            int ftype = 0;
            if (value == 1)
            {
                ftype = 1;
            }

            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,
                                                pathIndex].mHlps[lowHighIndex].filterType = ftype;

            Func_MP6XCopyPassBandDataToLinkPair(pathIndex);

            //这里设置滤波器类型
            Func_MP6XChangeOutPathAndPassBandAndEq(pathIndex);

        
            Func_MP6XSendPassBandToDspAndMcu(mMP6XSetData.mOutputChannel);
        }

        /// <summary>
        /// Stores the selected index as the slope for the tagged row and side, indexing the data by
        /// pathIndex directly, then copies, redraws and sends in the same order as the other
        /// handlers.
        /// </summary>
        private void ComboBoxFilterOrder_SelectedIndexChanged(object sender, int value)
        {
            ComboBoxNew comboBoxNew = (ComboBoxNew)sender;
            string tag = comboBoxNew.Tag.ToString();
            int pathIndex = System.Convert.ToInt32(tag[0].ToString());

       

            int lowHighIndex = 0;
            if (tag[1] == 'H')
            {
                lowHighIndex = 1;
            }

            int value2 = value;

            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,
                                                pathIndex].mHlps[lowHighIndex].Slope = value2;

            Func_MP6XCopyPassBandDataToLinkPair(pathIndex);

            //这里设置滤波器类型
            Func_MP6XChangeOutPathAndPassBandAndEq(pathIndex);

      
            Func_MP6XSendPassBandToDspAndMcu(mMP6XSetData.mOutputChannel);
        }

        /// <summary>
        /// Redraws all eight rows from the current memory, each through its mapped real channel.
        /// The stored filterType and Slope are used straight as combo indexes, so they must stay
        /// within the two type entries and eight slope entries.
        /// </summary>
        private void Func_MP6XChangePassbandSet()
        {
            for (int j = 0; j < 8; j++)
            {
                int realPath = Func_ShowPath2RealPath(j);
             
                textBoxFreqLow[j].FreqValue = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mHlps[0].Fc;

                textBoxFreqHigh[j].FreqValue = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mHlps[1].Fc;

                for (int k = 0; k < 2; k++)
                {
                  
                    cbFreqType[j, k].SelectedIndex = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mHlps[k].filterType;
                   
                    cbFreqOrder[j, k].SelectedIndex = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mHlps[k].Slope;
        
                }
                lbvPassBand[j].SetCurrentValue(FreqGetLogFreqMul1000(mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mHlps[0].Fc), FreqGetLogFreqMul1000(mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mHlps[1].Fc));
       
            }
        }

        /// <summary>
        /// Mirrors the whole pass band of a shown row's channel onto its link partner with
        /// CopyPassBandTo. Rows 8 and above and unlinked channels are left alone.
        /// </summary>
        private void Func_MP6XCopyPassBandDataToLinkPair(int pathIndex)
        {
            if (pathIndex >= 8)
            {
                return; 
            }

            int realPath = Func_ShowPath2RealPath(pathIndex);
            if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].bLinkPair == true)
            {
                int realPath2 = Func_GetOtherPath(realPath);

                mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].CopyPassBandTo(mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath2]);
            }


         

        }


        /// <summary>
        /// Unlike the other helpers, pathIndex here is a real channel number. That channel is
        /// always sent. Its linked partner is also sent, but only for channels below 16.
        /// </summary>
        private void Func_MP6XSendPassBandToDspAndMcu(int pathIndex)
        {
            DspSendPassBandOfOnePathConfigData(mDP12SetData.mMemory, pathIndex);
            if (pathIndex >= 16)
            {
                return;
            }
            if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, pathIndex].bLinkPair
                == true)
            {
                int realPath2 = Func_GetOtherPath(pathIndex);
                DspSendPassBandOfOnePathConfigData(mDP12SetData.mMemory, realPath2);
            }
        }

        #endregion



        /// <summary>
        /// Builds the delay and phase controls. Func_MP6XDelayAndRevertShow runs after the delay
        /// boxes, step buttons, bars and revert combo boxes exist, and before the unit and bypass
        /// buttons are added.
        /// </summary>
        private void MP6X_NewItemDelayAndRevert()
        {
            MP6X_NewItemButtonDelayGroup();

            MP6X_NewItemDelayBox();
            MP6X_NewItemDelayPlusAndSubButton();
            MP6X_NewItemDelayLineBar();

            MP6X_NewItemComboBox180Revert();
            Func_MP6XDelayAndRevertShow();

            MP6X_NewItemButtonChangeDelayUnin();
            MP6X_NewItemButtonDelayByPass();

        }

        /// <summary>
        /// The unit button is local, not a field. Its label is kept up to date only through the
        /// sender in Button_mp6x_DelayUnin_Click. It starts as "ms".
        /// </summary>
        private void MP6X_NewItemButtonChangeDelayUnin()
        {
            CydeVik.ButtonM buttonDelayUnit = new CydeVik.ButtonM();
            buttonDelayUnit.Size = new Size(26, 15);
            buttonDelayUnit.UnselectTextColor = MP6X_Param.MP6X_LabelColor;
            buttonDelayUnit.ImageNotSelected = Resources.MP6X_DelayUnin;
            buttonDelayUnit.Location = new Point(965, 14);
            buttonDelayUnit.TextButton = "ms";
            buttonDelayUnit.Click += new EventHandler(Button_mp6x_DelayUnin_Click);
            picMP6X_MainPannel.Controls.Add(buttonDelayUnit);
        }


        /// <summary>
        /// Cycles the delay unit ms, then cm, then in, then back to ms, and updates the button
        /// label. Each of the eight delay boxes then gets the new unit as the integer value of
        /// EnumDelayType.
        /// </summary>
        private void Button_mp6x_DelayUnin_Click(object sender, EventArgs e)
        {
            CydeVik.ButtonM unitButton = (CydeVik.ButtonM)sender;

            if (mMP6XSetData.mEnumDelayType == MP6X_SetData.EnumDelayType.EnumDelay_ms)
            {
                mMP6XSetData.mEnumDelayType = MP6X_SetData.EnumDelayType.EnumDelay_cm;
                unitButton.TextButton = "cm";
            }
            else if (mMP6XSetData.mEnumDelayType == MP6X_SetData.EnumDelayType.EnumDelay_cm)
            {
                mMP6XSetData.mEnumDelayType = MP6X_SetData.EnumDelayType.EnumDelay_in;
                 unitButton.TextButton = "in";
            }
            else if (mMP6XSetData.mEnumDelayType == MP6X_SetData.EnumDelayType.EnumDelay_in)
            {
                mMP6XSetData.mEnumDelayType = MP6X_SetData.EnumDelayType.EnumDelay_ms;
                 unitButton.TextButton = "ms";
            }

            for (int i = 0; i < 8; i++)
            {
                textBoxDelay[i].DelayTypeChange((int)mMP6XSetData.mEnumDelayType);
            }
        }



        /// <summary>
        /// The bypass switch starts selected and is hidden, so the user can't click it while it
        /// stays hidden.
        /// </summary>
        private void MP6X_NewItemButtonDelayByPass()
        {
            button_mp6x_delayByPass.Size = new Size(9, 9);
            button_mp6x_delayByPass.ImageNotSelected = Resources.MP6X_GraySwitch;
            button_mp6x_delayByPass.ImageSelected = Resources.MP6X_GreenSwitch;
            button_mp6x_delayByPass.Location = new Point(860, 18);
            button_mp6x_delayByPass.Click += new EventHandler(Button_mp6x_delayByPass_Click);
            picMP6X_MainPannel.Controls.Add(button_mp6x_delayByPass);
            button_mp6x_delayByPass.selected = true;

            button_mp6x_delayByPass.Visible = false;

        }

        /// <summary>
        /// Toggles bypass, re-applies enable states to the output rows, and then sends the whole
        /// output config for the current memory, not just one pass band.
        /// </summary>
        private void Button_mp6x_delayByPass_Click(object sender, EventArgs e)
        {
            ButtonM bypassButton = (ButtonM)sender;
            bypassButton.selected = !bypassButton.selected;


            Func_SetOutPathItemEnableOrDisable();

            DspSendOutputConfigData(mDP12SetData.mMemory);

        }


        #region Delay

        /// <summary>
        /// Makes one blue/gray toggle per delay row at x 838, starting at y 43 and spaced by
        /// MP6X_OUT_INTER. The row number is kept in the Tag for Button_mp6x_delayGroup_Click.
        /// </summary>
        private void MP6X_NewItemButtonDelayGroup()
        {
            int xpoint = 521+317;
            int ypoint = 8+35;

            for (int j = 0; j < 8; j++)
            {
                button_mp6x_delayGroup[j] = new ButtonM();
                button_mp6x_delayGroup[j].Size = new System.Drawing.Size(9, 9);
                button_mp6x_delayGroup[j].ImageNotSelected = Resources.MP6X_GraySwitch;
                button_mp6x_delayGroup[j].BackgroundImage = Resources.MP6X_GraySwitch;
                button_mp6x_delayGroup[j].ImageSelected = Resources.MP6X_BlueSwitch;
                button_mp6x_delayGroup[j].Location = new System.Drawing.Point(xpoint, ypoint + j * MP6X_Param.MP6X_OUT_INTER);
                button_mp6x_delayGroup[j].Tag = j.ToString();
                button_mp6x_delayGroup[j].Click += new EventHandler(Button_mp6x_delayGroup_Click);
                picMP6X_MainPannel.Controls.Add(button_mp6x_delayGroup[j]);
            }

       
        }

        #endregion

    }
}

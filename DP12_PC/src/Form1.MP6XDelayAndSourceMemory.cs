/*
 * Builds and drives one section of the main panel: eight output rows, each with a delay text box,
 * a minus and a plus button, a line bar, a phase button and a delay group flag, plus the input
 * source, memory and copy-to selectors. Every row control stores its display row in Tag, and
 * handlers turn that row into a stored index with Func_ShowPath2RealPath. The handlers write into
 * mDP12SetData and mMP6XSetData for the memory selected by mDP12SetData.mMemory. They then redraw
 * the row controls and call the Dsp send methods. The creation methods must run before any handler
 * or refresh method, because those index the control arrays they fill.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;

namespace DP12_PC
{
    public partial class Form1 : Form
    {
        //--Func--//
        private void MP6X_NewItemDelayBox()
        {
            // The column X is fixed; row i is placed at StartY + i * MP6X_OUT_INTER, and the
            // buttons, line bars and phase buttons below use the same spacing so the rows line up.
            int locX = 875;
            int locY = MP6X_Param.MP6X_StartY;

            for (int i = 0; i < 8; i++)
            {
                // Tag holds the row as one digit ("0" to "7"), which the handlers parse back. The
                // first DelayValue is read from the current memory at index i directly, without
                // the display-to-stored mapping the handlers use.
                textBoxDelay[i] = new CydeVik.TextBoxMp6xDelay()
                {
                    Font = Dp12_NewFont(MP6X_Param.MP6X_TextBoxFontSize),
                    MaxDelay = DP12_Param.DP12_InputDelayTrackMax,
                    MinDelay = DP12_Param.DP12_InputDelayTrackMin,
                    SetBackColor = MP6X_Param.MP6X_textBoxColor,
                    TextColor = MP6X_Param.MP6X_LabelColor,
                    Size = new System.Drawing.Size(50, 20),
                    Location = new System.Drawing.Point(locX, locY + i * MP6X_Param.MP6X_OUT_INTER),
                    Tag = i.ToString(),
                    DelayValue = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, i].mDelay
                };
                // Edit end stores a typed value, Click highlights the row, and KeyUpDown steps the
                // delay by one unit.
                textBoxDelay[i].ValueEditedEndEvent += TextBoxMp6xDelay_ValueEditedEndEvent;
                textBoxDelay[i].Click += TextBoxMp6xDelay_Click;
                textBoxDelay[i].KeyUpDownEvent += TextboxMp6xDelayKeyUpDown;
                picMP6X_MainPannel.Controls.Add(textBoxDelay[i]);
            }
        }

        /// <summary>
        /// A key event either steps the row's delay (sendToDsp false) or sends the output
        /// configuration for the current memory (sendToDsp true), never both in one call.
        /// </summary>
        private void TextboxMp6xDelayKeyUpDown(object sender, bool AddOrSub, bool sendToDsp)
        {
            CydeVik.TextBoxMp6xDelay tbDelay = (CydeVik.TextBoxMp6xDelay)sender;
            string tag = tbDelay.Tag.ToString();
            // Row tags are one digit long; the two-character tags of the plus and minus buttons
            // fail this check and are ignored.
            if (tag.Length != 1) return;
            int pathIndex = System.Convert.ToInt32(tag);
            // pathIndex is the display row, because Func_MP6XDelayGroupChange maps it to the
            // stored index itself.
            if(!sendToDsp)
                Func_MP6XDelayGroupChange(pathIndex, AddOrSub);
            if (sendToDsp)
                DspSendOutputConfigData(mDP12SetData.mMemory);
        }

        private void MP6X_NewItemDelayPlusAndSubButton()
        {
            // Index 0 is the minus button's X and index 1 the plus button's X, so they sit on
            // either side of the delay box.
            int[] locationX = { 858, 929 };
            int locationY = MP6X_Param.MP6X_AddSubStartY;

            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    // The tag is the row digit plus 'S' for minus or 'A' for plus; row 3 gives
                    // "3S" and "3A", which Btm_ButtonLongPressEvent splits back into row and
                    // direction.
                    string strTagNum = i.ToString();
                    button_mp6x_delayAddSub[i, j] = new CydeVik.ButtonM();
                    button_mp6x_delayAddSub[i, j].EnableLongKey = true;
                    if (j == 0)
                    {
                        button_mp6x_delayAddSub[i, j].ImageNotSelected = global::DP12_PC.Properties.Resources.MP6X_Sub;
                        button_mp6x_delayAddSub[i, j].ImageClickDown = global::DP12_PC.Properties.Resources.MP6X_SubClickDown;
                        strTagNum += 'S';
                    }
                    else
                    {
                        button_mp6x_delayAddSub[i, j].ImageNotSelected = global::DP12_PC.Properties.Resources.MP6X_Add;
                        button_mp6x_delayAddSub[i, j].ImageClickDown = global::DP12_PC.Properties.Resources.MP6X_AddClickDown;
                        strTagNum += 'A';
                    }
                    button_mp6x_delayAddSub[i, j].Tag = strTagNum;
                    button_mp6x_delayAddSub[i, j].Size = new System.Drawing.Size(14, 16);
                    button_mp6x_delayAddSub[i, j].Location = new System.Drawing.Point(locationX[j], locationY + i * MP6X_Param.MP6X_OUT_INTER);
                    // No Click handler is attached here, so stepping from these buttons comes
                    // through ButtonLongPressEvent.
                    button_mp6x_delayAddSub[i, j].ButtonLongPressEvent += Btm_ButtonLongPressEvent;

                    picMP6X_MainPannel.Controls.Add(button_mp6x_delayAddSub[i, j]);
                }
            }
        }

        /// <summary>
        /// Each event steps the delay once and refreshes the row highlight. The focus change and
        /// the send to the DSP wait until EndMouse is true, so a held button does not send on every
        /// step.
        /// </summary>
        private void Btm_ButtonLongPressEvent(object sender, bool EndMouse)
        {
            string tag = ((CydeVik.ButtonM)sender).Tag.ToString();
            // Only two-character tags such as "5A" are handled; a one-digit row tag returns here.
            if (tag.Length != 2) return;
            // The first character is the display row; anything other than 'A' in the second
            // character counts as minus.
            int pathIndex = System.Convert.ToInt32(tag[0].ToString());
            if (tag[1] == 'A') Func_MP6XDelayGroupChange(pathIndex, true);
            else Func_MP6XDelayGroupChange(pathIndex, false);
            Func_MP6XCheckAndChangeOutPathAndPassBandAndEq(pathIndex);
            if (EndMouse)
            {
                textBoxDelay[pathIndex].Focus();
                DspSendOutputConfigData(mDP12SetData.mMemory);
            }
        }

        /// <summary>
        /// Each bar is two pixels wider than its inner fill, 83 against 81, which leaves a border
        /// of the outer color around the value.
        /// </summary>
        private void MP6X_NewItemDelayLineBar()
        {
            int locationX = 862;

            for (int i = 0; i < 8; i++)
            {
                lbvDelay[i] = new CydeVik.LineBarValue();
                lbvDelay[i].Size = new System.Drawing.Size(83, MP6X_Param.MP6X_LineBarOuterHigh);
                lbvDelay[i].ChangeInnerSize(81, MP6X_Param.MP6X_LineBarInnerHigh);
                lbvDelay[i].SetOutAndInnerColor(MP6X_Param.MP6X_LineBarBackColor, MP6X_Param.MP6X_180HighLightColor);
                // The bar uses the same limits as the delay text box, so a clamped delay value
                // fills the bar exactly at the ends.
                lbvDelay[i].SetMinMaxValue(DP12_Param.DP12_InputDelayTrackMin, DP12_Param.DP12_InputDelayTrackMax);
                lbvDelay[i].Location = new System.Drawing.Point(locationX, MP6X_Param.MP6X_LineBarStartY + i * MP6X_Param.MP6X_OUT_INTER);
                picMP6X_MainPannel.Controls.Add(lbvDelay[i]);
                // The starting value comes from the current memory at index i, as with the text
                // boxes.
                lbvDelay[i].SetCurrentValue(0, mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, i].mDelay);
                lbvDelay[i].Tag = i.ToString();
                lbvDelay[i].Click += LbvDelayClicked;
            }
        }

        /// <summary>
        /// Clicking a bar only moves focus to the text box in the same row; the delay is not
        /// changed.
        /// </summary>
        private void LbvDelayClicked(object sender, EventArgs e)
        {
            CydeVik.LineBarValue lbvDelay = (CydeVik.LineBarValue)sender;
            // Convert.ToInt32 parses the string tag "0" to "7" set when the bar was created.
            int pathIndex = System.Convert.ToInt32(lbvDelay.Tag);
            textBoxDelay[pathIndex].Focus();
        }

        private void MP6X_NewItemComboBox180Revert()
        {
            // The phase buttons share the delay boxes' start Y and row spacing, in a column
            // further to the right.
            int locationX = 956;
            int locationY = MP6X_Param.MP6X_StartY;
            string[] itemString = { "0°", "180°" };

            for (int i = 0; i < 8; i++)
            {
                button_mp6x_180Revert[i] = new CydeVik.ButtonM();
                button_mp6x_180Revert[i].Size = new System.Drawing.Size(50, 20);
                button_mp6x_180Revert[i].Location = new System.Drawing.Point(locationX, locationY + i * MP6X_Param.MP6X_OUT_INTER);
                // The unselected image shows 0 degrees and the selected image 180 degrees, so the
                // button's selected state mirrors b180Dge.
                button_mp6x_180Revert[i].ImageNotSelected = global::DP12_PC.Properties.Resources.MP6X_0Angle;
                button_mp6x_180Revert[i].ImageSelected = global::DP12_PC.Properties.Resources.MP6X_180Angle;
                button_mp6x_180Revert[i].Tag = i.ToString();
                button_mp6x_180Revert[i].Click += Button_mp6x_180Revert_Click;

                picMP6X_MainPannel.Controls.Add(button_mp6x_180Revert[i]);
            }
        }

        /// <summary>
        /// Flips the phase flag for the stored channel behind this row, shows the new state,
        /// highlights the row and sends the output configuration for the current memory.
        /// </summary>
        private void Button_mp6x_180Revert_Click(object sender, EventArgs e)
        {
            CydeVik.ButtonM btn = (CydeVik.ButtonM)sender;
            int showPath = System.Convert.ToInt32(btn.Tag);
            int realPath = Func_ShowPath2RealPath(showPath);
            // The flag is read back after the flip, so the button shows the stored value rather
            // than a separate toggle of its own.
            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].b180Dge = !mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].b180Dge;
            btn.selected = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].b180Dge;
            Func_MP6XCheckAndChangeOutPathAndPassBandAndEq(showPath);
            DspSendOutputConfigData(mDP12SetData.mMemory);
        }

        /// <summary>
        /// Stores a typed delay for the row's stored channel, then redraws every row so the line
        /// bar and other widgets match the new value.
        /// </summary>
        private void TextBoxMp6xDelay_ValueEditedEndEvent(object sender, double value, bool sendToDsp)
        {
            CydeVik.TextBoxMp6xDelay sendTxtBox = (CydeVik.TextBoxMp6xDelay)sender;
            string tag = sendTxtBox.Tag.ToString();
            // Tags that are not one digit long are ignored, as in the key handler.
            if (tag.Length != 1) return;
            int pathIndex = System.Convert.ToInt32(tag);
            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, Func_ShowPath2RealPath(pathIndex)].mDelay = value;
            Func_MP6XDelayAndRevertShow();
            // The edit event decides whether this change goes to the DSP; when sendToDsp is false
            // the value is stored and shown only.
            if (sendToDsp)
                DspSendOutputConfigData(mDP12SetData.mMemory);
        }

        /// <summary>
        /// Clicking the delay box changes no value; it passes the display row on for highlighting.
        /// </summary>
        private void TextBoxMp6xDelay_Click(object sender, EventArgs e)
        {
            CydeVik.TextBoxMp6xDelay clickTxtBox = (CydeVik.TextBoxMp6xDelay)sender;
            string tag = clickTxtBox.Tag.ToString();
            if (tag.Length != 1) return;
            int pathIndex = System.Convert.ToInt32(tag);
            Func_MP6XCheckAndChangeOutPathAndPassBandAndEq(pathIndex);
        }

        /// <summary>
        /// Same steps as the long-press handler, but focus moves first and every click sends the
        /// output configuration for the current memory.
        /// </summary>
        private void Button_mp6x_DelayAddSub_Click(object sender, EventArgs e)
        {
            //PS：不要修改此段程序
            string tag = ((CydeVik.ButtonM)sender).Tag.ToString();
            if (tag.Length != 2) return;
            int pathIndex = System.Convert.ToInt32(tag[0].ToString());
            textBoxDelay[pathIndex].Focus();
            if (tag[1] == 'A') Func_MP6XDelayGroupChange(pathIndex, true);
            else Func_MP6XDelayGroupChange(pathIndex, false);
            Func_MP6XCheckAndChangeOutPathAndPassBandAndEq(pathIndex);
            DspSendOutputConfigData(mDP12SetData.mMemory);
        }

        /// <summary>
        /// Toggles whether this row's stored channel belongs to the delay group of the current
        /// memory, then sends the pairing and group state.
        /// </summary>
        private void Button_mp6x_delayGroup_Click(object sender, EventArgs e)
        {
            int pathIndex = System.Convert.ToInt32(((CydeVik.ButtonM)sender).Tag.ToString());
            // Row tags outside 0 to 7 are ignored before any array is indexed.
            if (pathIndex < 0 || pathIndex >= 8) return;
            mMP6XSetData.mDelayGroup[mDP12SetData.mMemory, Func_ShowPath2RealPath(pathIndex)] = !mMP6XSetData.mDelayGroup[mDP12SetData.mMemory, Func_ShowPath2RealPath(pathIndex)];
            //PS：不要修改此段程序

            button_mp6x_delayGroup[pathIndex].selected = mMP6XSetData.mDelayGroup[mDP12SetData.mMemory, Func_ShowPath2RealPath(pathIndex)];
            // The group change goes out through Func_SendPairAndDelayGroupToDsp rather than the
            // output configuration send used by the delay handlers.
            Func_SendPairAndDelayGroupToDsp();
        }

        /// <summary>
        /// Rewrites all eight rows from the current memory: delay box, phase button, line bar and
        /// group button, each read through the display-to-stored mapping.
        /// </summary>
        private void Func_MP6XDelayAndRevertShow()
        {
            for (int i = 0; i < 8; i++)
            {
                int realPath = Func_ShowPath2RealPath(i);
                textBoxDelay[i].DelayValue = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mDelay;
                button_mp6x_180Revert[i].selected = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].b180Dge;

                lbvDelay[i].SetCurrentValue(0, mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mDelay);
                // The group button is set in both branches, so a flag cleared in the data also
                // clears the button.
                if (mMP6XSetData.mDelayGroup[mDP12SetData.mMemory, realPath])
                    button_mp6x_delayGroup[i].selected = true;
                else
                    button_mp6x_delayGroup[i].selected = false;
            }
        }

        //此处的pathIndex需要是显示的沟道 再进行处理
        private void Func_MP6XDelayGroupChange(int pathIndex, bool bAdd)
        {
            // Steps a delay by one unit. Grouped channels move together, or none of them move. An
            // ungrouped channel moves alone and only its own row is redrawn.
            int realPath = Func_ShowPath2RealPath(pathIndex);
            // The group check uses the stored index of the row that was pressed; the loops below
            // then scan all 16 stored channels.
            if (mMP6XSetData.mDelayGroup[mDP12SetData.mMemory, realPath])
            {
                // Before changing anything, every grouped channel is checked against the limit in
                // the step direction. With grouped delays of 5.0 and the maximum, a plus step is
                // refused for the whole group, so the gaps between them stay the same.
                bool bCanAllAdd = true;
                for (int i = 0; i < 16; i++)
                {
                    if (!mMP6XSetData.mDelayGroup[mDP12SetData.mMemory, i]) continue;
                    if (bAdd && mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, i].mDelay >= DP12_Param.DP12_InputDelayTrackMax)
                    {
                        bCanAllAdd = false;
                        break;
                    }
                    if (!bAdd && mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, i].mDelay <= DP12_Param.DP12_InputDelayTrackMin)
                    {
                        bCanAllAdd = false;
                        break;
                    }
                }

                // When the check passes, each grouped channel is stepped in the same direction.
                if (bCanAllAdd)
                {
                    for (int i = 0; i < 16; i++)
                    {
                        if (!mMP6XSetData.mDelayGroup[mDP12SetData.mMemory, i]) continue;
                        Func_DelayValueAddOrSub(i, bAdd);
                        // Only channels on the bank being shown are redrawn. With base 0, stored
                        // indices 0 to 7 are used directly as rows; with base 8, indices 8 to 15
                        // go through Func_RealPath2ShowPath. Changed channels on the other bank
                        // are stored without a redraw.
                        if (mMP6XSetData.mPath8And16Base == 0 && i < 8)
                        {
                            textBoxDelay[i].DelayValue = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, i].mDelay;
                            lbvDelay[i].SetCurrentValue(0, mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, i].mDelay);
                        }
                        else if (mMP6XSetData.mPath8And16Base == 8 && i >= 8)
                        {
                            textBoxDelay[Func_RealPath2ShowPath(i)].DelayValue = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, i].mDelay;
                            lbvDelay[Func_RealPath2ShowPath(i)].SetCurrentValue(0, mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, i].mDelay);
                        }
                    }
                }
            }
            else
            {
                // An ungrouped channel is stepped and clamped by Func_DelayValueAddOrSub, so it
                // stops at the limit rather than being refused.
                Func_DelayValueAddOrSub(realPath, bAdd);
                textBoxDelay[pathIndex].DelayValue = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mDelay;
                lbvDelay[pathIndex].SetCurrentValue(0, mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPath].mDelay);
            }
        }

        //此处的index需要是真实存储的index 可以根绝组的状态判断确认要处理的数值
        private void Func_DelayValueAddOrSub(int index, bool bAdd)
        {
            // Steps the stored delay at index by one unit of the chosen display type and clamps
            // the result. If the type is none of the three below, temp stays 0 until the clamp.
            double temp = 0;
            double dValue = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, index].mDelay;

            if (mMP6XSetData.mEnumDelayType == MP6X_SetData.EnumDelayType.EnumDelay_ms)
            {
                // In ms mode the value is first rounded to one decimal and then moved by 0.1. For
                // example, 2.37 becomes 2.4, and a plus step gives 2.5, so values land back on the
                // 0.1 grid.
                temp = System.Convert.ToDouble(dValue.ToString("F1"));
                if (bAdd) temp += 0.1;
                else temp -= 0.1;
            }
            else if (mMP6XSetData.mEnumDelayType == MP6X_SetData.EnumDelayType.EnumDelay_cm)
            {
                // In cm mode the delay is turned into whole centimetres, moved by one and turned
                // back to ms, so a step is one centimetre of distance.
                int a = CydeVik.TextBoxMp6xDelay.Func_MStoCM(dValue);
                if (bAdd) a++;
                else a--;
                temp = CydeVik.TextBoxMp6xDelay.Func_CMtoMS(a);
            }
            else if (mMP6XSetData.mEnumDelayType == MP6X_SetData.EnumDelayType.EnumDelay_in)
            {
                // The inch mode works the same way with whole inches.
                int b = CydeVik.TextBoxMp6xDelay.Func_MStoIN(dValue);
                if (bAdd) b++;
                else b--;
                temp = CydeVik.TextBoxMp6xDelay.Func_INtoMS(b);
            }

            // The clamp to the delay limits is applied after the step in every unit mode.
            if (temp <= DP12_Param.DP12_InputDelayTrackMin) 
                temp = DP12_Param.DP12_InputDelayTrackMin;
            else if (temp >= DP12_Param.DP12_InputDelayTrackMax) 
                temp = DP12_Param.DP12_InputDelayTrackMax;

            // The result is written back into the current memory's output set; the caller redraws
            // the widgets.
            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, index].mDelay = temp;
        }

        /// <summary>
        /// The source and memory buttons must exist before MP6X_ChangeShowMemory marks one
        /// selected. The copy-to menu is built last; it fills its own labels once its items exist.
        /// </summary>
        private void MP6X_CreateSourceAndMem()
        {
            MP6X_NewItemSource();
            MP6X_NewItemMemory();
            MP6X_ChangeShowMemory();

            MP6X_NewItemComboBoxCopyTo();
        }

        //--Creat Source ItemBox--//
        private void MP6X_NewItemSource()
        {
            //source初始化
            string[] sourceName = new string[] { tableLang["source_hi_level"].ToString(), 
                                                 tableLang["source_low_level"].ToString(),
                                                 tableLang["source_aux"].ToString(),
                                                 tableLang["source_optic"].ToString(),
                                                 tableLang["source_bluetooth"].ToString(),
                                                 tableLang["source_usb_store"].ToString() };
            // Each pair is the X and Y of one source button, in two columns by three rows, in the
            // same order as sourceName.
            int[,] location = new int[,] { {29, 420}, {125, 420},
                                            {29, 461}, {125, 461},
                                            {29, 502}, {125, 502}};
            for (int i = 0; i < 6; i++)
            {
                button_mp6x_source[i] = new CydeVik.ButtonM();
                button_mp6x_source[i].ImageNotSelected = global::DP12_PC.Properties.Resources.MP6X_Source_Notselect;
                button_mp6x_source[i].ImageSelected = global::DP12_PC.Properties.Resources.MP6X_Source_Select;
                button_mp6x_source[i].Size = new System.Drawing.Size(60, 24);
                button_mp6x_source[i].Location = new System.Drawing.Point(location[i, 0], location[i, 1]);
                button_mp6x_source[i].TextButton = sourceName[i];
                // Selected and unselected text share one color; only the button image shows the
                // selection.
                button_mp6x_source[i].SelectTextColor = button_mp6x_source[i].UnselectTextColor = MP6X_Param.MP6X_OutColor;
                button_mp6x_source[i].Tag = i.ToString();
                button_mp6x_source[i].Click += Button_mp6x_source_Click;

                picMP6X_MainPannel.Controls.Add(button_mp6x_source[i]);
            }

            for (int i = 0; i < 6; i++)
            {
                button_mp6x_sourceHook[i] = new CydeVik.ButtonM();
                button_mp6x_sourceHook[i].ImageNotSelected = global::DP12_PC.Properties.Resources.MP6X_HookNotCheck;
                button_mp6x_sourceHook[i].ImageSelected = global::DP12_PC.Properties.Resources.MP6X_HookCheck;
                button_mp6x_sourceHook[i].ImageDisabled = global::DP12_PC.Properties.Resources.MP6X_HookDisable;
                button_mp6x_sourceHook[i].Size = new System.Drawing.Size(18, 18);
                // Each check box sits 20 pixels left of its source button and shares its Tag, so
                // index i pairs a box with its button.
                button_mp6x_sourceHook[i].Location = new System.Drawing.Point(location[i, 0] - 20, location[i, 1]);
                button_mp6x_sourceHook[i].Tag = i.ToString();
                // All source check boxes start checked, so every source starts enabled.
                button_mp6x_sourceHook[i].selected = true;
                button_mp6x_sourceHook[i].Click += Button_mp6x_source_Hook_Click;

                picMP6X_MainPannel.Controls.Add(button_mp6x_sourceHook[i]);
            }
            // Highlights the button that matches the stored input source once all six exist.
            MP6X_ChangeShowInputSource();
        }

        /// <summary>
        /// Toggles a source check box. If this leaves no box checked, the box is turned back on.
        /// Otherwise the box enables or disables its source button and a new source bit mask is
        /// sent.
        /// </summary>
        private void Button_mp6x_source_Hook_Click(object sender, EventArgs e)
        {
            CydeVik.ButtonM btnM = (CydeVik.ButtonM)sender;
            btnM.selected = !btnM.selected;

            // The count is taken after the toggle, so it reflects the new state.
            int count = 0;
            for (int i = 0; i < 6; i++)
            {
                if (button_mp6x_sourceHook[i].selected) count++;
            }

            // Undoing the toggle here keeps at least one source checked, and nothing is sent.
            if (count == 0)
            {
                btnM.selected = true;
            }
            else
            {
                int index = System.Convert.ToInt32(btnM.Tag);
                button_mp6x_source[index].Enabled = btnM.selected;
                // If the source being disabled was the selected one, the first enabled source from
                // index 0 becomes selected and is stored as mInputSource, then the disabled button
                // is cleared.
                if (button_mp6x_source[index].selected && !button_mp6x_source[index].Enabled)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        if (button_mp6x_source[i].Enabled)
                        {
                            mDP12SetData.mInputSource = i;
                            button_mp6x_source[i].selected = true;
                            break;
                        }
                    }
                    button_mp6x_source[index].selected = false;
                }
                
                // Bit i is set for each check box that is checked and enabled. With boxes 0, 2 and
                // 5 checked, Mask is 1 + 4 + 32 = 37.
                byte Mask = 0;
                for (int i = 0; i < 6; i++)
                {
                    if(button_mp6x_sourceHook[i].selected && button_mp6x_sourceHook[i].Enabled)
                        Mask |= (byte)(1 << i); 
                }
                mDP12SetData.mbUserMaskSource = Mask;
                // The new mask goes out through DspSendUserSourceMemPrioty, which also carries the
                // memory mask.
                DspSendUserSourceMemPrioty();
            }
        }

        private void MP6X_NewItemMemory()
        {
            // Button labels are the translated memory word with the numbers 1 to 4, while Tag
            // holds the index 0 to 3.
            string[] ItemName = new string[] { tableLang["memory_set_button"].ToString() + "1", 
                                               tableLang["memory_set_button"].ToString() + "2",
                                               tableLang["memory_set_button"].ToString() + "3",
                                               tableLang["memory_set_button"].ToString() + "4" };

            // X and Y for each of the four memory buttons, in two columns by two rows, below the
            // source grid.
            int[,] itemLocation = new int[,] { {29, 574}, {115, 574},
                                               {29, 615}, {115, 615} };
            for (int i = 0; i < 4; i++)
            {
                button_mp6x_memory[i] = new CydeVik.ButtonM();
                button_mp6x_memory[i].ImageNotSelected = global::DP12_PC.Properties.Resources.MP6X_Source_Notselect;
                button_mp6x_memory[i].ImageSelected = global::DP12_PC.Properties.Resources.MP6X_Source_Select;
                button_mp6x_memory[i].Size = new System.Drawing.Size(60, 24);
                button_mp6x_memory[i].Location = new System.Drawing.Point(itemLocation[i, 0], itemLocation[i, 1]);
                button_mp6x_memory[i].TextButton = ItemName[i];
                button_mp6x_memory[i].SelectTextColor = button_mp6x_memory[i].UnselectTextColor = MP6X_Param.MP6X_OutColor;
                button_mp6x_memory[i].Tag = i.ToString();
                button_mp6x_memory[i].Click += Button_mp6x_memory_Click;

                picMP6X_MainPannel.Controls.Add(button_mp6x_memory[i]);
            }

            for (int i = 0; i < 4; i++)
            {
                button_mp6x_memoryHook[i] = new CydeVik.ButtonM();
                button_mp6x_memoryHook[i].ImageNotSelected = global::DP12_PC.Properties.Resources.MP6X_HookNotCheck;
                button_mp6x_memoryHook[i].ImageSelected = global::DP12_PC.Properties.Resources.MP6X_HookCheck;
                button_mp6x_memoryHook[i].ImageDisabled = global::DP12_PC.Properties.Resources.MP6X_HookDisable;
                button_mp6x_memoryHook[i].Size = new System.Drawing.Size(18, 18);
                button_mp6x_memoryHook[i].Location = new System.Drawing.Point(itemLocation[i, 0] - 20, itemLocation[i, 1]);
                button_mp6x_memoryHook[i].Tag = i.ToString();
                // Memory check boxes start unchecked; only the first is checked after the loop.
                button_mp6x_memoryHook[i].selected = false;
                button_mp6x_memoryHook[i].Click += Button_mp6x_memory_hook_Click;

                picMP6X_MainPannel.Controls.Add(button_mp6x_memoryHook[i]);
            }
            // Only memory 0 starts checked, so the mask logic in the hook handler starts from one
            // enabled memory.
            button_mp6x_memoryHook[0].selected = true;
            MP6X_ChangeShowMemory();
        }

        /// <summary>
        /// Follows the same rules as the source check boxes, for four memories. If the memory in
        /// use is disabled, the first enabled memory becomes current and the screen and run status
        /// are refreshed before the mask is sent.
        /// </summary>
        private void Button_mp6x_memory_hook_Click(object sender, EventArgs e)
        {
            CydeVik.ButtonM btnM = (CydeVik.ButtonM)sender;
            btnM.selected = !btnM.selected;

            int count = 0;
            for (int i = 0; i < 4; i++)
            {
                if (button_mp6x_memoryHook[i].selected) count++;
            }

            // Putting the box back when none is left checked keeps at least one memory usable.
            if (count == 0)
            {
                btnM.selected = true;
            }
            else
            {
                int index = System.Convert.ToInt32(btnM.Tag);
                button_mp6x_memory[index].Enabled = btnM.selected;
                // The switch happens only when the memory being disabled is the current one;
                // disabling any other memory changes just the mask.
                if (button_mp6x_memory[index].selected && !button_mp6x_memory[index].Enabled)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        if (button_mp6x_memory[i].Enabled)
                        {
                            // Changing mMemory here is followed by a redraw of the output rows
                            // and a run status send, then the mask is sent below.
                            mDP12SetData.mMemory = i;
                            break;
                        }
                    }
                    MP6X_ChangeShowMemory();
                    MP6X_RefreshForm();
                    DspSendRunStatusConfigData();
                }
                // The memory mask uses bits 0 to 3 in the same way as the source mask: memories 1
                // and 3 checked and enabled give 2 + 8 = 10.
                byte Mask = 0;
                for (int i = 0; i < 4; i++)
                {
                    if (button_mp6x_memoryHook[i].selected && button_mp6x_memoryHook[i].Enabled)
                        Mask |= (byte)(1 << i);
                }
                mDP12SetData.mbUserMaskMemory = Mask;
                DspSendUserSourceMemPrioty();
            }
        }

        //------------Function---------------//

        //--加入弹出框
        private void MP6X_NewItemComboBoxCopyTo()
        {
            //--弹出菜单--//
            contextMenuStripCopyTo.Size = new System.Drawing.Size(66, 80);
            // Three entries, one for each memory other than the current one. Tag holds the
            // position 0 to 2, and the labels are filled later by Func_ChangeCopyToComboBoxList.
            for (int i = 0; i < 3; i++)
            {
                System.Windows.Forms.ToolStripMenuItem tool = new System.Windows.Forms.ToolStripMenuItem((i).ToString());
                tool.Tag = i.ToString();
                tool.Click += ToolStripMenuItemCopyTo_click;
                contextMenuStripCopyTo.Items.Add(tool);
            }

            // The combo box shows a fixed translated caption instead of a selected item; the copy
            // is started from the popup menu.
            cbCopyMemTo.BNotShowSelectedIndex(true, tableLang["copy_to"].ToString());
            cbCopyMemTo.BackColor = MP6X_Param.MP6X_textBoxColor;
            cbCopyMemTo.ForeColor = MP6X_Param.MP6X_LabelColor;
            cbCopyMemTo.Font = Dp12_NewFont(MP6X_Param.MP6X_TextBoxFontSize);
            cbCopyMemTo.Size = new System.Drawing.Size(MP6X_Param.MP6X_ComboBoxWidth_CopyTo, 20);
            // The arrow image is placed at the right edge of a box of width
            // MP6X_ComboBoxWidth_OrderType, less its 12 pixel width.
            cbCopyMemTo.SetArrowImage(global::DP12_PC.Properties.Resources.MP6X_ComboArrow, 12, 20, MP6X_Param.MP6X_ComboBoxWidth_OrderType - 12, 0);

            cbCopyMemTo.Location = new System.Drawing.Point(117, 543);
            cbCopyMemTo.ComboDropDownEvent += CbCopyMemTo_ComboDropDownEvent;
            //--设置菜单弹出位置--//
            locCopyTo.X = cbCopyMemTo.Location.X + 2;    //左侧位置
            // The popup opens at a fixed offset from the combo box, 2 pixels right and 52 pixels
            // down.
            locCopyTo.Y = cbCopyMemTo.Location.Y + 52;   //上方位置
            picMP6X_MainPannel.Controls.Add(cbCopyMemTo);

            // Labels the new menu items for the current memory; earlier calls during startup ran
            // while the menu was still empty.
            Func_ChangeCopyToComboBoxList();
        }

        /// <summary>
        /// Labels are rebuilt just before the menu opens, so they match the memory selected at that
        /// moment.
        /// </summary>
        private void CbCopyMemTo_ComboDropDownEvent(object sender)
        {
            Func_ChangeCopyToComboBoxList();
            Func_contextMenuShow(contextMenuStripCopyTo, locCopyTo, MP6X_Param.MP6X_ComboBoxWidth_CopyTo);
        }

        /// <summary>
        /// Copies all output settings of the current memory into the chosen target memory after an
        /// OK/Cancel prompt. The target is then enabled and checked, becomes current, and the
        /// memory data is written through FuncDoThingWithProcessing.
        /// </summary>
        private void ToolStripMenuItemCopyTo_click(object sender, EventArgs e)
        {
            System.Windows.Forms.ToolStripMenuItem tool = (System.Windows.Forms.ToolStripMenuItem)sender;
            int selectIndex = System.Convert.ToInt32(tool.Tag);
            // Each row lists the other three memories in order. For example, with memory index 2
            // current, menu position 1 gives copyToIndex[2,1] = 1, the memory shown as "2".
            int[,] copyToIndex = new int[4, 3] { { 1, 2, 3 }, { 0, 2, 3 }, { 0, 1, 3 }, { 0, 1, 2 } };
            int index = copyToIndex[mDP12SetData.mMemory, selectIndex];

            // Pressing Cancel leaves every memory unchanged; numbers in the message are shown as
            // index + 1.
            if (DialogResult.Cancel == System.Windows.Forms.MessageBox.Show(tableLang["msg_copy_setup_note1"].ToString() + (mDP12SetData.mMemory + 1).ToString() + tableLang["msg_copy_setup_note2"].ToString()
                                                                                + (index + 1).ToString(), tableLang["msg_copy_setup_notify"].ToString(), System.Windows.Forms.MessageBoxButtons.OKCancel))
                return;

            // The loop bound here is the literal 16, inclusive.
            for (int i = 0; i <= 16; i++)
            {
                mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, i].CopyDataTo(mDP12SetData.mDp12OutputSet[index, i]);
            }

            // The target's check box and button are enabled and its mask bit set, so the memory
            // just written can be selected.
            button_mp6x_memoryHook[index].selected = true;
            button_mp6x_memoryHook[index].Enabled = true;
            button_mp6x_memory[index].Enabled = true;
            mDP12SetData.mbUserMaskMemory |= (byte)(1 << index);
            mDP12SetData.mMemory = index;
            MP6X_ChangeShowMemory();
            MP6X_RefreshForm();
            // The whole memory is written through FuncDoThingWithProcessing rather than the single
            // output send.
            FuncDoThingWithProcessing(ProcessID.ProcessID_WriteMemDsp);
        }

        /// <summary>
        /// Maps button index 0 to 5 to the DP12_Param source constants. Indices 4 and 5 also set
        /// mbBluetoothOrUsb, true for 4 and false for 5. An index outside 0 to 5 changes nothing
        /// but still runs the steps below.
        /// </summary>
        private void Button_mp6x_source_Click(object sender, EventArgs e)
        {
            CydeVik.ButtonM btm = (CydeVik.ButtonM)sender;
            int selectIndex = System.Convert.ToInt32(btm.Tag.ToString());
            if (selectIndex == 0)
                mDP12SetData.mInputSource = DP12_Param.DP12_High;
            else if (selectIndex == 1)
                mDP12SetData.mInputSource = DP12_Param.DP12_Low;
            else if (selectIndex == 2)
                mDP12SetData.mInputSource = DP12_Param.DP12_Aux;
            else if (selectIndex == 3)
                mDP12SetData.mInputSource = DP12_Param.DP12_Optical;
            else if (selectIndex == 4)
            {
                mDP12SetData.mbBluetoothOrUsb = true;
                mDP12SetData.mInputSource = DP12_Param.DP12_BlueToothAndUsb;
            }
            else if (selectIndex == 5)
            {
                mDP12SetData.mbBluetoothOrUsb = false;
                mDP12SetData.mInputSource = DP12_Param.DP12_Usb;
            }

            // After a source change the main mute is exited, the buttons are redrawn and the run
            // status is sent.
            Func_ExitMainMute();
            MP6X_ChangeShowInputSource();
            DspSendRunStatusConfigData();
        }

        /// <summary>
        /// Clears all six source buttons, then selects the one matching mInputSource. A value that
        /// matches none of the constants leaves all six cleared. The input path display is then
        /// redrawn.
        /// </summary>
        private void MP6X_ChangeShowInputSource()
        {
            //全部变灰
            for (int i = 0; i < 6; i++) button_mp6x_source[i].selected = false;

            if (mDP12SetData.mInputSource == DP12_Param.DP12_High)
            { button_mp6x_source[0].selected = true; }
            else if (mDP12SetData.mInputSource == DP12_Param.DP12_Low)
            { button_mp6x_source[1].selected = true; }
            else if (mDP12SetData.mInputSource == DP12_Param.DP12_Aux)
            { button_mp6x_source[2].selected = true; }
            else if (mDP12SetData.mInputSource == DP12_Param.DP12_Optical)
            { button_mp6x_source[3].selected = true; }
            else if (mDP12SetData.mInputSource == DP12_Param.DP12_BlueToothAndUsb)
            {

                button_mp6x_source[4].selected = true;
            }

            else if (mDP12SetData.mInputSource == DP12_Param.DP12_Usb)
            {
                button_mp6x_source[5].selected = true;
            }
            Func_ShowInputPath();
        }

        /// <summary>
        /// Switching memory exits the main mute, redraws the memory buttons and the whole section,
        /// and sends the run status.
        /// </summary>
        private void Button_mp6x_memory_Click(object sender, EventArgs e)
        {
            CydeVik.ButtonM btm = (CydeVik.ButtonM)sender;
            int selectIndex = System.Convert.ToInt32(btm.Tag.ToString());
            // Selecting the memory already in use returns at once, with nothing redrawn or sent.
            if (mDP12SetData.mMemory == selectIndex) return;
            mDP12SetData.mMemory = selectIndex;
            Func_ExitMainMute();
            MP6X_ChangeShowMemory();
            MP6X_RefreshForm();
            DspSendRunStatusConfigData();
        }

        /// <summary>
        /// mMemory must be 0 to 3, because it indexes the four buttons directly.
        /// </summary>
        private void MP6X_ChangeShowMemory()
        {
            for (int i = 0; i < 4; i++) button_mp6x_memory[i].selected = false;
            // The copy-to labels depend on the current memory, so they are rebuilt with every
            // memory change.
            button_mp6x_memory[mDP12SetData.mMemory].selected = true;
            Func_ChangeCopyToComboBoxList();
        }

        //--Add:根据记忆不同更改记忆调用列表
        private void Func_ChangeCopyToComboBoxList()
        {
            string mem = tableLang["memory_set_button"].ToString();
            // Row m lists the labels of the other three memories, matching the target table in the
            // copy handlers. Memory index 0 gives "2", "3" and "4".
            string[,] memoryCopyTo = new string[4, 3] {
                                { mem + "2", mem + "3", mem+"4"},   
                                { mem + "1" , mem + "3" , mem + "4" },
                                { mem + "1" , mem + "2" , mem + "4"},
                                { mem + "1" , mem + "2" , mem + "3"} };
            int curIndex = 0;
            // Labels are given in item order, so the menu must hold exactly the three items
            // created in MP6X_NewItemComboBoxCopyTo; an empty menu is left as it is.
            foreach (System.Windows.Forms.ToolStripMenuItem tool in contextMenuStripCopyTo.Items)
            {
                tool.Text = memoryCopyTo[mDP12SetData.mMemory, curIndex++];
            }
        }

        /// <summary>
        /// Same copy as the menu handler, driven by a combo box value of 0 to 2. Unlike the menu
        /// handler, it loops to MP6X_Param.Max_Out_Ch and does not change the target's check box,
        /// enabled state or mask bit.
        /// </summary>
        private void ComboBoxCopyTo_SelectedIndexChanged(object sender, int value)
        {
            CydeVik.ComboBoxNew combobox = (CydeVik.ComboBoxNew)sender;
            int[,] copyToIndex = new int[4, 3] {  {1,2,3} , {0,2,3} , {0,1,3} , {0,1,2} };
            // Uses the same table as the menu handler: with memory index 0 current, value 2 picks
            // memory index 3.
            int index = copyToIndex[mDP12SetData.mMemory, value];

            if (DialogResult.Cancel == System.Windows.Forms.MessageBox.Show(tableLang["msg_copy_setup_note1"].ToString() + (mDP12SetData.mMemory + 1).ToString() + tableLang["msg_copy_setup_note2"].ToString()
                                                                                 + (index + 1).ToString(), tableLang["msg_copy_setup_notify"].ToString(), System.Windows.Forms.MessageBoxButtons.OKCancel))
                return;

            for (int i = 0; i <= MP6X_Param.Max_Out_Ch; i++)
            {
                mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, i].CopyDataTo(mDP12SetData.mDp12OutputSet[index, i]);
            }

            // The target becomes current before the redraw, so the screen shows the copied
            // settings.
            mDP12SetData.mMemory = index;

            MP6X_ChangeShowMemory();
            MP6X_RefreshForm();
            FuncDoThingWithProcessing(ProcessID.ProcessID_WriteMemDsp);
        }

        /// <summary>
        /// Builds the EQ buttons, then the EQ text boxes and the tuning controls, and finally sets
        /// their shown state with FuncSetEqValueShowStatus(true).
        /// </summary>
        private void MP6X_CreateEqItem()
        {
            MP6X_NewItemCreateEqButton();
            MP6X_NewItemCreateEqTextBox();
            MP6X_CreateEqTune();
            FuncSetEqValueShowStatus(true);
        }
    }
}

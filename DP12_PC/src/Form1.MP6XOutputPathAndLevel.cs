/*
 * Builds and drives the eight output rows of the MP6X panel on picMP6X_MainPannel: divider lines,
 * bottom labels, row select rectangles, output and mute buttons, pair-link markers, input-mix
 * labels, and the gain text boxes, bars and +/- buttons. Row controls are indexed by display row
 * 0–7 and carry that row in their Tag. Stored settings in mDP12SetData.mDp12OutputSet are indexed
 * by the current memory and a real channel, and Func_ShowPath2RealPath and Func_RealPath2ShowPath
 * convert between the two. Clicks on row controls lead to
 * Func_MP6XCheckAndChangeOutPathAndPassBandAndEq, which stores the real channel in
 * mMP6XSetData.mOutputChannel and refreshes the highlights and the pass band and EQ views. Gain
 * and mute edits write the stored setting first, then refresh the views, then send output
 * configuration to the device. Func_MP6XOuptPathSelected null-checks only the select rectangles
 * and the first EQ button, so the output buttons and pair markers must exist before it runs.
 */
using System;
using System.Windows.Forms;
using CydeVik;
using System.Drawing;
using DP12_PC.Properties;


namespace DP12_PC
{
    public partial class Form1 : Form
    {
       



      



        /// <summary>
        /// Draws four 1-pixel divider lines as thin PictureBoxes filled with MP6X_LineColor. They
        /// are a 186-wide horizontal at y 538, two 256-tall verticals at x 197 and x 920 from y
        /// 391, and a 696-wide horizontal at y 438 that starts at x 223 and ends at x 918, just
        /// left of the right vertical.
        /// </summary>
        private void MP6X_BottomBackLine()
        {
            PictureBox picBottomHor = new PictureBox()
            {
                BackColor = MP6X_Param.MP6X_LineColor,
                Size = new Size(186, 1),
                Location = new Point(8, 538)
            };
            // The lines are added to the panel but kept in no field, so later code can reach them
            // only through the panel's Controls collection.
            picMP6X_MainPannel.Controls.Add(picBottomHor);
            PictureBox picBottomVer = new PictureBox
            {
                BackColor = MP6X_Param.MP6X_LineColor,
                Size = new Size(1, 256),
                Location = new Point(197, 391)
            };
            picMP6X_MainPannel.Controls.Add(picBottomVer);
            PictureBox picBottomVer2 = new PictureBox
            {
                BackColor = MP6X_Param.MP6X_LineColor,
                Size = new Size(1, 256),
                Location = new Point(920, 391)
            };
            picMP6X_MainPannel.Controls.Add(picBottomVer2);
            PictureBox picBottomHor2 = new PictureBox
            {
                BackColor = MP6X_Param.MP6X_LineColor,
                Size = new Size(696, 1),
                Location = new Point(223, 438)
            };
            picMP6X_MainPannel.Controls.Add(picBottomHor2);

        }

        private void MP6X_BottomLabel()
        {
            // Label texts are looked up in tableLang by key, so they follow the loaded language
            // table rather than fixed strings.
            string[] strLabel = new string[4] { tableLang["source"].ToString(), tableLang["memory"].ToString(), tableLang["group_vol"].ToString(),
            tableLang["main_vol"].ToString()};
            // Each row holds the (x, y) position for the label at the same index in strLabel. The
            // two volume labels sit side by side at y 580, and the first two sit at the left edge.
            int[,] labelPoint = new int[4, 2]
                    {
                        {5,402},
                        {5,543},
                        {922,580},
                        {977,580}
                    };
            // These are the label widths by index, and every label is 14 pixels tall.
            int[] labelSumSize = new int[] { 55, 55, 59, 55 };
            for (int i = 0; i < 4; i++)
            {
                // The labels are kept in lb_mp6xbottom so other code can reach them after
                // creation; the array needs at least four slots.
                lb_mp6xbottom[i] = new Label
                {
                    Text = strLabel[i],
                    Font = Dp12_NewFont(MP6X_Param.MP6X_LabelSize),
                    ForeColor = MP6X_Param.MP6X_LabelColor,
                    Location = new System.Drawing.Point(labelPoint[i, 0], labelPoint[i, 1]),
                    Size = new Size(labelSumSize[i], 14)
                };
                this.picMP6X_MainPannel.Controls.Add(lb_mp6xbottom[i]);
            }
        }

        #region output Select Rectangle

        /// <summary>
        /// Creates one select rectangle per output row, stacked MP6X_OUT_INTER apart from
        /// MP6X_StartLineY. For example, row 3 starts at MP6X_StartLineY + 3 * MP6X_OUT_INTER.
        /// </summary>
        private void MP6X_NewItemSelectPathRectangle()
        {
            for (int i = 0; i < 8; i++)
            {
                picMp6xSelectPath[i] = new PicPathSelect();
                // The arguments are the parent panel, x 0, the row's top y, width 1018 and height
                // MP6X_OUT_INTER. Because the height equals the row step, neighbouring rectangles
                // meet with no gap or overlap.
                picMp6xSelectPath[i].SetPathSizeAndAddControls(picMP6X_MainPannel, 0, MP6X_Param.MP6X_StartLineY + i * MP6X_Param.MP6X_OUT_INTER, 1018, MP6X_Param.MP6X_OUT_INTER);
            }
            // Selection is applied once all eight select rectangles exist; the null checks
            // elsewhere cover calls made before this point.
            Func_MP6XOuptPathSelected(mMP6XSetData.mOutputChannel);
        }
        #endregion
        #region Output Path
        /// <summary>
        /// Creates every per-row control of the output column, then syncs their state with the
        /// stored settings of the current memory.
        /// </summary>
        private void MP6X_CreateNewItemOutputPath()
        {
            // The output buttons, mute buttons, pair markers and top lines are created first. Only
            // the closing refresh depends on all of them being in place.
            MP6X_NewItemOutputButton();
            MP6X_NewItemOutputMuteButton();
            MP6X_NewItemPairLinked();
            MP6X_NewItemTopBackLine();

            // Runs after all rows exist because it sets pair, selection and mute state on those
            // controls.
            Func_MP6X_PathPairAndMute();
        }

        /// <summary>
        /// Creates the numbered output buttons 1–8 at x 4. Row i sits at y 35 + i * MP6X_OUT_INTER,
        /// so each row's controls shift by the same step.
        /// </summary>
        private void MP6X_NewItemOutputButton()
        {
            int startPointY = 35;
            for (int i = 0; i < 8; i++)
            {
                button_mp6x_output[i] = new ButtonM
                {
                    ImageNotSelected = Resources.MP6X_OutNotSelect,
                    ImageSelected = Resources.MP6X_OutSelected,
                    ImageSelected_2 = Resources.MP6X_OutMute,
                    TextButton = (i + 1).ToString(),
                    Size = new System.Drawing.Size(20, 39),
                    Location = new System.Drawing.Point(4, startPointY + i * MP6X_Param.MP6X_OUT_INTER),
                    Font = Dp12_NewFont(MP6X_Param.MP6X_OutSize)
                };
                // The text colour is the same in both states, so only the button image shows
                // whether a row is selected.
                button_mp6x_output[i].SelectTextColor = button_mp6x_output[i].UnselectTextColor = MP6X_Param.MP6X_OutColor;
                // The Tag holds the display row as text, which the click handler converts back to
                // an int.
                button_mp6x_output[i].Tag = i.ToString();
                button_mp6x_output[i].Click += new EventHandler(Button_mp6x_output_Click);
                this.picMP6X_MainPannel.Controls.Add(button_mp6x_output[i]);
            }
        }

        /// <summary>
        /// Creates one mute button per row at x 48, 5 pixels lower than the output button. Its
        /// selected state mirrors the stored bMute of that row's mapped real channel.
        /// </summary>
        void MP6X_NewItemOutputMuteButton()
        {
            int startPointY = 40;
            for (int i = 0; i < 8; i++)
            {
                button_mp6x_outputMute[i] = new ButtonM
                {
                    ImageNotSelected = Resources.MP6X_OutButtonNotMute,
                    ImageSelected = Resources.MP6X_OutButtonMute,
                    Size = new System.Drawing.Size(16, 16),
                    Location = new System.Drawing.Point(48, startPointY + i * MP6X_Param.MP6X_OUT_INTER),
                    Tag = i.ToString()
                };
                button_mp6x_outputMute[i].Click += new EventHandler(Button_mp6x_outputMute_Click);
                this.picMP6X_MainPannel.Controls.Add(button_mp6x_outputMute[i]);
            }
        }

        /// <summary>
        /// Creates one pair-link marker per two rows. Marker i sits at y 55 + i * 2 *
        /// MP6X_OUT_INTER and covers display rows 2i and 2i+1; for example, marker 2 covers rows 4
        /// and 5.
        /// </summary>
        void MP6X_NewItemPairLinked()
        {
            int startPointY = 55;
            for (int i = 0; i < 4; i++)
            {
                glPair[i] = new GroupLink();
                glPair[i].Size = new Size(14, 42);
                glPair[i].Location = new Point(21, startPointY + i * MP6X_Param.MP6X_OUT_INTER * 2);
                glPair[i].BringToFront();
                
                // The Tag is the pair number 0–3, not a display row; the click handler doubles it
                // to get the pair's even row.
                glPair[i].Tag = i.ToString();
                // Initial state is read from the even channel of each pair;
                // Func_MP6X_PathPairAndMute redoes this through the display-to-real mapping.
                glPair[i].PairLinked = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, 2 * i].bLinkPair;
                glPair[i].ClickedIntheRectEvent += new GroupLink.ClickedIntheRect(PairLink_mp6x_Click);
                this.picMP6X_MainPannel.Controls.Add(glPair[i]);
            }
        }

        /// <summary>
        /// Toggles the link of one output pair, keeps or moves the selection into that pair, and
        /// then sends the changed state to the device.
        /// </summary>
        void PairLink_mp6x_Click(object sender)
        {
            GroupLink gl = (GroupLink)sender;
            String strTag = gl.Tag.ToString();
            int showDataIndex = Convert.ToInt32(strTag);
            // Pair 1 gives display row 2 as the even member, and its partner is row 3.
            int newShowChannel = showDataIndex * 2;
            // The partner written below is realDataIndex + 1, the real channel right after the one
            // mapped from the even display row.
            int realDataIndex = Func_ShowPath2RealPath(newShowChannel);
            // The pair flag is toggled on the even member and written to both members, so the two
            // channels of a pair always carry the same bLinkPair.
            bool bLink = !mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realDataIndex].bLinkPair;
            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realDataIndex].bLinkPair = bLink; ;
            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realDataIndex + 1].bLinkPair = bLink; ;
            // The current selection is stored as a real channel, so it is converted back to a
            // display row to compare it with the pair's rows.
            int nowSelectShowPath = Func_RealPath2ShowPath(mMP6XSetData.mOutputChannel);
            // If the selected channel is already inside this pair, it stays selected; otherwise
            // the even channel of the pair becomes selected.
            if (nowSelectShowPath == (showDataIndex * 2) || nowSelectShowPath == ((showDataIndex * 2) + 1))
            {
                newShowChannel = nowSelectShowPath;
            }
            // The marker is set from the same bLink value that was stored, so the marker and the
            // stored flags match.
            gl.PairLinked = bLink;
            // On linking, the chosen channel's level, pass band and EQ are copied to its partner
            // before sending, so both sides match on the device.
            if (bLink)
            {
                Func_MP6XCopyOutLevelToLinkPairAndShow(newShowChannel);
                Func_MP6XCopyPassBandDataToLinkPair(newShowChannel);
                // The level and pass-band copies take the display row, while the EQ copy and
                // Func_GetOtherPath take the real channel.
                Func_MP6XCopyEqDataToLinkPair(Func_ShowPath2RealPath(newShowChannel));
                int otherPath = Func_GetOtherPath(Func_ShowPath2RealPath(newShowChannel));
                // DspSendOutputConfigData gets only the memory index. The EQ and pass-band sends
                // also get otherPath, the partner that just received the copies.
                DspSendOutputConfigData(mDP12SetData.mMemory);
                DspSendEqOfOnePathConfigData(mDP12SetData.mMemory, otherPath);
                DspSendPassBandOfOnePathConfigData(mDP12SetData.mMemory, otherPath);
            }
            // Pair and delay-group state is sent on both link and unlink.
            Func_SendPairAndDelayGroupToDsp();
            // Selection is applied last, so the highlight covers both rows after linking or only
            // newShowChannel after unlinking. Unlike the Check variant, it runs even when
            // newShowChannel is already selected.
            Func_MP6XChangeOutPathAndPassBandAndEq(newShowChannel);
        }

        private void Button_mp6x_output_Click(object sender, EventArgs e)
        {
            ButtonM bm = (ButtonM)sender;
            // The Tag holds the display row, so showIndex is 0–7 and is mapped to a real channel
            // further down the call chain.
            int showIndex = Convert.ToInt32(bm.Tag.ToString());
            

            Func_MP6XCheckAndChangeOutPathAndPassBandAndEq(showIndex);
        }
        private void Button_mp6x_outputMute_Click(object sender, EventArgs e)
        {
            ButtonM bm = (ButtonM)sender;
            int showIndex = Convert.ToInt32(bm.Tag.ToString());
            // bMute belongs to the real channel, while the button array is indexed by display row.
            int realChannelIndex = Func_ShowPath2RealPath(showIndex);
            // Mute is toggled on the real channel, and the button shows the stored result.
            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realChannelIndex].bMute = !mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realChannelIndex].bMute;
            // The button shows the stored result rather than flipping its own state, so the two
            // cannot drift apart.
            bm.selected = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realChannelIndex].bMute;

            // This runs after the toggle. If the row is already selected, the Check call returns
            // at once and only the device send below takes effect.
            Func_MP6XCheckAndChangeOutPathAndPassBandAndEq(showIndex);
            //发送静音指令
            DspSendOutputConfigData(mDP12SetData.mMemory);
        }

        /// <summary>
        /// Syncs the pair markers, row highlights and mute buttons with the stored settings of the
        /// current memory. All values are read through the display-to-real mapping.
        /// </summary>
        void Func_MP6X_PathPairAndMute()
        {
            

            for (int i = 0; i < 4; i++)
            {
                // Each marker reads the link flag of the real channel mapped from its pair's even
                // row, for example row 4 for glPair[2].
                glPair[i].PairLinked = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, Func_ShowPath2RealPath(i * 2)].bLinkPair;
            }
            // Selection is applied between the two loops. It reads the stored link flags itself
            // and also sets the markers' Selected state.
            Func_MP6XOuptPathSelected(mMP6XSetData.mOutputChannel);

            for (int i = 0; i < 8; i++)
            {
                // Each mute button shows bMute of the real channel mapped from its display row.
                button_mp6x_outputMute[i].selected = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, Func_ShowPath2RealPath(i)].bMute;
            }
        }

        /// <summary>
        /// Highlights the output rows and pair marker for a real channel. When the channel is
        /// linked, both rows of its pair are highlighted; otherwise only its own row is.
        /// </summary>
        private void Func_MP6XOuptPathSelected(int realPathIndex)
        {
            // The conversion runs before the Max_Out_Ch check, so Func_RealPath2ShowPath also
            // receives the no-selection value.
            int showPath = Func_RealPath2ShowPath(realPathIndex);
            // Max_Out_Ch is used as the "no output selected" value and clears every row and pair
            // marker.
            if (realPathIndex == MP6X_Param.Max_Out_Ch)
            {
                // All eight rows are cleared. The select rectangles are null-checked because they
                // may not exist yet during creation.
                for (int i = 0; i < 8; i++)
                {
                    button_mp6x_output[i].selected = false;
                    if (picMp6xSelectPath[i] != null)
                        picMp6xSelectPath[i].PathSelected = false;
                }
                for (int i = 0; i < 4; i++)
                {
                    glPair[i].Selected = false;
                }
            }
            else
            {
                // Picking an output deselects the first EQ button.
                if (button_mp6x_EqButton[0] != null)
                    button_mp6x_EqButton[0].selected = false;
                // The link flag is read from the selected real channel itself, which the
                // pair-click handler keeps equal to its partner's flag.
                if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realPathIndex].bLinkPair)
                {
                    // With a link, selection covers both pair members: showPath 5 gives 5 / 2 * 2
                    // = 4, so rows 4 and 5 and glPair[2] light up.
                    int showAndLinkPath = showPath / 2 * 2;
                    // Both rows of the pair are lit, whichever of the two was chosen.
                    button_mp6x_output[showAndLinkPath].selected = true;
                    if (picMp6xSelectPath[showAndLinkPath] != null)
                        picMp6xSelectPath[showAndLinkPath].PathSelected = true;
                    button_mp6x_output[showAndLinkPath + 1].selected = true;
                    if (picMp6xSelectPath[showAndLinkPath + 1] != null)
                        picMp6xSelectPath[showAndLinkPath + 1].PathSelected = true;
                    glPair[showAndLinkPath / 2].Selected = true;
                    // Rows outside the pair are cleared, so exactly two rows remain highlighted.
                    for (int i = 0; i < 8; i++)
                    {
                        if (i != showAndLinkPath && i != showAndLinkPath + 1)
                        {
                            button_mp6x_output[i].selected = false;
                            if (picMp6xSelectPath[i] != null)
                                picMp6xSelectPath[i].PathSelected = false;
                        }
                    }
                }
                else
                {
                    // Without a link, only the chosen row is lit and the other seven are cleared.
                    button_mp6x_output[showPath].selected = true;
                    if (picMp6xSelectPath[showPath] != null)
                        picMp6xSelectPath[showPath].PathSelected = true;
                    for (int i = 0; i < 8; i++)
                    {
                        if (i != showPath)
                        {
                            button_mp6x_output[i].selected = false;
                            if (picMp6xSelectPath[i] != null)
                                picMp6xSelectPath[i].PathSelected = false;
                        }
                    }
                }

                // Only the pair holding the selected row is highlighted, and only when that pair
                // is linked.
                int rangeShow = showPath / 2;
                // Every marker is recomputed, including the one set in the linked branch. For
                // example, showPath 3 gives rangeShow 1, so only glPair[1] can light, and only if
                // the real channel of row 2 is linked.
                for (int i = 0; i < 4; i++)
                {
                    if (mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, Func_ShowPath2RealPath(2 * i)].bLinkPair && rangeShow == i)
                        glPair[i].Selected = true;
                    else
                        glPair[i].Selected = false;


                }
            }
        }

        /// <summary>
        /// The selection is stored as a real channel index, while pathIndex is a display row; the
        /// two are converted by Func_ShowPath2RealPath.
        /// </summary>
        void Func_MP6XChangeOutPathAndPassBandAndEq(int pathIndex)
        {
            int realChannelIndex = Func_ShowPath2RealPath(pathIndex);
            // The channel is stored before the refresh calls below, none of which takes the
            // channel as an argument.
            mMP6XSetData.mOutputChannel = realChannelIndex;
            Func_MP6XOuptPathSelected(realChannelIndex);
            Func_MP6XChangePassbandSet();
            FuncSetEqValueShowStatus(true);
            Func_SetCurrentFreqSpectrumEnableOrDisable();
        }
        /// <summary>
        /// The click entry point used by row controls. It skips all work when the clicked row maps
        /// to the channel already selected.
        /// </summary>
        void Func_MP6XCheckAndChangeOutPathAndPassBandAndEq(int pathIndex)
        {
            int realChannelIndex = Func_ShowPath2RealPath(pathIndex);
            // Clicking the channel that is already selected does nothing, so focus and the pass
            // band/EQ views are not rebuilt.
            if (mMP6XSetData.mOutputChannel == realChannelIndex)
                return;
            Func_MP6XChangeOutPathAndPassBandAndEq(pathIndex);
            // Any edit control that has focus on another row moves to the same control on the
            // newly selected row, so keyboard editing follows the selection.
            for (int i = 0; i < 8; i++)
            {
                // Controls are checked row by row in a fixed order, and the first focused one
                // found decides which control kind gets focus on pathIndex.
                if (textBoxOutLevel[i].FocusedStatus)
                {
                    textBoxOutLevel[pathIndex].Focus();
                    break;
                }
                else if (textBoxFreqLow[i].FocusedStatus)
                {
                    textBoxFreqLow[pathIndex].Focus();
                    break;
                }
                else if (textBoxFreqHigh[i].FocusedStatus)
                {
                    textBoxFreqHigh[pathIndex].Focus();
                    break;
                }
                else if (cbFreqType[i, 0].FocusedStatus)
                {
                    cbFreqType[pathIndex, 0].Focus();
                    break;
                }
                else if (cbFreqType[i, 1].FocusedStatus)
                {
                    cbFreqType[pathIndex, 1].Focus();
                    break;
                }
                else if (cbFreqOrder[i, 0].FocusedStatus)
                {
                    cbFreqOrder[pathIndex, 0].Focus();
                    break;
                }
                else if (cbFreqOrder[i, 1].FocusedStatus)
                {
                    cbFreqOrder[pathIndex, 1].Focus();
                    break;
                }
                else if (textBoxDelay[i].FocusedStatus)
                {
                    textBoxDelay[pathIndex].Focus();
                    break;
                }
                else if (button_mp6x_180Revert[i].Focused)
                {
                    button_mp6x_180Revert[pathIndex].Focus();
                    break;
                }
            }
        }
        #endregion
        #region Input
        /// <summary>
        /// Creates one clickable mix label per row at x 79, 3 pixels below the row line, showing
        /// which inputs feed that output. Each label gets its own ToolTip for the full list when
        /// the text is shortened.
        /// </summary>
        private void MP6X_NewItemInputButton()
        {
            for (int i = 0; i < 8; i++)
            {
                lb_mp6x_inputSum[i] = new Label();
                lb_mp6x_inputSum[i].Size = new System.Drawing.Size(75, 39);
                lb_mp6x_inputSum[i].Location = new System.Drawing.Point(79, MP6X_Param.MP6X_StartLineY + 3 + i * MP6X_Param.MP6X_OUT_INTER);
                lb_mp6x_inputSum[i].AutoSize = false;
                lb_mp6x_inputSum[i].ForeColor = MP6X_Param.MP6X_LabelColor;
                // The mix labels use the bold font at the text-box size, unlike the plain-font
                // labels elsewhere in the panel.
                lb_mp6x_inputSum[i].Font = Dp12_NewFontBold(MP6X_Param.MP6X_TextBoxFontSize);
                lb_mp6x_inputSum[i].TextAlign = ContentAlignment.MiddleCenter;
                lb_mp6x_inputSum[i].Tag = i.ToString();
                lb_mp6x_inputSum[i].Click += new System.EventHandler(Func_Mp6x_lableInputChannel_Click);
                this.picMP6X_MainPannel.Controls.Add(lb_mp6x_inputSum[i]);

                tt_mp6x_inputSumToolTip[i] = new ToolTip();
                tt_mp6x_inputSumToolTip[i].SetToolTip(lb_mp6x_inputSum[i], "");
                // The tooltip starts empty and is filled only when the mix text is shortened.
                tt_mp6x_inputSumToolTip[i].Hide(lb_mp6x_inputSum[i]);

            }
            // This placeholder is overwritten by Func_ShowInputPath below.
            lb_mp6x_inputSum[0].Text = "1+2";

            for (int i = 0; i < 8; i++)
            {
                // Lays out six cells per row in a 3 × 2 grid. Odd j drops 20 pixels, and j / 2
                // picks the column at 0, 21 or 42 pixels from x 81; for example, j 3 lands at
                // (102, baseY + 20).
                int baseY = 37 + i * MP6X_Param.MP6X_OUT_INTER;
                int baseX = 81;
                for (int j = 0; j < 6; j++)
                {
                    int pointY = baseY;
                    int pointX = baseX;
                    if (j % 2 == 1)
                        pointY = baseY + 20;
                    if (j / 2 == 0)
                        pointX = baseX;
                    else if (j / 2 == 1)
                        pointX = baseX + 21;
                    else if (j / 2 == 2)
                        pointX = baseX + 42;
                    // These labels are built with their handler but are never added to the panel,
                    // so they are not shown.
                    Label lb = new Label();
                    lb.Text = (j + 1).ToString();
                    lb.Size = new Size(15, 15);
                    lb.BackColor = Color.Transparent;
                    lb.ForeColor = MP6X_Param.MP6X_LabelColor;
                    // The Tag is the row digit followed by the cell digit; for example, row 2,
                    // cell 4 gives "24", the format Func_inputPath_Click parses.
                    lb.Tag = i.ToString() + j.ToString();
                    lb.Click += new EventHandler(Lable_mp6x_input_Click);
                    lb.Font = Dp12_NewFont(MP6X_Param.MP6X_LabelNumSize);
                    lb.Location = new Point(pointX, pointY);
                }
            }

            // The label texts are filled in after all labels and tooltips exist, because
            // Func_ShowInputPath writes to both.
            Func_ShowInputPath();
        }

        /// <summary>
        /// A click on a mix label only selects that row; it does not change the mix.
        /// </summary>
        void Func_Mp6x_lableInputChannel_Click(object sender, EventArgs e)
        {
            Label lb = (Label)sender;
            string tagString = lb.Tag.ToString();
            int showIndex = Convert.ToInt32(tagString);

            Func_MP6XCheckAndChangeOutPathAndPassBandAndEq(showIndex);
        }

        void Lable_mp6x_input_Click(object sender, EventArgs e)
        {
            Label lb = (Label)sender;
            string tagString = lb.Tag.ToString();
            Func_inputPath_Click(tagString);
        }

        void Func_inputPath_Click(string tag)
        {
            // The tag is output digit then input digit, for example "35" is output 3, input 5, so
            // only single-digit indexes are accepted.
            if (tag.Length != 2)
                return;
            int outputIndex = Convert.ToInt32(tag.Substring(0, 1));
            int inputIndex = Convert.ToInt32(tag.Substring(1, 1));
            int autoSetValueFlag = 0;

            // autoSetValueFlag becomes 1 for any source other than High and Low.
            if (!((mDP12SetData.mInputSource == DP12_Param.DP12_High) || (mDP12SetData.mInputSource == DP12_Param.DP12_Low)))
            {
                autoSetValueFlag = 1;
            }
           
            // Sources other than High/Low have only inputs 1 and 2, so clicks on higher inputs are
            // ignored.
            if (autoSetValueFlag == 1)
            {
                // inputIndex is the zero-based cell index, so 2 means input 3; with these sources
                // only indexes 0 and 1 get through.
                if (inputIndex >= 2)
                    return;
               
            }
            // Only the output digit is used: an accepted click selects that row and changes no mix
            // setting.
            Func_MP6XCheckAndChangeOutPathAndPassBandAndEq(outputIndex);
            
        }

        void Func_Mp6x_HiLow_GetRealAndShowMixString(int showPath, out string strShow, out string strReal)
        {
            // strReal is the full "+"-joined list of enabled inputs for this output, and strShow
            // is the prefix that fits the label.
            string strMix = "";
            string strRealMix = "";
            int realPath = Func_ShowPath2RealPath(showPath);
            // Scans up to 16 entries of the mix table for the current source and the row's real
            // channel. Because the table is indexed by mInputSource, High and Low keep separate
            // mixes.
            for (int i = 0; i < 16; i++)
            {
                if (usbIntr != null)
                {
                    if (usbIntr.CheckUsbOpened())
                    {
                        // While the device is open, only the input count it reported is scanned;
                        // offline, all 16 inputs are listed.
                        if (i >= mProductDetailGot.mProductInPathCount)
                        {
                            break;
                        }
                    }
                }
                if (mMP6XSetData.mMp6xHighLowInputMix[mDP12SetData.mInputSource, realPath, i].mbEnable)
                    strMix += (strMix.Length > 0 ? "+" : "") + (i + 1).ToString();

                // strShow freezes at the last value shorter than 9 characters once the mix string
                // reaches 9 or more; e.g. "1+2+3+4+5" (9 chars) leaves strShow as "1+2+3+4", so
                // the caller sees different lengths and truncates.
                if (!(strRealMix.Length < 9 && strMix.Length >= 9))
                    strRealMix = strMix;
            }
            // strMix only grows, so once it reaches 9 characters the freeze condition stays true
            // and strShow never changes again. A list that never reaches 9 characters, such as
            // "1+10+11", leaves both outputs equal.
            strShow = strRealMix;
         
            strReal = strMix;
        }

        /// <summary>
        /// Refreshes all eight mix labels for the current source. High and Low use the 16-input
        /// table with shortening, while the four two-input sources use their own table selected by
        /// arrayIndex.
        /// </summary>
        void Func_ShowInputPath()
        {
            if ((mDP12SetData.mInputSource == DP12_Param.DP12_High) || (mDP12SetData.mInputSource == DP12_Param.DP12_Low))
            {
                for (int i = 0; i < 8; i++)
                {          
                    string strShow;
                    string strReal;
                    Func_Mp6x_HiLow_GetRealAndShowMixString(i, out strShow, out strReal);

                    // A length mismatch means the mix was shortened: the full list goes into the
                    // tooltip, the label switches colour and gets a trailing "." as a marker.
                    if (strShow.Length != strReal.Length)
                    {
                        tt_mp6x_inputSumToolTip[i].SetToolTip(lb_mp6x_inputSum[i], strReal);
                        lb_mp6x_inputSum[i].ForeColor = MP6X_Param.MP6X_LineBarBandPassColor;
                        strShow += ".";
                    }
                    else
                    {
                        tt_mp6x_inputSumToolTip[i].RemoveAll();
                        lb_mp6x_inputSum[i].ForeColor = MP6X_Param.MP6X_LabelColor;
                    }
                      
                    lb_mp6x_inputSum[i].Text = strShow;
                }
            }
            else
            {
                // Only Aux, Optical, Bluetooth/USB and USB have a two-input mix table; any other
                // source leaves the labels as they are.
                int arrayIndex = 0;
                if (DP12_Param.DP12_Aux == mDP12SetData.mInputSource)
                    arrayIndex = 0;
                else if (DP12_Param.DP12_Optical == mDP12SetData.mInputSource)
                    arrayIndex = 1;
                else if (DP12_Param.DP12_BlueToothAndUsb == mDP12SetData.mInputSource)
                    arrayIndex = 2;
                else if (DP12_Param.DP12_Usb == mDP12SetData.mInputSource)
                    arrayIndex = 3;
                else
                    return;
                for (int i = 0; i < 8; i++)
                {
                    string strTmp2 = "";
                    // Text for these sources is at most "1+2" and is never shortened, so any
                    // tooltip left from a High/Low view is removed.
                    tt_mp6x_inputSumToolTip[i].RemoveAll();
                    // The mix table is read by real channel, while the label is written by display
                    // row.
                    int realPath = Func_ShowPath2RealPath(i);
                    // These sources have only two inputs, so at most "1+2" is shown.
                    for (int j = 0; j < 2; j++)
                    {
                        if (mMP6XSetData.mMp6xAuxOptBtInputMix[arrayIndex, realPath, j].mbEnable)
                            strTmp2 = strTmp2 + (strTmp2.Length > 0 ? "+" : "") + (j + 1).ToString();
                    }
                    lb_mp6x_inputSum[i].Text = strTmp2;
                    lb_mp6x_inputSum[i].ForeColor = MP6X_Param.MP6X_LabelColor;
                }
            }

           
        }
        #endregion
        #region Level
        /// <summary>
        /// Builds the level column in this order: text boxes, +/- buttons, bars and path volumes.
        /// The two closing calls then fill values into the controls made above, so they must come
        /// last.
        /// </summary>
        private void MP6X_NewItemOutputLevel()
        {
            MP6X_NewItemOutputLevelTextBox();
            MP6X_NewItemOutputLevelPlusAndSubButton();
            MP6X_NewItemOutputLevelLineBar();
            MP6X_NewItemPathVolume();
            Func_MP6XCalcAllOutputDB();
            Func_MP6XCalcAllOutLineBar();
        }
        /// <summary>
        /// Creates one gain text box per row, limited to the output gain range. Its Tag holds the
        /// display row for the edit and click handlers.
        /// </summary>
        private void MP6X_NewItemOutputLevelTextBox()
        {
            int baseXpoint = 206;
            int baseYpoint = MP6X_Param.MP6X_StartY;
            for (int i = 0; i < 8; i++)
            {
                textBoxOutLevel[i] = new TextBoxFluxGainLevel
                {
                    SetBackColor = MP6X_Param.MP6X_textBoxColor,
                    ForeColor = MP6X_Param.MP6X_LabelColor,
                    Location = new Point(baseXpoint, baseYpoint + i * MP6X_Param.MP6X_OUT_INTER),
                    Tag = i.ToString(),
                    GainValue = 0                   
                };
                textBoxOutLevel[i].Size = new Size(50, 20);
                textBoxOutLevel[i].MinValue = DP12_Param.DP12_OutputGainTrackMin;
                textBoxOutLevel[i].MaxValue = DP12_Param.DP12_OutputGainTrackMax;
                // Only the double-valued handler is attached, so edits arrive as a gain value and
                // not as a 0–100 percent.
                textBoxOutLevel[i].ValueEditedEndEvent += new TextBoxFluxGainLevel.ValueEditedEnd(TextBoxMp6xOutputLevel_ValueEditedEndEventDB);
                textBoxOutLevel[i].Click += new System.EventHandler(TextBoxMp6xLevel_Click);
                this.picMP6X_MainPannel.Controls.Add(textBoxOutLevel[i]);
            }
        }

        /// <summary>
        /// Creates a minus button at x 188 (j 0) and a plus button at x 259 (j 1) for each row.
        /// Each Tag is the row plus 'S' or 'A'; for example, row 3's plus button is "3A".
        /// </summary>
        void MP6X_NewItemOutputLevelPlusAndSubButton()
        {
            int[] xPoint = new int[2] { 188, 259 };
            int yStartPoint = MP6X_Param.MP6X_AddSubStartY;
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    string strTag = i.ToString();
                    button_mp6x_outAddSub[i, j] = new ButtonM();
                    button_mp6x_outAddSub[i, j].EnableLongKey = true;
                    if (j == 0)
                    {
                        button_mp6x_outAddSub[i, j].ImageNotSelected = Resources.MP6X_Sub;
                        button_mp6x_outAddSub[i, j].ImageClickDown = Resources.MP6X_SubClickDown;
                        strTag += "S";
                    }
                    else
                    {
                        button_mp6x_outAddSub[i, j].ImageNotSelected = Resources.MP6X_Add;
                        button_mp6x_outAddSub[i, j].ImageClickDown = Resources.MP6X_AddClickDown;
                        strTag += "A";
                    }

                    button_mp6x_outAddSub[i, j].Tag = strTag;
                    button_mp6x_outAddSub[i, j].Size = new Size(14, 16);
                    button_mp6x_outAddSub[i, j].Location = new Point(xPoint[j], yStartPoint + i * MP6X_Param.MP6X_OUT_INTER);
                    // Only ButtonLongPressEvent is attached. Its bool is passed on as mouseEnd,
                    // which decides whether the text box gets focus and whether the new gain is
                    // sent to the device.
                    button_mp6x_outAddSub[i, j].ButtonLongPressEvent += new ButtonM.ButtonLongPress(Button_Mp6x_OutputLevelLongPressEvent);
                    this.picMP6X_MainPannel.Controls.Add(button_mp6x_outAddSub[i, j]);
                }
            }
        }
        void Button_Mp6x_OutputLevelLongPressEvent(object sender, bool EndMouse)
        {
            Button_mp6x_OutputLevelAddEventWithEnd(sender, EndMouse);
        }
        /// <summary>
        /// Creates one gain bar per row. The bar is 74 pixels wide with a 72-pixel inner fill and
        /// uses the same min and max as the text boxes, so both show the same value.
        /// </summary>
        void MP6X_NewItemOutputLevelLineBar()
        {
            int xPointStart = 189;
            for (int i = 0; i < 8; i++)
            {
                lbvVolume[i] = new LineBarValue();
                lbvVolume[i].SetMaskColor(Color.FromArgb(216, 51, 204, 255));
                lbvVolume[i].Size = new Size(74, MP6X_Param.MP6X_LineBarOuterHigh);
                lbvVolume[i].ChangeInnerSize(72, MP6X_Param.MP6X_LineBarInnerHigh);
                lbvVolume[i].SetOutAndInnerColor(MP6X_Param.MP6X_LineBarBackColor, MP6X_Param.MP6X_LineBarVolumeColor);
                lbvVolume[i].SetMinMaxValue(DP12_Param.DP12_OutputGainTrackMin, DP12_Param.DP12_OutputGainTrackMax);
                lbvVolume[i].Location = new Point(xPointStart, MP6X_Param.MP6X_LineBarStartY + i * MP6X_Param.MP6X_OUT_INTER);
                this.picMP6X_MainPannel.Controls.Add(lbvVolume[i]);
                // The bar is indexed by loop counter directly against stored channel i, without
                // mapping display row to real channel; Func_MP6XCalcAllOutLineBar runs afterwards.
                lbvVolume[i].SetCurrentValue(DP12_Param.DP12_OutputGainTrackMin, mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, i].mGain);
                lbvVolume[i].Tag = i.ToString();
                lbvVolume[i].Click += new EventHandler(LbvVolume_Clicked);
            }
        }

        /// <summary>
        /// Creates a 10×26 path-volume indicator per row at x 163, with its gain range set from
        /// 0.009 to 1.
        /// </summary>
        void MP6X_NewItemPathVolume()
        {
            int xPointStart = 163;
            for (int i = 0; i < 8; i++)
            {
                pvOutVolume[i] = new PathVolume();
                pvOutVolume[i].Size = new Size(10, 26);
                pvOutVolume[i].Location = new Point(xPointStart,  MP6X_Param.MP6X_PathVolumeStartY + i * MP6X_Param.MP6X_OUT_INTER);
                this.picMP6X_MainPannel.Controls.Add(pvOutVolume[i]);
                // The path volume indicator starts at zero level.
                pvOutVolume[i].SetGainRange(0.009, 1);
                pvOutVolume[i].CurrentLevel = 0;
            }
        }

        /// <summary>
        /// A bar click focuses that row's text box before selecting the row. The Tag index is a
        /// display row.
        /// </summary>
        private void LbvVolume_Clicked(object sender, EventArgs e)
        {
            LineBarValue lineBarT = (LineBarValue)sender;
            int index = Convert.ToInt32(lineBarT.Tag);
            textBoxOutLevel[index].Focus();
            Func_MP6XCheckAndChangeOutPathAndPassBandAndEq(index);
        }

        /// <summary>
        /// Handles an edit given as a 0–100 percent. Tags longer than one character and values
        /// outside 0–100 are ignored.
        /// </summary>
        void TextBoxMp6xOutputLevel_ValueEditedEndEvent(object sender, int value, bool sendToDsp)
        {
            TextBoxFluxGainLevel tb = (TextBoxFluxGainLevel)sender;
            string tag = tb.Tag.ToString();
            if (tag.Length != 1)
                return;
            int index = Convert.ToInt32(tag);
            if (value > 100 || value < 0)
                return;
            // Maps a 0–100 percent onto the gain range; 50 gives the midpoint between
            // DP12_OutputGainTrackMin and DP12_OutputGainTrackMax.
            double newGain = value * ((double)(DP12_Param.DP12_OutputGainTrackMax - DP12_Param.DP12_OutputGainTrackMin)) / 100 + DP12_Param.DP12_OutputGainTrackMin;
            // Only the upper bound is clamped, because a value of 0 or more cannot map below
            // DP12_OutputGainTrackMin.
            if (newGain > DP12_Param.DP12_OutputGainTrackMax)
                newGain = DP12_Param.DP12_OutputGainTrackMax;
            int realIndex = Func_ShowPath2RealPath(index);
            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realIndex].mGain = newGain;
            // The bar is indexed by display row, while the gain was stored under the real channel.
            lbvVolume[index].SetCurrentValue(DP12_Param.DP12_OutputGainTrackMin, newGain);

            // Linked partners and the group-volume view are refreshed after the stored gain is
            // updated, so they read the new value.
            Func_MP6XCopyOutLevelToLinkPairAndShow(index);
            if (mMP6XSetData.mOutVolumeGroup[realIndex])
                Func_MP6XGroupVolumeShow(0, true);
            // sendToDsp lets the caller update the screen without sending a device command on
            // every change.
            if (sendToDsp)
                DspSendOutputConfigData(mDP12SetData.mMemory);
        }

        /// <summary>
        /// Handles an edit given directly as a gain. It stores the gain for the mapped real
        /// channel, refreshes the bar, linked partner and group view, and sends the output
        /// configuration when sendToDsp is set.
        /// </summary>
        void TextBoxMp6xOutputLevel_ValueEditedEndEventDB(object sender, double value, bool sendToDsp)
        {
            TextBoxFluxGainLevel tb = (TextBoxFluxGainLevel)sender;
            string tag = tb.Tag.ToString();
            if (tag.Length != 1)
                return;
            int index = Convert.ToInt32(tag);
            // Values outside the gain range are dropped rather than clamped.
            if (value > DP12_Param.DP12_OutputGainTrackMax || value < DP12_Param.DP12_OutputGainTrackMin)
                return;
            
            int realIndex = Func_ShowPath2RealPath(index);
            // Stored settings use the real channel, while the bar and text box arrays use the
            // display row.
            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, realIndex].mGain = value;
            lbvVolume[index].SetCurrentValue(DP12_Param.DP12_OutputGainTrackMin, value);

            // Func_MP6XCopyOutLevelToLinkPairAndShow takes the display row, not the real channel.
            Func_MP6XCopyOutLevelToLinkPairAndShow(index);
            // mOutVolumeGroup is indexed by real channel, and the group view is refreshed only
            // when this channel belongs to the group.
            if (mMP6XSetData.mOutVolumeGroup[realIndex])
                Func_MP6XGroupVolumeShow(0, true);
            if (sendToDsp)
                DspSendOutputConfigData(mDP12SetData.mMemory);
        }

        void Button_mp6x_OutputLevelAdd_Click(object sender, System.EventArgs e)
        {
            Button_mp6x_OutputLevelAddEventWithEnd(sender, true);
        }

        
        /// <summary>
        /// Steps a row's gain by 0.1 from a +/- button. For example, tag "5S" with a stored gain of
        /// 3.0 gives 2.9 for row 5's real channel, and a gain already at the max stays there on
        /// further plus steps.
        /// </summary>
        void Button_mp6x_OutputLevelAddEventWithEnd(object sender,bool mouseEnd) 
        {
            ButtonM bm = (ButtonM)sender;
            string OnlyShowTagStr = bm.Tag.ToString();
            // The Tag must be exactly one row digit plus one letter; any other length is ignored.
            if (OnlyShowTagStr.Length != 2)
                return;
            int OnlyShowTagIndex = Convert.ToInt32(OnlyShowTagStr[0].ToString());
            int RealTagIndex = Func_ShowPath2RealPath(OnlyShowTagIndex);
            if (mouseEnd)
                textBoxOutLevel[OnlyShowTagIndex].Focus();
            // The step starts from the stored gain of the real channel, not from the text box, so
            // repeated steps cannot drift from the stored value.
            double newValue = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, RealTagIndex].mGain;
            if (OnlyShowTagStr[1] == 'A')
            {
                // Each step is 0.1 and is clamped to the gain range.
                newValue += 0.1;
            }
            else
            {
                newValue -= 0.1;
            }
            if (newValue > DP12_Param.DP12_OutputGainTrackMax)
                newValue = DP12_Param.DP12_OutputGainTrackMax;
            else if (newValue < DP12_Param.DP12_OutputGainTrackMin)
                newValue = DP12_Param.DP12_OutputGainTrackMin;
            // This runs before the new gain is written, so the row is selected (and its focus
            // moved) before it is updated.
            Func_MP6XCheckAndChangeOutPathAndPassBandAndEq(OnlyShowTagIndex);
            // The text box, the stored setting and the bar all get the same clamped value.
            textBoxOutLevel[OnlyShowTagIndex].GainValue = newValue;
            mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, RealTagIndex].mGain = newValue;
            lbvVolume[OnlyShowTagIndex].SetCurrentValue(DP12_Param.DP12_OutputGainTrackMin, newValue);
            Func_MP6XCopyOutLevelToLinkPairAndShow(OnlyShowTagIndex);
            if (mMP6XSetData.mOutVolumeGroup[RealTagIndex])
                Func_MP6XGroupVolumeShow(0, true);
            // During a long press only the screen is updated; the device is sent the gain once the
            // mouse is released.
            if (mouseEnd) 
                DspSendOutputConfigData(mDP12SetData.mMemory);
        }

        /// <summary>
        /// A click in a gain text box selects its row; tags other than one character are ignored.
        /// </summary>
        void TextBoxMp6xLevel_Click(object sender, EventArgs e)
        {
            TextBoxFluxGainLevel gainBox = (TextBoxFluxGainLevel)sender;
            string tag = gainBox.Tag.ToString();
            if (tag.Length != 1)
                return;
            int index = Convert.ToInt32(tag);
            Func_MP6XCheckAndChangeOutPathAndPassBandAndEq(index);
        }

        /// <summary>
        /// Works over stored channels 0–7 directly, without the display-to-real mapping used
        /// elsewhere.
        /// </summary>
        void Func_MP6xCalcAllOutputPercent()
        {
            int percentVal;

            for (int i = 0; i < 8; i++)
            {
                // Percent of the gain range, clamped to 0–100; e.g. a gain at the midpoint gives
                // 50.
                percentVal = (int)((mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, i].mGain - DP12_Param.DP12_OutputGainTrackMin) * 100 / (DP12_Param.DP12_OutputGainTrackMax - DP12_Param.DP12_OutputGainTrackMin));
                if (percentVal < 0)
                    percentVal = 0;
                else if (percentVal > 100)
                    percentVal = 100;
            }
        }

        /// <summary>
        /// Fills each text box from the stored gain of its mapped channel; only the text boxes are
        /// refreshed here, and the bars are left unchanged.
        /// </summary>
        void Func_MP6XCalcAllOutputDB()
        {
            for (int i = 0; i < 8; i++)
            {
                // Each display row shows the gain of its mapped real channel.
                textBoxOutLevel[i].GainValue = mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, Func_ShowPath2RealPath(i)].mGain;
            }
        }


        #endregion
    }
}

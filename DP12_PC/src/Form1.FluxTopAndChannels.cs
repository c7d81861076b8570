/*
 * Builds and updates the Flux layout of the main form: a main panel, a hidden mixer panel of the
 * same size, the top bar, the channel-pair selector, the Left/Right/Sub/Group selector and the
 * filter type combo boxes. Flux_FormShown creates every section in a fixed order and then calls
 * Flux_FormMainRefresh, which redraws all sections from shared state in mMP6XSetData, mFluxSetData
 * and mDP12SetData. The selected output channel is stored as mPath8And16Base (0 or 8) plus twice
 * the index of the selected pair button, and the display logic reverses that sum. When a USB
 * device is open, mProductDetailGot decides which controls are enabled or visible. Otherwise every
 * control is shown and enabled.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CydeVik;
using LibUsbDotNet;
using DP12_PC.Properties;

namespace DP12_PC
{
    public partial class Form1 : Form
    {
        #region //******************************~~~~~~~~~FLUX FORM1创建~~~~~~~~~~~****************************

        #region //***                                         //******界面创建
        /// <summary>
        /// Returns without changing anything while usbIntr is null. With a device open, each
        /// control follows one bit of mProductInputSource. With no device open, every source, row
        /// and text box is enabled.
        /// </summary>
        private void Flux_Mix_SourceShowOrHide()
        {
            if (usbIntr == null) return;
            if (usbIntr.CheckUsbOpened())
            {
                // Bit 0x01 drives source button 0 and bit 0x02 drives source button 1.
                if ((mProductDetailGot.mProductInputSource & 0x01) == 0x01)
                    button_Flux_Mix_Source[0].Enabled = true;
                else
                    button_Flux_Mix_Source[0].Enabled = false;
                if ((mProductDetailGot.mProductInputSource & 0x02) == 0x02)
                    button_Flux_Mix_Source[1].Enabled = true;
                else
                    button_Flux_Mix_Source[1].Enabled = false;

                // Source button 2 is enabled when at least one of the four rows is enabled. For
                // example, a mask of 0x14 enables rows 0 and 2, so button 2 is enabled. A mask of
                // 0x03 enables no row, so button 2 is disabled.
                bool isSourceEnable = false;
                for (int i = 0; i < 4; i++)
                {
                    bool isEnabled = true;
                    // Rows 0 to 3 map to bits 0x04, 0x08, 0x10 and 0x20. Each test checks a single
                    // bit, so the "== bit" and "> 0" forms give the same result.
                    if (i == 0) isEnabled = (mProductDetailGot.mProductInputSource & 0x04) == 0x04;
                    else if (1 == i) isEnabled = (mProductDetailGot.mProductInputSource & 0x08) == 0x08;
                    else if (2 == i) isEnabled = (mProductDetailGot.mProductInputSource & 0x10) > 0x00;
                    else isEnabled = (mProductDetailGot.mProductInputSource & 0x20) > 0x00;

                    button_Flux_MixAuxOptBtSelect[i].Enabled = isEnabled;

                    // Each row has 8 entries, and each entry has two text boxes. All of them
                    // follow the row's enabled state.
                    for (int j = 0; j < 8; j++)
                    {
                        textBoxFluxAuxOptBtMix[i, j, 0].SetEnable = isEnabled;
                        textBoxFluxAuxOptBtMix[i, j, 1].SetEnable = isEnabled;
                    }

                    if (isEnabled)
                    {
                        isSourceEnable = true;
                    }
                }

                button_Flux_Mix_Source[2].Enabled = isSourceEnable;
            }
            else
            {
                // With no device open, all three source buttons and all four rows are enabled, so
                // the whole mixer can be edited offline.
                for (int i = 0; i < 3; i++) button_Flux_Mix_Source[i].Enabled = true;

                for (int i = 0; i < 4; i++)
                {
                    button_Flux_MixAuxOptBtSelect[i].Enabled = true;
                    for (int j = 0; j < 8; j++)
                    {
                        textBoxFluxAuxOptBtMix[i, j, 0].SetEnable = true;
                        textBoxFluxAuxOptBtMix[i, j, 1].SetEnable = true;
                    }
                }
            }
        }
        /// <summary>
        /// The order matters. The main panel must exist before any later step adds controls to
        /// picFlux_MainPannel. The refresh must come last because it reads and writes the controls
        /// created by the earlier steps.
        /// </summary>
        private void Flux_FormShown()
        {
            Flux_NewItemMainPannel();
            Flux_BackGroudNew();
            Flux_TopItemShowVisibleAndNewItem();
            Flux_ChannelNewItem();
            Flux_HighLowPassNewItem();
            Flux_Eq_NewItem();
            Flux_GainAnd180_NewItem();
            Flux_Delay_NewItem();
            FLux_MainVolume_NewItem();
            Flux_Mix_NewItemAll();
            Flux_FormMainRefresh();
        }
        /// <summary>
        /// Redraws every section from the current state. Channel and bank changes call it so that
        /// labels, selection, EQ, gain, delay, filters and volume all follow mOutputChannel.
        /// </summary>
        private void Flux_FormMainRefresh()
        {
            Flux_ChannelShowStringByChNumber();
            Flux_ChannelShowSlectedStatus();
            Flux_RefreshGroupVolumeShow();
            Flux_EqAllShowRefresh();
            Flux_GainRevert_AllShowRefresh();
            Flux_Delay_AllShowRefresh();
            Flux_HighLowPass_Refresh();
            Flux_MainVolumeStatusRefresh();
        }
        private void Flux_BackGroudNew()
        {
            this.BackgroundImage = Resources.Flux_Back;
        }
        /// <summary>
        /// Each panel is created only once, guarded by its null check. Both panels share the same
        /// size and position, and only the visibility flag set by Button_flux_main_mix_Click
        /// decides which one shows. The mixer panel gets no background image here.
        /// </summary>
        private void Flux_NewItemMainPannel()
        {
            if (picFlux_MainPannel == null)
            {
                picFlux_MainPannel = new Panel()
                {
                    Size = new Size(MP6X_Param.Flux_MainPanelWidth, MP6X_Param.Flux_MainPanelHigh),
                    Location = new Point(MP6X_Param.Flux_MainPanelPos[0], MP6X_Param.Flux_MainPanelPos[1]),
                    BackColor = MP6X_Param.Flux_MainBackColor
                };
                this.Controls.Add(picFlux_MainPannel);
                picFlux_MainPannel.BackgroundImage = Resources.Flux_MainBack;
                picFlux_MainPannel.BackgroundImageLayout = ImageLayout.Stretch;
                picFlux_MainPannel.Parent = this;
            }
            if (picFlux_MixPannel == null)
            {
                picFlux_MixPannel = new Panel()
                {
                    Size = new Size(MP6X_Param.Flux_MainPanelWidth, MP6X_Param.Flux_MainPanelHigh),
                    Location = new Point(MP6X_Param.Flux_MainPanelPos[0], MP6X_Param.Flux_MainPanelPos[1]),
                    BackColor = MP6X_Param.Flux_MainBackColor
                };
                this.Controls.Add(picFlux_MixPannel);
                picFlux_MixPannel.BackgroundImageLayout = ImageLayout.Stretch;
                picFlux_MixPannel.Visible = false;
            } 
        }
        #region //**************************Top button and cpmbox
        private void Flux_TopItemShowVisibleAndNewItem()
        {
            Flux_TopItem_HasSetPosAndSize();
            Flux_TopItem_New();
        }
        /// <summary>
        /// Places the top-row controls at fixed pixel positions, left to right: File at x 15, USB
        /// status at 584, logo at 783 and version label at 960. The buttons added in
        /// Flux_TopItem_New sit between File and the USB status.
        /// </summary>
        private void Flux_TopItem_HasSetPosAndSize()
        {
            button_FileMenu.Parent = this;
            button_FileMenu.Visible = true;
            button_FileMenu.BackColor = Color.Transparent;
            button_FileMenu.ImageSelected = button_FileMenu.ImageNotSelected = Resources.Flux_TopButtonUnClicked;
            button_FileMenu.ImageClickDown = Resources.Flux_TopButtonClicked;
            button_FileMenu.UnselectTextColor = MP6X_Param.Flux_LabelColor;
            button_FileMenu.SelectTextColor = MP6X_Param.Flux_YellowColor;
            button_FileMenu.ClickedDownTextColor = MP6X_Param.Flux_YellowColor;
            button_FileMenu.TextButton = "File";
            button_FileMenu.Font = Dp12_NewFont(MP6X_Param.MP6X_TopLabelSize);
            button_FileMenu.Size = new Size(84, 24);
            button_FileMenu.Location = new Point(15, 8);
            // Run this method only once, since each call attaches another Click handler.
            button_FileMenu.Click += Button_FileMenu_Click;
            this.Controls.Add(button_FileMenu);
            usbShow.Size = new Size(182, 24);
            usbShow.Location = new Point(584, 8);
            usbShow.BackImage = Resources.MP6X_UsbBack;
            usbShow.MaskImage = Resources.MP6X_UsbMask;
            // The USB status control takes its offline, reading, firmware and upgrade texts from
            // the language table, so they follow the chosen language.
            usbShow.StrOffLine = tableLang["dsp_offline_status"].ToString();
            usbShow.StrReading = tableLang["dsp_reading"].ToString();
            usbShow.StrFirmwareLable = tableLang["dsp_firmware_version"].ToString();
            usbShow.StrUpgradeMode = tableLang["dsp_upgrade_mode"].ToString();
            usbShow.Click += Button_USB_Click;
            this.Controls.Add(usbShow);

            pictureBox_logo.BackColor = Color.Transparent;
            pictureBox_logo.BackgroundImageLayout = ImageLayout.Stretch;
            pictureBox_logo.BackgroundImage = Resources.Flux_logo;
            pictureBox_logo.Size = new Size(168, 24);
            pictureBox_logo.Location = new Point(783, 5);
            this.Controls.Add(pictureBox_logo);

            lb_soft_version.BackColor = Color.Transparent;
            lb_soft_version.Size = new Size(68, 15);
            lb_soft_version.Location = new Point(960, 20);
            lb_soft_version.ForeColor = MP6X_Param.MP6X_LabelColor;
            lb_soft_version.Text = mDifferentUi.mProductVersion;
            this.Controls.Add(lb_soft_version);
        }
        /// <summary>
        /// Adds the Presets (x 102), Reset (x 187), Mixer (x 318) and Frequency Chart (x 407)
        /// buttons. All four are 24 pixels high and sit on the same row as File.
        /// </summary>
        private void Flux_TopItem_New()
        {
            button_flux_presets.Parent = this;
            button_flux_presets.BackColor = Color.Transparent;
            button_flux_presets.ImageSelected = button_flux_presets.ImageNotSelected = Resources.Flux_TopButtonUnClicked;
            button_flux_presets.ImageClickDown = Resources.Flux_TopButtonClicked;
            button_flux_presets.UnselectTextColor = MP6X_Param.Flux_LabelColor;
            button_flux_presets.SelectTextColor = MP6X_Param.Flux_YellowColor;
            button_flux_presets.ClickedDownTextColor = MP6X_Param.Flux_YellowColor;
            button_flux_presets.Font = Dp12_NewFont(MP6X_Param.MP6X_TopLabelSize);
            button_flux_presets.Size = new Size(84, 24);
            button_flux_presets.Location = new Point(102, 8);
            button_flux_presets.TextButton = "Presets";
            button_flux_presets.Click += Flux_Button_presets_Click;
            this.Controls.Add(button_flux_presets);

            // The preset menu's anchor sits 2 pixels right of and 26 pixels below the Presets
            // button, which gives (104, 34) for the button at (102, 8). Flux_Button_presets_Click
            // opens the menu at this point.
            FluxLocCopyTo.X = button_flux_presets.Location.X + 2;
            FluxLocCopyTo.Y = button_flux_presets.Location.Y + 26;
            Flux_CopyToNewItem();

            button_flux_reset.Parent = this;
            button_flux_reset.BackColor = Color.Transparent;
            button_flux_reset.ImageSelected = button_flux_reset.ImageNotSelected = Resources.Flux_TopButtonUnClicked;
            button_flux_reset.ImageClickDown = Resources.Flux_TopButtonClicked;
            button_flux_reset.UnselectTextColor = MP6X_Param.Flux_LabelColor;
            button_flux_reset.SelectTextColor = MP6X_Param.Flux_YellowColor;
            button_flux_reset.ClickedDownTextColor = MP6X_Param.Flux_YellowColor;
            button_flux_reset.Font = Dp12_NewFont(MP6X_Param.MP6X_TopLabelSize);
            button_flux_reset.Size = new Size(84, 24);
            button_flux_reset.Location = new Point(187, 8);
            button_flux_reset.TextButton = "Reset";
            button_flux_reset.Click += Flux_Button_reset_Click;
            this.Controls.Add(button_flux_reset);

            button_flux_main_mix.Parent = this;
            button_flux_main_mix.BackColor = Color.Transparent;
            // Both image states use the clicked image and both text colours are yellow, so this
            // button always looks active. Only its text changes, between "Mixer" and "Main".
            button_flux_main_mix.ImageNotSelected = Resources.Flux_TopButtonClicked;
            button_flux_main_mix.ImageSelected = Resources.Flux_TopButtonClicked;
            button_flux_main_mix.UnselectTextColor = MP6X_Param.Flux_YellowColor;
            button_flux_main_mix.SelectTextColor = MP6X_Param.Flux_YellowColor;
            button_flux_main_mix.Font = Dp12_NewFont(MP6X_Param.MP6X_TopLabelSize);
            button_flux_main_mix.Size = new Size(84, 24);
            button_flux_main_mix.Location = new Point(318, 8);
            button_flux_main_mix.TextButton = "Mixer";
            button_flux_main_mix.Click += Button_flux_main_mix_Click;
            this.Controls.Add(button_flux_main_mix);

            button_flux_frequencyChart.Parent = this;
            button_flux_frequencyChart.BackColor = Color.Transparent;
            button_flux_frequencyChart.ImageSelected = button_flux_frequencyChart.ImageNotSelected = Resources.Flux_frequencychart_Gray;
            button_flux_frequencyChart.ImageClickDown = Resources.Flux_frequencychart_Dark;
            button_flux_frequencyChart.UnselectTextColor = MP6X_Param.Flux_LabelColor;
            button_flux_frequencyChart.SelectTextColor = MP6X_Param.Flux_YellowColor;
            button_flux_frequencyChart.ClickedDownTextColor = MP6X_Param.Flux_YellowColor;
            button_flux_frequencyChart.Font = Dp12_NewFont(MP6X_Param.MP6X_TopLabelSize);
            button_flux_frequencyChart.Size = new Size(144, 24);
            button_flux_frequencyChart.Location = new Point(407, 8);
            button_flux_frequencyChart.TextButton = "Frequency Chart";
            button_flux_frequencyChart.Click += Flux_Button_frequencyChart_Click;
            this.Controls.Add(button_flux_frequencyChart);
        }
        /// <summary>
        /// Calls FuncReFactory from the Reset button.
        /// </summary>
        private void Flux_Button_reset_Click(object sender, EventArgs e)
        {
            FuncReFactory();
        }
        /// <summary>
        /// Opens the chart as a modal dialog. For each of the 16 paths it copies the output set
        /// from the current memory slot and eight pass-band sets. The pass-band index is j * 2 + k,
        /// so j = 2, k = 1 lands at 5. The EQ view is drawn once all data is in.
        /// </summary>
        private void Flux_Button_frequencyChart_Click(object sender, EventArgs e)
        {
            Form_Flux_AmpFreq form_Flux_AmpFreq = new Form_Flux_AmpFreq();
            form_Flux_AmpFreq.Font = this.Font;
            form_Flux_AmpFreq.Size = new Size(1024, 480);
            form_Flux_AmpFreq.CreateNewItem();
            form_Flux_AmpFreq.Flux_SetEqViewPathSelected(mFluxSetData.bEqViewSelectedPath);
            for (int i = 0; i < 16; i++)
            {
                form_Flux_AmpFreq.Flux_EqView_CopyOutputSet(mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, i], i);
                for(int j = 0; j < 4; j++)
                {
                    for(int k = 0; k < 2; k++) form_Flux_AmpFreq.Flux_EqView_CopyHLPSSet(mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, i].mHlps[j, k], i, j * 2 + k);
                } 
            }
            form_Flux_AmpFreq.MP6X_EqView_RefreshEachCh();

            form_Flux_AmpFreq.BackgroundImage = Resources.Flux_AmpFreqBack;
            form_Flux_AmpFreq.StartPosition = FormStartPosition.CenterScreen;
            form_Flux_AmpFreq.DragHeight = 30;
            // ShowDialog blocks until the chart closes, so the read-back below sees the user's
            // final path selection.
            form_Flux_AmpFreq.ShowDialog();

            for(int i = 0; i < 16; i++)
            {
                // The path selection is copied back, so the same paths are selected the next time
                // the chart opens.
                mFluxSetData.bEqViewSelectedPath[i] = form_Flux_AmpFreq.button_Path[i].selected;//传入传出
            }          
        }
        private void Flux_Button_presets_Click(object sender, EventArgs e)
        {
            // Rebuilds the memory list before each popup, so the menu matches the current state.
            Flux_ChangeCopyToComboBoxList();
            Func_contextMenuShow(FluxContextMenuStripSelectMem, FluxLocCopyTo, 100);
        }

        /// <summary>
        /// The flag is read before it is flipped. True shows the mixer panel and relabels the
        /// button "Main", and false switches back. So true means the main panel was showing when
        /// the click arrived.
        /// </summary>
        private void Button_flux_main_mix_Click(object sender, EventArgs e)
        {
            if (mFluxSetData.bMainOrMix)
            {
                picFlux_MainPannel.Visible = false;
                picFlux_MixPannel.Visible = true;
                button_flux_main_mix.TextButton = "Main";
            }
            else
            {
                button_flux_main_mix.TextButton = "Mixer";
                picFlux_MainPannel.Visible = true;
                picFlux_MixPannel.Visible = false;
            }
            mFluxSetData.bMainOrMix = !mFluxSetData.bMainOrMix;
        }
        #endregion
        private void Flux_ChannelNewItem()
        {
            Flux_Channel_NewItem1_8And9_16();
            Flux_Channel_NewButtonChannelSelect();
        }
        /// <summary>
        /// Creates two arrow buttons, left at x 20 and right at x 970, tagged "0" and "1". The
        /// right arrow starts selected, which matches bank base 0.
        /// </summary>
        private void Flux_Channel_NewItem1_8And9_16()
        {
            int[,] loc = new int[,] { { 20, 5 }, { 970, 5 } };
            for (int i = 0; i < 2; i++)
            {
                button_flux_1_8_9_16[i] = new ButtonM();
                button_flux_1_8_9_16[i].Size = new Size(18, 21);
                button_flux_1_8_9_16[i].Location = new Point(loc[i, 0], loc[i, 1]);
                button_flux_1_8_9_16[i].ImageNotSelected = i == 0 ? Resources.Flux_LeftArrowGray : Resources.Flux_RightArrowGray;
                button_flux_1_8_9_16[i].ImageSelected = i == 0 ? Resources.Flux_LeftArrowGreen : Resources.Flux_RightArrowGreen;
                button_flux_1_8_9_16[i].Tag = i.ToString();
                button_flux_1_8_9_16[i].Click += new System.EventHandler(this.Flux_Button1_8_9_16Select_Click);
                picFlux_MainPannel.Controls.Add(button_flux_1_8_9_16[i]);
            }
            button_flux_1_8_9_16[1].selected = true;
        }
        private void Flux_Channel_NewButtonChannelSelect()
        {
            int[,] xy = new int[,] { { 60, 0 }, { 280, 0 }, { 500, 0 }, { 720, 0 } };
            for (int i = 0; i < 4; i++)
            {
                button_flux_channel[i] = new ButtonM();
                button_flux_channel[i].Size = new Size(220, 30);
                button_flux_channel[i].Location = new Point(xy[i, 0], xy[i, 1]);
                button_flux_channel[i].ImageNotSelected = Resources.Flux_Ch_UnClicked;
                button_flux_channel[i].ImageSelected = Resources.Flux_Ch_Clicked;
                button_flux_channel[i].Font = Dp12_NewFontBold(MP6X_Param.MP6X_MainSwitchSize);
                button_flux_channel[i].UnselectTextColor = MP6X_Param.Flux_LabelColor;
                button_flux_channel[i].SelectTextColor = MP6X_Param.Flux_YellowColor;
                button_flux_channel[i].Tag = i.ToString();
                button_flux_channel[i].Click += new System.EventHandler(this.Flux_Button_Channel_Click);
                picFlux_MainPannel.Controls.Add(button_flux_channel[i]);
            }
            Flux_ChannelShowStringByChNumber();
            Flux_ChannelShowSlectedStatus();
        }
        /// <summary>
        /// Acts only while the clicked arrow is selected. With base 0 the right arrow (tag 1) is
        /// the selected one, so clicking it moves to base 8, and clicking the left arrow does
        /// nothing. The reverse holds for base 8.
        /// </summary>
        private void Flux_Button1_8_9_16Select_Click(object sender, EventArgs e)
        {
            ButtonM bt = (ButtonM)sender;
            if (!bt.selected) return;
            int path = Convert.ToInt32(bt.Tag.ToString());
            if (path == 0) mMP6XSetData.mPath8And16Base = 0;
            else mMP6XSetData.mPath8And16Base = 8;

            Flux_Path8And16Base_ChangeMainPannel();
        }
        /// <summary>
        /// The channel must be recomputed before the refresh. The refresh resets the pair buttons
        /// from mOutputChannel, so this ordering keeps the same pair position in the new bank.
        /// </summary>
        private void Flux_Path8And16Base_ChangeMainPannel()
        {
            // 先计算base变了后的CH
            mMP6XSetData.mOutputChannel = Flux_GetChannelWhenBaseChanged();
            // The arrow that leads to the other bank is lit. With base 8 the left arrow is
            // selected.
            button_flux_1_8_9_16[0].selected = mMP6XSetData.mPath8And16Base == 0 ? false : true;
            button_flux_1_8_9_16[1].selected = mMP6XSetData.mPath8And16Base != 0 ? false : true;
            Flux_FormMainRefresh();
        }
        /// <summary>
        /// Takes the first selected pair button, or 0 if none is selected, and returns base + 2 ×
        /// index. For example, the third pair (index 2) with base 8 gives 12, which is labelled
        /// "Channel 13 + 14".
        /// </summary>
        private int Flux_GetChannelWhenBaseChanged()
        {
            int i = 0;
            for (int t = 0; t < 4; t++)
            {
                if (button_flux_channel[t].selected)
                {
                    i = t;
                    break;
                }
            }
            return (mMP6XSetData.mPath8And16Base + i * 2);
        }
        /// <summary>
        /// The tag gives the pair index 0 to 3. For example, base 0 with pair 3 gives channel 6,
        /// the pair "Channel 7 + 8".
        /// </summary>
        private void Flux_Button_Channel_Click(object sender, EventArgs e)
        {
            ButtonM bt = (ButtonM)sender;
            int m = Convert.ToInt32(bt.Tag.ToString());//4个选择通道中的哪个
            mMP6XSetData.mOutputChannel = mMP6XSetData.mPath8And16Base + m * 2;

            Flux_FormMainRefresh();
        }
        /// <summary>
        /// Sets the pair labels for the current bank and selects the arrow toward the other bank.
        /// With a device open, the number of visible pair buttons is the converted path count
        /// halved. In bank 1–8 that count is capped at 8 once the device reports at least 8 paths.
        /// For example, a converted count of 6 gives 3, so the fourth pair button hides.
        /// </summary>
        private void Flux_ChannelShowStringByChNumber()
        {
            string[] str1 = new string[] { "Channel 1 + 2", "Channel 3 + 4", "Channel 5 + 6", "Channel 7 + 8" };
            string[] str2 = new string[] { "Channel 9 + 10", "Channel 11 + 12", "Channel 13 + 14", "Channel 15 + 16" };
            if (mMP6XSetData.mPath8And16Base == 0)
            {
                for (int i = 0; i < 4; i++) button_flux_channel[i].TextButton = str1[i];
                button_flux_1_8_9_16[0].selected = false;
                button_flux_1_8_9_16[1].selected = true;
            }
            else
            {
                for (int i = 0; i < 4; i++) button_flux_channel[i].TextButton = str2[i];
                button_flux_1_8_9_16[0].selected = true;
                button_flux_1_8_9_16[1].selected = false;
            }

            if (usbIntr == null) return;
            if (usbIntr.CheckUsbOpened())
            {
                int showPath = Func_RealPath2ShowPath(mProductDetailGot.mProductOutPathCount);
                if (mProductDetailGot.mProductOutPathCount >= 8 && mMP6XSetData.mPath8And16Base == 0) showPath = 8;
                // In bank 9–16 no cap applies. A converted count of 12 gives 6, and all four
                // buttons stay visible because every index is below 6.
                showPath /= 2;
                for (int i = 0; i < 4; i++)
                {
                    bool visible = i < showPath ? true : false;
                    button_flux_channel[i].Visible = visible;
                }

                // Devices with 8 or fewer output paths have only one bank, so both arrows are
                // hidden.
                if (mProductDetailGot.mProductOutPathCount <= 8)
                {
                    button_flux_1_8_9_16[0].Visible = false;
                    button_flux_1_8_9_16[1].Visible = false;
                }
            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    button_flux_channel[i].Visible = true;
                }
                button_flux_1_8_9_16[0].Visible = true;
                button_flux_1_8_9_16[1].Visible = true;
            }
        }
        /// <summary>
        /// Reverses the channel formula. Subtract 8 for the second bank, then halve. For example,
        /// channel 13 becomes 5, then 2, so only the third pair button is selected.
        /// </summary>
        private void Flux_ChannelShowSlectedStatus()
        {
            int i = mMP6XSetData.mOutputChannel;
            if (i >= 8) i = i - 8;
            i = i / 2;
            for (int t = 0; t < 4; t++)
            {
                if (t == i) button_flux_channel[t].selected = true;
                else button_flux_channel[t].selected = false;
            }
        }
        private void Flux_HighLowPassNewItem()
        {
            Flux_HighLowPass_NewItemLeftRightSubButton();
            Flux_HighLowPass_NewFilterType();
            Flux_HighLowPass_NewFilterSlopeComboBox();
            Flux_HighLowPass_NewItemFreqTextBox();
            Flux_HighLowPass_NewItemGainTextBox();
            Flux_HighLowPass_NewItemQTextBox();
        }
        /// <summary>
        /// Creates four round buttons stacked at a fixed x offset, with y offsets -15, 20, 58 and
        /// 98 from the filter row start. Indexes 0 to 2 form a radio group, index 3 is handled
        /// separately, and Left starts selected.
        /// </summary>
        private void Flux_HighLowPass_NewItemLeftRightSubButton()
        {
            // Left     Right     Sub     Group Vol
            int[] y = new int[] { -15, 20, 58, 98 };
            int x = 458;
            for (int i = 0; i < 4; i++)
            {
                button_flux_leftRightSub[i] = new ButtonM();
                button_flux_leftRightSub[i].Visible = true;
                button_flux_leftRightSub[i].BackColor = Color.Transparent;
                button_flux_leftRightSub[i].ImageNotSelected = Resources.Flux_BigCircle_Gray;
                button_flux_leftRightSub[i].ImageSelected = Resources.Flux_BigCircle_Green;
                button_flux_leftRightSub[i].Size = new Size(16, 16);
                button_flux_leftRightSub[i].Location = new Point(MP6X_Param.Flux_HiLowFilterStartX[0] + x, MP6X_Param.Flux_FilterStartY + y[i]);
                button_flux_leftRightSub[i].Tag = i.ToString();
                button_flux_leftRightSub[i].Click += new System.EventHandler(this.Flux_ButtonLefRightSub_Click);
                picFlux_MainPannel.Controls.Add(button_flux_leftRightSub[i]);
            }
            button_flux_leftRightSub[0].selected = true;
        }
        private void Flux_ButtonLefRightSub_Click(object sender, EventArgs e)
        {
            ButtonM bt = (ButtonM)sender;
            // Indexes 0 to 2 behave as a radio group. Index 3 opens group volume without changing
            // the other three.
            int n = Convert.ToInt32(bt.Tag.ToString());//0:Left    1:Right  2:Sub    3:Group Vol

            if (n < 3)// lef right sub
            {
                // tmp records which of the three was selected before this click, or 0 if none was.
                int tmp = 0;
                for (int i = 0; i < 3; i++)
                {
                    if (button_flux_leftRightSub[i].selected)
                    {
                        tmp = i;
                        break;
                    }
                }
                for (int i = 0; i < 3; i++)
                {
                    if (i == n) button_flux_leftRightSub[i].selected = true;
                    else button_flux_leftRightSub[i].selected = false;
                    // flux_LeftRightBothIndex receives the clicked index. It gets the same value
                    // on every pass of this loop.
                    flux_LeftRightBothIndex = n;
                }

                // Once the loop has run, the clicked button is always selected, so this branch
                // runs exactly when Sub is clicked. Moving to Sub from Left or Right copies all
                // eight filter sets of the previous side onto the other side. For example, Left to
                // Sub overwrites Right's filters with Left's and sends Right's pass-band
                // configuration to the device.
                if (2 == n && button_flux_leftRightSub[n].selected)
                {
                    if (n != tmp)
                    {
                        int src = Flux_GetRealChannelNumber(tmp);

                        int dst = 1;
                        if (tmp == 0) dst = 1;
                        else dst = 0;
                        dst = Flux_GetRealChannelNumber(dst);
                        for (int i = 0; i < 4; i++)
                        {
                            for (int j = 0; j < 2; j++)
                            {
                                mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, dst].mHlps[i, j].CopyFrom
                                    (mFluxSetData.mFluxOutputSet[mDP12SetData.mMemory, src].mHlps[i, j]);
                                // The send is inside the copy loops, so the destination path's
                                // pass-band data is sent after each of the eight copies.
                                DspSendFlux_PassBandOfOnePathConfigData(mDP12SetData.mMemory, dst);
                            }
                        }
                    }
                }
                else
                {
                    // Choosing Left or Right, or clicking Sub again while it is already selected,
                    // only redraws the filter section. The Sub branch above does not redraw it.
                    Flux_HighLowPass_Refresh();
                }
                Flux_RefreshGroupVolumeShow();
            }
            else if (3 == n)
            {
                Flux_GroupVolumeSelected();
            }
        }
        /// <summary>
        /// Builds seven filter type names from the language table. The shared context menu uses
        /// tags "0" to "6", and each combo lists the same names.
        /// </summary>
        private void Flux_HighLowPass_NewFilterType()
        {
            string[] str = { tableLang["flux_crossover_flat"].ToString(),
                tableLang["flux_crossover_butterworth"].ToString(),
                tableLang["flux_crossover_variable"].ToString(),
                tableLang["flux_crossover_highshelf"].ToString(),
                tableLang["flux_crossover_lowshelf"].ToString(),
                tableLang["flux_crossover_allpass"].ToString(),
                tableLang["flux_crossover_notch"].ToString()
            };

            contextMenuStripFluxFilterType.Size = new Size(MP6X_Param.Flux_ComboBoxWidth_FilterType, 160);
            contextMenuStripFluxFilterType.BackColor = MP6X_Param.Flux_ComboxBackColor;
            for (int i = 0; i < str.Length; i++)
            {
                ToolStripMenuItem tsmi = new ToolStripMenuItem(str[i]);
                tsmi.Tag = i.ToString();
                tsmi.Click += new System.EventHandler(this.Flux_Combox_ContextMenu_FilterType_Tsmi_Click);
                contextMenuStripFluxFilterType.Items.Add(tsmi);
            }

            // Creates four rows of two combos each. Column j takes its x from
            // Flux_HiLowFilterStartX[j], and each row steps down by Flux_FilterInterY.
            for (int i = 0; i < 4; i++)//LowPass High HighPass 2个cb一组
            {
                for (int j = 0; j < 2; j++)
                {
                    cbFluxFreqType[i, j] = new ComboBoxNew();
                    cbFluxFreqType[i, j].BackColor = MP6X_Param.Flux_ComboxBackColor;
                    cbFluxFreqType[i, j].ForeColor = MP6X_Param.MP6X_LabelColor;
                    cbFluxFreqType[i, j].Font = Dp12_NewFont(MP6X_Param.MP6X_TextBoxFontSize);
                    cbFluxFreqType[i, j].SetComboBoxItem(str);
                    cbFluxFreqType[i, j].Size = new Size(MP6X_Param.Flux_ComboBoxWidth_FilterType, MP6X_Param.Flux_ComboBoxHigh);
                    cbFluxFreqType[i, j].SetBackImage(Resources.Flux_filter_back);
                    cbFluxFreqType[i, j].SetArrowImage(Resources.Flux_filter_typeArrow, 20, 19, 92, 0);
                    cbFluxFreqType[i, j].Location = new Point(MP6X_Param.Flux_HiLowFilterStartX[j], MP6X_Param.Flux_FilterStartY + i * MP6X_Param.Flux_FilterInterY);
                    cbFluxFreqType[i, j].ComboDropDownEvent += new ComboBoxNew.ComboDropDown(CbFluxFreqType_ComboDropDownEvent);
                    // The tag is the row digit followed by the column digit. For example, row 2,
                    // column 1 gives "21". Single digits are enough because both indexes stay
                    // below 10.
                    string s = i.ToString() + j.ToString();
                    cbFluxFreqType[i, j].Tag = s;
                    // Stores the combo's position converted to form coordinates, 22 pixels below
                    // its top edge, as a per-combo point.
                    locFluxFilter[i, j] = new Point(cbFluxFreqType[i, j].Location.X + MP6X_Param.Flux_MainPanelPos[0],
                         cbFluxFreqType[i, j].Location.Y + MP6X_Param.Flux_MainPanelPos[1] + 20 + 2);
                    picFlux_MainPannel.Controls.Add(cbFluxFreqType[i, j]);
                    // Each combo starts on the first filter type (index 0).
                    cbFluxFreqType[i, j].SelectedIndex = 0;
                }
            }
        }
        #endregion
        #endregion
    }
}

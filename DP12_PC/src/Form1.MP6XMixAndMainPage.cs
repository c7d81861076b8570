/*
 * Builds and drives the MP6X screens: a top bar with four main tabs, three stacked full-size
 * panels, and the Mix page's Aux/Optical/BT&USB/USB blocks. The Mix page has source buttons, input
 * labels and per-source mix textboxes, and it shows, hides and enables them from the connected
 * product's reported counts and source bitmask. Clicks and edits read a source index from the
 * control's Tag, switch mDP12SetData.mInputSource, update the stored MP6X_InputSet in
 * mMP6XSetData, and send the new configuration to the DSP. MP6X_FormShown must run first, because
 * it creates the panels that later code adds controls to.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LibUsbDotNet;
using CydeVik;
using System.Runtime.InteropServices;

namespace DP12_PC
{
    public partial class Form1 : Form
    {
        //Set Input channel and output channel of each textbox
        private void MP6X_Mix_NewItemAuxOptBtInputLable()
        {
            // Each of the 4 sources gets a block three rows tall. Row 0 holds its select button,
            // and rows 1 and 2 hold the Input1 and Input2 labels. For example, source i=1, input
            // j=0 lands (3+0+1)=4 rows down.
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    lb_mp6x_auxOptBt_inputCh[i, j] = new Label();
                    lb_mp6x_auxOptBt_inputCh[i, j].Font = Dp12_NewFont(MP6X_Param.MP6X_TopLabelSize);
                    lb_mp6x_auxOptBt_inputCh[i, j].ForeColor = MP6X_Param.MP6X_LabelColor;
                    lb_mp6x_auxOptBt_inputCh[i, j].TextAlign = ContentAlignment.MiddleCenter;
                    // The label is 4 px narrower and shorter than its cell. With the +2 offset on
                    // Location, this leaves a 2 px margin on every side.
                    lb_mp6x_auxOptBt_inputCh[i, j].Size = new System.Drawing.Size(MP6X_Param.MP6X_Mix_TopHor_StartX - 4, MP6X_Param.MP6X_Mix_YInter - 4);
                    // FuncMP6XMixRefreshLanguage rebuilds this same text (the localized input
                    // caption plus 1 or 2) when the language changes.
                    lb_mp6x_auxOptBt_inputCh[i, j].Text = tableLang["mp6x_mix_lable_input"].ToString() + (j + 1).ToString();
                    lb_mp6x_auxOptBt_inputCh[i, j].Location = new System.Drawing.Point(2, (3 * i + j + 1) * MP6X_Param.MP6X_Mix_YInter + 2);
                    this.picMP6X_Mix_AuxOptBt.Controls.Add(lb_mp6x_auxOptBt_inputCh[i, j]);
                }
            }


        }
        //创建mix页面的Aux，Optical，USB等选择按钮
        private void MP6X_Mix_NewItemAuxOptBtSelectButton()
        {
            // The array order must match the index mapping in
            // Func_MP6X_MixAuxOptBtChangeSrcByIndex (0 Aux, 1 Optical, 2 BT&USB, 3 USB) and
            // strMixOthers in FuncMP6XMixRefreshLanguage. "Aux" is the one entry not taken from
            // tableLang.
            string[] strBt = new string[] { "Aux", tableLang["source_optic"].ToString(),
                tableLang["source_bt_and_usb"].ToString(), tableLang["source_usb"].ToString() };
            for (int i = 0; i < 4; i++)
            {
                button_mp6x_mixAuxOptBtSelect[i] = new ButtonM();
                button_mp6x_mixAuxOptBtSelect[i].SelectTextColor = button_mp6x_mixAuxOptBtSelect[i].UnselectTextColor
                    = System.Drawing.Color.White;
                button_mp6x_mixAuxOptBtSelect[i].Size = new System.Drawing.Size(60, 24);
                // Puts the button on row 0 of its three-row block, above the two input labels. For
                // example, source 2 sits at 6*YInter+5.
                button_mp6x_mixAuxOptBtSelect[i].Location = new System.Drawing.Point(50, 3 * i * MP6X_Param.MP6X_Mix_YInter + 5);
                button_mp6x_mixAuxOptBtSelect[i].ImageNotSelected = Properties.Resources.MP6X_Source_Notselect;
                button_mp6x_mixAuxOptBtSelect[i].ImageSelected = Properties.Resources.MP6X_Source_Select;
                button_mp6x_mixAuxOptBtSelect[i].TextButton = strBt[i];
                // The index is stored as a string, and Button_mp6x_mixAuxOptBtSelect_Click parses
                // it back to pick the source.
                button_mp6x_mixAuxOptBtSelect[i].Tag = i.ToString();
                button_mp6x_mixAuxOptBtSelect[i].Click += new System.EventHandler(Button_mp6x_mixAuxOptBtSelect_Click);
                picMP6X_Mix_AuxOptBt.Controls.Add(button_mp6x_mixAuxOptBtSelect[i]);
            }
        }
        //mp6x mix页面切换  Aux  Optical   BT&USB   USB   选择按钮的事件
        private void Button_mp6x_mixAuxOptBtSelect_Click(object sender, EventArgs e)
        {
            // The Tag holds "0" to "3", set when the buttons are created.
            int i = Convert.ToInt32(((ButtonM)sender).Tag.ToString());
            // Switching the source also re-highlights the buttons. The run status config is sent
            // afterwards so the DSP gets the new mInputSource.
            Func_MP6X_MixAuxOptBtChangeSrcByIndex(i);
            DspSendRunStatusConfigData();
        }

        //mix页面Aux、Optical等选择的底部输入框改变事件
        private void TextBoxMp6xAuxOptBtMix_ValueEditedEndEvent(object sender, int valueAll)
        {
            // The Tag holds "src,out,in": source block, displayed output column and input row.
            TextBoxMp6xMix textbox = (TextBoxMp6xMix)sender;
            //Src,Out,In
            int fromSrc, outPath, inPath;
            Func_MP6X_GetSrcAndOutAndInChByString(textbox.Tag.ToString(), out fromSrc, out outPath, out inPath);
            // Editing a box that belongs to a source other than the current one makes that source
            // current first.
            Func_MP6X_MixAuxOptBtChangeSrcByIndex(fromSrc);
            // outPath is a displayed index, so it is mapped to the stored path before the 3-D mix
            // array is indexed.
            MP6X_InputSet mix = mMP6XSetData.mMp6xAuxOptBtInputMix[fromSrc,
                Func_ShowPath2RealPath(outPath), inPath];
            // A value of 0 means minus infinity. It disables the entry, zeroes the gain and greys
            // out the textbox. Any other value only changes the gain and leaves mbEnable as it
            // was.
            if (0 == valueAll)  //设置为-无穷大
            {
                mix.mbEnable = false;
                mix.mInputGain = 0;
                textbox.EnableInput = false;
            }
            else
            {
                mix.mInputGain = Func_MP6X_GetInputGainByPercent(valueAll);
            }
            // Sends the mix configuration for mInputSource, which now equals the edited box's
            // source.
            DspSendMixAuxOptBtConfigData(mDP12SetData.mInputSource);
        }
        //mix页面Aux、Optical等选择的底部输入框点击事件
        private void MP6X_MixInputTextBox_AuxOptBt_PictureBoxClickedEvent(object sender)
        {
            // A click on the box's picture toggles that input's enable. It does not change the
            // gain.
            TextBoxMp6xMix textbox = (TextBoxMp6xMix)sender;
            //Src,Out,In
            int fromSrc, outPath, inPath;
            Func_MP6X_GetSrcAndOutAndInChByString(textbox.Tag.ToString(), out fromSrc, out outPath, out inPath);
            Func_MP6X_MixAuxOptBtChangeSrcByIndex(fromSrc);
            MP6X_InputSet mix = mMP6XSetData.mMp6xAuxOptBtInputMix[fromSrc,
                Func_ShowPath2RealPath(outPath), inPath];
            // When the entry is turned back on, the box is refilled from the stored gain, so the
            // earlier level reappears.
            mix.mbEnable = !mix.mbEnable;
            textbox.EnableInput = mix.mbEnable;
            if (mix.mbEnable) textbox.PercentValueAll = Func_MP6X_GetPercentByInputGain(mix.mInputGain);
            DspSendMixAuxOptBtConfigData(mDP12SetData.mInputSource);
        }

        //Show the values of all Aux/Optical/BT/USB mix textboxes
        private void Func_MP6X_ShowMixAuxOptBtInputValue()
        {
            // Walks 4 sources × 8 displayed outputs × 2 inputs. Textboxes are indexed by the
            // displayed output j, while data is read at the mapped real path.
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    for (int k = 0; k < 2; k++)
                    {
                        MP6X_InputSet mix = mMP6XSetData.mMp6xAuxOptBtInputMix[i, Func_ShowPath2RealPath(j), k];
                        textBoxMp6xAuxOptBtMix[i, j, k].PercentValueAll = Func_MP6X_GetPercentByInputGain(mix.mInputGain);
                        textBoxMp6xAuxOptBtMix[i, j, k].EnableInput = mix.mbEnable;
                    }
                }
            }
            // After the values, the selected source button is refreshed to match mInputSource.
            Func_MP6X_MixAuxOptBtButtonShow();
        }
        //切换Mix页面当前的AUX、Optical等输入源
        private void Func_MP6X_MixAuxOptBtChangeSrcByIndex(int src)
        {
            // A src outside 0..3 leaves mInputSource unchanged, but the remaining steps still run.
            if (src == 0) mDP12SetData.mInputSource = DP12_Param.DP12_Aux;
            else if (1 == src) mDP12SetData.mInputSource = DP12_Param.DP12_Optical;
            else if (2 == src) mDP12SetData.mInputSource = DP12_Param.DP12_BlueToothAndUsb;
            else if (3 == src) mDP12SetData.mInputSource = DP12_Param.DP12_Usb;
            // Copies the new source into mLastInputSourceInOthers as well, so the two fields agree
            // after every change made here.
            mDP12SetData.mLastInputSourceInOthers = mDP12SetData.mInputSource;
            Func_ExitMainMute();
            Func_MP6X_MixAuxOptBtButtonShow();
        }
        //显示当前mix页面的AUX、Optical选择
        private void Func_MP6X_MixAuxOptBtButtonShow()
        {
            // The value 4 matches no button. If mInputSource is not one of the four sources (for
            // example a Hi or Low source), all four buttons end up deselected.
            int selectedModeIndex = 4;
            if (mDP12SetData.mInputSource == DP12_Param.DP12_Aux)
                selectedModeIndex = 0;
            else if (mDP12SetData.mInputSource == DP12_Param.DP12_Optical)
                selectedModeIndex = 1;
            else if (mDP12SetData.mInputSource == DP12_Param.DP12_BlueToothAndUsb)
                selectedModeIndex = 2;
            else if (mDP12SetData.mInputSource == DP12_Param.DP12_Usb)
                selectedModeIndex = 3;

            for (int i = 0; i < 4; i++)
            {
                if (i == selectedModeIndex)
                    button_mp6x_mixAuxOptBtSelect[i].selected = true;
                else
                    button_mp6x_mixAuxOptBtSelect[i].selected = false;
            }
        }
        //Mix页面的HiLow，Hi,Low页面的输入部分的显示或隐藏功能
        private void Func_Mix_HiLow_InputShowOrHide()
        {
            // With a device connected, the number of visible input columns follows the product's
            // reported input count. Offline, all 16 are shown.
            if (usbIntr.CheckUsbOpened())
            {
                // The line spans only the used inputs. For example, 6 inputs give a height of
                // 6*YInter-1.
                this.picMp6xMixHiLowHorLine.Height = mProductDetailGot.mProductInPathCount * MP6X_Param.MP6X_Mix_YInter - 1;
                //HiLow 输入部分的控制
                for (int i = 0; i < 16; i++)
                {
                    bool showInput = (i < mProductDetailGot.mProductInPathCount);
                    this.picMp6xMixHiLowVerLine[i].Visible = showInput;
                    this.lb_mp6x_lowhigh_inputCh[i].Visible = showInput;
                    for (int j = 0; j < 8; j++)
                    {
                        // textBoxMp6xHighLowMix is indexed [output, input], so this hides one
                        // input column across all 8 outputs.
                        this.textBoxMp6xHighLowMix[j, i].Visible = showInput;
                    }
                }
                // The left/right buttons are hidden for 8 or fewer outputs. With more than 8, this
                // branch leaves their visibility as it was.
                if (mProductDetailGot.mProductOutPathCount <= 8)
                {
                    this.button_mp6x_mixLeftRight[0].Visible = false;
                    this.button_mp6x_mixLeftRight[1].Visible = false;
                }
            }
            else
            {
                this.picMp6xMixHiLowHorLine.Height = picMP6X_Mix_HighLow.Height;
                for (int i = 0; i < 16; i++)
                {
                    picMp6xMixHiLowVerLine[i].Visible = true;
                    lb_mp6x_lowhigh_inputCh[i].Visible = true;
                    for (int j = 0; j < 8; j++)
                    {
                        this.textBoxMp6xHighLowMix[j, i].Visible = true;
                    }
                }
                this.button_mp6x_mixLeftRight[0].Visible = true;
                this.button_mp6x_mixLeftRight[1].Visible = true;
            }
        }
        //Mix无论是High low还是Aux Optical页面，输出控制的显示或隐藏
        private void Func_Mix_HiLow_OutputShowOrHide()
        {
            if (usbIntr.CheckUsbOpened())
            {
                // Output count in displayed terms. If the product has 8 or more outputs and the
                // first bank (base 0) is shown, all 8 displayed rows are used.
                int outPathCount = Func_RealPath2ShowPath(mProductDetailGot.mProductOutPathCount);
                if (mProductDetailGot.mProductOutPathCount >= 8 && mMP6XSetData.mPath8And16Base == 0)
                    outPathCount = 8;
                for (int i = 0; i < 8; i++)
                {
                    // A textbox is visible only if both its output row and its input column exist.
                    // For example, with 8 outputs but 4 inputs, column 5 is hidden in every row.
                    bool showOutput = i < outPathCount;
                    lb_mp6x_outputCh[i].Visible = showOutput;
                    for (int j = 0; j < 16; j++)
                    {
                        bool showInput = j < mProductDetailGot.mProductInPathCount;
                        showInput &= showOutput;
                        this.textBoxMp6xHighLowMix[i, j].Visible = showInput;
                    }
                }
            }
            else
            {
                for (int i = 0; i < 8; i++)
                {
                    lb_mp6x_outputCh[i].Visible = true;
                    for (int j = 0; j < 16; j++)
                    {
                        this.textBoxMp6xHighLowMix[i, j].Visible = true;
                    }
                }
            }

        }

        //MiX页面Aux接口以及Optical接口的显示或隐藏
        private void Func_Mix_AuxOptBt_OutputShowOrHide()
        {
            // Same rule as Func_Mix_HiLow_OutputShowOrHide, applied to each of the four source
            // blocks. Each block has only 2 inputs, so a one-input product hides the second box.
            if (usbIntr.CheckUsbOpened())
            {
                int outPathCount = Func_RealPath2ShowPath(mProductDetailGot.mProductOutPathCount);
                if (mProductDetailGot.mProductOutPathCount >= 8 && mMP6XSetData.mPath8And16Base == 0)
                    outPathCount = 8;
                for (int m = 0; m < 4; m++)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        bool showOutput = i < outPathCount;
                        // The shared output labels are set once per block with the same value each
                        // time.
                        this.lb_mp6x_outputCh[i].Visible = showOutput;
                        for (int j = 0; j < 2; j++)
                        {
                            bool showInput = j < mProductDetailGot.mProductInPathCount;
                            showInput &= showOutput;
                            this.textBoxMp6xAuxOptBtMix[m, i, j].Visible = showInput;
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
                        this.lb_mp6x_outputCh[i].Visible = true;
                        for (int j = 0; j < 2; j++)
                        {
                            this.textBoxMp6xAuxOptBtMix[m, i, j].Visible = true;
                        }
                    }
                }
            }
        }
        //Func_MP6X_Mix_SourceShowOrHide  显示或隐藏Hi.low 的使能，Aux,optical的使能
        private void Func_MP6X_Mix_SourceShowOrHide()
        {
            // mProductInputSource is a bitmask. 0x01 and 0x02 enable mix source buttons 0 and 1
            // (captioned hi and low). 0x04, 0x08, 0x10 and 0x20 enable Aux, Optical, BT&USB and
            // USB. For example, 0x05 enables only the hi button and Aux.
            if (usbIntr.CheckUsbOpened())   //  显示或隐藏Hi,low的可用
            {
                if ((mProductDetailGot.mProductInputSource & 0x01) == 0x01)
                    this.button_mp6x_mixSource[0].Enabled = true;
                else this.button_mp6x_mixSource[0].Enabled = false;

                if ((mProductDetailGot.mProductInputSource & 0x02) == 0x02)
                    this.button_mp6x_mixSource[1].Enabled = true;
                else this.button_mp6x_mixSource[1].Enabled = false;
                bool aux_opt_bt_usb_enable = false;
                //Enable some Aux,Optical control button
                for (int i = 0; i < 4; i++)
                {
                    // The textboxes in a source's block follow the same bit as its button, so a
                    // disabled source cannot be edited.
                    bool buttonEnable = true;
                    if (i == 0)
                        buttonEnable = ((mProductDetailGot.mProductInputSource & 0x04) == 0x04);
                    else if (1 == i)
                        buttonEnable = ((mProductDetailGot.mProductInputSource & 0x08) == 0x08);
                    else if (2 == i)
                        buttonEnable = (mProductDetailGot.mProductInputSource & 0x10) > 0;
                    else buttonEnable = (mProductDetailGot.mProductInputSource & 0x20) > 0;
                    this.button_mp6x_mixAuxOptBtSelect[i].Enabled = buttonEnable;
                    for (int j = 0; j < 8; j++)
                    {
                        this.textBoxMp6xAuxOptBtMix[i, j, 0].AllEnable = buttonEnable;
                        this.textBoxMp6xAuxOptBtMix[i, j, 1].AllEnable = buttonEnable;

                    }
                    if (buttonEnable)
                    {
                        aux_opt_bt_usb_enable = true;
                    }
                }
                // The third mix source button ("others") is enabled if at least one of the four
                // source bits is set.
                this.button_mp6x_mixSource[2].Enabled = aux_opt_bt_usb_enable;
            }
            else  //Make all control button enable
            {
                // Offline, every mix source button, source button and textbox is enabled.
                for (int i = 0; i < 3; i++)
                    this.button_mp6x_mixSource[i].Enabled = true;
                for (int i = 0; i < 4; i++)
                {
                    this.button_mp6x_mixAuxOptBtSelect[i].Enabled = true;
                    for (int j = 0; j < 8; j++)
                    {
                        this.textBoxMp6xAuxOptBtMix[i, j, 0].AllEnable = true;
                        this.textBoxMp6xAuxOptBtMix[i, j, 1].AllEnable = true;
                    }
                }
            }
            // Runs after the enable states so the values and the selected source button are
            // redrawn to match.
            Func_MP6X_ShowMixAuxOptBtInputValue();
        }
        //inGain----> percent(0~100)
        private int Func_MP6X_GetPercentByInputGain(double inGain)
        {
            // Linear map from the gain track onto 0..100: DP12_InputGainTrackMin gives 0, Max
            // gives 100 and the midpoint gives 50. The int cast truncates, so a result of 49.99
            // reads as 49.
            double vol = (inGain - DP12_Param.DP12_InputGainTrackMin) * 100d /(DP12_Param.DP12_InputGainTrackMax - DP12_Param.DP12_InputGainTrackMin);
            return (int)vol;
        }
        //inPercent(0~100)--->inGain
        private double Func_MP6X_GetInputGainByPercent(int inPercent)
        {
            // Inverse of the map above. Floating error can yield a gain that reads back one
            // percent low after truncation. When the round trip differs, 0.1 is added to push the
            // gain past that boundary.
            double vol = (DP12_Param.DP12_InputGainTrackMax -DP12_Param.DP12_InputGainTrackMin) * inPercent / 100d +DP12_Param.DP12_InputGainTrackMin ;
            int checkPerc = Func_MP6X_GetPercentByInputGain(vol);
            if (checkPerc != inPercent)
                vol += 0.1;
            return vol;
        }


        //xml --->resource中得到out通道和input通道
        public static void Func_MP6X_GetOutAndInChByString(string str, out int outCh, out int inCh)
        {
            // "3,1" gives outCh 3 and inCh 1. Convert.ToInt32 throws on text that is not a number,
            // and a string with no comma leaves buff[1] out of range.
            string[] buff = str.Split(new char[] { ',' });
            outCh = Convert.ToInt32(buff[0]);
            inCh = Convert.ToInt32(buff[1]);
        }
        private void Func_MP6X_GetSrcAndOutAndInChByString(string str, out int fromSrc, out int outCh, out int inCh)
        {
            // Three-part form: "2,5,1" gives source 2 (BT&USB), displayed output 5 and input 1.
            string[] buff = str.Split(new char[] { ',' });
            fromSrc = Convert.ToInt32(buff[0]);
            outCh = Convert.ToInt32(buff[1]);
            inCh = Convert.ToInt32(buff[2]);
        }
        private void FuncMP6XMixRefreshLanguage()
        {
            //设置每个通道的输出
            for (int i = 0; i < 8; i++)
            {
                // The number shown is the real channel (mapped path + 1), so the captions follow
                // the current display-to-real mapping when this runs.
                this.lb_mp6x_outputCh[i].Text = tableLang["mp6x_mix_lable_output"].ToString()
                + "\n" + tableLang["mp6x_mix_lable_ch"].ToString() + (Func_ShowPath2RealPath(i) + 1).ToString();
            }

            for (int i = 0; i < 16; i++)
            {
                lb_mp6x_lowhigh_inputCh[i].Text = tableLang["mp6x_mix_lable_input"].ToString() + (i + 1).ToString();
                // Besides renaming, this attaches each high/low input label to
                // picMP6X_Mix_HighLow.
                this.picMP6X_Mix_HighLow.Controls.Add(lb_mp6x_lowhigh_inputCh[i]);
            }
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    lb_mp6x_auxOptBt_inputCh[i, j].Text = tableLang["mp6x_mix_lable_input"].ToString() + (j + 1).ToString();
                }
            }
            // The order hi, low, others matches the bit tests on button_mp6x_mixSource in
            // Func_MP6X_Mix_SourceShowOrHide.
            string[] strMixSource = new string[]{
                tableLang["source_hi_no_level"].ToString(),
                tableLang["source_low_no_level"].ToString(),
                tableLang["source_others"].ToString()
            };
            //Set Each Mix Source button text
            for (int i = 0; i < 3; i++)
            {
                button_mp6x_mixSource[i].TextButton = strMixSource[i];
            }

            //define aux,optical,bt,usb     button of different language
            string[] strMixOthers = new string[]{
                "Aux",
                tableLang["source_optic"].ToString(),
                tableLang["source_bt_and_usb"].ToString(),
                tableLang["source_usb"].ToString()
            };
            //Set Each Others switch  button  text
            for (int i = 0; i < 4; i++)
            {
                button_mp6x_mixAuxOptBtSelect[i].TextButton = strMixOthers[i];
            }
        }
        /// <summary>
        /// Order matters. The top bar comes first, then the panels (in MP6X_NewItemBackGround),
        /// then the items that go onto them. The Mix and EqView pages are built last.
        /// </summary>
        private void MP6X_FormShown()
        {
            MP6X_TopItemVisible();
            MP6X_NewItemBackGround();

            //垂直滑动条控件
            MP6X_NewItemOutputLevel();
            MP6X_CreateNewItemOutputPath();
            MP6X_NewItemInputButton();
            MP6X_NewItemBanpass();
            MP6X_NewItemDelayAndRevert();
            MP6X_CreateSourceAndMem();
            MP6X_CreateVolumeItem();
            MP6X_CreateEqItem();
            MP6X_NewItemSelectPathRectangle();
            // The timer is stopped while the interval is set, then started to call
            // TimerRefreshVolumeCallback every 100 ms.
            this.refreshVolumeTimer.Tick += new EventHandler(TimerRefreshVolumeCallback);
            this.refreshVolumeTimer.Enabled = false;
            this.refreshVolumeTimer.Interval = 100;
            this.refreshVolumeTimer.Enabled = true;


            MP6X_Mix_NewItemAll();
            MP6X_EqView_NewItemAll();
        }
        //MP6X刷新整个页面
        private void MP6X_RefreshForm()
        {
            // Redraws every main page element from the current memory slot mDP12SetData.mMemory,
            // including its group volume and output set.
            Func_MP6X_PathPairAndMute();
            MP6X_ChangeShowInputSource();
            //system special
            Func_MP6XCalcAllOutputDB();
            Func_MP6XCalcAllOutLineBar();
            Func_MP6XChangePassbandSet();
            Func_MP6XDelayAndRevertShow();
            MP6X_ChangeShowMemory();
            //Show the light of the mute side
            MP6X_FuncChangeMuteStatus();

            Func_MP6XMainVolumeStatus();
            Func_MP6XGroupVolumeShow(mMP6XSetData.mGroupVolume[mDP12SetData.mMemory], true);

            //Show the eq page's eq curve
            specWithTune.CalcMainEqCurve(mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory,
                16].mEq);

            //刷新左下方的隔空的各个通道的eq
            FuncSetEqValueShowStatus(true);
            FuncSetHardWareName();
            Func_SetOutPathItemEnableOrDisable();
        }
        //用来创建最顶层的三个显示信息框，包括固件版本，USB连接状态，店内LOGO
        private void MP6X_TopItemVisible()
        {
            // The top bar is 1024×31, which is why each panel is placed at y=31 below it.
            this.BackColor = MP6X_Param.MP6X_BackColor;
            System.Windows.Forms.PictureBox pic_topback = new System.Windows.Forms.PictureBox();
            pic_topback.Size = new System.Drawing.Size(1024, 31);
            pic_topback.Location = new System.Drawing.Point(0, 0);
            pic_topback.BorderStyle = System.Windows.Forms.BorderStyle.None;
            pic_topback.BackColor = mDifferentUi.mTopBackColor;
            this.Controls.Add(pic_topback);

            //创建USB页面
            usbShow.Size = new Size(208, 24);
            usbShow.Location = new Point(700, 5);
            usbShow.BackImage = Properties.Resources.MP6X_UsbBack;
            usbShow.MaskImage = Properties.Resources.MP6X_UsbMask;
            usbShow.StrOffLine = tableLang["dsp_offline_status"].ToString();
            usbShow.StrProductName = tableLang["dsp_connected_status"].ToString();
            usbShow.StrReading = tableLang["dsp_reading"].ToString();
            usbShow.StrFirmwareLable = tableLang["dsp_firmware_version"].ToString();
            usbShow.StrUpgradeMode = tableLang["dsp_upgrade_mode"].ToString();
            // Clicking the USB status box tries to connect if no device is open.
            usbShow.Click += Button_USB_Click;
            pic_topback.Controls.Add(usbShow);

            //添加顶部的商标
            pictureBox_logo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            pictureBox_logo.BackgroundImage = mDifferentUi.mProductLogo;
            pictureBox_logo.Size = new System.Drawing.Size(97, 24);
            pictureBox_logo.Location = new System.Drawing.Point(920, 5);
            pic_topback.Controls.Add(pictureBox_logo);

            //创建固件版本号显示
            lb_FirmwareVersion.Size = new System.Drawing.Size(195, 14);
            lb_FirmwareVersion.Font = Dp12_NewFont(MP6X_Param.MP6X_TopLabelSize);
            lb_FirmwareVersion.Location = new Point(723, 12);
            lb_FirmwareVersion.ForeColor = Color.Black;
            lb_FirmwareVersion.Text = "";
            lb_FirmwareVersion.TextAlign = ContentAlignment.MiddleRight;
            this.Controls.Add(lb_FirmwareVersion);


            button_FileMenu.Parent = this;
            button_FileMenu.Visible = true;
            button_FileMenu.ImageSelected = button_FileMenu.ImageNotSelected = mDifferentUi.mFileBackImage;
            button_FileMenu.UnselectTextColor = mDifferentUi.mFileColor;
            button_FileMenu.Font = Dp12_NewFont(MP6X_Param.MP6X_TopLabelSize);
            button_FileMenu.Size = new System.Drawing.Size(80, 19);
            button_FileMenu.Location = new System.Drawing.Point(10, 8);
            button_FileMenu.Click += new System.EventHandler(this.Button_FileMenu_Click);
            pic_topback.Controls.Add(button_FileMenu);


            // Tab positions step 106 px apart: a 103 px button plus a 3 px gap.
            int[,] pos = new int[,]{
             {118,4},{224,4},{330,4},{436,4}
            };

            String[] mainSwitchTextToShow = new string[] {
                tableLang["main_switch_1_8"].ToString(),
                tableLang["main_switch_9_16"].ToString(),
                tableLang["main_switch_mixconfig"].ToString(),
                tableLang["main_switch_eq_view"].ToString()
            };
            for (int i = 0; i < 4; i++)
            {
                button_mp6x_main_switch[i] = new ButtonM();
                button_mp6x_main_switch[i].Size = new System.Drawing.Size(103, 24);
                button_mp6x_main_switch[i].Location = new Point(pos[i, 0], pos[i, 1]);
                button_mp6x_main_switch[i].ImageNotSelected = Properties.Resources.MP6X_MainSwitch_Notselect;
                button_mp6x_main_switch[i].ImageSelected = Properties.Resources.MP6X_MainSwitch_Select;
                button_mp6x_main_switch[i].Font = Dp12_NewFontBold(MP6X_Param.MP6X_MainSwitchSize);
                button_mp6x_main_switch[i].UnselectTextColor = MP6X_Param.MP6X_LabelColor;
                button_mp6x_main_switch[i].SelectTextColor = Color.White;
                button_mp6x_main_switch[i].TextButton = mainSwitchTextToShow[i];
                // The Tag holds an int here, unlike the string Tag on the source buttons.
                // Convert.ToInt32 in Func_MP6X_MainSwitch_Click handles it.
                button_mp6x_main_switch[i].Tag = i;
                button_mp6x_main_switch[i].Click += new System.EventHandler(this.Func_MP6X_MainSwitch_Click);
                pic_topback.Controls.Add(button_mp6x_main_switch[i]);
            }
            // The first bank (channels 1-8) is the tab selected at startup.
            button_mp6x_main_switch[0].selected = true;
        }
        //显示主页面4个select事件
        private void Func_MP6X_MainSwitch_Click(object sender, EventArgs e)
        {
            ButtonM but = (ButtonM)sender;
            int index = Convert.ToInt32(but.Tag);
            // Clicking the tab that is already selected does nothing. This avoids a full refresh
            // and avoids overwriting the saved channel.
            if (button_mp6x_main_switch[index].selected)
                return;
            Func_MP6XMainSwitchChangeByIndex(index);
        }
        //Main主页面MP6X_Func_ShowMainSwitch显示4个Button中的某个按钮
        private void Func_MP6XMainSwitchChangeByIndex(int index)
        {
            for (int i = 0; i < 4; i++)
            {
                if (i == index)
                    button_mp6x_main_switch[i].selected = true;
                else button_mp6x_main_switch[i].selected = false;
            }
            // Saves the current output channel into the restore slot for its bank before
            // switching. For example, channel 11 goes to mPath9_16Restore and comes back when tab
            // 1 is chosen again. Channels of 16 or more are not saved.
            if (mMP6XSetData.mOutputChannel < 8)
            {
                mMP6XSetData.mPath1_8_Restore = mMP6XSetData.mOutputChannel;
            }
            else if (mMP6XSetData.mOutputChannel < 16)
                mMP6XSetData.mPath9_16Restore = mMP6XSetData.mOutputChannel;

            // Tab 3 shows the EqView panel. Tab 3 also matches neither branch of the if/else that
            // follows.
            this.Visible = true;
            if (3 == index)
            {
                picMP6X_EqViewPannel.Visible = true;
                picMP6X_MainPannel.Visible = false;
                picMP6X_InputPannel.Visible = false;
                MP6X_EqView_RefreshAll();
            }
            // Tab 2 shows the panel named picMP6X_InputPannel and refreshes the Mix page.
            if (2 == index)
            {  //Prepare for Mix view
                picMP6X_EqViewPannel.Visible = false;
                picMP6X_MainPannel.Visible = false;
                picMP6X_InputPannel.Visible = true;
                MP6X_Mix_All_Refresh();
            }
            else if (1 == index || index == 0)
            {  //Main_Config
                picMP6X_EqViewPannel.Visible = false;
                picMP6X_MainPannel.Visible = true;
                picMP6X_InputPannel.Visible = false;
                if (index == 0)
                {
                    // Base 0 selects channels 1-8 and base 8 selects 9-16.
                    // Func_ChangeMainPath8And16 then renumbers the buttons and refreshes the whole
                    // form for that bank.
                    mMP6XSetData.mPath8And16Base = 0;
                    mMP6XSetData.mOutputChannel = mMP6XSetData.mPath1_8_Restore;
                    Func_ChangeMainPath8And16();
                }
                else if (1 == index)
                {
                    mMP6XSetData.mPath8And16Base = 8;
                    mMP6XSetData.mOutputChannel = mMP6XSetData.mPath9_16Restore;
                    Func_ChangeMainPath8And16();
                }
                //Show main page
                MP6X_ChangeShowInputSource();
            }
        }
        //当第二排按键按下的显示更改
        private void Func_ChangeMainPath8And16()
        {
            //更改按键上显示的数字
            for (int i = 0; i < 8; i++)
            {
                // Each output button shows its 1-based real path number for the bank now selected.
                this.button_mp6x_output[i].TextButton = (Func_ShowPath2RealPath(i) + 1).ToString();
            }
            MP6X_RefreshForm();
        }
        //Usb(连接) 按钮被点击，usb连接，如果已经连接则直接return
        private void Button_USB_Click(object sender, EventArgs e)
        {
            // Does nothing if a device is already open.
            if (!usbIntr.CheckUsbOpened())
            {
                usbIntr.CheckUsbStatus();
            }
        }
        //创建背景1024*656图片
        private void MP6X_NewItemBackGround()
        {
            // The panels must exist before MP6X_NewItemTopLabel, which adds labels to
            // picMP6X_MainPannel.
            MP6X_NewItemMainPannel();
            MP6X_NewItemTopLabel();
            MP6X_BottomBackLine();
            MP6X_BottomLabel();
        }
        //创建主页面、Mix页面和Eq页面的Panel
        private void MP6X_NewItemMainPannel()
        {
            // The null checks let this run more than once without creating duplicates. All three
            // panels share the same size and spot, and Func_MP6XMainSwitchChangeByIndex chooses
            // which one is visible.
            if (picMP6X_MainPannel == null)
            {
                picMP6X_MainPannel = new System.Windows.Forms.Panel();
                picMP6X_MainPannel.Size = new Size(1024, 656);
                picMP6X_MainPannel.Location = new Point(0, 31);
                picMP6X_MainPannel.BackColor = mDifferentUi.mMainBackColor;
                this.Controls.Add(picMP6X_MainPannel);
                picMP6X_MainPannel.Parent = this;
                // SendToBack keeps each panel behind controls added straight to the form, such as
                // lb_FirmwareVersion.
                picMP6X_MainPannel.SendToBack();
                // Only the main panel handles clicks. A click on a row selects that output path.
                picMP6X_MainPannel.MouseClick += new MouseEventHandler(PicMP6X_MainPannel_MouseClick);
            }
            if (picMP6X_InputPannel == null)
            {
                picMP6X_InputPannel = new System.Windows.Forms.Panel();
                picMP6X_InputPannel.Size = new Size(1024, 656);
                picMP6X_InputPannel.Location = new Point(0, 31);
                picMP6X_InputPannel.BackColor = mDifferentUi.mMainBackColor;
                this.Controls.Add(picMP6X_InputPannel);
                picMP6X_InputPannel.Parent = this;
                picMP6X_InputPannel.SendToBack();
            }
            if (picMP6X_EqViewPannel == null)
            {
                picMP6X_EqViewPannel = new System.Windows.Forms.Panel();
                picMP6X_EqViewPannel.Size = new Size(1024, 656);
                picMP6X_EqViewPannel.Location = new Point(0, 31);
                picMP6X_EqViewPannel.BackColor = mDifferentUi.mMainBackColor;
                this.Controls.Add(picMP6X_EqViewPannel);
                picMP6X_EqViewPannel.Parent = this;
                picMP6X_EqViewPannel.SendToBack();
            }
        }
        //Main页面点击事件
        private void PicMP6X_MainPannel_MouseClick(object sender, MouseEventArgs e)
        {
            // Accepts clicks strictly inside the eight rows. Row = (Y - StartLineY) / OUT_INTER,
            // giving 0..7. For example, StartLineY + 2.5*OUT_INTER gives row 2.
            if (e.Y > MP6X_Param.MP6X_StartLineY &&
                e.Y < MP6X_Param.MP6X_StartLineY + 8 * MP6X_Param.MP6X_OUT_INTER)
            {
                //计算是不是点击了1-8通道
                int set_Y = e.Y - MP6X_Param.MP6X_StartLineY;
                int index = set_Y / MP6X_Param.MP6X_OUT_INTER;
                Func_MP6XCheckAndChangeOutPathAndPassBandAndEq(index);
            }
        }
        //创建最顶部文字( 主页面的东西 )
        private void MP6X_NewItemTopLabel()
        {
            // Widths, x positions and captions line up by index across the three arrays, one per
            // header column.
            int[] lenth = new int[] { 45, 60, 80, 100, 100, 70 };
            int[] x_pos = new int[] { 13, 86, 184, 366, 680, 895 };
            string[] words = new string[] {
                tableLang["top_output"].ToString(),
                tableLang["top_input_mix"].ToString(),
                tableLang["top_output_level"].ToString(),
                tableLang["top_lowfreq"].ToString(),
                tableLang["top_highfreq"].ToString(),
                tableLang["top_delay"].ToString()
            };
            for (int i = 0; i < 6; i++)
            {
                lb_mp6x_TopLable[i] = new Label()
                {
                    Text = words[i],
                    Size = new System.Drawing.Size(lenth[i], 15),
                    BackColor = Color.Transparent,
                    ForeColor = MP6X_Param.MP6X_LabelColor,
                    Font = Dp12_NewFont(MP6X_Param.MP6X_LabelSize),
                    Location = new Point(x_pos[i], 14)
                };
                this.picMP6X_MainPannel.Controls.Add(lb_mp6x_TopLable[i]);
            }
        }
        //创建最上方一排的行线条
        private void MP6X_NewItemTopBackLine()
        {
            for (int i = 0; i < 9; i++)
            {
                PictureBox pic = new System.Windows.Forms.PictureBox();
                pic.Size = new Size(1024, 1);
                if (i == 2 || i == 4 || i == 6 || i == 8)
                    pic.BackColor = MP6X_Param.MP6X_LineGroupColor;
                else pic.BackColor = MP6X_Param.MP6X_LineColor;
                pic.Location = new Point(0, MP6X_Param.MP6X_StartLineY + i * MP6X_Param.MP6X_OUT_INTER);
                this.picMP6X_MainPannel.Controls.Add(pic);
            }
            // Vertical dividers at fixed x positions run 376 px down from y=15.
            int[] x = new int[] { 78, 155, 279, 832 };
            for (int i = 0; i < 4; i++)
            {
                PictureBox pic = new System.Windows.Forms.PictureBox();
                pic.Size = new Size(1, 376);
                pic.BackColor = MP6X_Param.MP6X_LineVericalColor;
                pic.Location = new Point(x[i], 15);
                this.picMP6X_MainPannel.Controls.Add(pic);
            }
            // A short 25 px marker at x=551 in each of the eight rows, starting 37 px from the
            // panel top.
            for (int i = 0; i < 8; i++)
            {
                PictureBox pic = new System.Windows.Forms.PictureBox();
                pic.Size = new Size(1, 25);
                pic.BackColor = MP6X_Param.MP6X_LineInterFreq;
                pic.Location = new System.Drawing.Point(551, 37 + i * MP6X_Param.MP6X_OUT_INTER);
                this.picMP6X_MainPannel.Controls.Add(pic);
            }
        }
    }
}

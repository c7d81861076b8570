/*
 * Lays out the packed byte formats used for DSP transfers and handles the main form's context
 * menu, mute toggling, keyboard shortcuts, maximize/restore scaling, USB close and the two DSP
 * write sequences. Menu handlers read and update the shared settings in mDP12SetData, show modal
 * dialogs, and send the result through the DspSend helpers. Language changes must set the current
 * language before tableLang is reloaded, and the menu texts are then read from that table.
 * Maximize scaling saves control rectangles in mNormalSize, and restore walks the controls in the
 * same order to put them back. The write methods advance processingDialog once per send step and
 * hide it at the end.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CydeVik;

namespace DP12_PC
{
    public partial class Form1 : Form
    {
        #region unite packed structs

        /// <summary>
        /// Pack = 1 keeps these layouts byte-exact with no padding. Field order and sizes must not
        /// change. This one is 4 header bytes + 32 data bytes = 36.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct StructConfig
        {
            /// <summary>
            /// With Pack = 1 these four header bytes sit at offsets 0 to 3, and dataTrans starts at
            /// offset 4 and runs to offset 35.
            /// </summary>
            public byte configCmd;
            public byte data1;
            public byte data2;
            public byte data3;
            /// <summary>
            /// Assign arrays of exactly SizeConst elements before marshaling, here and in every
            /// ByValArray below.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] dataTrans;
        };

        /// <summary>
        /// A bare block of five 32-bit words, 20 bytes, with no header. StructEqCoff carries the
        /// same five-word array after its own 8-byte header.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct StructCoff
        {
            /// <summary>
            /// 5 × 4 bytes = 20 bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public uint[] CoffData;
        };

        /// <summary>
        /// 2 + 2 + 1 + 3 reserved + 20 coefficient bytes = 28 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct StructEqCoff
        {
            /// <summary>
            /// Offsets: freq at 0, gain at 2, Q at 4, the three reserve bytes at 5 to 7, and
            /// CoffData from 8 to 27.
            /// </summary>
            public ushort freq;
            public ushort gain;
            public byte Q;
            public byte reserve1;
            public byte reserve2;
            public byte reserve3;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public uint[] CoffData;
        };

        /// <summary>
        /// mCrc follows the two nested structs directly with no padding, so it is always the last 4
        /// bytes of this layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct StructEqAndPassBand
        {
            public StructEqGroup eqGroup;
            public StructPassBand passBandParam;
            public uint mCrc;
        };

        /// <summary>
        /// 2 + 2 + 16×2 + 16×2 = 68 bytes. StructDspOutMem has the same layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)] // 1 byte packing
        private struct StructDspInput
        {
            /// <summary>
            /// The two 16-bit words take offsets 0 to 3. gainIntValue covers offsets 4 to 35 and
            /// delayIntValue covers offsets 36 to 67, with 16 entries each.
            /// </summary>
            public ushort enableInput;
            public ushort revertInput;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public ushort[] gainIntValue;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public ushort[] delayIntValue;
        };

        /// <summary>
        /// The header is followed immediately by the 68-byte input block, so the block's offset
        /// equals the header's size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)] // 1 byte packing
        private struct StructDspInputTrans
        {
            public StructTransHead transHead;
            public StructDspInput dspInputData;
        };

        /// <summary>
        /// Marshaling needs exactly 16 StructMixHiLowInput elements in mixTransHiLow, placed right
        /// after the header.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)] // 1 byte packing
        private struct StructDspHiLowMixTrans
        {
            public StructTransHead transHead;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public StructMixHiLowInput[] mixTransHiLow;
        };

        /// <summary>
        /// The layout matches StructDspHiLowMixTrans, but each of the 16 elements is a
        /// StructMixMixAuxOptBtInput.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)] // 1 byte packing
        private struct StructDspAuxOptBtMixTrans
        {
            public StructTransHead transHead;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public StructMixMixAuxOptBtInput[] mixTransAuxOptBt;
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1)] // 1 byte packing
        private struct StructDspMixTrans
        {
            public StructTransHead transHead;
            public StructMixData mixData;
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1)] // 1 byte packing
        private struct StructDspOutMem
        {
            public ushort enableOutput;
            public ushort revertOutput;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public ushort[] gainIntValue;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public ushort[] delayIntValue;
        };

        /// <summary>
        /// The header comes first, then the 68-byte output memory, then the group data, all packed
        /// back to back.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)] // 1 byte packing
        private struct StructDspOutTrans
        {
            public StructTransHead transHead;
            public StructDspOutMem dspOutData;
            public StructGroupData groupData;
        };

        /// <summary>
        /// Offsets: hasInitFlag takes 0 to 3, and the six 68-byte input configs take the next 408
        /// bytes (4 to 411), so mixData starts at 412. memOut adds 4 × 68 = 272 bytes after
        /// mixData.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct StructDspCfg
        {
            public uint hasInitFlag;
            /// <summary>
            /// Six input configs and four output memories; the four-memory loops in the write
            /// methods depend on that count.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public StructDspInput[] inputCfg;
            public StructMixData mixData;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]		//output
            public StructDspOutMem[] memOut;
            /// <summary>
            /// A 32-bit word placed directly after the four output memories and before the link and
            /// delay group block.
            /// </summary>
            public uint mGroupVolumePath;
            public StructLinkGroupAndDelayGroup mLinkPairAndDelayGroup;
        };

        #endregion

        #region Context_Menu_Event

        /// <summary>
        /// e.Cancel is never set, so the menu always opens. This handler only refreshes item state
        /// before it is shown.
        /// </summary>
        private void ContextMenuStripMain_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Save is enabled only when the configuration differs.
            if (!FuncConfigIfChanged())
            {
                saveConfigFileToolStripMenuItem.Enabled = false;
            }
            else saveConfigFileToolStripMenuItem.Enabled = true;

            // Sync the check mark with the stored auto-mute state every time the menu opens.
            openCloseToolStripMenuItem.Checked = mDP12SetData.mbAutoMute;
        }

        /// <summary>
        /// Save As has no enabled check in the Opening handler, so it stays available even when the
        /// configuration is unchanged.
        /// </summary>
        private void SaveAsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            FuncSelectFileAndSaveConfig();
        }

        private void EnglishToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Picking the current language again returns early, so the table is not reloaded.
            if (englishToolStripMenuItem.Checked) return;
            // The global language is set before the refresh because SetToolStripLanguageSelected
            // and ReadResource both read the current language.
            MulLanguage.SetCurrentLanguage(MulLanguage.mulLangType.mulLangType_en);
            SetToolStripLanguageAndRefreshShown();
        }

        private void ChineseSimpleToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Mirrors the English handler: selecting the checked item does nothing.
            if (ChineseSimpleToolStripMenuItem.Checked) return;
            MulLanguage.SetCurrentLanguage(MulLanguage.mulLangType.mulLangType_zh_CN);
            SetToolStripLanguageAndRefreshShown();
        }

        /// <summary>
        /// Order matters: the check marks first, then the string table, then the MP6X refresh,
        /// which can use the new table. On other platforms only the check marks and the table
        /// change here.
        /// </summary>
        private void SetToolStripLanguageAndRefreshShown()
        {
            SetToolStripLanguageSelected();
            // The table must be reloaded after SetCurrentLanguage, or it would still hold the old
            // language's strings.
            tableLang.Clear();
            tableLang = MulLanguage.ReadResource("Form1");

            if (Plat.CurPlat == Plat.PlatType.Plat_MP6X)  FuncMP6XRefreshLanguage();
        }

        private void  SetToolStripLanguageSelected()
        {
            // If the current language is neither of the two handled values, both check marks keep
            // their previous state.
            if (MulLanguage.MultiLangeTypeCurrent.Equals(MulLanguage.mulLangType.mulLangType_zh_CN))
            {
                englishToolStripMenuItem.Checked = false;
                ChineseSimpleToolStripMenuItem.Checked = true;
            }
            else if (MulLanguage.MultiLangeTypeCurrent.Equals(MulLanguage.mulLangType.mulLangType_en))
            {
                ChineseSimpleToolStripMenuItem.Checked = false;
                englishToolStripMenuItem.Checked = true;
            }
         }

        /// <summary>
        /// Each key is looked up and converted with ToString, so every key used here must be
        /// present in tableLang for the current language. Calling this after a language change
        /// replaces the English defaults set in InitializeComponent.
        /// </summary>
        private void FuncSetToolStripMenuShow()
        {
            button_FileMenu.TextButton = tableLang["menu_filemenu"].ToString();
            restoreFatorySettingToolStripMenuItem.Text = tableLang["menu_refactory"].ToString();
            saveConfigFileToolStripMenuItem.Text = tableLang["menu_save_config_file"].ToString();
            saveAsToolStripMenuItem.Text = tableLang["menu_resave"].ToString();
            openConfigFileToolStripMenuItem.Text = tableLang["menu_open_config"].ToString();
            languageToolStripMenuItem.Text = tableLang["menu_language"].ToString();
            readConfigFromDSPToolStripMenuItem.Text = tableLang["menu_read_dsp"].ToString();
            openCloseToolStripMenuItem.Text = tableLang["menu_self_mute"].ToString();
            upgrateMcuToolStripMenuItem.Text = tableLang["menu_upgrade_dsp"].ToString();
            encrpytToolStripMenuItem.Text = tableLang["menu_encrypt_dsp"].ToString();
            sourcePriorityToolStripMenuItem.Text = tableLang["menu_source_priority"].ToString();
            autoMuteToolStripMenuItem.Text = tableLang["menu_auto_mute"].ToString();
            cbCopyMemTo.BNotShowSelectedIndex(true, tableLang["copy_to"].ToString());
        }

        private void EncrpytToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // The dialog is disposed after its result fields are read, whichever way it closes.
            Form_InputPassWord form_InputPassWord = new Form_InputPassWord();
            form_InputPassWord.SetDialogType = Form_InputPassWord.PassWordType.WritePassWord;
            form_InputPassWord.StartPosition = FormStartPosition.CenterParent;
            DialogResult closeResult = form_InputPassWord.ShowDialog();

            // Cancelling the dialog sends nothing and shows no message.
            if (DialogResult.OK == closeResult)
            {
                string strHint = tableLang["msg_encrypt_set_psw"].ToString();        //Setting PassCode
                if (form_InputPassWord.mWriteResult == Form_InputPassWord.WriteResult.WriteDecrypt) strHint = tableLang["msg_encrypt_cancle_psw"].ToString();     //"Canceling PassCode"
                // Command 4 both sets and cancels the password; the dialog's byte array decides
                // which. strHint only selects the message text.
                if (DspSendConfigCmd(4, 0x00, 0x00, 0x00, form_InputPassWord.mRetByte))
                {
                    // The bool returned by DspSendConfigCmd picks the message. Success shows "DSP"
                    // plus the hint plus the completion text; failure shows the disconnect text
                    // plus the hint plus the failure text.
                    System.Windows.Forms.MessageBox.Show("DSP"+strHint+tableLang["msg_encrypt_complete"].ToString());    //"DSP.....complete!");
                }
                else System.Windows.Forms.MessageBox.Show(tableLang["msg_encrypt_usb_disconnect"].ToString() + strHint+tableLang["msg_encrypt_failed"].ToString());   //"USB Disconnect!.....failed"
            }
            // Disposal comes last because mWriteResult and mRetByte are read from this dialog
            // object above.
            form_InputPassWord.Dispose();
        }

        private void SourcePriorityToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            Form_SourcePriority form_SourcePriority = new Form_SourcePriority();
            form_SourcePriority.StartPosition = FormStartPosition.CenterParent;
            // The dialog gets the live mDP12SetData object, and ShowDialog's result is not
            // checked.
            form_SourcePriority.Func_SetSourcePriorityData(mDP12SetData);
            form_SourcePriority.ShowDialog();
            form_SourcePriority.Dispose();
            // Priority is sent however the dialog was closed, including on cancel.
            DspSendUserSourceMemPrioty();
        }

        /// <summary>
        /// Public entry for sending the auto-mute state and per-source gates as config command 2.
        /// </summary>
        public void FuncSetAutoMuteSetting(bool bMute, byte inHiLow, byte inAux, byte inOptic, byte inBtAndUDisk)
        {
            // The payload is always 32 bytes; bytes 4 to 31 stay 0xFF. Only the first four carry
            // the per-source gates.
            byte[] mCmdData = new byte[32];
            for (int i = 0; i < 32; i++) mCmdData[i] = 0xFF;

            // Example: bMute true with gates 1, 2, 3, 4 sends data1 = 1 and a payload of 1, 2, 3,
            // 4 followed by 28 bytes of 0xFF.
            mCmdData[0] = inHiLow;
            mCmdData[1] = inAux;
            mCmdData[2] = inOptic;
            mCmdData[3] = inBtAndUDisk;

            // data1 carries the on/off state. The other two header bytes are fixed constants and
            // are passed unchanged.
            DspSendConfigCmd(2, (byte)(bMute ? 1 : 0),
                174, 85, mCmdData);
        }

        private void autoMuteToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
             Form_AutoMute form_SourceMute = new Form_AutoMute();
            // Setting Owner lets CenterParent position the dialog over this form.
            form_SourceMute.Owner = this;
            form_SourceMute.StartPosition = FormStartPosition.CenterParent;

            form_SourceMute.bAutoMuteChecked = mDP12SetData.mbAutoMute;
            form_SourceMute.mHiLowGate = mDP12SetData.mAutoMuteGateHilow;
            form_SourceMute.mAuxGate = mDP12SetData.mAutoMuteGateAux;
            form_SourceMute.mOpticGate = mDP12SetData.mAutoMuteGateOptic;
            form_SourceMute.mBtAndUDiskGate = mDP12SetData.mAutoMuteGateBtAndUDisk;
            form_SourceMute.mCommuteVersion = mProductDetailGot.mCommunicationVer;
            // This USB state is taken once, before the dialog opens.
            form_SourceMute.bUsbHasConnected = ((usbIntr != null) && usbIntr.CheckUsbOpened()) ? true : false;

            DialogResult closeResult = form_SourceMute.ShowDialog();

            if (DialogResult.OK == closeResult)
            {
                // The new settings are kept locally even with no USB connection. They reach the
                // device only when it is open below.
                mDP12SetData.mbAutoMute = form_SourceMute.bAutoMuteChecked;

                mDP12SetData.mAutoMuteGateHilow = form_SourceMute.mHiLowGate;
                mDP12SetData.mAutoMuteGateAux = form_SourceMute.mAuxGate;
                mDP12SetData.mAutoMuteGateOptic = form_SourceMute.mOpticGate;
                mDP12SetData.mAutoMuteGateBtAndUDisk = form_SourceMute.mBtAndUDiskGate;

                // The connection is checked again after the dialog closes rather than reusing the
                // value passed to it, so a change during the dialog is seen.
                if ((usbIntr != null) && usbIntr.CheckUsbOpened())
                {
                    // Below communication version 5, the gates are sent as 0xFF and only the
                    // on/off state is applied.
                    if (mProductDetailGot.mCommunicationVer < 5)
                    {
                        System.Windows.Forms.MessageBox.Show(tableLang["msg_automute_gate_upgrade_firmware"].ToString());
                        // Example: with communication version 4 the device gets the mute flag with
                        // all four gates as 0xFF, while the stored gates in mDP12SetData keep the
                        // user's choices.
                        FuncSetAutoMuteSetting(mDP12SetData.mbAutoMute, 0xFF, 0xFF, 0xFF, 0xFF);       //Not valid
                    }
                    else
                    {
                        FuncSetAutoMuteSetting(mDP12SetData.mbAutoMute, mDP12SetData.mAutoMuteGateHilow,
                            mDP12SetData.mAutoMuteGateAux, mDP12SetData.mAutoMuteGateOptic,
                             mDP12SetData.mAutoMuteGateBtAndUDisk);
                    }
                }
            }
            form_SourceMute.Dispose();
        }

        /// <summary>
        /// Shared by the volume button and the Space key, so both paths toggle and send the same
        /// way.
        /// </summary>
        private void MainMuteFunction()
        {
            // Toggle first, then refresh the MP6X view, then send, so the device gets the new
            // state.
            mDP12SetData.mMainMute = (mDP12SetData.mMainMute == true) ? false : true;

            if (Plat.CurPlat == Plat.PlatType.Plat_MP6X)
            {
                MP6X_FuncChangeMuteStatus();
            }
            
            DspSendRunStatusConfigData();
        }

        private void Button_volume_Click(object sender, System.EventArgs e)
        {
            MainMuteFunction();
        }

        /// <summary>
        /// Each call returns a new Font that the form keeps and disposes in Dispose, on the UI thread.
        /// </summary>
        private System.Drawing.Font Dp12_NewFont(float size)
        {
            // Keeps the form's family and style and changes only the size. The bold variant below
            // replaces the style with Bold alone.
            var font = new System.Drawing.Font(this.Font.FontFamily, size, this.Font.Style);
            mNewFonts.Add(font);
            return font;
        }

        private System.Drawing.Font Dp12_NewFontBold(float size)
        {
            var font = new System.Drawing.Font(this.Font.FontFamily, size, FontStyle.Bold);
            mNewFonts.Add(font);
            return font;
        }

        /// <summary>
        /// Holds every font made by the two helpers until Dispose walks it.
        /// </summary>
        private readonly System.Collections.Generic.List<System.Drawing.Font> mNewFonts = new System.Collections.Generic.List<System.Drawing.Font>();

        #endregion

        #region Override
        protected override CreateParams CreateParams
        {
            get
            {
                // The base parameters are kept and the extended style is only OR-ed in, so the
                // existing window styles survive.
                CreateParams cp = base.CreateParams;

                // WS_EX_COMPOSITED paints the form and all children double-buffered, which reduces
                // flicker during the maximize rescale.
                cp.ExStyle |= 0x02000000;   // Turn on WS_EX_COMPOSITED

                return cp;
            }
        }

		/// <summary>
		/// The status is set before the null check, so the display updates even with no device
		/// object.
		/// </summary>
		private void FuncUsbClosedAndShow()
		{
			// The status shows disconnected even when usbIntr is null.
			usbShow.UsbStatusValue = CydeVik.UsbStatus.Enum_UsbStatus.USB_Disconnect;
            if (usbIntr == null) return;
			usbIntr.CloseDevice();
		}

        private void FuncInitPublicParam()
        {
            // Array lengths here are 8, 5 and 14. PSW starts filled with 0xFF; the other two start
            // filled with zero.
            mProductDetailGot.PSW = new byte[8];
            for (int i = 0; i < 8; i++) mProductDetailGot.PSW[i] = 0xFF;
            mProductDetailGot.mProductName = new uint[5];
            for (int i = 0; i < 5; i++) mProductDetailGot.mProductName[i] = 0;
            mProductDetailGot.U32Reserve = new uint[14];
            for (int i = 0; i < 14; i++) mProductDetailGot.U32Reserve[i] =0;
        }

        /// <summary>
        /// KeyPreview is true in InitializeComponent, so this runs before a focused child control
        /// handles the key.
        /// </summary>
        private void Form1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            #region 监听键盘按下Space 静音； Ctrl+Alt+Y 管理员; Ctrl+Alt+P 延时布局

            //如果键盘按下的是Space，则处理事件
            if (e.KeyData == Keys.Space && Plat.PlatType.Plat_Flux != Plat.CurPlat)
            {
                // On Flux, Space goes to the else branch. Space is neither Y nor P, so it has no
                // effect there.
                MainMuteFunction();
            }
            else
            {
                //组合按键
                if (((ModifierKeys & Keys.Control) == Keys.Control) && ((ModifierKeys & Keys.Alt) == Keys.Alt))
                {
                    // Ctrl+Alt+Y toggles visibility of the read-from-DSP menu item. Ctrl+Alt+P
                    // toggles the MP6X delay bypass button.
                    if (e.KeyCode == Keys.Y)
                    {
                        // bMakeAdminStripMenuVisable mirrors the item's Visible state, so both
                        // always flip together.
                        if (bMakeAdminStripMenuVisable)
                        {
                            bMakeAdminStripMenuVisable = false;
                            readConfigFromDSPToolStripMenuItem.Visible = bMakeAdminStripMenuVisable;
                        }
                        else
                        {
                            bMakeAdminStripMenuVisable = true;
                            readConfigFromDSPToolStripMenuItem.Visible = bMakeAdminStripMenuVisable;
                        }
                    }
                    else if (e.KeyCode == Keys.P)
                    {
                        // This toggles from the button's own Visible value and keeps no separate
                        // flag.
                        button_mp6x_delayByPass.Visible = !button_mp6x_delayByPass.Visible;
                    }
                }
            }
            #endregion
        }

        protected override void OnSizeChanged(System.EventArgs e)
        {
            // The base call runs first so SizeChanged subscribers are notified before the rescale.
            base.OnSizeChanged(e);
            // mPreFormState makes each transition run once. SizeChanged can fire several times for
            // one maximize, and scaling twice would compound the ratio.
            if (this.WindowState == FormWindowState.Maximized && mPreFormState == FormWindowState.Normal)
            {
                mPreFormState = FormWindowState.Maximized;
                // Normal bounds are captured only on the first maximize, while mNormalSize is
                // empty; later maximizes reuse them.
                AutoResize(this, (mNormalSize.Count == 0) ? true : false, true, 0);

                // Only top-level controls are shifted. Restoring needs no reverse shift because it
                // reapplies the saved rectangles.
                foreach (Control control in this.Controls)
                {
                    // mMaxLeftShift and mMaxTopShift are added after scaling, so they are in
                    // maximized coordinates.
                    control.Left += mMaxLeftShift;
                    control.Top += mMaxTopShift;
                }

                // The EQ curve depends on control size, so it is recomputed after every resize.
                specWithTune.CalcMainEqCurve(mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, MP6X_Param.Max_Out_Ch].mEq);
            }
            else if (this.WindowState == FormWindowState.Normal && mPreFormState == FormWindowState.Maximized)
            {
                // bAddNormalSize is true here, but with bDoMax false the restore branch never
                // reads it. The walk starts at index 0.
                mPreFormState = FormWindowState.Normal;
                AutoResize(this, true, false, 0);

                specWithTune.CalcMainEqCurve(mDP12SetData.mDp12OutputSet[mDP12SetData.mMemory, MP6X_Param.Max_Out_Ch].mEq);
            }
        }

        /// <summary>
        /// Saved rectangles are taken and restored in the same pre-order walk (parent first, then
        /// its children), so conNum must advance the same way both times. Adding or removing
        /// controls after the first maximize shifts every later index.
        /// </summary>
        private int AutoResize(Control theControl, bool bAddNormalSize, bool bDoMax, int conNum)
        {
            // Scaling uses the current bounds each time, so maximize relies on them being the
            // saved normal bounds. Restoring before every maximize keeps that true.
            foreach (Control control in theControl.Controls)
            {
                if (bDoMax)
                {
                    // The parent's rectangle is saved before the recursion adds its children. This
                    // gives the same pre-order sequence that the restore branch reads.
                    if (bAddNormalSize) mNormalSize.Add(new Rectangle(control.Left, control.Top, control.Width, control.Height));
                    // When maximizing, children are scaled before their parent. Each control's
                    // position is scaled in its own parent's coordinates, e.g. Left 100 at
                    // screenRatio 1.5 becomes 150.
                    if (control.Controls.Count > 0)
                        AutoResize(control, bAddNormalSize, bDoMax, conNum);
                    // The (int) casts truncate. For example, a width of 75 at ratio 1.5 becomes
                    // 112, not 113.
                    control.Location = new System.Drawing.Point((int)(control.Left * screenRatio), (int)(control.Top * screenRatio));
                    control.Size = new System.Drawing.Size((int)(control.Width * screenRatio), (int)(control.Height * screenRatio));
                }
                else
                {
                    // conNum indexes mNormalSize in walk order. The returned value carries the
                    // index past this subtree, so siblings continue from the right entry.
                    control.Location = ((Rectangle)mNormalSize[conNum]).Location;
                    control.Size = ((Rectangle)mNormalSize[conNum]).Size;
                    // Example: with a panel P holding A and B, followed by a button C, the saved
                    // order is P=0, A=1, B=2, C=3. P takes 0, the recursion takes 1 and 2 and
                    // returns 3, and C takes 3.
                    conNum = conNum + 1;

                    if (control.Controls.Count > 0)
                        conNum = AutoResize(control, bAddNormalSize, bDoMax, conNum);
                }
            }
            // In the maximize branch conNum is never changed, so this returns the value passed in.
            return conNum;
        }
        #endregion

        #region FuncMisc

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            // The fonts are disposed after base.Dispose, once the controls that may still use them
            // have been disposed.
            if (disposing)
                foreach (var font in mNewFonts)
                    font.Dispose();
        }
        #endregion

        #region delegates
        public delegate void RefreshUsbStatus(bool hasOpen);
        public delegate void RefreshDspRunStatus();
        public delegate void GetUsbDspCmd(byte[] head, byte[] cmdData);

        public delegate void DelayDialogShowOverHandler();
        public delegate void DelayOverHandler();
        #endregion

        #region FuncUsbProcess

        /// <summary>
        /// Implicit values are 0, 1 and 2 in declaration order.
        /// </summary>
        private enum ProcessID
        {
            ProcessID_ReadDsp = 0,
            ProcessID_WriteTotalDsp,
            ProcessID_WriteMemDsp,
        };

        /// <summary>
        /// Builds the 13-entry context menu (11 items and 2 separators), wires each click to its
        /// handler, and sets the form's fixed size, font and key preview inside a
        /// SuspendLayout/ResumeLayout bracket. The English item texts set here are defaults that
        /// FuncSetToolStripMenuShow replaces from tableLang. The Chinese item keeps its fixed
        /// label.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.contextMenuStripMain = new MyContextMenuStrip();
            this.openConfigFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveConfigFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.readConfigFromDSPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openCloseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.upgrateMcuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.englishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ChineseSimpleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.restoreFatorySettingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.encrpytToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sourcePriorityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autoMuteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStripMain
            // 
            this.contextMenuStripMain.DropShadowEnabled = false;
            this.contextMenuStripMain.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openConfigFileToolStripMenuItem,
            this.saveConfigFileToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripSeparator2,
            this.readConfigFromDSPToolStripMenuItem,
            this.openCloseToolStripMenuItem,
            this.upgrateMcuToolStripMenuItem,
            this.languageToolStripMenuItem,
            this.toolStripSeparator1,
            this.restoreFatorySettingToolStripMenuItem,
            this.encrpytToolStripMenuItem,
            this.sourcePriorityToolStripMenuItem,
            this.autoMuteToolStripMenuItem});
            this.contextMenuStripMain.Name = "contextMenuStripMain";
            this.contextMenuStripMain.Size = new System.Drawing.Size(243, 280);
            this.contextMenuStripMain.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuStripMain_Opening);
            // 
            // openConfigFileToolStripMenuItem
            // 
            this.openConfigFileToolStripMenuItem.Name = "openConfigFileToolStripMenuItem";
            this.openConfigFileToolStripMenuItem.Size = new System.Drawing.Size(242, 24);
            this.openConfigFileToolStripMenuItem.Text = "Open Config File";
            this.openConfigFileToolStripMenuItem.Click += new System.EventHandler(this.OpenConfigFileToolStripMenuItem_Click);
            // 
            // saveConfigFileToolStripMenuItem
            // 
            this.saveConfigFileToolStripMenuItem.Name = "saveConfigFileToolStripMenuItem";
            this.saveConfigFileToolStripMenuItem.Size = new System.Drawing.Size(242, 24);
            this.saveConfigFileToolStripMenuItem.Text = "Save Config File";
            this.saveConfigFileToolStripMenuItem.Click += new System.EventHandler(this.SaveConfigFileToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(242, 24);
            this.saveAsToolStripMenuItem.Text = "Save as ...";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.SaveAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(239, 6);
            // 
            // readConfigFromDSPToolStripMenuItem
            // 
            this.readConfigFromDSPToolStripMenuItem.Name = "readConfigFromDSPToolStripMenuItem";
            this.readConfigFromDSPToolStripMenuItem.Size = new System.Drawing.Size(242, 24);
            this.readConfigFromDSPToolStripMenuItem.Text = "Read Config From DSP";
            this.readConfigFromDSPToolStripMenuItem.Click += new System.EventHandler(this.ReadConfigFromDSPToolStripMenuItem_Click);
            // 
            // openCloseToolStripMenuItem
            // 
            this.openCloseToolStripMenuItem.Name = "openCloseToolStripMenuItem";
            this.openCloseToolStripMenuItem.Size = new System.Drawing.Size(242, 24);
            this.openCloseToolStripMenuItem.Text = "Open/Close Self Mute";
            this.openCloseToolStripMenuItem.Click += new System.EventHandler(this.OpenCloseSelfMuteToolStripMenuItem_Click);
            // 
            // upgrateMcuToolStripMenuItem
            // 
            this.upgrateMcuToolStripMenuItem.Name = "upgrateMcuToolStripMenuItem";
            this.upgrateMcuToolStripMenuItem.Size = new System.Drawing.Size(242, 24);
            this.upgrateMcuToolStripMenuItem.Text = "Upgrade DSP";
            this.upgrateMcuToolStripMenuItem.Click += new System.EventHandler(this.UpgrateMcuToolStripMenuItem_Click);
            // 
            // languageToolStripMenuItem
            // 
            this.languageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.englishToolStripMenuItem,
            this.ChineseSimpleToolStripMenuItem});
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            this.languageToolStripMenuItem.Size = new System.Drawing.Size(242, 24);
            this.languageToolStripMenuItem.Text = "Language";
            // 
            // englishToolStripMenuItem
            // 
            this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            this.englishToolStripMenuItem.Size = new System.Drawing.Size(144, 26);
            this.englishToolStripMenuItem.Text = "English";
            this.englishToolStripMenuItem.Click += new System.EventHandler(this.EnglishToolStripMenuItem_Click);
            // 
            // ChineseSimpleToolStripMenuItem
            // 
            this.ChineseSimpleToolStripMenuItem.Name = "ChineseSimpleToolStripMenuItem";
            this.ChineseSimpleToolStripMenuItem.Size = new System.Drawing.Size(144, 26);
            this.ChineseSimpleToolStripMenuItem.Text = "简体中文";
            this.ChineseSimpleToolStripMenuItem.Click += new System.EventHandler(this.ChineseSimpleToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(239, 6);
            // 
            // restoreFatorySettingToolStripMenuItem
            // 
            this.restoreFatorySettingToolStripMenuItem.Name = "restoreFatorySettingToolStripMenuItem";
            this.restoreFatorySettingToolStripMenuItem.Size = new System.Drawing.Size(242, 24);
            this.restoreFatorySettingToolStripMenuItem.Text = "Factory Reset";
            this.restoreFatorySettingToolStripMenuItem.Click += new System.EventHandler(this.RestoreFatorySettingToolStripMenuItem_Click);
            // 
            // encrpytToolStripMenuItem
            // 
            this.encrpytToolStripMenuItem.Name = "encrpytToolStripMenuItem";
            this.encrpytToolStripMenuItem.Size = new System.Drawing.Size(242, 24);
            this.encrpytToolStripMenuItem.Text = "Encrypt DSP";
            this.encrpytToolStripMenuItem.Click += new System.EventHandler(this.EncrpytToolStripMenuItem_Click);
            // 
            // sourcePriorityToolStripMenuItem
            // 
            this.sourcePriorityToolStripMenuItem.Name = "sourcePriorityToolStripMenuItem";
            this.sourcePriorityToolStripMenuItem.Size = new System.Drawing.Size(242, 24);
            this.sourcePriorityToolStripMenuItem.Text = "Source Priority";
            this.sourcePriorityToolStripMenuItem.Click += new System.EventHandler(this.SourcePriorityToolStripMenuItem_Click);
            // 
            // autoMuteToolStripMenuItem
            // 
            this.autoMuteToolStripMenuItem.Name = "autoMuteToolStripMenuItem";
            this.autoMuteToolStripMenuItem.Size = new System.Drawing.Size(242, 24);
            this.autoMuteToolStripMenuItem.Text = "Auto Mute";
            this.autoMuteToolStripMenuItem.Click += new System.EventHandler(this.autoMuteToolStripMenuItem_Click);
            // 
            // Form1
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(1024, 662);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 9F);
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "Form1";
            this.Text = "DP12";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
            contextMenuStripMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #region USB PROC

        private void FuncWriteTotalDspDataToMcu()
        {
            // The device is muted while the whole configuration is written and the user's mute
            // state is restored at the end. Moving the send steps outside this bracket would make
            // them audible.
            bool bBack = mDP12SetData.mMainMute;
            mDP12SetData.mMainMute = true;

            // This first send pushes the forced mute state before any configuration data goes out.
            DspSendRunStatusConfigData();
      
            // High and Low go through the hi/low mix sender. The four remaining sources go through
            // the aux/optical/Bluetooth sender, one step each.
            DspSendMixHiLowConfigData(DP12_Param.DP12_High);
            processingDialog.Increase();
            DspSendMixHiLowConfigData(DP12_Param.DP12_Low);
            processingDialog.Increase();
            DspSendMixAuxOptBtConfigData(DP12_Param.DP12_Aux);
            processingDialog.Increase();
            DspSendMixAuxOptBtConfigData(DP12_Param.DP12_Optical);
            processingDialog.Increase();
            DspSendMixAuxOptBtConfigData(DP12_Param.DP12_BlueToothAndUsb);
            processingDialog.Increase();
            DspSendMixAuxOptBtConfigData(DP12_Param.DP12_Usb);
            processingDialog.Increase();

            // Indices 0 to 3 match the four output memories held in StructDspCfg.memOut.
            for (int memIndex = 0; memIndex < 4; memIndex++) 
            {
                DspSendOutputConfigData((byte)memIndex);
                processingDialog.Increase();
            }

            // The link and delay groups are sent after all output memories.
            Func_SendPairAndDelayGroupToDsp();       //连接组
            processingDialog.Increase();

            for (int curMem = 0; curMem < 4; curMem++)
            {
                // Channels run 0 to 16 inclusive, which is 17 paths per memory.
                for (int curCh = 0; curCh <= 16; curCh++) 
                {
                    // The progress step counts even when the platform is neither MP6X nor Flux and
                    // nothing is sent, so the total stays fixed.
                    if (Plat.CurPlat == Plat.PlatType.Plat_MP6X) DspSendPassBandOfOnePathConfigData((byte)curMem, (byte)curCh);   
                    else if (Plat.CurPlat == Plat.PlatType.Plat_Flux) DspSendFlux_PassBandOfOnePathConfigData((byte)curMem, (byte)curCh);
                    processingDialog.Increase();

                    // EQ is sent on every platform, unlike the pass band above.
                    DspSendEqOfOnePathConfigData((byte)curMem, (byte)curCh);
                    processingDialog.Increase();
                }
            }

            // Progress steps in this method: 6 mix + 4 outputs + 1 link group + 4×17×2 paths +
            // group volume + run status + priority = 150. The first run-status send is not
            // counted.
            DspSendGroupVolumeCmd();
            processingDialog.Increase();

            // The saved mute state is put back before the second run-status send, so the device
            // ends in the user's state.
            mDP12SetData.mMainMute = bBack;
            DspSendRunStatusConfigData();
            processingDialog.Increase();

            // Source priority is the last step sent and counted before the progress dialog is
            // hidden.
            DspSendUserSourceMemPrioty();
            processingDialog.Increase();

            processingDialog.Hide();
        }

        private void FuncWriteMemDspDataToMcu()
        {
            // Priority is sent first and is not counted in the progress total. This method has no
            // mute bracket.
            DspSendUserSourceMemPrioty();

            // All 4 output memories are sent, but pass band and EQ below cover only the current
            // memory. Steps: 4 + 1 + 17×2 + 1 = 40.
            for (int memIndex = 0; memIndex < 4; memIndex++) 
            {
                DspSendOutputConfigData((byte)memIndex);
                processingDialog.Increase();
            }

            Func_SendPairAndDelayGroupToDsp();       //连接组
            processingDialog.Increase();

            for (int curCh = 0; curCh <= 16; curCh++) 
            {
                // mDP12SetData.mMemory picks the memory, so only the currently selected memory's
                // paths are sent.
                if (Plat.CurPlat == Plat.PlatType.Plat_MP6X) DspSendPassBandOfOnePathConfigData(mDP12SetData.mMemory, (byte)curCh);
                else if (Plat.CurPlat == Plat.PlatType.Plat_Flux) DspSendFlux_PassBandOfOnePathConfigData(mDP12SetData.mMemory, (byte)curCh);
                processingDialog.Increase();

                DspSendEqOfOnePathConfigData(mDP12SetData.mMemory, (byte)curCh);
                processingDialog.Increase();
            }

            // This step sends nothing. It brings the total to 40.
            processingDialog.Increase();
            
            processingDialog.Hide();
        }

        #endregion
        #endregion

        /// <summary>
        /// Sixteen colors repeat the same eight for channels 0–7 and 8–15. The seventeenth entry is
        /// for index 16, the last path in the 0..16 loops.
        /// </summary>
        public static System.Drawing.Color[] cl_mp6x_EqView_OutColor = new System.Drawing.Color[] {
                Color.FromArgb(255,255,0),Color.FromArgb(255,51,0),Color.FromArgb(0,204,255),Color.FromArgb(204,0,153),
                Color.FromArgb(0,0,255),Color.FromArgb(153,0,0),Color.FromArgb(0,255,153),Color.FromArgb(0,255,0),
                Color.FromArgb(255,255,0),Color.FromArgb(255,51,0),Color.FromArgb(0,204,255),Color.FromArgb(204,0,153),
                Color.FromArgb(0,0,255),Color.FromArgb(153,0,0),Color.FromArgb(0,255,153),Color.FromArgb(0,255,0),

                Color.FromArgb(255,255,153,0)
             };

    }
}

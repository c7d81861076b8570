/*
 * Builds the binary command packets that push DSP settings to the device over USB, and holds the
 * marshalling and byte-order helpers they share. Each sender fills a Form1 transfer struct whose
 * header carries command, memory, source and path indices. It reads values from the form's shared
 * settings objects (mDP12SetData, mMP6XSetData, mFluxSetData, mProductDetailGot) and converts
 * gains, delays and filter coefficients to the device's integer formats. It then runs the same
 * three steps: StructToBytes, PackUsbData.PackRawInUsb, then usbIntr.SendDataArranged, which is
 * skipped when usbIntr is null. Some senders also write clamped values back into the settings they
 * read. The XML reader at the end fills mSaveData from one section of a saved configuration.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Text;
using System.Xml;
using System.Runtime.InteropServices;
using CydeVik;
using LibUsbDotNet;

namespace DP12_PC
{
	/// <summary>
	/// Form1 µÄÕªÒªËµÃ÷¡£
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form
	{

        public Form1.GetUsbDspCmd getUsbDspCmdData;
        public Form1.RefreshUsbStatus refUsbStatus;
        public Form1.RefreshDspRunStatus refDspRunStatus;
        /// <summary>
        /// Standard Win32 WM_CLOSE message code, the value a window treats as a close request when
        /// it arrives through PostMessage.
        /// </summary>
        public const int WM_CLOSE  = 0x0010;

        /// <summary>
        /// Standard Win32 values: WM_SYSCOMMAND carries a system-menu command in wParam, and the
        /// three SC_ codes are the minimize, restore and maximize commands it can carry.
        /// </summary>
        private const int WM_SYSCOMMAND = 0x0112;  private const int SC_MINIMIZE = 0xF020;  private const int SC_RESTORE  = 0xF120;  private const int SC_MAXIMIZE = 0xF030;  
        private MyContextMenuStrip contextMenuStripMain;
        
	   private System.Windows.Forms.ToolStripMenuItem restoreFatorySettingToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveConfigFileToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem readConfigFromDSPToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openConfigFileToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem openCloseToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem upgrateMcuToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem languageToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem englishToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ChineseSimpleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem encrpytToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sourcePriorityToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem autoMuteToolStripMenuItem;

        /// <summary>
        /// Win32 FindWindow; the first argument is the window class name, taken as IntPtr so
        /// IntPtr.Zero matches any class, and the result is IntPtr.Zero when no top-level window
        /// has the given title.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow", CharSet = CharSet.Auto)]
        static extern IntPtr FindWindow(IntPtr hwnd, string title);


        /// <summary>
        /// Win32 PostMessage queues the message for the window's thread and returns at once without
        /// waiting for it to be handled; a nonzero result means the message was queued.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "PostMessage", CharSet = CharSet.Auto)]
        public static extern int PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);


        //////////////////////////////////////////////////////////////////////////


		//å‘esp32å‘é€ USB in DSP æ•°æ®
		private void DspSendInputConfigData()
		{
			// Input settings go out with an all-clear enable mask, no inverted inputs and
			// zero-filled gain and delay arrays; only the header's source and memory indices come
			// from mDP12SetData, so no per-input values are read here.
			Form1.StructDspInputTrans dspInTrans = new Form1.StructDspInputTrans();

			//å¡«å……å‘½ä»¤å’Œèµ„æºåŠå†…å­˜
			dspInTrans.transHead.cmdIndex = (byte)Enum_DspSendCmd.DspSendCmd_InputCfg;
			dspInTrans.transHead.sourceIndex  = (byte)mDP12SetData.mInputSource;
			dspInTrans.transHead.memIndex     = (byte)mDP12SetData.mMemory;

			//----------------------------
			//è·¯ç”±æœ€å¤§çš„ä¸‹æ ‡æ˜¯æ— æ•ˆçš„, æ— æ•ˆå¡«å……
			dspInTrans.transHead.pathIndex = 0;

			//å¡«å……è¾“å…¥éƒ¨åˆ†
			//è¾“å…¥é…ç½®
			ushort enableInput    = 0;

			//æ¸…å…¨å±€æ•°æ®
			dspInTrans.dspInputData.enableInput   = enableInput;
			// New arrays start zeroed, so every path's gain and delay value is sent as 0; the
			// arrays must still be allocated at DP12_MaxPath so the struct marshals to its full
			// size.
			dspInTrans.dspInputData.gainIntValue = new ushort[DP12_Param.DP12_MaxPath];
			ushort revertInput    = 0;
			dspInTrans.dspInputData.revertInput = revertInput;
			dspInTrans.dspInputData.delayIntValue = new ushort[DP12_Param.DP12_MaxPath];

			//---------------------------

            int dspInTransLen;
            // The send sequence shared by every sender in this class: marshal the struct to its
            // native byte layout, frame it with PackRawInUsb, then hand the frame to usbIntr; with
            // no usbIntr the packet is built and silently dropped.
            byte[] dspInTransBuf = StructToBytes(dspInTrans, out dspInTransLen);
            int transLen;
            byte[] outTrans = PackUsbData.PackRawInUsb(dspInTransBuf, dspInTransLen, out transLen);
            if (null != usbIntr)
                usbIntr.SendDataArranged(outTrans, transLen);

 //------------------------------------------------------------
		   return;
		}

		private void DspSendMixHiLowConfigData(int srcIndex)
		{
			// Only the high-level and low-level sources have this mix table; any other srcIndex
			// returns before anything is built or sent.
			if (DP12_Param.DP12_High != srcIndex && DP12_Param.DP12_Low != srcIndex)
				return;

			// The grid is output path i by input j, both DP12_MaxPath wide, read from
			// mMp6xHighLowInputMix indexed directly by srcIndex, so that array's first dimension
			// must cover both DP12_High and DP12_Low.
			Form1.StructDspHiLowMixTrans dspInTemp = new Form1.StructDspHiLowMixTrans();
			dspInTemp.transHead.cmdIndex = (byte)Enum_DspSendCmd.DspSendCmd_MixHiLowCfg;
			// Memory index is fixed at 0 for mix commands; the source index in the header selects
			// which mix table the packet describes.
			dspInTemp.transHead.memIndex = 0;
			dspInTemp.transHead.sourceIndex = (byte)srcIndex;
			dspInTemp.transHead.pathIndex = 0;

			dspInTemp.mixTransHiLow = new Form1.StructMixHiLowInput[DP12_Param.DP12_MaxPath];
			for (int i = 0; i < DP12_Param.DP12_MaxPath; i++)
			{
				dspInTemp.mixTransHiLow[i].mixHiLowInput = new ushort[DP12_Param.DP12_MaxPath];
				for (int j = 0; j < DP12_Param.DP12_MaxPath; j++)
				{
					//æœ‰æ•ˆä½ä¸ºEnableï¼Œè¾“å…¥å¢žç›Šä¸ºå€¼çš„åæ•°ä¹˜ä»¥10,å¯¹æ¯”å¢žç›Šçš„é…ç½®æ–¹å¼
					if (!mMP6XSetData.mMp6xHighLowInputMix[srcIndex, i, j].mbEnable)
						dspInTemp.mixTransHiLow[i].mixHiLowInput[j] = 0xFFFF;
					else
					{
						// A disabled cell goes out as 0xFFFF; an enabled one as its gain negated,
						// times ten and floored, so -12.5 becomes 125.
						double mixinputGain = mMP6XSetData.mMp6xHighLowInputMix[srcIndex, i, j].mInputGain;
						// A gain outside the input track range is replaced by the track maximum
						// both in the packet and in mMP6XSetData, so the form's stored value
						// changes as a side effect of sending.
						if (mixinputGain < DP12_Param.DP12_InputGainTrackMin || mixinputGain > DP12_Param.DP12_InputGainTrackMax)  //é˜²æ­¢å¢žç›Šä¸æ˜¯æœ‰æ•ˆçš„æ•°
						{
							mixinputGain = DP12_Param.DP12_InputGainTrackMax;
							mMP6XSetData.mMp6xHighLowInputMix[srcIndex, i, j].mInputGain = DP12_Param.DP12_InputGainTrackMax;
						}
						dspInTemp.mixTransHiLow[i].mixHiLowInput[j] = (ushort)(Math.Floor(-1.0 * mixinputGain * 10.0));
					}
				}
			}

			int dspInTransLen;
			byte[] dspInTransBuf = StructToBytes(dspInTemp, out dspInTransLen);

			int transLen;
			byte[] outTrans = PackUsbData.PackRawInUsb(dspInTransBuf, dspInTransLen, out transLen);
			if (null != usbIntr)
				usbIntr.SendDataArranged(outTrans, transLen);
		}

		private void DspSendMixAuxOptBtConfigData(int srcIndex)
		{
			// Maps the source to its row of mMp6xAuxOptBtInputMix: Aux 0, Optical 1,
			// BlueToothAndUsb 2, Usb 3; any other source returns without sending. The header still
			// carries the original srcIndex, not this row number.
			int nSrcIndex = 0;
			if (DP12_Param.DP12_Aux == srcIndex)
			{
				nSrcIndex = 0;
			}
			else if (DP12_Param.DP12_Optical == srcIndex)
			{
				nSrcIndex = 1;
			}
			else if (DP12_Param.DP12_BlueToothAndUsb == srcIndex)
			{
				nSrcIndex = 2;
			}
			else if (DP12_Param.DP12_Usb == srcIndex)
			{
				nSrcIndex = 3;
			}
			else
				return;

			Form1.StructDspAuxOptBtMixTrans dspInTemp = new Form1.StructDspAuxOptBtMixTrans();
			dspInTemp.transHead.cmdIndex = (byte)Enum_DspSendCmd.DspSendCmd_MixAuxOptBtCfg;
			dspInTemp.transHead.memIndex = 0;
			dspInTemp.transHead.sourceIndex = (byte)srcIndex;
			dspInTemp.transHead.pathIndex = 0;

			dspInTemp.mixTransAuxOptBt = new Form1.StructMixMixAuxOptBtInput[DP12_Param.DP12_MaxPath];
			for (int i = 0; i < DP12_Param.DP12_MaxPath; i++)
			{
				// Each output path carries DP12_TransMixPathNumPerPath input cells here rather
				// than DP12_MaxPath as in the high/low mix; the disable marker, clamping and gain
				// encoding are the same.
				dspInTemp.mixTransAuxOptBt[i].mixAuxOptBtInput = new ushort[DP12_Param.DP12_TransMixPathNumPerPath];
				for (int j = 0; j < DP12_Param.DP12_TransMixPathNumPerPath; j++)
				{
					//æœ‰æ•ˆä½ä¸ºEnableï¼Œè¾“å…¥å¢žç›Šä¸ºå€¼çš„åæ•°ä¹˜ä»¥10,å¯¹æ¯”å¢žç›Šçš„é…ç½®æ–¹å¼
					if (!mMP6XSetData.mMp6xAuxOptBtInputMix[nSrcIndex, i, j].mbEnable)
						dspInTemp.mixTransAuxOptBt[i].mixAuxOptBtInput[j] = 0xFFFF;
					else
					{
						double mixinputGain = mMP6XSetData.mMp6xAuxOptBtInputMix[nSrcIndex, i, j].mInputGain;
						if (mixinputGain < DP12_Param.DP12_InputGainTrackMin || mixinputGain > DP12_Param.DP12_InputGainTrackMax)  //é˜²æ­¢å¢žç›Šä¸æ˜¯æœ‰æ•ˆçš„æ•°
						{
							mixinputGain = DP12_Param.DP12_InputGainTrackMax;
							mMP6XSetData.mMp6xAuxOptBtInputMix[nSrcIndex, i, j].mInputGain = DP12_Param.DP12_InputGainTrackMax;
						}
						dspInTemp.mixTransAuxOptBt[i].mixAuxOptBtInput[j] = (ushort)(Math.Floor(-1.0 * mixinputGain * 10.0));
					}
				}
			}

			int dspInTransLen;
			byte[] dspInTransBuf = StructToBytes(dspInTemp, out dspInTransLen);

			int transLen;
			byte[] outTrans = PackUsbData.PackRawInUsb(dspInTransBuf, dspInTransLen, out transLen);
			if (null != usbIntr)
				usbIntr.SendDataArranged(outTrans, transLen);
		}

		//å‘esp32å‘é€ USB in DSP æ•°æ®
		private void DspSendOutputConfigData(int inMem)
		{
			// Output settings for memory inMem; source and path header fields are fixed at 0, and
			// every per-path value is read from mDP12SetData.mDp12OutputSet[inMem, i].
			Form1.StructDspOutTrans dspOutTrans = new Form1.StructDspOutTrans();

			//å¡«å……å‘½ä»¤å’Œèµ„æºåŠå†…å­˜
			dspOutTrans.transHead.cmdIndex = (byte)Enum_DspSendCmd.DspSendCmd_OutputCfg;
			dspOutTrans.transHead.memIndex = (byte)inMem;
			dspOutTrans.transHead.sourceIndex = 0;

			//è·¯ç”±æ— æ•ˆï¼Œå¡«å……å…¨0x0ff
			dspOutTrans.transHead.pathIndex = 0;

			//----------------------------------
			//å¡«å……è¾“å‡ºéƒ¨åˆ†
			ushort enableOutput = 0;
			// Enable mask: bit i is set when output path i is not muted. Paths at or past
			// mProductOutPathCount are skipped and keep bit 0, so with 3 paths and path 1 muted
			// the mask is 0x0005.
			for (int i = 0; i < DP12_Param.DP12_MaxPath; i++)
			{
                if (i >= mProductDetailGot.mProductOutPathCount)
                {
                    continue;
                }
				if (!mDP12SetData.mDp12OutputSet[inMem, i].bMute)
				{
					enableOutput |= (ushort)(1 << i);
				}
			}

			//æ¸…å…¨å±€æ•°æ®
			//---------------------------------
			dspOutTrans.dspOutData.enableOutput = enableOutput;
			// Skipped paths stay 0 in this array because new arrays start zeroed.
			dspOutTrans.dspOutData.gainIntValue = new ushort[DP12_Param.DP12_MaxPath];
			for (int i = 0; i < DP12_Param.DP12_MaxPath; i++)
			{
                if (i >= mProductDetailGot.mProductOutPathCount)
                {
                    continue;
                }
                // An out-of-range output gain is reset to the track maximum and written back to
                // mDP12SetData. The packet holds -gain*10 rounded away from zero, so -3.25 becomes
                // 33.
                double gain = mDP12SetData.mDp12OutputSet[inMem, i].mGain;
                if (gain < DP12_Param.DP12_OutputGainTrackMin || gain > DP12_Param.DP12_OutputGainTrackMax)  //é˜²æ­¢å¢žç›Šä¸æ˜¯æœ‰æ•ˆçš„æ•° 
                {
                    gain = DP12_Param.DP12_OutputGainTrackMax;
                    mDP12SetData.mDp12OutputSet[inMem, i].mGain = DP12_Param.DP12_OutputGainTrackMax;
                }
				dspOutTrans.dspOutData.gainIntValue[i] = (ushort)(Math.Round(-1.0 * gain * 10.0, MidpointRounding.AwayFromZero));
			}
			//-----------------------------
			ushort revertOutput = 0;
			// Polarity mask: bit i is set when b180Dge is true for path i, with the same product
			// path-count cutoff as the enable mask.
			for (int i = 0; i < DP12_Param.DP12_MaxPath; i++)
			{
                if (i >= mProductDetailGot.mProductOutPathCount)
                {
                    continue;
                }
				if (mDP12SetData.mDp12OutputSet[inMem, i].b180Dge)
				{
					revertOutput |= (ushort)(1 << i);
				}
			}
			dspOutTrans.dspOutData.revertOutput = revertOutput;
			dspOutTrans.dspOutData.delayIntValue = new ushort[DP12_Param.DP12_MaxPath];
			for (int i = 0; i < DP12_Param.DP12_MaxPath; i++)
			{
                // On MP6X, delays are sent only while the delay button is selected; otherwise
                // every path gets 0. On Flux, a path's delay is sent only when its delay-group
                // flag is set for the memory being sent. On any other platform the delay array stays
                // all zero.
                if (Plat.CurPlat == Plat.PlatType.Plat_MP6X)
                {
                    if (button_mp6x_delayByPass.selected)
                    {
                        // Paths beyond the product's path count are sent with 0 delay, and the
                        // loop moves on without reading their stored delay.
                        if (i >= mProductDetailGot.mProductOutPathCount)
                        {
                            dspOutTrans.dspOutData.delayIntValue[i] = 0;
                            continue;
                        }

                        double delay = mDP12SetData.mDp12OutputSet[inMem, i].mDelay;
                        if (delay < DP12_Param.DP12_InputDelayTrackMin || delay > DP12_Param.DP12_InputDelayTrackMax)  //é˜²æ­¢å»¶æ—¶ä¸æ˜¯æœ‰æ•ˆçš„æ•°
                        {
                            delay = DP12_Param.DP12_InputDelayTrackMin;
                            mDP12SetData.mDp12OutputSet[inMem, i].mDelay = DP12_Param.DP12_InputDelayTrackMin;
                        }
                        // Delay goes out in hundredths, rounded. For example, 1.228 becomes 123. An
                        // out-of-range delay is first reset to the track minimum and stored back.
                        dspOutTrans.dspOutData.delayIntValue[i] = (ushort)(Math.Round(delay * 100.0));
                    }
                    else
                        dspOutTrans.dspOutData.delayIntValue[i] = 0;
                }
                else if (Plat.CurPlat == Plat.PlatType.Plat_Flux)
                {
                    if (false == mMP6XSetData.mDelayGroup[inMem, i])
                        dspOutTrans.dspOutData.delayIntValue[i] = 0;
                    else
                    {
                        if (i >= mProductDetailGot.mProductOutPathCount)
                        {
                            dspOutTrans.dspOutData.delayIntValue[i] = 0;
                            continue;
                        }

                        double delay = mDP12SetData.mDp12OutputSet[inMem, i].mDelay;
                        if (delay < DP12_Param.DP12_InputDelayTrackMin || delay > DP12_Param.DP12_InputDelayTrackMax)  //é˜²æ­¢å»¶æ—¶ä¸æ˜¯æœ‰æ•ˆçš„æ•°
                        {
                            delay = DP12_Param.DP12_InputDelayTrackMin;
                            mDP12SetData.mDp12OutputSet[inMem, i].mDelay = DP12_Param.DP12_InputDelayTrackMin;
                        }
                        dspOutTrans.dspOutData.delayIntValue[i] = (ushort)(Math.Round(delay * 100.0));
                    }
                }
			}
			//--------------------

			//-------------------
			dspOutTrans.groupData.groupGain = new byte[DP12_Param.DP12_MaxGroup];
			// Group gain byte: magnitude of volume*10 truncated into the low bits, with 0x80 set
			// when the volume is zero or negative. For example -4.5 gives 45 | 0x80 = 0xAD, and
			// 2.0 gives 20.
			for (int i = 0; i < DP12_Param.DP12_MaxGroup; i++)
			{
				dspOutTrans.groupData.groupGain[i] = (byte)((byte)Math.Abs(mMP6XSetData.mGroupVolume[i] * 10.0) | ((mMP6XSetData.mGroupVolume[i] > 0.0) ? 0 : 0x80));
			}

			//--------------------
			uint mGroupVolume = 0;
			// Bit i marks output path i as a member of the volume group, again only for paths
			// within the product's path count.
			for (int i = 0; i < DP12_Param.DP12_MaxPath; i++)
			{
                if (i >= mProductDetailGot.mProductOutPathCount)
                {
                    continue;
                }
				if (mMP6XSetData.mOutVolumeGroup[i])
					mGroupVolume |= (uint)(1 << i);
			}
			dspOutTrans.groupData.mGroupVolume = mGroupVolume;

			int dspInTransLen;
			byte[] dspInTransBuf = StructToBytes(dspOutTrans, out dspInTransLen);
			int transLen;
			byte[] outTrans = PackUsbData.PackRawInUsb(dspInTransBuf, dspInTransLen, out transLen);
			if (null != usbIntr)
				usbIntr.SendDataArranged(outTrans, transLen);
		}

		//å‘esp32å‘é€è¿è¡ŒçŠ¶æ€å‚æ•°
		private void DspSendRunStatusConfigData()
		{
			// Main run status: memory, source, mute and main volume from mDP12SetData plus four
			// group gains; memory and source appear both in the header and in the status body, and
			// reserve2 and mCrc are sent as 0.
			Form1.StructRunStaTrans runSta = new Form1.StructRunStaTrans();
			runSta.transHead.cmdIndex = (byte)Enum_DspSendCmd.DspSendCmd_MainStatus;
			runSta.transHead.memIndex = (byte)mDP12SetData.mMemory;
			runSta.transHead.sourceIndex = (byte)mDP12SetData.mInputSource;
			runSta.transHead.pathIndex = 0;

			runSta.runStatus.flag = 0xA5;
			runSta.runStatus.bMute = (byte)((mDP12SetData.mMainMute == true) ? 1 : 0);
			runSta.runStatus.bSource = (byte)mDP12SetData.mInputSource;
			runSta.runStatus.memIndex = (byte)mDP12SetData.mMemory;
			// Main volume is negated, scaled by ten and truncated toward zero by the cast, so
			// -20.57 becomes 205.
			runSta.runStatus.gainInt = (ushort)(-1.0 * mDP12SetData.mMainVolume * 10.0);
			runSta.runStatus.groupGainSub = new byte[4];
			// Only the first four group volumes go into the status, each encoded with the same
			// sign-bit scheme as the output command's group gains.
			for (int i = 0; i < 4; i++)
			{
				runSta.runStatus.groupGainSub[i] = (byte)((byte)Math.Abs(mMP6XSetData.mGroupVolume[i] * 10.0) | ((mMP6XSetData.mGroupVolume[i] > 0.0) ? 0 : 0x80));
			}
			// multiFlag is 1 only when the current source is the shared Bluetooth/USB input and
			// mbBluetoothOrUsb is true; every other case sends 0.
			runSta.runStatus.multiFlag = (byte)((DP12_Param.DP12_BlueToothAndUsb == mDP12SetData.mInputSource) ? ((mDP12SetData.mbBluetoothOrUsb == true) ? 1 : 0) : 0);
			runSta.runStatus.reserve2 = 0;
			runSta.runStatus.mCrc = 0;

			int dspInTransLen;
			byte[] dspInTransBuf = StructToBytes(runSta, out dspInTransLen);
			int transLen;
			byte[] outTrans = PackUsbData.PackRawInUsb(dspInTransBuf, dspInTransLen, out transLen);
			if (null != usbIntr)
				usbIntr.SendDataArranged(outTrans, transLen);
		}

		//å‘é€å…¶ä¸­ä¸€è·¯çš„é«˜ä½Žé€šæ»¤æ³¢å™¨å‚æ•°
		private void DspSendPassBandOfOnePathConfigData(int inMem, int inPath)
		{
			// One output path's band limits: mHlps[0] supplies the low-frequency fields and
			// coefficients and mHlps[1] the high-frequency ones, each as four stages of five
			// coefficients.
			Form1.StructPassBandTrans oneHlps = new Form1.StructPassBandTrans();
			oneHlps.transHead.cmdIndex = (byte)Enum_DspSendCmd.DspSendCmd_PassBandOfOnePath;
			oneHlps.transHead.memIndex = (byte)inMem;
			oneHlps.transHead.pathIndex = (byte)inPath;

			oneHlps.transHead.sourceIndex = 0;

			oneHlps.passBandParam.lowFreq = (ushort)mDP12SetData.mDp12OutputSet[inMem, inPath].mHlps[0].Fc;
			oneHlps.passBandParam.highFreq = (ushort)mDP12SetData.mDp12OutputSet[inMem, inPath].mHlps[1].Fc;
			oneHlps.passBandParam.lowSlope = (byte)mDP12SetData.mDp12OutputSet[inMem, inPath].mHlps[0].Slope;
			oneHlps.passBandParam.highSlope = (byte)mDP12SetData.mDp12OutputSet[inMem, inPath].mHlps[1].Slope;
			oneHlps.passBandParam.lowFilterType = (byte)mDP12SetData.mDp12OutputSet[inMem, inPath].mHlps[0].filterType;
			oneHlps.passBandParam.highFilterType = (byte)mDP12SetData.mDp12OutputSet[inMem, inPath].mHlps[1].filterType;

			// dataCh1 holds four stages of five coefficients, stage i at indices i*5 to i*5+4;
			// stageUsed is not consulted, so all four stages are sent every time.
			double[] dataCh1 = new double[5 * 4];
			for (int i = 0; i < 5 * 4; i++)
				dataCh1[i] = 0.0;
			byte stageUsed;
			StaticFunc.HlpGetCoff(mDP12SetData.mDp12OutputSet[inMem, inPath].mHlps[0], dataCh1, out stageUsed);
			oneHlps.passBandParam.lowFreqCoff = new Form1.StructCoff[4];
			for (int i = 0; i < 4; i++)
			{
				oneHlps.passBandParam.lowFreqCoff[i].CoffData = new uint[5];
                // When the low filter's Fc is at or below DP12_FreqMin, each stage is sent as the
                // fixed raw set 0, 0, 1, 0, 0, without Q24 conversion or byte swap. Otherwise each
                // coefficient is converted with CalcQ24HexOfDecimal and byte-swapped by
                // UInt32Small2Big.
                if (mDP12SetData.mDp12OutputSet[inMem, inPath].mHlps[0].Fc <= DP12_Param.DP12_FreqMin)
                {
                    oneHlps.passBandParam.lowFreqCoff[i].CoffData[0] = 0;
                    oneHlps.passBandParam.lowFreqCoff[i].CoffData[1] = 0;
                    oneHlps.passBandParam.lowFreqCoff[i].CoffData[2] = 1;
                    oneHlps.passBandParam.lowFreqCoff[i].CoffData[3] = 0;
                    oneHlps.passBandParam.lowFreqCoff[i].CoffData[4] = 0;
                }
                else
                {
                    for (int j = 0; j < 5; j++)
                    {
                        oneHlps.passBandParam.lowFreqCoff[i].CoffData[j] = UInt32Small2Big(DspDataTrans.CalcQ24HexOfDecimal(dataCh1[i * 5 + j]));
                    }
                }
			}

            //---------------
            HLPS highHlps = new HLPS();
            // The high filter's coefficients come from a separate HLPS filled by CopyFrom, so
            // clamping Fc to 22000 when it reaches DP12_FreqMax affects only the coefficients; the
            // highFreq field above still carries the stored Fc.
            highHlps.CopyFrom(mDP12SetData.mDp12OutputSet[inMem, inPath].mHlps[1]);
            if (highHlps.Fc >= DP12_Param.DP12_FreqMax)
                highHlps.Fc = 22000;
            // Cleared again so values from the low filter cannot remain in any stage that
            // HlpGetCoff leaves unwritten.
            for (int i = 0; i < 5 * 4; i++)
                dataCh1[i] = 0.0;
            StaticFunc.HlpGetCoff(highHlps, dataCh1, out stageUsed);
            oneHlps.passBandParam.highFreqCoff = new Form1.StructCoff[4];
            for (int i = 0; i < 4; i++)
            {
                oneHlps.passBandParam.highFreqCoff[i].CoffData = new uint[5];
                for (int j = 0; j < 5; j++)
                {
                    oneHlps.passBandParam.highFreqCoff[i].CoffData[j] = UInt32Small2Big(DspDataTrans.CalcQ24HexOfDecimal(dataCh1[i * 5 + j]));
                }
            }
            //---------------
            int dspInTransLen;
			byte[] dspInTransBuf = StructToBytes(oneHlps, out dspInTransLen);
			int transLen;
			byte[] outTrans = PackUsbData.PackRawInUsb(dspInTransBuf, dspInTransLen, out transLen);
			if (null != usbIntr)
				usbIntr.SendDataArranged(outTrans, transLen);

		}

		//å‘é€FLUX_DSPå…¶ä¸­ä¸€è·¯çš„é«˜ä½Žé€šæ»¤æ³¢å™¨å‚æ•°
		private void DspSendFlux_PassBandOfOnePathConfigData(int inMem, int inPath)
		{
			// Flux variant: each path carries 2 * 4 filter entries, one per cell of the
			// DP12_LowHighSndNumPerPath by DP12_LowHighFstNumPerPath grid, each with its own
			// frequency, gain, Q, slope, type, high/low flag and two coefficient stages.
			Form1.StructFluxPassBandTrans oneHlps = new Form1.StructFluxPassBandTrans();
			oneHlps.transHead.cmdIndex = (byte)Enum_DspSendCmd.DspSendCmd_Flux_PassBandOfOnePath;
			oneHlps.transHead.memIndex = (byte)inMem;
			oneHlps.transHead.pathIndex = (byte)inPath;

			oneHlps.transHead.sourceIndex = 0;

			double[] dataCh1 = new double[5 * 4];

			//------------------------------------
			oneHlps.passBandParam.FluxHighLowFilter = new Form1.StructFluxHighLowFilter[2 * 4];

			for (int i = 0; i < DP12_Param.DP12_LowHighSndNumPerPath; i++)
			{
				for (int j = 0; j < DP12_Param.DP12_LowHighFstNumPerPath; j++)
				{
					// Row-major flattening, pos = i * DP12_LowHighFstNumPerPath + j, so the
					// product of the two counts must not exceed the 8 entries allocated above.
					int pos = i * DP12_Param.DP12_LowHighFstNumPerPath + j;
					oneHlps.passBandParam.FluxHighLowFilter[pos] = new Form1.StructFluxHighLowFilter();

					oneHlps.passBandParam.FluxHighLowFilter[pos].FluxFreq = (uint)mFluxSetData.mFluxOutputSet[inMem, inPath].mHlps[i, j].Fc;
                    // Gain and Q go out as Q24 values without the byte swap that is applied to the
                    // coefficients; UseFluxEqAndPassBandData reads both back.
                    oneHlps.passBandParam.FluxHighLowFilter[pos].FluxGain = DspDataTrans.CalcQ24HexOfDecimal(mFluxSetData.mFluxOutputSet[inMem, inPath].mHlps[i, j].Gain_Value);
                    oneHlps.passBandParam.FluxHighLowFilter[pos].FluxQ = DspDataTrans.CalcQ24HexOfDecimal(mFluxSetData.mFluxOutputSet[inMem, inPath].mHlps[i, j].Q_Value);
					oneHlps.passBandParam.FluxHighLowFilter[pos].FluxSlope = (byte)mFluxSetData.mFluxOutputSet[inMem, inPath].mHlps[i, j].Slope;
					oneHlps.passBandParam.FluxHighLowFilter[pos].FluxFilterType = (byte)mFluxSetData.mFluxOutputSet[inMem, inPath].mHlps[i, j].filterType;
					oneHlps.passBandParam.FluxHighLowFilter[pos].FluxHiOrLow = (byte)mFluxSetData.mFluxOutputSet[inMem, inPath].mHlps[i, j].hiLowType;

                    // Coefficients come from a separate HLPS so the 22000 clamp at DP12_FreqMax
                    // does not alter FluxFreq, which already holds the stored Fc.
                    HLPS hl = new HLPS();
                    hl.CopyFrom(mFluxSetData.mFluxOutputSet[inMem, inPath].mHlps[i, j]);
                    if (hl.Fc >= DP12_Param.DP12_FreqMax)
                        hl.Fc = 22000;
					byte stageUsed;
					// dataCh1 is reused for every grid cell and zeroed before each computation so
					// one filter's values never leak into the next.
					for (int k = 0; k < 5 * 4; k++)
						dataCh1[k] = 0.0;
					StaticFunc.HlpGetCoff(hl, dataCh1, out stageUsed);

					oneHlps.passBandParam.FluxHighLowFilter[pos].FreqCoff = new Form1.StructCoff[2];
					// Only the first two stages, dataCh1 indices 0 to 9, of the twenty computed
					// slots are sent for each filter.
					for (int kk = 0; kk < 2; kk++)
					{
						oneHlps.passBandParam.FluxHighLowFilter[pos].FreqCoff[kk].CoffData = new uint[5];
						for (int jj = 0; jj < 5; jj++)
						{
							oneHlps.passBandParam.FluxHighLowFilter[pos].FreqCoff[kk].CoffData[jj] = UInt32Small2Big(DspDataTrans.CalcQ24HexOfDecimal(dataCh1[kk * 5 + jj]));
						}
					}
				}
			}

			//-------------------------------------
			int dspInTransLen;
			byte[] dspInTransBuf = StructToBytes(oneHlps, out dspInTransLen);
			int transLen;
			byte[] outTrans = PackUsbData.PackRawInUsb(dspInTransBuf, dspInTransLen, out transLen);
			if (null != usbIntr)
				usbIntr.SendDataArranged(outTrans, transLen);
		}




		//å‘é€å…¶ä¸­ä¸€è·¯çš„å‡è¡¡å¨å‚æ•°
		private void DspSendEqOfOnePathConfigData(int inMem, int inPath)
		{
			// Sends all DP12_EqNumPerGroup bands of one path's EQ for memory inMem, each with its
			// settings and five coefficients, followed by the path's bypass flag.
			Form1.SturctEqTrans onePathEq = new Form1.SturctEqTrans();

			//------
			onePathEq.transHead.cmdIndex = (byte)Enum_DspSendCmd.DspSendCmd_EqOfOnePath;
			onePathEq.transHead.memIndex = (byte)inMem;
			onePathEq.transHead.pathIndex = (byte)inPath;
			onePathEq.transHead.sourceIndex = 0;

			double[] dataCh1 = new double[5];

			onePathEq.eqGroup.eq = new Form1.StructEqCoff[DP12_Param.DP12_EqNumPerGroup];
			for (int i = 0; i < DP12_Param.DP12_EqNumPerGroup; i++)
			{
				//èµ‹å€¼Eqå†…å®¹
				onePathEq.eqGroup.eq[i].freq = mDP12SetData.mDp12OutputSet[inMem, inPath].mEq[i].Fc;
				// Gain goes out as sign and magnitude in 16 bits: gain*10 rounded, with bit 15 set
				// for a cut. For example -3.5 gives 35 | 0x8000 = 0x8023.
				int gain = (int)Math.Round(mDP12SetData.mDp12OutputSet[inMem, inPath].mEq[i].Gain * 10.0, 0); //è®¾ç½®çš„EQå¢žç›Šåªèƒ½ä¸ºä¸€ä½Žå°æ•°ç‚¹
				ushort gainUShort = 0;

				if (gain >= 0x0)
					gainUShort = (ushort)gain;
				else
				{
					gainUShort = (ushort)(-1 * gain);
					gainUShort |= 1 << 15;
				}
				onePathEq.eqGroup.eq[i].gain = gainUShort;
				// Q goes out as Q*10 rounded into one byte, so 1.41 becomes 14; a byte holds this
				// encoding only for Q up to 25.5.
				onePathEq.eqGroup.eq[i].Q = (byte)((int)Math.Round(mDP12SetData.mDp12OutputSet[inMem, inPath].mEq[i].Q * 10.0, 0)); //è®¾ç½®çš„EQå¢žç›ŠåªèƒQæ˜¯ä¸¤ä½Žå°æ•°ç‚¹
                onePathEq.eqGroup.eq[i].reserve1 = 0;
                onePathEq.eqGroup.eq[i].reserve2 = 0;
                onePathEq.eqGroup.eq[i].reserve3 = 0;

				onePathEq.eqGroup.eq[i].CoffData = new uint[5];
				// EqGetCoff fills five coefficients for this band into dataCh1, which is reused
				// for every band; each is converted to Q24 and byte-swapped like the pass-band
				// coefficients.
				StaticFunc.EqGetCoff(mDP12SetData.mDp12OutputSet[inMem, inPath].mEq[i], dataCh1);
                for (int j = 0; j < 5; j++)
                {
                    onePathEq.eqGroup.eq[i].CoffData[j] = UInt32Small2Big(DspDataTrans.CalcQ24HexOfDecimal(dataCh1[j]));
                }
			}

			//----------------------------------
			onePathEq.eqGroup.byPass = mDP12SetData.mDp12OutputSet[inMem, inPath].bEqBypass ? (byte)1 : (byte)0;
			onePathEq.eqGroup.reserve1 = 0;
			onePathEq.eqGroup.reserve2 = 0;
			onePathEq.eqGroup.reserve3 = 0;

			int dspInTransLen;
			byte[] dspInTransBuf = StructToBytes(onePathEq, out dspInTransLen);
			int transLen;
			byte[] outTrans = PackUsbData.PackRawInUsb(dspInTransBuf, dspInTransLen, out transLen);
			if (null != usbIntr)
				usbIntr.SendDataArranged(outTrans, transLen);
		}

		//å‘é€å…¶ä¸­ç”¨æˆ·è®¾ç½®æŽ§åˆ¶å™¨çš„æ¯”ç‰¹å’Œè¾“å…¥ä¼˜å…ˆçº§æ•°æ®
		private bool DspSendUserSourceMemPrioty()
		{
			// Sends the user masks for sources and memories and the user-set source priority with
			// the current memory and source in the header. Returns true whether or not usbIntr
			// exists or the send succeeds.
			Form1.StructUserSourceMemPriotyTrans usTrans = new Form1.StructUserSourceMemPriotyTrans();
			usTrans.transHead.cmdIndex = (byte)Enum_DspSendCmd.DspSendCmd_UserSourceMemPrioty;
			usTrans.transHead.memIndex = (byte)mDP12SetData.mMemory;
			usTrans.transHead.pathIndex = 0;
			usTrans.transHead.sourceIndex = (byte)mDP12SetData.mInputSource;
			
			usTrans.userSourceMemPriotyData.userMaskSource = mDP12SetData.mbUserMaskSource;
			usTrans.userSourceMemPriotyData.userMaskMem = mDP12SetData.mbUserMaskMemory;
			usTrans.userSourceMemPriotyData.bReserve1 = 0;

			usTrans.userSourceMemPriotyData.bHasUserSetSourcePrioty = mDP12SetData.mbHasUserSetSourcePrioty == true ? (byte)1 : (byte)0;
			usTrans.userSourceMemPriotyData.userSetSourcePrioty = mDP12SetData.mUserSetSourcePrioty;

			int dspInTransLen;
			byte[] dspInTransBuf = StructToBytes(usTrans, out dspInTransLen);
			int transLen;
			byte[] outTrans = PackUsbData.PackRawInUsb(dspInTransBuf, dspInTransLen, out transLen);
			if (null != usbIntr)  
				usbIntr.SendDataArranged(outTrans, transLen);

			return true;
		}
			
		/// <summary>
		/// Sends a read request the caller has already filled in; unlike the setting senders it
		/// reports the SendDataArranged result, or false when no usbIntr exists.
		/// </summary>
		private bool DspSendReadDspDataCmd(Form1.StructReadCmdTrans cmdRead)
		{
			int readCmdTransLen;
			byte[] readCmdTransBuf = StructToBytes(cmdRead, out readCmdTransLen);
			int transLen;
			byte[] outTrans = PackUsbData.PackRawInUsb(readCmdTransBuf, readCmdTransLen, out transLen);
			if (null != usbIntr)
				return usbIntr.SendDataArranged(outTrans, transLen);
			return false;
		}

  

        public bool McuUpgradeSubCmd(int subCmd, int binFileLen, int binAndCrcLen)
        {
            // Upgrade control packet: all header indices 0, the sub-command byte, and both lengths
            // as 32-bit values; returns the send result, or false when no usbIntr exists.
            Form1.StructUpgradeTrans cmdUpgrade  = new Form1.StructUpgradeTrans();
            cmdUpgrade.transHead.cmdIndex = (byte)Enum_DspSendCmd.DspSendCmd_Upgrade;
            cmdUpgrade.transHead.memIndex = 0;
            cmdUpgrade.transHead.pathIndex = 0;
            cmdUpgrade.transHead.sourceIndex = 0;

            cmdUpgrade.upgradeData.subCmd = (byte)subCmd;
            cmdUpgrade.upgradeData.reserve1 = 0;
            cmdUpgrade.upgradeData.reserve2 = 0;
            cmdUpgrade.upgradeData.reserve3 = 0;
            cmdUpgrade.upgradeData.mBinFileLen = (uint)binFileLen;
            cmdUpgrade.upgradeData.mBinAndCrcLen = (uint)binAndCrcLen;

            int upgradeTransLen;
            byte[] upgradeTransBuf = StructToBytes(cmdUpgrade, out upgradeTransLen);

            int transLen;
            byte[] outTrans = PackUsbData.PackRawInUsb(upgradeTransBuf, upgradeTransLen, out transLen);
            if (null != usbIntr)
            {
                return usbIntr.SendDataArranged(outTrans, transLen);
            }
            return false;
        }

        public bool McuUpgradeDataSend(byte[] dataSend, int len)
        {
            int transLen;
            // No transfer header struct is built here; the caller's bytes and length go straight
            // to PackRawInUsb, and the send result is returned, or false without usbIntr.
            byte[] outTrans = PackUsbData.PackRawInUsb(dataSend, len, out transLen);
            if (null != usbIntr)
            {
                return usbIntr.SendDataArranged(outTrans, transLen);
            }
            return false;
        }


        public void DspSendGroupVolumeCmd()
        {
            // Group volume command: the header uses the current memory, the current source and
            // mOutputChannel as path; group gains use the same sign-bit byte encoding as the
            // output command.
            Form1.StructGroupDataTrans cmdGroupVolume = new Form1.StructGroupDataTrans();
            cmdGroupVolume.transHead.cmdIndex = (byte)Enum_DspSendCmd.DspSendCmd_GroupVolume;
            cmdGroupVolume.transHead.memIndex = (byte)mDP12SetData.mMemory;
            cmdGroupVolume.transHead.pathIndex = (byte)mMP6XSetData.mOutputChannel;
            cmdGroupVolume.transHead.sourceIndex = (byte)mDP12SetData.mInputSource;




            cmdGroupVolume.groupData.groupGain = new byte[DP12_Param.DP12_MaxGroup];
            for (int i = 0; i < DP12_Param.DP12_MaxGroup; i++)
            {
                cmdGroupVolume.groupData.groupGain[i] = (byte)((byte)Math.Abs(mMP6XSetData.mGroupVolume[i] * 10.0) | ((mMP6XSetData.mGroupVolume[i] > 0.0) ? 0 : 0x80));
            }
            uint BrokenFlag = 0;

            // Unlike the output command, membership bits here cover every path up to DP12_MaxPath
            // with no product path-count cutoff.
            for (int i = 0; i < DP12_Param.DP12_MaxPath; i++)
            {
                if (mMP6XSetData.mOutVolumeGroup[i]) BrokenFlag |= (uint)(1 << i);
            }

            cmdGroupVolume.groupData.mGroupVolume = BrokenFlag;

            int cmdLen;
            byte[] cmdBuf = StructToBytes(cmdGroupVolume, out cmdLen);

            int transLen;
            byte[] outTrans = PackUsbData.PackRawInUsb(cmdBuf, cmdLen, out transLen);
            if (null != usbIntr)
                usbIntr.SendDataArranged(outTrans, transLen);
        }


        public bool TestIfMcuUsbCanRecv()
        {
            // Sends eight zero bytes twice without PackRawInUsb framing and returns only the
            // second send's result; returns false when no usbIntr exists.
            byte[] cmdTest = new byte[8];

            if (null != usbIntr)
            {
                usbIntr.SendDataArranged(cmdTest, 8);
  
                return usbIntr.SendDataArranged(cmdTest, 8);
            }
            return false;

        }

        private bool DspSendConfigCmd(byte configCmd, byte data1, byte data2, byte data3, byte[] inTrans)
        {
            // Generic DSP config command: configCmd and three data bytes plus a fixed 32-byte
            // payload; the header uses the current memory, current source and mOutputChannel.
            Form1.StrunctConfigTrans cmdConfig = new Form1.StrunctConfigTrans();
            cmdConfig.transHead.cmdIndex = (byte)Enum_DspSendCmd.DspSendCmd_CfgDSP;
            cmdConfig.transHead.memIndex = (byte)mDP12SetData.mMemory;
            cmdConfig.transHead.pathIndex = (byte)mMP6XSetData.mOutputChannel;
            cmdConfig.transHead.sourceIndex = (byte)mDP12SetData.mInputSource;


            cmdConfig.configCmdAndData.configCmd = configCmd;
            cmdConfig.configCmdAndData.data1 = data1;
            cmdConfig.configCmdAndData.data2 = data2;
            cmdConfig.configCmdAndData.data3 = data3;

            cmdConfig.configCmdAndData.dataTrans = new byte[32];
            // inTrans fills the first 32 bytes and the rest are set to 0xFF, so a 5-byte input
            // gives bytes 0-4 copied and 5-31 set to 0xFF; bytes past 32 are dropped, and inTrans
            // must not be null.
            for (int i = 0; i < 32; i++)
            {
                if(i < inTrans.Length)
                cmdConfig.configCmdAndData.dataTrans[i] = inTrans[i];
                else cmdConfig.configCmdAndData.dataTrans[i] = 0xff;//置位

            }

            int cmdLen;
            byte[] cmdBuf = StructToBytes(cmdConfig, out cmdLen);

            int transLen;
            byte[] outTrans = PackUsbData.PackRawInUsb(cmdBuf, cmdLen, out transLen);
            if (null != usbIntr)
                return usbIntr.SendDataArranged(outTrans, transLen);

            else return false;
        }


		/// <summary>  
		/// å°†structè½¬æ¢ä¸ºbyte[]  
		/// </summary>  
		/// <param name="structObj">ç»“æž„å¯¹è±¡</param>  
		/// <param name="len">è¿”å›žè½¬æ¢åŽçš„å¤§å°</param>  
		/// <returns></returns>  
		public static Byte[] StructToBytes(Object structObj, out int len)
		{
			//å¾—åˆ°ç»“æž„ä½“çš„å¤§å°  
			int size = Marshal.SizeOf(structObj);
			// len always equals the returned array's length. The struct is copied into an
			// unmanaged block with StructureToPtr, copied back out to the byte array and the block
			// freed, yielding the native layout set by the struct's marshalling attributes.
			len = size;
			//åˆ›å»ºbyteæ•°ç»„  
			byte[] bytes = new byte[size];
			//åˆ†é…ç»“æž„ä½“å¤§å°çš„å†…å­˜ç©ºé—´  
			IntPtr structPtr = Marshal.AllocHGlobal(size);
			//å°†ç»“æž„ä½“æ‹·åˆ°åˆ†é…å¥½çš„å†…å­˜ç©ºé—´  
			Marshal.StructureToPtr(structObj, structPtr, false);
			//ä»Žåˆ†é…å¥½çš„å†…å­˜ç©ºé—´å’Œc#ä¸‹byteæ•°ç»„å½¢æˆæ˜ å°„ï¼Œä¹Ÿå°±æ˜¯æ‹·è´å‡ºæ•°æ®ä¾›ä¸‹é¢çš„byteæ•°ç»„ä½¿ç”¨ã€‚  
			Marshal.Copy(structPtr, bytes, 0, size);
			//é‡Šæ”¾å†…å­˜ç©ºé—´  
			Marshal.FreeHGlobal(structPtr);
			//è¿”å›ž byte æ•°ç»„  
			return bytes;
		}

		/// <summary>  
		/// å°†byte[]è½¬æ¢æˆä¸ºstruct  
		/// </summary>          
		/// <param name="bytes">byteæ•°ç»„</param>  
		/// <param name="type">structç±»åž‹</param>  
		/// <returns></returns>  
		public static Object BytesToStuct(byte[] bytes, System.Type type)
		{
			//å¾—åˆ°ç»“æž„ä½“çš„å¤§å°  
			int size = Marshal.SizeOf(type);
			//byteæ•°ç»„é•¿åº¦å°äºŽç»“æž„ä½“çš„å¤§å°  
			if (size > bytes.Length)
			{
				//è¿”å›žç©ºå€¼  
				return null;
			}
			//åˆ†é…ç»“æž„ä½“å¤§å°çš„å†…å­˜ç©ºé—´  
			IntPtr structPtr = Marshal.AllocHGlobal(size);
			//å°†byteæ•°ç»„æ‹·åˆ°åˆ†é…å¥½çš„å†…å­˜ç©ºé—´  
			Marshal.Copy(bytes, 0, structPtr, size);
			//å°†å†…å­˜ç©ºé—´è½¬æ¢ä¸ºstructç»“æž„ä½“  
			object obj = Marshal.PtrToStructure(structPtr, type);
			//é‡Šæ”¾å†…å­˜ç©ºé—´  
			Marshal.FreeHGlobal(structPtr);
			//è¿”å›žç»“æž„ä½“  
			return obj;
		}

		//äº’è½¬å¤§å°ç«¯æ¨¡å¼
		private uint UInt32Small2Big(uint small)
		{
			// On a little-endian host the four bytes are reversed, so 0x11223344 becomes
			// 0x44332211 and the value marshals big-endian; on a big-endian host it is returned
			// unchanged.
			if (BitConverter.IsLittleEndian)
			{
				byte[] bytes = BitConverter.GetBytes(small);
				Array.Reverse(bytes);
				uint big = BitConverter.ToUInt32(bytes, 0);
				return big;
			}
			return small;
		}
		private ushort UInt16Small2Big(ushort small)
		{
			// Same reversal for 16 bits: 0x1234 becomes 0x3412 on a little-endian host.
			if (BitConverter.IsLittleEndian)
			{
				byte[] bytes = BitConverter.GetBytes(small);
				Array.Reverse(bytes);
				ushort big = BitConverter.ToUInt16(bytes, 0);
				return big;
			}
			return small;
		}


		//å°†å­—èŠ‚æ•°ç»„å˜ä¸ºunsigned int æ•°æ®
		public uint BytesToUInt32(byte[] inBytes, int posStart)
		{
			// Reads four bytes from posStart as little-endian regardless of host order, so bytes
			// 78 56 34 12 give 0x12345678; posStart+3 must lie inside the array.
			uint tmp = (((uint)(inBytes[posStart + 3])) << 24);
			tmp |= ((uint)(inBytes[posStart + 2])) << 16;
			tmp |= ((uint)(inBytes[posStart + 1])) << 8;
			tmp |= inBytes[posStart + 0];

			return tmp;
		}

		private bool IsQuitLoop(string str)
		{
			// End-tag names that close a section of the saved configuration; ReadXmlInputAllParam
			// stops reading when it meets any of them.
			if (str == "memory" ||
				str == "mix_by_out_in" ||
				str == "output" ||
				str == "source" ||
				str == "eq" ||
				str == "passBand" ||
				str == "RunStatus" ||
				str == "MP6X_MainParam" ||
				str == "UserSourceMemPriority" ||
				str == "FluxMemory")
				return true;
			return false;
		}

		//è¯»å–xmlçš„æ‰€æœ‰è¾“å…¥å‚æ•°,è¯¥å‡½æ•°ä¸ä¼šç”¨äº†
		private XmlTextReader ReadXmlInputAllParam(XmlTextReader reader, int inSource, int inPath)
		{
			// Reads forward from the caller's position, filling mSaveData.mDp12InputSet[inSource,
			// inPath] from mute, gain, revert and delay elements and passing over others. Stops
			// after the first end tag accepted by IsQuitLoop, or at end of input, and returns the
			// same reader so the caller continues from there.
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					if (reader.Name == "mute")
					{
						// A flag is false only for the exact text 0 after trimming; any other
						// text, including 1 or an empty element, means true.
						mSaveData.mDp12InputSet[inSource, inPath].bMute = reader.ReadElementString().Trim().Equals("0") ? false : true;
					}
					else if (reader.Name == "gain")
					{
						double gain = Convert.ToDouble(reader.ReadElementString().Trim());
						if (gain < DP12_Param.DP12_InputGainTrackMin || gain > DP12_Param.DP12_InputGainTrackMax)  //é˜²æ­¢å¢žç›Šä¸æ˜¯æœ‰æ•ˆçš„æ•° 
						{
							gain = DP12_Param.DP12_InputGainTrackMin;
						}
						mSaveData.mDp12InputSet[inSource, inPath].mGain = gain;
					}
					else if (reader.Name == "revert")
					{
						mSaveData.mDp12InputSet[inSource, inPath].b180Dge = reader.ReadElementString().Trim().Equals("0") ? false : true;
					}
					else if (reader.Name == "delay")
					{
						// An out-of-range delay is likewise stored as the track minimum.
						double dly = Convert.ToDouble(reader.ReadElementString().Trim());
						if (dly < DP12_Param.DP12_InputDelayTrackMin || dly > DP12_Param.DP12_InputDelayTrackMax)  //é˜²æ­¢å»¶æ—¶ä¸æ˜¯æœ‰æ•ˆçš„æ•°
						{
							dly = DP12_Param.DP12_InputDelayTrackMin;
						}
						mSaveData.mDp12InputSet[inSource, inPath].mDelay = dly;
					}
				}
				else if (reader.NodeType == XmlNodeType.EndElement)
				{
					if (IsQuitLoop(reader.Name))
						break;
				}
			}




			return reader;
		}
    }
}

/*
 * Reads the whole DSP configuration from the device over USB and reconciles it with the editor's
 * settings. ReadDspDataFromMucByUsbBar checks the connection, product id, manufacturer, password
 * and communication version. It then sends a fixed series of read commands, each followed by a
 * wait for the reply. The Use*Data methods turn reply byte arrays into the read-side images
 * mDP12ReadFromDsp, mMp6xReadFromDsp, mFluxReadFromDsp and mProductDetailGot. Finally the read
 * images are compared with the set data: the device values are adopted, or the user is asked
 * whether to write the editor's values to the device.
 */
using System;
using System.Windows.Forms;
using LibUsbDotNet;
using LibUsbDotNet.Info;
using LibUsbDotNet.Main;
using CydeVik;

namespace DP12_PC
{
    public partial class Form1 : Form
    {
        /*本函数有很多return。直接停止接收数据。*/
        private EnumReturnReadMcu ReadDspDataFromMucByUsbBar()
        {
            // usbShow is stepped once before each stage, so the number of steps per read grows
            // with Max_Out_Ch through the per-channel loop below.
            usbShow.Increase();
            // Fails when USB is not open, when the product data cannot be read, or when the device
            // reports it is running boot code (fromAppOrBoot == 2).
            if (!CheckUsbAndProductId())
            {
                return EnumReturnReadMcu.ReadMcu_Fail;
            }
            // A manufacturer mismatch ends the read as Cancle rather than Fail.
            if (!Func_JudgeRightManufacture())
            {
                return EnumReturnReadMcu.ReadMcu_Cancle;
            }
            /*看当前程序是boot还是app*/
            if (1 == mProductDetailGot.fromAppOrBoot)
            {
                if (bUpgrate) return EnumReturnReadMcu.ReadMcu_UpgradeConnecting;
                // Result 0 means go on reading, 1 (erase chosen) returns Refactory, and 2 (wrong
                // password or dialog closed) returns Cancle.
                int nPasswordResult = Func_JudgePasswordAndConfirm();
                if (1 == nPasswordResult) return EnumReturnReadMcu.ReadMcu_Refactory;
                if (2 == nPasswordResult) return EnumReturnReadMcu.ReadMcu_Cancle;
            }
            else
            {
                return EnumReturnReadMcu.ReadMcu_UpgradeConnecting;
            }
            // Firmware with a communication version older than MP6X_Communication_Version is
            // refused after a message.
            if (mProductDetailGot.mCommunicationVer < MP6X_Param.MP6X_Communication_Version)
            {
                MessageBox.Show(tableLang["mp6x_communication_upgrade"].ToString());
                return EnumReturnReadMcu.ReadMcu_Cancle;
            }
            // The DP12 and MP6X read images are cleared before any request, so values from an
            // earlier read cannot leak into the comparison below.
            mDP12ReadFromDsp.Reset();
            mMp6xReadFromDsp.Reset();
            /*DSP从MUC读数据，首先MUC应该向DSP发送读命令*/
            usbShow.Increase();
            // Each stage sends a read command and then waits for the reply with the same index.
            // Any send or wait failure ends the whole read with Fail, leaving the read images
            // partly filled.
            if (!ReadDspDataSendCmd(1, 0, 0, 0))
            {
                return EnumReturnReadMcu.ReadMcu_Fail;
            }
            if (!WaitDspSendBackCmd(1)) return EnumReturnReadMcu.ReadMcu_Fail;

            usbShow.Increase();
            if (!ReadDspDataSendCmd(2, 0, 0, 0))
            {
                return EnumReturnReadMcu.ReadMcu_Fail;
            }
            if (!WaitDspSendBackCmd(2)) return EnumReturnReadMcu.ReadMcu_Fail;


            // There are four memories, and j runs from 0 up to and including Max_Out_Ch. For
            // example, a Max_Out_Ch of 15 gives 16 requests per memory and 64 in total.
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; !(j > MP6X_Param.Max_Out_Ch); j++)
                {
                    // The command byte depends on the platform. The memory goes in memIndex and
                    // the channel goes in pathIndex of the transfer head.
                    byte bCmd = 3;/*驱动版for MP6X*/
                    if (Plat.PlatType.Plat_Flux == Plat.CurPlat) bCmd = 6;/*驱动版for flux*/
                    usbShow.Increase();
                    if (!ReadDspDataSendCmd(bCmd, (byte)i, 0, (byte)j))
                    {
                        return EnumReturnReadMcu.ReadMcu_Fail;
                    }
                    if (!WaitDspSendBackCmd(bCmd)) return EnumReturnReadMcu.ReadMcu_Fail;
                }
            }

            usbShow.Increase();
            // Command 5 is the last read; its reply must arrive before the comparison starts.
            if (!ReadDspDataSendCmd(5, 0, 0, 0))
            {
                return EnumReturnReadMcu.ReadMcu_Fail;
            }
            if (!WaitDspSendBackCmd(5)) return EnumReturnReadMcu.ReadMcu_Fail;
            // Sent once, after every read has succeeded and before the comparison, whatever that
            // comparison finds.
            DspSendConfigCmd(3, 1, 0, 0, new byte[] { 0xff });


            // The comparisons are chained: MP6X is compared only if DP12 matched, and Flux only on
            // the Flux platform and only if both earlier ones matched.
            bool bEqual = true;
            if (!mDP12ReadFromDsp.CompareData(mDP12SetData)) bEqual = false;
            if (bEqual)
            {
                if (!mMp6xReadFromDsp.CompareData(mMP6XSetData)) bEqual = false;
            }
            if (Plat.PlatType.Plat_Flux == Plat.CurPlat)
            {
                if (bEqual)
                {
                    if (!mFluxReadFromDsp.CompareData(mFluxSetData)) bEqual = false;
                }
            }

            // When everything matches, the read values are copied into the set data and the UI is
            // refreshed. The save copies are left untouched.
            if (bEqual)
            {
                mDP12ReadFromDsp.CopyDataTo(mDP12SetData);
                mMp6xReadFromDsp.CopyDataTo(mMP6XSetData);
                mFluxReadFromDsp.CopyDataTo(mFluxSetData);
                usbShow.Increase();
                ChangeCurrentUiStatus();/*去掉串行异常时发现弹出写DSP程序。mDP12SetData里面的数据貌似变了，DSP端读出来无法和mDP12SetData里面的数据相同。*/
                return EnumReturnReadMcu.ReadMcu_Success;
            }

            // If the default config file is current and nothing needs saving, no question is
            // asked. The code then falls through to adopting the device data below.
            bool bNeedSave = FuncConfigIfChanged();
            bool bNeedAsk = true;
            if (CurrentCfgFile.Equals(DefaultCfgFile))
            {
                if (!bNeedSave) bNeedAsk = false;
            }
            if (bNeedAsk)
            {
                // With mbNotCheckParamSave set, the file is saved silently and the device data is
                // adopted, with no dialog.
                if (mDP12SetData.mbNotCheckParamSave)
                {
                    FuncConfigFileExistAndSaveFile();
                }
                else
                {
                    // bWriteDspAskShowing keeps the question from being stacked: a call made while
                    // the dialog is open returns NoneDo at once.
                    if (bWriteDspAskShowing) return EnumReturnReadMcu.ReadMcu_NoneDo;
                    bWriteDspAskShowing = true;
                    // Yes writes the editor's data to the device through ProcessID_WriteTotalDsp.
                    // The read images are then not copied into the set data, and the result is
                    // OkButNeedWrite, or Fail if the write failed.
                    if (DialogResult.Yes == MessageBox.Show(tableLang["msg_write_dsp_ask"].ToString(), tableLang["msg_write_dsp_notify"].ToString(), MessageBoxButtons.YesNo))
                    {
                        bWriteDspAskShowing = false;
                        ChangeCurrentUiStatus();
                        FuncSetHardWareName();
                        if (FuncDoThingWithProcessing(ProcessID.ProcessID_WriteTotalDsp)) return EnumReturnReadMcu.ReadMcu_OkButNeedWrite;
                        return EnumReturnReadMcu.ReadMcu_Fail;
                    }
                    else
                    {
                        // No offers to save the current config and then switches back to the
                        // default file name. USB is checked again after the dialogs because it may
                        // have dropped while they were open.
                        DialogResult ret = MessageBox.Show(tableLang["msg_configchange_saveornot"].ToString(), tableLang["msg_save_notify"].ToString(), MessageBoxButtons.YesNo);
                        if (DialogResult.Yes == ret) FuncConfigFileExistAndSaveFile();
                        Func_SetConfigFileName(DefaultCfgFile);
                        bWriteDspAskShowing = false;
                        /*可能USB刚刚出错，故返回读取失败*/
                        if (!usbIntr.CheckUsbOpened()) return EnumReturnReadMcu.ReadMcu_Fail;
                    }
                }
            }
            else Func_SetConfigFileName(DefaultCfgFile);
            // The device values go into both the set data and the save copies, so later change
            // checks measure against what the device holds.
            mDP12ReadFromDsp.CopyDataTo(mDP12SetData);
            mMp6xReadFromDsp.CopyDataTo(mMP6XSetData);
            mDP12ReadFromDsp.CopyDataTo(mSaveData);
            mMp6xReadFromDsp.CopyDataTo(mMp6xSaveData);
            mFluxReadFromDsp.CopyDataTo(mFluxSetData);
            mFluxReadFromDsp.CopyDataTo(mFluxSaveData);
            usbShow.Increase();
            ChangeCurrentUiStatus();/*去掉串行异常时发现弹出写DSP程序。mDP12SetData里面的数据貌似变了，DSP端读出来无法和mDP12SetData里面的数据相同。*/
            return EnumReturnReadMcu.ReadMcu_Success;
        }

        /// <summary>
        /// Starts a one-shot timer (AutoReset false) built with 100, which calls
        /// DelayShowReadDialog once when it elapses.
        /// </summary>
        private void Func_timerReReadMcuForIdError()
        {
            MyTaskTimer timer = new MyTaskTimer(100);
            timer.ID = 0;
            timer.Elapsed += new System.Timers.ElapsedEventHandler(this.DelayShowReadDialog);
            timer.AutoReset = false;
            timer.Enabled = true;
        }

        /// <summary>
        /// Reads the product data before any DSP data. It is true only when USB is open, the read
        /// succeeds, and the device is not in boot mode.
        /// </summary>
        bool CheckUsbAndProductId()
        {
            /*没有开启则返回*/
            if (usbIntr.CheckUsbOpened())
            {
                //在读DSP数据前，先读PSW标识，如果标识不正确，则认为未刷DSP程序
                if (!ReadMcuProductDataFromMcu())
                {
                    /*此时ID错误的界面还出来，而主界面读取失败的界面未出现*/
                    return false;
                }
                else
                {
                    /*判断当前此时程序是BOOT还是APP，如果返回2，则为BOOT*/
                    if (2 == ReadProductDetail().fromAppOrBoot)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            else return false;
        }

        /// <summary>
        /// The eight PSW bytes must be ASCII digits followed only by 0xff padding, with at least
        /// one digit. For example, '1','2' followed by six 0xff gives true. Eight 0xff gives false
        /// because there are no digits. A digit after an 0xff, or any other byte value, gives
        /// false.
        /// </summary>
        bool FuncIfReadPasswordOk()
        {
            int nValidNumberCnt = 0;
            bool bValidOk = false;
            for (int i = 0; i < 8; i++)
            {
                if (!bValidOk)
                {
                    if (mProductDetailGot.PSW[i] >= 0x30 && mProductDetailGot.PSW[i] <= 0x39) nValidNumberCnt++;
                    else if (mProductDetailGot.PSW[i] == 0xff) bValidOk = true;
                    else return false;
                }
                else
                {
                    if (!(mProductDetailGot.PSW[i] == 0xff)) return false;
                }
            }
            if (nValidNumberCnt > 0) return true;
            else return false;
        }

        /// <summary>
        /// Returns 0 without a dialog when no valid password is stored. Otherwise the user is asked
        /// for the password: 0 means it matched, 1 means erase was chosen, and 2 means it did not
        /// match or the dialog was not confirmed with OK.
        /// </summary>
        int Func_JudgePasswordAndConfirm()
        {
            if (!FuncIfReadPasswordOk()) return 0;
            Form_InputPassWord fr = new Form_InputPassWord();
            fr.SetDialogType = Form_InputPassWord.PassWordType.CheckPassWord;
            DialogResult bRes;
            // The dialog gets the device's eight password bytes so it can check the typed password
            // itself.
            for (int i = 0; i < 8; i++) fr.mDspPsw[i] = mProductDetailGot.PSW[i];
            fr.StartPosition = FormStartPosition.CenterParent;
            bRes = fr.ShowDialog();
            if (DialogResult.OK == bRes)
            {
                int retVal = 0;
                if (fr.mCheckResult == Form_InputPassWord.CheckResult.CheckOk) retVal = 0;
                else if (fr.mCheckResult == Form_InputPassWord.CheckResult.CheckErase) retVal = 1;
                else retVal = 2;
                fr.Dispose();
                return retVal;/*分自得读入参数设置和放弃设置并重新配置*/
            }
            else
            {
                fr.Dispose();
                return 2;
            }
        }

        /// <summary>
        /// bmCmdGot is cleared under mutexReadDSPNew before sending, so a later WaitDspSendBackCmd
        /// cannot mistake an earlier reply for this one. cmdIndex is always 0x0f, and readCmdIndx
        /// picks which block the reply carries.
        /// </summary>
        public bool ReadDspDataSendCmd(byte readCmdIndx, byte memIndex, byte sourceIndex, byte pathIndex)
        {
            if (!usbIntr.CheckUsbOpened()) return false;
            GlobalParam.mutexReadDSPNew.WaitOne();
            usbIntr.bmCmdGot = false;
            GlobalParam.mutexReadDSPNew.ReleaseMutex();
            StructReadCmdTrans readCmd = default(StructReadCmdTrans);
            readCmd.transHead.cmdIndex = 0x0f;
            readCmd.transHead.memIndex = memIndex;
            readCmd.transHead.sourceIndex = sourceIndex;
            readCmd.transHead.pathIndex = pathIndex;
            readCmd.readCmdData.readCmdIndex = readCmdIndx;
            readCmd.readCmdData.reserve1 = 0;
            readCmd.readCmdData.reserve2 = 0;
            readCmd.readCmdData.reserve3 = 0;
            return DspSendReadDspDataCmd(readCmd);
        }
        /// <summary>
        /// Decodes the base configuration block. Mix gains are stored as negated tenths of a dB: a
        /// raw value of 35 becomes -3.5. A raw 0xffff means the input is disabled. The enable flag
        /// is taken before any value above InputTransMax is replaced by 0. Returns false only when
        /// the bytes cannot be turned into StructDspCfg.
        /// </summary>
        bool UseBaseDspData(byte[] inByte)
        {
            object obj = BytesToStuct(inByte, typeof(StructDspCfg));
            if (null == obj) return false;
            StructDspCfg dspCfg = (StructDspCfg)obj;
            /*混音Mix for MP6X独有参数*/
            for (int j = 0; j < 2; j++)
            {
                for (int k = 0; k < DP12_Param.DP12_MaxPath; k++)
                {
                    // j 0 reads the high-level input mix and j 1 the low-level one, with one entry
                    // per destination path k and per source path i.
                    StructMixHiLowInput ss = (j == 0 ? dspCfg.mixData.mixForHigh[k] : dspCfg.mixData.mixForLow[k]);
                    for (int i = 0; i < DP12_Param.DP12_MaxPath; i++)
                    {
                        mMp6xReadFromDsp.mMp6xHighLowInputMix[j, k, i].mbEnable = (ss.mixHiLowInput[i] == 0xffff ? false : true);
                        if (ss.mixHiLowInput[i] > DP12_Param.DP12_InputTransMax) ss.mixHiLowInput[i] = 0;
                        mMp6xReadFromDsp.mMp6xHighLowInputMix[j, k, i].mInputGain =
                            (ss.mixHiLowInput[i] == 0xffff ? 0.0 : ((-1.0) * (ss.mixHiLowInput[i] / 10.0)));
                    }
                }
            }

            for (int j = 0; j < 4; j++)
            {
                for (int k = 0; k < DP12_Param.DP12_MaxPath; k++)
                {
                    StructMixMixAuxOptBtInput ss;
                    // j selects aux, optical, BT-and-USB, or USB, in that order. Each has two
                    // inputs, decoded the same way as the high/low mix.
                    if (j == 0) ss = dspCfg.mixData.mixForAux[k]; else if (1 == j) ss = dspCfg.mixData.mixForOpt[k]; else if (2 == j) ss = dspCfg.mixData.mixForBtAndUsb[k]; else ss = dspCfg.mixData.mixForUsb[k];/*合并一个，故是else*/
                    for (int i = 0; i < 2; i++)
                    {
                        mMp6xReadFromDsp.mMp6xAuxOptBtInputMix[j, k, i].mbEnable = (ss.mixAuxOptBtInput[i] == 0xffff ? false : true);
                        if (ss.mixAuxOptBtInput[i] > DP12_Param.DP12_InputTransMax) ss.mixAuxOptBtInput[i] = 0;
                        mMp6xReadFromDsp.mMp6xAuxOptBtInputMix[j, k, i].mInputGain =
                            (ss.mixAuxOptBtInput[i] == 0xffff ? 0.0 : ((-1.0) * (ss.mixAuxOptBtInput[i] / 10.0)));
                    }
                }
            }

            /*通道相关的参数，独有参数为：增益，反向，高通滤波及低通滤波*/
            for (int memIndex = 0; memIndex < 4; memIndex++)
            {
                // These are bit masks with bit i for path i. A clear enable bit means muted and a
                // set revert bit means a 180° flip. For example, enableOutput 0x0005 leaves only
                // paths 0 and 2 unmuted.
                ushort enableOutput = dspCfg.memOut[memIndex].enableOutput;
                ushort revertOutput = dspCfg.memOut[memIndex].revertOutput;
                for (int i = 0; i < DP12_Param.DP12_MaxPath; i++)
                {
                    // Paths at or beyond the product's output count keep whatever the read image
                    // already held.
                    if (!(i < mProductDetailGot.mProductOutPathCount)) continue;/*如果产品只有6路，则后10路无须解析*/
                    mDP12ReadFromDsp.mDp12OutputSet[memIndex, i].bMute = !((enableOutput & (1 << i)) > 0);
                    mDP12ReadFromDsp.mDp12OutputSet[memIndex, i].b180Dge = ((revertOutput & (1 << i)) > 0);
                    if (dspCfg.memOut[memIndex].gainIntValue[i] > DP12_Param.DP12_OutTransMax) dspCfg.memOut[memIndex].gainIntValue[i] = 0;
                    // Gain is negated tenths of a dB, and delay is in hundredths, so a raw delay
                    // of 250 becomes 2.5. Raw values over their maximum become 0 first.
                    mDP12ReadFromDsp.mDp12OutputSet[memIndex, i].mGain = (-1.0) * dspCfg.memOut[memIndex].gainIntValue[i] / 10.0;
                    if (dspCfg.memOut[memIndex].delayIntValue[i] > DP12_Param.DP12_OutDelayTransMax) dspCfg.memOut[memIndex].delayIntValue[i] = 0;
                    mDP12ReadFromDsp.mDp12OutputSet[memIndex, i].mDelay = (dspCfg.memOut[memIndex].delayIntValue[i] / 100.0);
                }
            }

            /*通道组调节通道*/
            uint tmp = dspCfg.mGroupVolumePath;
            // Bit i marks path i as part of the volume group. A clear bit leaves the entry as it
            // was; it is never set to false here.
            for (int i = 0; i < DP12_Param.DP12_MaxPath; i++)
            {
                if ((tmp & 0x01) != 0) mMp6xReadFromDsp.mOutVolumeGroup[i] = true;
                tmp = tmp >> 1;
            }

            /*组+通道的配对联调及通道延时*/
            uint[] linkGroup = new uint[4];
            linkGroup[0] = dspCfg.mLinkPairAndDelayGroup.PairLinkOfMem1;
            linkGroup[1] = dspCfg.mLinkPairAndDelayGroup.PairLinkOfMem2;
            linkGroup[2] = dspCfg.mLinkPairAndDelayGroup.PairLinkOfMem3;
            linkGroup[3] = dspCfg.mLinkPairAndDelayGroup.PairLinkOfMem4;

            uint[] delayGroup = new uint[4];
            delayGroup[0] = dspCfg.mLinkPairAndDelayGroup.DelayGroupOfMem1;
            delayGroup[1] = dspCfg.mLinkPairAndDelayGroup.DelayGroupOfMem2;
            delayGroup[2] = dspCfg.mLinkPairAndDelayGroup.DelayGroupOfMem3;
            delayGroup[3] = dspCfg.mLinkPairAndDelayGroup.DelayGroupOfMem4;

            // Bit i of each memory's word sets the link-pair flag of output i and the delay-group
            // flag, for all 16 outputs.
            for (int idx = 0; idx < 4; idx++)
            {
                for (int i = 0; i < 16; i++)
                {
                    mDP12ReadFromDsp.mDp12OutputSet[idx, i].bLinkPair = ((linkGroup[idx] >> i) & 0x01) == 0x01;
                    mMp6xReadFromDsp.mDelayGroup[idx, i] = ((delayGroup[idx] >> i) & 0x01) == 0x01;
                }
            }
            return true;
        }

        /// <summary>
        /// Decodes the run status. Main volume is negated tenths, so a gainInt of 120 becomes
        /// -12.0. Group gains are sign-magnitude bytes: the low 7 bits are tenths and bit 7 makes
        /// the value negative, so 0x85 becomes -0.5. Bit 0 of multiFlag gives the Bluetooth-or-USB
        /// flag.
        /// </summary>
        bool UseMainStatusDspData(byte[] inByte)
        {
            object obj = BytesToStuct(inByte, typeof(StructRunStatus));
            if (null == obj) return false;
            StructRunStatus dspCfg = (StructRunStatus)obj;
            mDP12ReadFromDsp.mMainMute = (dspCfg.bMute > 0 ? true : false);
            mDP12ReadFromDsp.mInputSource = dspCfg.bSource;
            mDP12ReadFromDsp.mMemory = dspCfg.memIndex;
            mDP12ReadFromDsp.mMainVolume = -1 * dspCfg.gainInt / 10.0;

            for (int idx = 0; idx < 4; idx++)
            {
                byte bgroup = dspCfg.groupGainSub[idx];
                mMp6xReadFromDsp.mGroupVolume[idx] = (bgroup & 0x7f) / 10.0;
                if ((bgroup & 0x80) > 0) mMp6xReadFromDsp.mGroupVolume[idx] = mMp6xReadFromDsp.mGroupVolume[idx] * -1; /*最高位为1则为负*/
            }
            mDP12ReadFromDsp.mbBluetoothOrUsb = (1 == (dspCfg.multiFlag & 0x01) ? true : false);
            return true;
        }

        /// <summary>
        /// The target memory and path come from the reply's transfer head, not from the payload.
        /// mHlps[0] holds the low-side pass-band filter and mHlps[1] the high-side one.
        /// </summary>
        bool UseEqAndPassBandData(StructTransHead head, byte[] inByte)
        {
            object obj = BytesToStuct(inByte, typeof(StructEqAndPassBand));
            if (null == obj) return false;
            StructEqAndPassBand dspCfg = (StructEqAndPassBand)obj;
            int memIndex = head.memIndex;
            int pathIndex = head.pathIndex;
            mDP12ReadFromDsp.mDp12OutputSet[memIndex, pathIndex].mHlps[0].Fc = dspCfg.passBandParam.lowFreq;
            mDP12ReadFromDsp.mDp12OutputSet[memIndex, pathIndex].mHlps[0].Slope = dspCfg.passBandParam.lowSlope;
            mDP12ReadFromDsp.mDp12OutputSet[memIndex, pathIndex].mHlps[0].filterType = dspCfg.passBandParam.lowFilterType;
            mDP12ReadFromDsp.mDp12OutputSet[memIndex, pathIndex].mHlps[1].Fc = dspCfg.passBandParam.highFreq;
            mDP12ReadFromDsp.mDp12OutputSet[memIndex, pathIndex].mHlps[1].Slope = dspCfg.passBandParam.highSlope;
            mDP12ReadFromDsp.mDp12OutputSet[memIndex, pathIndex].mHlps[1].filterType = dspCfg.passBandParam.highFilterType;
            // A filter counts as off when its frequency sits at the end of the range: FreqMin for
            // the low side and FreqMax for the high side.
            mDP12ReadFromDsp.mDp12OutputSet[memIndex, pathIndex].mHlps[0].Enable = (dspCfg.passBandParam.lowFreq == DP12_Param.DP12_FreqMin) ? false : true;
            mDP12ReadFromDsp.mDp12OutputSet[memIndex, pathIndex].mHlps[1].Enable = (dspCfg.passBandParam.highFreq == DP12_Param.DP12_FreqMax) ? false : true;

            for (int i = 0; i < DP12_Param.DP12_EqNumPerGroup; i++)
            {
                float fGain = 0.0f;
                float fQ;
                // EQ gain is 16-bit sign-magnitude in tenths: 0x8000|25 gives -2.5 and 40 gives
                // 4.0. A gain outside the EQ range becomes the default, and a Q outside its range
                // (stored in tenths) becomes EqQMax.
                if ((dspCfg.eqGroup.eq[i].gain & 0x8000) > 0)
                {
                    UInt16 iTmp = (ushort)(dspCfg.eqGroup.eq[i].gain & 0x7fff);
                    fGain = (float)((-1.0) * iTmp / 10.0);
                }
                else
                {
                    fGain = (float)(dspCfg.eqGroup.eq[i].gain / 10.0);
                }
                if (fGain < DP12_Param.DP12_EqGainMin || fGain > DP12_Param.DP12_EqGainMax)
                {
                    fGain = (float)DP12_Param.DP12_EqGainDefault;
                }
                fQ = (float)(dspCfg.eqGroup.eq[i].Q / 10.0);
                if (fQ < DP12_Param.DP12_EqQMin || fQ > DP12_Param.DP12_EqQMax)
                {
                    fQ = (float)DP12_Param.DP12_EqQMax;
                }
                mDP12ReadFromDsp.mDp12OutputSet[memIndex, pathIndex].mEq[i].Fc = dspCfg.eqGroup.eq[i].freq;
                mDP12ReadFromDsp.mDp12OutputSet[memIndex, pathIndex].mEq[i].Gain = fGain;
                mDP12ReadFromDsp.mDp12OutputSet[memIndex, pathIndex].mEq[i].Q = fQ;
            }
            // The bypass state is set through SetEqBypass and also stored directly in bEqBypass.
            mDP12ReadFromDsp.mDp12OutputSet[memIndex, pathIndex].SetEqBypass(dspCfg.eqGroup.byPass == 1 ? true : false);
            mDP12ReadFromDsp.mDp12OutputSet[memIndex, pathIndex].bEqBypass = (dspCfg.eqGroup.byPass == 1 ? true : false);
            return true;
        }

        /// <summary>
        /// Flux payloads carry four filter pairs, stored flat so that entry j*2+i is pair j, side
        /// i. A slope above 3 is read as 0, Q and gain go through CalcQ24DecimalOfHex, and
        /// filterType 2 marks the filter as off.
        /// </summary>
        bool UseFluxEqAndPassBandData(StructTransHead head, byte[] inByte)
        {
            object obj = BytesToStuct(inByte, typeof(StructFluxEqAndPassBand));
            if (null == obj) return false;
            StructFluxEqAndPassBand dspCfg = (StructFluxEqAndPassBand)obj;
            int memIndex = head.memIndex;
            int pathIndex = head.pathIndex;
            for (int j = 0; j < 4; j++)
            {
                for (int i = 0; i < 2; i++)
                {
                    mFluxReadFromDsp.mFluxOutputSet[memIndex, pathIndex].mHlps[j, i].Fc = (int)dspCfg.passBandParam.FluxHighLowFilter[j * 2 + i].FluxFreq;
                    mFluxReadFromDsp.mFluxOutputSet[memIndex, pathIndex].mHlps[j, i].hiLowType = dspCfg.passBandParam.FluxHighLowFilter[j * 2 + i].FluxHiOrLow;
                    mFluxReadFromDsp.mFluxOutputSet[memIndex, pathIndex].mHlps[j, i].Slope = dspCfg.passBandParam.FluxHighLowFilter[j * 2 + i].FluxSlope;
                    if (mFluxReadFromDsp.mFluxOutputSet[memIndex, pathIndex].mHlps[j, i].Slope > 3) mFluxReadFromDsp.mFluxOutputSet[memIndex, pathIndex].mHlps[j, i].Slope = 0;
                    mFluxReadFromDsp.mFluxOutputSet[memIndex, pathIndex].mHlps[j, i].filterType = dspCfg.passBandParam.FluxHighLowFilter[j * 2 + i].FluxFilterType;
                    mFluxReadFromDsp.mFluxOutputSet[memIndex, pathIndex].mHlps[j, i].Q_Value = DspDataTrans.CalcQ24DecimalOfHex(dspCfg.passBandParam.FluxHighLowFilter[j * 2 + i].FluxQ);
                    mFluxReadFromDsp.mFluxOutputSet[memIndex, pathIndex].mHlps[j, i].Gain_Value = DspDataTrans.CalcQ24DecimalOfHex(dspCfg.passBandParam.FluxHighLowFilter[j * 2 + i].FluxGain);
                    mFluxReadFromDsp.mFluxOutputSet[memIndex, pathIndex].mHlps[j, i].Enable = (2 == mFluxReadFromDsp.mFluxOutputSet[memIndex, pathIndex].mHlps[j, i].filterType ? false : true);
                }
            }

            // The EQ is decoded as in UseEqAndPassBandData but with the Flux gain limits, and the
            // result goes into mDP12ReadFromDsp's output set at the same memory and path.
            for (int i = 0; i < DP12_Param.DP12_EqNumPerGroup; i++)
            {
                float fGain = 0.0f;
                float fQ;
                if ((dspCfg.eqGroup.eq[i].gain & 0x8000) > 0)
                {
                    UInt16 iTmp = (ushort)(dspCfg.eqGroup.eq[i].gain & 0x7fff);
                    fGain = (float)((-1.0) * iTmp / 10.0);
                }
                else
                {
                    fGain = (float)(dspCfg.eqGroup.eq[i].gain / 10.0);
                }
                if (fGain < Flux_Param.Flux_EqGainMin || fGain > Flux_Param.Flux_EqGainMax)
                {
                    fGain = (float)Flux_Param.Flux_EqGainDefault;
                }
                fQ = (float)(dspCfg.eqGroup.eq[i].Q / 10.0);
                if (fQ < DP12_Param.DP12_EqQMin || fQ > DP12_Param.DP12_EqQMax)
                {
                    fQ = (float)DP12_Param.DP12_EqQMax;
                }
                mDP12ReadFromDsp.mDp12OutputSet[memIndex, pathIndex].mEq[i].Fc = dspCfg.eqGroup.eq[i].freq;
                mDP12ReadFromDsp.mDp12OutputSet[memIndex, pathIndex].mEq[i].Gain = fGain;
                mDP12ReadFromDsp.mDp12OutputSet[memIndex, pathIndex].mEq[i].Q = fQ;
            }
            mDP12ReadFromDsp.mDp12OutputSet[memIndex, pathIndex].SetEqBypass(dspCfg.eqGroup.byPass == 1 ? true : false);
            mDP12ReadFromDsp.mDp12OutputSet[memIndex, pathIndex].bEqBypass = (dspCfg.eqGroup.byPass == 1 ? true : false);
            return true;
        }

        /// <summary>
        /// The first payload byte picks the layout. A 1 replaces the whole product detail. A 2
        /// (boot layout) updates only the listed id, version, CRC and UID fields and keeps the
        /// rest, such as the password and communication version. Any other value returns false.
        /// </summary>
        bool UseProductDeteilData(StructTransHead head, byte[] inByte)
        {
            if (1 == inByte[0])
            {
                object obj = BytesToStuct(inByte, typeof(StructProductDetail));
                if (null == obj) return false;
                mProductDetailGot = (StructProductDetail)obj;
                return true;
            }
            else if (2 == inByte[0])
            {
                object obj = BytesToStuct(inByte, typeof(StructProductDetailBoot));
                if (null == obj) return false;
                mProductDetailGot.fromAppOrBoot = ((StructProductDetailBoot)obj).fromAppOrBoot;
                mProductDetailGot.crcRight = ((StructProductDetailBoot)obj).crcRight;
                mProductDetailGot.productId = ((StructProductDetailBoot)obj).productId;
                mProductDetailGot.productVersion = ((StructProductDetailBoot)obj).productVersion;
                mProductDetailGot.mcuUid0 = ((StructProductDetailBoot)obj).mcuUid0;
                mProductDetailGot.mcuUid1 = ((StructProductDetailBoot)obj).mcuUid1;
                mProductDetailGot.mcuUid2 = ((StructProductDetailBoot)obj).mcuUid2;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Source and memory masks, source priority and the auto-mute flag go into the read image.
        /// The four auto-mute gate levels are written straight into mDP12SetData instead.
        /// </summary>
        bool UseGotMcuDetailData(StructTransHead head, byte[] inByte)
        {
            object obj = BytesToStuct(inByte, typeof(StructMcuRun));
            if (null == obj) return false;
            StructMcuRun mcuRun = (StructMcuRun)obj;
            mDP12ReadFromDsp.mbUserMaskSource = mcuRun.userMaskSource;
            mDP12ReadFromDsp.mbUserMaskMemory = mcuRun.userMaskMem;
            mDP12ReadFromDsp.mbHasUserSetSourcePrioty = (1 == mcuRun.bHasUserSetSourcePrioty ? true : false);
            mDP12ReadFromDsp.mUserSetSourcePrioty = mcuRun.userSetSourcePrioty;

            mDP12ReadFromDsp.mbAutoMute = (mcuRun.bSelfMute == 0 ? false : true);
            mDP12SetData.mAutoMuteGateHilow = mcuRun.mMuteGateHiLowLevel;
            mDP12SetData.mAutoMuteGateAux = mcuRun.mMuteGateAuxLevel;
            mDP12SetData.mAutoMuteGateOptic = mcuRun.mMuteGateOptic;
            mDP12SetData.mAutoMuteGateBtAndUDisk = mcuRun.mMuteGateBtAndUDisk;

            return true;

        }

        /// <summary>
        /// Refreshes the main UI for the current platform only; other platforms get no refresh.
        /// </summary>
        public void ChangeCurrentUiStatus()
        {
            if (Plat.CurPlat == Plat.PlatType.Plat_MP6X)
            {
                Func_SetItemEnableOrDisable();
                Func_MP6XMainSwitchChangeByIndex(0);
            }
            else if (Plat.CurPlat == Plat.PlatType.Plat_Flux)
            {
                // Resets the path base so the Flux mix view starts from the first path before the
                // refresh.
                mMP6XSetData.mPath8And16Base = 0;/*fluxMix主界面按钮显示从path1开始而不是path9*/
                Flux_FormMainRefresh();
                Flux_Mix_All_Refresh();
            }
        }

        /*关闭对话框窗口*/
        private void KillPostedMessageBox(string strTitle)//这是kill掉这个Windows窗口的，KeyPad按个键可能产生一个MessageBox show的窗口,因为MessageBox的show方法是阻塞的，所以不关闭会遇到主窗口不能控制的情况了
        {
            // Finds a top-level window by title and posts WM_CLOSE to it without waiting. Nothing
            // happens if no window has that title.
            IntPtr hd = FindWindow(IntPtr.Zero, strTitle);
            if (hd != IntPtr.Zero)
            {
                PostMessage(hd, 0x0010, IntPtr.Zero, IntPtr.Zero);//向这个窗口发送关闭消息
            }
        }

        private void KillPostedMessageBox1(string strTitle)//这是kill掉这个Windows窗口的，KeyPad按个键可能产生一个MessageBox show的窗口,因为MessageBox的show方法是阻塞的，所以不关闭会遇到主窗口不能控制的情况了
        {
            // Works like KillPostedMessageBox, but also shows a message box saying whether the
            // window was found.
            IntPtr hd = FindWindow(IntPtr.Zero, strTitle);
            if (hd != IntPtr.Zero)
            {
                MessageBox.Show("找到了");
                PostMessage(hd, 0x0010, IntPtr.Zero, IntPtr.Zero);//向这个窗口发送关闭消息
            }
            else
                MessageBox.Show("没找到");
        }

    }
}

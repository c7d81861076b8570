/*
 * Defines fixed-layout structs that mirror the binary records exchanged with the DSP, converters
 * between doubles and the DSP's 24-bit-fraction fixed-point words, the UI constants, and an
 * in-memory settings model. Most command records follow one pattern: a four-byte StructTransHead,
 * then a payload whose field order and array lengths set the byte layout. DP12_SetData holds input
 * sets per source row and output sets per memory row, and each output set owns 31 EQ bands and a
 * high/low-pass pair. Settings objects are copied and compared field by field, with small
 * tolerances on gain and delay, to decide whether two snapshots match.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using LibUsbDotNet;//加载Nuget使用
using LibUsbDotNet.Info;
using LibUsbDotNet.Main;
using CydeVik;
using DP12_PC.Properties;
namespace DP12_PC
{
    public partial class Form1 : Form
    {



        /// <summary>
        /// One EQ group as sent to the device: 31 band coefficient records, then a bypass byte and
        /// three reserve bytes. Pack = 1 leaves no padding, so the bypass byte follows the last
        /// coefficient record directly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct StructEqGroup
        {
            /// <summary>
            /// SizeConst equals DP12_Param.DP12_EqNumPerGroup, so the marshalled layout always
            /// reserves exactly 31 band slots.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 31)]
            public StructEqCoff[] eq;
            public byte byPass;
            public byte reserve1;
            public byte reserve2;             //预留1字节
            public byte reserve3;
        }
        /// <summary>
        /// The EQ group comes first, then the pass-band block, then a 32-bit CRC word. Being
        /// sequential and packed, reordering these fields changes every byte offset after the
        /// first.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct StructFluxEqAndPassBand
        {
            public StructEqGroup eqGroup;
            public StructFluxPassBand passBandParam;
            public UInt32 mCrc;
        }
        /// <summary>
        /// One pass filter record: three 32-bit parameter words, then four single bytes (slope,
        /// type, high/low flag, reserve), then two coefficient records. The four bytes keep
        /// FreqCoff starting on a 4-byte boundary.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct StructFluxHighLowFilter
        {
            public UInt32 FluxFreq;
            public UInt32 FluxGain;
            public UInt32 FluxQ;
            public byte FluxSlope;            //斜率，分别对应 ： 6dB/oct,12dB/oct,24dB/oct,48dB/oct,96dB/oct
            public byte FluxFilterType;       //滤波器的类型，分别对应 ： 巴斯沃斯,LinkRiley ， Bessel
            public byte FluxHiOrLow;          //0表示高通，1表示低通
            public byte Reserve1;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public StructCoff[] FreqCoff;        //32字节的系数
        }
        /// <summary>
        /// Eight filter records laid out back to back, with no header of their own.
        /// </summary>
        private struct StructFluxPassBand
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public StructFluxHighLowFilter[] FluxHighLowFilter;//2个是高通与低通  变成8个
        }
        /// <summary>
        /// Carries a pass-band block behind the standard four-byte header, without the CRC used in
        /// StructFluxEqAndPassBand.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct StructFluxPassBandTrans
        {
            public StructTransHead transHead;
            public StructFluxPassBand passBandParam;
        }
        /// <summary>
        /// Four group gain bytes, one per group as in DP12_MaxGroup, followed by one 32-bit volume
        /// word.
        /// </summary>
        private struct StructGroupData
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] groupGain;
            public UInt32 mGroupVolume;
        }
        private struct StructGroupDataTrans
        {
            public StructTransHead transHead;
            public StructGroupData groupData;
        }
        /// <summary>
        /// Eight 32-bit words: the four link words first, then the four delay-group words, in the
        /// suffix order 1 to 4.
        /// </summary>
        private struct StructLinkGroupAndDelayGroup
        {
            public UInt32 PairLinkOfMem1;
            public UInt32 PairLinkOfMem2;
            public UInt32 PairLinkOfMem3;
            public UInt32 PairLinkOfMem4;
            public UInt32 DelayGroupOfMem1;
            public UInt32 DelayGroupOfMem2;
            public UInt32 DelayGroupOfMem3;
            public UInt32 DelayGroupOfMem4;
        }
        /// <summary>
        /// Device run settings ending in a CRC word. It carries the same mask, priority and
        /// mute-gate values that DP12_SetData keeps as mbUserMaskSource, mbUserMaskMemory,
        /// mbHasUserSetSourcePrioty, mUserSetSourcePrioty and the mAutoMuteGate bytes. It also
        /// holds an 8-byte PSW block and a 31-byte buffer preceded by its own length byte. The 19
        /// reserved words pad the record before the CRC.
        /// </summary>
        private struct StructMcuRun
        {
            public byte RemoteId0;
            public byte RemoteId1;
            public byte userMaskSource;
            public byte userMaskMem;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] PSW;

            public byte bFlagCommon;
            public byte bHasUserSetSourcePrioty;
            public byte bTempHasPrioty;
            public byte bSelfMute;
            public UInt32 userSetSourcePrioty;
            public byte userBtNamePswLen;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 31)]
            public byte[] userBtNamePsw;
            public byte mMuteGateHiLowLevel;        //每个通道的级别
            public byte mMuteGateAuxLevel;
            public byte mMuteGateOptic;
            public byte mMuteGateBtAndUDisk;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 19)]
            public UInt32[] U32Reserve;  // 预留
            public UInt32 mCrc;
        }

        /// <summary>
        /// Mix matrix with one array per input source, in the order High, Low, Aux, Optical,
        /// BT/USB, USB. This matches the source indices 0 to 5 in DP12_Param. Each array has 16
        /// entries, one per output path (DP12_MaxPath).
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct StructMixData
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public StructMixHiLowInput[] mixForHigh;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public StructMixHiLowInput[] mixForLow;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public StructMixMixAuxOptBtInput[] mixForAux;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public StructMixMixAuxOptBtInput[] mixForOpt;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public StructMixMixAuxOptBtInput[] mixForBtAndUsb;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public StructMixMixAuxOptBtInput[] mixForUsb;
        }
        /// <summary>
        /// Sixteen 16-bit mix values per output for the High and Low inputs; the comment below
        /// gives how the ranges split between input types.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct StructMixHiLowInput
        {
            //high模式下  0-12 输入为 AES Low模式下为 模拟，12-14为辅助 14-16为USB
            //USB模式下  0-12 输入为 AES 12- 14辅助 14-16 为USB
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public UInt16[] mixHiLowInput;
        }
        /// <summary>
        /// Aux, Optical and BT inputs carry only two 16-bit mix values per output, matching
        /// DP12_TransMixPathNumPerPath.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct StructMixMixAuxOptBtInput
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public UInt16[] mixAuxOptBtInput;
        }


        //2_80 以前 按照32字节存储在Flash里， 在这里要分三次读出来。
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct StructPassBand
        {
            /// <summary>
            /// In this record the corner frequencies are 16-bit, unlike the 32-bit FluxFreq of
            /// StructFluxHighLowFilter, so values above 65535 do not fit.
            /// </summary>
            public UInt16 lowFreq;
            public UInt16 highFreq;

            public byte lowSlope;            //斜率，分别对应 ： 6dB/oct,12dB/oct,24dB/oct,48dB/oct
            public byte highSlope;
            public byte lowFilterType;       //滤波器的类型，分别对应 ： 巴斯沃斯,LinkRiley ， Bessel
            public byte highFilterType;

            /// <summary>
            /// Four coefficient records for the low side and four for the high side, matching
            /// DP12_LowHighSndNumPerPath.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public StructCoff[] lowFreqCoff;        //16*2字节的系数

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public StructCoff[] highFreqCoff;        //16*2字节的系数
        }
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct StructPassBandTrans
        {
            public StructTransHead transHead;
            public StructPassBand passBandParam;
        }
        /// <summary>
        /// Product identification record: a source byte, input and output path counts, a CRC-status
        /// byte, then id, version and three UID words. The name is five 32-bit words, which is 20
        /// bytes of storage. The leading four single bytes put every 32-bit field on a 4-byte
        /// offset, so the default sequential layout adds no padding here.
        /// </summary>
        public struct StructProductDetail
        {
            public byte fromAppOrBoot;
            public byte mProductInPathCount;
            public byte mProductOutPathCount;
            public byte crcRight;
            public UInt32 productId;
            public UInt32 productVersion;
            public UInt32 mcuUid0;
            public UInt32 mcuUid1;
            public UInt32 mcuUid2;
            public UInt16 mProductInputSource; //产品支持的输入方式
            public UInt16 U16Reserve1;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] PSW;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public UInt32[] U32Reserve1;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public UInt32[] mProductName;

            public byte mCommunicationVer;
            public byte u8Reserve1;
            public byte u8Reserve2;
            public byte u8Reserve3;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 13)]
            public UInt32[] U32Reserve;
        }
        /// <summary>
        /// Shorter record used alongside StructProductDetail. It keeps fromAppOrBoot as its first
        /// byte but moves crcRight to the second byte, then has id, version and UID words at the
        /// same 4-byte offset.
        /// </summary>
        public struct StructProductDetailBoot
        {
            public byte fromAppOrBoot;
            public byte crcRight;
            public byte reserve2;
            public byte reserve3;
            public UInt32 productId;
            public UInt32 productVersion;
            public UInt32 mcuUid0;
            public UInt32 mcuUid1;
            public UInt32 mcuUid2;
        }


        /// <summary>
        /// Read request: the header, then a single index byte padded with three reserve bytes to
        /// four.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct StructReadCmdTrans
        {
            public StructTransHead transHead;
            public StructReadDspData readCmdData;
        }
        private struct StructReadDspData
        {
            public byte readCmdIndex;
            public byte reserve1;
            public byte reserve2;
            public byte reserve3;
        }
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct StructRunStaTrans
        {
            public StructTransHead transHead;
            public StructRunStatus runStatus;
        }
        /// <summary>
        /// A 16-byte packed status record: four single-byte states, a 16-bit gain at offset 4, four
        /// group gain bytes, a flag byte, a reserve byte and a trailing CRC word.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct StructRunStatus
        {
            public byte flag;//标记位
            public byte bMute;      //是否是静音状态
            public byte bSource;  //当前的输入源
            public byte memIndex;  //当前使用的记忆预置
            public UInt16 gainInt; // 装置板增益与软件板子上的增益
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] groupGainSub; //groupGain - gainInt
            public byte multiFlag;  // 多机同步标记，低三位是机型，间隔一位，高4位代表新说明书数据的有效位,各机型新说明书中的数据.
            public byte reserve2;
            public UInt32 mCrc;
        }
        /// <summary>
        /// Four-byte header that starts every *Trans record in this file. cmdIndex selects the
        /// command, and the memory, source and path indices address its target.
        /// </summary>
        private struct StructTransHead
        {
            public byte cmdIndex;
            public byte memIndex;
            public byte sourceIndex;
            public byte pathIndex;
        }
        /// <summary>
        /// Upgrade command payload: a sub-command byte padded to four bytes, then two 32-bit
        /// lengths. One length covers the binary alone and the other covers the binary plus its
        /// CRC.
        /// </summary>
        private struct StructUpgradeCmd
        {
            public byte subCmd;           //升级子命令
            public byte reserve1;
            public byte reserve2;
            public byte reserve3;
            public UInt32 mBinFileLen;       //BIN文件的长度
            public UInt32 mBinAndCrcLen;     //BIN文件与CRC的长度
        }
        private struct StructUpgradeTrans
        {
            public StructTransHead transHead;
            public StructUpgradeCmd upgradeData;
        }

        /// <summary>
        /// User source/memory restrictions: two mask bytes, a reserve byte, a flag byte, then the
        /// 32-bit priority word, in the same order the DP12_SetData fields are named.
        /// </summary>
        private struct StructUserSourceMemPrioty
        {
            public byte userMaskSource;
            public byte userMaskMem;
            public byte bReserve1;
            public byte bHasUserSetSourcePrioty;
            public UInt32 userSetSourcePrioty;
        }
        private struct StructUserSourceMemPriotyTrans
        {
            public StructTransHead transHead;
            public StructUserSourceMemPrioty userSourceMemPriotyData;
        }
        /// <summary>
        /// Header followed by a StructConfig payload; it carries no layout attribute of its own.
        /// </summary>
        private struct StrunctConfigTrans
        {
            public StructTransHead transHead;
            public StructConfig configCmdAndData;
        }
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct SturctEqTrans
        {
            public StructTransHead transHead;
            public StructEqGroup eqGroup;
        }

    }
    /// <summary>
    /// Static converters between doubles and the DSP's fixed-point words, each of which has a
    /// 24-bit fraction.
    /// </summary>
    class DspDataTrans
    {
        /// <summary>
        /// 在dsp里都是q8.24的数据，
        /// </summary>
        /// <param name="de"></param>
        /// <returns>返回4027702894 这种D.24 XXXX格式的数，最前面4位是符号位的补码</returns>
        public static UInt32 CalcQ24HexOfDecimal(double de)
        {
            // Encodes |de| as a 4-bit integer in bits 24-27 plus a 24-bit fraction, then negates
            // in two's complement and forces the top nibble to 0xF for negatives. Trace for 0.5:
            // the first doubling gives 1.0, so one bit is set; 23 zero bits follow and the final
            // >>1 leaves 0x00800000. 1.0 gives 0x01000000, and -0.5 gives 0xFF800000.
            UInt32 hex = 0;
            UInt32 mHex = 0;
            double mDe = 0;
            if (de > 0)
            {
                mDe = de;
            }
            else
            {
                mDe = -1 * de;
            }
            // Magnitudes must stay below 16: the 0x0F000000 mask drops higher integer bits, so
            // 17.0 encodes the same as 1.0.
            UInt32 iSum = (UInt32)Math.Floor(mDe);

            mHex |= ((iSum << 24) & 0x0F000000);

            UInt32 fSum = 0;
            double mfSum = mDe - iSum;

            // Each pass doubles the remaining fraction and takes its integer carry as the next
            // bit, most significant first. Because the shift happens after the OR, fSum ends up
            // one bit too far left, which is why it is shifted right by one below.
            for (int i = 0; i < 24; i++)
            {
                double doubled = mfSum * 2;
                if (doubled >= 1)
                {
                    fSum |= 1;
                    mfSum = doubled - 1;
                }
                else
                {
                    mfSum = doubled;
                }
                fSum <<= 1;
            }
            mHex |= ((fSum >> 1) & 0x00ffffff);
            // mfSum now holds the part below the 24th bit, scaled to [0,1); if it is more than
            // half a step, bit 0 is set.
            if (mfSum * 2 > 1)
            {
                mHex |= 1;
            }
            if (de < 0)
            {
                mHex = ~mHex + 1;
            }
            // A zero result returns 0 for both signs, so a negative input that rounds to nothing
            // never gets the 0xF sign nibble.
            if (mHex == 0)
            {
                hex = 0;
            }
            else
            {
                if (de < 0)
                {
                    hex = 0xf0000000 | (mHex & 0x0fffffff);

                }
                else
                {
                    hex = (mHex & 0x0fffffff);
                }

            }
            return hex;
        }

        /// <summary>
        /// 按照绝对值增益0.95这种形式返回在dsp里面的值
        /// </summary>
        /// <param name="indB"></param>
        /// <returns></returns>
        public static UInt32 CalcAbsValueFromdB(double indB)
        {
            // Converts decibels to linear amplitude, 10^(dB/20), before encoding. For example, 0
            // dB gives 1.0, which is 0x01000000, and 20 dB gives 10.0, which is 0x0A000000. Above
            // about 24.08 dB the value reaches 16 and its integer part is masked off.
            double t = Math.Pow(10, indB / 20);
            return CalcQ24HexOfDecimal(t);

        }
        public static double CalcQ24DecimalOfHex(UInt32 q24)
        {
            // Reverses CalcQ24HexOfDecimal. Only an all-ones top nibble counts as negative; any
            // other top-nibble value is simply dropped by the 0x0fffffff mask.
            UInt32 mHex = q24 & 0x0fffffff;
            if ((q24 & 0xf0000000) == 0xf0000000)
            {
                mHex = ~mHex + 1;
            }
            // The cast to int makes the shift arithmetic, and the & 0x0f then keeps just the 4
            // integer bits. For 0xFF800000 the negated word is 0xF0800000, so iSum is 0.
            int iSum = ((int)mHex >> 24) & 0x0f;
            UInt32 fSum = mHex;
            double mfSum = 0;
            // Bits are read from least to most significant, halving before each add, so after 24
            // passes plus the final halving mfSum equals the 24-bit fraction divided by 2^24. Bit
            // 23 alone gives 0.5.
            for (int i = 0; i < 24; i++)
            {
                mfSum /= 2;
                if ((fSum & 1) != 0)
                {
                    mfSum++;
                }
                fSum >>= 1;
            }
            mfSum /= 2;

            mfSum = iSum + mfSum;
            if ((q24 & 0xf0000000) == 0xf0000000)
            {
                mfSum = -1 * mfSum;
            }
            return mfSum;
        }
        /// <summary>
        /// Same decoding as CalcQ24DecimalOfHex, but for a Q8.24 word: bit 31 is the sign and bits
        /// 24-30 the integer, giving a range of about ±128. For example, 0x7F000000 gives 127.0 and
        /// 0xFF000000 gives -1.0.
        /// </summary>
        public static double CalcQ8_24DecimalOfHex(UInt32 q24)
        {
            UInt32 mHex = q24 & 0x7fffffff;
            if ((q24 & 0x80000000) == 0x80000000)
            {
                mHex = ~mHex + 1;
            }
            int iSum = ((int)mHex >> 24) & 0x7f;
            UInt32 fSum = mHex;
            double mfSum = 0;
            for (int i = 0; i < 24; i++)
            {
                mfSum /= 2;
                if ((fSum & 1) != 0)
                {
                    mfSum++;
                }
                fSum >>= 1;
            }
            mfSum /= 2;

            mfSum = iSum + mfSum;
            if ((q24 & 0x80000000) == 0x80000000)
            {
                mfSum = -1 * mfSum;
            }
            return mfSum;
        }


    }
    public class DP12_Param
    {
        /// <summary>
        /// Holds only static values; instances carry no state.
        /// </summary>
        public DP12_Param()
        {
            
        }
        /// <summary>
        /// 系统默认的界面大小
        /// </summary>
        public static int WorkSizeWidth = 1024;
        public static int WorkSizeHeight = 680;       

        /// <summary>
        /// 主界面的背景色，搜索按钮的背景色
        /// </summary>
        public static Color DP12_BackColor = Color.FromArgb(0, 0, 0);
        public static Color DP12_PanelBackColor = Color.FromArgb(153, 153, 153);

        /// <summary>
        /// lable标签相关参数
        /// </summary>
        public static float DP12_LabelSize = 12;
        public static Color DP12_LabelColor = Color.FromArgb(63, 63, 63);

        /// <summary>
        ///  按钮字体大小，颜色
        /// </summary>
        public static float DP12_ButtonTextSize = 12;
        public static Color DP12_ButtonTextColor = Color.FromArgb(255, 255, 255);

        /// <summary>
        ///  文本框字体大小，颜色
        /// </summary>
        public static float DP12_textBoxTextSize = 14;
        public static Color DP12_textBoxTextColor = Color.FromArgb(255, 255, 255);

        /// <summary>
        ///  信号源名称 
        /// </summary>
        public static int DP12_High = 0;
        public static int DP12_Low = 1;
        public static int DP12_Aux = 2;
        public static int DP12_Optical = 3;
        public static int DP12_BlueToothAndUsb = 4;
        public static int DP12_Usb = 5;
        public static int DP12_SourceMax = 6;

        /// <summary>
        ///  传输结构的数组长度: outputs, mix values per Aux/Optical/BT/USB input, EQ bands per path,
        ///  groups, and the high/low pass filters per path (second index by first index)
        /// </summary>
        public static int DP12_MaxPath = 16;
        /// <summary>
        /// DP12_EqNumPerGroup also sets the SizeConst of StructEqGroup.eq and the length of every
        /// output set's mEq array.
        /// </summary>
        public static int DP12_TransMixPathNumPerPath = 2;
        public static int DP12_EqNumPerGroup = 31;
        public static int DP12_MaxGroup = 4;
        public static int DP12_LowHighSndNumPerPath = 4;
        public static int DP12_LowHighFstNumPerPath = 2;

        /// <summary>
        ///  输入通道系数参数
        /// </summary>
        public static double DP12_InputGainTrackMax = 0.0;
        public static double DP12_InputGainTrackMin = -20.0;
        public static int DP12_InputTransMax = 200; 

        /// <summary>
        ///  输出通道系数参数
        /// </summary>
        public static double DP12_OutputGainTrackMax = 0.0;
        public static double DP12_OutputGainTrackMin = -40.0;
        /// <summary>
        /// Also used as the initial main volume in DP12_SetData.
        /// </summary>
        public static double DP12_OutputGainDefault = -20.0;
        public static int DP12_OutTransMax = 400; 

        /// <summary>
        ///  主参数参数
        /// </summary>
        public static double DP12_MainGainTrackMax = 0.0;
        public static double DP12_MainGainTrackMin = -60.0;

        /// <summary>
        ///  组增益参数
        /// </summary>
        public static double DP12_GroupGainMax = 6.0;
        public static double DP12_GroupGainMin = -6.0;

        /// <summary>
        ///  EQ参数
        /// </summary>
        public static double DP12_EqGainMax = 10.0;
        public static double DP12_EqGainMin = -25.0;
        public static double DP12_EqGainDefault = 0;

        public static double DP12_EqQMax = 20.0;
        public static double DP12_EqQMin = 0.1;

        /// <summary>
        ///  延时
        /// </summary>
        public static double DP12_InputDelayTrackMax = 25.0;
        public static double DP12_InputDelayTrackMin = 0.0;

        //输出通道的延时
        public static int DP12_OutDelayTransMax = 2500; 

        //1-20K的滤波设置
        public static int DP12_FreqMin = 20;
        public static int DP12_FreqMax = 20000; 

    }
    /// <summary>
    /// Complete settings snapshot: main status, input sets indexed by [source row, input channel],
    /// output sets indexed by [memory row, output channel], plus masks, priority and auto-mute
    /// values. It is marked serializable, so its fields and nested sets can be serialized as one
    /// object.
    /// </summary>
    [Serializable]
    public class DP12_SetData
    {
        public bool mbNotCheckParamSave = false;    // 是否检查参数未保存

        public bool mMainMute = false;//是否主静音
        public double mMainVolume = DP12_Param.DP12_OutputGainDefault;//主音量
        public int mInputSource = DP12_Param.DP12_High;//输入源序号
        public int mLastInputSourceInOthers = DP12_Param.DP12_Aux; //last 非High的输入源，默认是辅助
        public int mMemory = 0; //当前记忆序号
        /// <summary>
        /// Five rows of MP6X_Param.Max_In_Ch channels; every cell is filled by the constructor.
        /// </summary>
        public DP12_InputSet[,] mDp12InputSet = new DP12_InputSet[5, MP6X_Param.Max_In_Ch];//输入
        /// <summary>
        /// Four rows with Max_Out_Ch + 1 columns; every loop over it uses &lt;= Max_Out_Ch to reach
        /// the last column.
        /// </summary>
        public DP12_OutputSet[,] mDp12OutputSet = new DP12_OutputSet[4, MP6X_Param.Max_Out_Ch + 1];//输出

        public bool mbBluetoothOrUsb = true; //true:蓝牙 false:USB

        /// <summary>
        /// The six low bits are set by default.
        /// </summary>
        public byte mbUserMaskSource = 0x3F;
        /// <summary>
        /// The Flux platform raises this to 0x0F in the constructor.
        /// </summary>
        public byte mbUserMaskMemory = 0x01;
        public bool mbHasUserSetSourcePrioty = false;
        public UInt32 mUserSetSourcePrioty = 181888;
        public bool mbAutoMute = true;
        public byte mAutoMuteGateHilow = 50;
        public byte mAutoMuteGateAux = 41;
        public byte mAutoMuteGateOptic = 41;
        public byte mAutoMuteGateBtAndUDisk = 50;

        public DP12_SetData()
        {
            // The platform is read at construction time, so defaults, including those applied by
            // Reset, follow the current Plat.CurPlat.
            if (Plat.PlatType.Plat_Flux == Plat.CurPlat)
            {
                mbUserMaskMemory = 0x0F;
            }
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < MP6X_Param.Max_In_Ch; j++)
                {
                    mDp12InputSet[i, j] = new DP12_InputSet();
                    // Cells in rows 2 and up and channels 2 and up start muted. For example, [0,5]
                    // and [3,1] start unmuted, while [3,2] starts muted.
                    if ((i >= 2) && (j >= 2))
                    {
                        mDp12InputSet[i, j].bMute = true;
                    }
                }
            }
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j <= MP6X_Param.Max_Out_Ch; j++)
                {
                    mDp12OutputSet[i, j] = new DP12_OutputSet();
                }
            }
        }

        /// <summary>
        /// Returns sectNum frequencies spaced evenly on a log scale from 20 to 20000 Hz, each
        /// truncated to an int. With 31 points each step multiplies by 10^0.1 (about 1.259), giving
        /// 20, 25, 31, 39 and so on. A sectNum of 0 or less returns an empty list, and 1 divides by
        /// zero in df.
        /// </summary>
        public static List<int> FuncGetDefaultFreq(int sectNum)  //31段
        {
            double fMin = 10 * Math.Log10(20);
            double fMax = 10 * Math.Log10(20000);

            double df = (fMax - fMin) / (sectNum - 1);
            List<int> lMax = new List<int>();
            for (int i = 0; i < sectNum; ++i)
            {
                int f0 = (int)Math.Pow(10, (fMin + df * i) / 10.0);
                lMax.Add(f0);
            }
            return lMax;
        }

        /// <summary>
        /// Copies values into the destination's existing input and output set objects, which its
        /// constructor has already created, rather than replacing them. mbNotCheckParamSave,
        /// mLastInputSourceInOthers and the four mAutoMuteGate bytes are not copied.
        /// </summary>
        public void CopyDataTo(DP12_SetData dstData)
        {
            dstData.mInputSource = mInputSource;
            dstData.mMemory = mMemory;
            dstData.mMainVolume = mMainVolume;
            dstData.mbBluetoothOrUsb = mbBluetoothOrUsb;
            dstData.mMainMute = mMainMute;
            dstData.mbAutoMute = mbAutoMute;
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < MP6X_Param.Max_In_Ch; j++)
                    mDp12InputSet[i, j].CopyDataTo(dstData.mDp12InputSet[i, j]);
            }

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j <= MP6X_Param.Max_Out_Ch; j++) mDp12OutputSet[i, j].CopyDataTo(dstData.mDp12OutputSet[i, j]);
            }
            dstData.mbUserMaskSource = mbUserMaskSource;
            dstData.mbUserMaskMemory = mbUserMaskMemory;
            dstData.mbHasUserSetSourcePrioty = mbHasUserSetSourcePrioty;
            dstData.mUserSetSourcePrioty = mUserSetSourcePrioty;
        }
        /// <summary>
        /// Checks masks, priority and every output set, but no input sets and no main status; those
        /// are covered by CompareMainStatus. Output sets are compared with their own tolerances.
        /// </summary>
        public bool CompareData(DP12_SetData inData)       //参数是否已经加载
        {
            if (inData.mbUserMaskSource != mbUserMaskSource) return false;
            if (inData.mbUserMaskMemory != mbUserMaskMemory) return false;
            if (inData.mbHasUserSetSourcePrioty != mbHasUserSetSourcePrioty) return false;
            if (inData.mUserSetSourcePrioty != mUserSetSourcePrioty) return false;
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j <= MP6X_Param.Max_Out_Ch; j++)
                    if (!inData.mDp12OutputSet[i, j].CompareData(mDp12OutputSet[i, j])) return false;
            }
            return true;

        }
        public bool CompareMainStatus(DP12_SetData inData)       //参数是否已经加载
        {
            if (inData.mInputSource != mInputSource) return false;
            if (inData.mMemory != mMemory) return false;
            // Volume is compared exactly here, with no tolerance.
            if (inData.mMainVolume != mMainVolume) return false;
            return true;

        }
        /// <summary>
        /// Resets by building a default instance, which picks up the current platform's defaults,
        /// and copying it over this one. Fields outside CopyDataTo keep their current values.
        /// </summary>
        public void Reset()
        {
            DP12_SetData defaults = new DP12_SetData();
            defaults.CopyDataTo(this);
        }



        
    }
    [Serializable]
    public class DP12_InputSet
    {
        /// <summary>
        /// One input channel: mute, gain, phase flag and delay; CompareData treats values within
        /// small tolerances as equal.
        /// </summary>
        public bool bMute = false;
        public double mGain = 0;
        public bool b180Dge = false;
        public double mDelay = 0;
        public void CopyDataTo(DP12_InputSet dstData)
        {
            dstData.bMute = bMute;
            dstData.mGain = mGain;
            dstData.b180Dge = b180Dge;
            dstData.mDelay = mDelay;

        }
        public bool CompareData(DP12_InputSet inData)
        {
            if (inData.bMute != bMute) return false;
            // Differences up to 0.03 in gain and 0.006 in delay count as equal: a delay goes out rounded to 0.01.
            if (Math.Abs(inData.mGain - mGain) > 0.03) return false;
            if (inData.b180Dge != b180Dge) return false;
            if (Math.Abs(inData.mDelay - mDelay) > 0.006) return false;
            return true;
        }

    }
    [Serializable]
    public class DP12_OutputSet
    {
        /// <summary>
        /// Field initializers have already created the empty mEq and mHlps arrays, so ResetEqValue
        /// and the loop below can fill them. On Flux the gain default of -3 becomes 0 and pair
        /// linking is off.
        /// </summary>
        public DP12_OutputSet()
        {
            ResetEqValue();
            if (Plat.PlatType.Plat_Flux == Plat.CurPlat)
            {
                mGain = 0;
                bLinkPair = false;
            }
            for (int i = 0; i < 2; ++i)
            {
                mHlps[i] = new HLPS();
            }
            // Index 0 is the filter at the 20 Hz minimum with hiLowType 0, and index 1 is the
            // filter at the 20000 Hz maximum with hiLowType 1.
            mHlps[0].Fc = DP12_Param.DP12_FreqMin;
            mHlps[0].hiLowType = 0;
            mHlps[1].Fc = DP12_Param.DP12_FreqMax;
            mHlps[1].hiLowType = 1;
        }
        /// <summary>
        /// Creates new EQS objects for all 31 bands, so references to the old band objects held
        /// elsewhere stop tracking this set. On Flux the centres come from the fixed table.
        /// Otherwise they come from the same log spacing as FuncGetDefaultFreq(31), which gives 39
        /// where the table has 40.
        /// </summary>
        public void ResetEqValue()
        {
            ushort[] tabMem_DefaultFreq_f = new ushort[]{20,25,31,40,50,63,80, 100,125,160,200,250,315,400,500,
                    630,800,1000,1250,1600,2000,2500,3150,4000,5000,6300, 8000,10000,12500,16000,20000};
           
            double fMin = 10 * Math.Log10(20);
            double fMax = 10 * Math.Log10(20000);

            // 30 is the band count minus one, so band 0 lands on 20 Hz and band 30 on 20000 Hz.
            double df = (fMax - fMin) / 30;

            List<int> lMax = new List<int>();
            for (int i = 0; i < DP12_Param.DP12_EqNumPerGroup; ++i)
            {
                int f0 = (int)Math.Pow(10, (fMin + df * i) / 10.0);
                lMax.Add(f0);
            }
            for (int i = 0; i < DP12_Param.DP12_EqNumPerGroup; ++i)
            {
                mEq[i] = new EQS();
                if (Plat.PlatType.Plat_Flux == Plat.CurPlat)
                {
                    mEq[i].Fc = tabMem_DefaultFreq_f[i]; //Flux软件，频率固定为31个，参考DSP中的数据
                }
                else
                {
                    mEq[i].Fc = (ushort)lMax[i];
                }
            }

        }
        public bool bMute = false;
        public double mGain = -3.0;
        public bool b180Dge = false;
        public double mDelay = 0;
        public bool bLinkPair = true;
        public bool bMixAB = false;
        public bool bLinkNext = false;
        public bool bEqLinkPair = false;

        public CydeVik.EQS[] mEq = new CydeVik.EQS[DP12_Param.DP12_EqNumPerGroup];

        public CydeVik.HLPS[] mHlps = new CydeVik.HLPS[2];//高低通滤波器

        public bool bEqBypass = false; //EQ 是否是bypass
        /// <summary>
        /// Bypass is applied by disabling every band rather than clearing its values, so turning
        /// bypass off restores the previous EQ.
        /// </summary>
        public void SetEqBypass(bool bBypass)
        {
            bEqBypass = bBypass;
            for (int i = 0; i < DP12_Param.DP12_EqNumPerGroup; i++)
                mEq[i].Enable = !bEqBypass;
        }
        /// <summary>
        /// Fills the destination's existing EQS and HLPS objects via CopyFrom, so the destination
        /// keeps its own band and filter instances.
        /// </summary>
        public void CopyDataTo(DP12_OutputSet dstData)
        {
            dstData.bMute = bMute;
            dstData.mGain = mGain;
            dstData.b180Dge = b180Dge;
            dstData.mDelay = mDelay;
            dstData.bLinkPair = bLinkPair;
            dstData.bMixAB = bMixAB;
            dstData.bLinkNext = bLinkNext;
            dstData.bEqLinkPair = bEqLinkPair;
            dstData.bEqBypass = bEqBypass;

            CopyEqDataTo(dstData.mEq);

            CopyPassBandTo(dstData);
        }
        public void CopyEqDataTo(CydeVik.EQS[] dstData)
        {
            for (int i = 0; i < DP12_Param.DP12_EqNumPerGroup; i++)
            {
                dstData[i].CopyFrom(mEq[i]);
            }
        }
        public void CopyPassBandTo(DP12_OutputSet dstData)
        {
            for (int j = 0; j < 2; j++)
            {
                dstData.mHlps[j].CopyFrom(mHlps[j]);
            }
        }
        /// <summary>
        /// Uses the same gain and delay tolerances as DP12_InputSet; band comparison is left to
        /// StaticFunc.CompareEq and each filter's CompareData.
        /// </summary>
        public bool CompareData(DP12_OutputSet inData)
        {
            if (inData.bMute != bMute) return false;
            if (Math.Abs(inData.mGain - mGain) > 0.03) return false;
            if (inData.b180Dge != b180Dge) return false;
            if (Math.Abs(inData.mDelay - mDelay) > 0.006) return false;
            if (inData.bLinkPair != bLinkPair) return false;
            if (inData.bMixAB != bMixAB) return false;
            if (inData.bLinkNext != bLinkNext) return false;
            if (inData.bEqLinkPair != bEqLinkPair) return false;
            if (inData.bEqBypass != bEqBypass) return false;
            if (!CydeVik.StaticFunc.CompareEq(inData.mEq, mEq)) return false;
            for (int j = 0; j < 2; j++)
            {
                if (!inData.mHlps[j].CompareData(mHlps[j])) return false;
            }
            return true;
        }
    }
    class GlobalParam
    {
        public GlobalParam()
        {
        }

        /// <summary>
        /// Static, so every caller in the process shares these two Mutex objects. A Mutex must be
        /// released by the thread that acquired it.
        /// </summary>
        public static Mutex mutexReadDSPNew = new Mutex();
        public static Mutex mutexReadDSPVolume = new Mutex();
    }
    class ClassTimeOut
    { 
        /// <summary>
        /// The start time is taken at construction, replacing the field initializer's value.
        /// </summary>
        public ClassTimeOut(double melCount)
        {
            startTime = DateTime.Now;
            milliSecondsCount = melCount;
        }
        public DateTime startTime = DateTime.Now;//开始时间 
        public double milliSecondsCount = 0;//持续时间 
        /// <summary>
        /// Returns true only once elapsed wall-clock time strictly exceeds the limit; with 500, it
        /// stays false until more than 500 ms have passed. DateTime.Now is used, so a change to the
        /// system clock shifts the result.
        /// </summary>
        public bool IfTimeOut()
        { 
            if( (DateTime.Now - startTime).TotalMilliseconds >  milliSecondsCount )
                return true;
            return false;
        }



    }
    /// <summary>
    /// 所有显示界面的父窗口
    /// </summary>
    public class Form_FluxBackDlg : Form
    {
        /// <summary>
        /// Holds the negated client position of the press, so adding it to the screen cursor
        /// position gives the new form location.
        /// </summary>
        private Point mouseOff;//鼠标移动位置变量
        private bool leftFlag;//标签是否为左键

        public int DragHeight
        {
            get { return _dragHigh; }
            set { _dragHigh = value;}
        }

        CydeVik.ButtonM buttonClose = new CydeVik.ButtonM();//关闭按钮

        /// <summary>
        /// Height in pixels of the top strip that starts a drag.
        /// </summary>
        private int _dragHigh = 10;//高度

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public Form_FluxBackDlg()
        {
            // The close button gets its location from OnSizeChanged. That handler can run during
            // InitializeComponent without a null reference, because the field initializer has
            // already created buttonClose.
            InitializeComponent();
            buttonClose.Size = new System.Drawing.Size(25,25);
            buttonClose.BackColor = Color.Transparent;
            buttonClose.ImageSelected = buttonClose.ImageNotSelected = Resources.Flux_EqSetup_Close;
            buttonClose.Click += Flux_AmpFreq_ButtonClose_Click;
            this.Controls.Add(buttonClose);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                // Presses below the drag strip do not start a move.
                if (e.Y >= _dragHigh)//不做特别处理，直接返回
                {
                    return;
                }
                mouseOff = new Point(-e.X, -e.Y); //得到变量的值
                leftFlag = true;                  //点击左键按下时标注为true;
            }
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (leftFlag)
            {
                // MousePosition is in screen coordinates; the form is borderless, so the client
                // offset stored at press time equals the offset from the window corner.
                Point mouseSet = MousePosition;
                mouseSet.Offset(mouseOff.X, mouseOff.Y);  //设置移动后的位置
                Location = mouseSet;
            }
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (leftFlag)
            {
                leftFlag = false;//释放鼠标后标注为false;
            }
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            buttonClose.Size = new Size(25, 25);
            // Keeps the 25-pixel button 2 pixels from the right and top edges at any width.
            buttonClose.Location = new Point(Width-27,2);
        }
        private void Flux_AmpFreq_ButtonClose_Click(object sender, EventArgs e)
        {
            // The result is set before closing so a caller using ShowDialog sees Cancel.
            DialogResult = DialogResult.Cancel;          
            this.Close();
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; buttonClose sits in Controls and is
            // disposed through the base form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Form_FluxBackDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Form_FluxBackDlg";
            this.Text = "Form_FluxBackDlg";
            this.ResumeLayout(false);

        }

        #endregion
    }
}

/*
 * Holds the MP6X routing and level state: group volumes, per-output group flags and two input-mix
 * matrices of MP6X_InputSet, each cell an enable flag plus a gain. The constructor allocates every
 * cell and enables a default pair of inputs. CopyDataTo and both compare methods then work cell by
 * cell on already-allocated objects, so a destination must come from the constructor. CompareData
 * covers the groups and mixes, CompareMainStatus covers only mGroupVolume, and Reset restores
 * defaults by copying a fresh instance over this one.
 */
using System.Windows.Forms;
using CydeVik;




namespace DP12_PC
{
    public class MP6X_SetData
    {
        public int mPath8And16Base = 0;
        public int mPath1_8_Restore = 0;
        public int mPath9_16Restore = 8;
        public int mOutputChannel = 0;
        public int mRestoreOut = 0;

        public enum EnumDelayType
        {
            EnumDelay_ms = 0,
            EnumDelay_cm = 1,
            EnumDelay_in = 2,
        }
        public EnumDelayType mEnumDelayType = EnumDelayType.EnumDelay_ms;

        public double[] mGroupVolume = new double[4];
        public bool[] mOutVolumeGroup = new bool[16];
        public bool[,] mDelayGroup = new bool[4, 16];

        /// <summary>
        /// Indexed [port, output channel, input]: two ports with sixteen selectable inputs per
        /// channel.
        /// </summary>
        public MP6X_InputSet[,,] mMp6xHighLowInputMix = new MP6X_InputSet[2,16, 16];
        /// <summary>
        /// Same layout for four ports, but only two inputs per channel.
        /// </summary>
        public MP6X_InputSet[,,] mMp6xAuxOptBtInputMix = new MP6X_InputSet[4,16,2];

        public MP6X_SetData()
        {
            int port;

            for (int i = 0; i < 16; i++)
            {
                mOutVolumeGroup[i] = false;
            }

            for (int j = 0; j < 4; j++)
            {
                for (int i = 0; i < 16; i++)
                {
                    mDelayGroup[j, i] = false;
                }

                mGroupVolume[j] = 0.0f;
            }

            for (port = 0; port < 2; port++)
            {
                for (int ch = 0; ch < 16; ch++)
                {
                    for (int na = 0; na < 16; na++)
                    {
                        mMp6xHighLowInputMix[port, ch, na] = new MP6X_InputSet();
                    }

                    // Output channels alternate between input 0 and input 1: channel 5 gives 5 % 2
                    // = 1, so its input 1 is enabled and all its other inputs stay off.
                    mMp6xHighLowInputMix[port, ch, ch % 2].mbEnable = true; //2 inputs default
                }
            }

            for (port = 0; port < 4; port++)
            {
                for (int ch = 0; ch < 16; ch++)
                {
                    mMp6xAuxOptBtInputMix[port, ch, 0] = new MP6X_InputSet();
                    mMp6xAuxOptBtInputMix[port, ch, 1] = new MP6X_InputSet();
                    mMp6xAuxOptBtInputMix[port, ch, ch % 2].mbEnable = true; //2 inputs default
                }
            }
        }

        /// <summary>
        /// Returns false at the first differing flag, enable or gain; mGroupVolume, the path
        /// fields, mOutputChannel and mEnumDelayType are not part of this check.
        /// </summary>
        public bool CompareData(MP6X_SetData inData)
        {
            for (int i = 0; i < 16; i++)
            {
                if (inData.mOutVolumeGroup[i] != mOutVolumeGroup[i]) return false;
            }

            for (int j = 0; j < 4; j++)
            {
                for (int i = 0; i < 16; i++)
                {
                    if (inData.mDelayGroup[j, i] != mDelayGroup[j, i]) return false;
                }
            }

            for (int port = 0; port < 2; port++)
            {
                for (int ch = 0; ch < 16; ch++)
                {
                    for (int na = 0; na < 16; na++)
                    {
                        if (inData.mMp6xHighLowInputMix[port, ch, na].mbEnable != mMp6xHighLowInputMix[port, ch, na].mbEnable)
                            return false;

                        if (inData.mMp6xHighLowInputMix[port, ch, na].mInputGain != mMp6xHighLowInputMix[port, ch, na].mInputGain)
                            return false;
                    }
                }
            }


            for (int port = 0; port < 4; port++)
            {
                for (int ch = 0; ch < 16; ch++)
                {
                    for (int na = 0; na < 2; na++)
                    {
                        if (inData.mMp6xAuxOptBtInputMix[port, ch, na].mbEnable != mMp6xAuxOptBtInputMix[port, ch, na].mbEnable)
                            return false;

                        if (inData.mMp6xAuxOptBtInputMix[port, ch, na].mInputGain != mMp6xAuxOptBtInputMix[port, ch, na].mInputGain)
                            return false;
                    }
                }
            }



            return true;
        }


        /// <summary>
        /// Checks only the four group volumes, the part that CompareData leaves out.
        /// </summary>
        public bool CompareMainStatus(MP6X_SetData inData)
        {
            for (int i = 0; i < 4; i++)
                if (inData.mGroupVolume[i] != mGroupVolume[i])
                    return false;

            return true;
        }

        /// <summary>
        /// Copies values into the destination's existing input-set objects rather than replacing
        /// them, so the two instances never share a cell; the path fields, mOutputChannel and
        /// mEnumDelayType are not copied.
        /// </summary>
        public void CopyDataTo(MP6X_SetData dstData)
        {
            for (int i = 0; i < 16; i++)
            {
                dstData.mOutVolumeGroup[i] = mOutVolumeGroup[i];
            }

            for (int j = 0; j < 4; j++)
            {
                for (int i = 0; i < 16; i++)
                {
                    dstData.mDelayGroup[j, i] = mDelayGroup[j, i];
                }
            }

            for (int port = 0; port < 4; port++)
                dstData.mGroupVolume[port] = mGroupVolume[port];

            for (int port = 0; port < 2; port++)
            {
                for (int ch = 0; ch < 16; ch++)
                {
                    for (int na = 0; na < 16; na++)
                    {
                        dstData.mMp6xHighLowInputMix[port, ch, na].mbEnable = mMp6xHighLowInputMix[port, ch, na].mbEnable;
                        dstData.mMp6xHighLowInputMix[port, ch, na].mInputGain = mMp6xHighLowInputMix[port, ch, na].mInputGain;
                    }
                }
            }


            for (int port = 0; port < 4; port++)
            {
                for (int ch = 0; ch < 16; ch++)
                {
                    for (int na = 0; na < 2; na++)
                    {
                        dstData.mMp6xAuxOptBtInputMix[port, ch, na].mbEnable = mMp6xAuxOptBtInputMix[port, ch, na].mbEnable;
                        dstData.mMp6xAuxOptBtInputMix[port, ch, na].mInputGain = mMp6xAuxOptBtInputMix[port, ch, na].mInputGain;
                    }
                }
            }
        }

        public void Reset()
        {
            MP6X_SetData mTemp = new MP6X_SetData();
            // Because this goes through CopyDataTo, the path, output-channel and delay-type fields
            // keep their current values.
            mTemp.CopyDataTo(this);
        }

    }


    public class MP6X_InputSet
    {
        public bool mbEnable = false;
        /// <summary>
        /// CompareData compares this with exact double equality, so any rounding difference counts
        /// as a change.
        /// </summary>
        public double mInputGain = 0.0f;

        public MP6X_InputSet()
        {
        }
    }
}

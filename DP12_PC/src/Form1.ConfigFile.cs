/*
 * Loads and saves the device parameter set as an indented XML file and keeps that file in step
 * with the live settings. ReadDp12XmlFile resets the save copies (mSaveData, mMp6xSaveData,
 * mFluxSaveData) and walks the file with one XmlTextReader. It hands each top-level element
 * (source, memory, RunStatus, MP6X_MainParam, UserSourceMemPriority, FluxMemory) to a ReadXml
 * method, which reads child elements until IsQuitLoop accepts an end tag. It then copies the save
 * copies into the set copies that the rest of the form edits. WriteDp12XmlFile writes the same
 * layout back, and SaveParamThread polls every 500 ms and rewrites the file when the set data
 * drift from the save data. A binary snapshot of mDP12SetData with a type-restricting binder, and
 * a reset of every copy to defaults, round out the file.
 */
#region

using System;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Xml;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

#endregion

namespace DP12_PC
{
    public partial class Form1 : Form
    {
        #region 读取xml

        /// <summary>
        /// Reads the enable and gain children of one mix_by_out_in element into the MP6X mix
        /// tables. Sources 0 and 1 index mMp6xHighLowInputMix directly. Higher sources index
        /// mMp6xAuxOptBtInputMix shifted down by two, so source 4 lands in slot 2. It returns the
        /// same reader object, left on the end tag that stopped the loop.
        /// </summary>
        private XmlTextReader ReadXmlInputMixParam(XmlTextReader reader, int inSource, int OutPath, int inPath)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "enable")
                    {
                        // Any text other than "0" enables the path, so "1", "yes" and an empty
                        // element all load as true.
                        if(inSource < 2)
                            mMp6xSaveData.mMp6xHighLowInputMix[inSource, OutPath, inPath].mbEnable = reader.ReadElementString().Trim().Equals("0") ? false : true;
                        else
                            mMp6xSaveData.mMp6xAuxOptBtInputMix[inSource - 2, OutPath, inPath].mbEnable = reader.ReadElementString().Trim().Equals("0") ? false : true;
                    }
                    else if (reader.Name == "gain")
                    {
                        if (inSource < 2)
                        {
                            double value = Convert.ToDouble(reader.ReadElementString().Trim());

                            // An out-of-range gain is replaced by the minimum, not clamped to the
                            // nearer edge, so both a value above DP12_InputGainTrackMax and one
                            // below DP12_InputGainTrackMin load as DP12_InputGainTrackMin.
                            if (value < DP12_Param.DP12_InputGainTrackMin || value > DP12_Param.DP12_InputGainTrackMax)
                                value = DP12_Param.DP12_InputGainTrackMin;

                            mMp6xSaveData.mMp6xHighLowInputMix[inSource, OutPath, inPath].mInputGain = value;
                        }
                        else
                        {
                            double value = Convert.ToDouble(reader.ReadElementString().Trim());

                            if (value < DP12_Param.DP12_InputGainTrackMin || value > DP12_Param.DP12_InputGainTrackMax)
                                value = DP12_Param.DP12_InputGainTrackMin;

                            mMp6xSaveData.mMp6xAuxOptBtInputMix[inSource - 2, OutPath, inPath].mInputGain = value;
                        }
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    // Only an end tag that IsQuitLoop accepts ends this element's loop; other end
                    // tags, such as those of enable or gain, are passed over.
                    if (IsQuitLoop(reader.Name))
                        break;
                }
            }
            return reader;
        }

        /// <summary>
        /// Reads the children of one source element for the given source index. An input child with
        /// an index of 0 to 15 is handed to ReadXmlInputAllParam. A mix_by_out_in child carries
        /// "output,input" in its first attribute: "3,7" reads into OutPath 3, inPath 7 through
        /// ReadXmlInputMixParam.
        /// </summary>
        private XmlTextReader ReadXmlInputPath(XmlTextReader reader, int Source)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "input")
                {
                    // GetAttribute(0) takes the first attribute by position, not by name, so the
                    // index must be the element's first attribute, as WriteDp12XmlFile writes it.
                    int index = Convert.ToInt32(reader.GetAttribute(0));

                    if(index >= 0 && index < 16)
                        reader = ReadXmlInputAllParam(reader, Source, index);
                }
                else if (reader.NodeType == XmlNodeType.Element && reader.Name == "mix_by_out_in")
                {
                    // The attribute must hold two comma-separated integers; a missing comma makes
                    // value[1] throw IndexOutOfRangeException.
                    string[] value = reader.GetAttribute(0).Split(',');

                    int index0 = Convert.ToInt32(value[0]);
                    int index1 = Convert.ToInt32(value[1]);

                    // The result is not stored, but the method returns the very reader it was
                    // given, so the position it advanced to is still the one this loop continues
                    // from.
                    ReadXmlInputMixParam(reader, Source, index0, index1);
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    if (IsQuitLoop(reader.Name))
                        break;
                }
            }
            return reader;
        }

        /// <summary>
        /// Fills one of the two high/low-pass filters (passBandIndex 0 or 1) of one output in one
        /// memory slot of mSaveData. Every field is parsed with Convert.ToUInt16, so negative text
        /// or a value above 65535 throws OverflowException.
        /// </summary>
        private XmlTextReader ReadXmlMemoryOutputPassBand(XmlTextReader reader, int memIndex, int outIndex, int passBandIndex)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "Fc")
                    {
                        ushort value = Convert.ToUInt16(reader.ReadElementString().Trim());

                        // Only Fc is range-checked. A frequency outside DP12_FreqMin..DP12_FreqMax
                        // becomes DP12_FreqMin, while hiLowType, Slope, filterType and butt_Type
                        // are stored as read.
                        if (value < DP12_Param.DP12_FreqMin || value > DP12_Param.DP12_FreqMax)
                            value = (ushort)DP12_Param.DP12_FreqMin;

                        mSaveData.mDp12OutputSet[memIndex, outIndex].mHlps[passBandIndex].Fc = value;
                    }
                    else if (reader.Name == "hiLowType")
                    {
                        ushort value = Convert.ToUInt16(reader.ReadElementString().Trim());
                        mSaveData.mDp12OutputSet[memIndex, outIndex].mHlps[passBandIndex].hiLowType = value;
                    }
                    else if (reader.Name == "Slope")
                    {
                        ushort value = Convert.ToUInt16(reader.ReadElementString().Trim());
                        mSaveData.mDp12OutputSet[memIndex, outIndex].mHlps[passBandIndex].Slope = value;
                    }
                    else if (reader.Name == "filterType")
                    {
                        ushort value = Convert.ToUInt16(reader.ReadElementString().Trim());
                        mSaveData.mDp12OutputSet[memIndex, outIndex].mHlps[passBandIndex].filterType = value;
                    }
                    else if (reader.Name == "butt_Type")
                    {
                        ushort value = Convert.ToUInt16(reader.ReadElementString().Trim());
                        mSaveData.mDp12OutputSet[memIndex, outIndex].mHlps[passBandIndex].butt_Type = value;
                    }
                    else if (reader.Name == "Enable")
                    {
                        ushort value = Convert.ToUInt16(reader.ReadElementString().Trim());
                        // Enable is true only for exactly 1, so "2" loads as false;
                        // WriteDp12XmlFile writes only "1" or "0".
                        mSaveData.mDp12OutputSet[memIndex, outIndex].mHlps[passBandIndex].Enable = value == 1 ? true : false;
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

        /// <summary>
        /// The flux counterpart of ReadXmlMemoryOutputPassBand: it targets mFluxSaveData, where
        /// each output's mHlps is indexed by filter and by high/low position. It also reads QValue
        /// and GainValue as doubles. Fc gets the same replace-with-minimum rule, and Enable is
        /// again true only for 1.
        /// </summary>
        private XmlTextReader ReadXmlFluxMemoryOutputPassBand(XmlTextReader reader, int memIndex, int outIndex, int filterIndex, int highLowIndex)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "Fc")
                    {
                        ushort value = Convert.ToUInt16(reader.ReadElementString().Trim());

                        if (value < DP12_Param.DP12_FreqMin || value > DP12_Param.DP12_FreqMax)
                            value = (ushort)DP12_Param.DP12_FreqMin;

                        mFluxSaveData.mFluxOutputSet[memIndex, outIndex].mHlps[filterIndex, highLowIndex].Fc = value;
                    }
                    else if (reader.Name == "hiLowType")
                    {
                        ushort value = Convert.ToUInt16(reader.ReadElementString().Trim());
                        mFluxSaveData.mFluxOutputSet[memIndex, outIndex].mHlps[filterIndex, highLowIndex].hiLowType = value;
                    }
                    else if (reader.Name == "Slope")
                    {
                        ushort value = Convert.ToUInt16(reader.ReadElementString().Trim());
                        mFluxSaveData.mFluxOutputSet[memIndex, outIndex].mHlps[filterIndex, highLowIndex].Slope = value;
                    }
                    else if (reader.Name == "filterType")
                    {
                        ushort value = Convert.ToUInt16(reader.ReadElementString().Trim());
                        mFluxSaveData.mFluxOutputSet[memIndex, outIndex].mHlps[filterIndex, highLowIndex].filterType = value;
                    }
                    else if (reader.Name == "butt_Type")
                    {
                        ushort value = Convert.ToUInt16(reader.ReadElementString().Trim());
                        mFluxSaveData.mFluxOutputSet[memIndex, outIndex].mHlps[filterIndex, highLowIndex].butt_Type = value;
                    }
                    else if (reader.Name == "Enable")
                    {
                        ushort value = Convert.ToUInt16(reader.ReadElementString().Trim());
                        mFluxSaveData.mFluxOutputSet[memIndex, outIndex].mHlps[filterIndex, highLowIndex].Enable = value == 1 ? true : false;
                    }
                    else if (reader.Name == "QValue")
                    {
                        // WriteDp12XmlFile writes QValue and GainValue with the "G17" format, so
                        // the double parsed here matches the stored value bit for bit.
                        double value = Convert.ToDouble(reader.ReadElementString().Trim());
                        mFluxSaveData.mFluxOutputSet[memIndex, outIndex].mHlps[filterIndex, highLowIndex].Q_Value = value;
                    }
                    else if (reader.Name == "GainValue")
                    {
                        double value = Convert.ToDouble(reader.ReadElementString().Trim());
                        mFluxSaveData.mFluxOutputSet[memIndex, outIndex].mHlps[filterIndex, highLowIndex].Gain_Value = value;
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

        /// <summary>
        /// Reads the Fc, Gain and Q of one EQ band for one output in one memory slot. Fc is taken
        /// as written, with no range check. Gain and Q are parsed as double and then narrowed to
        /// float, the type of those fields.
        /// </summary>
        private XmlTextReader ReadXmlMemoryOutputEq(XmlTextReader reader, int memIndex, int outIndex, int eqIndex)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "Fc")
                    {
                        ushort value = Convert.ToUInt16(reader.ReadElementString().Trim());
                        mSaveData.mDp12OutputSet[memIndex, outIndex].mEq[eqIndex].Fc = value;
                    }
                    else if (reader.Name == "Gain")
                    {
                        float value = (float)Convert.ToDouble(reader.ReadElementString().Trim());
                        mSaveData.mDp12OutputSet[memIndex, outIndex].mEq[eqIndex].Gain = value;
                    }
                    else if (reader.Name == "Q")
                    {
                        float value = (float)Convert.ToDouble(reader.ReadElementString().Trim());
                        mSaveData.mDp12OutputSet[memIndex, outIndex].mEq[eqIndex].Q = value;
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

        /// <summary>
        /// Reads one output's settings in one memory slot of mSaveData and dispatches its passBand
        /// and eq children to their readers. The boolean fields use opposite defaults: mute and
        /// revert are false only for "0", while linkPair is true only for "1".
        /// </summary>
        private XmlTextReader ReadXmlMemoryOutput(XmlTextReader reader, int memIndex, int outIndex)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "mute")
                        mSaveData.mDp12OutputSet[memIndex, outIndex].bMute = reader.ReadElementString().Trim().Equals("0") ? false : true;
                    else if (reader.Name == "gain")
                    {
                        double value = Convert.ToDouble(reader.ReadElementString().Trim());

                        // An out-of-range output gain is replaced by the maximum, unlike input
                        // gain and delay, which fall back to their minimum.
                        if (value < DP12_Param.DP12_OutputGainTrackMin || value > DP12_Param.DP12_OutputGainTrackMax)
                            value = DP12_Param.DP12_OutputGainTrackMax;

                        mSaveData.mDp12OutputSet[memIndex, outIndex].mGain = value;
                    }
                    else if (reader.Name == "revert")
                        mSaveData.mDp12OutputSet[memIndex, outIndex].b180Dge = reader.ReadElementString().Trim().Equals("0") ? false : true;
                    else if (reader.Name == "delay")
                    {
                        double value = Convert.ToDouble(reader.ReadElementString().Trim());

                        // The output delay is checked against the DP12_InputDelayTrackMin..Max
                        // range and replaced by the minimum when outside it.
                        if (value < DP12_Param.DP12_InputDelayTrackMin || value > DP12_Param.DP12_InputDelayTrackMax)
                            value = DP12_Param.DP12_InputDelayTrackMin;

                        mSaveData.mDp12OutputSet[memIndex, outIndex].mDelay = value;
                    }
                    else if (reader.Name == "linkPair")
                    {
                        mSaveData.mDp12OutputSet[memIndex, outIndex].bLinkPair = reader.ReadElementString().Trim().Equals("1") ? true : false;
                    }
                    else if (reader.Name == "passBand")
                    {
                        int index = Convert.ToInt32(reader.GetAttribute(0));

                        // Only passBand indices 0 and 1 are read. For any other index the element
                        // is not entered, and its children reach this loop, where names such as Fc
                        // or Enable match no branch.
                        if(index >= 0 && index < 2)
                            reader = ReadXmlMemoryOutputPassBand(reader, memIndex, outIndex, index);
                    }
                    else if (reader.Name == "eq")
                    {
                        int index = Convert.ToInt32(reader.GetAttribute(0));

                        // EQ band indices must lie below DP12_EqNumPerGroup, the same count
                        // WriteDp12XmlFile loops over.
                        if(index >= 0 && index < DP12_Param.DP12_EqNumPerGroup)
                            reader = ReadXmlMemoryOutputEq(reader, memIndex, outIndex, index);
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

        /// <summary>
        /// Reads one flux output, whose only children are passBand elements. The passBand index is
        /// two digits, filter then high/low position, matching the concatenation in
        /// WriteDp12XmlFile: "31" reads into filter 3, position 1.
        /// </summary>
        private XmlTextReader ReadXmlFluxMemoryOutput(XmlTextReader reader, int memIndex, int outIndex)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "passBand")
                    {
                        string value = reader.GetAttribute(0).ToString();

                        // An attribute of any other length, such as "123" or "5", is skipped with
                        // continue, and the loop resumes at the next node.
                        if (value.Length != 2)
                            continue;

                        int filter = Convert.ToInt32(value.Substring(0, 1));
                        int highLow = Convert.ToInt32(value.Substring(1, 1));

                        ReadXmlFluxMemoryOutputPassBand(reader, memIndex, outIndex, filter, highLow);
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

        /// <summary>
        /// Reads one memory slot. It sends each output child to ReadXmlMemoryOutput and also reads
        /// two MP6X per-memory values: the group-delay flags and the group volume.
        /// </summary>
        private XmlTextReader ReadXmlMemory(XmlTextReader reader, int memIndex)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "output")
                    {
                        int index = Convert.ToInt32(reader.GetAttribute(0));

                        // Output indices from 0 through 16 inclusive are accepted; anything else
                        // is skipped.
                        if (index < 0 || index > 16)
                            continue;

                        reader = ReadXmlMemoryOutput(reader, memIndex, index);
                    }
                    else if(reader.Name == "MP6X_GroupDelay")
                    {
                        string value = reader.ReadElementString().Trim();

                        int len = value.Length;

                        // The group-delay value is a string of flag characters, one per output
                        // channel. "1010" sets channels 0 and 2 and clears 1 and 3. Any character
                        // other than '1' counts as false. Characters from index Max_Out_Ch onward
                        // are ignored, and a shorter string leaves the remaining channels at their
                        // Reset values.
                        for (int i = 0; i < len; ++i)
                        {
                            if(i >= MP6X_Param.Max_Out_Ch)
                                break;

                            mMp6xSaveData.mDelayGroup[memIndex, i] = value[i] == '1' ? true : false;
                        }
                    }
                    else if (reader.Name == "MP6X_GroupVolumeValue")
                    {
                        string value = reader.ReadElementString().Trim();
                        mMp6xSaveData.mGroupVolume[memIndex] = Convert.ToDouble(value);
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

        /// <summary>
        /// Reads one flux memory slot, sending each output child with an index of 0 to 16 to
        /// ReadXmlFluxMemoryOutput. ReadDp12XmlFile calls it only on the flux platform.
        /// </summary>
        private XmlTextReader ReadXmlFluxMemory(XmlTextReader reader, int memIndex)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "output")
                    {
                        int index = Convert.ToInt32(reader.GetAttribute(0));

                        if (index < 0 || index > 16)
                            continue;

                        reader = ReadXmlFluxMemoryOutput(reader, memIndex, index);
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

        /// <summary>
        /// Reads the RunStatus block into mSaveData: input source, memory slot, main volume and
        /// mute, with no range checks. mainMute is true only for "1". WriteDp12XmlFile writes no
        /// mainMute element, so files it produced leave mMainMute at its Reset value.
        /// </summary>
        private XmlTextReader ReadXmlMainStatus(XmlTextReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "mainSource")
                    {
                        mSaveData.mInputSource = Convert.ToInt32(reader.ReadElementString().Trim());
                    }
                    else if (reader.Name == "mainMemory")
                    {
                        mSaveData.mMemory = Convert.ToInt32(reader.ReadElementString().Trim());
                    }
                    else if (reader.Name == "mainVolume")
                    {
                        mSaveData.mMainVolume = Convert.ToDouble(reader.ReadElementString().Trim());
                    }
                    else if (reader.Name == "mainMute")
                    {
                        mSaveData.mMainMute = reader.ReadElementString().Trim().Equals("1") ? true : false;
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

        /// <summary>
        /// Reads the MP6X_MainParam block: the selected output path and the per-channel
        /// volume-group flags. The flags use the same '1'-per-channel string and Max_Out_Ch cut-off
        /// as MP6X_GroupDelay. WriteDp12XmlFile writes only MP6X_GroupVolume here, so
        /// mOutputChannel keeps its Reset value for files it produced.
        /// </summary>
        private XmlTextReader ReadXmlMp6XMainParam(XmlTextReader reader)
		{
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
					if(reader.Name == "MP6X_OutputPath")
					{
						mMp6xSaveData.mOutputChannel = Convert.ToInt32(reader.ReadElementString().Trim());
					}
                    else if (reader.Name == "MP6X_GroupVolume")
                    {
                        string value = reader.ReadElementString().Trim();

                        int len = value.Length;

                        for (int i = 0; i < len; ++i)
                        {
                            if (i >= MP6X_Param.Max_Out_Ch)
                                break;

                            mMp6xSaveData.mOutVolumeGroup[i] = value[i] == '1' ? true : false;
                        }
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
		
		/// <summary>
		/// Reads the user mask and source-priority settings into mSaveData. These are separate if
		/// tests, not else-if. After one ReadElementString has moved the reader on, the later tests
		/// see the new reader.Name, so consecutive elements can be read in the same pass.
		/// </summary>
		private XmlTextReader ReadXmlUserSourceMemPriority( XmlTextReader reader)
		{
			while( reader.Read())
			{
				if( reader.NodeType == XmlNodeType.Element)
				{
					if( reader.Name == "UserMaskSource")
					{
						// Convert.ToByte throws OverflowException for values above 255 or below 0,
						// so each mask must fit in one byte.
						mSaveData.mbUserMaskSource = Convert.ToByte( reader.ReadElementString().Trim());
					}
					if( reader.Name == "UserMaskMemory")
					{
						mSaveData.mbUserMaskMemory = Convert.ToByte( reader.ReadElementString().Trim());
					}
					if( reader.Name == "UserHasSetSourcePriority")
					{
						mSaveData.mbHasUserSetSourcePrioty = reader.ReadElementString().Trim().Equals("1") ? true : false;
					}
					if( reader.Name == "UserSourcePriority")
					{
						// The priority is parsed as an unsigned 32-bit value; a negative number
						// throws OverflowException.
						mSaveData.mUserSetSourcePrioty = Convert.ToUInt32(reader.ReadElementString().Trim());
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
        #endregion

        #region 配置文件读取
        /// <summary>
        /// Switches to another configuration file: it records the path, shows it after
        /// DefaultSoftName in the window title, and reloads every setting from it through
        /// ReadDp12XmlFile.
        /// </summary>
        private void ChangeReadConfigFileNameAndPath(string nameAndPath)
        {
            CurrentCfgFile = nameAndPath;
            this.Text = DefaultSoftName + CurrentCfgFile;
            ReadDp12XmlFile();
        }

        /// <summary>
        /// Only records the path and updates the title; nothing is read or written, so the next
        /// WriteDp12XmlFile or ReadDp12XmlFile uses this path.
        /// </summary>
        private void Func_SetConfigFileName(string nameAndPath)
        {
            CurrentCfgFile = nameAndPath;
            this.Text = DefaultSoftName + CurrentCfgFile;
        }

        /// <summary>
        /// Rebuilds all settings from CurrentCfgFile. The Reset calls come first, so a missing
        /// file, or the path equal to DefaultCfgFile, yields Reset values and not leftovers from
        /// the previous file. Each recognized top-level element is handed to its reader, which
        /// returns once IsQuitLoop accepts an end tag. Afterwards the save copies are copied into
        /// the set copies, so FuncConfigIfChanged reports no change straight after a load.
        /// </summary>
        private void ReadDp12XmlFile()
        {
            mSaveData.Reset();
            mMp6xSaveData.Reset();
            mFluxSaveData.Reset();

            if (File.Exists(CurrentCfgFile) && !CurrentCfgFile.Equals(DefaultCfgFile))
            {
                XmlTextReader reader = new XmlTextReader(CurrentCfgFile);

                if (reader == null)
                    return;

                // A null XmlResolver stops the reader from fetching external DTDs or entities
                // named in the file.
                reader.XmlResolver = null;

                // The finally block closes the file even when parsing throws, but the exception
                // still leaves this method. The copy into the set data below is then skipped, and
                // the save copies stay partly loaded.
                try
                {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element && reader.Name == "source")
                    {
                        int index = Convert.ToInt32(reader.GetAttribute(0));

                        // Source indices outside DP12_High..DP12_SourceMax-1 are skipped, and
                        // their child elements then pass through this top-level loop, which
                        // matches none of their names.
                        if (index < DP12_Param.DP12_High || index >= DP12_Param.DP12_SourceMax)
                            continue;

                        reader = ReadXmlInputPath(reader, index);
                    }
                    else if (reader.NodeType == XmlNodeType.Element && reader.Name == "memory")
                    {
                        int memIndex = Convert.ToInt32(reader.GetAttribute(0));

                        // Four memory slots, 0 to 3, are accepted, matching the four
                        // WriteDp12XmlFile writes.
                        if (memIndex < 0 || memIndex >= 4)
                            continue;

                        reader = ReadXmlMemory(reader, memIndex);
                    }
                    else if (reader.NodeType == XmlNodeType.Element && reader.Name == "RunStatus")
                    {
                        reader = ReadXmlMainStatus(reader);
                    }
                    else if (reader.NodeType == XmlNodeType.Element && reader.Name == "MP6X_MainParam")
                    {
                        reader = ReadXmlMp6XMainParam(reader);
                    }
					else if( reader.NodeType == XmlNodeType.Element && reader.Name == "UserSourceMemPriority")
					{
						reader = ReadXmlUserSourceMemPriority(reader);
					}
                    else if (reader.NodeType == XmlNodeType.Element && reader.Name == "FluxMemory")
                    {
                        // FluxMemory blocks are ignored on other platforms, so a flux file opened
                        // elsewhere leaves mFluxSaveData at its Reset values.
                        if (Plat.CurPlat == Plat.PlatType.Plat_Flux)
                        {
                            int memIndex = Convert.ToInt32(reader.GetAttribute(0));

                            if (memIndex < 0 || memIndex >= 4)
                                continue;

                            reader = ReadXmlFluxMemory(reader, memIndex);
                        }
                    }
                }
                }
                finally
                {
                    reader.Close();
                }
            }

            // Flux set data are refreshed only on the flux platform, mirroring the platform check
            // used when reading FluxMemory.
            mSaveData.CopyDataTo(mDP12SetData);
            mMp6xSaveData.CopyDataTo(mMP6XSetData);
            if (Plat.CurPlat == Plat.PlatType.Plat_Flux)
            {
                mFluxSaveData.CopyDataTo(mFluxSetData);
            }
        }
        #endregion

        //  将用户设置数据账保存至xml  文件
        private void SaveParamThread()
        {
            // Runs until ExitSaveParamThread sets bExitSaveThread. Each pass copies changed set
            // data into the save copies before writing, so the file reflects the latest edits and
            // the next pass sees no difference. Only the DP12 and MP6X pairs are compared here;
            // FuncConfigIfChanged also checks the flux pair.
            while (!bExitSaveThread)
            {
                //  有数据修改过吗
                bool bCurDataHasChanged = false;
                if (!mSaveData.CompareData(mDP12SetData))
                {
                    bCurDataHasChanged = true;
                    mDP12SetData.CopyDataTo(mSaveData);
                }
                if (!mMp6xSaveData.CompareData(mMP6XSetData))
                {

                    bCurDataHasChanged = true;
                    mMP6XSetData.CopyDataTo(mMp6xSaveData);
                }
                //更改后写文件
                if (bCurDataHasChanged)
                    WriteDp12XmlFile();
                // The 500 ms sleep sets both the polling rate and the longest wait
                // ExitSaveParamThread's Join can add beyond an in-progress write.
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Reports whether any set data differ from the last loaded or saved copy, without copying
        /// or writing anything. The flux pair is included only on the flux platform.
        /// </summary>
        private bool FuncConfigIfChanged()
        {
            bool bCurDataHasChanged = false;
            if (!mSaveData.CompareData(mDP12SetData))
            {
                bCurDataHasChanged = true;
            }
            if (!mMp6xSaveData.CompareData(mMP6XSetData))
            {

                bCurDataHasChanged = true;
            }
            if (Plat.CurPlat == Plat.PlatType.Plat_Flux)
            {
                if (!mFluxSaveData.CompareData(mFluxSetData))
                    bCurDataHasChanged = true;
            }
            return bCurDataHasChanged;
        }

        /// <summary>
        /// Compares only the main run status through CompareMainStatus, leaving the other output
        /// and mix settings out.
        /// </summary>
        private bool FuncRunStatusIfChanged()
        {
            bool bCurDataHasChanged = false;
            if (!mSaveData.CompareMainStatus(mDP12SetData))
            {
                bCurDataHasChanged = true;
            }
            return bCurDataHasChanged;
        }

        /// <summary>
        /// Copies all three set copies into the save copies, flux included on every platform. The
        /// next comparison then finds no difference until another edit is made.
        /// </summary>
        private void FuncCopyCurrentCfgToSaveParam()
        {
            mDP12SetData.CopyDataTo(mSaveData);
            mMP6XSetData.CopyDataTo(mMp6xSaveData);
            mFluxSetData.CopyDataTo(mFluxSaveData);
        }

        /// <summary>
        /// Sets the stop flag and then waits for the save thread to finish its current pass, so no
        /// file write is still running when this returns. The null check covers the case where the
        /// thread was never created.
        /// </summary>
        private void ExitSaveParamThread()
        {
            bExitSaveThread = true;
            if (tSaveThread != null)
                tSaveThread.Join();
        }

        /// <summary>
        /// Records a new path, updates the title and writes the current save data there, making it
        /// the active configuration file.
        /// </summary>
        private void ChangeParamSaveFileName(string inFileNameAndPath)
        {
            CurrentCfgFile = inFileNameAndPath;
            this.Text = DefaultSoftName + CurrentCfgFile;
            WriteDp12XmlFile();
        }
        
        //  将dp12  相关参数设置保存至xml  文件
        //  读取动作正常, 保存动作正常
        //  支持的参数有中英文等语言
        private void WriteDp12XmlFile()
        {
            // A null encoding makes XmlTextWriter write UTF-8. The file is created or overwritten
            // at CurrentCfgFile, so the previous content is gone once this line runs.
            XmlTextWriter writer = new XmlTextWriter(CurrentCfgFile, null);
            writer.Formatting = Formatting.Indented;
            writer.WriteStartDocument(false);

            // 节点
            writer.WriteStartElement("DP12_Param");
            writer.WriteComment("DP12 data store");
            // The version element is written, but ReadDp12XmlFile has no branch that reads it.
            writer.WriteElementString("version", "1");

            //  当前运行状态
            writer.WriteStartElement("RunStatus");
            writer.WriteElementString("mainSource", mSaveData.mInputSource.ToString());
            writer.WriteElementString("mainMemory", mSaveData.mMemory.ToString());
            writer.WriteElementString("mainVolume", mSaveData.mMainVolume.ToString());
            writer.WriteEndElement();

            // Writes the mix tables from the set data mMP6XSetData, not from the save copy.
            // Sources 0 and 1 get all 16×16 output/input pairs (256 elements each). Sources 2 to 5
            // get only input paths 0 and 1, so 32 pairs each, matching the shifted
            // mMp6xAuxOptBtInputMix indexing used on read.
            for (int sourceIndex = 0; sourceIndex < 6; sourceIndex++)
            {
                writer.WriteStartElement("source");
                writer.WriteAttributeString("index", sourceIndex.ToString());

                for (int outIndex = 0; outIndex < 16; outIndex++)
                {
                    for (int inPath = 0; inPath < 16; inPath++)
                    {
                        if (sourceIndex < 2 || inPath < 2)
                        {
                            writer.WriteStartElement("mix_by_out_in");
                            writer.WriteAttributeString("index", outIndex.ToString() + "," + inPath.ToString());

                            if (sourceIndex < 2)
                            {
                                writer.WriteElementString("enable", mMP6XSetData.mMp6xHighLowInputMix[sourceIndex, outIndex, inPath].mbEnable ? "1" : "0");
                                writer.WriteElementString("gain", mMP6XSetData.mMp6xHighLowInputMix[sourceIndex, outIndex, inPath].mInputGain.ToString());
                            }
                            else
                            {
                                writer.WriteElementString("enable", mMP6XSetData.mMp6xAuxOptBtInputMix[sourceIndex - 2, outIndex, inPath].mbEnable ? "1" : "0");
                                writer.WriteElementString("gain", mMP6XSetData.mMp6xAuxOptBtInputMix[sourceIndex - 2, outIndex, inPath].mInputGain.ToString());

                            }

                            writer.WriteEndElement();
                        }
                    }
                }

                writer.WriteEndElement();
            }

            //  不同输出各自的数据
            for (int memIndex = 0; memIndex < 4; memIndex++)
            {
                writer.WriteStartElement("memory");
                writer.WriteAttributeString("index", memIndex.ToString());

                // The bound is inclusive, so each memory gets Max_Out_Ch + 1 output elements,
                // numbered 0 through Max_Out_Ch.
                for (int outIndex = 0; outIndex <= MP6X_Param.Max_Out_Ch; outIndex++)
                {
                    writer.WriteStartElement("output");
                    writer.WriteAttributeString("index", outIndex.ToString());

                    writer.WriteElementString("mute", mSaveData.mDp12OutputSet[memIndex, outIndex].bMute ? "1" : "0");
                    //  主音量使用最新的逻辑增益设置值
                    writer.WriteElementString("gain", mSaveData.mDp12OutputSet[memIndex, outIndex].mGain.ToString());
                    writer.WriteElementString("revert", mSaveData.mDp12OutputSet[memIndex, outIndex].b180Dge ? "1" : "0");
                    writer.WriteElementString("delay", mSaveData.mDp12OutputSet[memIndex, outIndex].mDelay.ToString());

                    writer.WriteElementString("linkPair", mSaveData.mDp12OutputSet[memIndex, outIndex].bLinkPair ? "1" : "0");

                    // Two pass-band filters per output, indices 0 and 1, the only indices
                    // ReadXmlMemoryOutput accepts.
                    for (int k = 0; k < 2; k++) //  高低通滤波器
                    {
                        writer.WriteStartElement("passBand");
                        writer.WriteAttributeString("index", k.ToString());

                        writer.WriteElementString("Fc", mSaveData.mDp12OutputSet[memIndex, outIndex].mHlps[k].Fc.ToString());
                        writer.WriteElementString("hiLowType", mSaveData.mDp12OutputSet[memIndex, outIndex].mHlps[k].hiLowType.ToString());
                        writer.WriteElementString("Slope", mSaveData.mDp12OutputSet[memIndex, outIndex].mHlps[k].Slope.ToString());
                        writer.WriteElementString("filterType", mSaveData.mDp12OutputSet[memIndex, outIndex].mHlps[k].filterType.ToString());
                        writer.WriteElementString("butt_Type", mSaveData.mDp12OutputSet[memIndex, outIndex].mHlps[k].butt_Type.ToString());
                        writer.WriteElementString("Enable", mSaveData.mDp12OutputSet[memIndex, outIndex].mHlps[k].Enable ? "1" : "0");
                        writer.WriteEndElement();
                    }

                    for (int k = 0; k < DP12_Param.DP12_EqNumPerGroup; k++)
                    {
                        writer.WriteStartElement("eq");
                        writer.WriteAttributeString("index", k.ToString());
                        writer.WriteElementString("Fc", mSaveData.mDp12OutputSet[memIndex, outIndex].mEq[k].Fc.ToString());
                        writer.WriteElementString("Gain", mSaveData.mDp12OutputSet[memIndex, outIndex].mEq[k].Gain.ToString());
                        writer.WriteElementString("Q", mSaveData.mDp12OutputSet[memIndex, outIndex].mEq[k].Q.ToString());
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }
				
				// Builds one '1'/'0' character per channel for 16 channels, e.g.
				// "1100000000000000" when only channels 0 and 1 are delay-grouped. ReadXmlMemory
				// reads it back character by character.
				string groupOutputChDelay = "";
				
				for(int outCh=0; outCh<16; outCh++)
				{
					groupOutputChDelay += mMp6xSaveData.mDelayGroup[memIndex, outCh] ? "1" : "0";
				}
				writer.WriteElementString("MP6X_GroupDelay", groupOutputChDelay);
				writer.WriteElementString("MP6X_GroupVolumeValue", mMp6xSaveData.mGroupVolume[memIndex].ToString());
                writer.WriteEndElement();
            }

            writer.WriteStartElement("MP6X_MainParam");

                string pGroupOutputCh = "";

                // Same 16-character flag string for the volume groups, read back by
                // ReadXmlMp6XMainParam.
                for (int outCh = 0; outCh < 16; outCh++)
                {
                    pGroupOutputCh += mMp6xSaveData.mOutVolumeGroup[outCh] ? "1" : "0";
                }

                writer.WriteElementString("MP6X_GroupVolume", pGroupOutputCh);

            writer.WriteEndElement();

			
			writer.WriteStartElement("UserSourceMemPriority");
            // The user mask and priority values are written from mDP12SetData, the set copy, while
            // the output blocks above come from mSaveData.
            writer.WriteElementString( "UserMaskSource", mDP12SetData.mbUserMaskSource.ToString());
            writer.WriteElementString("UserMaskMemory", mDP12SetData.mbUserMaskMemory.ToString());
            writer.WriteElementString("UserHasSetSourcePriority", mDP12SetData.mbHasUserSetSourcePrioty ? "1" : "0");
            writer.WriteElementString("UserSourcePriority", mDP12SetData.mUserSetSourcePrioty.ToString());
            writer.WriteEndElement();
			
			// Flux blocks are written only on the flux platform: four memories, each output with 4
			// filters × 2 high/low positions. The index attribute concatenates the two digits,
			// e.g. filter 2 position 1 gives "21", the two-character form ReadXmlFluxMemoryOutput
			// splits.
			if (Plat.CurPlat == Plat.PlatType.Plat_Flux)
			{
				for (int memIndex = 0; memIndex < 4; memIndex++)
				{
					writer.WriteStartElement("FluxMemory");
					writer.WriteAttributeString("index", memIndex.ToString());

					for (int outIndex = 0; outIndex <= MP6X_Param.Max_Out_Ch; outIndex++)
					{
						writer.WriteStartElement("output");
						writer.WriteAttributeString("index", outIndex.ToString());

						for (int passBindIndex = 0; passBindIndex < 4; passBindIndex++)
						{
							for (int highLowIndex = 0; highLowIndex < 2; highLowIndex++)
							{
								writer.WriteStartElement("passBand");
								writer.WriteAttributeString("index", passBindIndex.ToString() + highLowIndex.ToString());

								writer.WriteElementString("Fc", mFluxSetData.mFluxOutputSet[memIndex, outIndex].mHlps[passBindIndex, highLowIndex].Fc.ToString());
								writer.WriteElementString("hiLowType", mFluxSetData.mFluxOutputSet[memIndex, outIndex].mHlps[passBindIndex, highLowIndex].hiLowType.ToString());
								writer.WriteElementString("Slope", mFluxSetData.mFluxOutputSet[memIndex, outIndex].mHlps[passBindIndex, highLowIndex].Slope.ToString());
								writer.WriteElementString("filterType", mFluxSetData.mFluxOutputSet[memIndex, outIndex].mHlps[passBindIndex, highLowIndex].filterType.ToString());
								writer.WriteElementString("butt_Type", mFluxSetData.mFluxOutputSet[memIndex, outIndex].mHlps[passBindIndex, highLowIndex].butt_Type.ToString());
								writer.WriteElementString("Enable", mFluxSetData.mFluxOutputSet[memIndex, outIndex].mHlps[passBindIndex, highLowIndex].Enable ? "1" : "0");
								// "G17" prints enough digits for the double to parse back to the
								// identical value.
								writer.WriteElementString("QValue", mFluxSetData.mFluxOutputSet[memIndex, outIndex].mHlps[passBindIndex, highLowIndex].Q_Value.ToString("G17"));
								writer.WriteElementString("GainValue", mFluxSetData.mFluxOutputSet[memIndex, outIndex].mHlps[passBindIndex, highLowIndex].Gain_Value.ToString("G17"));

								writer.WriteEndElement();
							}
						}
						writer.WriteEndElement();
					}
					writer.WriteEndElement();
				}
			}

			// Flush then Close writes any buffered output and releases the file, so a later read
			// of CurrentCfgFile sees the complete document.
			writer.Flush();
			writer.Close();
        }
        #region 序列化与反序列化

        //程序不兼容, Refactory context.
        private void RefactoryXmlData()
        {
            DP12_SetData mRefactorySrc = new DP12_SetData();

            mRefactorySrc.CopyDataTo(mDP12SetData);
            mRefactorySrc.CopyDataTo(mSaveData);

            MP6X_SetData mMp6xRefactorySrc = new MP6X_SetData();

            mMp6xRefactorySrc.CopyDataTo(mMP6XSetData);
            mMp6xRefactorySrc.CopyDataTo(mMp6xSaveData);

            Flux_SetData mFluxRefactorySrc = new Flux_SetData();

            mFluxRefactorySrc.CopyDataTo(mFluxSetData);
            mFluxRefactorySrc.CopyDataTo(mFluxSaveData);
        }
        //通过序列化和反序列化的方式来还原类的实例
        //将数据保持到硬盘中,以持久话类实例

        private void ReserializeMethod()
        {
            // Restores mDP12SetData from Dp12Data.btn, a relative path resolved against the
            // process's current directory. Any exception, including a missing file or a type
            // rejected by SetDataBinder, is swallowed and leaves mDP12SetData unchanged.
            try
            {
                using (FileStream fsStep = new FileStream("Dp12Data.btn", FileMode.Open))
                {
                    BinaryFormatter bfOneStep = new BinaryFormatter();
                    // The binder is consulted for every type named in the stream before it is
                    // loaded, so only types that IsAllowed accepts can be created.
                    bfOneStep.Binder = new SetDataBinder();
                    mDP12SetData = ((DP12_SetData)(bfOneStep.Deserialize(fsStep))); //将对象转换成目标对象
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes mDP12SetData to Dp12Data.btn. FileMode.Create replaces any existing file, and
        /// exceptions are not caught here.
        /// </summary>
        private void SerializeMethod()
        {
            using (FileStream fsStep = new FileStream("Dp12Data.btn", FileMode.Create))
            {
                BinaryFormatter bfOneStep = new BinaryFormatter();

                bfOneStep.Serialize(fsStep, mDP12SetData);

                Console.WriteLine("序列化成功!");
            }
        }

        /// <summary>
        /// Limits which types BinaryFormatter may instantiate while deserializing. A rejected type
        /// throws SerializationException, which aborts the whole Deserialize call.
        /// </summary>
        private sealed class SetDataBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // With throwOnError false, Type.GetType returns null for a name it cannot resolve,
                // and that case is rejected the same way as a disallowed type.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);

                if (type == null || !IsAllowed(type))
                    throw new SerializationException("Type not allowed: " + typeName);

                return type;
            }

            /// <summary>
            /// Accepts arrays by recursing into the element type, so int[][] reduces to int. Any
            /// type from the assembly that holds DP12_SetData is accepted. Outside that assembly,
            /// only core-library types pass: System.Collections.Generic types whose every type
            /// argument passes, primitives, enums, string, decimal and DateTime. List&lt;string&gt;
            /// passes, while List&lt;Type&gt; fails because Type is none of these.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                if (type.IsArray)
                    return IsAllowed(type.GetElementType());

                if (type.Assembly == typeof(DP12_SetData).Assembly)
                    return true;

                // Types from any other assembly, neither the application's nor the core library,
                // are refused here before the finer checks.
                if (type.Assembly != typeof(object).Assembly)
                    return false;

                if (type.IsGenericType && type.Namespace == "System.Collections.Generic")
                {
                    foreach (Type argument in type.GetGenericArguments())
                    {
                        if (!IsAllowed(argument))
                            return false;
                    }
                    return true;
                }

                return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime);
            }
        }
        #endregion
        #region Flux New Method

        /// <summary>
        /// Builds the flux mixer items in a fixed order, source panel first and output, high/low
        /// and other-source items after, then calls Flux_Mix_All_Refresh once all of them exist.
        /// </summary>
        private void Flux_Mix_NewItemAll()
        {
            Flux_Mix_SourcePanel();
            Flux_Mix_NewItem_InputSource();
            Flux_Mixer_NewItemOutputChannel();
            Flux_Mixter_NewItem_HighLow();
            Flux_Mixter_NewItem_OthersSource();

            Flux_Mix_All_Refresh();
        }
        #endregion
    }
}

using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using LibUsbDotNet.Simulated;
using Xunit;

namespace DP12_PC.Tests
{
    /// <summary>
    /// J6 Open config, J7 Save config, J8 Save as and J11 Language, run through Form1's File menu with the
    /// simulated DSP, then the rules of the .idsp reader (ReadDp12XmlFile) those jobs rest on.
    /// </summary>
    public class ConfigFileTests
    {
        /// <summary>A temp folder for .idsp files, removed afterwards.</summary>
        sealed class TempDir : IDisposable
        {
            public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dp12-cfg-" + Guid.NewGuid().ToString("N"));
            public TempDir() { Directory.CreateDirectory(Path); }
            public string File(string name) => System.IO.Path.Combine(Path, name);
            public void Dispose() { Directory.Delete(Path, true); }
        }

        static DP12_SetData Dp12(Form1 form, string name = "mDP12SetData") => (DP12_SetData)Ui.Get(form, name);
        static MP6X_SetData Mp6x(Form1 form, string name = "mMP6XSetData") => (MP6X_SetData)Ui.Get(form, name);

        /// <summary>Answers the file dialog with the path (and a write prompt with Yes), runs the menu item,
        /// and waits for a write to the device to finish.</summary>
        static void FileMenu(Form1 form, string item, string path, bool agreeToWrite = false)
        {
            Ui.Answer(f => Ui.FileDialog(f, path));
            if (agreeToWrite) Ui.Answer(f => f.DialogResult = DialogResult.Yes);
            Ui.Menu(form, item);
            var progress = (Form)Ui.Get(form, "processingDialog");
            Ui.Until(() => !progress.Visible);
            Ui.Pump(200);
        }

        // ---- the jobs ----

        [Fact]
        public void SavedConfigOpensIntoThePanelAndIsWrittenToTheDevice()
        {
            using (var dir = new TempDir())
                Ui.Run(() =>
                {
                    string file = dir.File("car.idsp");
                    var form = Ui.Start();

                    // The user changes settings of memory 1, output 4.
                    var output = Dp12(form).mDp12OutputSet[0, 3];
                    output.mGain = -12.5;
                    output.mDelay = 2.5;
                    output.b180Dge = true;
                    output.mEq[5].Gain = 3;
                    output.mHlps[0].Fc = 80;
                    output.mHlps[0].Enable = true;
                    Mp6x(form).mMp6xHighLowInputMix[0, 3, 2].mbEnable = true;
                    Mp6x(form).mDelayGroup[0, 4] = Mp6x(form).mDelayGroup[0, 5] = true;
                    var saved = new DP12_SetData(); Dp12(form).CopyDataTo(saved);
                    var savedMix = new MP6X_SetData(); Mp6x(form).CopyDataTo(savedMix);

                    // J7 while the config is still the default one goes through Save as (J8).
                    FileMenu(form, "saveConfigFileToolStripMenuItem", file);
                    Assert.True(File.Exists(file));
                    Assert.Equal(file, Ui.Get(form, "CurrentCfgFile"));
                    Ui.Close(form);

                    // A new session on a factory-reset device; J6 opens the file and the user agrees to write it.
                    form = Ui.Start();
                    Assert.False(Dp12(form).CompareData(saved));
                    FileMenu(form, "openConfigFileToolStripMenuItem", file, agreeToWrite: true);

                    // The panel holds the file's settings ...
                    Assert.Equal(file, Ui.Get(form, "CurrentCfgFile"));
                    Assert.True(Dp12(form).CompareData(saved));
                    Assert.True(Mp6x(form).CompareData(savedMix));
                    Assert.Equal(-12.5, ((CydeVik.TextBoxFluxGainLevel[])Ui.Get(form, "textBoxOutLevel"))[3].GainValue);
                    // ... and so does the device: output 4 of memory 1 at -12.5 dB (125 tenths of attenuation).
                    Assert.Equal(125, BitConverter.ToUInt16(SimulatedDsp.Record(1), 1692 + 4 + 2 * 3));

                    // Reading the device back (J9) finds the same settings, so nothing is asked.
                    bool asked = false;
                    Ui.Answer(f => { asked = true; f.DialogResult = DialogResult.No; });
                    Ui.Answer(f => { asked = true; f.DialogResult = DialogResult.No; });
                    Ui.Menu(form, "readConfigFromDSPToolStripMenuItem");
                    Ui.Pump(300);
                    Assert.False(asked);
                    Assert.True(Dp12(form, "mDP12ReadFromDsp").CompareData(saved));
                    Assert.True(Mp6x(form, "mMp6xReadFromDsp").CompareData(savedMix));
                    Assert.True(Dp12(form).CompareData(saved));
                    Ui.Close(form);
                });
        }

        [Fact]
        public void SaveWritesANamedConfigInPlaceAndSaveAsMovesToANewFile()
        {
            using (var dir = new TempDir())
                Ui.Run(() =>
                {
                    string first = dir.File("first.idsp"), second = dir.File("second.idsp");
                    var form = Ui.Start();

                    // J8 names the config; J7 then writes changes to that file without a dialog.
                    FileMenu(form, "saveAsToolStripMenuItem", first);
                    Dp12(form).mDp12OutputSet[0, 2].mGain = -20;
                    bool asked = false;
                    Ui.Answer(f => { asked = true; f.DialogResult = DialogResult.Cancel; });
                    Ui.Menu(form, "saveConfigFileToolStripMenuItem");
                    Ui.Pump(300);
                    Assert.False(asked);
                    Ui.Close(form);
                    Assert.Equal(-20, Read(first).mDp12OutputSet[0, 2].mGain);

                    // J8 again: the new file gets the current settings and becomes the config Save writes to.
                    form = Ui.Start();
                    FileMenu(form, "openConfigFileToolStripMenuItem", first, agreeToWrite: true);
                    Dp12(form).mDp12OutputSet[0, 2].mGain = -30;
                    FileMenu(form, "saveAsToolStripMenuItem", second);
                    Assert.Equal(second, Ui.Get(form, "CurrentCfgFile"));
                    Assert.Equal(-30, Read(second).mDp12OutputSet[0, 2].mGain);
                    Assert.Equal(-20, Read(first).mDp12OutputSet[0, 2].mGain);
                    Ui.Close(form);
                });
        }

        static readonly object Settings = Ui.Get(typeof(Form1).Assembly.GetType("DP12_PC.Properties.Settings"), "Default");
        static readonly FieldInfo CurrentLanguage = typeof(MulLanguage).GetField("_mulLangType", BindingFlags.NonPublic | BindingFlags.Static);
        static string StoredLanguage
        {
            get { return (string)Ui.Get(Settings, "MulLang"); }
            set { Ui.Set(Settings, "MulLang", value); Ui.Call(Settings, "Save"); }
        }

        [Theory]
        [InlineData("englishToolStripMenuItem", "zh-CN", "en", "CH 1-8", "Language", "Encrypt DSP")]
        [InlineData("ChineseSimpleToolStripMenuItem", "en", "zh-CN", "通道 1-8", "语言", "DSP加密")]
        public void LanguageRelabelsTheScreenAndIsKeptForTheNextStart(string item, string from, string to, string tab, string menu, string encrypt)
        {
            string storedBefore = StoredLanguage;
            object currentBefore = CurrentLanguage.GetValue(null);
            try
            {
                Ui.Run(() =>
                {
                    StoredLanguage = from;
                    var form = Ui.Start();
                    Ui.Menu(form, item);
                    Ui.Pump(100);
                    Assert.True(((ToolStripMenuItem)Ui.Get(form, item)).Checked);
                    Assert.Equal(tab, ((CydeVik.ButtonM[])Ui.Get(form, "button_mp6x_main_switch"))[0].TextButton);
                    Assert.Equal(menu, ((ToolStripMenuItem)Ui.Get(form, "languageToolStripMenuItem")).Text);
                    string title = null;
                    Ui.Answer(d => { title = ((Label)Ui.Get(d, "label_Title")).Text; d.DialogResult = DialogResult.Cancel; });
                    Ui.Menu(form, "encrpytToolStripMenuItem");
                    Assert.Equal(encrypt, title);
                    Ui.Close(form);

                    // The choice is in the settings store, and the next start comes up in it.
                    Ui.Call(Settings, "Reload");
                    Assert.Equal(to, StoredLanguage);
                    form = Ui.Start();
                    Assert.True(((ToolStripMenuItem)Ui.Get(form, item)).Checked);
                    Assert.Equal(tab, ((CydeVik.ButtonM[])Ui.Get(form, "button_mp6x_main_switch"))[0].TextButton);
                    Ui.Close(form);
                });
            }
            finally
            {
                StoredLanguage = storedBefore;
                CurrentLanguage.SetValue(null, currentBefore);
            }
        }

        // ---- the reader's rules (ReadDp12XmlFile, reached as Open reaches it once its dialog has closed) ----

        /// <summary>Writes a config as Save as does once its dialog has closed, from settings the caller sets
        /// (on the Ui thread).</summary>
        static void Write(string path, Action<DP12_SetData, MP6X_SetData> settings)
        {
            using (var form = new Form1())
            {
                settings(Dp12(form), Mp6x(form));
                Ui.Call(form, "FuncCopyCurrentCfgToSaveParam");
                Ui.Call(form, "ChangeParamSaveFileName", path);
            }
        }

        /// <summary>Loads a config into a new Form1 as Open does once its dialog has closed, and returns the
        /// panel's settings (on the Ui thread).</summary>
        static DP12_SetData Read(string path) => Read(path, out _);
        static DP12_SetData Read(string path, out MP6X_SetData mix)
        {
            using (var form = new Form1())
            {
                Ui.Call(form, "ChangeReadConfigFileNameAndPath", path);
                mix = Mp6x(form);
                return Dp12(form);
            }
        }

        /// <summary>Sets the text of one element of a config file.</summary>
        static void Edit(string path, string xpath, Action<XmlElement> edit)
        {
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.Load(path);
            edit((XmlElement)doc.SelectSingleNode(xpath));
            doc.Save(path);
        }

        const string Out4 = "/DP12_Param/memory[@index='0']/output[@index='3']";

        /// <summary>A value outside its range loads as the reader's fallback (output gain: the maximum 0 dB;
        /// delay, mix gain: the minimum; filter frequency: 20 Hz); the range ends themselves load as written.</summary>
        [Theory]
        [InlineData(Out4 + "/gain", -40.5, 0.0)]
        [InlineData(Out4 + "/gain", 0.5, 0.0)]
        [InlineData(Out4 + "/gain", -40.0, -40.0)]
        [InlineData(Out4 + "/delay", -0.5, 0.0)]
        [InlineData(Out4 + "/delay", 25.5, 0.0)]
        [InlineData(Out4 + "/delay", 25.0, 25.0)]
        [InlineData("/DP12_Param/source[@index='0']/mix_by_out_in[@index='3,2']/gain", -20.5, -20.0)]
        [InlineData("/DP12_Param/source[@index='0']/mix_by_out_in[@index='3,2']/gain", 0.5, -20.0)]
        [InlineData("/DP12_Param/source[@index='0']/mix_by_out_in[@index='3,2']/gain", -20.0, -20.0)]
        [InlineData("/DP12_Param/source[@index='3']/mix_by_out_in[@index='3,1']/gain", 0.5, -20.0)]
        [InlineData(Out4 + "/passBand[@index='0']/Fc", 19.0, 20.0)]
        [InlineData(Out4 + "/passBand[@index='0']/Fc", 20001.0, 20.0)]
        [InlineData(Out4 + "/passBand[@index='0']/Fc", 20000.0, 20000.0)]
        public void OutOfRangeValuesLoadAsTheFallback(string xpath, double written, double loaded)
        {
            using (var dir = new TempDir())
            Ui.Run(() =>
            {
                string file = dir.File("range.idsp");
                // Start from in-range values that differ from both the fallback and the written value.
                Write(file, (set, mix) =>
                {
                    set.mDp12OutputSet[0, 3].mGain = -10;
                    set.mDp12OutputSet[0, 3].mDelay = 10;
                    set.mDp12OutputSet[0, 3].mHlps[0].Fc = 100;
                    mix.mMp6xHighLowInputMix[0, 3, 2].mInputGain = -10;
                    mix.mMp6xAuxOptBtInputMix[1, 3, 1].mInputGain = -10;
                });
                Edit(file, xpath, e => e.InnerText = written.ToString());
                var read = Read(file, out var readMix);
                var output = read.mDp12OutputSet[0, 3];
                double actual = xpath.EndsWith("/Fc") ? output.mHlps[0].Fc
                              : xpath.EndsWith("/delay") ? output.mDelay
                              : xpath.StartsWith(Out4) ? output.mGain
                              : xpath.Contains("'0'") ? readMix.mMp6xHighLowInputMix[0, 3, 2].mInputGain
                              : readMix.mMp6xAuxOptBtInputMix[1, 3, 1].mInputGain;
                Assert.Equal(loaded, actual);
            });
        }

        /// <summary>A block whose index is past the last one the writer writes (source 5, memory 3, output 16,
        /// pass band 1, EQ band 30) is skipped without harm; the last index itself loads.</summary>
        [Theory]
        [InlineData("/DP12_Param/source[@index='5']", "5", true)]
        [InlineData("/DP12_Param/source[@index='5']", "6", false)]
        [InlineData("/DP12_Param/memory[@index='3']", "3", true)]
        [InlineData("/DP12_Param/memory[@index='3']", "4", false)]
        [InlineData("/DP12_Param/memory[@index='0']/output[@index='16']", "16", true)]
        [InlineData("/DP12_Param/memory[@index='0']/output[@index='16']", "17", false)]
        [InlineData(Out4 + "/passBand[@index='1']", "1", true)]
        [InlineData(Out4 + "/passBand[@index='1']", "2", false)]
        [InlineData(Out4 + "/eq[@index='30']", "30", true)]
        [InlineData(Out4 + "/eq[@index='30']", "31", false)]
        public void BlocksPastTheLastIndexAreSkipped(string xpath, string index, bool loads)
        {
            using (var dir = new TempDir())
            Ui.Run(() =>
            {
                string file = dir.File("index.idsp");
                // A mark in each last block, away from its default.
                Write(file, (set, mix) =>
                {
                    mix.mMp6xAuxOptBtInputMix[3, 0, 0].mInputGain = -9;
                    set.mDp12OutputSet[3, 0].mGain = -9;
                    set.mDp12OutputSet[0, 16].mGain = -9;
                    set.mDp12OutputSet[0, 3].mHlps[1].Fc = 5000;
                    set.mDp12OutputSet[0, 3].mEq[30].Gain = -9;
                });
                Edit(file, xpath, e => e.SetAttribute("index", index));
                var read = Read(file, out var mix);
                var marks = new double[] { mix.mMp6xAuxOptBtInputMix[3, 0, 0].mInputGain, read.mDp12OutputSet[3, 0].mGain,
                    read.mDp12OutputSet[0, 16].mGain, read.mDp12OutputSet[0, 3].mHlps[1].Fc, read.mDp12OutputSet[0, 3].mEq[30].Gain };
                var marked = new double[] { -9, -9, -9, 5000, -9 };
                int which = xpath.Contains("source") ? 0 : xpath.EndsWith("[@index='3']") ? 1 : xpath.Contains("'16'") ? 2 : xpath.Contains("passBand") ? 3 : 4;
                Assert.Equal(loads, marks[which] == marked[which]);
            });
        }

        /// <summary>Opening a second file starts from the defaults: what it lacks does not keep the first file's value.</summary>
        [Fact]
        public void WhatAFileLacksLoadsAsTheDefaultNotAsThePreviousFile()
        {
            using (var dir = new TempDir())
            Ui.Run(() =>
            {
                string first = dir.File("first.idsp"), second = dir.File("second.idsp");
                Write(first, (set, mix) => { set.mDp12OutputSet[0, 3].mGain = -9; mix.mDelayGroup[0, 3] = true; });
                File.Copy(first, second);
                Edit(second, Out4, e => e.RemoveChild(e.SelectSingleNode("gain")));
                Edit(second, "/DP12_Param/memory[@index='0']/MP6X_GroupDelay", e => e.InnerText = "000");
                using (var form = new Form1())
                {
                    Ui.Call(form, "ChangeReadConfigFileNameAndPath", first);
                    Assert.Equal(-9, Dp12(form).mDp12OutputSet[0, 3].mGain);
                    Ui.Call(form, "ChangeReadConfigFileNameAndPath", second);
                    Assert.Equal(new DP12_OutputSet().mGain, Dp12(form).mDp12OutputSet[0, 3].mGain);
                    Assert.False(Mp6x(form).mDelayGroup[0, 3]);
                }
            });
        }
    }
}

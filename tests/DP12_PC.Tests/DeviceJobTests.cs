using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using CydeVik;
using LibUsbDotNet.Simulated;
using Xunit;

namespace DP12_PC.Tests
{
    /// <summary>Device jobs, run from the program's start against the simulated DSP.</summary>
    public class DeviceJobTests
    {
        static Form1 Start()
        {
            var form = Ui.Start();
            Modal.Reset();
            return form;
        }

        static UsbStatus Status(Form1 form) => (UsbStatus)Ui.Get(form, "usbShow");
        static bool MetersStreaming => (bool)Ui.Get(typeof(SimulatedDsp), "meters");
        static int Lit(Form1 form, int meter) => (int)Ui.Get(((PathVolume[])Ui.Get(form, "pvOutVolume"))[meter], "_currentLevel");
        static ButtonM[] MuteButtons(Form1 form) => (ButtonM[])Ui.Get(form, "button_mp6x_outputMute");
        static DP12_SetData ReadFromDsp(Form1 form) => (DP12_SetData)Ui.Get(form, "mDP12ReadFromDsp");
        static ushort DeviceOutputEnable(int mem) => BitConverter.ToUInt16(SimulatedDsp.Record(1), 1692 + 68 * mem);
        static string Lang(string form, string key) => MulLanguage.ReadResource(form)[key].ToString();

        /// <summary>Fills a pass code dialog and clicks one of its buttons after the answer returns
        /// (a button may open a message box of its own).</summary>
        static void PassCode(string code, string button, string confirm = null) => Modal.Form<Form_InputPassWord>(d =>
        {
            ((TextBox)Ui.Get(d, "textBox_Code")).Text = code;
            ((TextBox)Ui.Get(d, "textBox_Confirm")).Text = confirm ?? "";
            d.BeginInvoke((Action)(() => Modal.Click((Control)Ui.Get(d, button))));
        });

        static byte[] Bytes(byte[] b, int at, int n) { var r = new byte[n]; Array.Copy(b, at, r, 0, n); return r; }
        static byte[] DevicePsw() => Bytes(SimulatedDsp.Record(4), 28, 8);

        // J2: a start finds the device and reads it: connected with its firmware version, the panel
        // showing what the device holds (here: what an earlier session wrote: output 3 playing, main
        // mute on; a blank device and the program's own start values differ in both), meters started.
        [Fact]
        public void StartFindsAndReadsTheDevice()
        {
            Ui.Run(() =>
            {
                var first = Start();
                Modal.Click(MuteButtons(first)[2]);
                Modal.Click((Control)Ui.Get(first, "button_mp6x_mute"));
                Ui.Close(first);

                var form = Ui.StartWith(Modal.Reset, resetDsp: false);
                var status = Status(form);
                Assert.Equal(UsbStatus.Enum_UsbStatus.USB_ReadSuccecss, status.UsbStatusValue);
                Assert.Equal("1.0", Ui.Get(status, "_strProductVersion"));
                Assert.Equal(new[] { true, true, false, true, true, true, true, true }, Array.ConvertAll(MuteButtons(form), b => b.selected));
                Assert.True(((ButtonM)Ui.Get(form, "button_mp6x_mute")).selected);
                Assert.True(MetersStreaming);
                Ui.Close(form);
            });
        }

        // Start refusals: a device of another manufacturer, or one speaking a communication version
        // below 4 (after its message), is closed and nothing of it is read.
        [Theory]
        [InlineData(0x21000000u, 5, null)]
        [InlineData(0x80000000u, 3, "mp6x_communication_upgrade")]
        public void StartRefusesAnUnfitDevice(uint productId, byte commVersion, string message)
        {
            SimulatedDsp.ProductId = productId;
            SimulatedDsp.CommunicationVersion = commVersion;
            try
            {
                Ui.Run(() =>
                {
                    var prompts = new List<string>();
                    var form = Ui.StartWith(() => { Modal.Reset(); if (message != null) Modal.Box(DialogResult.OK, prompts); });
                    Assert.Equal(message == null ? new string[0] : new[] { Lang("Form1", message) }, prompts);
                    Assert.Equal(UsbStatus.Enum_UsbStatus.USB_Disconnect, Status(form).UsbStatusValue);
                    Assert.Null(UsbInterface.mUsbDevice);
                    Assert.All(MuteButtons(form), b => Assert.False(b.selected));
                    Ui.Close(form);
                });
            }
            finally { SimulatedDsp.ProductId = 0x80000000; SimulatedDsp.CommunicationVersion = 5; }
        }

        // J4: unmuting output 1 lights its meter from the device's level frames; muting it again darkens it.
        [Fact]
        public void MetersFollowTheOutputMute()
        {
            Ui.Run(() =>
            {
                var form = Start();
                Ui.Pump(300);
                Assert.True(Lit(form, 0) <= 0);
                var mute = MuteButtons(form)[0];
                Modal.Click(mute);
                Ui.Until(() => Lit(form, 0) > 0);
                Assert.True(Lit(form, 1) <= 0);
                Modal.Click(mute);
                Ui.Until(() => Lit(form, 0) <= 0);
                Ui.Close(form);
            });
        }

        // J5: closing stops the device's meter stream, the receive thread and the link, with no exception.
        [Fact]
        public void CloseStopsMetersAndUsb()
        {
            var errors = new List<Exception>();
            ThreadExceptionEventHandler onError = (s, e) => errors.Add(e.Exception);
            Ui.Run(() =>
            {
                Application.ThreadException += onError;
                try
                {
                    var form = Start();
                    var usb = (UsbInterface)Ui.Get(form, "usbIntr");
                    Assert.True(MetersStreaming);
                    Ui.Close(form);
                    Assert.False(MetersStreaming);
                    Assert.Null(UsbInterface.mUsbDevice);
                    Assert.False(((Thread)Ui.Get(usb, "tUsbRecvThread")).IsAlive);
                    Assert.False(((System.Windows.Forms.Timer)Ui.Get(form, "refreshVolumeTimer")).Enabled);
                }
                finally { Application.ThreadException -= onError; }
            });
            Assert.Empty(errors);
        }

        // J9: Ctrl+Alt+Y shows "Read config from DSP"; it reads back the output unmuted on the panel
        // (and so written to the device) after the start read, and finds it equal: no write prompt.
        [Fact]
        public void ReadConfigFromDspReadsBackWhatWasWritten()
        {
            Ui.Run(() =>
            {
                var form = Start();
                var item = (ToolStripMenuItem)Ui.Get(form, "readConfigFromDSPToolStripMenuItem");
                Assert.False(item.Available);
                Ui.Keys(form, "ctrl+alt+y");
                Assert.True(item.Available);

                Modal.Click(MuteButtons(form)[0]);
                Assert.True(ReadFromDsp(form).mDp12OutputSet[0, 0].bMute);   // as the start read found it
                Modal.ReadAsksNothing(form);
                Assert.False(ReadFromDsp(form).mDp12OutputSet[0, 0].bMute);
                Assert.Equal(UsbStatus.Enum_UsbStatus.USB_ReadSuccecss, Status(form).UsbStatusValue);
                Ui.Close(form);
            });
        }

        // J12: Factory reset puts the device back to its blank settings (the unmuted output muted
        // again), keeps the link and reads it back onto the panel.
        [Fact]
        public void FactoryResetResetsTheDeviceAndRereads()
        {
            Ui.Run(() =>
            {
                var form = Start();
                Modal.Click(MuteButtons(form)[0]);
                Assert.Equal(1, DeviceOutputEnable(0) & 1);
                bool waited = false;
                Modal.Box(DialogResult.Yes);                                             // restore?
                Modal.Box(DialogResult.No);                                              // save the changed settings?
                Modal.Form<Form_RestoreFatory>(f => waited = true);                      // closes itself when the device answers
                Modal.Box(DialogResult.OK);                                              // restored
                Ui.Menu(form, "restoreFatorySettingToolStripMenuItem");
                Assert.True(waited);
                Assert.Equal(0, Modal.Pending);
                Assert.Equal(0, DeviceOutputEnable(0) & 1);
                Assert.True(MuteButtons(form)[0].selected);
                Assert.Equal(UsbStatus.Enum_UsbStatus.USB_ReadSuccecss, Status(form).UsbStatusValue);
                Ui.Close(form);
            });
        }

        // J13: Encrypt DSP stores the pass code in the device; the next read asks for it: the right
        // code reads, a wrong code or Cancel leaves the device closed until the status is clicked, Erase
        // resets it (and its code).
        [Theory]
        [InlineData("right")]
        [InlineData("wrong")]
        [InlineData("cancel")]
        [InlineData("erase")]
        public void EncryptMakesTheNextReadAskForThePassCode(string answer)
        {
            Ui.Run(() =>
            {
                var form = Start();
                PassCode("1234", "buttonM_Ok", "1234");
                Modal.Box(DialogResult.OK);                                           // set

                Ui.Menu(form, "encrpytToolStripMenuItem");
                Assert.Equal(0, Modal.Pending);
                Assert.Equal(new byte[] { 0x31, 0x32, 0x33, 0x34, 0xFF, 0xFF, 0xFF, 0xFF }, DevicePsw());
                Assert.Equal(DevicePsw(), Bytes(SimulatedDsp.Record(5), 4, 8));

                switch (answer)
                {
                    case "right": PassCode("1234", "buttonM_Ok"); break;
                    case "wrong": PassCode("4321", "buttonM_Ok"); Modal.Box(DialogResult.OK); break;      // wrong code
                    case "cancel": PassCode("", "buttonM_Cancel"); break;
                    case "erase":
                        PassCode("", "buttonM_Extra");
                        Modal.Box(DialogResult.Yes);                                  // erase the DSP?
                        Modal.Box(DialogResult.Yes);                                  // restore the factory settings?
                        Modal.Box(DialogResult.OK);                                   // restored
                        break;
                }
                Modal.ReadConfigFromDsp(form);
                Assert.Equal(0, Modal.Pending);                                       // the pass code was asked for
                var status = Status(form).UsbStatusValue;
                switch (answer)
                {
                    case "right":
                        Assert.Equal(UsbStatus.Enum_UsbStatus.USB_ReadSuccecss, status);
                        break;
                    case "wrong":
                    case "cancel":
                        Assert.Equal(UsbStatus.Enum_UsbStatus.USB_Disconnect, status);
                        Assert.Null(UsbInterface.mUsbDevice);
                        PassCode("1234", "buttonM_Ok");                               // a click on the status reads again
                        Modal.Click(Status(form));
                        Ui.Until(() => Status(form).UsbStatusValue == UsbStatus.Enum_UsbStatus.USB_ReadSuccecss);
                        Assert.Equal(0, Modal.Pending);
                        break;
                    case "erase":
                        Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF }, DevicePsw());
                        Assert.Equal(UsbStatus.Enum_UsbStatus.USB_ReadSuccecss, status);
                        break;
                }
                Ui.Close(form);
            });
        }

        // J14: Source priority: switching it on and moving the first source down is sent (0x07) when
        // the dialog closes, and the next read brings the same back.
        [Fact]
        public void SourcePriorityReachesTheDeviceAndReadsBack()
        {
            Ui.Run(() =>
            {
                var form = Start();
                var set = (DP12_SetData)Ui.Get(form, "mDP12SetData");
                uint before = set.mUserSetSourcePrioty;
                Modal.Form<Form_SourcePriority>(d =>
                {
                    Modal.Click((Control)Ui.Get(d, "buttonHook"));                     // on; first row selected
                    Modal.Click(((Control[])Ui.Get(d, "buttonUpDown"))[1]);            // down
                    Modal.Click((Control)Ui.Get(d, "buttonM1"));                       // close
                });
                Ui.Menu(form, "sourcePriorityToolStripMenuItem");
                Assert.Equal(0, Modal.Pending);
                Assert.True(set.mbHasUserSetSourcePrioty);
                Assert.NotEqual(before, set.mUserSetSourcePrioty);
                var mcu = SimulatedDsp.Record(5);
                Assert.Equal(1, mcu[13]);
                Assert.Equal(set.mUserSetSourcePrioty, BitConverter.ToUInt32(mcu, 16));

                Modal.ReadConfigFromDsp(form);
                var read = ReadFromDsp(form);
                Assert.True(read.mbHasUserSetSourcePrioty);
                Assert.Equal(set.mUserSetSourcePrioty, read.mUserSetSourcePrioty);
                Ui.Close(form);
            });
        }

        // J15: Auto mute switched on with four gates is sent (0x10/2) on OK and read back by the next
        // start (the blank device has it off and no gates; the program's own start values are on and
        // 50/41/41/50); below communication version 5 only on/off is sent, after the firmware message.
        [Theory]
        [InlineData(5)]
        [InlineData(4)]
        public void AutoMuteReachesTheDeviceAndReadsBack(byte commVersion)
        {
            SimulatedDsp.CommunicationVersion = commVersion;
            try
            {
                Ui.Run(() =>
                {
                    var form = Start();
                    Assert.False(((DP12_SetData)Ui.Get(form, "mDP12SetData")).mbAutoMute);
                    byte[] gates = { 30, 31, 32, 33 };
                    Modal.Form<Form_AutoMute>(d =>
                    {
                        Modal.Click((Control)Ui.Get(d, "buttonM_AutoMute"));
                        string[] boxes = { "numericUpDown_HiLow", "numericUpDown_Aux", "numericUpDown_Optic", "numericUpDown_BtAndUDisk" };
                        for (int i = 0; i < 4; i++)
                            if (((NumericUpDown)Ui.Get(d, boxes[i])).Enabled) ((NumericUpDown)Ui.Get(d, boxes[i])).Value = gates[i];
                        Modal.Click((Control)Ui.Get(d, "buttonM_Ok"));
                    });
                    var prompts = new List<string>();
                    Modal.Box(DialogResult.OK, prompts);
                    Ui.Menu(form, "autoMuteToolStripMenuItem");
                    var sent = commVersion >= 5 ? gates : new byte[4];
                    Assert.Equal(commVersion >= 5 ? new string[0] : new[] { Lang("Form1", "msg_automute_gate_upgrade_firmware") }, prompts);
                    var mcu = SimulatedDsp.Record(5);
                    Assert.Equal(1, mcu[15]);
                    Assert.Equal(sent, Bytes(mcu, 52, 4));
                    Ui.Close(form);

                    form = Ui.StartWith(Modal.Reset, resetDsp: false);
                    var set = (DP12_SetData)Ui.Get(form, "mDP12SetData");
                    Assert.True(set.mbAutoMute);
                    Assert.Equal(sent, new[] { set.mAutoMuteGateHilow, set.mAutoMuteGateAux, set.mAutoMuteGateOptic, set.mAutoMuteGateBtAndUDisk });
                    Ui.Close(form);
                });
            }
            finally { SimulatedDsp.CommunicationVersion = 5; }
        }
    }
}

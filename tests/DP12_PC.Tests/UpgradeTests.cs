using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CydeVik;
using LibUsbDotNet.Simulated;
using Xunit;

namespace DP12_PC.Tests
{
    /// <summary>J10 Upgrade DSP (FormUpgrateMcu), from the File menu through the dialog's own file
    /// chooser, against the simulated DSP's boot loader.</summary>
    public class UpgradeTests
    {
        static string Lang(string key) => MulLanguage.ReadResource("FormUpgrateMcu")[key].ToString();

        /// <summary>A .bin by the rules the dialog checks: product id at 0xA000, version at 0xA004.</summary>
        static string MakeBin(int length, uint productId, uint version)
        {
            var bin = new byte[length];
            new Random(length).NextBytes(bin);
            if (length >= 0xA008)
            {
                BitConverter.GetBytes(productId).CopyTo(bin, 0xA000);
                BitConverter.GetBytes(version).CopyTo(bin, 0xA004);
            }
            string path = Path.Combine(Path.GetTempPath(), "dp12-upgrade-" + Guid.NewGuid().ToString("N") + ".bin");
            File.WriteAllBytes(path, bin);
            return path;
        }

        /// <summary>Runs Upgrade DSP with <paramref name="bin"/> chosen in the dialog's file chooser; returns the
        /// message boxes the upgrade showed. The dialog is closed after the first one.</summary>
        static List<string> Upgrade(Form1 form, string bin)
        {
            var shown = new List<string>();
            string picked = null;
            Modal.Form<FormUpgrateMcu>(u =>
            {
                Modal.When(f => f.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm", chooser => Ui.FileDialog(chooser, bin));
                Modal.When(Modal.IsBox, box =>
                {
                    shown.Add(Modal.Text(box));
                    box.DialogResult = DialogResult.OK;
                    Modal.Form<FormUpgrateMcu>(f => ((Button)Ui.Get(f, "button_Cancle")).PerformClick());
                });
                // The buttons open modal forms themselves, so they are clicked after this answer returns.
                u.BeginInvoke((Action)(() =>
                {
                    ((Button)Ui.Get(u, "button_selectFile")).PerformClick();
                    picked = ((TextBox)Ui.Get(u, "textBox_UpgrateFile")).Text;
                    ((Button)Ui.Get(u, "button_Upgrade")).PerformClick();
                }));
            });
            Ui.Menu(form, "upgrateMcuToolStripMenuItem");
            Assert.Equal(bin, picked);
            Assert.Equal(0, Modal.Pending);
            return shown;
        }

        static string ShownVersion(Form1 form) => (string)Ui.Get((UsbStatus)Ui.Get(form, "usbShow"), "_strProductVersion");
        static UsbStatus.Enum_UsbStatus Status(Form1 form) => ((UsbStatus)Ui.Get(form, "usbShow")).UsbStatusValue;

        // J10: the image goes through the boot loader; the device comes back with the file's version,
        // which the dialog reports and the status bar shows after the reread.
        [Fact]
        public void UpgradeEndsWithTheNewVersionShown()
        {
            string bin = MakeBin(0xA100, SimulatedDsp.ProductId, 0x00020003);
            try
            {
                Ui.Run(() =>
                {
                    var form = Ui.Start();
                    Modal.Reset();
                    Assert.Equal("1.0", ShownVersion(form));
                    var shown = Upgrade(form, bin);
                    Assert.Equal(new[] { Lang("msg_upm_over") + "\r\n" + Lang("msg_upm_new_version") + "2.3" }, shown);
                    Assert.Equal(0x00020003u, BitConverter.ToUInt32(SimulatedDsp.Record(4), 8));
                    Assert.Equal(UsbStatus.Enum_UsbStatus.USB_ReadSuccecss, Status(form));
                    Assert.Equal("2.3", ShownVersion(form));
                    Ui.Close(form);
                });
            }
            finally { File.Delete(bin); }
        }

        // J10 refusals: a file too short, or one made for another product; the device keeps its firmware.
        [Theory]
        [InlineData(0xA004, 0x80000000u, "msg_upm_file_size_error")]
        [InlineData(0xA100, 0x21000000u, "msg_upm_bin_not_fit")]
        public void UpgradeRefusesABadImage(int length, uint productId, string message)
        {
            string bin = MakeBin(length, productId, 0x00020003);
            try
            {
                Ui.Run(() =>
                {
                    var form = Ui.Start();
                    Modal.Reset();
                    Assert.Equal(new[] { Lang(message) }, Upgrade(form, bin));
                    Assert.Equal(0x00010000u, BitConverter.ToUInt32(SimulatedDsp.Record(4), 8));
                    Assert.Equal(UsbStatus.Enum_UsbStatus.USB_ReadSuccecss, Status(form));
                    Assert.Equal("1.0", ShownVersion(form));
                    Ui.Close(form);
                });
            }
            finally { File.Delete(bin); }
        }
    }
}

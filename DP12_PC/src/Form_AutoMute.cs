/*
 * Auto mute settings (File menu, Auto Mute): the on/off switch and the mute gate level of the four
 * source groups Hi/Low, Aux, Optical and Bluetooth/U disk. The caller fills the public fields before
 * ShowDialog and reads them back only on DialogResult.OK; it then keeps them in DP12_SetData and, with
 * the DSP open, sends them with config command 0x10 sub 2 (one byte per gate, 0xFF = not valid).
 *
 * The gates exist from communication version 5 on (mCommuteVersion); below it they are shown
 * greyed out and handed back unchanged, as the caller then sends 0xFF for them. They are also
 * greyed while auto mute is off. A gate byte of 0xFF (none stored yet) is shown as the program's
 * default level for that source, and the shown level is what OK hands back.
 * Cancel, the close button and Escape leave every field as it was.
 * Texts come from the language files (section Form_AutoMute).
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DP12_PC
{
    public partial class Form_AutoMute : Form
    {
        /// <summary>Communication version from which the device takes the four gates.</summary>
        private const byte GateCommuteVersion = 5;
        /// <summary>Gate byte meaning "not valid / none stored"; the boxes stop one below it.</summary>
        private const byte GateNotValid = 0xFF;
        /// <summary>Shown for a gate of 0xFF: the start values of DP12_SetData (Hi/Low, Aux, Optical, BT/U disk).</summary>
        private static readonly byte[] GateDefault = { 50, 41, 41, 50 };

        public bool bAutoMuteChecked = true;
        public byte mHiLowGate = GateNotValid;
        public byte mAuxGate = GateNotValid;
        public byte mOpticGate = GateNotValid;
        public byte mBtAndUDiskGate = GateNotValid;
        public byte mCommuteVersion = 0;
        public bool bUsbHasConnected = false;

        private NumericUpDown[] numericGates;
        private System.Collections.Hashtable tableLang = null;

        public Form_AutoMute()
        {
            InitializeComponent();
            tableLang = MulLanguage.ReadResource("Form_AutoMute");
            Text = label_Title.Text = tableLang["am_title"].ToString();
            label_AutoMute.Text = tableLang["am_auto_mute"].ToString();
            label_HiLow.Text = tableLang["am_gate_hilow"].ToString();
            label_Aux.Text = tableLang["am_gate_aux"].ToString();
            label_Optic.Text = tableLang["am_gate_optic"].ToString();
            label_BtAndUDisk.Text = tableLang["am_gate_bt_udisk"].ToString();
            buttonM_Ok.TextButton = tableLang["am_ok"].ToString();
            buttonM_Cancel.TextButton = tableLang["am_cancel"].ToString();
            numericGates = new NumericUpDown[] { numericUpDown_HiLow, numericUpDown_Aux, numericUpDown_Optic, numericUpDown_BtAndUDisk };
        }

        private bool GatesSupported
        {
            get { return mCommuteVersion >= GateCommuteVersion; }
        }

        /// <summary>The caller sets the fields after the constructor, so the screen is filled here.</summary>
        private void Form_AutoMute_Load(object sender, EventArgs e)
        {
            byte[] gates = { mHiLowGate, mAuxGate, mOpticGate, mBtAndUDiskGate };
            for (int i = 0; i < 4; i++)
                numericGates[i].Value = (gates[i] == GateNotValid) ? GateDefault[i] : gates[i];

            buttonM_AutoMute.selected = bAutoMuteChecked;
            RefreshGateEnable();

            string hint = "";
            if (!bUsbHasConnected)
                hint = tableLang["am_hint_offline"].ToString();
            if (!GatesSupported)
                hint += (hint.Length > 0 ? "\n" : "") + tableLang["am_hint_version"].ToString();
            label_Hint.Text = hint;
        }

        private void RefreshGateEnable()
        {
            bool bEnable = GatesSupported && buttonM_AutoMute.selected;
            foreach (NumericUpDown box in numericGates) box.Enabled = bEnable;
        }

        private void ButtonAutoMute_Click(object sender, EventArgs e)
        {
            buttonM_AutoMute.selected = !buttonM_AutoMute.selected;
            RefreshGateEnable();
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            bAutoMuteChecked = buttonM_AutoMute.selected;
            if (GatesSupported)
            {
                // Value also takes in text still being typed in a box.
                mHiLowGate = (byte)numericUpDown_HiLow.Value;
                mAuxGate = (byte)numericUpDown_Aux.Value;
                mOpticGate = (byte)numericUpDown_Optic.Value;
                mBtAndUDiskGate = (byte)numericUpDown_BtAndUDisk.Value;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>ButtonM is no IButtonControl, so Enter and Escape are mapped here.</summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Enter)
            {
                ButtonOk_Click(this, EventArgs.Empty);
                return true;
            }
            if (keyData == Keys.Escape)
            {
                ButtonCancel_Click(this, EventArgs.Empty);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}

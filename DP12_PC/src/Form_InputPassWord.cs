/*
 * Pass code dialog for the DSP, in two modes chosen through SetDialogType before it is shown.
 *
 * WritePassWord (File menu, Encrypt DSP): the user types a new pass code of 1 to 8 digits twice,
 * or removes the stored one. mRetByte then holds the 8 bytes that config command 4 sends, and
 * mWriteResult says which of the two was chosen (WriteEncrypt or WriteDecrypt).
 *
 * CheckPassWord (before a locked DSP is read): the caller copies the device's PSW into mDspPsw.
 * The typed code is encoded the same way and all 8 bytes are compared. mCheckResult is CheckOk on
 * a match, CheckErase when the user confirms erasing the DSP (factory reset, which also clears the
 * pass code), CheckWrong on a mismatch and CheckCancel when the dialog is left.
 *
 * Encoding: each digit is one ASCII byte ('0' = 0x30 ... '9' = 0x39), padded with 0xFF up to 8
 * bytes; all 0xFF means "no pass code". This is the only form Form1.FuncIfReadPasswordOk accepts
 * as a stored pass code, so the device asks for it on the next read. No other code opens the
 * dialog: there is no default, master or empty code.
 *
 * Closing: OK with a result for every choice made with the buttons (also a wrong code, which
 * ends the attempt), Cancel for the close button and Escape.
 *
 * Texts come from the language files (section Form_InputPassWord).
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DP12_PC
{
    public partial class Form_InputPassWord : Form
    {
        public enum PassWordType { CheckPassWord, WritePassWord }
        public enum CheckResult { CheckOk, CheckErase, CheckWrong, CheckCancel }
        public enum WriteResult { WriteEncrypt, WriteDecrypt, WriteCancel }

        /// <summary>Stored pass code length in bytes (PSW[8] in the product detail and run records).</summary>
        private const int PswLength = 8;
        private const byte PswPad = 0xFF;

        private PassWordType mDialogType = PassWordType.CheckPassWord;

        /// <summary>The DSP's stored pass code, filled by the caller in CheckPassWord mode.</summary>
        public readonly byte[] mDspPsw = NewBlankPsw();
        public CheckResult mCheckResult { get; private set; } = CheckResult.CheckCancel;
        public WriteResult mWriteResult { get; private set; } = WriteResult.WriteCancel;
        /// <summary>The 8 bytes to send with config command 4 (WritePassWord mode, DialogResult.OK).</summary>
        public byte[] mRetByte { get; private set; } = NewBlankPsw();

        private System.Collections.Hashtable tableLang = null;

        public Form_InputPassWord()
        {
            InitializeComponent();
            tableLang = MulLanguage.ReadResource("Form_InputPassWord");
            label_Confirm.Text = tableLang["psw_confirm"].ToString();
            buttonM_Ok.TextButton = tableLang["psw_ok"].ToString();
            buttonM_Cancel.TextButton = tableLang["psw_cancel"].ToString();
            SetDialogType = PassWordType.CheckPassWord;
        }

        /// <summary>Chooses the mode and lays the dialog out for it.</summary>
        public PassWordType SetDialogType
        {
            get { return mDialogType; }
            set
            {
                mDialogType = value;
                bool bWrite = (value == PassWordType.WritePassWord);

                string mode = bWrite ? "_write" : "_check";
                label_Title.Text = tableLang["psw_title" + mode].ToString();
                label_Code.Text = tableLang["psw_code" + mode].ToString();
                label_Confirm.Visible = bWrite;
                textBox_Confirm.Visible = bWrite;
                label_Hint.Top = bWrite ? 168 : 128;
                label_Hint.Text = tableLang["psw_hint" + mode].ToString();
                // Check mode: erase the locked DSP. Write mode: remove the stored pass code.
                buttonM_Extra.TextButton = tableLang["psw_extra" + mode].ToString();
                Text = label_Title.Text;
            }
        }

        private static byte[] NewBlankPsw()
        {
            byte[] psw = new byte[PswLength];
            for (int i = 0; i < PswLength; i++) psw[i] = PswPad;
            return psw;
        }

        /// <summary>ASCII digits then 0xFF padding; digits must already be checked (1..8 of '0'..'9').</summary>
        private static byte[] EncodePassCode(string digits)
        {
            byte[] psw = NewBlankPsw();
            for (int i = 0; i < digits.Length && i < PswLength; i++) psw[i] = (byte)digits[i];
            return psw;
        }

        private static bool IsValidPassCode(string text)
        {
            if (text.Length < 1 || text.Length > PswLength) return false;
            foreach (char c in text)
                if (c < '0' || c > '9') return false;
            return true;
        }

        private void Finish(DialogResult result)
        {
            DialogResult = result;
            Close();
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            string code = textBox_Code.Text;
            if (!IsValidPassCode(code))
            {
                MessageBox.Show(this, tableLang["msg_psw_digits"].ToString(), Text);
                textBox_Code.Focus();
                return;
            }

            if (mDialogType == PassWordType.WritePassWord)
            {
                if (code != textBox_Confirm.Text)
                {
                    MessageBox.Show(this, tableLang["msg_psw_differ"].ToString(), Text);
                    textBox_Confirm.Text = "";
                    textBox_Confirm.Focus();
                    return;
                }
                mRetByte = EncodePassCode(code);
                mWriteResult = WriteResult.WriteEncrypt;
                Finish(DialogResult.OK);
                return;
            }

            byte[] typed = EncodePassCode(code);
            bool bSame = true;
            for (int i = 0; i < PswLength; i++)
                if (typed[i] != mDspPsw[i]) bSame = false;

            if (bSame)
                mCheckResult = CheckResult.CheckOk;
            else
            {
                mCheckResult = CheckResult.CheckWrong;
                MessageBox.Show(this, tableLang["msg_psw_wrong"].ToString(), Text);
            }
            Finish(DialogResult.OK);
        }

        private void ButtonExtra_Click(object sender, EventArgs e)
        {
            if (mDialogType == PassWordType.WritePassWord)
            {
                mRetByte = NewBlankPsw();
                mWriteResult = WriteResult.WriteDecrypt;
                Finish(DialogResult.OK);
                return;
            }

            DialogResult answer = MessageBox.Show(this, tableLang["msg_psw_erase"].ToString(),
                Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (answer != DialogResult.Yes) return;
            mCheckResult = CheckResult.CheckErase;
            Finish(DialogResult.OK);
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            mCheckResult = CheckResult.CheckCancel;
            mWriteResult = WriteResult.WriteCancel;
            Finish(DialogResult.Cancel);
        }

        /// <summary>Digits and editing keys only.</summary>
        private void TextBoxDigits_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && (e.KeyChar < '0' || e.KeyChar > '9')) e.Handled = true;
        }

        /// <summary>ButtonM is no IButtonControl, so Enter and Escape are mapped here.</summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Enter)
            {
                if (mDialogType == PassWordType.WritePassWord && ActiveControl == textBox_Code)
                    textBox_Confirm.Focus();
                else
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

        private void Form_InputPassWord_Shown(object sender, EventArgs e)
        {
            textBox_Code.Focus();
        }
    }
}

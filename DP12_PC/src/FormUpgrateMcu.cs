/*
 * Flashes a firmware image into the device over USB, using a state machine that a 50 ms WinForms
 * timer steps forward. The Upgrade button reads the .bin file, builds eight CRC bytes per 4 KB
 * block and starts the timer. Each tick runs the handler for mUpdateStatus, which may advance the
 * state or reset timerCount (the per-state timeout clock), and returns whether the timer should
 * fire again. The usual path is: USB connect and product-detail read, a reboot into the bootloader
 * if the device reports the app, erase, chunked data send, CRC check, flash write, and a final
 * version check once the device is back in the app. Every device call goes through parentFrm cast
 * to Form1, so it must be set before Upgrade is pressed.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace DP12_PC
{
    public partial class FormUpgrateMcu : Form
    {
        /// <summary>
        /// Must hold the Form1 instance: each handler casts it, so another form type throws
        /// InvalidCastException and null throws NullReferenceException on the first tick that uses
        /// it.
        /// </summary>
        public Form parentFrm;
        
        #region 自定义变量
        /// <summary>
        /// Holds the image being sent; the words at offsets 0xA000 and 0xA004 of it are compared
        /// with the product id and version the device reports.
        /// </summary>
        private byte[] binFile=new byte[256 * 1024];//固件文件 256K空间
        /// <summary>
        /// Eight bytes per 4096-byte block: the largest allowed image, 256 K, is 64 blocks, which
        /// needs exactly 512 bytes.
        /// </summary>
        private byte[] crcFile = new byte[512];
        /// <summary>
        /// Image length after rounding down to a multiple of 4; only these bytes are CRC'd and
        /// sent.
        /// </summary>
        private int binFileLen = 0;
        private int crcDataLen = 0;
        /// <summary>
        /// Bytes actually streamed, image then CRC table; it is also passed with sub-command 1 and
        /// sizes the progress bar.
        /// </summary>
        private int totalLen = 0;
        /// <summary>
        /// Running count of bytes streamed across both the image and the CRC region; set back to 0
        /// when sub-command 1 is issued.
        /// </summary>
        private int mHasSend = 0;
        //------------------------
        // 定时器,1) 50ms测试是否已经重启成功，并且连上Bootloader程序；
        //         2) 定时发送固件文件
        private System.Windows.Forms.Timer myTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Ticks since the current state began or since the last reply, so each threshold is a time
        /// at 50 ms per tick: 20 = 1 s, 200 = 10 s, 600 = 30 s.
        /// </summary>
        private int timerCount = 0;
        /// <summary>
        /// Listed in the usual order of an upgrade; ReadAppProductDetail, ReadBootDetail, GotMcuCrc
        /// and WaitForJumpToApp all reach FuncCheckProductDetail, which branches on the current
        /// state.
        /// </summary>
        private enum UpdateEnum { Init, CheckUsbConnect, ReadAppProductDetail, WaitForReBoot, 
            ConnectBootLoader,ReadBootDetail, 
            WaitForMcuEraseExtraFlash, SendUpgradeData, WaitMcuCrc, GotMcuCrc, McuEraseInnerFlash,WaitForJumpToApp }
        UpdateEnum mUpdateStatus = UpdateEnum.Init;
        /// <summary>
        /// Localized strings looked up by key; a missing key returns null from the Hashtable and
        /// the ToString calls then throw NullReferenceException.
        /// </summary>
        System.Collections.Hashtable tableLang = null;
        
        #endregion
        public FormUpgrateMcu()
        {
            InitializeComponent();
            // These captions replace the ones set in InitializeComponent, so InitializeComponent
            // must run first.
            tableLang = MulLanguage.ReadResource("FormUpgrateMcu");
            this.Text = tableLang["fum_title"].ToString();
            label_SelectFile.Text = tableLang["fum_select_file"].ToString();
            button_selectFile.Text = tableLang["fum_file_button"].ToString();
            button_Upgrade.Text = tableLang["fum_file_upgrade"].ToString();
            button_Cancle.Text = tableLang["fum_file_exit"].ToString();
        }

        private void FormUpdateMcu_Shown(object sender, EventArgs e)
        {
            // The Tick handler is attached here rather than in the constructor; the timer is only
            // enabled by the Upgrade button, so no tick can reach TimerCallback before the form is
            // shown.
            myTimer.Tick += TimerCallback;
        }

        private void Button_selectFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();  //创建dialog
            // Only .bin files are offered; the chosen path is kept as text and opened only when
            // Upgrade is pressed.
            openFileDialog1.Filter = "Upgrade File|*.bin";

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                textBox_UpgrateFile.Text = openFileDialog1.FileName;

            }
            openFileDialog1.Dispose();
        }

        private void Button_Upgrade_Click(object sender, EventArgs e)
        {
            label_notice.Text = tableLang["lb_upm_readbinfile"].ToString();
            // A failed read still goes through UpdateFailed, which stops the timer and puts the
            // state back to Init, so a run already in progress can't keep ticking.
            if (!ReadBinFile())
            {
                UpdateFailed();
                return;         //读取文件失败，直接返回
            }

            // Disabling and re-enabling around the Interval change makes the first 50 ms period
            // start now.
            myTimer.Enabled = false;
            myTimer.Interval = 50; // 50ms 中断一次
            myTimer.Enabled = true;
            button_Upgrade.Enabled = false;
            //------------
            label_notice.Text = tableLang["lb_upm_wait_dsp_connnect"].ToString();
            // First state; zeroing timerCount gives the 30 s connect timeout a fresh start.
            mUpdateStatus = UpdateEnum.CheckUsbConnect;
            timerCount = 0;

            progressBar1.Minimum = 0;
            // One step per 896-byte frame plus 67 for the other stages. For example, a 40968-byte
            // image has 11 CRC blocks, so totalLen = 40968 + 88 = 41056 and Maximum = 67 +
            // 41056/896 = 67 + 45 = 112.
            progressBar1.Maximum = 67+totalLen/896;
            progressBar1.Value = 1;
        }
        /// <summary>
        /// Shared exit for every failure: it stops the timer, re-enables Upgrade and returns the
        /// machine to Init. Callers then return false, so TimerCallback leaves the timer off.
        /// </summary>
        private void UpdateFailed()
        {
            myTimer.Enabled = false;
            button_Upgrade.Enabled = true;
            progressBar1.Value = 0;
            label_notice.Text = tableLang["lb_upm_upgrade_fail"].ToString();
            mUpdateStatus = UpdateEnum.Init;
            timerCount = 0;
        }
        /// <summary>
        /// Leaves mUpdateStatus at WaitForJumpToApp; pressing Upgrade again sets it to
        /// CheckUsbConnect before the timer runs.
        /// </summary>
        private void UpdateSuccess()
        {
            myTimer.Enabled = false;
            button_Upgrade.Enabled = true;
            progressBar1.Value = 0;
            label_notice.Text = tableLang["lb_upm_upgrade_complete"].ToString();
        }
        //------ 定时器,1) 50ms测试是否已经重启成功，并且连上Bootloader程序；
        //         2) 定时发送固件文件
        private void TimerCallback(object sender, EventArgs e)
        {
            bool needContinueTimer=false;
            myTimer.Enabled = false; // stop Timer, until this round is complete
            // Counts on every tick whatever the state; handlers zero it when they see progress.
            timerCount++;
            // Init has no case, so a tick in that state leaves needContinueTimer false and the
            // timer stays off.
            switch (mUpdateStatus)
            {
                case UpdateEnum.CheckUsbConnect:
                    needContinueTimer = FuncCheckUsbConnectStatus();
                    break;
                case UpdateEnum.ReadAppProductDetail:
                    needContinueTimer = FuncCheckProductDetail();
                    break;
                case UpdateEnum.WaitForReBoot:
                    needContinueTimer = FuncWaitMcuReboot();
                    break;
                case UpdateEnum.ConnectBootLoader:
                    needContinueTimer = FuncCheckUsbConnectStatus();
                    break;
                case UpdateEnum.ReadBootDetail:
                    needContinueTimer = FuncCheckProductDetail();
                    break;
                case UpdateEnum.WaitForMcuEraseExtraFlash:
                    needContinueTimer = FuncWaitForMcuEraseExtraFlash();
                    break;
                case UpdateEnum.SendUpgradeData:
                    needContinueTimer = FuncSendUpgradeData();
                    break;
                case UpdateEnum.WaitMcuCrc:
                    needContinueTimer = FuncWaitForMcuCrc();
                    break;
                case UpdateEnum.GotMcuCrc:
                    needContinueTimer = FuncCheckProductDetail();
                    break;
                case UpdateEnum.McuEraseInnerFlash:
                    needContinueTimer = FuncWaitMcuEraseInnerFlash();
                    break;
                case UpdateEnum.WaitForJumpToApp:
                    needContinueTimer = FuncWaitForJumpToApp();
                    break;
                default:
                    break;
            }
            // A handler that fails or finishes returns false, which leaves the timer stopped.
            if (needContinueTimer) myTimer.Enabled = true;
        }
        /// <summary>
        /// Serves both CheckUsbConnect and ConnectBootLoader; once the USB link reports open it
        /// moves to the matching product-detail state. While the link stays closed it keeps
        /// returning true until 600 ticks (30 s) have passed.
        /// </summary>
        private bool FuncCheckUsbConnectStatus()
        {
            if (((Form1)parentFrm).usbIntr.CheckUsbOpened())  // 成功; 开始返回读取ProductData
            {
                if (UpdateEnum.CheckUsbConnect == mUpdateStatus)
                {
                    mUpdateStatus = UpdateEnum.ReadAppProductDetail;
                    label_notice.Text = tableLang["lb_upm_read_dsp_version"].ToString();//"Reading Dsp Device Version";
                    ProgressIncrease();
                }
                else if (UpdateEnum.ConnectBootLoader == mUpdateStatus)
                {
                    mUpdateStatus = UpdateEnum.ReadBootDetail;
                    label_notice.Text = tableLang["lb_upm_read_bootloader_version"].ToString();//"Reading BootLoader Device Version";
                    ProgressIncrease();
                }
                // Zeroed on every tick that finds the link open, so the timeout below can only
                // fire while the link is closed.
                timerCount = 0;
            }
            if (timerCount > 600)// 超过30s;
            { //升级失败;
                UpdateFailed();
                System.Windows.Forms.MessageBox.Show(tableLang["msg_upm_timeout"].ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reads the device's product detail and picks the next step from the reported image type
        /// (1 app, 2 bootloader) and the current state. Any combination not matched below returns
        /// true unchanged, so polling goes on. For example, in WaitForJumpToApp a reply that still
        /// says bootloader simply waits for the next poll.
        /// </summary>
        private bool FuncCheckProductDetail()
        {
            if (!((Form1)parentFrm).ReadMcuProductDataFromMcu()) // 发送返回Product Detail 失败，
            {
                if (UpdateEnum.WaitForJumpToApp == mUpdateStatus) return true;   // 发送跳转到Application 的指令之后，MCU返回指令已经跳了，或者MCU已经断电，无法返回 Success
                // The 300-tick (15 s) limit covers every state except WaitForJumpToApp, which has
                // already returned above.
                if (timerCount > 300)               // 15s 超时时间还没有连上
                {                                   //升级失败;
                    UpdateFailed();
                    System.Windows.Forms.MessageBox.Show(tableLang["msg_upm_read_detail_faile"].ToString());
                    return false;
                }
                return true;                  // 还没连接上，且时间没有超时，继续
            }

            // In WaitForJumpToApp the clock keeps running, so FuncWaitForJumpToApp's 300-tick
            // limit still applies while the device answers.
            if (UpdateEnum.WaitForJumpToApp != mUpdateStatus) timerCount = 0; // 收到物理设备的返回数据

            // 收到设备的返回数据productDetail: 1 bootLoader; 2 APP
            Form1.StructProductDetail curProductDetail = ((Form1)parentFrm).ReadProductDetail();
            uint mcuProductId;//需要升级的productId

            // check Product Id, Version  Boot.hex 开始处 0xA000 = 0 号存储的 Product.Id;  0xA004 = 1 号存储的  Product.Version;  Notes: Address From '8000'
            mcuProductId = ((Form1)parentFrm).BytesToUInt32(binFile, 0xA000);  // bin 文件 对应地址是 offset + 0x8000  
            uint nVersion = ((Form1)parentFrm).BytesToUInt32(binFile, 0xA004);

            // A product id mismatch ends the run in every state, including the final check after
            // the jump back to the app; the version word is compared only in that final check.
            if (curProductDetail.productId != mcuProductId)
            {                               //升级失败;
                UpdateFailed();
                System.Windows.Forms.MessageBox.Show(tableLang["msg_upm_bin_not_fit"].ToString());
                return false; // 停止定时器
            }

            if (curProductDetail.fromAppOrBoot == 1) // 当前是 App版本
            {
                if (UpdateEnum.WaitForJumpToApp == mUpdateStatus) // new Version Jump to App 
                {
                    // Success requires the running app to report exactly the version word read
                    // from the image at 0xA004.
                    if (curProductDetail.productVersion != nVersion)
                    {
                        UpdateFailed();
                        System.Windows.Forms.MessageBox.Show(tableLang["msg_upm_fail_for_version"].ToString());
                    }
                    else
                    {
                        UpdateSuccess();
                        // The high 16 bits are shown first, then the low 16, so version 0x00020005
                        // is displayed as 2.5.
                        int nMinVer = (int)((curProductDetail.productVersion >> 16) & 0xFFFF);
                        int nMajVer = (int)((curProductDetail.productVersion) & 0xFFFF);
                        System.Windows.Forms.MessageBox.Show(tableLang["msg_upm_over"].ToString() + "\r\n" + tableLang["msg_upm_new_version"].ToString() + nMinVer.ToString() + "." + nMajVer.ToString());
                    }
                    // Both outcomes end the run, so the timer is not re-armed.
                    return false;
                }
                // Only matches on the first read; in ReadBootDetail or GotMcuCrc an app reply
                // matches nothing here and the tick just returns true.
                if (UpdateEnum.ReadAppProductDetail == mUpdateStatus)// Not jump to app, jump to BootLoader
                {
                    label_notice.Text = tableLang["lb_upm_mcu_change_bootloader"].ToString();//"mcu change to bootloader";
                    ((Form1)parentFrm).McuUpgradeSubCmd(4, 0, 0);//命令Upgrade;

                    // Leaving ReadAppProductDetail here means sub-command 4 is sent only once, not
                    // again on the next tick.
                    mUpdateStatus = UpdateEnum.WaitForReBoot;// 等待 Device 重启;
                    timerCount = 0;
                    ProgressIncrease();
                }
            }
            else if (curProductDetail.fromAppOrBoot == 2) // BootLoader 版本
            {
                if (UpdateEnum.GotMcuCrc == mUpdateStatus) // 接收到CRC之后，判断是否接收到CRC结果
                {
                    // crcRight arrives in the same product-detail reply. A value of 1 sends
                    // sub-command 2 and moves on to the flash write; any other value ends the
                    // upgrade.
                    if (curProductDetail.crcRight == 1)
                    {
                        ((Form1)parentFrm).McuUpgradeSubCmd(2, 0, 0);
                        label_notice.Text = tableLang["lb_upm_mcu_write_bin_file"].ToString();//"MCU Writing Bin File";
                        mUpdateStatus = UpdateEnum.McuEraseInnerFlash;
                        timerCount = 0;
                        ProgressIncrease();
                    }
                    else        //升级失败;
                    {
                        UpdateFailed();
                        System.Windows.Forms.MessageBox.Show(tableLang["msg_upm_mcu_crc_fail"].ToString());
                        return false;
                    }
                }
                else if (UpdateEnum.ReadBootDetail == mUpdateStatus || UpdateEnum.ReadAppProductDetail == mUpdateStatus) // 最开始读取BootLoader Ready Status
                {
                    // Reached from ReadBootDetail after the reboot, or directly from
                    // ReadAppProductDetail when the device was already in its bootloader, in which
                    // case the reboot stages are skipped.
                    label_notice.Text = tableLang["lb_upm_wait_for_erase"].ToString();
                    ((Form1)parentFrm).McuUpgradeSubCmd(1, binFileLen, totalLen);//命令Upgrade;
                    mUpdateStatus = UpdateEnum.WaitForMcuEraseExtraFlash;
                    timerCount = 0;
                    // The transfer position restarts here, so every erase request is followed by
                    // sending from byte 0.
                    mHasSend = 0;
                    ProgressIncrease();
                }
            }

            return true;
        }
        /// <summary>
        /// Waits 20 ticks (1 s) without polling so the device can drop off USB and come back before
        /// the connect check runs again; this stage cannot fail.
        /// </summary>
        private bool FuncWaitMcuReboot()
        {
            if (timerCount > 20) // 1s
            {
                label_notice.Text = tableLang["lb_upm_wait_for_bootloader_usb"].ToString();//"Wait Connect To Bootloader's New Device";
                timerCount = 0;
                mUpdateStatus = UpdateEnum.ConnectBootLoader;
                ProgressIncrease();
            }
            return true;
        }

        private bool FuncWaitForMcuEraseExtraFlash()
        {
            // The first 30 ticks (1.5 s) are a fixed grace period with no polling.
            if (timerCount < 30) return true;
            else if (timerCount < 200)  // 轮询10s 是否已经允许传送数据
            {
                // The bar advances on every tick in this window, while the device is polled only
                // on ticks divisible by 10, i.e. every 0.5 s.
                ProgressIncrease();
                if ((timerCount % 10) == 0) // 每间隔0.5s 询问一下
                {
                    if (((Form1)parentFrm).TestIfMcuUsbCanRecv())
                    {
                        label_notice.Text = tableLang["lb_upm_send_bin_file"].ToString() ;//"Sending Bin File";
                        mUpdateStatus = UpdateEnum.SendUpgradeData;
                        timerCount = 0;
                    }
                }
                return true;
            }
            else   //升级失败;
            {
                // Reached at tick 200, 10 s after entering the state, without the device reporting
                // it can receive.
                UpdateFailed();
                System.Windows.Forms.MessageBox.Show(tableLang["msg_upm_fail_erase_flash"].ToString());
                return false;
            }
        }

        /// <summary>
        /// Sends one frame per tick: byte 0 is 18, followed by up to 895 payload bytes taken first
        /// from the image and then from the CRC table, so the device sees one continuous stream of
        /// totalLen bytes. For example, with binFileLen 40968 and 88 CRC bytes, 45 full frames
        /// carry 40275 bytes. The 46th carries the last 693 image bytes plus all 88 CRC bytes, and
        /// mHasSend reaches 41056.
        /// </summary>
        private bool FuncSendUpgradeData()
        {
            int nEachCount = 896; // Each 释放发送896 byte
            int nNeedSendCount = 0;
            // A fresh zeroed buffer every tick; only nNeedSendCount + 1 bytes of it are handed on,
            // so unused tail bytes are not sent as payload.
            byte[] bData=new byte[nEachCount];
            bData[0] = 18;

            if (mHasSend < binFileLen) // 还没有发送 Data 部分
            {
                if (binFileLen - mHasSend > nEachCount - 1) nNeedSendCount = nEachCount - 1;
                else  nNeedSendCount =  binFileLen-mHasSend;
                int sendPtr = mHasSend;
                int bDataPtr = 1;
                for (int i = 0; i < nNeedSendCount; i++)
                    bData[bDataPtr++] = binFile[sendPtr++];
                mHasSend += nNeedSendCount;
                // True only when the image ran out inside this frame. If the image ends exactly on
                // a frame boundary, the CRC goes out through the next tick's branch below.
                if (nNeedSendCount < nEachCount - 1) // 剩下的区域需要发送 crcData
                {
                    int needSendCrcCount = nEachCount - nNeedSendCount - 1;
                    // No CRC byte has been sent yet in this branch, so the whole table is
                    // available and copying starts at crcFile[0].
                    int hasSendCrcCount = totalLen - binFileLen;
                    if (needSendCrcCount > hasSendCrcCount) needSendCrcCount = hasSendCrcCount;
                        for (int i = 0; i < needSendCrcCount; i++)
                            bData[bDataPtr++] = crcFile[i];
                    mHasSend += needSendCrcCount;
                    nNeedSendCount+=needSendCrcCount;
                }
            }
            else if (mHasSend < totalLen)
            {
                // Only CRC bytes remain; nNeedSendCount is still 0 here, so += simply sets it.
                if (totalLen - mHasSend > nEachCount - 1) nNeedSendCount += nEachCount - 1;
                else nNeedSendCount += totalLen - mHasSend;
                // The position inside crcFile is how far mHasSend has already passed the end of
                // the image.
                int crcSendPtr = mHasSend - binFileLen;
                for (int i = 0; i < nNeedSendCount; i++)
                {
                    bData[i + 1] = crcFile[crcSendPtr++];
                }
                mHasSend += nNeedSendCount;
            }

            label_notice.Text = tableLang["lb_upm_had_send"].ToString() + mHasSend.ToString() + tableLang["lb_upm_name_byte"].ToString();
            ProgressIncrease();
            // send one Data to Mcu
            if (!((Form1)parentFrm).McuUpgradeDataSend(bData, nNeedSendCount+1))//发送固件文件;
            {
                UpdateFailed(); //升级失败;
                System.Windows.Forms.MessageBox.Show(tableLang["msg_upm_fail_send_data"].ToString());
                return false;
            }
            // After the final frame nothing more is sent; the following ticks poll for the
            // device's CRC verdict.
            if (mHasSend >= totalLen)
            {
                label_notice.Text = tableLang["lb_upm_wait_mcu_crc"].ToString();
                mUpdateStatus = UpdateEnum.WaitMcuCrc;
                timerCount = 0;
            }
            return true;
        }
        /// <summary>
        /// Polls on every tick for up to 100 ticks (5 s) until the device reports it can receive.
        /// It then moves to GotMcuCrc, where the next product-detail read carries the CRC result.
        /// </summary>
        private bool FuncWaitForMcuCrc()
        {
            if (timerCount < 100)
            {
                if (((Form1)parentFrm).TestIfMcuUsbCanRecv())
                {
                    label_notice.Text = tableLang["lb_upm_read_mcu_crc"].ToString() ;
                    mUpdateStatus = UpdateEnum.GotMcuCrc;
                    timerCount = 0;
                    ProgressIncrease();
                }
                return true;
            }
            else    //升级失败;
            {
                UpdateFailed();
                System.Windows.Forms.MessageBox.Show(tableLang["msg_upm_wait_mcu_crc_fail"].ToString());
                return false;
            }
        }
        /// <summary>
        /// Allows up to 400 ticks (20 s) for the flash write after sub-command 2, polling every
        /// 10th tick (0.5 s) and advancing the bar on every tick.
        /// </summary>
        private bool FuncWaitMcuEraseInnerFlash()
        {
            if (timerCount < 400)
            {
                ProgressIncrease();
                if (0 != (timerCount % 10)) return true;
                if (((Form1)parentFrm).TestIfMcuUsbCanRecv())
                {
                    label_notice.Text = tableLang["lb_upm_mcu_writing"].ToString();//"MCU writing Flash ....";
                    mUpdateStatus = UpdateEnum.WaitForJumpToApp;
                    timerCount = 0;
                }
            }
            else //升级失败;
            {
                UpdateFailed();
                System.Windows.Forms.MessageBox.Show(tableLang["msg_upm_wait_mcu_write_file_fail"].ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// For 300 ticks (15 s) it re-reads the product detail on every 10th tick.
        /// FuncCheckProductDetail ends the run on a matching or mismatching app version, and
        /// returns true when a read fails, so the device can restart without ending the run.
        /// </summary>
        private bool FuncWaitForJumpToApp()
        {
            if (timerCount < 300)  // 成功写入Flash，就应该跳转到Application。 为了防止MCU 写入Application 之后，使用App 的productId, version，都写作 0，， 对Id, Version 不做检测。
            {
                if (0 != (timerCount % 10)) return true;
                ProgressIncrease();
                // The result is passed straight back, so a failure inside the check leaves the
                // timer stopped.
                return FuncCheckProductDetail();
            }
            else    //升级失败;
            {
                UpdateFailed();
                System.Windows.Forms.MessageBox.Show(tableLang["msg_upm_wait_mcu_jump_app_fail"].ToString());
                return false;
            }
        }
        /// <summary>
        /// Stops the timer before closing and disposing the form; FormClosed stops it again, which
        /// has no further effect.
        /// </summary>
        private void Button_Cancle_Click(object sender, EventArgs e)
        {
            if (myTimer!=null) myTimer.Stop();
            this.Close();
            this.Dispose();
        }

        //==================================================
        // 读取固件文件
        // 输出读取的二进制文件 binFile, binFileLen
        private bool ReadBinFile()
        {
            // An empty path returns before any file access.
            if (textBox_UpgrateFile.Text.Equals(""))
            {
                System.Windows.Forms.MessageBox.Show(tableLang["msg_upm_please_choose_file"].ToString());
                return false;
            }
            // read file data
            try
            {//将fs改为将FileInfo
                // Opened read-only with FileShare.Read, so other programs may keep reading the
                // file while it is open here.
                System.IO.BinaryReader br = new System.IO.BinaryReader(new System.IO.FileStream(textBox_UpgrateFile.Text, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read));
                System.IO.FileInfo fi = new System.IO.FileInfo(textBox_UpgrateFile.Text);

                binFileLen = (int)fi.Length;
                // The minimum is the product id and version words at 0xA000 and 0xA004, which
                // FuncCheckProductDetail reads (a shorter file threw there). ReadBytes replaces the
                // 256 K buffer with an array of exactly the file length.
                if (binFileLen > 256 * 1024 || binFileLen < 0xA008) {
                    br.Close();
                    System.Windows.Forms.MessageBox.Show(tableLang["msg_upm_file_size_error"].ToString());
                    return false;
                }
                try
                {
                    binFile = br.ReadBytes(binFileLen);
                }
                catch (System.IO.IOException IoExp)
                {
                    // Only read errors are reported here; failures opening the file or reading its
                    // size go to the outer catch.
                    System.Windows.Forms.MessageBox.Show(tableLang["msg_upm_read_file"].ToString()+ IoExp.ToString());
                    return false;
                }finally
                {
                    // Runs on both the success and the error path, closing the reader together
                    // with its stream.
                    br.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(tableLang["msg_upm_open_file"].ToString() + textBox_UpgrateFile.Text + tableLang["msg_upm_open_file_fail"].ToString() + ex.ToString());
                return false;
            }
            // 计算 CRC 系数

            binFileLen = (binFileLen / 4)*4; // 4 字节对齐

            // Bytes past the last multiple of 4 are left out of both the CRC and the transfer, so
            // a 40970-byte file becomes 40968. The block count rounds up: 40968 bytes gives
            // 40967/4096 + 1 = 11 blocks, so crcDataLen = 88.
            int needCrcBlockCount = (binFileLen - 1) / 4096+1;   // 4k size
            crcDataLen = needCrcBlockCount * 8 ;  // 每4k 计算一个CRC，同时记录CRC 长度
            totalLen = binFileLen + crcDataLen; // totalLen==> 发送的bin文件长度

            // Fills this form's CRC_TABLE, which CRC32_DirectTable and CRC32_RevertTable below
            // read; the two values stored per block come from CRC_Get.
            Table_Init();
            int len = 4096;
            int startOfset=0;
            uint revertCrc, directCrc;
            for (int i = 0; i < needCrcBlockCount; i++) // CRC Block
            {
                // Every block is 4096 bytes except the last, which takes the remainder: 40968
                // bytes gives ten full blocks and a final one of 8 bytes. Because binFileLen is a
                // multiple of 4, so is every block length.
                if (i < needCrcBlockCount - 1) len = 4096;
                else len = binFileLen - 4096 * (needCrcBlockCount - 1);// last block,

                //for the right crc parameter define, please check comm\00 固件编写使用指南\crc.zip

                revertCrc = CRC_Get.CRC32_RevertTable(len, binFile, startOfset); // CRC parameter compatible with M3
                directCrc = CRC_Get.CRC32_DirectTable(len, binFile, startOfset);

                startOfset += len;
                // Each Crc => revertCrc(4byte) + directCrc(4byte)
                crcFile[i * 8] = (byte)(revertCrc & 0xff);
                // Each value is written least-significant byte first, so 0x12345678 becomes 78 56
                // 34 12.
                crcFile[i * 8 + 1] = (byte)((revertCrc >> 8) & 0xff);
                crcFile[i * 8 + 2] = (byte)((revertCrc >> 16) & 0xff);
                crcFile[i * 8 + 3] = (byte)((revertCrc >> 24) & 0xff);
                crcFile[i * 8 + 4] = (byte)(directCrc & 0xff);
                crcFile[i * 8 + 5] = (byte)((directCrc >> 8) & 0xff);
                crcFile[i * 8 + 6] = (byte)((directCrc >> 16) & 0xff);
                crcFile[i * 8 + 7] = (byte)((directCrc >> 24) & 0xff);
            }
            return true;
        }

        //=== CRC 使用系数表
        // CRC parameter compatible with M3.
        //          See file comm\00 固件编写使用指南CRC使用\crc.zip
        protected uint[] CRC_TABLE=new uint[256];       //定义一个8位偏移表储存CRC_32的位值用于加速运算
        /// <summary>
        /// Builds the 256-entry table for MSB-first CRC-32 with polynomial 0x04C11DB7: entry b is
        /// the remainder left after b, placed in the top byte, goes through eight shift-and-reduce
        /// steps. Entry 1, for instance, ends as 0x04C11DB7 itself.
        /// </summary>
        private void Table_Init()                      //建立8位偏移表
        {
            uint b;
            uint j;
            uint temp_CRC32;
            uint tempPolynomial = 0x04C11DB7;              //CRC-32算法的多项式码
            for (b = 0; b < 256; b++)
            {
                temp_CRC32 = (b<<24);
                CRC_TABLE[b] = 0x0;
                for (j = 0; j < 8; j++)
                {
                    if (((temp_CRC32 ^ CRC_TABLE[b]) & 0x80000000) != 0)
                        CRC_TABLE[b]=
                            (CRC_TABLE[b] << 1) ^ tempPolynomial;
                    else
                        CRC_TABLE[b] =
                            (CRC_TABLE[b] << 1);
                    temp_CRC32 = temp_CRC32 << 1;
                }
            }
        }
        /// <summary>
        /// Table-driven CRC over len bytes from startPos, in augmented form: bytes are shifted in
        /// at the bottom and the byte leaving the top indexes CRC_TABLE. XORing the first four data
        /// bytes with 0xFF has the same effect as starting the register at 0xFFFFFFFF, and four
        /// zero-byte rounds at the end push the last data through. It reads four bytes even when
        /// len is smaller, so len must be at least 4, and Table_Init must have run.
        /// </summary>
        private uint CRC32_DirectTable(int len/*len<64*1024*/, byte[] ptr, int startPos)
        {
            uint CRC=0;
            byte temp1;
            uint bitMask32 = 0xffffffff;

            for (int i = startPos; i < startPos+4; i++)   // len must > 4 操作4个字节	
            {
                temp1 = (byte)((bitMask32>>24) & 0xff); // -3	每次取出 bitMask32 最前面那个字节值
                // Taken before the shift, so it indexes the byte being pushed out of the register.
                int tmp1 = (int)(CRC >> 24) & 0xff;
                CRC = ((CRC<<8) | ptr[i])  ^  temp1 ;	// -1 添加进来的下一个字节 和 bitMask32 最前面的那个字节值 XOR ，之后保存到 CRC
                CRC = (CRC ^ CRC_TABLE[tmp1]);   // -2 继续对CRC，用表计算 	
                bitMask32 = bitMask32 << 8;
            }

            for (int i = startPos + 4; i < startPos + len; i++)     // 对剩下的所有4byte 循环，继续进行变换
            {
                int tmp1 = (int)(CRC >> 24) & 0xff;
                CRC = (CRC << 8 ) | ptr[i];
                CRC = (CRC ^ CRC_TABLE[tmp1]);
            }

            for (int i = 0; i < 4; i++)     // 4 垃圾数据填充，由于crc 最前面部分来自 ~0 填充
            {
                int tmp1 = (int)(CRC >> 24) & 0xff;
                CRC = (CRC << 8 ) ;
                CRC = (CRC ^ CRC_TABLE[tmp1]);
            }	

			return(CRC);
        }
        /// <summary>
        /// Same augmented table CRC, but within each 4-byte word the bytes are fed from the highest
        /// address down, so each word is treated as a little-endian 32-bit value taken most
        /// significant byte first. Only len/4 whole words are used, so any remainder bytes are left
        /// out, and len must be at least 4.
        /// </summary>
        private uint CRC32_RevertTable(int len/*len<64*1024*/, byte[] ptr, int startPos)
        {
            uint cCrc = 0;
            byte temp1;
            uint bitMask32 = 0xffffffff;
        
            for (int i = startPos+3; i >= startPos ; i--)   // len must > 4 逆序4个字节	first 4 byte
            {
                temp1 = (byte)((bitMask32 >> 24) & 0xff); // -3	每次取出 bitMask32 最前面那个字节值
                int tmp1 = (int)(cCrc >> 24) & 0xff;
                cCrc = ((cCrc << 8) | ptr[i]) ^ temp1;	// -1 添加进来的下一个字节 和 bitMask32 最前面的那个字节值 XOR ，之后保存到 CRC
                cCrc = (cCrc ^ CRC_TABLE[tmp1]);   // -2 继续对CRC，用表计算 	
                bitMask32 = bitMask32 << 8;
            }

            // Word 0 was handled by the loop above, so this loop starts at word 1. For len 8 the
            // bytes go in as 3, 2, 1, 0, then 7, 6, 5, 4.
            int nCountB4 = len/4;
            for (int i = 1; i < nCountB4; i++)     // 对剩下的所有4byte 循环，逆序操作进行变换
            {
                for (int j = 3; j >= 0; j--)
                {
                    int tmp1 = (int)(cCrc >> 24) & 0xff;
                    cCrc = (cCrc << 8) | ptr[startPos+i * 4 + j];
                    cCrc = (cCrc ^ CRC_TABLE[tmp1]);
                }

            }

            for (int i = 0; i < 4; i++)     // 4 垃圾数据填充，由于crc 最前面部分来自 ~0 填充	
            {
                int tmp1 = (int)(cCrc >> 24) & 0xff;
                cCrc = (cCrc << 8);
                cCrc = (cCrc ^ CRC_TABLE[tmp1]);
            }

            return (cCrc);
        }
        /// <summary>
        /// Bitwise MSB-first CRC-32 with polynomial 0x04C11DB7, the register starting at 0xFFFFFFFF
        /// and no final inversion; each byte is XORed into the top 8 bits and then shifted out one
        /// bit at a time. Over the same bytes it gives the same value as CRC32_DirectTable.
        /// </summary>
        private uint Cal_crc(byte[] ptr, int len/*len<64*1024*/)
        {
            uint CRC = 0xffffffff;          //初始值 
            uint Polynomial = 0x04C11DB7;           // CRC 32
            for (int i = 0; i < len; i++)
            {
                CRC = CRC ^ ((uint)ptr[i] << 24);
                for (int j = 0; j < 8; j++)
                {
                    if ((CRC & 0x80000000) != 0)  // CRC 从最高位开始处理，如果最高位为1
                    { // 左移 1 位，将放弃最高位，并在最低位补 0;
                      //xor Polynomial  值 =  (k的25, k的26,……,k的31项分别与G的第0,1，…, 6位相加,然后对2取模作为计算结果的第25,26,…,31位, K的24--k0 位 做为升位数据补齐
                        CRC <<= 1;
                        CRC ^= Polynomial;

                    }
                    else
                        CRC <<= 1;
                }
            }
            return CRC;
        }
        /// <summary>
        /// Word-wise form of the same CRC, taking each 32-bit word from bit 31 down. On each step
        /// the register's top bit and the current data bit each XOR in the polynomial, which equals
        /// XORing the whole word into the register before 32 plain shift steps. So for words read
        /// little-endian from memory the result matches CRC32_RevertTable.
        /// </summary>
        private uint Cal_crc(uint[] ptr, int len/*len<64*1024*/)
        {
            uint xbit;
            uint data;
            uint CRC = 0xffffffff;          //初始值 
            uint Polynomial = 0x04C11DB7;           // CRC 32
            for (int i = 0; i < len; i++)
            {
                xbit = (uint)1 << 31;
                data = ptr[i];
                for (int j = 0; j < 32; j++)
                {
                    if ((CRC & 0x80000000) != 0)  // CRC 从最高位开始处理，如果最高位为1
                    {
                        CRC <<= 1;
                        CRC ^= Polynomial;
                    }
                    else
                        CRC <<= 1;
                    // This is where the data bit enters; xbit walks from bit 31 down to bit 0.
                    if ((data & xbit) != 0) CRC ^= Polynomial;
                    xbit >>= 1;
                }
            }
            return CRC;
        }

        /// <summary>
        /// Stops the timer whenever the form closes, by any route and not only through the Exit
        /// button.
        /// </summary>
        private void FormUpgrateMcu_FormClosed(object sender, FormClosedEventArgs e)
        {
            myTimer.Stop();
        }

        /// <summary>
        /// Caps at Maximum, because setting Value above it throws ArgumentOutOfRangeException.
        /// Several stages call this on every tick and can use up more steps than the bar's
        /// estimate.
        /// </summary>
        private void ProgressIncrease()
        {
            if (progressBar1.Value < progressBar1.Maximum)
            {
                progressBar1.Value++;
            }
        }
    }
}

/*
 * Main window lifecycle for the DP12 PC editor. Load sizes the form to the work area and picks a
 * scale ratio, loads the language table and config file name, then builds the MP6X or Flux view.
 * Shown opens the USB interface and connects its callbacks. USB open and close events, DSP
 * run-status polls and the File menu commands then act on the shared *SetData working sets, the
 * *SaveData copies and CurrentCfgFile. Closing or restoring factory settings first offers to save
 * a changed config, and then shuts down or resets the device in a fixed order.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using CydeVik;

namespace DP12_PC
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Save-parameter worker thread and its exit flag; the form only stops it here, through
        /// ExitSaveParamThread during FormClosing.
        /// </summary>
        private Thread tSaveThread = null;
        private bool bExitSaveThread = false;
        private Panel picFlux_Mix_SourceHighLow = null;
        private Panel picFlux_Mix_SourceOthers = null;
        private ButtonM[] button_Flux_Mix_Source = new ButtonM[3];
        private ButtonM[] button_Flux_Mix_Channel_LeftRight = new ButtonM[2];
        private Label[] lb_flux_outputCh = new Label[8];
        private GroupBoxWithBox gp_Flux_MixHighAndLow = null;
        /// <summary>
        /// Flux high/low mix cells; the 8 by 16 size matches the 8 output-channel labels and the 16
        /// high/low input labels.
        /// </summary>
        private TextBoxFluxMixPerCent[,] textBoxFluxHighLowMix = new TextBoxFluxMixPerCent[8, 16];
        private Label[] lb_flux_mix_highlow_input = new Label[16];
        private Label[,] lb_flux_percent = new Label[8, 16];
        private GroupBoxWithBox[] gp_Flux_MixOther = new GroupBoxWithBox[4];
        /// <summary>
        /// Flux aux/optical/BT mix cells, indexed by one of 4 source groups, 8 outputs and 2 sides,
        /// the same shape as lb_flux_other_percent.
        /// </summary>
        private TextBoxFluxMixPerCent[, ,] textBoxFluxAuxOptBtMix = new TextBoxFluxMixPerCent[4, 8, 2];
        private Label[, ,] lb_flux_other_percent = new Label[4, 8, 2];
        private ButtonM[] button_Flux_MixAuxOptBtSelect = new ButtonM[4];
        /// <summary>
        /// Set while the write-to-DSP question is open in OpenConfigFileToolStripMenuItem_Click, so
        /// a second open request cannot stack another question on top of it.
        /// </summary>
        private bool bWriteDspAskShowing = false;
        private PictureBox pictureBox_logo = new PictureBox();
        private ButtonM button_FileMenu = new ButtonM();
        private UsbStatus usbShow = new UsbStatus();
        private Label lb_soft_version = new Label();
        /// <summary>
        /// Created in Form1_Shown, not here, so it is null during Form1_Load and before the first
        /// Shown event.
        /// </summary>
        public UsbInterface usbIntr = null;
        /// <summary>
        /// Working parameter sets edited by the UI. ReFreshDspRunStatus overwrites some of their
        /// fields with values the device reports.
        /// </summary>
        private MP6X_SetData mMP6XSetData = new MP6X_SetData();
        private DP12_SetData mDP12SetData = new DP12_SetData();
        private Flux_SetData mFluxSetData = new Flux_SetData();
        /// <summary>
        /// Saved copies kept beside the working sets; FuncCopyCurrentCfgToSaveParam is called after
        /// each save or load of a config file.
        /// </summary>
        private DP12_SetData mSaveData = new DP12_SetData();
        private MP6X_SetData mMp6xSaveData = new MP6X_SetData();
        private Flux_SetData mFluxSaveData = new Flux_SetData();
        private DifferentUiSet mDifferentUi = new DifferentUiSet();
        /// <summary>
        /// Replaced in Form1_Load by the name held in mDifferentUi.
        /// </summary>
        private string DefaultSoftName = "AP12              ";
        private string DefaultCfgFile = "Default.idsp";
        /// <summary>
        /// Compared with DefaultCfgFile by exact string equality. While the two are equal, Save
        /// asks for a new file name and the save on exit writes nothing.
        /// </summary>
        private string CurrentCfgFile = "Default.idsp";
        /// <summary>
        /// True only while the MCU upgrade dialog is open; it makes ReFreshUsbStatus show the
        /// upgrade connection state instead of reading the DSP.
        /// </summary>
        private bool bUpgrate = false;
        /// <summary>
        /// Becomes true at the end of Form1_Shown and false at the end of Form1_FormClosing.
        /// </summary>
        private bool bWindowOpen = false;
        private Panel picFlux_MainPannel = null;
        private Panel picFlux_MixPannel = null;
        private ButtonM button_flux_presets = new ButtonM();
        private ButtonM button_flux_reset = new ButtonM();
        private ButtonM button_flux_main_mix = new ButtonM();
        private ButtonM button_flux_frequencyChart = new ButtonM();
        private ButtonM[] button_flux_1_8_9_16 = new ButtonM[2];
        private ButtonM[] button_flux_channel = new ButtonM[4];
        private ButtonM[] button_flux_leftRightSub = new ButtonM[4];
        private int flux_LeftRightBothIndex = 0;
        private ComboBoxNew[,] cbFluxFreqType = new ComboBoxNew[4, 2];
        private ComboBoxContextMenuStrip contextMenuStripFluxFilterType = new ComboBoxContextMenuStrip();
        private Point[,] locFluxFilter = new Point[4, 2];
        private ComboBoxNew[,] cbFluxFreqSlope = new ComboBoxNew[4, 2];
        private ComboBoxContextMenuStrip contextMenuStripFluxSlope = new ComboBoxContextMenuStrip();
        private Point[,] locFluxSlope = new Point[4, 2];
        private TextBoxMp6xEqFreq[,] textBoxFluxFreq = new TextBoxMp6xEqFreq[4, 2];
        private TextBoxFluxGainLevel[,] textBoxFluxGain = new TextBoxFluxGainLevel[4, 2];
        private TextBoxMp6xEqQ[,] textboxFluxQ = new TextBoxMp6xEqQ[4, 2];
        private TrackBarFlux[,] trackBarFluxEq = new TrackBarFlux[2, DP12_Param.DP12_EqNumPerGroup];
        private ButtonM[] button_flux_EqSet = new ButtonM[DP12_Param.DP12_EqNumPerGroup];
        private Label[,] lb_Flux_EqGain = new Label[2, DP12_Param.DP12_EqNumPerGroup];
        private Label[,] lb_Flux_EqFreq = new Label[2, DP12_Param.DP12_EqNumPerGroup];
        private ButtonM[,] button_Flux_EqGainAddSub = new ButtonM[DP12_Param.DP12_EqNumPerGroup, 2];
        private int indexFocusTrackBarFluxEq = 0;
        private Label[] lb_Flux_GainAnd180Channel = new Label[8];
        private ButtonM[] button_flux_GainAnd180Link = new ButtonM[8];
        private TextBoxFluxGainLevel[] textBoxFluxOutLevel = new TextBoxFluxGainLevel[8];
        private ButtonM[,] button_flux_GainAnd180GainAddSub = new ButtonM[8, 2];
        private PictureBox[] pic_flux_GainAnd180ChannelBar = new PictureBox[8];
        private TextBoxFluxRevert180[] textBoxFluxRevert180 = new TextBoxFluxRevert180[8];
        private ButtonM[,] button_flux_GainAnd180RevertAddSub = new ButtonM[8, 2];
        private ButtonM[] button_flux_GainAnd180ChannelMute = new ButtonM[8];
        private Label[] lb_Flux_DelayChannel = new Label[8];
        private ButtonM[] button_flux_DelayEnable = new ButtonM[8];
        private TextBoxMp6xDelay[] textboxFluxDelay = new TextBoxMp6xDelay[8];
        private ButtonM[,] button_fluxDelayAddSub = new ButtonM[8, 2];
        private ButtonM[] button_fluxDelayUnitChange = new ButtonM[2];
        private ComboBoxContextMenuStrip FluxContextMenuStripSelectMem = new ComboBoxContextMenuStrip();
        private ToolStripDropDownMenu FluxContextMenuStripCopyTo = null;
        private Point FluxLocCopyTo = default(Point);
        private Label lb_Flux_MainVolume = null;
        private TrackBarFlux trackFluxBarMainVolume = null;
        private TextBoxMp6xMainVolume textBoxFluxMainVolumePercent = null;
        private Label[] lb_mp6x_EqView_OutputCh = new Label[17];
        private ButtonM[] button_mp6x_EqView_Ch = new ButtonM[17];
        private PictureBox[] pbMp6x_EqView_Ch = new PictureBox[17];
        private SpectrumMulCh specWithMulCh = null;
        private ButtonM[] button_mp6x_EqView_EachOrSum = new ButtonM[2];
        private Label[] lb_mp6x_EqView_FreqGainShow = new Label[2];
        private Panel picMP6X_Mix_HighLow = null;
        private Panel picMP6X_Mix_AuxOptBt = null;
        private ButtonM[] button_mp6x_mixSource = new ButtonM[3];
        private Label[] lb_mp6x_lowhigh_inputCh = new Label[16];
        private Label[,] lb_mp6x_auxOptBt_inputCh = new Label[4, 2];
        private Label[] lb_mp6x_outputCh = new Label[8];
        private ButtonM[] button_mp6x_mixLeftRight = new ButtonM[2];
        private TextBoxMp6xMix[,] textBoxMp6xHighLowMix = new TextBoxMp6xMix[8, 16];
        private PictureBox picMp6xMixHiLowHorLine = new PictureBox();
        private PictureBox[] picMp6xMixHiLowVerLine = new PictureBox[16];
        private TextBoxMp6xMix[, ,] textBoxMp6xAuxOptBtMix = new TextBoxMp6xMix[4, 8, 2];
        private ButtonM[] button_mp6x_mixAuxOptBtSelect = new ButtonM[4];
        private Panel picMP6X_MainPannel = null;
        private Panel picMP6X_InputPannel = null;
        private Panel picMP6X_EqViewPannel = null;
        private ButtonM[] button_mp6x_main_switch = new ButtonM[4];
        private Label[] lb_mp6x_inputSum = new Label[8];
        private ToolTip[] tt_mp6x_inputSumToolTip = new ToolTip[8];
        private TextBoxMp6xEqFreq[] textBoxFreqLow = new TextBoxMp6xEqFreq[8];
        private TextBoxMp6xEqFreq[] textBoxFreqHigh = new TextBoxMp6xEqFreq[8];
        private ButtonM[,] button_mp6x_freqAddSub = new ButtonM[8, 4];
        private ComboBoxNew[,] cbFreqType = new ComboBoxNew[8, 2];
        private ComboBoxNew[,] cbFreqOrder = new ComboBoxNew[8, 2];
        private TextBoxFluxGainLevel[] textBoxOutLevel = new TextBoxFluxGainLevel[8];
        private PathVolume[] pvOutVolume = new PathVolume[8];
        private ButtonM[,] button_mp6x_outAddSub = new ButtonM[8, 2];
        private TextBoxMp6xDelay[] textBoxDelay = new TextBoxMp6xDelay[8];
        private ButtonM[,] button_mp6x_delayAddSub = new ButtonM[8, 2];
        private ButtonM button_mp6x_delayByPass = new ButtonM();
        private ButtonM[] button_mp6x_delayGroup = new ButtonM[8];
        private ButtonM[] button_mp6x_180Revert = new ButtonM[8];
        private LineBarValue[] lbvVolume = new LineBarValue[8];
        private LineBarValue[] lbvPassBand = new LineBarValue[8];
        private LineBarValue[] lbvDelay = new LineBarValue[8];
        private GroupLink[] glPair = new GroupLink[4];
        private ButtonM[] button_mp6x_output = new ButtonM[8];
        private ButtonM[] button_mp6x_outputMute = new ButtonM[8];
        private ButtonM[] button_mp6x_outputGroup = new ButtonM[16];
        private Label[] lb_mp6x_outputGroup = new Label[16];
        private ButtonM[] button_mp6x_source = new ButtonM[6];
        private ButtonM[] button_mp6x_sourceHook = new ButtonM[6];
        private ButtonM[] button_mp6x_memory = new ButtonM[4];
        private ButtonM[] button_mp6x_memoryHook = new ButtonM[4];
        private ComboBoxNew cbCopyMemTo = new ComboBoxNew();
        private ButtonM[] button_mp6x_EqButton = new ButtonM[5];
        private TextBoxMp6xEqFreq textboxEqFreq = new TextBoxMp6xEqFreq();
        private TextBoxFluxGainLevel textboxEqGain = new TextBoxFluxGainLevel();
        private TextBoxMp6xEqQ textboxEqQ = new TextBoxMp6xEqQ();
        private TextBoxMp6xVolume textboxVolume = new TextBoxMp6xVolume();
        private TextBoxMp6xMainVolume textboxMainVolume = new TextBoxMp6xMainVolume();
        private TextBoxMp6xGroupVolume textboxGroupVolume = new TextBoxMp6xGroupVolume();
        private TrackBarMp6xVolume trackBarMp6xVolGroup = new TrackBarMp6xVolume();
        private TrackBarMp6xVolume trackBarMp6xVolAll = new TrackBarMp6xVolume();
        private ButtonM button_mp6x_mute = new ButtonM();
        private Label lb_FirmwareVersion = new Label();
        private Label[] lb_mp6x_TopLable = new Label[6];
        private Label[] lb_mp6xbottom = new Label[4];
        private SpectrumWithTune specWithTune = new SpectrumWithTune();
        private PicPathSelect[] picMp6xSelectPath = new PicPathSelect[8];
        private System.Windows.Forms.Timer refreshVolumeTimer = new System.Windows.Forms.Timer();
        private ComboBoxContextMenuStrip contextMenuStripFilterType = new ComboBoxContextMenuStrip();
        private ComboBoxContextMenuStrip contextMenuStripFilterOrder = new ComboBoxContextMenuStrip();
        private ComboBoxContextMenuStrip contextMenuStripCopyTo = new ComboBoxContextMenuStrip();
        private Point[,] locFilterType = new Point[8, 2];
        private Point[,] locOrder = new Point[8, 2];
        private Point locCopyTo = default(Point);
        /// <summary>
        /// Buffers that the DSP read fills. ReFreshDspRunStatus resets the DP12 and MP6X ones
        /// before each request, so fields the device does not return keep their reset values.
        /// </summary>
        private DP12_SetData mDP12ReadFromDsp = new DP12_SetData();
        private MP6X_SetData mMp6xReadFromDsp = new MP6X_SetData();
        private Flux_SetData mFluxReadFromDsp = new Flux_SetData();
        public StructProductDetail mProductDetailGot = default(StructProductDetail);
        private Form_Progressing processingDialog = new Form_Progressing();
        private int bmReadDspConfigProductIdErrorCount = 0;
        /// <summary>
        /// Localized strings for "Form1", loaded in Form1_Load. Every message box in this file
        /// looks up its text here, so it must be loaded before any of them is shown.
        /// </summary>
        private Hashtable tableLang = null;
        /// <summary>
        /// Whole-UI scale factor. It stays 1.0 unless the work area is larger than the form in both
        /// directions.
        /// </summary>
        private double screenRatio = 1.0;
        private ArrayList mNormalSize = new ArrayList();
        private FormWindowState mPreFormState = FormWindowState.Normal;
        /// <summary>
        /// Offsets that center the scaled form in the work area; Form1_Load computes them, and they
        /// stay 0 when no scaling applies.
        /// </summary>
        private int mMaxLeftShift = 0;
        private int mMaxTopShift = 0;
        private bool bMakeAdminStripMenuVisable = false;
        private IContainer components = null;

        public Form1()
        {
            // Set before InitializeComponent so that the designer code runs with center-screen
            // placement already chosen.
            StartPosition = FormStartPosition.CenterScreen;
            InitializeComponent();
        }

        private void DoSplash()
        {
            // Shown modeless and brought to the front; nothing here closes it, so its owner must
            // close it.
            SplashScreen splash = new SplashScreen();
            splash.Show();
            splash.BringToFront();
        }

        //*******************************************************************************/
        //* Function :  Form Load
        //* 关系到界面显示在不同比例下缩放存在截断现象。
        //********************************************************************************/
        private void Form1_Load(object sender, EventArgs e)
        {
            // 一些用户反应软件启动闪烁，这是因为UserPaint这个控件为TRUE, 软件的GDI绘图在{this}窗口的子控件上，
            // 但是在GDI函数中的位置却依然上在{this}窗口上。因为用户控件容器是通过框架预画的背景来显示的（用户看到的界面就是预画图），
            // 这个是一个bitmap图，因而不管窗体的缩放如何变化，软件界面都不会变化，从而会出现软件刚启动闪烁现象，很快就恢复正常。
            DoubleBuffered = true;
            // Each SetStyle call only turns the listed flags on, so the repeated calls add up to
            // UserPaint, ResizeRedraw, AllPaintingInWmPaint and both double-buffer styles, plus
            // Selectable and SupportsTransparentBackColor.
            SetStyle(ControlStyles.UserPaint, true);
            base.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor |
                            ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);  //双缓冲
            SetStyle(ControlStyles.DoubleBuffer, true); //双缓冲

            // 自身软件参数初始化
            FuncInitPublicParam();

            // Adds the frame thickness (outer size minus client size) to the fixed work size, so
            // that the client area, not the whole window, gets exactly DP12_Param.WorkSizeWidth by
            // WorkSizeHeight.
            Size tempClientSize = ClientSize;
            Size tempSize = Size;
            Size = new Size(DP12_Param.WorkSizeWidth + (tempSize.Width - tempClientSize.Width), 
                DP12_Param.WorkSizeHeight + (tempSize.Height - tempClientSize.Height));
            // Despite its name, nChromeWidth holds the height of the title bar and borders;
            // nChromeHeight is a fixed extra 6 pixels taken off the vertical ratio's divisor.
            int nChromeHeight = 6;
            int nChromeWidth = Height - ClientRectangle.Height;
            // Example: a 1920x1040 work area, a 1000x700 form and a chrome height of 39 give H =
            // 1920/1000 = 1.92 and V = (1040-39)/(700-39-6) = 1001/655 ≈ 1.528.
            Rectangle screenLocationRect = Screen.GetWorkingArea(this);
            double tempHRatio = (double)screenLocationRect.Width / Size.Width;
            double tempVRatio =
                (double)(screenLocationRect.Height - nChromeWidth) / 
                    (Size.Height - nChromeWidth - nChromeHeight);
            // 适应屏幕放大整体界面UI（按照文字显示分辨率作为缩放比）
            if (tempHRatio > 1.0 && tempVRatio > 1.0)
            {
                // The smaller ratio wins so the scaled form fits both ways. In the example
                // screenRatio ≈ 1.528, and the left shift is (1920-(int)(1000*1.528))/2 =
                // (1920-1528)/2 = 196.
                if (tempHRatio < tempVRatio)
                    screenRatio = tempHRatio;
                else
                    screenRatio = tempVRatio;

                mMaxLeftShift = (screenLocationRect.Width - (int)(Size.Width * screenRatio)) / 2;
                mMaxTopShift =
                    (screenLocationRect.Height - nChromeWidth - (int)((Size.Height - nChromeWidth) * screenRatio)) / 2;
                // In the example the top shift is (1001-(int)(661*1.528))/2 = (1001-1010)/2 = -4
                // after integer division, so it is clamped to 0. The horizontal shift has no such
                // clamp.
                if (mMaxTopShift < 0)
                    mMaxTopShift = 0;
            }

            // The stored language must be read before the resource table is loaded, and the table
            // before the menu labels and the platform view use it.
            MulLanguage.GetLanguageStored();
            tableLang = MulLanguage.ReadResource("Form1");
            SetToolStripLanguageSelected();
            DefaultSoftName = mDifferentUi.mDefaultSoftName;
            // At startup CurrentCfgFile still holds the default name, so the default config path
            // is set before the platform view is built.
            ChangeReadConfigFileNameAndPath(CurrentCfgFile);

            //显示操作界面
            if (Plat.CurPlat == Plat.PlatType.Plat_MP6X)
                MP6X_FormShown();
            else if (Plat.CurPlat == Plat.PlatType.Plat_Flux)
            {
                Flux_FormShown();
            }
        }
        /// <summary>
        /// Shown runs after Load, so USB setup starts only once the window and its language table
        /// exist.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            this.Visible = true;

            // 初始化库
            usbIntr = new UsbInterface();
            usbIntr.InitUsbInterface();
            
            // The callbacks and the static back-reference UsbInterface.frm are assigned before the
            // first CheckUsbStatus, so the form is already connected when that check runs.
            refUsbStatus = new RefreshUsbStatus(this.ReFreshUsbStatus);
            refDspRunStatus = new RefreshDspRunStatus(this.ReFreshDspRunStatus);
            getUsbDspCmdData = new GetUsbDspCmd(this.Func_GetUsbDspCmdData);
            UsbInterface.frm = this;

            usbIntr.CheckUsbStatus();

            if (Plat.CurPlat == Plat.PlatType.Plat_MP6X)
            {
                FuncSetToolStripMenuShow();
            }
            else if (Plat.CurPlat == Plat.PlatType.Plat_Flux)
            {
                languageToolStripMenuItem.Visible = false;
            }

            // These two menu items are hidden on every platform, after the platform-specific menu
            // setup above.
            bWindowOpen = true;

            openCloseToolStripMenuItem.Visible = false;
            readConfigFromDSPToolStripMenuItem.Visible = false;
        }
        protected override void WndProc(ref Message m)
        {
            // Restore and maximize system commands hide the form before the base handler resizes
            // it. OnPaint makes it visible again on the next paint. Minimize passes through with
            // no extra step.
            if (m.Msg == WM_SYSCOMMAND)
            {
                if (m.WParam.ToInt32() == SC_MINIMIZE) // SC_MINIMIZE
                {
                }
                else if (SC_RESTORE == m.WParam.ToInt32())
                {
                    this.Visible = false;
                }
                else if (SC_MAXIMIZE == m.WParam.ToInt32())
                    this.Visible = false;
            }

            // Always reached, so each system command, including the ones that hide the form, is
            // still carried out by the base handler.
            base.WndProc(ref m);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // Sets the form visible again after any hide done in WndProc.
            base.OnPaint(e);
            this.Visible = true;
        }
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // An edited config asks Yes/No/Cancel. If only the run status changed, it saves to the
            // current file with no prompt, which writes nothing while the default file is current.
            if (FuncConfigIfChanged())
            {
                DialogResult result =
                    MessageBox.Show(tableLang["msg_configchange_saveornot"].ToString(), tableLang["msg_save_notify"].ToString(),
                                                 MessageBoxButtons.YesNoCancel);
                if (DialogResult.Yes == result)
                    FuncConfigFileExistAndSaveFile();
                else if (DialogResult.Cancel == result)
                {
                    // Cancel returns before the shutdown steps below, so the USB interface, save
                    // thread and timer stay active and the form stays open.
                    e.Cancel = true;
                    return;
                }
            }
            else if (FuncRunStatusIfChanged())
            {
                FuncSaveToExistCfgFile();
            }

            // Order matters: the device command goes out while the interface is still open, then
            // the save thread is stopped, then USB is closed and the volume timer is stopped.
            DspSendConfigCmd(0x03, 0x02, 0x00, 0x00, new byte[] { 0xFF });
            ExitSaveParamThread();
            usbIntr.CloseUsbInterface();
            refreshVolumeTimer.Enabled = false;
            bWindowOpen = false;
        }

        private void FuncConfigFileExistAndSaveFile()
        {
            // A Save on the default file name becomes Save As. Any other name is rewritten in
            // place after the working data is copied into the save parameters.
            if (CurrentCfgFile.Equals(DefaultCfgFile))//如果是默认默认模式的配置文件，那么一定不会存在，故另存为另一个文件
            {
                FuncSelectFileAndSaveConfig();
            }
            else
            {
                FuncCopyCurrentCfgToSaveParam();
                WriteDp12XmlFile();
            }
        }

        //退出时保存配置参数
        private void FuncSaveToExistCfgFile()
        {
            if (CurrentCfgFile.Equals(DefaultCfgFile))//如果是默认默认模式的配置文件，那么一定不会存在，不保存
            {
            }
            else
            {
                // Same rewrite as the in-place branch of FuncConfigFileExistAndSaveFile, but with
                // no Save As dialog when the default file is current.
                FuncCopyCurrentCfgToSaveParam();
                WriteDp12XmlFile();
            }
        }
        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
        }
        private void FuncWaitToReadDSP()
        {
            // Does nothing when USB is not open. Otherwise it sends an upgrade sub-command and
            // then reads from the MCU through the status bar routine.
            if (!usbIntr.CheckUsbOpened())
                return;

            McuUpgradeSubCmd(0x05, 0x00, 0x00);

            ReadFromMcuUseUsbStatusBar();
        }
        //*******************************************************************************/
        //* 功能： 简单的关闭可能存在的消息框提示。
        //* 
        //********************************************************************************/
        private void FuncCloseUsbMessageBox()
        {
            // Passes the same localized message and caption strings used by the save and write-DSP
            // prompts in this file, so those prompts can be dismissed when the USB state changes.
            KillPostedMessageBox(tableLang["msg_write_dsp_notify"].ToString());
            KillPostedMessageBox(tableLang["msg_write_dsp_ask"].ToString());
            KillPostedMessageBox(tableLang["msg_configchange_saveornot"].ToString());
        }
        public void ReFreshUsbStatus(Boolean hasOpen)
        {
            if (hasOpen)//打开
            {
                // During an MCU upgrade, a reconnect shows the upgrade state and sends a different
                // sub-command instead of reading the DSP configuration.
                if (bUpgrate)
                {
                    usbShow.UsbStatusValue = CydeVik.UsbStatus.Enum_UsbStatus.USB_UpgradeConnect;
                    McuUpgradeSubCmd(0x06, 0x00, 0x00);
                }
                else
                {
                    FuncWaitToReadDSP();
                }
                FuncCloseUsbMessageBox();
            }
            else//关闭
            {
                // On disconnect, the hardware name and the controls are reset. MP6X disables items
                // and grays the path volumes, while Flux sets the 8/16 path base to 0 before
                // redrawing its main and mix views.
                FuncUsbClosedAndShow();
                FuncSetHardWareName();
                if (Plat.CurPlat == Plat.PlatType.Plat_MP6X)
                {
                    Func_SetItemEnableOrDisable();
                    FUnc_SetPathVolumeGray();
                }
                else if (Plat.CurPlat == Plat.PlatType.Plat_Flux)
                {
                    mMP6XSetData.mPath8And16Base = 0;
                    Flux_FormMainRefresh();
                    Flux_Mix_All_Refresh();
                }
                FuncCloseUsbMessageBox();
            }
        }
        public void ReFreshDspRunStatus()
        {
            // Both read buffers are cleared before waiting for the reply, so values from an
            // earlier poll cannot count as device changes.
            mDP12ReadFromDsp.Reset();
            mMp6xReadFromDsp.Reset();
            // Device values win: each of the four DP12 fields and each of the four group volumes
            // that differs is copied into the working set. The view is redrawn once, and only if
            // at least one differed.
            if (WaitDspSendBackCmd(0x02))
            {
                bool bNeedRefreshView = false;
                if (mDP12ReadFromDsp.mMainMute != mDP12SetData.mMainMute)
                {
                    mDP12SetData.mMainMute = mDP12ReadFromDsp.mMainMute;
                    bNeedRefreshView = true;
                }
                if (mDP12ReadFromDsp.mInputSource != mDP12SetData.mInputSource)
                {
                    mDP12SetData.mInputSource = mDP12ReadFromDsp.mInputSource;
                    bNeedRefreshView = true;
                }
                if (mDP12ReadFromDsp.mMemory != mDP12SetData.mMemory)
                {
                    mDP12SetData.mMemory = mDP12ReadFromDsp.mMemory;
                    bNeedRefreshView = true;
                }
                if (mDP12ReadFromDsp.mMainVolume != mDP12SetData.mMainVolume)
                {
                    mDP12SetData.mMainVolume = mDP12ReadFromDsp.mMainVolume;
                    bNeedRefreshView = true;
                }

                for (int i = 0; i < 4; i++)
                {
                    if (mMp6xReadFromDsp.mGroupVolume[i] != mMP6XSetData.mGroupVolume[i])
                    {
                        mMP6XSetData.mGroupVolume[i] = mMp6xReadFromDsp.mGroupVolume[i];
                        bNeedRefreshView = true;
                    }
                }

                if (bNeedRefreshView)
                    MP6X_RefreshForm();
            }
        }
        private void Button_FileMenu_Click(Object sender, EventArgs e)
        {
            ButtonM bt = (ButtonM)sender;
            contextMenuStripMain.ShowCheckMargin = false;
            // Opens the main menu just below the button's lower-left corner, at (0, button
            // height).
            contextMenuStripMain.Show(bt, new Point(0, bt.Height));
        }
        //*******************************************************************************/
        //* 功能： 复原出厂设置
        //* 
        //********************************************************************************/
        private bool FuncReFactory()
        {
            // Answering No aborts and returns false, before any save prompt or reset.
            if (DialogResult.No == MessageBox.Show(tableLang["msg_refactory_yes"].ToString(), tableLang["msg_notify"].ToString(), MessageBoxButtons.YesNo))//详细询问
                return false;

            if (FuncConfigIfChanged())
            {
                DialogResult result =
                    MessageBox.Show(tableLang["msg_configchange_saveornot"].ToString(), tableLang["msg_save_notify"].ToString(),
                                                 MessageBoxButtons.YesNoCancel);
                // Only Yes saves. No and Cancel both go on with the reset, unlike FormClosing,
                // where Cancel stops the action.
                if (DialogResult.Yes == result)
                    FuncConfigFileExistAndSaveFile();
            }
            else if (FuncRunStatusIfChanged())
            {
                FuncSaveToExistCfgFile();
            }


            // Switches to the default file name before the XML data is reset, so later saves of
            // the reset state go through Save As.
            Func_SetConfigFileName(DefaultCfgFile);
            RefactoryXmlData();
            if (usbIntr.CheckUsbOpened())
            {
                // The wait form is modal and gets this form as parentFrm, so the steps after it
                // run only once that dialog closes.
                DspSendConfigCmd(0x01, 0x02, 0x03, 0x04, new byte[] { 0xFF });
                {
                    Form_RestoreFatory formWait = new Form_RestoreFatory();
                    formWait.parentFrm = this;
                    formWait.StartPosition = FormStartPosition.CenterScreen;
                    formWait.ShowDialog();
                }
            }
            MessageBox.Show(tableLang["msg_refactory_en"].ToString());
            // The flag is set only for the re-read of the DSP and cleared right after it.
            mDP12SetData.mbNotCheckParamSave = true;
            FuncWaitToReadDSP();
            mDP12SetData.mbNotCheckParamSave = false;
            return true;
        }
        private void RestoreFatorySettingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FuncReFactory();
        }
        private void ReadConfigFromDSPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FuncWaitToReadDSP();
        }
        private void SaveConfigFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
             FuncConfigFileExistAndSaveFile();
        }
        private void FuncSelectFileAndSaveConfig()//另存为
        {
            SaveFileDialog doSave = new SaveFileDialog();
            doSave.Filter = "Dsp Config File|*.idsp";
            doSave.AddExtension = true;
            doSave.DefaultExt = "idsp";
            string cfgOldFileName = "";
            // When the dialog is cancelled, the dialog is disposed and the method returns early.
            if (doSave.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The working data is copied into the save parameters before the chosen name is
                // handed to ChangeParamSaveFileName.
                FuncCopyCurrentCfgToSaveParam();
                cfgOldFileName = doSave.FileName;
                ChangeParamSaveFileName(cfgOldFileName);
            }
            else
            {
                doSave.Dispose();
                return;
            }

            doSave.Dispose();

        }
        private void OpenConfigFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //如果当前文件参数有改变询问是否当前配置保存参数
            if (FuncConfigIfChanged())//如有改变就提示保存
            {
                // Only a Yes/No prompt here, so declining the save still goes on to the file
                // dialog.
                if (DialogResult.Yes == MessageBox.Show(tableLang["msg_configchange_saveornot"].ToString(), tableLang["msg_save_notify"].ToString(), MessageBoxButtons.YesNo))
                    FuncConfigFileExistAndSaveFile();
            }
            OpenFileDialog doOpen = new OpenFileDialog();
            doOpen.Filter = "Dsp Config File|*.idsp";
            if (doOpen.ShowDialog() == System.Windows.Forms.DialogResult.OK) //上传配置文件
            {
                if (usbIntr.CheckUsbOpened())//如果已经打开，则直接写DSP配置
                {
                    // Returns at once if a write question is already open.
                    if (bWriteDspAskShowing)
                        return;
                    bWriteDspAskShowing = true;
                    if (DialogResult.No == MessageBox.Show(tableLang["msg_write_dsp_ask"].ToString(), tableLang["msg_write_dsp_notify"].ToString(), MessageBoxButtons.YesNo))
                    {
                        // Declining the write clears the guard and leaves without loading the
                        // file.
                        bWriteDspAskShowing = false;
                        doOpen.Dispose();
                        return;
                    }
                    bWriteDspAskShowing = false;
                    doOpen.Dispose();
                    // The USB state is checked again after the question, since the connection can
                    // change while the dialog is open; if it is now closed, the file is not
                    // loaded.
                    if(!usbIntr.CheckUsbOpened())
                        return;
                }

                // With USB closed at the start, this point is reached with no question asked. The
                // file is loaded, the UI is updated, the full DSP write runs through the progress
                // dialog, and the save copy is refreshed.
                ChangeReadConfigFileNameAndPath(doOpen.FileName);
                ChangeCurrentUiStatus();
                FuncDoThingWithProcessing(ProcessID.ProcessID_WriteTotalDsp);
                FuncCopyCurrentCfgToSaveParam();
            }
            doOpen.Dispose();
        }
        private void OpenCloseSelfMuteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu check mark is the source of truth: it is flipped first, then stored in
            // mbAutoMute and sent as 1 or 0 in the command's second byte.
            openCloseToolStripMenuItem.Checked = !openCloseToolStripMenuItem.Checked;
            mDP12SetData.mbAutoMute = openCloseToolStripMenuItem.Checked;
            DspSendConfigCmd(0x02, (byte)(mDP12SetData.mbAutoMute ? 1 : 0),
                                    0xAE, 0x55, new byte[] { 0xFF });
        }
        private void UpgrateMcuToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // bUpgrate stays true for the whole modal upgrade dialog, so USB events during the
            // upgrade take the upgrade branch of ReFreshUsbStatus.
            bUpgrate = true;
            FormUpgrateMcu mcuUpgrate = new FormUpgrateMcu();
            mcuUpgrate.parentFrm = this;
            mcuUpgrate.StartPosition = FormStartPosition.CenterScreen;
            mcuUpgrate.ShowDialog();
            // After the dialog closes, the hardware name is refreshed and the flag is cleared
            // before the DSP is read, so that read takes the normal path.
            FuncSetHardWareName();
            bUpgrate = false;
            FuncWaitToReadDSP();
        }

    }
}

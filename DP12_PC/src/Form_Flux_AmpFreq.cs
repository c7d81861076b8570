/*
 * Two borderless-style dialogs derived from Form_FluxBackDlg. The first is a multi-channel
 * response view: CreateNewItem lays out 16 channel labels, toggle buttons and colour strips,
 * creates one SpectrumMulCh plot and empty data buffers, the parent then copies in an output set
 * and 8 HLPS filters per channel, and MP6X_EqView_RefreshEachCh draws one curve for each selected
 * channel. The second edits one EQ band: two gain boxes, a Q box and a frequency box each have
 * plus/minus buttons driven by long-press events, two shared buttons nudge both gains together,
 * and OK/Reset close the dialog or restore defaults. On the first form, CreateNewItem must run
 * before the copy, selection or refresh methods, because they index arrays whose elements are only
 * created there.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CydeVik;
using LibUsbDotNet;
using LibUsbDotNet.Main;


namespace DP12_PC
{
    /// <summary>
    /// Shows up to 16 channel curves at once; which ones are drawn is decided only by each channel
    /// button's selected flag.
    /// </summary>
    public class Form_Flux_AmpFreq : Form_FluxBackDlg
    {

        #region 路坐标
        /// <summary>
        /// Grid origin and spacing for the channel widgets; channels go two per column, so column =
        /// chIndex / 2 and row = chIndex % 2.
        /// </summary>
        private int startPathX = 80;
        private int startPathY = 45;
        private int mPathXInter = 110;
        private int mPathYInter = 30;
        private int buttonXShift = 44;          //与起始坐标的X偏移量
        private int picColorYShift = 18;        //与起始坐标的Y偏移量
        #endregion

        #region 定义button与label
        //path控件
        public ButtonM[] button_Path = new ButtonM[16];
        /// <summary>
        /// All 16 slots stay null until CreateNewItem fills them.
        /// </summary>
        private Label[] lb_Path = new Label[16];
        private PictureBox[] picPathColor = new PictureBox[16];
        //频曲
        private SpectrumMulCh specWithMulCh = null;
        #endregion

        #region 需要机器输入的频曲和Flux系数

        /// <summary>
        /// Per-channel copies of the parent's data: one output set (EQ bands and gain) and 8 HLPS
        /// filters per channel. They are allocated once and then overwritten in place by the copy
        /// methods.
        /// </summary>
        private DP12_OutputSet[] mGotOutputSet = new DP12_OutputSet[16];
        private HLPS[,] mGotFluxHLPS = new HLPS[16, 8];

        /// <summary>
        /// Scratch row handed to CalcAllChCurve. During refresh its slots are pointed at one row of
        /// mGotFluxHLPS, so after a refresh they are the same objects, not copies.
        /// </summary>
        private HLPS[] mDrawFluxHLPS = new HLPS[8];
        #endregion
        #region
        private IContainer components = null;
        #endregion

        /// <summary>
        /// Only sets form styles; no channel controls or buffers exist until CreateNewItem is
        /// called.
        /// </summary>
        public Form_Flux_AmpFreq()
        {
            InitializeComponent();
            this.DoubleBuffered = true;             //控件是否应该以双缓冲方式绘制。--官方说：这是绘制的关键
            this.SetStyle(ControlStyles.UserPaint, true);//--官方说：如果应该(不是应该怎样)自行绘制而非通过操作系统绘制控件应用程序将为true，否则为false。建议这样子设置为true.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw |ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw |ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);

        }


        /// <summary>
        /// Calling this a second time adds another 16 labels, buttons and strips to Controls and
        /// replaces the array references, while the plot itself is reused and the data buffers are
        /// recreated empty.
        /// </summary>
        public void CreateNewItem()
        {
            //新建16个Path
            for (int chIndex = 0; chIndex < 16; chIndex++)
            {
                //新建Path标签
                lb_Path[chIndex] = new Label();
                lb_Path[chIndex].BackColor = System.Drawing.Color.Transparent;
                lb_Path[chIndex].Font = new System.Drawing.Font(this.Font.FontFamily, 9f, this.Font.Style);
                lb_Path[chIndex].Size = new System.Drawing.Size(44, 15);
                lb_Path[chIndex].ForeColor = MP6X_Param.Flux_LabelColor;
                // Example: chIndex 5 is column 2, row 1, so the label sits at (80 + 110*2, 45 +
                // 30) = (300, 75) and its button at X 344.
                lb_Path[chIndex].Location = new Point(startPathX + mPathXInter * (chIndex / 2), startPathY + (chIndex % 2) * mPathYInter);
                lb_Path[chIndex].Text = "Ch " + (chIndex + 1).ToString();
                this.Controls.Add(lb_Path[chIndex]);

                //新建Path按钮
                button_Path[chIndex] = new ButtonM();
                button_Path[chIndex].Visible = true;
                button_Path[chIndex].BackColor = System.Drawing.Color.Transparent;
                button_Path[chIndex].ImageNotSelected = Properties.Resources.Flux_GainAnd180_Gray;
                button_Path[chIndex].ImageSelected = Properties.Resources.Flux_GainAnd180_Green;
                button_Path[chIndex].Size = new System.Drawing.Size(13, 13);
                button_Path[chIndex].Location = new Point(startPathX + buttonXShift + mPathXInter * (chIndex / 2), startPathY + (chIndex % 2) * mPathYInter);
                // The index is stored as a string and parsed back in the click handler to find
                // which channel was toggled.
                button_Path[chIndex].Tag = chIndex.ToString();

                // Every channel button shares one handler, which tells the channels apart by Tag.
                button_Path[chIndex].Click += new EventHandler(Form_Flux_AmpFreq_Path_Click);
                this.Controls.Add(button_Path[chIndex]);

                //新建path颜色区分块
                picPathColor[chIndex] = new PictureBox();
                picPathColor[chIndex].Size = new System.Drawing.Size(60, 3);
                picPathColor[chIndex].BorderStyle = System.Windows.Forms.BorderStyle.None; 
                // Uses the same colour table that is later passed to SetAllChCurveColor, so each
                // strip matches its channel's curve.
                picPathColor[chIndex].BackColor =  Form1.cl_mp6x_EqView_OutColor[chIndex];
                picPathColor[chIndex].Location = new Point(startPathX + mPathXInter * (chIndex / 2), startPathY + picColorYShift + (chIndex % 2) * mPathYInter);
                this.Controls.Add(picPathColor[chIndex]);

            }
            //默认打开Ch1
            button_Path[0].selected = true;
            //新建所有path的频曲图
            MP6X_EqView_NewItem_SpectrumAllPath();
        }


        //按钮响应函数
        private void Form_Flux_AmpFreq_Path_Click(object sender, EventArgs e)
        {
            // Only ButtonM senders are wired to this handler, so the cast matches what
            // CreateNewItem attaches.
            ButtonM btn = (ButtonM)sender;
            int i = Convert.ToInt32(btn.Tag.ToString());

            //改变选中状态
            button_Path[i].selected = !button_Path[i].selected;
            // Redraws immediately, so each click toggles one curve on or off in the plot.
            MP6X_EqView_RefreshEachCh();
        }



        #region 所有path新建频曲图
        private void MP6X_EqView_NewItem_SpectrumAllPath()
        {
            // The null check keeps a single plot control across calls, but the buffers below are
            // always reallocated, so any data copied in earlier is discarded.
            if (specWithMulCh == null)
            {
                specWithMulCh = new SpectrumMulCh();
                specWithMulCh.Size = new Size(780, 250);
                specWithMulCh.BackColor = System.Drawing.Color.FromArgb(26, 26, 26);
                specWithMulCh.Location = new System.Drawing.Point(40, 100);
                specWithMulCh.SetAllChCurveColor(Form1.cl_mp6x_EqView_OutColor);
                this.Controls.Add(specWithMulCh);
            }



            for (int OutIndex = 0; OutIndex < 16; OutIndex++)
            {
                mGotOutputSet[OutIndex] = new DP12_OutputSet();
            }

            for (int i = 0; i < 16; i++)
               for (int j = 0; j < 8; j++)
                {

                    // Fresh instances are required because Flux_EqView_CopyHLPSSet copies into the
                    // existing element instead of replacing it.
                    mGotFluxHLPS[i,j] = new HLPS();
                }

            // These initial instances only matter until the first refresh, which swaps in
            // references to mGotFluxHLPS elements.
            for (int i = 0; i < 8; i++) 
                mDrawFluxHLPS[i] = new HLPS();

        }
        #endregion



        #region 从父窗体获取PC中一路所有通道的数据
        public void Flux_EqView_CopyOutputSet(DP12_OutputSet inSet, int inI)
        {
            // Copies into the preallocated set; inI must be 0..15 and CreateNewItem must already
            // have run, or the target element is null.
            inSet.CopyDataTo(mGotOutputSet[inI]);
        }

        #region 从父窗体获取PC中一路所有通道的频曲数据
        public void Flux_EqView_CopyHLPSSet(HLPS inHlps, int inPath, int dstIndex)
        {
            // inPath selects the channel (0..15) and dstIndex the filter slot (0..7).
            mGotFluxHLPS[inPath, dstIndex].CopyFrom(inHlps);
        }
        #endregion
        #endregion


        #region 刷新频曲图(展示所有选中的Path，模拟的)
        /// <summary>
        /// Clears every curve, then recomputes one curve per selected channel from its EQ bands,
        /// its 8 filters and its gain; j counts how many channels were drawn.
        /// </summary>
        public void MP6X_EqView_RefreshEachCh()
        {
            // Requests per-channel display rather than a summed curve before drawing.
            specWithMulCh.EachOrSum = true;
            specWithMulCh.ClearAllChCurve();
            int j = 0;
            for (int i = 0; i < 16; i++)
            {
                if (!button_Path[i].selected)
                    continue;

                //选中才刷新
                j = j + 1;
				
			    double mGain = mGotOutputSet[i].mGain;
	
                for (int LIndex = 0; LIndex < 8; LIndex++)
                    mDrawFluxHLPS[LIndex] = mGotFluxHLPS[i,LIndex];


                #region 计算这个通道的点
                // The channel index also picks the curve colour set at creation time.
                specWithMulCh.CalcAllChCurve(i, mGotOutputSet[i].mEq, mDrawFluxHLPS, mGain);
                #endregion


            }


            // With no channel selected, the plot is switched to its no-curve state instead of
            // being left cleared.
            if (j == 0)    //没有通道显示，就清空
            {
                specWithMulCh.SetNotPathCurve();
            }
        }
        #endregion

        #region 初始化path选中状态，也就是显示的曲线
        /// <summary>
        /// Only sets flags and does not redraw; call MP6X_EqView_RefreshEachCh afterwards to update
        /// the plot. pathSelected needs at least 16 entries.
        /// </summary>
        public void Flux_SetEqViewPathSelected(bool[] pathSelected)
        {
            for (int i = 0; i < 16; i++)
            {
                button_Path[i].selected = pathSelected[i];
            }
        }
        #endregion



        /// <summary>
        /// Channel controls live in the Controls collection, which the base Form disposal releases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region
        /// <summary>
        /// Base size only; all channel widgets and the plot are added at run time by CreateNewItem.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Form_Flux_AmpFreq
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Name = "Form_Flux_AmpFreq";
            this.ShowIcon = false;
            this.Text = "Flux_AmpFreq";
            this.ResumeLayout(false);

        }
        #endregion
    }


    //图2的Flux设置
    public class Form_FluxEqSet : Form_FluxBackDlg
    {
        #region 图2的坐标
        //middle和high共用
        public TextBoxFluxGainLevel[] textBoxGain = new TextBoxFluxGainLevel[2];
        /// <summary>
        /// {x, y} per gain box: row 0 is the middle gain and row 1 the high gain, matching i in the
        /// add/sub handler.
        /// </summary>
        private int[,] posGain = new int[,] { { 79, 133 }, { 296, 133 } };

        //all the button_AddSub
        private ButtonM[,] button_AddSub = new ButtonM[4, 2];
        /// <summary>
        /// One row per edited value, indexed as i in the handler (0 middle gain, 1 high gain, 2 Q,
        /// 3 freq). The plus button sits at y and the minus button at y+10, so for i = 2 they land
        /// at (146, 226) and (146, 236).
        /// </summary>
        private int[,] posAddSub = new int[,] { 
            { 146, 133 }, { 363, 133 }, 
            { 146, 226 }, { 363, 226 } };
        //Q和freq
        public TextBoxMp6xEqQ textBoxQ = null;
        /// <summary>
        /// Q and freq boxes share the Y of the lower plus/minus row so their buttons line up beside
        /// them.
        /// </summary>
        private int[] posQ = new int[] { 79, 226 };
        public TextBoxMp6xEqFreq textBoxFreq = null;
        private int[] posFreq = new int[] { 296, 226 };

        //freq的显示，是有eq频点的index决定
        public int freqIndex = 0;       

        //OK And Reset
        private int[,] posOkAndReset = new int[,] { { 136, 281 }, { 235, 281 } };

        //共用的小eq 加减号按钮
        private int[] posSmallAddSubFirst = new int[] { 217, 133 };
        #endregion

        private IContainer components = null;
        /// <summary>
        /// Builds every control in code, after InitializeComponent so that this.Font already
        /// carries the Arial family used for the child fonts.
        /// </summary>
        public Form_FluxEqSet()
        {
            InitializeComponent();
            //图2的结构
            //textbox
            for (int i = 0; i < 2; i++)
            {
                textBoxGain[i] = new TextBoxFluxGainLevel();  
                textBoxGain[i].SetBackColor = MP6X_Param.Flux_ComboxBackColor;
                textBoxGain[i].Font = new System.Drawing.Font(this.Font.FontFamily, MP6X_Param.Flux_Eq_ButtonTextSize, this.Font.Style);
                textBoxGain[i].ForeColor = MP6X_Param.MP6X_LabelColor;
                textBoxGain[i].Size = new System.Drawing.Size(67, 19);
                // posGain rows map one-to-one to textBoxGain indices.
                textBoxGain[i].Location = new Point(posGain[i, 0], posGain[i, 1]);
                textBoxGain[i].Tag = i.ToString();
                textBoxGain[i].GainValue = 0;

                // Both gain boxes use the same Flux_Param limits.
                textBoxGain[i].MinValue = Flux_Param.Flux_EqGainMin;
                textBoxGain[i].MaxValue = Flux_Param.Flux_EqGainMax;
                this.Controls.Add(textBoxGain[i]);
            }
            //增益、Q、freq的加减号按钮
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 2; j++)
                {
                    button_AddSub[i, j] = new ButtonM();
                    button_AddSub[i, j].Visible = true;
                    button_AddSub[i, j].BackColor = System.Drawing.Color.Transparent;
                    button_AddSub[i, j].ImageSelected = button_AddSub[i, j].ImageNotSelected = 
                        (j == 0) ? Properties.Resources.Flux_EqGainAdd : Properties.Resources.Flux_EqGainSub;
                    button_AddSub[i, j].ImageHover = (j == 0) ? Properties.Resources.Flux_EqGainAddHover : Properties.Resources.Flux_EqGainSubHover;
                    button_AddSub[i, j].UnselectTextColor = MP6X_Param.Flux_LabelColor;
                    button_AddSub[i, j].Font = new System.Drawing.Font(this.Font.FontFamily, MP6X_Param.Flux_Eq_ButtonTextSize, this.Font.Style);
                    button_AddSub[i, j].Size = new System.Drawing.Size(14, 10);
                    button_AddSub[i, j].Location = new Point(posAddSub[i, 0], posAddSub[i, 1] + ((j == 0) ? 0 : 10));
                    // The "i,j" tag is split back into i and j by
                    // Form1.Func_MP6X_GetOutAndInChByString in the handler; j 0 is plus and 1 is
                    // minus.
                    button_AddSub[i, j].Tag = i.ToString() + "," + j.ToString();
                    button_AddSub[i, j].EnableLongKey = true;
                    // Steps come from the long-press event; its EndMouse flag is forwarded
                    // unchanged to the step method.
                    button_AddSub[i, j].ButtonLongPressEvent += new ButtonM.ButtonLongPress(Form_FluxEqSet_ButtonLongPressEvent);
                    this.Controls.Add(button_AddSub[i, j]);
                }
            //Q和freq
            textBoxQ = new TextBoxMp6xEqQ();
            textBoxQ.Font = new System.Drawing.Font(this.Font.FontFamily, MP6X_Param.Flux_Eq_ButtonTextSize, this.Font.Style);
            textBoxQ.Size = new System.Drawing.Size(67, 19);
            textBoxQ.ForeColor = MP6X_Param.Flux_LabelColor;
            textBoxQ.SetBackColor = MP6X_Param.Flux_ComboxBackColor;
            textBoxQ.Location = new Point(posQ[0], posQ[1]);
            // The starting Q differs from Reset, which uses MP6X_Param.MP6X_DefaultQ.
            textBoxQ.QValue = 4;
            this.Controls.Add(textBoxQ);
            textBoxFreq = new TextBoxMp6xEqFreq();
            textBoxFreq.Font = new System.Drawing.Font(this.Font.FontFamily, MP6X_Param.Flux_Eq_ButtonTextSize, this.Font.Style);
            textBoxFreq.Size = new System.Drawing.Size(67, 19);
            textBoxFreq.TextColor = MP6X_Param.Flux_LabelColor;
            textBoxFreq.SetBackColor = MP6X_Param.Flux_ComboxBackColor;
            textBoxFreq.Location = new Point(posFreq[0], posFreq[1]);
            // Frequency limits come from the DP12 parameters, not the Flux ones.
            textBoxFreq.MaxValue = DP12_Param.DP12_FreqMax;
            textBoxFreq.MinValue = DP12_Param.DP12_FreqMin;
            this.Controls.Add(textBoxFreq);
            //ok和resert
            string[] names = new string[] { "OK", "Reset" };
            for (int i = 0; i < 2; i++)
            {
                ButtonM btm = new ButtonM();
                btm.BackColor = System.Drawing.Color.Transparent;
                btm.Size = new System.Drawing.Size(90, 26);
                btm.Font = new Font(this.Font.FontFamily, 10, this.Font.Style);
                btm.UnselectTextColor = btm.SelectTextColor = MP6X_Param.Flux_LabelColor;
                btm.ImageSelected = btm.ImageNotSelected = Properties.Resources.Flux_TopButtonUnClicked;
                btm.ImageClickDown = Properties.Resources.Flux_TopButtonClicked;
                btm.Location = new Point(posOkAndReset[i, 0], posOkAndReset[i, 1]);
                btm.TextButton = names[i];
                // Tag 0 is OK and 1 is Reset, as read by BtmBig_Click.
                btm.Tag = i.ToString();
                btm.Click += new EventHandler(BtmBig_Click);
                this.Controls.Add(btm);
            }

            //小加减号
            for (int i = 0; i < 2; i++)
            {
                ButtonM btm = new ButtonM();
                btm.Visible = true;
                btm.BackColor = System.Drawing.Color.Transparent;
                btm.ImageSelected = btm.ImageNotSelected = 
                    (i == 0) ? Properties.Resources.Flux_UpHorizon : Properties.Resources.Flux_DownHorizon;
                    btm.ImageHover = (i == 0) ? Properties.Resources.Flux_UpHorizon_Hover : Properties.Resources.Flux_DownHorizon_Hover;
                btm.UnselectTextColor = MP6X_Param.Flux_LabelColor;
                btm.Font = new System.Drawing.Font(this.Font.FontFamily, MP6X_Param.Flux_Eq_ButtonTextSize, this.Font.Style);
                btm.Size = new System.Drawing.Size(12, 14);
                // Up at x 217 and down at x 229, placed between the two gain boxes because they
                // act on both.
                btm.Location = new Point(posSmallAddSubFirst[0] + i * 12, posSmallAddSubFirst[1]);
                btm.Tag = i.ToString();
                btm.EnableLongKey = true;
                btm.ButtonLongPressEvent += new ButtonM.ButtonLongPress(SmallAddSub_ButtonLongPressEvent);
                this.Controls.Add(btm);
            }

            this.DoubleBuffered = true;             //控件是否应该以双缓冲方式绘制。--官方说：这是绘制的关键
            this.SetStyle(ControlStyles.UserPaint, true);//--官方说：如果应该(不是应该怎样)自行绘制而非通过操作系统绘制控件应用程序将为true，否则为false。建议这样子设置为true.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw |ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);

        }

        #region 中音和高音共用的加减号，长按响应事件
        /// <summary>
        /// Ignores EndMouse, so each event raised moves both gains by one step.
        /// </summary>
        private void SmallAddSub_ButtonLongPressEvent(object sender, bool EndMouse)
        {
            SmallAddSub_LongShort_Click(((ButtonM)sender).Tag.ToString());
        }
        /// <summary>
        /// Tag 0 adds 0.1 to both gains and any other tag subtracts 0.1 from both. Example: gains
        /// 1.0 and -0.5 become 1.1 and -0.4 after one up step.
        /// </summary>
        private void SmallAddSub_LongShort_Click(string strTag)
        {
            int i = Convert.ToInt32(strTag);
            for (int j = 0; j < 2; j++)
                if (i == 0)
                    textBoxGain[j].GainValue += 0.1;
                else
                    textBoxGain[j].GainValue -= 0.1;
        }
        #endregion



        #region textBox2的加减控制（长按）
        /// <summary>
        /// Forwards the sender's "i,j" tag and the EndMouse flag to the shared step method.
        /// </summary>
        private void Form_FluxEqSet_ButtonLongPressEvent(object sender, bool EndMouse)
        {
            //需要给参数--是抬起还是长按
            Flux_EqSet_Button_AddSub4_Click_LongShortKey(((ButtonM)sender).Tag.ToString(), EndMouse);
        }
        #endregion

        #region textBox2的加减控制
        void FluxEqSet_Button_AddSub4_Click(object sender, EventArgs e)
        {
            Flux_EqSet_Button_AddSub4_Click_LongShortKey(((ButtonM)sender).Tag.ToString(), true);
        }

        /// <summary>
        /// Step sizes are 0.1 for gains, 0.001 for Q and 1 for frequency; an i outside 0..3 changes
        /// nothing.
        /// </summary>
        private void Flux_EqSet_Button_AddSub4_Click_LongShortKey(string strTag, bool EndMouse)
        {
            //j==0是加，j==1是减.i=0是中音增益，i=1是高音增益，i=2是Q，i=3是freq。
            int i, j;
            Form1.Func_MP6X_GetOutAndInChByString(strTag, out i, out j);
            // i 0 and 1 index textBoxGain directly, which is why the gain rows come first in
            // posAddSub.
            if (i < 2)//中音和高音
            {
                if (j == 0)
                    textBoxGain[i].GainValue = textBoxGain[i].GainValue + 0.1;
                else
                    textBoxGain[i].GainValue = textBoxGain[i].GainValue - 0.1;
            }
            else if (i == 2)        //Q
            {
                if (j == 0)
                    textBoxQ.QValue = textBoxQ.QValue + 0.001;
                else
                    textBoxQ.QValue = textBoxQ.QValue - 0.001;
            }
            else if (i == 3)        //freq
            {
                if (j == 0)
                    textBoxFreq.FreqValue = textBoxFreq.FreqValue + 1;
                else
                    textBoxFreq.FreqValue = textBoxFreq.FreqValue - 1;
            }
        }
        #endregion

        //ok与Reset
        private void BtmBig_Click(object sender, EventArgs e)
        {
            // Tag was set to "0" or "1" in the constructor.
            int i = Convert.ToInt32(((ButtonM)sender).Tag.ToString());
            if (i == 0) //ok
            {
                // Setting DialogResult before Close gives a ShowDialog caller OK; Reset leaves the
                // dialog open.
                DialogResult = DialogResult.OK;
                Close();
            }
            else//reset
            {
                // Reset zeroes both gains and restores the default Q.
                textBoxGain[0].GainValue = 0;
                textBoxGain[1].GainValue = 0;
                textBoxQ.QValue = MP6X_Param.MP6X_DefaultQ;
                // A newly constructed set is used only as the source of default band frequencies.
                DP12_OutputSet tempSet = new DP12_OutputSet();
                // Frequency resets to the Fc that a freshly constructed DP12_OutputSet holds at
                // freqIndex. freqIndex must already be set to a valid index into mEq.
                textBoxFreq.FreqValue = tempSet.mEq[freqIndex].Fc;

            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Borderless with no control box, so OK is the only way out shown here; the background
        /// image supplies the visual frame for the run-time controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Form_FluxEqSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::DP12_PC.Properties.Resources.Flux_EqSetBack;
            this.ClientSize = new System.Drawing.Size(459, 332);
            this.ControlBox = false;
            this.Font = new System.Drawing.Font("Arial", 8F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_FluxEqSet";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Form_FluxEqSet";
            this.ResumeLayout(false);

        }

    }
}

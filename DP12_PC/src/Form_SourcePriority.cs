/*
 * Shows a borderless dialog where the user orders up to five audio sources by priority, then
 * writes that order back into a shared DP12_SetData object as a packed bit field.
 * Func_SetSourcePriorityData must be called after construction. It unpacks mUserSetSourcePrioty
 * into the mPriority rank list, filtered by the source mask, and the hook button switches whether
 * a user order applies at all. Source buttons select a row, the up/down buttons swap neighbouring
 * ranks, and each swap and the close button repack mPriority into mUserSetSourcePrioty. mPriority
 * and mPriorityNum are the shared state that every display helper and click handler reads.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace DP12_PC
{
    public class Form_SourcePriority : Form
    {
        /// <summary>
        /// Vertical pitch of one priority row: a 37-pixel source button plus a 1-pixel separator
        /// line, so the rows start at y 105, 143, 181, 219 and 257.
        /// </summary>
        private const int interAdd = 38;
        /// <summary>
        /// Y of the top line of the inner list frame; source buttons start one pixel below it and
        /// the list's vertical frame lines hang from it.
        /// </summary>
        private const int innerYBase = 105;

        private CydeVik.ButtonM buttonM1;

        private Hashtable tableLang = null;
        /// <summary>
        /// Held by reference from Func_SetSourcePriorityData; the handlers write
        /// mUserSetSourcePrioty and mbHasUserSetSourcePrioty straight into this object, so the
        /// caller sees every change.
        /// </summary>
        private DP12_SetData mSourceDp12Data = null;

        private CydeVik.ButtonM[] buttonSource = new CydeVik.ButtonM[5];
        /// <summary>
        /// This instance is replaced by the one built in NewItemCheckHook before the form is shown.
        /// </summary>
        private CydeVik.ButtonM buttonHook = new CydeVik.ButtonM();
        private CydeVik.ButtonM[] buttonUpDown = new CydeVik.ButtonM[2];
        private Label[] lbAll = new Label[2];

        /// <summary>
        /// Rank list: mPriority[r] is the index into mStrSourceList of the source at rank r, with 0
        /// the highest; only the first mPriorityNum entries are meaningful.
        /// </summary>
        private int[] mPriority = new int[5];
        /// <summary>
        /// Number of ranked sources; 0 means no user order is in force, which disables the list and
        /// makes every packed field 7 when written back.
        /// </summary>
        private int mPriorityNum = 5;
        /// <summary>
        /// Localised source names indexed as the keys below: 0 hi/low, 1 aux, 2 optical, 3
        /// bluetooth, 4 udisk; mPriority values index this array.
        /// </summary>
        private string[] mStrSourceList = new string[5];

        private System.ComponentModel.IContainer components = null;

        public Form_SourcePriority()
        {
            // Must run first: it sets the form Font, and the labels and buttons built below copy
            // its family.
            InitializeComponent();

            this.BackColor = Color.FromArgb(204, 204, 204);
            // The language table must be loaded here, before NewItemLableShow reads its title
            // strings.
            tableLang = MulLanguage.ReadResource("Form_SourcePriority");
            mStrSourceList[0] = tableLang["st_source_priority_hi_low"].ToString();
            mStrSourceList[1] = tableLang["st_source_priority_aux"].ToString();
            mStrSourceList[2] = tableLang["st_source_priority_optical"].ToString();
            mStrSourceList[3] = tableLang["st_source_priority_bluetooth"].ToString();
            mStrSourceList[4] = tableLang["st_source_priority_udisk"].ToString();

            NewItemLineAll();
            NewItemButtonSource();
            NewItemCheckHook();
            NewItemLableShow();
            NewItemButtonUpDown();
        }

        /// <summary>
        /// 用所有的数据来设置初始化，窗口是关闭的设置
        /// </summary>
        /// <param name="inData"></param>
        public void Func_SetSourcePriorityData(DP12_SetData inData)
        {
            // 数据在这里被记录下来
            mSourceDp12Data = inData;

            // 全0和全1都有可能需要初始化，而且要保证内部界面显示值是当前值
            Func_SetPriorityButtonList();
            // 设置显示以后，设置进化的数值
            FuncSetFirstChoosen();
        }

        /// <summary>
        /// 根据传过来的数据设置Priority
        /// </summary>
        private void Func_SetPriorityButtonList()
        {
            // 这里更换标准
            uint tmpValuePresPS = (mSourceDp12Data.mUserSetSourcePrioty & 7) << 3;
            // Each 3-bit field at bits 3j..3j+2 holds the rank of source j (1 to 5, array index
            // j-1), and bits 0..2 repeat the field of source 1. These lines copy bits 0..2 over
            // the source-1 field, so the low field decides hi/low. Example: low field 2 and
            // source-1 field 5 leave source-1 field 2.
            uint tmpFilterSourcePrioty = (mSourceDp12Data.mUserSetSourcePrioty & ~(uint)(7 << 3));
            mSourceDp12Data.mUserSetSourcePrioty = tmpFilterSourcePrioty | tmpValuePresPS;

            // 设置按钮缓存
            mPriorityNum = 0;
            // Selection sort over rank slots: each pass picks the not-yet-placed, unmasked source
            // with the smallest field, and on equal fields the lower j wins because the test is
            // strict. Example with all sources unmasked and fields j1=2, j2=0, j3=1, j4=3, j5=4:
            // mPriority becomes {1, 2, 0, 3, 4}.
            for (int i = 0; i < 5; i++)  //添加更改按钮的内容
            {
                int nMinvalue = int.MaxValue;
                int nMinIndex = int.MaxValue;
                for (int j = 1; j < 5 + 1; j++)
                {
                    // 已经匹配过的不能再匹配
                    bool bExistCopy = false;
                    // Skips sources already placed in an earlier slot, so each source appears at
                    // most once in mPriority.
                    for (int k = 0; k < mPriorityNum; k++)
                    {
                        if (mPriority[k] == j - 1)
                        {
                            bExistCopy = true;
                            break;
                        }
                    }
                    if (bExistCopy) continue;

                    // Source 1 counts as present if either mask bit 0 or bit 1 is set; a source j
                    // from 2 to 5 needs mask bit j.
                    if (1 == j)
                    {
                        // hifi和lowsub在概念上是一个信号源
                        if ((mSourceDp12Data.mbUserMaskSource & (0x01 | 0x02)) == 0)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if ((mSourceDp12Data.mbUserMaskSource & (0x01 << j)) == 0)  //按位与 按位判断相应的bit位是否为0，如果为0说明其可能已被隐藏
                        {
                            continue;
                        }
                    }

                    // The shift binds tighter than the &, so this extracts the 3-bit field of
                    // source j, in the range 0 to 7.
                    int nTmpBitValue = (int)(mSourceDp12Data.mUserSetSourcePrioty) >> (3 * j) & 0x7;
                    if (nTmpBitValue< nMinvalue)
                    {
                        nMinvalue = nTmpBitValue;
                        nMinIndex = j;
                    }
                }

                // No unplaced unmasked source is left, so mPriorityNum ends equal to the number of
                // unmasked sources.
                if (nMinvalue == int.MaxValue)
                {
                    break;
                }
                else
                {
                    mPriority[i] = nMinIndex - 1;
                    mPriorityNum++;
                }
            }

            // When udisk (mask bit 5, index 4) is present it is forced to the lowest rank: its
            // entry is removed from where the sort put it, the entries after it move up one, and 4
            // goes at the end. An unmasked udisk is always placed, so mPriorityNum is at least 1
            // here. Example: {4, 1, 0} becomes {1, 0, 4}.
            if ((mSourceDp12Data.mbUserMaskSource & (0x01 << 5)) > 0)
            {
                if (4 != mPriority[mPriorityNum - 1])
                {
                    int nPiorityInde = 4;
                    for (int i = 0; i < mPriorityNum; i++)
                    {
                        if (4 == mPriority[i])
                        {
                            nPiorityInde = i;
                            break;
                        }
                    }
                    for (int i = nPiorityInde; i < mPriorityNum - 1; i++)
                        mPriority[i] = mPriority[i + 1];
                    mPriority[mPriorityNum - 1] = 4;
                }
            }

            // 恢复成默认设置 或者 硬件设计出问题， 其中之一
            buttonHook.selected = true;
            // The list is drawn before the check below, so with no user order the source names
            // stay visible while every source and move button is disabled.
            FuncRefreshSourceShow();
            if (!mSourceDp12Data.mbHasUserSetSourcePrioty)
            {
                // A zero rank count makes FuncAjustPriorityValue write 7 into every field and
                // turns the selection and move helpers into no-ops.
                mPriorityNum = 0;

                buttonHook.selected = false;
                for (int i = 0; i < 5; i++)
                    buttonSource[i].Enabled = false;
                for (int i = 0; i < 2; i++)
                    buttonUpDown[i].Enabled = false;
            }
        }

        #region 界面的显示

        /// <summary>
        /// Enables and labels the first mPriorityNum source buttons from mPriority and clears the
        /// rest; a udisk entry in the last rank is shown but disabled, so it can be neither
        /// selected nor moved.
        /// </summary>
        private void FuncRefreshSourceShow()
        {
            /// 刷新显示
            for (int i = 0; i < 5; i++)
            {
                if (i < mPriorityNum)
                {
                    buttonSource[i].Enabled = true;
                    buttonSource[i].TextButton = mStrSourceList[mPriority[i]];
                }
                else
                {
                    buttonSource[i].Enabled = false;
                    buttonSource[i].TextButton = "";
                }
            }
            if (mPriorityNum != 0 && 4 == mPriority[mPriorityNum - 1])
                buttonSource[mPriorityNum - 1].Enabled = false;
        }

        /// <summary>
        /// 设置第一个可以点击的控件，仅仅显示，不发送交互数据
        /// </summary>
        private void FuncSetFirstChoosen()
        {
            // Selects the first enabled ranked button and deselects later enabled ones; disabled
            // buttons keep their flag, and with mPriorityNum 0 nothing changes.
            bool bHasFirstSetThisTime = false;
            for (int i = 0; i < mPriorityNum; i++)
            {
                if (buttonSource[i].Enabled)
                {
                    if (!bHasFirstSetThisTime)
                    {
                        buttonSource[i].selected = true;
                        bHasFirstSetThisTime = true;
                    }
                    else
                        buttonSource[i].selected = false;
                }
            }
            FuncJudgeUpAndDownButton();
        }

        #endregion 界面的显示

        #region 系统设置

        /// <summary>
        /// 对是否设置公版的按钮
        /// </summary>
        private void NewItemCheckHook()
        {
            /// 公版对齐按钮
            int[] checkHookPos = { 48, 62 };

            // Toggling this button switches whether the user order applies; see
            // Form_SourcePriorityButtonHook_Click.
            buttonHook = new CydeVik.ButtonM();
            // 设置大小
            buttonHook.Size = new System.Drawing.Size(36, 36);
            // 设置坐标
            buttonHook.Location = new Point(checkHookPos[0], checkHookPos[1]);
            // 颜色按钮
            buttonHook.ImageNotSelected = DP12_PC.Properties.Resources.MP6X_SourcePriorityNotSelect;
            buttonHook.ImageSelected = DP12_PC.Properties.Resources.MP6X_SourcePrioritySelect;
            // 注册事件
            buttonHook.Click += new EventHandler(Form_SourcePriorityButtonHook_Click);
            // 添加显示
            Controls.Add(buttonHook);
        }

        /// <summary>
        /// 对齐公版尺寸
        /// </summary>
        private void Form_SourcePriorityButtonHook_Click(object sender, EventArgs e)
        {
            CydeVik.ButtonM btnTmpTrigger = (CydeVik.ButtonM)sender;
            btnTmpTrigger.selected = !btnTmpTrigger.selected;

            // The new state is stored before rebuilding, because Func_SetPriorityButtonList reads
            // it to decide whether to disable the list. Turning it on restores the order still
            // held in mUserSetSourcePrioty, which only a move or closing rewrites.
            mSourceDp12Data.mbHasUserSetSourcePrioty = btnTmpTrigger.selected;

            // 设置默认参数的优先次序
            Func_SetPriorityButtonList();

            // 设置显示以后，设置进化的数值
            FuncSetFirstChoosen();
        }

        private void NewItemLineAll()
        {
            // Seven 1-pixel horizontal lines: outer frame top at y 65, header line at innerYBase,
            // four row separators on the interAdd pitch, and outer bottom at y 295.
            int[] pictureDimensionX = { 440, 357, 267, 267, 267, 267, 440 };
            int[,] pictureDimensionP = { { 24, 65 }, { 108, innerYBase }, { 145, 143 }, { 145, 181 }, { 145, 219 }, { 145, 257 }, { 24, 295 } };

            for (int i = 0; i < 7; i++)
            {
                PictureBox picTmp = new PictureBox();

                picTmp.Size = new System.Drawing.Size(pictureDimensionX[i], 1);
                picTmp.BackColor = Color.Black;
                picTmp.Location = new Point(pictureDimensionP[i, 0], pictureDimensionP[i, 1]);

                Controls.Add(picTmp);
            }

            // Five vertical lines: outer left and right edges, a divider at x 107, and the sides
            // of the source list at x 145 and 412, which frame the 266-pixel buttons that start at
            // x 146.
            int[] pictureVerticalHigh = { 231, 231, 191, 191, 231 };
            int[,] pictureVerticalPos = { { 24, 65 }, { 107, 65 }, { 145, innerYBase }, { 412, innerYBase }, { 464, 65 } };

            for (int i = 0; i < 5; i++)
            {
                PictureBox picTmp = new PictureBox();

                picTmp.Size = new System.Drawing.Size(1, pictureVerticalHigh[i]);
                picTmp.BackColor = Color.Black;
                picTmp.Location = new Point(pictureVerticalPos[i, 0], pictureVerticalPos[i, 1]);

                Controls.Add(picTmp);
            }

            /// 主窗口显示
            // source 抬头显示
            for (int i = 0; i < 5; i++)
            {
                // Rank numbers 1 to 5 beside the rows, on the same 38-pixel pitch as the buttons.
                Label lbTmp = new Label();
                lbTmp.Font = new Font(Font.FontFamily, 10);
                lbTmp.Size = new System.Drawing.Size(20, 20);
                lbTmp.BackColor = Color.Transparent;
                lbTmp.Text = (i + 1).ToString();

                // 坐标
                lbTmp.Location = new Point(122, 116 + i * interAdd);

                Controls.Add(lbTmp);
            }
        }

        private void NewItemButtonSource()
        {
            // 5个就可以了
            for (int i = 0; i < 5; i++)
            {
                buttonSource[i] = new CydeVik.ButtonM();
                buttonSource[i].Font = new System.Drawing.Font(Font.FontFamily, 10);

                // 尺寸大小
                buttonSource[i].Size = new System.Drawing.Size(266, 37);
                // 坐标
                buttonSource[i].Location = new Point(146, innerYBase + i * interAdd + 1);

                // 图片/颜色
                buttonSource[i].ImageNotSelected = DP12_PC.Properties.Resources.MP6X_SourcePriorityButtonGray;
                buttonSource[i].ImageSelected = DP12_PC.Properties.Resources.MP6X_SourcePriorityButtonGreen;
                buttonSource[i].ImageDisabled = DP12_PC.Properties.Resources.MP6X_SourcePriorityButtonDark;
                buttonSource[i].DisabledTextColor = Color.FromArgb(51, 51, 51);

                // 事件
                buttonSource[i].Click += new EventHandler(Form_SourcePriorityButtonSource_Click);
                // Row index kept as text and parsed back in the click handler to find which row
                // was pressed.
                buttonSource[i].Tag = i.ToString();

                // 控件
                Controls.Add(buttonSource[i]);
            }
        }

        /// <summary>
        /// 用户交互动作
        /// 只有微小的改动
        /// </summary>
        private void Form_SourcePriorityButtonSource_Click(object sender, EventArgs e)
        {
            // Makes the pressed row the only selected one, then recomputes which move buttons
            // apply to it.
            CydeVik.ButtonM btnTmpTrigger = (CydeVik.ButtonM)sender;
            int nTmpSel = Convert.ToInt32(btnTmpTrigger.Tag.ToString());

            for (int i = 0; i < 5; i++)
                buttonSource[i].selected = i == nTmpSel ? true : false;

            FuncJudgeUpAndDownButton();
        }

        /// <summary>
        /// Returns the rank of the first selected button among the ranked rows, or 255 if none is
        /// selected; both callers check for 255 before indexing mPriority.
        /// </summary>
        private int FuncFindSelectIndex()
        {
            int nSelectI = 255;
            for (int i = 0; i < mPriorityNum; i++)
            {
                if (buttonSource[i].selected)
                {
                    nSelectI = i;
                    break;
                }
            }
            return nSelectI;
        }

        /// <summary>
        /// 调整上下按钮
        /// </summary>
        private void FuncJudgeUpAndDownButton()
        {
            // With no ranked rows or no selection both move buttons keep their current state.
            if (mPriorityNum == 0)
                return;

            int nSelectI = FuncFindSelectIndex();
            if (nSelectI == 255)
                return;

            // 处理向上的按钮
            if (nSelectI < 1)
                buttonUpDown[0].Enabled = false;
            else
                buttonUpDown[0].Enabled = true;
            // Aux 紧跟在 LowPass 之后时不能上移
            if (DP12_Param.DP12_Aux - 1 == mPriority[nSelectI] && nSelectI >= 1 && DP12_Param.DP12_Low - 1 == mPriority[nSelectI - 1])
                buttonUpDown[0].Enabled = false;

            // 处理向下的按钮
            int nTmpCannotSelect = mPriorityNum - 1;
            // A udisk entry pinned at the bottom cannot be passed, so the last row allowed to move
            // down is one higher. Example: five ranks ending with udisk give a limit of 3, so row
            // 3 cannot move down.
            if (mPriorityNum != 0 && 4 == mPriority[mPriorityNum - 1])
                nTmpCannotSelect = mPriorityNum - 2;

            if (nSelectI >= nTmpCannotSelect)
                buttonUpDown[1].Enabled = false;
            else
                buttonUpDown[1].Enabled = true;
            // LowPass 紧跟着 Aux 时不能下移
            if (DP12_Param.DP12_Low - 1 == mPriority[nSelectI] && nSelectI < nTmpCannotSelect && DP12_Param.DP12_Aux - 1 == mPriority[nSelectI + 1])
                buttonUpDown[1].Enabled = false;
        }

        private void NewItemButtonUpDown()
        {
            // Index 0 is up and index 1 is down; the Tag carries this index to the click handler,
            // and both buttons start disabled until a row is selected.
            int[,] buttonPos = { { 423, 189 }, { 423, 264 } };
            for (int i = 0; i < 2; i++)
            {
                buttonUpDown[i] = new CydeVik.ButtonM();
                buttonUpDown[i].Size = new Size(29, 23);
                buttonUpDown[i].Location = new Point(buttonPos[i, 0], buttonPos[i, 1]);
                if (i == 0)
                {
                    buttonUpDown[i].ImageNotSelected = DP12_PC.Properties.Resources.MP6X_SourcePriorityUp;
                    buttonUpDown[i].ImageDisabled = DP12_PC.Properties.Resources.MP6X_SourcePriorityUpDisable;
                }
                else
                {
                    buttonUpDown[i].ImageNotSelected = DP12_PC.Properties.Resources.MP6X_SourcePriorityDown;
                    buttonUpDown[i].ImageDisabled = DP12_PC.Properties.Resources.MP6X_SourcePriorityDownDisable;
                }
                buttonUpDown[i].Enabled = false;
                buttonUpDown[i].Tag = i.ToString();
                buttonUpDown[i].Click += new EventHandler(Form_SourcePriorityUpDown_Click);

                Controls.Add(buttonUpDown[i]);
            }
        }

        private void Form_SourcePriorityUpDown_Click(object sender, EventArgs e)
        {
            if (mPriorityNum == 0)
                return;

            int nSelectI = FuncFindSelectIndex();

            if (nSelectI == 255)
                return;

            // 按下向上的时候优先级高的在上，反之，亦同
            CydeVik.ButtonM btnTmpTrigger = (CydeVik.ButtonM)sender;
            int nTmpSel = Convert.ToInt32(btnTmpTrigger.Tag.ToString());

            // Swaps the selected entry with the one above and moves the selection with it, so
            // repeated clicks keep moving the same source.
            if (nTmpSel == 0) // up 上移 选中的优先级更大
            {
                if (nSelectI > 0)
                {
                    // mpriority
                    int nTmpExchange = mPriority[nSelectI];
                    mPriority[nSelectI] = mPriority[nSelectI - 1];
                    mPriority[nSelectI - 1] = nTmpExchange;

                    // 选中
                    buttonSource[nSelectI - 1].selected = true;
                    buttonSource[nSelectI].selected = false;
                }
                else
                    return;
            }
            else
            {
                // The bound here is the last rank; the pinned udisk row stays out of reach because
                // FuncJudgeUpAndDownButton disables the down button one row earlier.
                if (nSelectI < mPriorityNum - 1)
                {
                    // mpriority
                    int nTmpExchange = mPriority[nSelectI];
                    mPriority[nSelectI] = mPriority[nSelectI+1];
                    mPriority[nSelectI+1] = nTmpExchange;

                    // 选中
                    buttonSource[nSelectI + 1].selected = true;
                    buttonSource[nSelectI].selected = false;
                }
                else 
                    return;
            }

            // 数据更新显示
            FuncRefreshSourceShow();
            // 是否需要上下按钮
            FuncJudgeUpAndDownButton();
            // 设置主数据
            FuncAjustPriorityValue();
        }

        /// <summary>
        /// 避免刷新数据的过程中调整主数据
        /// </summary>
        private void FuncAjustPriorityValue()
        {
            // Inverse of the unpacking: for each source index i it finds its rank in mPriority,
            // stores it at bits 3(i+1), and copies the rank of source 0 into bits 0..2. Example:
            // mPriority {1, 2, 0, 3, 4} gives 2 | 2<<3 | 0<<6 | 1<<9 | 3<<12 | 4<<15 = 143890.
            uint nPreSs = 0;  // 记录第一个的值
            uint nCenterValue = 0;
            for (int i = 0; i < 5; i++)
            {
                // 7 marks a source with no rank, such as a masked one, or any source when
                // mPriorityNum is 0.
                uint nTmpValue = 7;
                for (int j = 0; j < mPriorityNum; j++)
                {
                    if (i == mPriority[j])
                    {
                        nTmpValue = (uint)(j & 7);
                        break;
                    }
                }

                if (i == 0)
                    nPreSs = nTmpValue;

                int tmpBitIndex = 3 * (i + 1);
                nCenterValue |= (nTmpValue << tmpBitIndex);
            }
            // 第一个放在开始
            nCenterValue |= nPreSs;
            mSourceDp12Data.mUserSetSourcePrioty = nCenterValue;
        }

        private void NewItemLableShow()
        {
            // The window title and the caption beside the hook button, both read from the language
            // table.
            string[] lbAllString = { tableLang["str_source_priority_title"].ToString(),
                tableLang["st_source_priority_auto_change"].ToString() };

            int[,] labelPos = { { 29, 25 }, { 123, 74 } };
            int[] labelWidth = { 300, 250 };
            for (int i = 0; i < 2; i++)
            {
                lbAll[i] = new Label();
                lbAll[i].TextAlign = ContentAlignment.TopLeft;
                lbAll[i].BackColor = Color.Transparent;
                lbAll[i].Size = new System.Drawing.Size(labelWidth[i], 23);
                lbAll[i].Font = new Font(this.Font.FontFamily, 12f);
                lbAll[i].Location = new Point(labelPos[i, 0], labelPos[i, 1]);
                lbAll[i].Text = lbAllString[i];

                Controls.Add(lbAll[i]);
            }
        }
        #endregion 系统设置

        private void buttonM1_Click(object sender, EventArgs e)
        {
            // Writes the current order back before closing, even when no move was made; with the
            // hook off this stores 7 in every field.
            FuncAjustPriorityValue();
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the close button and the fixed borderless 491 by 348 window; the Font set here is
        /// what the constructor's later controls copy.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonM1 = new CydeVik.ButtonM();
            this.SuspendLayout();
            // 
            // buttonM1
            // 
            this.buttonM1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonM1.EnableLongKey = false;
            this.buttonM1.ImageClickDown = null;
            this.buttonM1.ImageDisabled = null;
            this.buttonM1.ImageNotSelected = DP12_PC.Properties.Resources.MP6X_SourcePriorityClose;
            this.buttonM1.ImageSelected = null;
            this.buttonM1.ImageSelected_2 = null;
            this.buttonM1.Location = new System.Drawing.Point(454, 12);
            this.buttonM1.Name = "buttonM1";
            this.buttonM1.selected = false;
            this.buttonM1.selected_2 = false;
            this.buttonM1.SelectTextColor = System.Drawing.Color.White;
            this.buttonM1.Size = new System.Drawing.Size(25, 25);
            this.buttonM1.TabIndex = 1;
            this.buttonM1.TextButton = "";
            this.buttonM1.UnselectTextColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.buttonM1.Click += new System.EventHandler(this.buttonM1_Click);
            // 
            // Form_SourcePriority
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(491, 348);
            this.ControlBox = false;
            this.Controls.Add(this.buttonM1);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_SourcePriority";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Form_SourcePrioty";
            this.ResumeLayout(false);
        }

        #endregion
    }
}

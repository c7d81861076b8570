/*
 * Shared drawing values for the panels: positions, spacing, widths, font sizes and colours, split
 * into an MP6X group and a Flux group. Every field is a public static read directly by other code,
 * so the values fix the layout only as long as nothing reassigns them. The two groups are separate
 * fields even where their values match, so changing one group leaves the other alone.
 */
using System.Drawing;


namespace DP12_PC
{
    /// <summary>
    /// Shared layout and colour values. These are plain statics, not constants, so an assignment
    /// anywhere changes them for every later reader.
    /// </summary>
    class MP6X_Param
    {
        public static int MP6X_Communication_Version = 4;
        public static int Max_Out_Ch = 16;
        /// <summary>
        /// Outputs shown on one tab of the main panel (1-8, 9-16).
        /// </summary>
        public static int Max_Out_Ch_By_Page = 8;
        /// <summary>
        /// Input count matches the output count of 16. The two can be changed independently.
        /// </summary>
        public static int Max_In_Ch = 16;

        public static float MP6X_MainSwitchSize = 10f;
        public static Color MP6X_BackColor = Color.Black;
        public static Color MP6X_TopColor = Color.FromArgb(165, 161, 161);
        public static Color MP6X_MainBackColor = Color.FromArgb(88, 83, 83);

        /// <summary>
        /// This field and the next hold the same grey (57, 57, 57) but are separate fields, so
        /// either can be changed without the other. Note the spelling differs: FeiChangChengShi
        /// here, FeiChangeChengShi on the next line.
        /// </summary>
        public static Color FeiChangChengShi_TopColor = Color.FromArgb(57, 57, 57);
        public static Color FeiChangeChengShi_MainBackColor = Color.FromArgb(57, 57, 57);


        public static Color MP6X_TopLabelColor = Color.Black;
        public static float MP6X_TopLabelSize = 9f;
        public static float MP6X_LabelSize = 9f;
        public static Color MP6X_LabelColor = Color.FromArgb(204, 204, 204);
        public static float MP6X_LabelNumSize = 8f;
        public static float MP6X_OutSize = 10f;
        public static Color MP6X_OutColor = Color.FromArgb(255, 255, 255);
        public static Color MP6X_LineColor = Color.FromArgb(153, 153, 153);
        public static Color MP6X_LineGroupColor = Color.FromArgb(204, 204, 204);
        public static Color MP6X_LineVericalColor = Color.FromArgb(102, 102, 102);
        public static Color MP6X_LineInterFreq = Color.FromArgb(51, 51, 51);
        public static Color MP6X_textBoxColor = Color.FromArgb(45, 45, 45);
        public static float MP6X_TextBoxFontSize = 9f;
        public static Color MP6X_180HighLightColor = Color.FromArgb(255, 102, 153);

        public static Color MP6X_LineBarBackColor = Color.FromArgb(0, 0, 0);
        public static Color MP6X_LineBarVolumeColor = Color.FromArgb(102, 255, 51);
        public static Color MP6X_LineBarBandPassColor = Color.FromArgb(255, 153, 0);
        /// <summary>
        /// Pixel offsets on the Y axis for the volume path and the line bar below it: 40 and 67, a
        /// gap of 27.
        /// </summary>
        public static int MP6X_PathVolumeStartY = 40;
        public static int MP6X_LineBarStartY = 67;
        /// <summary>
        /// Outer height 5 and inner height 3 differ by 2, so an inner bar of this height fits
        /// inside the outer one with 1 to spare on each side when centred.
        /// </summary>
        public static int MP6X_LineBarOuterHigh = 5;
        public static int MP6X_LineBarInnerHigh = 3;


        public static Color MP6X_GroupVolumeColor = Color.FromArgb(51, 204, 255);

        public static int MP6X_StartLineY = 31;
        public static int MP6X_StartY = 40;
        public static int MP6X_AddSubStartY = 42;
        public static int MP6X_OUT_INTER = 45;
        public static int MP6X_ComboBoxWidth_FilterType = 80;
        public static int MP6X_ComboBoxWidth_OrderType = 60;
        public static int MP6X_ComboBoxWidth_CopyTo = 66;

        /// <summary>
        /// Mix grid spacing: rows are 36 apart and columns 98 apart (from the subtraction below),
        /// with outputs starting at X 210.
        /// </summary>
        public static int MP6X_Mix_TopLine_StartY = 36;
        /// <summary>
        /// Evaluates to 154.
        /// </summary>
        public static int MP6X_Mix_TopHor_StartX = 164 - 10;
        public static int MP6X_Mix_YInter = 36;
        /// <summary>
        /// Evaluates to 98.
        /// </summary>
        public static int MP6X_Mix_XInter = 108 - 10;
        public static int MP6X_Mix_OutStartX = 210;
        /// <summary>
        /// Kept as a double, unlike most fields in this class.
        /// </summary>
        public static double MP6X_DefaultQ = 4.3;

        #region Flux参数
        public static Color Flux_MainBackColor = Color.FromArgb(39, 39, 39);
        public static Color Flux_ComboxBackColor = Color.FromArgb(85, 85, 85);
        public static Color Flux_ComboxSlopeBackColor = Color.FromArgb(28, 28, 28);
        public static Color Flux_YellowColor = Color.FromArgb(200, 137, 35);
        public static Color Flux_LabelColor = Color.FromArgb(204, 204, 204);
        public static Color Flux_GroupBoxLineColor = Color.FromArgb(93, 93, 93);

        /// <summary>
        /// A 994 by 656 panel placed at Flux_MainPanelPos (15, 34) reaches X 1009 and Y 690 at its
        /// far corner.
        /// </summary>
        public static int Flux_MainPanelWidth = 994;
        public static int Flux_MainPanelHigh = 656;
        /// <summary>
        /// Holds X then Y.
        /// </summary>
        public static int[] Flux_MainPanelPos = { 15, 34 };

        // HiLow Filter
        public static int[] Flux_HiLowFilterStartX = { 30, 560 };
        public static int Flux_FilterStartY = 75;
        /// <summary>
        /// Vertical spacing between filter rows.
        /// </summary>
        public static int Flux_FilterInterY = 30;
        public static int Flux_ComboBoxWidth_FilterType = 112;
        /// <summary>
        /// The prefix here is FLux, not Flux, so references must use this exact spelling. The same
        /// applies to FLux_GainAnd180_XInter.
        /// </summary>
        public static int FLux_ComboBoxWidth_FilterSlope = 80;
        public static int Flux_ComboBoxHigh = 19;

        // Eq 参数
        public static int Flux_Eq_XInter = 30;
        /// <summary>
        /// EQ layout: columns start at X 35 and step by 30, rows start at Y 220 and step by 140.
        /// For example, the second row is at 220 + 140 = 360.
        /// </summary>
        public static int Flux_Eq_XStart = 35;
        public static int Flux_Eq_YStart = 220;
        /// <summary>
        /// Vertical spacing between EQ rows.
        /// </summary>
        public static int Flux_Eq_YInter = 140;
        public static float Flux_Eq_ButtonTextSize = 8;
        public static float Flux_Eq_LabelSize = 6.5f;

        // Gain<->180 残缺 主音量
        public static int Flux_GainAnd180_XStart = 60;
        public static int FLux_GainAnd180_XInter = 63;
        public static int Flux_GainAnd180_YStart = 510;

        // Delay
        public static int Flux_Delay_XStart = 620;
        /// <summary>
        /// Delay controls start at (620, 535) and step 73 across and 40 down.
        /// </summary>
        public static int Flux_Delay_XInter = 73;
        public static int Flux_Delay_YStart = 535;
        public static int Flux_Delay_YInter = 40;

        // Main Volume
        public static int Flux_MainVolume_XStart = 960;
        public static int Flux_MainVolume_YStart = 540;


        // Mix
        public static int Flux_Mix_OutStartX = 140;
        /// <summary>
        /// Equals the evaluated MP6X_Mix_XInter (98), but it is a separate field.
        /// </summary>
        public static int Flux_Mix_XInter = 98;

        public static int Flux_Mix_OutStartY = 25;
        public static int Flux_Mix_YInter = 32;

        /// <summary>
        /// Both defaults are ints, while the maximum Q below is a double.
        /// </summary>
        public static int Flux_DefaultFc = 6300;
        public static int Flux_DefaultShelfFc = 1000;
        public static double Flux_DefaultVariableMaxQ = 12.0;


        #endregion Flux参数
    }
}

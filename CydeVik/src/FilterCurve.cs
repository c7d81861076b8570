/*
 * Builds the frequency response of a chain of EQ bands and of high/low-pass, shelf, notch and
 * all-pass filters on a logarithmic frequency grid, then turns it into vertical pixel positions
 * for a chart. Callers first set the frequency range, the picture size and the gain range, and
 * every curve method shares these fields. Each filter becomes one or more five-coefficient biquad
 * sections. The power gain |H|² of each section at each pixel's frequency is multiplied into a
 * running array that starts at 1 (0 dB). A fit step then takes 10·log10 of each product, floors it
 * at the negative gain limit and maps the dB value linearly onto pixel rows; the WithOutNew
 * variants do this in place, so whether an array holds linear gains or rows depends on which call
 * ran last.
 */
using System;

namespace CydeVik
{
    /// <summary>
    /// Holds the chart geometry and gain range as mutable state, so one instance serves one chart
    /// and the Set methods must run before any curve method; with the default zero width every
    /// curve loop runs no times.
    /// </summary>
    class FilterCurve
    {
        /// <summary>
        /// Base-10 logarithms of the first and last chart frequency; pixel i sits at
        /// 10^(CurveDotStart + i·(CurveDotEnd − CurveDotStart)/width), so equal pixel steps are
        /// equal frequency ratios. Both stay 0 until SetFilterCurveRange runs, which puts every
        /// pixel at 1 Hz.
        /// </summary>
        private double CurveDotStart;
        private double CurveDotEnd;

        //the simulate filter draw curve rate
        private const double Fs = 48000;

        //PARAMETRIC EQ
        private const Byte PEQ_TYPE_PEQ = 0;
        /// <summary>
        /// Together with PEQ_TYPE_PEQ these type codes run from 0 to 4, the same values as the case
        /// labels in DAPBiquad's switch on inType.
        /// </summary>
        private const Byte PEQ_TYPE_LOWSLV = 1;
        private const Byte PEQ_TYPE_HOWSLV = 2;
        private const Byte PEQ_TYPE_ALLPASS1 = 3;
        private const Byte PEQ_TYPE_ALLPASS2 = 4;

        //BUTTERWORTH 6db/oct ~ 48db/oct
        private const Byte BW_06 = 0;
        /// <summary>
        /// The Butterworth, Bessel and Linkwitz slope codes share one numbering and are not
        /// contiguous within a family, e.g. BW_24 is 7 but BW_30 is 16; HlpGetCoff itself switches
        /// on hlp.Slope as a 0 to 7 step index.
        /// </summary>
        private const Byte BW_12 = 2;
        private const Byte BW_18 = 5;
        private const Byte BW_24 = 7;
        private const Byte BW_30 = 16;
        private const Byte BW_36 = 10;
        private const Byte BW_42 = 17;
        private const Byte BW_48 = 13;

        //BESSEL 6db/oct ~ 48db/oct
        private const Byte BL_06 = 1;
        private const Byte BL_12 = 3;
        private const Byte BL_18 = 6;
        private const Byte BL_24 = 8;
        private const Byte BL_30 = 18;
        private const Byte BL_36 = 11;
        private const Byte BL_42 = 19;
        private const Byte BL_48 = 14;

        //Linkwitz 12db/oct ~ 48db/oct
        private const Byte LK_12 = 4;
        private const Byte LK_18 = 20;
        private const Byte LK_24 = 9;
        private const Byte LK_30 = 21;
        private const Byte LK_36 = 12;
        private const Byte LK_42 = 22;
        private const Byte LK_48 = 15;

        /// <summary>
        /// 设置滤波器曲线的X轴的区间，表示X轴的下标的原始范围
        /// </summary>
        /// <param name="start">起始值，比如1HZ</param>
        /// <param name="end">结束值，比如22050HZ</param>
        public void SetFilterCurveRange(double start, double end)
        {
            //the x-axis of the curve is logarithmic, the array index 0 ~ picture width maps
            //linearly onto log10(start) ~ log10(end)
            CurveDotStart = Math.Log10(start);
            // start must be positive: Log10 of 0 is negative infinity and of a negative number
            // NaN, and either value would reach every pixel frequency.
            CurveDotEnd = Math.Log10(end);
        }

        /// <summary>
        /// Number of curve points, one per pixel column; every curve loop runs from 0 to mPicWidth
        /// − 1, so any array handed in needs at least this many elements, and methods with an
        /// internal 2048-element buffer need mPicWidth ≤ 2048.
        /// </summary>
        private int mPicWidth;
        private int mPicHeigth;
        /// <summary>
        /// Top and bottom of the chart in dB; mGainPos maps to row 0 and mGainNeg to row
        /// mPicHeigth, because screen y grows downwards.
        /// </summary>
        private double mGainPos;
        private double mGainNeg;

        /// <summary>
        /// 设置滤波器图表的大小
        /// </summary>
        /// <param name="picWidth">图表的宽度</param>
        /// <param name="picHeight">图表的高度</param>
        public void SetFilterPictureSize(int picWidth, int picHeight)
        {
            // No checks are made; a width larger than the caller's arrays makes the curve loops
            // throw IndexOutOfRangeException.
            mPicWidth = picWidth;
            mPicHeigth = picHeight;
        }

        /// <summary>
        /// 根据正负增益值来设置增益表的范围
        /// 比如增益范围为-12 dB 到 +12dB
        /// </summary>
        /// <param name="positiveGain"> 增益表的最大正值</param>
        /// <param name="negtiveGain"> 增益表的最大负值</param>
        public void SetFilterGainValue(double positiveGain, double negtiveGain)
        {
            //画图是根据窗体的原点画图的，所以增益越大，纵坐标越小，
            //0db >> mPicheight / 2,12db >> 0, -12 >> mPicheigt
            mGainPos = positiveGain;
            // The two limits must differ: the fit methods divide by mGainPos − mGainNeg, so equal
            // values give an infinite or NaN scale.
            mGainNeg = negtiveGain;
        }

        /// <summary>
        /// Turns linear power gains into chart rows: each point becomes 10·log10 dB, is floored at
        /// mGainNeg and is mapped by row = offset − dB·divider. curvePoint is overwritten with the
        /// dB values as a side effect, and Hz_Out receives the rows.
        /// </summary>
        private void CalcFitGainRangeData(float[] Hz_Out, double[] curvePoint)
        {
            //divider 放大倍数
            double divider = mPicHeigth / (mGainPos - mGainNeg);//128/(12+12) = 128 /24 
            // offset is the row of 0 dB and divider the rows per dB; with height 128 and ±12 dB,
            // divider = 128/24 ≈ 5.33 and offset = 64.
            double offset = mGainPos * (mPicHeigth / (mGainPos - mGainNeg));//12 * 128/24 =64

            for (int i = 0; i < mPicWidth; i++)
            {
                // curvePoint holds |H|², a power ratio, so 10·log10 gives dB directly; a power
                // gain of 4 gives about 6.02 dB. A zero gain gives negative infinity, which the
                // floor below catches.
                curvePoint[i] = (float)(10 * Math.Log10(curvePoint[i]));//不同的频率点的dbs值，根据上述变换得到

                // Only the low side is clamped; a value above mGainPos yields a negative row, a
                // point above the top edge of the picture.
                if (curvePoint[i] < mGainNeg)
                    curvePoint[i] = mGainNeg;

                // Example with height 128 and ±12 dB: +6 dB → 64 − 32 = 32, 0 dB → 64, and −20 dB
                // is floored to −12 → row 128.
                Hz_Out[i] = (float)(offset - curvePoint[i] * divider);
            }

        }

        /// <summary>
        /// Same mapping as CalcFitGainRangeData but in place on one double array: entries go in as
        /// linear power gains and come out as chart rows, so the array can't be passed to PeqCurve
        /// or HlpCurve again afterwards.
        /// </summary>
        public void CalcFitGainRangeDataWithOutNew(double[] Hz_Out)
        {
            //divider 放大倍数
            double divider = mPicHeigth / (mGainPos - mGainNeg);//128/(12+12) = 128 /24 
            double offset = mGainPos * (mPicHeigth / (mGainPos - mGainNeg));//12 * 128/24 =64

            for (int i = 0; i < mPicWidth; i++)
            {
                // The dB value is rounded through float before use, so rows carry single-precision
                // accuracy.
                double curvePoint = (float)(10 * Math.Log10(Hz_Out[i]));//不同的频率点的dbs值，根据上述变换得到

                if (curvePoint < mGainNeg)
                    curvePoint = mGainNeg;

                Hz_Out[i] = offset - curvePoint * divider;
            }
        }

        /// <summary>
        /// Like CalcFitGainRangeDataWithOutNew, with a flat inGain in dB added to every point
        /// before the floor is applied.
        /// </summary>
        private void CalcFitGainRangeDataWithOutNewWithGain(double[] Hz_Out, double inGain)
        {
            //divider 放大倍数
            double divider = mPicHeigth / (mGainPos - mGainNeg);//128/(12+12) = 128 /24 
            double offset = mGainPos * (mPicHeigth / (mGainPos - mGainNeg));//12 * 128/24 =64

            for (int i = 0; i < mPicWidth; i++)
            {
                double curvePoint = (float)(10 * Math.Log10(Hz_Out[i]));//不同的频率点的dbs值，根据上述变换得到
                // Example: a point at +3 dB with inGain −6 becomes −3 dB, row 64 + 16 = 80 on a
                // 128-pixel, ±12 dB chart; because the offset is added before the floor, it can
                // push points down to the bottom edge.
                curvePoint += inGain;
                if (curvePoint < mGainNeg)
                    curvePoint = mGainNeg;

                Hz_Out[i] = offset - curvePoint * divider;
            }
        }

        /// <summary>
        /// 根据滤波器算法，计算EQ与高低通滤波器叠加后的曲线，
        /// 并转换为图表上的纵坐标
        /// </summary>
        /// <param name="peq">EQ参数数组</param>
        /// <param name="peq_size">EQ数组大小</param>
        /// <param name="hlp">HL参数数组</param>
        /// <param name="hlp_size">HL数组大小</param>
        /// <param name="Hz_Out">滤波器频率表</param>
        public void MakeFilterCurve(EQS[] peq, int peq_size, HLPS[] hlp, int hlp_size, float[] Hz_Out)
        {
            //初始值为1，即0 db，平直，线性特性
            double[] curvePoint = new double[2048];

            // Every point starts at power gain 1 (0 dB) so filters can be multiplied in;
            // curvePoint has 2048 slots, so an mPicWidth above 2048 throws here.
            for (int i = 0; i < mPicWidth; i++)
            {
                curvePoint[i] = 1;
            }

            //按照计算的因子计算每个频率点的归一化的增益值
            //归一化的增益值存放于curvePoint数组中
            PeqCurve(peq, peq_size, curvePoint, mPicWidth);

            // Section responses only multiply, so applying the HLP filters after the EQ bands
            // gives the same product as the reverse order.
            HlpCurve(hlp, hlp_size, curvePoint, mPicWidth);

            //处理曲线至画图函数所能识别的范围
            CalcFitGainRangeData(Hz_Out, curvePoint);

        }


        /// <summary>
        /// 做微调的时候，已经有hl_lp的曲线了，所以就不需要重新计算lp_hl的曲线，
        /// 需要根据微调的eq的参数，计算eq的曲线
        /// 将其在原来的入参数曲线上进行调整，得到新的曲线。
        /// </summary>
        /// <param name="peq"></param>
        /// <param name="peq_size"></param>
        /// <param name="Hz_Out"></param>
        public void CalcEqCurve(EQS[] peq, int peq_size, float[] Hz_Out)
        {
            // The double buffer lets PeqCurve multiply in double precision; its 2048 slots cap
            // mPicWidth for this method too.
            double[] curvePoint = new double[2048];

            for (int i = 0; i < mPicWidth; i++)
            {
                // Hz_Out is read as the starting curve in linear power gains, e.g. the output of
                // CalcLpHpCurve, not as chart rows.
                curvePoint[i] = Hz_Out[i];
            }

            PeqCurve(peq, peq_size, curvePoint, mPicWidth);

            // Hz_Out is overwritten with chart rows, so a caller that retunes the EQ again must
            // start from its own saved copy of the linear high/low-pass curve.
            CalcFitGainRangeData(Hz_Out, curvePoint);

        }

        /// <summary>
        /// In-place version of CalcEqCurve: Hz_Out must hold linear power gains on entry, at least
        /// mPicWidth of them with no 2048 limit, and holds chart rows on return.
        /// </summary>
        public void CalcEqCurveWithOutNew(EQS[] peq, int peq_size, double[] Hz_Out)
        {
            PeqCurve(peq, peq_size, Hz_Out, mPicWidth);

            CalcFitGainRangeDataWithOutNew(Hz_Out);
        }

        /// <summary>
        /// As CalcEqCurveWithOutNew, with inGain dB added to every point before the rows are
        /// computed.
        /// </summary>
        public void CalcEqCurveWithOutNewWithGain(EQS[] peq, int peq_size, double[] Hz_Out, double inGain)
        {
            PeqCurve(peq, peq_size, Hz_Out, mPicWidth);

            CalcFitGainRangeDataWithOutNewWithGain(Hz_Out, inGain);
        }

        /// <summary>
        /// Applies the EQ bands and an extra inGain dB but leaves Hz_Out in linear power gains, so
        /// further filters can still be multiplied in or the array fitted later with
        /// CalcFitGainRangeDataWithOutNew.
        /// </summary>
        public void CalcEqCurveWithOutNewWithGainNotShow(EQS[] peq, int peq_size, double[] Hz_Out, double inGain)
        {
            PeqCurve(peq, peq_size, Hz_Out, mPicWidth);

            for (int i = 0; i < mPicWidth; i++)
            {
                double curvePoint = (float)(10 * Math.Log10(Hz_Out[i]));//不同的频率点的dbs值，根据上述变换得到
                curvePoint += inGain;
                // Converting back with 10^(dB/10) makes this step a multiplication by
                // 10^(inGain/10): inGain 3 multiplies each gain by about 2.0, and a zero gain
                // stays zero.
                Hz_Out[i] = Math.Pow(10, curvePoint/10);
            }
        }

        /// <summary>
        /// Computes only the HLP filters and writes their linear power gains into Hz_Out with no
        /// chart mapping; this is the form CalcEqCurve expects as its starting curve.
        /// </summary>
        public void CalcLpHpCurve(HLPS[] hlp, int hlp_size, float[] Hz_Out)
        {
            double[] curvePoint = new double[2048];

            for (int i = 0; i < mPicWidth; i++)
            {
                curvePoint[i] = 1;
            }

            HlpCurve(hlp, hlp_size, curvePoint, mPicWidth);

            for (int i = 0; i < mPicWidth; i++)
            {
                // Values are narrowed to float here; the 2048-slot buffer again limits mPicWidth.
                Hz_Out[i] = (float)curvePoint[i];
            }
        }

        /// <summary>
        /// Resets the first mPicWidth entries to 1 and multiplies in the HLP sections, leaving
        /// linear power gains in place.
        /// </summary>
        public void CalcLpHpCurveWithOutNew(HLPS[] hlp, int hlp_size, double[] Hz_Out)
        {
            for (int i = 0; i < mPicWidth; i++)
            {
                Hz_Out[i] = 1;
            }
            HlpCurve(hlp, hlp_size, Hz_Out, mPicWidth);
        }


        /// <summary>
        /// Multiplies the HLP sections onto whatever linear gains Hz_Out already holds, e.g. an EQ
        /// curve from CalcEqCurveWithOutNewWithGainNotShow; the array must not hold chart rows.
        /// </summary>
        public void CalcLpHpCurveWithOutNewWithNoInit(HLPS[] hlp, int hlp_size, double[] Hz_Out)
        {
            HlpCurve(hlp, hlp_size, Hz_Out, mPicWidth);
        }

        /// <summary>
        /// EQ系数计算函数
        /// </summary>
        /// <param name="peq"></param>
        /// <param name="coff"></param>
        public void EqGetCoff(EQS peq, double[] coff)
        {
            //5个点，存放滤波器系数
            double[] martix0 = new double[5];
            for (int i = 0; i < 5; i++)
            {
                martix0[i] = 0;
            }
            martix0[0] = 1;

            //如果eq的增益为0或未启用，则滤波器为直通
            if (peq.Gain != 0 && peq.Enable == true)
            {
                //用二次滤波器做EQ
                DAPBiquad(peq.Fc, peq.Gain, peq.Q, peq.Type, coff);
            }
            else
            {
                // Identity coefficients: a numerator of 1 and a zero denominator tail give |H| = 1
                // at every frequency, so a disabled or zero-gain band passes unchanged. coff needs
                // at least five elements.
                coff[0] = 1;
                coff[1] = 0;
                coff[2] = 0;
                coff[3] = 0;
                coff[4] = 0;
            }
        }


        /// <summary>
        /// 用给定的eq参数数组，计算每个频率点的增益值
        /// </summary>
        /// <param name="peq"></param>
        /// <param name="peq_size"></param>
        /// <param name="curvePoint"></param>
        /// <param name="pixel"></param>
        private void PeqCurve(EQS[] peq, int peq_size, double[] curvePoint, int pixel)
        {
            //创建临时的数组保存各个系数

            double[] martix0 = new double[5];
            // Multiplies the power gain of each enabled band into the first pixel entries of
            // curvePoint, which must already hold linear gains.
            double num1, num2, num3, den2, den3;
            for (int i = 0; i < 5; i++)
            {
                martix0[i] = 0;
            }

            //EQ针对的是双二次滤波器，EQ滤波器系数会根据EQ滤波器类型和EQ参数得到
            for (int j = 0; j < peq_size; j++)
            {
                // For the peaking type a zero gain makes A = 1 in DAPBiquad, where numerator and
                // denominator become identical, so skipping such bands changes nothing but saves
                // work.
                if (peq[j].Gain != 0 && peq[j].Enable == true)
                {
                    // DAPBiquad rewrites all five entries of martix0 for every band, so nothing
                    // from the previous band carries over.
                    DAPBiquad(peq[j].Fc, peq[j].Gain, peq[j].Q, peq[j].Type, martix0);
                    num1 = martix0[0];
                    num2 = martix0[1];
                    num3 = martix0[2];
                    den2 = martix0[3];
                    den3 = martix0[4];

                    //表的间隔取多少个，是根据画图函数能够显示的数量决定的。
                    for (int i = 0; i < pixel; i++)
                    {
                        // Pixel i maps linearly onto log frequency; with a 20 to 20000 Hz range
                        // and 300 pixels each pixel is 0.01 decade, pixel 150 lands at about 632
                        // Hz, and the last pixel stays just below the end frequency.
                        double logFreq = i * (CurveDotEnd - CurveDotStart) / pixel + CurveDotStart;
                        // Angular frequency in radians per sample at rate Fs; 1000 Hz gives 2π/48
                        // ≈ 0.131. Frequencies above Fs/2 would fold back, because the response is
                        // periodic in wValue.
                        double wValue = 2.0 * Math.PI * Math.Pow(10, logFreq) / Fs;

                        // These four lines evaluate H(e^jw) = (num1 + num2·e^−jw + num3·e^−2jw)/(1
                        // + den2·e^−jw + den3·e^−2jw) through its cosine and sine parts; mul_value
                        // below is |H|², the power gain, which is why the fit step uses 10·log10.
                        double num_re = (num1 + num2 * Math.Cos(wValue) + num3 * Math.Cos(2.0 * wValue));
                        double num_img = (-num2 * Math.Sin(wValue) - num3 * Math.Sin(2.0 * wValue));
                        double den_re = (den2 * Math.Cos(wValue) + 1 + den3 * Math.Cos(2.0 * wValue));
                        double den_img = (-den2 * Math.Sin(wValue) - den3 * Math.Sin(2.0 * wValue));
                        //双二次滤波器得到的计算结果中，根据设定的滤波器参数放大了多少倍
                        double mul_value = (num_re * num_re + num_img * num_img) / (den_re * den_re + den_img * den_img);
                        //加载曲线点，EQ的函数表格数组，循环的来做
                        curvePoint[i] = curvePoint[i] * mul_value;
                    }
                }
            }

        }

        /// <summary>
        /// 计算双二次滤波器的差分方程系数
        /// y[n] - B1 * y[n -1 ] - B2 * y[n - 2] = A0x[n] + A1x[n - 1] + A2x[n - 2]
        /// </summary>
        /// <param name="F0">中心频率</param>
        /// <param name="inGain">调整增益值</param>
        /// <param name="inQ">Q(Quality factor)品质因子</param>
        /// <param name="inType">eq滤波器的类型</param>
        /// <param name="matrix">滤波器系数</param>
        private void DAPBiquad(double F0, double inGain, double inQ, byte inType, double[] matrix)
        {
            // Fills matrix with the five values PeqCurve reads as num1, num2, num3, den2, den3,
            // normalised so the leading denominator term is 1.
            double A0 = 0, B1 = 0, B2 = 0, A1 = 0, A2 = 0;

            //利用公式，通过中心频率，EQ的值，品质因数计算系数
            double A = Math.Pow(10, inGain / 40);
            // A = 10^(gain/40), so the peak amplitude A² equals 10^(gain/20); omega is the centre
            // frequency in radians per sample.
            double omega = 2 * Math.PI * F0 / Fs;
            // alpha sets the bandwidth, wider for smaller Q; a Q of 0 divides by zero.
            double alpha = Math.Sin(omega) / (inQ + inQ);

            switch (inType)
            {
                // Peaking case: at the centre frequency the amplitude gain is A², so Gain 6 gives
                // A ≈ 1.413, amplitude ≈ 2.0, power ≈ 4 and about +6 dB on the chart; a negative
                // gain gives the mirror-image dip. Every term is divided by a0 = 1 + alpha/A.
                case 0:
                    double a0 = alpha / A + 1;
                    A0 = (alpha * A + 1) / a0;
                    B1 = -2 * Math.Cos(omega) / a0;
                    B2 = (1 - alpha * A) / a0;
                    A1 = 2 * Math.Cos(omega) / a0;
                    A2 = -1 * (1 - alpha / A) / a0;
                    break;
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    break;
                case 4:
                    break;
            }
            // A1 and A2 carry the opposite sign to the 1 + den2·z^−1 + den3·z^−2 form PeqCurve
            // evaluates, so they are negated on the way out; the denominator tail becomes (−2cos
            // ω, 1 − alpha/A)/a0 and the numerator (1 + alpha·A, −2cos ω, 1 − alpha·A)/a0.
            matrix[0] = A0;
            matrix[1] = B1;
            matrix[2] = B2;
            matrix[3] = -1 * A1;
            matrix[4] = -1 * A2;
        }




        #region HLP

        /// <summary>
        /// HLP系数计算，根据每个系数计算
        /// </summary>
        /// <param name="hlp"></param>
        /// <param name="coff"></param>
        /// <param name="mCoffGroupNum"></param>
        public void HlpGetCoff(HLPS hlp, double[] coff, out Byte mCoffGroupNum)
        {
            // coff holds up to four sections of five values; clearing all 20 first means any
            // section a shorter filter doesn't write reads as zero.
            for (int i = 0; i < 20; i++)
            {
                coff[i] = 0;
            }
            // mCoffGroupNum tells HlpCurve how many sections to apply; it stays 0 for any
            // combination no branch handles, and such a filter leaves the curve unchanged.
            mCoffGroupNum = 0;

            // filterType 2 produces no sections. Types 3 to 7 are single-section filters; 0
            // (Butterworth or Bessel, chosen by butt_Type) and 1 (Linkwitz) go to the slope tables
            // below.
            if (hlp.filterType != 2)
            {
                if (hlp.filterType == 3)
                {
                    // Single-section filters take their frequency from Fc; the shelves use
                    // Gain_Value, while notch, all-pass and the variable filters use Q_Value.
                    DAP_Notch(hlp.Q_Value, hlp.Fc, coff);
                    mCoffGroupNum = 1;

                }
                else if (hlp.filterType == 4)
                {
                    DAP_HighShelf(hlp.Gain_Value, hlp.Fc, coff);
                    mCoffGroupNum = 1;

                }
                else if (hlp.filterType == 5)
                {
                    DAP_LowShelf(hlp.Gain_Value, hlp.Fc, coff);
                    mCoffGroupNum = 1;

                }
                else if (hlp.filterType == 6)
                {
                    // hiLowType 1 selects the low-pass form and 0 the high-pass form.
                    if (hlp.hiLowType == 1)
                        Variable_LowPass(hlp.Q_Value, hlp.Fc, coff);
                    else if (hlp.hiLowType == 0)
                        Variable_HighPass(hlp.Q_Value, hlp.Fc, coff);
                    mCoffGroupNum = 1;

                }
                else if (hlp.filterType == 7)
                {
                    DAP_AllPass(hlp.Q_Value, hlp.Fc, coff);
                    mCoffGroupNum = 1;

                }
                else
                {
                    //低通滤波器
                    if (hlp.hiLowType == 1)
                    {
                        //当滤波器类型为bessel/butterworth滤波器的时候
                        if (hlp.filterType == 0)
                        {
                            // Slope is a step index: order = Slope + 1 at 6 dB/oct per order, and
                            // the section count is the order halved and rounded up, e.g. Slope 4 →
                            // order 5 → 3 sections.
                            switch (hlp.Slope)
                            {
                                case 0://6dB/oct
                                    DAPBesAndButLPF(1, hlp.Fc, coff, (Byte)hlp.butt_Type);
                                    mCoffGroupNum = 1;
                                    break;
                                case 1://12dB/oct
                                    DAPBesAndButLPF(2, hlp.Fc, coff, (Byte)hlp.butt_Type);
                                    mCoffGroupNum = 1;
                                    break;
                                case 2://18dB/oct
                                    DAPBesAndButLPF(3, hlp.Fc, coff, (Byte)hlp.butt_Type);
                                    mCoffGroupNum = 2;
                                    break;
                                case 3://24dB/oct
                                    DAPBesAndButLPF(4, hlp.Fc, coff, (Byte)hlp.butt_Type);
                                    mCoffGroupNum = 2;
                                    break;
                                case 4://30dB/oct
                                    DAPBesAndButLPF(5, hlp.Fc, coff, (Byte)hlp.butt_Type);
                                    mCoffGroupNum = 3;
                                    break;
                                case 5://36dB/oct
                                    DAPBesAndButLPF(6, hlp.Fc, coff, (Byte)hlp.butt_Type);
                                    mCoffGroupNum = 3;
                                    break;
                                case 6://42dB/oct
                                    DAPBesAndButLPF(7, hlp.Fc, coff, (Byte)hlp.butt_Type);
                                    mCoffGroupNum = 4;
                                    break;
                                case 7://48dB/oct
                                    DAPBesAndButLPF(8, hlp.Fc, coff, (Byte)hlp.butt_Type);
                                    mCoffGroupNum = 4;
                                    break;
                            }
                        }


                        //当滤波器类型为linkwitz滤波器的时候，
                        else if (hlp.filterType == 1)
                        {

                            // There is no Slope 0 case for Linkwitz, so a 6 dB/oct Linkwitz
                            // setting adds no sections; Slope 1 needs two sections because order 2
                            // is built from two first-order stages.
                            switch (hlp.Slope)
                            {
                                case 1://12dB/oct
                                    DAPLinkwitzLPF(2, hlp.Fc, coff);
                                    mCoffGroupNum = 2;
                                    break;
                                case 2://18dB/oct
                                    DAPLinkwitzLPF(3, hlp.Fc, coff);
                                    mCoffGroupNum = 2;
                                    break;
                                case 3://24dB/oct
                                    DAPLinkwitzLPF(4, hlp.Fc, coff);
                                    mCoffGroupNum = 2;
                                    break;
                                case 4://30dB/oct
                                    DAPLinkwitzLPF(5, hlp.Fc, coff);
                                    mCoffGroupNum = 3;
                                    break;
                                case 5://36dB/oct
                                    DAPLinkwitzLPF(6, hlp.Fc, coff);
                                    mCoffGroupNum = 3;
                                    break;
                                case 6://42dB/oct
                                    DAPLinkwitzLPF(7, hlp.Fc, coff);
                                    mCoffGroupNum = 4;
                                    break;
                                case 7://48dB/oct
                                    DAPLinkwitzLPF(8, hlp.Fc, coff);
                                    mCoffGroupNum = 4;
                                    break;
                            }
                        }
                    }

                    //高通滤波器
                    else if (hlp.filterType == 0)
                    {
                        //当滤波器类型为bessel/butterworth滤波器的时候
                        switch (hlp.Slope)
                        {
                            // Any hiLowType other than 1 reaches this high-pass branch; the
                            // section counts match the low-pass table.
                            case 0://6dB/oct
                                DAPBesAndButHPF(1, hlp.Fc, coff, (Byte)hlp.butt_Type);
                                mCoffGroupNum = 1;
                                break;
                            case 1://12dB/oct
                                DAPBesAndButHPF(2, hlp.Fc, coff, (Byte)hlp.butt_Type);
                                mCoffGroupNum = 1;
                                break;
                            case 2://18dB/oct
                                DAPBesAndButHPF(3, hlp.Fc, coff, (Byte)hlp.butt_Type);
                                mCoffGroupNum = 2;
                                break;
                            case 3://24dB/oct
                                DAPBesAndButHPF(4, hlp.Fc, coff, (Byte)hlp.butt_Type);
                                mCoffGroupNum = 2;
                                break;
                            case 4://30dB/oct
                                DAPBesAndButHPF(5, hlp.Fc, coff, (Byte)hlp.butt_Type);
                                mCoffGroupNum = 3;
                                break;
                            case 5://36dB/oct
                                DAPBesAndButHPF(6, hlp.Fc, coff, (Byte)hlp.butt_Type);
                                mCoffGroupNum = 3;
                                break;
                            case 6://42dB/oct
                                DAPBesAndButHPF(7, hlp.Fc, coff, (Byte)hlp.butt_Type);
                                mCoffGroupNum = 4;
                                break;
                            case 7://48dB/oct
                                DAPBesAndButHPF(8, hlp.Fc, coff, (Byte)hlp.butt_Type);
                                mCoffGroupNum = 4;
                                break;
                        }
                    }

                    //当滤波器类型为linkwitz滤波器的时候，
                    else if (hlp.filterType == 1)
                    {
                        // The Linkwitz high-pass table mirrors the low-pass one and has no Slope 0
                        // case either.
                        switch (hlp.Slope)
                        {
                            case 1://12dB/oct
                                DAPLinkwitzHPF(2, hlp.Fc, coff);
                                mCoffGroupNum = 2;
                                break;
                            case 2://18dB/oct
                                DAPLinkwitzHPF(3, hlp.Fc, coff);
                                mCoffGroupNum = 2;
                                break;
                            case 3://24dB/oct
                                DAPLinkwitzHPF(4, hlp.Fc, coff);
                                mCoffGroupNum = 2;
                                break;
                            case 4://30dB/oct
                                DAPLinkwitzHPF(5, hlp.Fc, coff);
                                mCoffGroupNum = 3;
                                break;
                            case 5://36dB/oct
                                DAPLinkwitzHPF(6, hlp.Fc, coff);
                                mCoffGroupNum = 3;
                                break;
                            case 6://42dB/oct
                                DAPLinkwitzHPF(7, hlp.Fc, coff);
                                mCoffGroupNum = 4;
                                break;
                            case 7://48dB/oct
                                DAPLinkwitzHPF(8, hlp.Fc, coff);
                                mCoffGroupNum = 4;
                                break;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// 计算数字陷波滤波器系数
        /// </summary>
        /// <param name="inQ">品质因数</param>
        /// <param name="F0">截止频率</param>
        /// <param name="coff">滤波器系数</param>
        private void DAP_Notch(double inQ, double F0, double[] coff)
        {
            // alpha here holds the angular frequency 2πF0/Fs, and temp the bandwidth term
            // sin/(2Q).
            double alpha = F0 * 2 * Math.PI / Fs;
            double temp = Math.Sin(alpha) / (2 * inQ);
            // The numerator 1 − 2cos·z^−1 + z^−2 is zero exactly at F0, so a pixel landing on F0
            // gives power 0, which the fit floors at mGainNeg. Numerator and denominator sums
            // agree at DC and at Fs/2, so both ends stay at 0 dB.
            double B0 = 1, B1 = -2 * Math.Cos(alpha), B2 = 1;
            double A0 = 1 + temp, A1 = B1, A2 = 1 - temp;
            coff[0] = B0 / A0;
            coff[1] = B1 / A0;
            coff[2] = B2 / A0;
            coff[3] = A1 / A0;
            coff[4] = A2 / A0;
        }

        /// <summary>
        /// 计算数字高频搁架滤波器系数
        /// </summary>
        /// <param name="gain">增益值</param>
        /// <param name="F0">截止频率</param>
        /// <param name="coff">滤波器系数</param>
        private void DAP_HighShelf(double gain, double F0, double[] coff)
        {
            //高频增益的高频滤波器
            double a = Math.Pow(10, gain / 40);
            // The shelf slope is fixed at Q 0.707; no Q value is passed in for shelves.
            double Q = 0.707;
            double omega = F0 * 2 * Math.PI / Fs;
            double alpha = Math.Sin(omega) / (2 * Q);
            double V = Math.Cos(omega);
            double beta = 2 * Math.Sqrt(a) * alpha;
            // With these terms the gain is 1 at DC and a² = 10^(gain/20) in amplitude at Fs/2:
            // there the numerator sums to 4a²(1 + V) and the denominator to 4(1 + V). Gain 6
            // therefore lifts the top end by about 6 dB.
            double B0 = a * (a + 1 + (a - 1) * V + beta);//numerator 
            double B1 = -2 * a * (a - 1 + (a + 1) * V);//numerator 
            double B2 = a * (a + 1 + (a - 1) * V - beta);//numerator 
            double A0 = (a + 1 - (a - 1) * V + beta);//denominator
            double A1 = 2 * (a - 1 - (a + 1) * V);//denominator
            double A2 = (a + 1 - (a - 1) * V - beta);//denominator

            //第一项系数归一化处理
            coff[0] = B0 / A0;
            coff[1] = B1 / A0;
            coff[2] = B2 / A0;
            coff[3] = A1 / A0;
            coff[4] = A2 / A0;
        }

        /// <summary>
        /// 计算数字低频搁架滤波器系数
        /// </summary>
        /// <param name="gain"></param>
        /// <param name="F0"></param>
        /// <param name="coff"></param>
        private void DAP_LowShelf(double gain, double F0, double[] coff)
        {
            //低频增益的低频滤波器
            double a = Math.Pow(10, gain / 40);
            double Q = 0.707;
            double omega = F0 * 2 * Math.PI / Fs;
            double alpha = Math.Sin(omega) / (2 * Q);
            double V = Math.Cos(omega);
            double beta = 2 * Math.Sqrt(a) * alpha;
            // Mirror of the high shelf: at DC the numerator sums to 4a²(1 − V) and the denominator
            // to 4(1 − V), giving amplitude a², while at Fs/2 the gain is 1, so Gain −6 cuts the
            // low end by about 6 dB.
            double B0 = a * (a + 1 - (a - 1) * V + beta);//numerator 
            double B1 = 2 * a * (a - 1 - (a + 1) * V); //numerator 
            double B2 = a * (a + 1 - (a - 1) * V - beta);//numerator 
            double A0 = (a + 1 + (a - 1) * V + beta);//denominator
            double A1 = -2 * (a - 1 + (a + 1) * V);//denominator
            double A2 = (a + 1 + (a - 1) * V - beta);//denominator

            //第一项系数归一化处理
            coff[0] = B0 / A0;
            coff[1] = B1 / A0;
            coff[2] = B2 / A0;
            coff[3] = A1 / A0;
            coff[4] = A2 / A0;
        }

        /// <summary>
        /// 计算数字全通滤波器系数
        /// </summary>
        /// <param name="inQ"></param>
        /// <param name="F0"></param>
        /// <param name="coff"></param>
        private void DAP_AllPass(double inQ, double F0, double[] coff)
        {
            //全通滤波器的计算
            double alpha = F0 * 2 * Math.PI / Fs;
            // alpha again holds 2πF0/Fs, and beta the bandwidth term sin/(2Q).
            double beta = Math.Sin(alpha) / (2 * inQ);
            double gamma = Math.Cos(alpha);

            // The numerator is the denominator with its coefficients reversed, so |H| = 1 at every
            // frequency and this filter adds exactly 0 dB to the magnitude curve; only phase
            // changes, and no phase is drawn here.
            double B0 = 1 - beta; //numerator 
            double B1 = -2 * gamma;//numerator 
            double B2 = 1 + beta;//numerator 
            double A0 = 1 + beta; //denominator
            double A1 = -2 * gamma;//denominator
            double A2 = 1 - beta;//denominator

            //第一项系数归一化处理
            coff[0] = B0 / A0;
            coff[1] = B1 / A0;
            coff[2] = B2 / A0;
            coff[3] = A1 / A0;
            coff[4] = A2 / A0;
        }

        /// <summary>
        /// 计算数字可调Q值二阶高通滤波器系数
        /// </summary>
        /// <param name="inQ"></param>
        /// <param name="F0"></param>
        /// <param name="coff"></param>
        private void Variable_HighPass(double inQ, double F0, double[] coff)
        {
            //可调的高通滤波器的计算
            double alpha = F0 * 2 * Math.PI / Fs;
            double beta = Math.Sin(alpha) / (2 * inQ);
            double gamma = Math.Cos(alpha);
          
            // The numerator (1 + γ)/2·(1 − z^−1)² is zero at DC; at Fs/2 numerator and denominator
            // both sum to 2(1 + γ), and at F0 the amplitude equals Q, so Q 0.707 gives about −3
            // dB.
            double B0 = (1 + gamma) / 2;//numerator 
            double B1 = -1 * (1 + gamma);//numerator 
            double B2 = (1 + gamma) / 2;//numerator 
            double A0 = 1 + beta;//denominator
            double A1 = -2 * gamma;//denominator
            double A2 = 1 - beta;//denominator

            //第一项系数归一化处理
            coff[0] = B0 / A0;
            coff[1] = B1 / A0;
            coff[2] = B2 / A0;
            coff[3] = A1 / A0;
            coff[4] = A2 / A0;
        }

        /// <summary>
        /// 计算数字可调Q值二阶低通滤波系数
        /// </summary>
        /// <param name="inQ"></param>
        /// <param name="F0"></param>
        /// <param name="coff"></param>
        private void Variable_LowPass(double inQ, double F0, double[] coff)
        {
            //计算可调低通滤波器系数
            double alpha = F0 * 2 * Math.PI / Fs;
            double beta = Math.Sin(alpha) / (2 * inQ);
            double gamma = Math.Cos(alpha);
         
            // The numerator (1 − γ)/2·(1 + z^−1)² is zero at Fs/2, and at DC both sums equal 2(1 −
            // γ), so the passband is 0 dB; at F0 the amplitude equals Q.
            double B0 = (1 - gamma) / 2;
            double B1 = 1 - gamma;
            double B2 = (1 - gamma) / 2;
            double A0 = 1 + beta;
            double A1 = -2 * gamma;
            double A2 = 1 - beta;

            //第一项系数归一化处理
            coff[0] = B0 / A0;
            coff[1] = B1 / A0;
            coff[2] = B2 / A0;
            coff[3] = A1 / A0;
            coff[4] = A2 / A0;
        }

        /// <summary>
        /// HLP(6~48db Linkwitz/Butterworth/Bessel) 滤波器计算
        /// </summary>
        /// <param name="hlp"></param>
        /// <param name="hlp_size"></param>
        /// <param name="curvePoint"></param>
        /// <param name="pixel"></param>
        private void HlpCurve(HLPS[] hlp, int hlp_size, double[] curvePoint, int pixel)
        {
            //HLP系数矩阵为20个系数，最多能搭成4个BIQUAD。
            Byte mCoffGroupNum = 0;
            // coff is shared by every filter in the loop; HlpGetCoff zeroes it before each one, so
            // sections from an earlier filter can't leak into a later, shorter one.
            double[] coff = new double[20];
            for (int i = 0; i < hlp_size; i++)
            {
                if (hlp[i].Enable == true)
                {
                    HlpGetCoff(hlp[i], coff, out mCoffGroupNum);

                    //每个BIQUAD的响应逐一叠加到曲线上
                    for (int group = 0; group < mCoffGroupNum; group++)
                    {
                        // Section group occupies coff[5·group] to coff[5·group + 4] in the order
                        // num1, num2, num3, den2, den3, the same layout PeqCurve uses.
                        double num1 = coff[5 * group + 0];
                        double num2 = coff[5 * group + 1];
                        double num3 = coff[5 * group + 2];
                        double den2 = coff[5 * group + 3];
                        double den3 = coff[5 * group + 4];

                        for (int j = 0; j < pixel; j++)
                        {
                            // Same pixel-to-frequency mapping and |H|² evaluation as PeqCurve, so
                            // EQ and HLP responses line up pixel for pixel.
                            double logFreq = j * (CurveDotEnd - CurveDotStart) / pixel + CurveDotStart;
                            double wValue = 2.0 * Math.PI * Math.Pow(10, logFreq) / Fs;

                            double num_re = num1 + num2 * Math.Cos(wValue) + num3 * Math.Cos(2.0 * wValue);
                            double num_img = -num2 * Math.Sin(wValue) - num3 * Math.Sin(2.0 * wValue);
                            double den_re = den2 * Math.Cos(wValue) + 1 + den3 * Math.Cos(2.0 * wValue);
                            double den_img = -den2 * Math.Sin(wValue) - den3 * Math.Sin(2.0 * wValue);
                            double existValue = (num_re * num_re + num_img * num_img) / (den_re * den_re + den_img * den_img);
                            // Each section's power gain is multiplied in, so a four-section slope
                            // contributes four factors and their dB values add.
                            curvePoint[j] = curvePoint[j] * existValue;
                        }
                    }

                }

            }

        }

        /// <summary>
        /// Besser与Butterworth Filter函数计算系数
        /// </summary>
        private void DAPBesAndButLPF(Byte order, double F0, double[] coff, Byte type)
        {
            // Builds a low-pass of the given order as a cascade of bilinear-transformed sections;
            // type 1 selects one constant set and any other value the second. Each constant is
            // passed as the omega argument of the general helpers, and the section indices written
            // must stay within the count HlpGetCoff reports.
            double B1, A1 = 0;
            //BUTTERWORTH滤波器：给定级数的最平坦的频率

            double wc_ksai;

            //这两种滤波器的第一个单体结构相同，计算相同。
            double dt = Math.Tan(F0 * 2 * Math.PI / Fs / 2);

            // dt = 2·tan(π·F0/Fs) is the prewarped analog cutoff for a bilinear transform with s =
            // 2(1 − z^−1)/(1 + z^−1), so the digital design points fall exactly at F0; F0 = 1000
            // gives dt ≈ 0.1311. F0 must stay below Fs/2, where tan grows without bound.
            dt = dt * 2;

            switch (order)
            {
                default:
                    break;
                case 1:
                    GeneralLPF1stOrder(dt, 1.0, coff, 0);
                    break;//1-1stmaximally filater
                case 2:
                    // type is not read in this case, so both families share the Math.Sqrt(2)
                    // section.
                    wc_ksai = Math.Sqrt(2);
                    GeneralLPF2ndOrder(dt, wc_ksai, coff, 0);
                    break;//2-2ndmaximally filater
                case 3:
                    if (type == 1)//besselfilter
                    {
                        wc_ksai = 1.49128077;
                        // F0 is reused to hold the first-order constant; the cutoff was already
                        // folded into dt, so the result does not change.
                        F0 = 0.941600027;
                    }
                    else
                        wc_ksai = F0 = 1;//butterworthfilter
                    GeneralLPF2ndOrder(dt, wc_ksai, coff, 0);
                    GeneralLPF1stOrder(dt, F0, coff, 1);
                    break;//3-2ndand1stmaximeparton
                case 4:

                    if (type == 1)//besselfilter
                    {
                        wc_ksai = 1.31442234;
                        F0 = 1.80951759;
                    }
                    else
                    {
                        wc_ksai = 0.765366865;
                        F0 = 1.84775907;
                    }
                    GeneralLPF2ndOrder(dt, wc_ksai, coff, 0);
                    GeneralLPF2ndOrder(dt, F0, coff, 1);
                    break;//2-24ndmaximally
                case 5:

                    if (type == 1)//besselfilter
                    {
                        wc_ksai = 1.70310724;
                        B1 = 1.18115189;
                        // For order 5 the first-order stage is written to section 2 before
                        // sections 0 and 1 are filled; the cascade only multiplies, so section
                        // order does not affect the curve.
                        GeneralLPF1stOrder(dt, 0.926442077, coff, 2);
                    }
                    else
                    {
                        wc_ksai = 0.618033989;
                        B1 = 1.61803399;
                        GeneralLPF1stOrder(dt, 1.0, coff, 2);
                    }
                    GeneralLPF2ndOrder(dt, wc_ksai, coff, 0);
                    GeneralLPF2ndOrder(dt, B1, coff, 1);
                    break;//2-2ndand1stmaximally
                case 6:

                    if (type == 1)//besselfilter
                    {
                        wc_ksai = 1.81878137;
                        B1 = 1.59930837;
                        F0 = 1.07710536;
                    }
                    else
                    {
                        wc_ksai = 0.51763809;
                        B1 = 1.41421356;
                        F0 = 1.93185165;
                    }
                    GeneralLPF2ndOrder(dt, wc_ksai, coff, 0);
                    GeneralLPF2ndOrder(dt, B1, coff, 1);
                    GeneralLPF2ndOrder(dt, F0, coff, 2);
                    break;//3-24ndmaximally
                case 7:

                    if (type == 1)//besselfilter
                    {
                        wc_ksai = 1.76000587;
                        B1 = 1.50547109;
                        F0 = 0.993383451;
                        A1 = 0.919487156;
                    }
                    else
                    {
                        wc_ksai = 0.445041868;
                        B1 = 1.2469796;
                        F0 = 1.80193774;
                        A1 = 1.0;
                    }
                    GeneralLPF2ndOrder(dt, wc_ksai, coff, 0);
                    GeneralLPF2ndOrder(dt, B1, coff, 1);
                    GeneralLPF2ndOrder(dt, F0, coff, 2);
                    GeneralLPF1stOrder(dt, A1, coff, 3);
                    break;//3-24ndand1stmaximally
                case 8:

                    if (type == 1)//besselfilter
                    {
                        wc_ksai = 1.81936631;
                        B1 = 1.69465016;
                        F0 = 1.42227636;
                        A1 = 0.924348083;
                    }
                    else
                    {
                        wc_ksai = 0.390180644;
                        B1 = 1.11114047;
                        F0 = 1.66293922;
                        A1 = 1.96157056;
                    }
                    // Order 8 fills all four second-order sections, the full 20 coefficients.
                    GeneralLPF2ndOrder(dt, wc_ksai, coff, 0);
                    GeneralLPF2ndOrder(dt, B1, coff, 1);
                    GeneralLPF2ndOrder(dt, F0, coff, 2);
                    GeneralLPF2ndOrder(dt, A1, coff, 3);
                    break;//4-24ndmaximally
            }
        }

        /// <summary>
        /// 一阶滤波器表达式
        /// </summary>
        /// <param name="C1"></param>
        /// <param name="omega"></param>
        /// <param name="coff"></param>
        /// <param name="coffIndex"></param>
        private void GeneralLPF1stOrder(double C1, double omega, double[] coff, int coffIndex)
        {
            // With p = omega·C1 this is the bilinear form of p/(s + p): b0 = b1 = p/(p + 2) and
            // den2 = (p − 2)/(p + 2). Gain is 1 at DC and 0 at Fs/2, and with omega 1 and C1 = dt
            // the amplitude at F0 is 1/√2, about −3 dB. Only the five entries of section coffIndex
            // are written.
            int coffIndex5 = coffIndex * 5;
            //滤波器系数计算，A0
            coff[coffIndex5 + 0] = omega * C1 / (omega * C1 + 2);
            //滤波器系数计算，A1
            coff[coffIndex5 + 1] = coff[coffIndex5 + 0];
            //滤波器系数计算，A2
            coff[coffIndex5 + 2] = 0;
            //滤波器系数计算，B1
            coff[coffIndex5 + 3] = (omega * C1 - 2) / (omega * C1 + 2);
            //滤波器系数计算，B2
            coff[coffIndex5 + 4] = 0;

        }

        /// <summary>
        /// 二阶滤波器表达式
        /// </summary>
        /// <param name="C1"></param>
        /// <param name="omega"></param>
        /// <param name="coff"></param>
        /// <param name="coffIndex"></param>
        private void GeneralLPF2ndOrder(double C1, double omega, double[] coff, int coffIndex)
        {
            //设置滤波器系数与滤波器位置
            int coffIndex5 = coffIndex * 5;

            // Bilinear form of C1²/(s² + omega·C1·s + C1²): multiplying through by (1 + z^−1)²
            // gives the constant term a, the numerator C1²(1 + z^−1)², den2 = 2(C1² − 4)/a and
            // den3 = (4 − 2·omega·C1 + C1²)/a, with DC gain exactly 1. Example: C1 ≈ 0.1311 (F0
            // 1000 Hz) and omega √2 give a ≈ 4.388, b0 ≈ 0.00392, den2 ≈ −1.815, den3 ≈ 0.831.
            double a = 2 * omega * C1 + 4 + C1 * C1;
            //A0
            coff[coffIndex5 + 0] = C1 * C1 / a;
            //A1
            coff[coffIndex5 + 1] = 2 * coff[coffIndex5 + 0];
            //A2
            coff[coffIndex5 + 2] = coff[coffIndex5 + 0];
            //B1
            coff[coffIndex5 + 3] = 2 * (C1 * C1 - 4) / a;
            //B2
            coff[coffIndex5 + 4] = (4 - 2 * omega * C1 + C1 * C1) / a;

        }

        /// <summary>
        /// Besser与Butterworth Filter函数计算系数
        /// 高通滤波器
        /// </summary>
        private void DAPBesAndButHPF(Byte order, double F0, double[] coff, Byte type)
        {
            // High-pass counterpart of DAPBesAndButLPF with the same per-order constants, apart
            // from order 2; the sections go through GeneralHPF2ndOrder and GeneralHPF1stOrder.
            double B1, A1;
            //BUTTERWORTH滤波器：给定级数的最平坦的频率
            double wc_ksai;

            //这两种滤波器的第一个单体结构相同，计算相同。
            double dt = Math.Tan(F0 * 2 * Math.PI / Fs / 2);
            // wd = 2·tan²(π·F0/Fs) is taken before dt is doubled; with dt = 2·tan it lets the
            // high-pass helpers reduce to expressions in t = tan(π·F0/Fs). F0 1000 Hz gives t ≈
            // 0.0655, wd ≈ 0.00859 and dt ≈ 0.1311.
            double wd = 2.0 * dt * dt;

            dt = dt * 2;

            switch (order)
            {
                default:
                    break;
                case 1:
                    GeneralHPF1stOrder(dt, wd, 1.0, coff, 0);
                    break;//1-1stmaximallyfilter
                case 2:
                    // Order 2 is the only case that tests type > 0, so any non-zero butt_Type
                    // takes the first constant here, while the other orders need exactly 1.
                    if (type > 0)
                        wc_ksai = 1.73205081;
                    else
                        wc_ksai = 1.41421356;
                    GeneralHPF2ndOrder(dt, wd, wc_ksai, coff, 0);
                    break;//2-2ndmaximallyfilter
                case 3:
                    if (type == 1)//besselfilter
                    {
                        wc_ksai = 1.49128077;
                        F0 = 0.941600027;
                    }
                    else
                        wc_ksai = F0 = 1;//butterworthfilter
                    GeneralHPF2ndOrder(dt, wd, wc_ksai, coff, 0);
                    // F0 again holds the first-order constant, after dt and wd have used the real
                    // cutoff.
                    GeneralHPF1stOrder(dt, wd, F0, coff, 1);
                    break;//3-2ndand1stmaximeparton
                case 4:
                    if (type == 1)//besselfilter
                    {
                        wc_ksai = 1.31442234;
                        F0 = 1.80951759;
                    }
                    else
                    {
                        wc_ksai = 0.765366865;
                        F0 = 1.84775907;
                    }
                    GeneralHPF2ndOrder(dt, wd, wc_ksai, coff, 0);
                    GeneralHPF2ndOrder(dt, wd, F0, coff, 1);
                    break;//2-24ndmaximallyfilter
                case 5:
                    if (type == 1)//besselfilter
                    {
                        wc_ksai = 1.70310724;
                        B1 = 1.18115189;
                        A1 = 0.926442077;
                    }
                    else
                    {
                        wc_ksai = 0.618033989;
                        B1 = 1.61803399;
                        A1 = 1;
                    }
                    GeneralHPF2ndOrder(dt, wd, wc_ksai, coff, 0);
                    GeneralHPF2ndOrder(dt, wd, B1, coff, 1);
                    GeneralHPF1stOrder(dt, wd, A1, coff, 2);
                    break;//2-2ndand1stmaximallyfilter
                case 6:

                    if (type == 1)//besselfilter
                    {
                        wc_ksai = 1.81878137;
                        B1 = 1.59930837;
                        A1 = 1.07710536;
                    }
                    else
                    {
                        wc_ksai = 0.51763809;
                        B1 = 1.41421356;
                        A1 = 1.93185165;
                    }
                    GeneralHPF2ndOrder(dt, wd, wc_ksai, coff, 0);
                    GeneralHPF2ndOrder(dt, wd, B1, coff, 1);
                    GeneralHPF2ndOrder(dt, wd, A1, coff, 2);
                    break;//3-24ndmaximallyfilter
                case 7:
                    if (type == 1)//besselfilter
                    {
                        wc_ksai = 1.76000587;
                        B1 = 1.50547109;
                        F0 = 0.993383451;
                        A1 = 0.919487156;
                    }
                    else
                    {
                        wc_ksai = 0.445041868;
                        B1 = 1.2469796;
                        F0 = 1.80193774;
                        A1 = 1.0;
                    }
                    GeneralHPF2ndOrder(dt, wd, wc_ksai, coff, 0);
                    GeneralHPF2ndOrder(dt, wd, B1, coff, 1);
                    GeneralHPF2ndOrder(dt, wd, F0, coff, 2);
                    GeneralHPF1stOrder(dt, wd, A1, coff, 3);
                    break;//3-24ndand1stmaximallyfilter
                case 8:

                    if (type == 1)//besselfilter
                    {
                        wc_ksai = 1.81936631;
                        B1 = 1.69465016;
                        F0 = 1.42227636;
                        A1 = 0.924348083;
                    }
                    else
                    {
                        wc_ksai = 0.390180644;
                        B1 = 1.11114047;
                        F0 = 1.66293922;
                        A1 = 1.96157056;
                    }
                    GeneralHPF2ndOrder(dt, wd, wc_ksai, coff, 0);
                    GeneralHPF2ndOrder(dt, wd, B1, coff, 1);
                    GeneralHPF2ndOrder(dt, wd, F0, coff, 2);
                    GeneralHPF2ndOrder(dt, wd, A1, coff, 3);
                    break;//4-24ndmaximallyfilter
            }
        }
        #endregion

        #region LR

        /// <summary>
        /// Linkwitz low-pass of the given order, built from the same bilinear helpers; orders 2, 4
        /// and 8 duplicate sections, so their response is the square of a lower-order one.
        /// </summary>
        private void DAPLinkwitzLPF(Byte order, double F0, double[] coff)
        {
            //计算系数
            double dt = Math.Tan(F0 * 2 * Math.PI / Fs / 2);
            dt = dt * 2;
            switch (order)
            {
                default:
                    break;
                case 2:
                    GeneralLPF1stOrder(dt, 1.0, coff, 0);
                    // Section 0 must be computed before this copy reads it: two identical
                    // first-order stages, each −3 dB at F0, give −6 dB at F0 and 12 dB/oct.
                    for (int i = 0; i < 5; i++)
                    {
                        coff[i + 5] = coff[i];
                    }
                    break;//2-2ndmaximallyfilter; 12dB/octave ordiuary: 2×6 LPF
                case 3:
                    GeneralLPF2ndOrder(dt, 1.41421356, coff, 0);

                    GeneralLPF1stOrder(dt, 1, coff, 1);
                    break;//3-2ndand1stmaximeparton; 18dB/octave
                case 4:
                    // Order 4 squares one second-order section with Math.Sqrt(2) as its omega
                    // argument; that section is −3 dB at F0 (|1/(j·√2)| at s = j·C1), so the pair
                    // is −6 dB.
                    GeneralLPF2ndOrder(dt, Math.Sqrt(2), coff, 0);
                    for (int i = 0; i < 5; i++)
                    {
                        coff[i + 5] = coff[i];//24dB/octave speaker cut LPF
                    }

                    break;//2-24ndmaximally
                case 5:

                    GeneralLPF2ndOrder(dt, 0.765366865, coff, 0);
                    GeneralLPF2ndOrder(dt, 1.84775907, coff, 1);
                    GeneralLPF1stOrder(dt, 1.0, coff, 2);

                    break;//2-2ndand1stmaximally
                case 6:
                    GeneralLPF2ndOrder(dt, 0.765366865, coff, 0);
                    GeneralLPF2ndOrder(dt, 1.84775907, coff, 1);
                    GeneralLPF2ndOrder(dt, 1.41421356, coff, 2);
                    break;//3-24ndmaximally

                case 7:
                    GeneralLPF2ndOrder(dt, 0.51763809, coff, 0);
                    GeneralLPF2ndOrder(dt, 1.41421356, coff, 1);
                    GeneralLPF2ndOrder(dt, 1.93185165, coff, 2);
                    GeneralLPF1stOrder(dt, 1.0, coff, 3);
                    break;//3-24ndand1stmaximally
                 

                case 8:
                    GeneralLPF2ndOrder(dt, 0.765366865, coff, 0);
                    GeneralLPF2ndOrder(dt, 1.84775907, coff, 1);

                    // Sections 0 and 1 are copied into 2 and 3, so the eighth-order power gain is
                    // the square of the fourth-order one and every dB value doubles.
                    for (int i = 0; i < 5; i++)
                    {
                        coff[i + 10] = coff[i];
                        coff[i + 15] = coff[i + 5];
                    }
                    break;//4-24ndmaximally

            }

        }

        /// <summary>
        /// High-pass mirror of DAPLinkwitzLPF: it passes wd and the doubled dt to the high-pass
        /// helpers and duplicates sections the same way for orders 2, 4 and 8.
        /// </summary>
        private void DAPLinkwitzHPF(Byte order, double F0, double[] coff)
        {
            //计算系数
            double dt = Math.Tan(F0 * 2 * Math.PI / Fs / 2);
            double wd = 2.0 * dt * dt;
            dt = dt * 2;
            switch (order)
            {
                default:
                    break;
                case 2:
                    // Two identical first-order high-pass stages, each −3 dB at F0, give −6 dB
                    // there.
                    GeneralHPF1stOrder(dt, wd, 1.0, coff, 0);
                    for (int i = 0; i < 5; i++)
                    {
                        coff[i + 5] = coff[i];
                    }
                    break;//2-2ndmaximallyfilter; 12dB/octave ordiuary: 2×6 HPF
                case 3:
                    GeneralHPF2ndOrder(dt, wd, 1.41421356, coff, 0);
                    GeneralHPF1stOrder(dt, wd, 1.0, coff, 1);
                    break;//3-2ndand1stmaximeparton; 18dB/octave
                case 4:
                    GeneralHPF2ndOrder(dt, wd, 1.41421356, coff, 0);
                    for (int i = 0; i < 5; i++)
                    {
                        coff[i + 5] = coff[i];//24dB/octave speaker cut HPF
                    }

                    break;//2-24ndmaximally
                case 5:

                    GeneralHPF2ndOrder(dt, wd, 0.765366865, coff, 0);
                    GeneralHPF2ndOrder(dt, wd, 1.84775907, coff, 1);
                    GeneralHPF1stOrder(dt, wd, 1, coff, 2);
                    break;//2-2ndand1stmaximallyfilterc

                case 6:
                    GeneralHPF2ndOrder(dt, wd, 0.765366865, coff, 0);
                    GeneralHPF2ndOrder(dt, wd, 1.84775907, coff, 1);
                    GeneralHPF2ndOrder(dt, wd, 1.41421356, coff, 2);
                    break;//3-24ndmaximallyfilter

                case 7:
                    GeneralHPF2ndOrder(dt, wd, 0.51763809, coff, 0);
                    GeneralHPF2ndOrder(dt, wd, 1.41421356, coff, 1);
                    GeneralHPF2ndOrder(dt, wd, 1.93185165, coff, 2);
                    GeneralHPF1stOrder(dt, wd, 1, coff, 3);
                    break;//3-24ndand1stmaximallyfilter

                case 8:
                    GeneralHPF2ndOrder(dt, wd, 0.765366865, coff, 0);
                    GeneralHPF2ndOrder(dt, wd, 1.84775907, coff, 1);
                    // Copying sections 0 and 1 into 2 and 3 squares the fourth-order high-pass
                    // power gain, doubling its dB values.
                    for (int i = 0; i < 5; i++)
                    {
                        coff[i + 10] = coff[i];
                        coff[i + 15] = coff[i + 5];
                    }
                    break;//4-24ndmaximallyfilter
            }
        }

        /// <summary>
        /// 高通滤波器一阶滤波器的表达式
        /// </summary>
        /// <param name="C1"></param>
        /// <param name="a2"></param>
        /// <param name="a3"></param>
        /// <param name="coff"></param>
        /// <param name="coffIndex"></param>
        private void GeneralHPF1stOrder(double C1, double a2, double a3, double[] coff, int coffIndex)
        {
            //滤波器系数，A0B1B2A1A2代入第coffIndex组
            int coffIndex5 = coffIndex * 5;
            // With C1 = 2t and a2 = 2t² (t = tan(π·F0/Fs)) this is the bilinear form of s/(s + p)
            // with pole p = dt/a3: b0 = a3/(t + a3), b1 = −b0, den2 = (t − a3)/(t + a3). Gain is 0
            // at DC and 1 at Fs/2. The low-pass helper puts its pole at dt·omega, so the same
            // constant moves the high-pass pole the opposite way.
            coff[coffIndex5 + 0] = a3 * C1 / (a2 + a3 * C1);
            coff[coffIndex5 + 1] = -coff[coffIndex5 + 0];
            coff[coffIndex5 + 2] = 0;
            coff[coffIndex5 + 3] = -((a3 * C1 - a2) / (a2 + a3 * C1));
            coff[coffIndex5 + 4] = 0;
        }

        /// <summary>
        /// 高通滤波器二阶滤波器的表达式
        /// </summary>
        /// <param name="C1"></param>
        /// <param name="a2"></param>
        /// <param name="a3"></param>
        /// <param name="coff"></param>
        /// <param name="coffIndex"></param>
        private void GeneralHPF2ndOrder(double C1, double a2, double a3, double[] coff, int coffIndex)
        {
            //设置滤波器系数与滤波器位置
            int coffIndex5 = coffIndex * 5;

            // With C1 = 2t and a2 = 2t², b = 4t²(t² + a3·t + 1), so b0 = 1/(t² + a3·t + 1), den2 =
            // 2(t² − 1)/(t² + a3·t + 1) and den3 = (t² − a3·t + 1)/(t² + a3·t + 1). The numerator
            // b0(1 − z^−1)² is zero at DC, and at Fs/2 both sums equal 4/(t² + a3·t + 1), giving
            // unity gain.
            double b = (a2 * a2 + a2 * a3 * C1 + C1 * C1);
            //A0
            coff[coffIndex5 + 0] = C1 * C1 / b;
            //A1
            coff[coffIndex5 + 1] = -2 * coff[coffIndex5 + 0];
            //A2
            coff[coffIndex5 + 2] = coff[coffIndex5 + 0];
            //B1
            coff[coffIndex5 + 3] = -(2 * (C1 * C1 - a2 * a2) / b);
            //B2
            coff[coffIndex5 + 4] = (a2 * a2 - a2 * a3 * C1 + C1 * C1) / b;
        }
        #endregion


    }
}

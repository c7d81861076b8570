/*
 * Static helpers that copy and compare whole banks of EQS and HLPS settings, and turn filter
 * coefficients into the layout sent to the processor. The copy methods write field by field into
 * existing destination objects. The compare methods return false at the first field that differs.
 * HlpGetCoff and EqGetCoff first let the shared FilterCurve fill an array of five values per
 * group, then pass the array through CoffToDspFormat, which reorders each group in place.
 */
using System;

namespace CydeVik
{
    public static class StaticFunc
    {
        /// <summary>
        /// A single FilterCurve instance is shared by every call, and both coefficient methods go
        /// through it.
        /// </summary>
        private static FilterCurve fcurve = new FilterCurve();

        /// <summary>
        /// Both arrays need at least 31 non-null entries. Values are copied into the existing
        /// destination objects, so anyone holding those objects sees the new values. The method
        /// returns without copying if either array is null.
        /// </summary>
        public static void CopyEqs(EQS[] srcEq, EQS[] destEq)
        {
            if (destEq == null || srcEq == null)
                return;

            for (int i = 0; i < 31; i++)
            {
                destEq[i].Fc = srcEq[i].Fc;
                destEq[i].Gain = srcEq[i].Gain;
                destEq[i].Q = srcEq[i].Q;
                destEq[i].Type = srcEq[i].Type;
                destEq[i].Enable = srcEq[i].Enable;
            }
        }

        /// <summary>
        /// Fc, Type and Enable must match exactly, but Gain and Q may differ by up to 0.03. Gains
        /// of 1.00 and 1.02 count as equal; 1.00 and 1.05 do not.
        /// </summary>
        public static bool CompareEq(EQS[] srcEq, EQS[] destEq)
        {
            for (int i = 0; i < 31; i++)
            {
                if (srcEq[i].Fc != destEq[i].Fc)
                    return false;
                if (Math.Abs(srcEq[i].Gain - destEq[i].Gain) > 0.03)
                    return false;

                if (Math.Abs(srcEq[i].Q - destEq[i].Q) > 0.03)
                    return false;

                if (srcEq[i].Type != destEq[i].Type)
                    return false;

                if (srcEq[i].Enable != destEq[i].Enable)
                    return false;
            }

            return true;
        }


        /// <summary>
        /// Only the first two entries are copied, and the destination's Q_Value and Gain_Value are
        /// left untouched.
        /// </summary>
        public static void CopyHlpsTo(HLPS[] srcHlps, HLPS[] destHlps)
        {
            if (srcHlps == null || destHlps == null)
                return;
            for (int a = 0; a < 2; a++)
            {
                destHlps[a].Fc = srcHlps[a].Fc;
                destHlps[a].hiLowType = srcHlps[a].hiLowType;
                destHlps[a].Slope = srcHlps[a].Slope;
                destHlps[a].filterType = srcHlps[a].filterType;
                destHlps[a].butt_Type = srcHlps[a].butt_Type;  
                destHlps[a].Enable = srcHlps[a].Enable;
                
            }
        }



        /// <summary>
        /// Checks the same six fields that CopyHlpsTo copies, so Q_Value and Gain_Value never
        /// affect the result.
        /// </summary>
        public static bool CompareHlps(HLPS[] srcHlps, HLPS[] destHlps)
        {
            for (int a = 0; a < 2; a++)
            {
                if (destHlps[a].Fc != srcHlps[a].Fc)
                    return false;

                if (destHlps[a].hiLowType != srcHlps[a].hiLowType)
                    return false;

                if (destHlps[a].Slope != srcHlps[a].Slope)
                    return false;

                if (destHlps[a].filterType != srcHlps[a].filterType)
                    return false;

                if (destHlps[a].butt_Type != srcHlps[a].butt_Type)
                    return false;

                if (destHlps[a].Enable != srcHlps[a].Enable)
                    return false;
            }

            return true;
        }


        public static void HlpGetCoff(HLPS hlp, double[] coff, out byte mCoffGroupNum)
        {
            fcurve.HlpGetCoff(hlp, coff, out mCoffGroupNum);

            // coff must hold at least 20 values. Groups from the returned count up to the fourth
            // are filled with 1,0,0,0,0, which becomes 0,0,1,0,0 after reordering. The output
            // therefore always has at least four groups.
            if (mCoffGroupNum < 4)
            {
                //need padding
                for (int a = mCoffGroupNum; a < 4; a++)
                {
                    coff[5 * a] = 1.0;
                    coff[5 * a + 1] = 0;
                    coff[5 * a + 2] = 0;
                    coff[5 * a + 3] = 0;
                    coff[5 * a + 4] = 0;
                }

                mCoffGroupNum = 4;
            }

            CoffToDspFormat(coff, mCoffGroupNum);
        }


        public static void EqGetCoff(EQS eq, double[] coff)
        {
            fcurve.EqGetCoff(eq, coff);

            CoffToDspFormat(coff, 1);
        }

        /// <summary>
        /// Reorders each five-value group in place: the first three values are reversed, and the
        /// last two are swapped and negated. For example, 1,2,3,4,5 becomes 3,2,1,-5,-4. Groups at
        /// or beyond num are left alone.
        /// </summary>
        private static void CoffToDspFormat(double[] coff, byte num)
        {
            for (int a = 0; a < num; a++)
            {
                double temp1 = coff[5 * a];
                double temp2 = coff[5 * a + 1];
                double temp3 = coff[5 * a + 2];
                double temp4 = coff[5 * a + 3];
                double temp5 = coff[5 * a + 4];

                coff[5 * a] = temp3;            //le0
                coff[5 * a + 1] = temp2;        //le1
                coff[5 * a + 2] = temp1;        //le2
                coff[5 * a + 3] = -1.0 * temp5;   //re0
                coff[5 * a + 4] = -1.0 * temp4;   //re1

            }
        }


    }
}

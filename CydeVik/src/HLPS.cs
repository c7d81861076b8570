/*
 * Holds settings for one high- or low-pass filter: the fields shown plus a Q and gain marked as
 * not shown. The default is a disabled filter at Fc 20 with slope index 1, Butterworth type 0 and
 * Q 0.707.
 */
namespace CydeVik
{
    public class HLPS 
    {
        //Group member variable 
        public int Fc;
        public int hiLowType;       // 0:Hi; 1:Low
        public int Slope;           // 0:0db/oct 1:6db/oct 2:12db/oct...,5 for 30db/oct
        public int filterType;       // 0:butt 1:Bessel 2:LinkR 3:Tcheby
        public int butt_Type;       // 0:2pole 1:5th 2:4pole_Peak   ,for butt 24db/oct
        public bool Enable;
        //no show
        public double Q_Value;
        public double Gain_Value;

        public HLPS()
        {
            Fc = 20;
            hiLowType = 0;
            Enable = false;
            Slope = 1;
            filterType = 0;
            butt_Type = 0;
            Q_Value = 0.707;
            Gain_Value = 0.0;
        }


        /// <summary>
        /// Copies all eight fields, including Q_Value and Gain_Value, which StaticFunc.CopyHlpsTo
        /// leaves out.
        /// </summary>
        public void CopyFrom(HLPS srcHlps)
        {
            Fc = srcHlps.Fc;
            hiLowType = srcHlps.hiLowType;
            Slope = srcHlps.Slope;
            filterType = srcHlps.filterType;
            butt_Type = srcHlps.butt_Type;
            Enable = srcHlps.Enable;
            Q_Value = srcHlps.Q_Value;
            Gain_Value = srcHlps.Gain_Value;
        }

        /// <summary>
        /// Compares every field exactly, including the doubles Q_Value and Gain_Value. Two filters
        /// can therefore differ here yet still match in StaticFunc.CompareHlps.
        /// </summary>
        public bool CompareData(HLPS hlps)
        {
            if (hlps.Fc != Fc)
                return false;
            if (hlps.hiLowType != hiLowType)
                return false;
            if (hlps.Slope!= Slope)
                return false;
            if (hlps.filterType != filterType)
                return false;
            if (hlps.butt_Type != butt_Type)
                return false;
            if (hlps.butt_Type != butt_Type)
                return false;

            if (hlps.Enable != Enable)
                return false;
            if (hlps.Q_Value != Q_Value)
                return false;
            if (hlps.Gain_Value != Gain_Value)
                return false;
            return true;
        }

    }
}

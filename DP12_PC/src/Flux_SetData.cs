/*
 * Holds the editable EQ filter state for the Flux platform: Flux_SetData owns a 4 by
 * (Max_Out_Ch+1) grid of Flux_OutputSet, and each of those owns a 4 by 2 grid of HLPS filters.
 * CompareData and CopyDataTo walk both grids in the same order and hand each cell to HLPS, so two
 * instances can be diffed or synced cell by cell. Reset works by building a fresh default instance
 * and copying it over this one.
 */
using System.Windows.Forms;
using CydeVik;


namespace DP12_PC
{
    public class Flux_Param
    {
        /// <summary>
        /// Static EQ gain bounds and default, shared by all instances; the float literals widen to
        /// double.
        /// </summary>
        public static double Flux_EqGainMax = 12.0f;
        public static double Flux_EqGainMin = -20.0f;  
        public static double Flux_EqGainDefault = 0.0f;

        public Flux_Param()
        {
        }
    }

    public class Flux_SetData
    { 
        public bool    bMainOrMix = true;
        public bool[]  bEqViewSelectedPath = new bool[16];
        public Flux_OutputSet[,] mFluxOutputSet = new Flux_OutputSet[4,MP6X_Param.Max_Out_Ch+1];

        public Flux_SetData()
        {
            for (int i = 0; i < 16; i++)
                bEqViewSelectedPath[i] = false;

            bEqViewSelectedPath[0] = true;

            for (int j = 0; j < 4; j++)
            {
                for (int ch = 0; ch < MP6X_Param.Max_Out_Ch + 1; ch++)
                {
                    mFluxOutputSet[j,ch] = new Flux_OutputSet();
                }
            }
        }

        public bool CompareData(Flux_SetData inData)
        {
            for (int j = 0; j < 4; j++)
            {
                // Covers columns 0 to Max_Out_Ch-1 and returns false at the first HLPS that
                // differs.
                for (int i = 0; i < MP6X_Param.Max_Out_Ch; i++)
                {
                    if (!mFluxOutputSet[j, i].CompareData(inData.mFluxOutputSet[j, i]))
                        return false;
                }
            }

            return true;
        }

        public void CopyDataTo(Flux_SetData dstData) 
        {
            for (int j = 0; j < 4; j++)
            {
                for (int i = 0; i < MP6X_Param.Max_Out_Ch; i++)
                {
                    // Writes into the destination's own HLPS objects rather than replacing them,
                    // so dstData must be a constructed instance.
                    mFluxOutputSet[j,i].CopyDataTo(dstData.mFluxOutputSet[j, i]);
                }
            }
           
        }

        public void Reset()
        {
            // Only what CopyDataTo copies is restored; bMainOrMix and bEqViewSelectedPath keep
            // their current values.
            Flux_SetData mTemp = new Flux_SetData();
            mTemp.CopyDataTo(this);
        }

    }

    public class Flux_OutputSet
    {
        //Dsp related
        public HLPS[,] mHlps = new HLPS[4,2];

        public Flux_OutputSet()
        {
            for (int j = 0; j < 4; j++)
            {
                for (int i = 0; i < 2; i++)
                {
                    mHlps[j,i] = new HLPS();
                    mHlps[j,i].filterType = 2;
                }
            }        
        }

        public bool CompareData(Flux_OutputSet inData)
        {
            for (int j = 0; j < 4; j++)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (!mHlps[j,i].CompareData(inData.mHlps[j, i]))
                        return false;
                }
            }
            
            return true;
        }

        public void CopyDataTo(Flux_OutputSet dstData)
        {
            for (int j = 0; j < 4; j++)
            {
                for (int i = 0; i < 2; i++)
                {
                    dstData.mHlps[j, i].CopyFrom(mHlps[j, i]);
                }
            }
        }

    }

}

/*
 * Holds one equalizer band's settings, defaulting to an enabled band at Fc 20 with zero gain and Q
 * 4.3. It can copy another band's five fields and compare against them.
 */
using System;

namespace CydeVik
{
	public class EQS
	{
        public ushort Fc;
        public float Gain;
        public float Q;
        public byte Type;     //LPF, HPF, BPF, PEAK, APF, HS, LS
        public bool Enable;

		public EQS()
		{
			Fc = 20;
			Gain = 0;
			Q = (float)4.3;
            Type = 0;
		    Enable = true;
		}


        public void CopyFrom(EQS srcEQS)
        {
            this.Fc = srcEQS.Fc;
            this.Gain = srcEQS.Gain;
            this.Q = srcEQS.Q;
            this.Type = srcEQS.Type;
            this.Enable = srcEQS.Enable;
        }

        /// <summary>
        /// Uses exact float equality, unlike StaticFunc.CompareEq, which allows a difference of
        /// 0.03 on Gain and Q.
        /// </summary>
        public bool CompareData(EQS eq)
        {
            if (eq.Fc != Fc)
                return false;
            if (eq.Gain != Gain)
                return false;
            if (eq.Q != Q)
                return false;
            if (eq.Type != Type)
                return false;
            if (eq.Enable != Enable)
                return false;
            return true;
        }

	}
}

/*
 * A System.Timers.Timer that also carries a settable integer ID; the second constructor sets
 * Interval, in milliseconds.
 */
using System.Timers;

namespace DP12_PC
{
    class MyTaskTimer : Timer
    {
        private int id;

        public int ID
        {
            get { return id; }
            set { id = value; }
        }
        public MyTaskTimer()
            : base()
        {

        }
        public MyTaskTimer(double interval)
            : base()
        {
            Interval = interval;
        }
    }
}

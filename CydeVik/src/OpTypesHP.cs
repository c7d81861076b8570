/*
 * Shared enumerations for filter, slope and type choices, the direction that the slider reports in
 * its change events, and a plain struct of start and end coordinates.
 */
namespace CydeVik
{
    public enum HLP_TPYE
    {
        HLP_TYPE_H,
        HLP_TYPE_L
    }

    public enum Filter_Type
    {
        FILTER_BUTT = 0,
        FILTER_LINK = 1,
        FILTER_NONE = 2,

        FILTER_NOTCH = 3,
        FILTER_HIGH_SHELF = 4,
        FILTER_LOW_SHELF = 5,
        FILTER_VARIABLE = 6,

        FILTER_ALL_PASS = 7,

        /// <summary>
        /// FILTER_MAX is one past the highest type value.
        /// </summary>
        FILTER_MAX = 8
    }

    public enum Slope_Type
    {
        Slope6 = 0,
        Slope12 = 1,
        Slope18 = 2,
        Slope24 = 3,
        Slope30 = 4,
        Slope36 = 5,
        Slope42 = 6,
        Slope48 = 7
    }

    public enum Butt_Type
    {
        Type_1 = 0,
        Type_2 = 1,
        Type_None = 2
    }

    public enum ValueStatus
    {
        Add,
        Subtract,
        None
    }

    public struct circleData
    {
        public int cStartX;
        public int cStartY;
        public int cEndX;
        public int cEndY;
    }
    
}

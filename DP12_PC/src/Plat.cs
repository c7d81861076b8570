/*
 * Process-wide platform selection stored in mutable static fields and read elsewhere at run time;
 * when CurPlat is Plat_Flux, MulLanguage forces English.
 */
namespace DP12_PC
{
    public static class Plat
    {
        public static PlatType CurPlat = PlatType.Plat_MP6X;
        public static SubTypeMP6X mp6xSubPlat = SubTypeMP6X.SubPlatMP6X_Belmevio;
        public enum PlatType
        {
            Plat_MP6X = 0,
            Plat_Flux,
            Plat_Max,
        }

        public enum SubTypeMP6X
        {
            SubPlatMP6X_BrabeDex = 0,
            SubPlatMP6X_RALDANEX,
            SubPlatMP6X_SolviVik,
            SubPlatMP6X_Belmevio,
            SubPlatMP6X_MidaRa,
            SubPlatMP6X_Max,
        }

    }
}

/*
 * Fills the public UI fields with the colours, name, logo, version, manufacturer mask, file image
 * and file colour for the current platform. The private preset fields below are set by their
 * initializers before the constructor body runs. The constructor then copies one preset per field
 * into the public fields, chosen by Plat.CurPlat and, for MP6X, by Plat.mp6xSubPlat. The object is
 * not updated if Plat changes later.
 */
using System;
using System.Drawing;
using DP12_PC.Properties;

namespace DP12_PC
{
    /// <summary>
    /// Picks colours, name, logo, version and manufacturer mask from Plat at construction time;
    /// change Plat before creating this.
    /// </summary>
    public class DifferentUiSet
    {
        /// <summary>
        /// If no branch matches, this and the other Color fields stay default(Color), which is
        /// Color.Empty, and the Bitmap and string fields stay null.
        /// </summary>
        public Color mTopBackColor;
        public Color mMainBackColor;
        public string mDefaultSoftName;
        /// <summary>
        /// Holds a reference to the Bitmap in the chosen LOGO_ field, so both fields point to the
        /// same object.
        /// </summary>
        public Bitmap mProductLogo;
        public string mProductVersion ;
        /// <summary>
        /// Stays 0xffffffff if no branch matches, for example an unlisted sub-platform.
        /// </summary>
        public uint ManuMaskId = 0xffffffff;

        public Bitmap mFileBackImage;
        public Color mFileColor;
        
        //名称/产品color
        private string DefaultMP6XName  = "AP Tool          ";
        private string DefaultFluxName  = "Flux              ";
        private string DefaultRaldaNexName = "HA-ROLE DSP GUI       ";
        private string DefaultFPToolName  = "FP Tool         ";
        private string DefaultBelmevioName   = "BELMEVIO DSP        ";
        private string DefaultMidaRaName    = "MIDARA DSP TOOL    ";

        //Version
        private string PC_MP6X_Version = "v2.11";
        /// <summary>
        /// Only the Flux branch uses this version; every MP6X sub-platform gets PC_MP6X_Version.
        /// </summary>
        private string PC_Flux_Version = "v 1.0.5";

        //ManuID
        private uint ManMaskBrabeDex = 0x80000000;
        /// <summary>
        /// BrabeDex, Belmevio and MidaRa all share ManMaskBrabeDex. Only RALDANEX, SolviVik
        /// (through ManMask_LorraTix) and Flux get a mask of their own.
        /// </summary>
        private uint ManMask_RALDANEX = 0x21000000;
        private uint ManMask_Flux    = 0x22000000;
        private uint ManMask_LorraTix = 0x23000000;

        //File图片
        private Bitmap Image_File_Brabedex = Resources.MP6X_Color;
        /// <summary>
        /// The SolviVik branch is the only one that uses this image.
        /// </summary>
        private Bitmap Image_FileLorraTix = Resources.RALVAVO_FileBackColor;
        /// <summary>
        /// Flux takes a top-button resource as its file background image.
        /// </summary>
        private Bitmap Image_FileFlux = Resources.Flux_TopButtonUnClicked;
        private Bitmap Image_FileBELMEVIO = Resources.BELMEVIO_FileBackColor;
        private Bitmap Image_FileMidaRa  = Resources.Midara_FileBackColor;

        //File颜色
        private Color colorFile_Brabedex = MP6X_Param.MP6X_TopLabelColor;
        /// <summary>
        /// BrabeDex, Belmevio and SolviVik use this white colour. MidaRa, RALDANEX and Flux use
        /// colorFile_Brabedex.
        /// </summary>
        private Color colorFile_LorraTix = Color.White;

        //MainLogo图片
        private Bitmap LOGO_BrabeDex           = Resources.MP6X_LOGO;
        private Bitmap LOGO_RALDANEX              = Resources.RaldaNex_Logo;
        private Bitmap LOGO_Flux                 = Resources.Flux_logo;
        /// <summary>
        /// The SolviVik branch is the only one that uses this logo.
        /// </summary>
        private Bitmap LOGO_RALVAVO               = Resources.RALVAVO_logo;
        private Bitmap LOGO_BELMEVIO                = Resources.BELMEVIO_Logo;
        private Bitmap LOGO_MIDARA                = Resources.MIDARA;

        /// <summary>
        /// Every field initializer above reads its Resources property on each construction, even
        /// for images the chosen branch never uses.
        /// </summary>
        public DifferentUiSet()
        {
            // Any platform type other than MP6X or Flux skips both branches and leaves the public
            // fields at their defaults.
            if (Plat.CurPlat == Plat.PlatType.Plat_MP6X)
            {
                // The sub-platform is checked only under MP6X. The Flux branch ignores
                // mp6xSubPlat.
                if (Plat.mp6xSubPlat == Plat.SubTypeMP6X.SubPlatMP6X_BrabeDex)
                {
                    // BrabeDex uses a fixed dark grey of RGB 60,60,60 for both the top and main
                    // backgrounds, while Belmevio uses 57,57,57.
                    mTopBackColor = Color.FromArgb(60, 60, 60);
                    mMainBackColor = Color.FromArgb(60, 60, 60);
                    mDefaultSoftName = DefaultMP6XName;
                    ManuMaskId = ManMaskBrabeDex;
                    mProductLogo = LOGO_BrabeDex;
                    mProductVersion = PC_MP6X_Version;
                    mFileBackImage = Image_File_Brabedex;
                    // BrabeDex takes the white file colour, not colorFile_Brabedex.
                    mFileColor = colorFile_LorraTix;
                }
                else if (Plat.SubTypeMP6X.SubPlatMP6X_Belmevio == Plat.mp6xSubPlat)
                {
                    mTopBackColor = Color.FromArgb(57, 57, 57);
                    mMainBackColor = Color.FromArgb(57, 57, 57);
                    mDefaultSoftName = DefaultBelmevioName;
                    ManuMaskId = ManMaskBrabeDex;
                    mProductLogo = LOGO_BELMEVIO;
                    mProductVersion = PC_MP6X_Version;
                    mFileBackImage = Image_FileBELMEVIO;
                    mFileColor = colorFile_LorraTix;
                }
                else if (Plat.SubTypeMP6X.SubPlatMP6X_MidaRa == Plat.mp6xSubPlat)
                {
                    // MidaRa, RALDANEX and Flux all take their background colours from the
                    // MP6X_Param pair rather than from fixed RGB values.
                    mTopBackColor = MP6X_Param.MP6X_TopColor;
                    mMainBackColor = MP6X_Param.MP6X_MainBackColor;
                    mDefaultSoftName = DefaultMidaRaName;
                    ManuMaskId = ManMaskBrabeDex;
                    mProductLogo = LOGO_MIDARA;
                    mProductVersion = PC_MP6X_Version;
                    mFileBackImage = Image_FileMidaRa;
                    mFileColor = colorFile_Brabedex;
                }
                else if (Plat.SubTypeMP6X.SubPlatMP6X_RALDANEX == Plat.mp6xSubPlat)
                {
                    mTopBackColor = MP6X_Param.MP6X_TopColor;
                    mMainBackColor = MP6X_Param.MP6X_MainBackColor;
                    mDefaultSoftName = DefaultRaldaNexName;
                    ManuMaskId = ManMask_RALDANEX;
                    mProductLogo = LOGO_RALDANEX;
                    mProductVersion = PC_MP6X_Version;
                    // RALDANEX reuses the BrabeDex file image.
                    mFileBackImage = Image_File_Brabedex;
                    mFileColor = colorFile_Brabedex;
                }
                else if (Plat.SubTypeMP6X.SubPlatMP6X_SolviVik == Plat.mp6xSubPlat)
                {
                    // SolviVik is the only branch that uses this separate MP6X_Param colour pair.
                    mTopBackColor = MP6X_Param.FeiChangChengShi_TopColor;
                    mMainBackColor = MP6X_Param.FeiChangeChengShi_MainBackColor;
                    mDefaultSoftName = DefaultFPToolName;
                    ManuMaskId = ManMask_LorraTix;
                    mProductLogo = LOGO_RALVAVO;
                    mProductVersion = PC_MP6X_Version;
                    mFileBackImage = Image_FileLorraTix;
                    mFileColor = colorFile_LorraTix;
                }
            }
            else if (Plat.CurPlat == Plat.PlatType.Plat_Flux)
            {
                // Flux has no sub-platform check, so every Flux build gets this one set of values.
                mTopBackColor = MP6X_Param.MP6X_TopColor;
                mMainBackColor = MP6X_Param.MP6X_MainBackColor;
                mDefaultSoftName = DefaultFluxName;
                ManuMaskId = ManMask_Flux;
                mProductLogo = LOGO_Flux;
                mProductVersion = PC_Flux_Version;
                mFileBackImage = Image_FileFlux;
                mFileColor = colorFile_Brabedex;
            }
        }
    }
}

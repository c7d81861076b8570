/*
 * Groups the numeric codes of the DSP command set into enums: top-level command codes, sub-codes
 * for configuration, upgrade and read commands, and a two-value marker for entry from the
 * application or from BOOT. Every member has an explicit hexadecimal value, so reordering members
 * keeps their values, while editing a value changes the number that member gives when cast.
 */
namespace DP12_PC
{
    /// <summary>
    /// 命令枚举类型
    /// </summary>
    public enum Enum_DspSendCmd
    {
        /// <summary>
        /// The top-level codes run without gaps from 0x06 to 0x12, and the Flux pass-band command
        /// has its own code, separate from the ordinary pass-band command at 0x0d.
        /// </summary>
        DspSendCmd_Flux_PassBandOfOnePath = 0x06,
        DspSendCmd_UserSourceMemPrioty = 0x07,
        DspSendCmd_MixAuxOptBtCfg = 0x08,
        DspSendCmd_InputCfg = 0x09,
        DspSendCmd_MixHiLowCfg = 0x0a,
        DspSendCmd_OutputCfg = 0x0b,
        DspSendCmd_MainStatus = 0x0c,
        DspSendCmd_PassBandOfOnePath = 0x0d,
        DspSendCmd_EqOfOnePath = 0x0e,
        DspSendCmd_ReadParam = 0x0f,
        DspSendCmd_CfgDSP = 0x10,
        DspSendCmd_Upgrade = 0x11,
        DspSendCmd_GroupVolume = 0x12
    }

    /// <summary>
    /// 配置类型的子命令枚举
    /// </summary>
    public enum Enum_ConfigDspSubCmd
    {
        RefactoryDsp = 0x01,        //重启DSP                                
        SelfMute = 0x02,            //用户静音命令
        BeginRecvPathVolume = 0x03, //分组音量命令
        SetReadPsw = 0x04,          //设置读写密码
        SetPairAndDelayGroup = 0x05,//设置配对信息和组
        SetBluetoothNameAndPsw = 0x06,//设置蓝牙名称和密码
    };

    /// <summary>
    /// 升级子命令枚举类型
    /// </summary>
    public enum Enum_UpgradeSubCmd
    {
        BeginSendFileData = 0x01,
        SendFileDataOver = 0x02,
        /// <summary>
        /// No member takes 0x03, so casting 0x03 to this enum gives a value that matches no named
        /// member.
        /// </summary>
        McuRestart = 0x04,
        NotifyNomalMode = 0x05,
        NotifyUpgradeMode = 0x06
    }

    /// <summary>
    /// 进入程序的方式-是从应用程序.或者是BOOT
    /// </summary>
    public enum Enum_FromAppOrBoot
    {
        ProductDetail_App = 0x01,
        ProductDetail_Boot = 0x02
    }

    /// <summary>
    /// 查询类型子命令枚举
    /// </summary>
    public enum Enum_ReadDspSubCmd
    {
        EnumReadBaseDsp = 0x01,         //查询Dsp基本配置信息
        EnumReadMainRunStatus = 0x02,   //查询机器运行状态                                
        EnumReadEqAndPassBand = 0x03,    //普通EQ和普通频点
        EnumReadProductDetail = 0x04,       //获取产品详情
        EnumReadMcuRun = 0x05,       //获取Mcu的运行时长
        EnumReadFluxEqAndPassBand = 0x06, //Flux-EQ频点
    }
}

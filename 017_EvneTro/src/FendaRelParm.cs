/*
 * Carries settings into and results out of the card reader classes: a caller fills properties such
 * as SysDir, CscComCK and InputValule, passes the same instance to InitCard, ReadCard or
 * WriteCard, and then reads Message, OutValule and CheckPwd back from it. Every property is an
 * auto-property with no initializer, so strings, tables, arrays and lists start as null, ints at 0
 * and bools at false until someone assigns them. CscType is a one-property holder used as the
 * element type of the two card type lists.
 */
using System.Collections.Generic;
using System.Data;

namespace EvneTro
{
    /// <summary>
    /// The HCE-300, HCE-323 and LK-602 classes use only six members: SysDir is joined with a
    /// backslash and the DLL file name to find the native library, CscComCK names the serial port,
    /// and InputValule is the text to write. On return, Message holds a status text, OutValule
    /// holds the read text or an empty string, and CheckPwd is set to false when a read or write
    /// throws.
    /// </summary>
    public class FendaRelParm
    {
        /// <summary>
        /// 返回的ERP版本信息
        /// </summary>
        public string ErpVersion { get; set; }
        /// <summary>
        /// 返回码，0为成功,其他不成功
        /// </summary>
        public int RetCode { get; set; }
        /// <summary>
        /// 错误信息
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 返回读卡器类型，ICSTYLE：IC卡格式，CKSTYLE：磁卡格式
        /// </summary>
        public string CardType { get; set; }
        /// <summary>
        /// 当前产品信息
        /// </summary>
        public string CscSup { get; set; }
        /// <summary>
        /// 当前产品信息的类别（用于售电）
        /// </summary>
        public string CscSupClass { get; set; }
        /// <summary>
        /// 当前产品信息的扇区（用于售电）
        /// </summary>
        public int CscM1sector { get; set; }
        /// <summary>
        /// 当前产品信息的串口
        /// </summary>
        public string CscCom { get; set; }
        /// <summary>
        /// 当前产品信息的BLOCK区头信息
        /// </summary>
        public string CscHeader { get; set; }
        /// <summary>
        /// 当前产品信息的BLOCK区尾信息
        /// </summary>
        public string CscFooter { get; set; }
        /// <summary>
        /// IC卡的商祺扇区波特率设置，9600，57600，115200，默认及错误为57600
        /// </summary>
        public int BoundRate { get; set; }
        /// <summary>
        /// 读取卡中的员工卡密码
        /// </summary>
        public string PassWord { get; set; }
        /// <summary>
        /// 员工密码（待加密）
        /// </summary>
        public string EnPassWord { get; set; }
        /// <summary>
        /// 扇区值，一行一界区，不能重复，如果重复了则抛出异常
        /// </summary>
        public string SectorValule { get; set; }
        /// <summary>
        /// 输入值，用于写卡，使用与重设扇区值
        /// </summary>
        public string InputValule { get; set; }
        /// <summary>
        /// 输出值，用于写卡，使用与重设扇区值
        /// </summary>
        public string OutValule { get; set; }
        /// <summary>
        /// 系统路径
        /// </summary>
        public string SysDir { get; set; }
        /// <summary>
        /// 初始化文件
        /// </summary>
        public string IniFileStr { get; set; }
        /// <summary>
        /// 操作类型，决定读还是写
        /// </summary>
        public string OperType { get; set; }
        /// <summary>
        /// 是否需要验证密码
        /// </summary>
        public bool CheckPwd { get; set; }
        /// <summary>
        /// 系统级别是否显示参数配置界面。不用于参数传递
        /// </summary>
        public bool SetupShow { get; set; }
        /// <summary>
        /// 传递个readplan的返回结果
        /// </summary>
        public DataTable CscSupList { get; set; }
        /// <summary>
        /// 写卡类型，售电是sd,客控是kk
        /// </summary>
        public string CscType { get; set; }
        /// <summary>
        /// 磁卡的出货信息
        /// </summary>
        public string CscSupCK { get; set; }
        /// <summary>
        /// 磁卡的COM信息
        /// </summary>
        public string CscComCK { get; set; }
        /// <summary>
        /// 磁卡的需要删除的长度
        /// </summary>
        public string CscRemovelenCK { get; set; }
        /// <summary>
        /// 磁卡的类別信息
        /// </summary>
        public string CscSupClassCK { get; set; }
        /// <summary>
        /// 返回csctype对应的所有供应商类型，必须用ｌｉｓｔ
        /// </summary>
        public string CscRead { get; set; }
        /// <summary>
        /// None of the properties from here down is read or written by the HCE-300, HCE-323 or
        /// LK-602 classes.
        /// </summary>
        public string PDChek { get; set; }
        public string PostUrl { get; set; }
        public string CscSupSet { get; set; }
        public string CscSupClassSet { get; set; }
        public int CscM1sectorSet { get; set; }
        public string CscComSet { get; set; }
        public string CscSupCKSet { get; set; }
        public string CscComCKSet { get; set; }
        public string CscHeaderSet { get; set; }
        public string CscFooterSet { get; set; }
        public string CscRemovelenCKSet { get; set; }
        public string ReadPlan { get; set; }
        public string ChangeCardNo { get; set; }
        public string ChangeCardAmt { get; set; }
        public string ChangeCscSup { get; set; }
        public string ChangeCscSupClass { get; set; }
        public int ChangeCscM1sector { get; set; }
        public string ChangeCscCom { get; set; }
        public int ChangeBoundRate { get; set; }
        public string ChangePassWord { get; set; }
        public string ChangePassWordSet { get; set; }
        /// <summary>
        /// Assigning an array stores the reference, so later changes to the caller's array are
        /// visible through this property.
        /// </summary>
        public byte[] ChangePassWordByte { get; set; }
        public string ChangePosName { get; set; }
        public string ChangeErpType { get; set; }
        public string ChangeAmtFlag { get; set; }
        public DataTable ChangeCscSupList { get; set; }
        /// <summary>
        /// 是否验证密钥
        /// </summary>
        public int CheckKeyFlag { get; set; }
        public string CscCardTypeSet { get; set; }
        public string CscReadSet { get; set; }
        /// <summary>
        /// Both lists stay null until a caller assigns them; no method of the three card classes
        /// creates or fills them.
        /// </summary>
        public List<CscType> OutICCscList { get; set; }
        public List<CscType> OutCKCscList { get; set; }
        public string Origin { get; set; }
    }
    /// <summary>
    /// Holds one card type name and is used as the element of OutICCscList and OutCKCscList.
    /// </summary>
    public class CscType
    {
        public string CscName { get; set; }
    }
}

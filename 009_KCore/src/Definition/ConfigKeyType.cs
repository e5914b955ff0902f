/*
 * Holds the string keys under which device and station settings are stored, grouped by device: the
 * scale's serial link, the AI shop number, the camera overlay, the IC and credit card readers, the
 * printer and the payment channels. Every member is a compile-time constant except one instance
 * field, so only that field needs an object.
 */
namespace K.Core.Definition
{
    /// <summary>
    /// 配置默认键值
    /// </summary>
    public class ConfigKeyType
    {
        #region 地磅配置
        /// <summary>
        /// These six keys describe one serial link, so a scale connection needs the type, port,
        /// baud rate, data bits, parity and stop bits entries read together.
        /// </summary>
        public const string SacleType = "SacleType";                        // 地磅类型
        public const string SacleCom = "SacleCom";                          // 地磅串口
        public const string SacleBaundRate = "SacleBaundRate";              // 地磅波特率
        public const string SacleDataBits = "SacleDataBits";                // 地磅数据位
        public const string SacleParity = "SacleParity";                    // 地磅校验位
        public const string SacleStopBits = "SacleStopBits";                    // 地磅停止位
        #endregion

        #region AI配置
        public const string AIShopid = "AIShopid";                    // AI门店编号
        #endregion

        #region 摄像头配置
        public const string VideoSuperposer_Type = "VideoSuperposer_Type";   // 摄像台叠加器类型
        public const string VideoSuperposer_IP = "VideoSuperposer_IP";       // 摄像台叠加器IP
        public const string VideoSuperposer_Port = "VideoSuperposer_Port";       // 摄像台叠加器端口
        public const string VideoSuperposer_Code = "VideoSuperposer_Code";       // 摄像台叠加器通道号
        #endregion
        #region   IC刷卡器配置
        /// <summary>
        /// The constant names end in Name but the stored keys do not: CardTypeName holds
        /// "CardType", CardComName holds "CardCom" and CardTrackName holds "CardTrack".
        /// </summary>
        public const string CardTypeName = "CardType";              //读卡器类型
        public const string CardComName = "CardCom";                //IC卡刷卡器串口
        public const string CardTrackName = "CardTrack";                //读卡磁道选择
        #endregion

        #region   信用卡刷卡器配置
        public const string UnionPayTypeName = "UnionPayType";  //信用卡刷卡器类型
        public const string UnionPayIPName = "UnionPayIP";      //信用卡刷卡器IP地址
        public const string UnionPayPortName = "UnionPayPort";  //信用卡刷卡器端口
        /// <summary>
        /// UnionPayComName and UnionPayCom further down both hold "UnionPayCom", so either constant
        /// reads or writes the same stored entry.
        /// </summary>
        public const string UnionPayComName = "UnionPayCom";    //信用卡刷卡器串口
        #endregion

        #region  打印机配置

        public const string PrintType = "PrintType";                       //打印机类型
        public const string PrintName = "PrintName";                //打印机名称
        public const string PrintInterval = "PrintInterval";                //整单小票打印数量
        public const string CashBoxInterval = "CashBoxInterval";     //钱箱开启数量
        public const string GuestInterval = "GuestInterval";   //客联打印数量
        /// <summary>
        /// The stored printer port keys start with Print while the constant names start with
        /// ComPrint; for example, ComPrintComName holds "PrintCom".
        /// </summary>
        public const string ComPrintComName = "PrintCom";           //打印机串口
        public const string ComPrintBaudRateName = "PrintComBaudRate";    //打印机串口波特率
        public const string ComPrintDataBitsName = "PrintComDataBits";          //打印机串口数据位
        public const string ComPrintParityName = "PrintComParity";            //打印机串口校验位
        public const string ComPrintStopBitsName = "PrintComStopBits";            //打印机串口停止位
        #endregion
        #region 银联配置
        public const string UnionPayCode = "UnionPayCode";          //付款码串口
        public const string UnionPayCom = "UnionPayCom";            //银联串口

        public const string PreItemColCount = "PreItemColCount"; //预选商品列数 2021-06-21 增加
        public const string PosId = "PosId"; //工作站号
        public const string Branch = "Branch"; //分支
        #endregion

        #region 地磅类型信息
        /// <summary>
        /// This is the only member that is not a constant; each ConfigKeyType object has its own
        /// copy, and it starts at the default value of SacleType.
        /// </summary>
        public SacleType SacleTypeInfo;

        #endregion

    }
}

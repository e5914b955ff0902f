using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace EvneTro.ZenvaRel
{
    /// <summary>
    /// This is the base for reader drivers. Each device operation returns false with a "not
    /// implemented" message until a subclass overrides it. The helper methods are shared.
    /// </summary>
    public abstract class FendaRelClass
    {
        #region 公用属性
        /// <summary>
        /// 设备是否已经打开
        /// </summary>
        public bool IsOpened { set; get; }
        /// <summary>
        /// 返回码
        /// </summary>
        public int Returns { set; get; }
        /// <summary>
        /// 执行信息
        /// </summary>
        public string Messages { set; get; }
        /// <summary>
        /// 设备指针
        /// </summary>
        public int IcDev { set; get; }
        /// <summary>
        /// 卡序号
        /// </summary>
        public int M1Snr { set; get; }
        /// <summary>
        /// 设备状态
        /// </summary>
        public short DevStatus { get; set; }
        #endregion
        #region 公共方法
        #region 初始化读卡器
        /// <summary>
        /// 初始化设备
        /// </summary>
        /// <param name="CardParm">卡参数</param>
        /// <returns>逻辑结果</returns>
        public virtual bool InitCard(FendaRelParm CardParm)
        {
            CardParm.Message = "此设备初始化接口未实现此功能!";
            return false;
        }
        #endregion

        #region 第一次初始化读卡器
        /// <summary>
        /// 初始化设备
        /// </summary>
        /// <param name="CardParm">卡参数</param>
        /// <returns>逻辑结果</returns>
        public virtual bool FirstInitCard(FendaRelParm CardParm)
        {
            CardParm.Message = "此设备初始化接口未实现!";
            return false;
        }
        #endregion

        #region 读卡
        /// <summary>
        /// 读卡
        /// </summary>
        /// <param name="CardParm">卡参数</param>
        /// <returns>逻辑结果</returns>
        public virtual bool ReadCard(FendaRelParm CardParm)
        {
            CardParm.Message = "此设备读卡接口未实现此功能!";
            return false;
        }
        #endregion

        #region 写卡
        /// <summary>
        /// 写卡
        /// </summary>
        /// <param name="CardParm">卡参数</param>
        /// <returns>逻辑结果</returns>
        public virtual bool WriteCard(FendaRelParm CardParm)
        {
            CardParm.Message = "此设备写卡接口未实现此功能!";
            return false;
        }
        #endregion

        #region 修改密码
        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="CardParm">卡参数</param>
        /// <returns>逻辑结果</returns>
        public virtual bool ChangeKey(FendaRelParm CardParm,string pwd=null)
        {
            CardParm.Message = "此设备修改密码接口未实现此功能!";
            return false;
        }
        #endregion

        #region 清空卡
        /// <summary>
        /// 清空卡
        /// </summary>
        /// <param name="CardParm">卡参数</param>
        /// <returns>逻辑结果</returns>
        public virtual bool ClearCard(FendaRelParm CardParm)
        {
            CardParm.Message = "此设备清空接口未实现此功能!";
            return false;
        }
        #endregion

        #region 恢复初始化
        /// <summary>
        /// 恢复初始化
        /// </summary>
        /// <param name="CardParm">卡参数</param>
        /// <returns>逻辑结果</returns>
        public virtual bool RenewCard(FendaRelParm CardParm)
        {
            CardParm.Message = "此设备恢复初始化接口未实现此功能!";
            return false;
        }
        #endregion

        #region 关闭设备
        /// <summary>
        /// 关闭设备
        /// </summary>
        /// <param name="CardParm">卡参数</param>
        /// <returns>逻辑结果</returns>
        public virtual bool ExitCard(FendaRelParm CardParm)
        {
            CardParm.Message = "此设备关闭设备接口未实现此功能!";
            return false;
        }
        #endregion

        #region 读卡器在卡上产生的蜂鸣声
        /// <summary>
        /// 读卡器在卡上产生的蜂鸣声
        /// </summary>
        /// <param name="CardParm">卡参数</param>
        /// <returns>逻辑结果</returns>
        public virtual bool BeepCard(FendaRelParm CardParm)
        {
            CardParm.Message = "此设备读取响声接口未实现此功能!";
            return false;
        }
        #endregion

        #region 重启设备
        /// <summary>
        /// 重启设备
        /// </summary>
        /// <param name="CardParm">卡参数</param>
        /// <returns>逻辑结果</returns>
        public virtual bool BreakCard(FendaRelParm CardParm)
        {
            CardParm.Message = "此设备修改密码接口未实现此功能!";
            return false;
        }
        #endregion
        #region 取的PC串口号

        /// <summary>
        /// 取的PC串口号
        /// </summary>
        /// <param name="Comno">串口名称</param>
        /// <returns>串口号</returns>
        public virtual int GetCom(string Comno)
        {
            int i_result = 0;
            try
            {
                // The port number comes from the digits at the end of the name, minus one. Example:
                // "COM3" gives 2. "USB" gives the marker 888. An empty or non-parsable name gives
                // 0, which is the same as COM1.
                if (Comno != "")
                {
                    if (Comno.ToUpper() == "USB")
                        i_result = 888;
                    else
                        i_result = KmConverHelper.StrToInt(new string(Comno.Reverse().TakeWhile(char.IsDigit).Reverse().ToArray())) - 1;
                }
            }
            catch
            {
                i_result = 0;
            }
            return i_result;
        }
        #endregion


        #region HEX转换成字符串
        /// <summary>
        /// hex 转换成字符串
        /// </summary>
        /// <param name="hexString">编码字符</param>
        /// <returns>字符串</returns>
        public virtual string HexToStr(string hexString)
        {
            StringBuilder strB = new StringBuilder();
            hexString = hexString.Replace(" ", "");
            // An odd-length string gets a trailing space, so the last pair holds a space.
            // Convert.ToInt32 then throws on it.
            if ((hexString.Length % 2) != 0)
                hexString += " ";
            byte[] hexByteArry = new byte[hexString.Length / 2];//储存hex字节数的字符数组
            for (int count = 0; count < hexByteArry.Length; count++)
            {
                // Each pair of hex digits becomes one code point. Example: "41" becomes "A". Bytes
                // are not decoded through any encoding, so multi-byte text does not come back
                // intact.
                String hexStr = System.Char.ConvertFromUtf32(Convert.ToInt32(hexString.Substring(count * 2, 2), 16));
                strB.Append(hexStr);
            }
            string str = strB.ToString();
            // Everything from the first NUL onward is dropped, because zero bytes mark unused
            // space.
            if (str.IndexOf('\0') >= 0)
            {
                str = str.Substring(0, str.IndexOf('\0'));
            }
            return str;
        }
        #endregion

        #region 字符串转hex
        /// <summary>
        /// 字符串转hex
        /// </summary>
        /// <param name="str">字符串</param>
        /// <returns>hex</returns>
        public virtual string StrToHex(string str)
        {
            StringBuilder s = new StringBuilder();
            // An empty string gives 16 zero digits, which a_hex packs into 8 zero bytes.
            if (str == "")
                return "0000000000000000";
            byte[] hexByteArry = System.Text.Encoding.Default.GetBytes(str);
            for (int i = 0; i < hexByteArry.Length; i++)
            {
                // Format "X" has no fixed width, so a byte below 0x10 gives a single digit.
                // Example: 0x0A gives "A", which shifts every digit after it.
                s.Append(hexByteArry[i].ToString("X"));
            }
            // Output shorter than 16 digits is padded with "0" up to 16 digits only. It is not
            // padded to the 32 digits a full block needs.
            for (int j = s.Length; j < 16; j++)
            {
                s.Append("0");
            }
            return s.ToString();
        }
        #endregion

        #region 取一块写入值
        /// <summary>
        /// Takes from the front of text as many characters as fit in the 16 bytes of one block
        /// (in the default encoding) and leaves the rest in text.
        /// </summary>
        /// <param name="text">待写入的剩余字符</param>
        /// <returns>本块字符</returns>
        protected static string TakeBlock(ref string text)
        {
            int take = 0;
            while (take < text.Length && Encoding.Default.GetByteCount(text.Substring(0, take + 1)) <= 16)
                take++;
            string block = text.Substring(0, take);
            text = text.Substring(take);
            return block;
        }
        #endregion

        #region 检查设备是否正确安装
        /// <summary>
        /// 检查动态库是否正确安装
        /// </summary>
        /// <param name="dir">路径</param>
        /// <returns>逻辑结果</returns>
        public virtual bool CheckDll(string dir)
        {
            // Only the file's presence is checked. Whether the library loads is first known at the
            // first call into it.
            if (System.IO.File.Exists(dir))
                return true;
            return false;
        }
        #endregion

        #region 校验密码
        /// <summary>
        /// 校验密码
        /// </summary>
        /// <param name="CardParm">卡参数</param>
        /// <returns>逻辑结果</returns>
        public virtual bool CheckPwd(FendaRelParm CardParm)
        {
            CardParm.Message = "校验卡密码接口未实现!";
            return false;
        }
        #endregion

        /// <summary>
        /// 字节转换
        /// </summary>
        /// <param name="key">原键</param>
        /// <returns>新的键值</returns>
        public virtual byte[] SwitchKey(FendaRelParm CardParm, byte[] key)
        {
            return key;
        }
        #endregion
    }
}

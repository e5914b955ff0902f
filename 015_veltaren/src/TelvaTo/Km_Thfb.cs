/*
 * Transfers goods to ACS-FB scales by writing every eligible row once into a comma-separated PLU
 * text file, then calling DownAddPLU in FBA.dll for each selected scale that answers a ping.
 * Balance_Exp builds the fixed-width lines, padRightEx pads names by display width, and
 * WritefileExt saves the text in GB2312 to Km_BalanceParm.PLUFileName, the same path later passed
 * to DownAddPLU.
 */
using veltaren.Common;
using veltaren.Model;
using Km_ProxyBalance;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace veltaren.TelvaTo
{
    public class Km_Thfb : VeltaRenlass
    {


        public static string BalanceType = "0603:太航ACS-FB(老款)*Km_Thfb";

        #region 内部OVERRIDE虚方法
        public override void IniDefaultStr()
        {
            DefaultIpFile = Km_BalanceParm.FileDir + @"\0603IPConfig.ini";
            AllIpFile = "";
            DefaultPlu = Km_BalanceParm.FileDir + @"\plu.txt";
            DefaultMemo = "本型号用于太航ACS-FB传秤，此型号为老款秤，请认对型号再使用";
            DefaultNotes = "确保程序目录下存在接口文件FBA.dll和Pethnet.dll，需要设置正确的IP地址。";
        }
        #endregion
        #region 导入Dll和调用方法
        /// <summary>
        /// 下传商品 接口
        /// </summary>
        [DllImport("FBA.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int DownAddPLU(System.IntPtr apphandle, int chenhao, string addr, string FileName, int ComStyle, char Flag, int sm, int iFB);
        #endregion
        #region  重写父类Balance_Trans方法
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern IntPtr FindWindow(string strClass, string strWindow);
        public override int Balance_Trans(DataTable dt)
        {
            string strWindow = CommonHelper.MainTitle;
            // The main window is found by its title for DownAddPLU; FindWindow returns IntPtr.Zero
            // when no window has that title.
            IntPtr wndHdl = FindWindow(null, strWindow);
            // Keeps entries marked "1" whose type equals the text before '*', "0603:太航ACS-FB(老款)".
            List<IPModle> modles = Km_BalanceParm.ListIPAddress.Where(p => p.IsChoose == "1" && (p.BalanceType == BalanceType.Substring(0, BalanceType.IndexOf('*')))).ToList();
            // With no selected scale the method returns 1 without writing the PLU file.
            if (modles.Count == 0)
            {
                
                Messages = "0603:太航ACS-FB(老款)未选择IP";
                ErrCollention(Messages);
                return 1;
            }

            #region 生成plu.txt文件
            // The file is written once, before the loop, and the same file is sent to every scale.
            Balance_Exp(dt);
            #endregion
            try
            {
                #region 调用FBA接口传秤
                for (int i = 0; i < modles.Count; i++)
                {
                    if (!PingIp(modles[i].IPAddress))
                    {
                        Messages = string.Format("传秤(IP地址:{0})ping不通，已跳过", modles[i].IPAddress);
                        ErrCollention(Messages);
                        continue;
                    }
                    // chenhao is the position in the selected list starting at 1, and ',' matches
                    // the separator Balance_Exp writes; the return value is only logged.
                    long downResult = DownAddPLU(wndHdl, i + 1, modles[i].IPAddress, Km_BalanceParm.PLUFileName, 0, ',', 0, 1);
                    Km_Log.WriteLog(string.Format("传秤(IP地址:{0})返回结果" + downResult.ToString(), modles[i].IPAddress), "", null);
                    Messages = string.Format("传秤(IP地址:{0})传输结束", modles[i].IPAddress);
                    ErrCollention(Messages);
                }
                Messages = "传称完成！";
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception is logged and the method still returns 1, as on every other path.
                Km_Log.WriteLog("0603:太航ACS-FB(老款) 传输异常" + ex.Message, "", null);
                return 1;
            }
            return 1;
        }

        public override bool Balance_Exp(DataTable dt, IPModle mode = null)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (DataRow dr in dt.Rows)
            {
                // Rows are written only when auto_flag is "1" and item_subno is not empty.
                if (dr["auto_flag"].ToString() != "1") continue;
                if (dr["item_subno"].ToString() == "") continue;
                // First two columns: with item_subno "123" and FreshNo "22" they become "   123,"
                // and "       22123,".
                stringBuilder.Append(dr["item_subno"].ToString().PadLeft(6, ' ') + ",");
                stringBuilder.Append((Km_BalanceParm.FreshNo + dr["item_subno"].ToString()).PadLeft(12, ' ') + ",");
                string itemName;
                if (Km_BalanceParm.FullName == "1")
                {
                    itemName = dr["item_name"].ToString().Trim();
                }
                else
                {
                    itemName = dr["item_subname"].ToString().Trim();
                }

                // The name column is 20 wide, taken from item_name when FullName is "1", otherwise
                // from item_subname.
                stringBuilder.Append(padRightEx(itemName, 20) + ",");
                string price;
                // The special price is used when the SpecPrice setting is "1" and spec_price is
                // non-zero; e.g. 12.5 becomes "12.50" and is padded to "  12.50".
                if ((dr["spec_price"] != null && Km_ConverHelper.ToDecimal(dr["spec_price"]) != 0) && Km_BalanceParm.SpecPrice == "1")
                {
                    price = Math.Round(Km_ConverHelper.ToDecimal(dr["spec_price"]), 2).ToString("0.00");
                }
                else
                {
                    price = Math.Round(Km_ConverHelper.ToDecimal(dr["sale_price"]), 2).ToString("0.00");
                }
                stringBuilder.Append(price.PadLeft(7, ' ') + ",");
                // Apart from valid_days, the weighing flag and FreshNo, the remaining columns are
                // fixed values.
                stringBuilder.Append("0".PadLeft(4, ' ') + ",");
                stringBuilder.Append("4,");
                stringBuilder.Append(Km_ConverHelper.ToInt64(dr["valid_days"]).ToString().PadLeft(4, ' ') + ",");
                // weighing "1" writes 0, any other value writes 1.
                stringBuilder.Append(((dr["weighing"].ToString() == "1") ? "0" : "1") + ",");
                stringBuilder.Append("0".PadLeft(4, ' ') + ",");
                stringBuilder.Append(Km_BalanceParm.FreshNo.PadLeft(4, ' ') + ",");
                stringBuilder.Append("0".PadLeft(4, ' ') + ",");
                stringBuilder.Append("0".PadLeft(3, ' ') + ",");
                stringBuilder.Append("0,");
                stringBuilder.Append("0".PadLeft(5, ' ') + ",");
                stringBuilder.Append("0");
                stringBuilder.Append("\r\n");
            }
            WritefileExt(Km_BalanceParm.PLUFileName, stringBuilder.ToString());
            return true;
        }

        /// <summary>
        /// Shortens the pad width by one for each character whose UTF-8 form is longer than one
        /// byte, so such characters count as two columns; e.g. "苹果" is padded to 18 characters,
        /// which is 20 bytes in GB2312. A string already wider is returned unchanged.
        /// </summary>
        private static string padRightEx(string str, int totalByteCount)
        {
            var c = Encoding.GetEncoding("UTF-8");//汉字占3个字节
            int dcount = 0;
            foreach (char ch in str.ToCharArray())
            {
                var bytecount = c.GetByteCount(ch.ToString());
                if (bytecount > 1)
                    dcount += 1;
            }
            return str.PadRight(totalByteCount - dcount);
        }
        #region Wrtie PLU
        /// <summary>
        /// 写入PLU文件
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="str"></param>
        public  void WritefileExt(string filename, string str)
        {
            try
            {
                // The file is overwritten in GB2312; a failure is shown in a message box rather
                // than thrown, so Balance_Trans continues and calls DownAddPLU anyway.
                using (StreamWriter sw = new StreamWriter(filename, false, Encoding.GetEncoding("GB2312")))
                {
                    sw.Write(str);
                    sw.Flush();
                    sw.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("生成文件异常:" + e.Message + "\r\n请尝试以管理员身份运行！");
            }
        }
        #endregion
        #endregion
    }
}

/*
 * Runs a card payment through the external kmunionpay.exe program. RunUnionPay packs the request
 * into one fixed-width argument string, starts the program from the application folder and blocks
 * until it exits, then reads the reply from kmoutput.txt and deletes that file. CheckData pads or
 * cuts each text field to its width, and both log methods append to daily files under the logs
 * folder, swallowing their own errors. The outcome is reported through RunUnionPayResult, whose
 * Msg is left empty on the success path.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using K.Core.Common;

namespace K.Core.Tools
{
    public class RunUnionPayHelper
    {
         
        public RunUnionPayHelper()
        {
        }

        /// <summary>
        /// 入参用逗号分隔
        /// </summary>
        /// <param name="saleMoney"></param>
        /// <param name="totalMoney"></param>
        /// <param name="transType"></param>
        /// <param name="branchId"></param>
        /// <param name="posId"></param>
        /// <param name="operId"></param>
        /// <param name="flowNo"></param>
        /// <param name="oldFlowNo"></param>
        /// <param name="sellWay"></param>
        /// <returns></returns>
        public static RunUnionPayResult RunUnionPay(double saleMoney, double totalMoney, string transType, string branchId, string posId, string operId, string flowNo = "", string oldFlowNo = "", string sellWay = "A")
        {
            RunUnionPayResult result = new RunUnionPayResult();

            result.Msg = "";
            // A zero or negative amount is rejected before any process is started.
            if (saleMoney <= 0)
            {
                result.Msg = "请正确输入付款金额...";
                return result;
            }

            // The company number is cut to fit the 30-character merchant field.
            string Samedity_Shop_Number = GlobalClass.Company_No;
            if (Samedity_Shop_Number?.Length > 30)
            {
                Samedity_Shop_Number = Samedity_Shop_Number.Substring(0, 30);
            }

            //商联通pos机服务请求，协议：
            //SLT2IN.0:
            //分行码(6)    pos号(4)   操作员(4)  交易类型(2)
            //交易金额(12) 的单据号（20）原单据号（20）
            //销售方式(1)  商户号（30）预留(1)  总金额(12)  
            string strSLTInputInfo = CheckData(branchId, 6) + CheckData(posId, 4) + CheckData(operId, 4) + CheckData(transType, 2) +
                                Math.Abs(Math.Round(saleMoney, 2)).ToString().PadLeft(12, '0') + CheckData(flowNo, 20) + CheckData(oldFlowNo, 20) + CheckData(sellWay, 1) + CheckData(Samedity_Shop_Number, 30) + "".PadRight(1, ' ')
                                + Math.Abs(Math.Round(totalMoney * 100, 0)).ToString().PadLeft(12, '0');

            // The argument is 112 characters when the amount text fits in 12. Text fields are
            // space-padded, the sale amount is its rounded decimal text zero-padded to 12, and the
            // total is in hundredths; for saleMoney 12.5 and totalMoney 12.5 those parts are
            // "0000000012.5" and "000000001250".
            result.strSLTInputInfo = strSLTInputInfo;
            WriteInfoLog("RunUnionPay", "传入给商联通的数据：" + strSLTInputInfo);

            string t_FileName = "kmunionpay.exe";
            //确认程序已经打开，否则将已经打开的进程管理程序关闭
            Process[] t_TempProcess = Process.GetProcessesByName(t_FileName);
            if (t_TempProcess.Length != 0)
            {
                t_TempProcess[0].Close();
            }

            //调用
            string t_ProcessPath = AppDomain.CurrentDomain.BaseDirectory + "\\" + t_FileName;
            Process proc = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = t_ProcessPath,
                    Arguments = strSLTInputInfo,
                    CreateNoWindow = true,
                    UseShellExecute = false,
                },
            };
            // WaitForExit blocks the calling thread, with no timeout, until the external program
            // exits.
            proc.Start();
            proc.WaitForExit();

            //读取输出结果
            string t_FilePath = "kmoutput.txt";
            // kmoutput.txt is a relative path, so it is looked up in the current working
            // directory; when it is absent the payment counts as cancelled and IsCanExit is set.
            if (!File.Exists(t_FilePath))
            {
                result.Msg = "支付取消";
                result.IsCanExit = true;
                return result;
            }

            // Read with the system default encoding; an empty file counts as a failed payment.
            string[] t_FileRst = File.ReadAllLines(t_FilePath, Encoding.Default);
            if (t_FileRst.Length < 1)
            {
                result.Msg = "支付失败";
                return result;
            }

            // The finally block deletes kmoutput.txt whether parsing succeeds, fails or returns
            // early, so the next payment does not read an old reply.
            try
            {
                /*  
                  0: 银联交易成功
                  1：question卡号
                  2: amount扣款金额
                  3: balance余额
                  4：cityName发卡开卡网点名称
                  5: transdate交易日期
                  6：flowId银联流水
                  7：resultFlowId结算流水
                  8：refundOrgFlowId原结算流水
                  9：totalIntegral当前积分
                  10: seqNo当前积分总余额
                  11: useIntegral抵消金额
                 **/
                string[] strArry = t_FileRst[t_FileRst.Length - 1].Split(','); //取数据
                // Only the last line is parsed, as comma-separated fields in the order listed
                // above; index 5 (the date) and index 11 are not read.
                if (strArry.Length > 6)
                {
                    result.cardId = strArry[1].ToString();
                    // Convert.ToDecimal parses with the current culture; a non-numeric field
                    // throws into the catch below.
                    result.payAmt = Convert.ToDecimal(strArry[2]);
                    result.Balance = Convert.ToDecimal(strArry[3]);
                    result.IssuerMerchant = strArry[4].ToString();
                    result.FlowId = strArry[6].ToString();
                    result.ResultFlowId = strArry[7].ToString();
                    result.RefundOrgFlowId = strArry[8].ToString();
                    result.CurrentIntegral = Convert.ToDecimal(strArry[9]);
                    result.TotalIntegral = Convert.ToDecimal(strArry[10]);

                    string strPayAmt = result.payAmt.ToString("f2");
                    // A positive deducted amount is the success path: IsCanExit is cleared and Msg
                    // stays empty. Zero or less is reported as an insufficient balance.
                    if (result.payAmt > 0)
                    {
                        result.IsCanExit = false;
                    }
                    else
                    {
                        result.Msg = "商联通卡余额不足。";
                        return result;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception while reading the fields lands here and returns with this message.
                result.Msg = "文件删除失败。";
                return result;
            }
            finally
            {
                //删除
                File.Delete(t_FilePath);
            }
            // Also reached when the last line has six or fewer fields, in which case Msg is empty
            // and no card data is set.
            return result;

        }

        /// <summary>
        /// 处理字符串 如果长度不够则补齐 如过超过则截取
        /// </summary>
        /// <param name="str"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        public static string CheckData(string str, int width)
        {
            string result = string.Empty;
            // Cuts or right-pads with spaces to exactly width characters; "12345678" with width 6
            // gives "123456", and "01" with width 4 gives "01  ".
            if (str.Length > width)
            {
                result = str.Substring(0, width);
            }
            else
            {
                result = str.PadRight(width, ' ');
            }
            // Every field is logged, so one payment writes one log entry per field.
            WriteInfoLog("CheckData", $"传入：{str}   位数：{width}  传出：{result}");
            return result;
        }

        /// <summary>
        /// 错误LOG记录
        /// </summary>
        /// <param name="errorSource"></param>
        /// <param name="errorMethod"></param>
        /// <param name="e"></param>
        public static void WriteLog(string errorSource, string errorMethod, Exception e)
        {
            // Appends a framed entry to logs\yyyyMMdd.log in UTF-8, adding the exception and inner
            // exception messages and the stack trace when e is not null; write errors are ignored.
            string path = AppDomain.CurrentDomain.BaseDirectory + "\\logs";
            try
            {
                DirectoryInfo di = Directory.CreateDirectory(path);
                if (!di.Exists)
                {
                    di.Create();
                }

                StreamWriter sr = new StreamWriter(path + "\\" + DateTime.Now.ToString("yyyyMMdd") + ".log", true, Encoding.GetEncoding("utf-8"));
                string strTitle = string.Format("================================{0}================================",
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                sr.WriteLine(string.Empty);
                sr.WriteLine(strTitle);
                sr.WriteLine(string.Format("错 误 源: {0}", errorSource));
                sr.WriteLine(string.Format("错误方法: {0}", errorMethod));
                if (e != null)
                {
                    sr.WriteLine(string.Format("错误消息: {0}", e.Message + (e.InnerException == null ? "" : e.InnerException.Message)));
                    sr.WriteLine(string.Format("调用堆栈: {0}", e.StackTrace));
                }
                sr.WriteLine(strTitle);
                sr.WriteLine(string.Empty);
                sr.Flush();
                sr.Close();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 层间消息记录
        /// </summary>
        /// <param name="method"></param>
        /// <param name="msg"></param>
        public static void WriteInfoLog(string method, string msg)
        {
            // Same framing as WriteLog, but written to a separate daily file prefixed 商联通 and
            // holding only the method name and message.
            string path = AppDomain.CurrentDomain.BaseDirectory + "\\logs";
            try
            {
                DirectoryInfo di = Directory.CreateDirectory(path);
                if (!di.Exists)
                {
                    di.Create();
                }

                StreamWriter sr = new StreamWriter(path + "\\商联通" + DateTime.Now.ToString("yyyyMMdd") + ".log", true, Encoding.GetEncoding("utf-8"));
                string strTitle = string.Format("================================{0}================================",
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                sr.WriteLine(strTitle);
                sr.WriteLine(string.Format("执行方法: {0}", method));
                sr.WriteLine(string.Format("输出信息: {0}", msg));
                sr.WriteLine(string.Empty);
                sr.Flush();
                sr.Close();
            }
            catch (Exception) { }
        }


    }

    /// <summary>
    /// 调用商联通返回参数
    /// </summary>
    public class RunUnionPayResult
    {
        public int Status { get; set; }

        /// <summary>
        /// Empty on the success path; otherwise holds the reason shown to the user.
        /// </summary>
        public string Msg { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string cardId { get; set; }
        /// <summary>
        /// 扣款金额
        /// </summary>
        public decimal payAmt { get; set; }
        /// <summary>
        /// 余额
        /// </summary>
        public decimal Balance { get; set; }

        /// <summary>
        /// 发卡商户
        /// </summary>
        public string IssuerMerchant { get; set; }

        /// <summary>
        /// 流水号
        /// </summary>
        public string FlowId { get; set; }

        /// <summary>
        /// 结算流水
        /// </summary>
        public string ResultFlowId { get; set; }

        /// <summary>
        /// 原结算流水
        /// </summary>
        public string RefundOrgFlowId { get; set; }

        /// <summary>
        /// 当前积分
        /// </summary>
        public decimal CurrentIntegral { get; set; }

        /// <summary>
        /// 积分总余额
        /// </summary>
        public decimal TotalIntegral { get; set; }

        public string PrintName { get; set; }

        /// <summary>
        /// Set true when no output file was produced and false after a positive deduction; left at
        /// its default otherwise.
        /// </summary>
        public bool IsCanExit { get; set; }


        /// <summary>
        /// 请求的入参
        /// </summary>
        public string strSLTInputInfo { get; set; }
    }
}

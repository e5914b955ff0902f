/*
 * Reports the progress of the transfer that ItemController started. If there is no result list,
 * the answer comes only from the Ib_Trans flag. Otherwise results come from the tab-separated
 * status file if it exists, or else from the in-memory list. The per-scale messages are joined and
 * failures are counted. The counts map to status 0 (some failed), -1 (all failed), 2 (still
 * running) or 1 (success), and Ib_Trans is updated to match. Any exception gives status -1 with
 * the exception message.
 */
using veltaren.Common;
using veltaren.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Web.Http;

namespace veltaren.Controllers
{
    public class QueryController : BaseController
    {
        [HttpGet]
        public ResponseData<object> GetTransProcess()
        {
            //传称状态返回信息
            string T_ErrMsg = "";
            int status = 1;
            try
            {
                //新的传秤结果
                List<RespBalanceResult> listBl = new List<RespBalanceResult>();
                // A null list means no transfer has produced results. Ib_Trans decides between
                // "running" (2) and "never started" (-1).
                if (Km_BalanceParm.ListBalanceResult == null)
                {
                    if (Km_BalanceParm.Ib_Trans == true)
                    {
                        status = 2;
                        T_ErrMsg = "正在执行传称中！";
                    }
                    else
                    {
                        status = -1;
                        T_ErrMsg = "查无传称结果，请先执行传称操作！";
                    }
                    Km_Log.WriteLog("查询返回状态:" + status.ToString() + ";" + T_ErrMsg);
                    return ResponseResult(status, T_ErrMsg);
                }


                //记录失败条数
                int failCnt = 0;

                //直接读取结果文件
                if (!File.Exists(Km_ApiBalanceDao.fileStatus))
                {
                    listBl = Km_BalanceParm.ListBalanceResult;
                }
                else
                {
                    //解决使用速度快导致读取不到结果的异常问题
                    Thread.Sleep(1000);
                    using (StreamReader sr = new StreamReader(Km_ApiBalanceDao.fileStatus, Encoding.UTF8))
                    {
                        string blrt;
                        while ((blrt = sr.ReadLine()) != null)
                        {
                            RespBalanceResult result = new RespBalanceResult();
                            // Each line must hold six tab-separated fields: type, ip, port, item
                            // count, status and message. A shorter line or a non-integer status
                            // throws, and the catch below turns that into status -1.
                            string[] resstr = blrt.Split('\t');
                            result.Type = resstr[0];
                            result.Ip = resstr[1];
                            result.Port = resstr[2];
                            result.ItemCount = resstr[3];
                            result.Status = Convert.ToInt32(resstr[4]);
                            result.Message = resstr[5];
                            listBl.Add(result);
                        }

                    }
                }
                
                //判断传称结果
                if (listBl == null)
                {
                    T_ErrMsg = "为确保传秤成功，请人工核对秤上的价格!";
                    status = 1;
                    Km_Log.WriteLog("查询状态返回状态:" + status.ToString() + ";" + T_ErrMsg);
                    return ResponseResult(status, T_ErrMsg); ;
                }
                
                int rowCnts = listBl.Count;
                // An empty file or list means results are not written yet, so the answer is "in
                // progress".
                if (rowCnts <= 0)
                {
                    status = 2;
                    T_ErrMsg = "正在执行传称中！";
                    Km_Log.WriteLog("查询返回状态:" + status.ToString() + ";返回行数:" + rowCnts.ToString());
                    return ResponseResult(status, T_ErrMsg);
                }
                //拼接传称的错误信息
                foreach (RespBalanceResult result in listBl)
                {
                    string ty = result?.Type == null ? "".ToString() : result.Type;   //传感器类型
                    string ip = result?.Ip == null ? "".ToString() : result.Ip;   //传感器ip
                    string pt = result?.Port == null ? "".ToString() : result.Port;   //传感器端口
                    string tcnt = result?.ItemCount == null ? "".ToString() : result.ItemCount; ; //传感器传的商品数
                    // Status 1 means success and -1 means failure. Any other value is treated
                    // below as still transferring.
                    string sta = result?.Status == null ? 2.ToString() : result.Status.ToString();    //传感器状态 1构成功 0传输中 -1构失败
                    string msg = result?.Message == null ? "".ToString() : result.Message;  //传感器信息
                    if (result.Status == -1)
                    {
                        failCnt = failCnt + 1;
                    }
                    //content均成功时，将content为空，拼接失败结果返回
                    if (ip.Length > 0 && sta != "1" && sta != "-1")
                    {
                        msg = "传称中!";
                    }

                    // Prefixes the IP unless the message already contains it. For example,
                    // "timeout" becomes "[ip:<ip>]timeout".
                    if (msg != "" && !msg.Contains(ip))
                    {
                        msg = "[ip:" + result.Ip + "]" + msg;
                    }
                    // Adds one line per scale, including an empty line when the message is blank.
                    T_ErrMsg = T_ErrMsg + msg + "\n";
                }

               
                Km_Log.WriteLog("记录结果:总称数:" + rowCnts.ToString() + ";失败数量:" + failCnt.ToString());
                //秤数组分组传输后，判断最终状态，仅传失败的提示重传
                if (failCnt > 0 && failCnt < rowCnts)
                {
                    status = 0;
                    Km_BalanceParm.Ib_Trans = false;
                }
                //全部传输失败
                else if (failCnt == rowCnts)
                {
                    status = -1;
                    Km_BalanceParm.Ib_Trans = false;
                }
                //秤数不足不可能当成功状态，否则未传的秤就没有重传机会。
                else if (rowCnts == 0 || T_ErrMsg.Contains("传称中!"))
                {
                    status = 2;
                    Km_BalanceParm.Ib_Trans = true;
                }
                else
                {
                    //如果需要人工核对就不提示返回成功INFO
                    status = 1;
                    // When a scale's message asks for a manual price check, the joined messages
                    // are returned as they are. Otherwise they are replaced by a success text
                    // built from the ItemCount that DoTrans stored.
                    if (!T_ErrMsg.Contains("为确保传秤成功，请人工核对秤上的价格!"))
                    {
                        T_ErrMsg = "传秤成功!已成功传输" + Km_BalanceParm.ItemCount.ToString() + "个商品";
                    }
                    Km_BalanceParm.Ib_Trans = false;
                }
                Km_Log.WriteLog("查询返回状态:" + status.ToString() + ";" + T_ErrMsg);

                return ResponseResult(status, T_ErrMsg);
            }
            catch (Exception err)
            {
                // File or parse errors end here. Ib_Trans keeps whatever value it had.
                status = -1;
                T_ErrMsg = "查询状态处理异常:" + err.Message;
                return ResponseResult(status, T_ErrMsg);
            }
        }
    }
}

/*
 * Starts a scale transfer from a POST body and answers at once, leaving the outcome to be polled
 * from the query endpoint. FreshItemInfo sets the shared Km_BalanceParm.Ib_Trans flag, then runs
 * DoTrans on a pool thread through the AddHandler delegate. DoTrans loads the body's "items" into
 * the Km_ApiBalanceDao item table and stores the row count in Km_BalanceParm.ItemCount. It then
 * runs ApiBalanceTrans on the thread of Km_BalanceParm.ApiForm. QueryController reads the same
 * flag and result list to report progress.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using System.Windows.Forms;
using veltaren.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net;
using veltaren.Common;

namespace veltaren.Controllers
{
    public class ItemController : BaseController
    {
        public string message = "";

        /// <summary>
        /// Answers any HTTP OPTIONS request to this controller with an empty 200 response.
        /// </summary>
        [HttpOptions]
        public HttpResponseMessage Options()
        {
            return new HttpResponseMessage(HttpStatusCode.OK);
        }


        /// <summary>
        /// Its signature matches DoTrans, so DoTrans can be started asynchronously through
        /// BeginInvoke.
        /// </summary>
        public delegate int AddHandler(string parm);


        /// <summary>
        /// 异步执行传称，结果通过查询接口获取
        /// </summary>
        /// <param name="obj"></param>
        [HttpPost]
        public ResponseData<object> FreshItemInfo(object obj)
        {
            string T_ErrMsg = "";
            try
            {
                string jsonStr = Convert.ToString(obj);
                
                // Set before starting the work so the query endpoint reports status 2 while no
                // result list exists yet.
                Km_BalanceParm.Ib_Trans = true;

                // The delegate's BeginInvoke runs DoTrans on a pool thread so the request returns
                // at once; the callback ends the call, so exceptions thrown inside DoTrans are
                // logged there and clear the in-progress flag.
                AddHandler handler = DoTrans;
                IAsyncResult result = handler.BeginInvoke(jsonStr, ar =>
                {
                    try
                    {
                        handler.EndInvoke(ar);
                    }
                    catch (Exception ex)
                    {
                        Km_ApiBalanceDao.errMsg = ex.Message;
                        Km_Log.WriteLog("传称异常:" + ex.Message, "", null);
                        Km_BalanceParm.Ib_Trans = false;
                    }
                }, null);

                // Status 2 is the same "in progress" code that QueryController returns while no
                // result exists yet.
                int status = 2;
                T_ErrMsg = "请通过查询接口获取传称结果！";
                return ResponseResult(status, T_ErrMsg);
            }
            catch (Exception err)
            {
                // Clears the flag so that a request which fails to start is not reported as still
                // running.
                Km_BalanceParm.Ib_Trans = false;
                int status = -1;
                T_ErrMsg = "接口调用处理异常:" + err.Message;
                return ResponseResult(status, T_ErrMsg);
            }
        }


        //api传称功能
        public int DoTrans(string parm)
        {
            int ret = 0;
            // If the body has no "items" key, the indexer returns null and the call throws. That
            // exception surfaces in the EndInvoke callback above.
            JObject nameValue = JsonConvert.DeserializeObject<JObject>(parm);
            string _items = nameValue["items"].ToString().Replace("\r", " ").Replace("\n", " ");
           
            // Resets the error text left by an earlier transfer before the new one starts.
            Km_ApiBalanceDao.errMsg = "";
            Km_Log.WriteLog("初始化参数:" + _items, "", null);
            Km_ApiBalanceDao.IniDataTable(_items);

            // QueryController uses this count in its success message.
            Km_BalanceParm.ItemCount = Km_ApiBalanceDao.dtItem.Rows.Count;
            Km_Log.WriteLog("初始化商品行数:" + Km_BalanceParm.ItemCount.ToString(), "", null);
            // When DoTrans runs on the pool thread, InvokeRequired is true. Invoke then runs
            // ApiBalanceTrans on the form's thread and blocks until it finishes, so ret is set
            // before it is returned.
            if (Km_BalanceParm.ApiForm.InvokeRequired)
            {
                Km_Log.WriteLog("Invoke", "", null);
                Km_BalanceParm.ApiForm.Invoke(
            (MethodInvoker)(() =>
            {
                ret = Km_ApiBalanceDao.ApiBalanceTrans();
            }));
            }
            else
            {
                ret = Km_ApiBalanceDao.ApiBalanceTrans();
            }

            return ret;
        }
    }
}

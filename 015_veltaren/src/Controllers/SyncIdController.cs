/*
 * Returns the current sync number for each GET request. It reads wx_point_num from the app_env
 * section of the INI file named by Km_BalanceParm.IniFileName, with an empty string as the
 * default. The value is sent both as the response message and as the SyncId of a one-element list.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using veltaren.Common;
using veltaren.Model;

namespace veltaren.Controllers
{
    public class SyncIdController : BaseController
    {
        /// <summary>
        /// 获取当前传输的同步编号
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ResponseData<List<RespItemSyncId>> ResponseSyncId()
        {
            Km_IniFile inifile = new Km_IniFile();
            string wx_point_num = inifile.ReadStringByFile(Km_BalanceParm.IniFileName, "app_env", "wx_point_num", "");
            List<RespItemSyncId> listSyncId = new List<RespItemSyncId>() ;
            RespItemSyncId respItemSyncId = new RespItemSyncId();
            respItemSyncId.SyncId = wx_point_num;
            listSyncId.Add(respItemSyncId);
            return ResponseResult<List<RespItemSyncId>>(0, wx_point_num, listSyncId);
        }
    }
}

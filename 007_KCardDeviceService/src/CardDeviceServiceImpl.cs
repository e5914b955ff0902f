using K.CardDeviceService.Tools;
using K.Service;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace K.CardDeviceService
{
    /// <summary>
    /// 读卡服务: reads the card through the local card-reader service km_readcard (Tools/Util).
    /// </summary>
    public class CardDeviceServiceImpl : ICardDeviceService
    {
        /// <summary>
        /// Checks the service and the reader setting, reads the card and hands back
        /// {"result": card number, "message": ""} or {"result": "", "message": error}.
        /// </summary>
        public void Read(Action<Dictionary<string, string>> callback)
        {
            Task.Run(() =>
            {
                var dic = new Dictionary<string, string> { { "result", "" }, { "message", "" } };
                if (!Util.CheckService(true))
                {
                    dic["message"] = "读卡服务未启动或未设置读卡器！";
                }
                else
                {
                    var model = Util.GetICCardData(EnumCardOperateType.ReadCard.ToString());
                    if (model == null)
                    {
                        dic["message"] = "读卡服务无响应！";
                    }
                    else if (model.RetCode == "0")
                    {
                        dic["result"] = Util.HandleCardString(model.OutputString);
                    }
                    else
                    {
                        dic["message"] = model.Message;
                    }
                }
                callback?.Invoke(dic);
            });
        }

        /// <summary>
        /// 打断: breaks off the reader's current operation.
        /// </summary>
        public void BreakOperate()
        {
            Util.GetICCardData(EnumCardOperateType.BreakCard.ToString());
        }
    }
}

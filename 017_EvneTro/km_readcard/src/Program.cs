using EvneTro;
using System;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace km_readcard
{
    /// <summary>
    /// 读卡服务: loads kmreadcard.ini beside the exe into the shared FendaRelParm, then answers the
    /// card posts of K.CardDeviceService on [DEVICE] PostUrl, one CallFunc at a time on this
    /// thread. While the set-up form is open its messages are pumped between requests.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main()
        {
            string sysDir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
            FendaRelParm parm = new FendaRelParm { SysDir = sysDir, IniFileStr = sysDir + "\\kmreadcard.ini" };
            veltaren.Km_IniFile ini = new veltaren.Km_IniFile(parm.IniFileStr);
            Func<string, string> read = key => ini.ReadString("DEVICE", key, "");

            parm.PostUrl = read("PostUrl");
            parm.CardType = parm.CscCardTypeSet = read("CardType");
            parm.CscSup = parm.CscSupSet = read("CscSup");
            parm.CscCom = parm.CscComSet = read("CscCom");
            parm.CscM1sector = parm.CscM1sectorSet = KmConverHelper.StrToInt(read("CscM1sector"));
            parm.CscHeader = parm.CscHeaderSet = read("CscHeader");
            parm.CscFooter = parm.CscFooterSet = read("CscFooter");
            parm.CscSupCK = parm.CscSupCKSet = read("CscSupCK");
            parm.CscComCK = parm.CscComCKSet = read("CscComCK");
            parm.CscRemovelenCK = parm.CscRemovelenCKSet = read("CscRemovelen");
            parm.CscRead = parm.CscReadSet = read("CscRead");
            // The other vendor's reader (card migration) has no keys in the repository: they are
            // read under the member names.
            parm.ChangeCscSup = read("ChangeCscSup");
            parm.ChangeCscCom = read("ChangeCscCom");
            parm.ChangeCscM1sector = KmConverHelper.StrToInt(read("ChangeCscM1sector"));
            parm.ChangePosName = read("ChangePosName");
            parm.ChangePassWordSet = read("ChangePassWordSet");
            parm.CscSupList = FendaRelFactory.GetCardTypeTable();
            parm.ChangeCscSupList = ChangeCardFactory.GetCardTypeTable();

            FendaRelCommon.KCFun = new FendaRelFun { KCParm = parm };
            FendaRelCommon.KCFun.DealChangePW(parm);

            Uri url;
            if (!Uri.TryCreate(parm.PostUrl, UriKind.Absolute, out url))
            {
                Console.Error.WriteLine("kmreadcard.ini [DEVICE] PostUrl is not set: " + parm.PostUrl);
                return 1;
            }
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url.Scheme + "://" + url.Host + ":" + url.Port + "/");
            listener.Start();
            KmLog.WriteLog("读卡服务启动:" + parm.PostUrl);
            while (true)
            {
                Task<HttpListenerContext> next = listener.GetContextAsync();
                while (!next.Wait(50))
                {
                    if (FendaRelCommon.KCFun.KStep != null)
                    {
                        Application.DoEvents();
                    }
                }
                CardRequest.Answer(next.Result);
            }
        }
    }
}

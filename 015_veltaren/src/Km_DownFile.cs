/*
 * Drives a self-update check for the application against an upgrade-version HTTP API. CheckVerion
 * first checks that the native helper DLLs are in the working directory and copies them, along
 * with Newtonsoft.Json, into a comdown subfolder. It then asks the server whether a newer build
 * exists. When one does, it records the download URL in the DownFile section of Balance.ini, calls
 * CheckDownVerion to fetch or refresh the km_updatecom updater from a zip, starts that updater and
 * exits the application. Both checks build their request through SetResponeData, which signs a
 * JSON header with GetSign and GetMD5 and identifies the machine by the MAC address from
 * GetNetAdapterInfo; KillPoress serves both as a running-process probe and as a kill-and-wait
 * before the updater is replaced.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Web.Http;
using System.Net.NetworkInformation;

namespace veltaren
{
    /// <summary>
    /// Holds no state; paths come from Environment.CurrentDirectory or a directory passed in, so
    /// files resolve against the process's current directory rather than the executable's folder.
    /// </summary>
    public class Km_DownFile
    {
        /// <summary>
        /// Native downloader; callers treat a return of 0 as success and any other value as
        /// failure. Strings are marshalled as ANSI, so paths with characters outside the system
        /// code page may not survive.
        /// </summary>
        [DllImport("HttpHelper_un.dll", EntryPoint = "Download", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        extern static int Download(string DownUrl, string SaveUrl);

        /// <summary>
        /// Native unzip; callers pass desFile as a directory path ending in a backslash and treat 0
        /// as success.
        /// </summary>
        [DllImport("HttpHelper_un.dll", EntryPoint = "Unzip", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        extern static int Unzip(string sourceFile, string desFile);

        /// <summary>
        /// 版本自动更新
        /// </summary>
        public bool CheckVerion()
        {
            string version = "0.0.0.0";
            string SysDir = Environment.CurrentDirectory;
            Km_IniFile Ini = new Km_IniFile(SysDir + "\\Balance.ini");

            try
            {
                // Both native DLLs must be in the working directory before anything else, because
                // the P/Invoke calls and the copies into comdown depend on them; a missing DLL
                // aborts with false.
                if (!System.IO.File.Exists(SysDir + "\\HttpHelper_un.dll"))
                {
                    MessageBox.Show("HttpHelper_un.dll不存在!");
                    return false;
                }

                if (!System.IO.File.Exists(SysDir + "\\StringHelper_un.dll"))
                {
                    MessageBox.Show("StringHelper_un.dll不存在!");
                    return false;
                }

                // A running km_updatecom process counts as an update already under way; nothing is
                // touched and true is returned, so the caller carries on.
                if (IsUpdating())
                {
                    MessageBox.Show("已存在更新进程!");
                    return true;
                }

                // CreateDirectory does nothing for an existing folder and returns its info either
                // way.
                DirectoryInfo DirInfo = System.IO.Directory.CreateDirectory(SysDir + "\\comdown");
                if (!DirInfo.Exists)
                {
                    DirInfo.Create();
                }

                // These copies place the helper DLLs and Newtonsoft.Json beside the updater in
                // comdown. Each copy happens only when the target is absent, so an older copy
                // already there is kept. Newtonsoft.Json comes from the BalanceDLL subfolder.
                if (!System.IO.File.Exists(SysDir + "\\comdown\\HttpHelper_un.dll"))
                {
                    System.IO.File.Copy(SysDir + "\\HttpHelper_un.dll", SysDir + "\\comdown\\HttpHelper_un.dll");
                }

                if (!System.IO.File.Exists(SysDir + "\\comdown\\StringHelper_un.dll"))
                {
                    System.IO.File.Copy(SysDir + "\\StringHelper_un.dll", SysDir + "\\comdown\\StringHelper_un.dll");
                }

                if (!System.IO.File.Exists(SysDir + "\\comdown\\Newtonsoft.Json.dll"))
                {
                    System.IO.File.Copy(SysDir + "\\BalanceDLL\\Newtonsoft.Json.dll", SysDir + "\\comdown\\Newtonsoft.Json.dll"); 
                }

                //新的自触发升级
                string respData = SetResponeData("BalanceC", version);
                //解析返回值
                if (!string.IsNullOrWhiteSpace(respData))
                {
                    Iot resultIotRes = JsonConvert.DeserializeObject<Iot>(respData);
                    // Code 0 means the query succeeded; data must then be present, otherwise the
                    // dereference below throws and ends in the catch as an online-check error.
                    if (resultIotRes.code== 0)
                    {
                        // The literal text "null" is rejected as well as an empty string, so a
                        // serialized null URL does not trigger an upgrade.
                        if (!string.IsNullOrWhiteSpace(resultIotRes.data.fullUrl) && resultIotRes.data.fullUrl != "null" && resultIotRes.data.needUpgrade)
                        {
                            // The URL and working directory are written to Balance.ini before the
                            // updater is started, so both values exist when it launches.
                            Ini.IniWriteValue("DownFile", "downurl", resultIotRes.data.fullUrl);
                            Ini.IniWriteValue("DownFile", "sysdir", SysDir);

                            // Its return value is ignored; the updater starts whenever the exe
                            // exists afterwards, so a failed refresh still launches an older copy
                            // if one is present.
                            CheckDownVerion(SysDir);
                            if (System.IO.File.Exists(SysDir + "\\comdown\\km_updatecom.exe"))
                            {
                                Process.Start(SysDir + "\\comdown\\km_updatecom.exe", "BalanceCNew");

                                // Application.Exit asks the message loops to close but does not
                                // stop this method, which still reaches the final return true.
                                Application.Exit();
                            }
                        }
                        else
                        {
                            // Clearing downurl when no upgrade is offered keeps a URL from an
                            // earlier check out of the ini.
                            Ini.IniWriteValue("DownFile", "downurl", "");
                            Ini.IniWriteValue("DownFile", "sysdir", SysDir);
                        }
                    }
                    else
                    {
                        // Codes 290005 and 290004 are both handled as "no update available" and
                        // return true; any other non-zero code is a failure shown with the
                        // server's msg.
                        if (resultIotRes.code == 290005 || resultIotRes.code == 290004)
                        {
                            MessageBox.Show("无版本更新！");
                            return true;
                        }
                        else
                        {
                            MessageBox.Show("在线检查版本异常" + resultIotRes.msg);
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("在线检查版本异常" + ex.Message);
                return false;
            }
            // Reached on success paths and when SetResponeData returned an empty string, which has
            // already shown its own error; both yield true.
            return true;
        }

        /// <summary>
        /// 版本自动检查升级下载工具
        /// </summary>
        public bool CheckDownVerion(string sysDir)
        {
            try
            {
                string SysDir = sysDir;
                string downDir = SysDir + "\\comdown";
                string version = "0.0.0.0";
                if (System.IO.File.Exists(downDir + "\\km_updatecom.exe"))
                {
                    version = System.Diagnostics.FileVersionInfo.GetVersionInfo(downDir + "\\km_updatecom.exe").FileVersion;
                }

                string respData = SetResponeData("ToolDown", version);
                //解析返回值
                if (!string.IsNullOrWhiteSpace(respData))
                {
                    Iot resultIotRes = JsonConvert.DeserializeObject<Iot>(respData);
                    if (resultIotRes.code == 0)
                    {
                        if (!string.IsNullOrWhiteSpace(resultIotRes.data.fullUrl) && resultIotRes.data.needUpgrade)
                        {
                            // A zip left over from an earlier run is removed so the download
                            // writes a fresh file.
                            if (System.IO.File.Exists(downDir + "\\km_updatecom.zip"))
                            {
                                System.IO.File.Delete(downDir + "\\km_updatecom.zip");
                            }

                            DirectoryInfo DirInfo2 = System.IO.Directory.CreateDirectory(downDir);
                            if (!DirInfo2.Exists)
                            {
                                DirInfo2.Create();
                            }

                            if (Download(resultIotRes.data.fullUrl, downDir + "\\km_updatecom.zip") == 0)
                            {
                                // The running updater is killed and waited for before unzipping,
                                // because extracting over an executable that is in use could fail.
                                KillPoress("km_updatecom", true);

                                // The zip is extracted into comdown itself, replacing the tool in
                                // place. The zip is deleted only after a successful unzip; after a
                                // failed unzip it stays on disk.
                                if (Unzip(downDir + "\\km_updatecom.zip", downDir + "\\") == 0)
                                {
                                    if (System.IO.File.Exists(downDir + "\\km_updatecom.zip"))
                                    {
                                        System.IO.File.Delete(downDir + "\\km_updatecom.zip");
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("下载工具解压失败");
                                    return false;
                                }
                            }
                            else
                            {
                                MessageBox.Show("下载工具下载失败");
                                return false;
                            }

                        }
                    }
                    else
                    {
                        // Uses the same two no-update codes as CheckVerion.
                        if (resultIotRes.code == 290005 || resultIotRes.code == 290004)
                        {
                            MessageBox.Show("无最新版本:" + resultIotRes.msg);
                            return true;
                        }
                        else
                        {
                            MessageBox.Show("在线检查下载工具版本异常" + resultIotRes.msg);
                            return false;
                        }
                    }
                }
                else
                {
                    // An empty response, whose request error SetResponeData has already shown,
                    // counts as success, so CheckVerion goes on to look for an existing updater.
                    return true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("在线检查下载工具版本异常" + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取请求值
        /// </summary>
        public string SetResponeData(string reqType,string version)
        {
            Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\balance.ini");
            // iot_environment selects the endpoint and salt: 0 (also the default when the key is
            // missing) for prod, 1 for test and 2 for dev. Any other value leaves both empty.
            int iot_environment = Ini.ReadInt("DownFile", "iot_environment", 0);

            string localMac;
            string ErrMsg;
            // The error text is discarded; when no physical card is found, localMac is "" and is
            // sent as such in localMac, sn and mac.
            localMac = GetNetAdapterInfo(out ErrMsg);

            Dictionary<string, object> dicHead = new Dictionary<string, object>();
            // The timestamp is given in milliseconds since the Unix epoch, as a string, because
            // GetSign casts every signed header value to string.
            dicHead.Add("timestamp", ConvertDateTimeInt(DateTime.Now, false));
            dicHead.Add("terminalType", "PC-BALANCE");
            dicHead.Add("deviceId", "888888");
            dicHead.Add("localMac", localMac);
            dicHead.Add("sn", localMac);
            dicHead.Add("terminalId", "");

            var dicBody = new Dictionary<string, object>();
            dicBody.Add("appId", reqType);
            dicBody.Add("clerkId", "9001");
            dicBody.Add("mac", localMac);
            dicBody.Add("osType", "2");
            dicBody.Add("version", version);

            // The body is nested under reqData, which GetSign skips, so only the flat header
            // fields are covered by the signature.
            dicHead.Add("reqData", dicBody);

            string data = "";
            string salt = "";
            
            if (iot_environment == 0)
            {
                data = "https://iot-api.prod.example/api/queryUpgradeVersion";
                salt = "<IOT_SALT_PROD>";
            }
            else if(iot_environment == 1)
            {
                data = "https://iot-api.test.example/api/queryUpgradeVersion";
                salt = "<IOT_SALT_TEST>";
            }
            else if(iot_environment == 2)
            {
                data = "https://iot-api.dev.example/api/queryUpgradeVersion";
                salt = "<IOT_SALT_DEV>";
            }

            // Signing must run before "sign" is added, because the signature is computed over the
            // dictionary's existing keys.
            string sign = GetSign(dicHead, salt);
            dicHead.Add("sign", sign);

            var formData = ToJson(dicHead);

            var httpRes = "";
            string ErrMsg2 = "";
            // Sends a POST with JSON content and a 30-second timeout (30 * 1000 ms). Any non-empty
            // error text is treated as failure, whatever body came back.
            httpRes = Km_HttpHelper.HttpByC(@"POST", data, @"application/json", 30 * 1000, formData, ref ErrMsg2);
            if (ErrMsg2 != "")
            {
                MessageBox.Show("请求异常" + ErrMsg2);
                return "";
            }
           
            // Whitespace-only responses are turned into "", so callers only need to test for the
            // empty case.
            if (!string.IsNullOrWhiteSpace(httpRes))
            {
                return httpRes;
            }
            return "";
        }

        public string ToJson(Object obj)
        {
            // DateTime values would serialize as "yyyy-MM-dd HH:mm:ss" instead of ISO-8601 with a
            // T; the request built in this class carries only strings, so the format does not
            // affect it.
            IsoDateTimeConverter timeConverter = new IsoDateTimeConverter();
            timeConverter.DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
            return JsonConvert.SerializeObject(obj, timeConverter);
        }

        /// <summary>
        /// datetime 转换成 int
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public String ConvertDateTimeInt(DateTime d, bool flag = true)
        {
            // The value is converted to UTC first, so the result does not depend on the local time
            // zone. Example: 1970-01-01 00:00:01 UTC gives "1" with flag true and "1000" with flag
            // false; Convert.ToInt64 rounds any fraction.
            TimeSpan ts = d.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            String value = String.Empty;
            if (flag)
            {
                value = Convert.ToInt64(ts.TotalSeconds).ToString();
            }
            else
            {
                value = Convert.ToInt64(ts.TotalMilliseconds).ToString();
            }
            return value;
        }

        /// <summary>  
        /// Sign签名  
        /// </summary>  
        /// <param name="parameter"></param>  
        /// <param name="salt">盐</param>
        /// <returns>数据签名</returns>
        public string GetSign(IDictionary parameter, string salt)
        {
            var data = new StringBuilder();
            var akeys = new ArrayList(parameter.Keys);
            // Keys are sorted ordinally, so the signed string does not depend on insertion order.
            // For the header from SetResponeData the order is deviceId, localMac, reqData, sn,
            // terminalId, terminalType, timestamp.
            akeys.Sort(StringComparer.Ordinal);
            for (var i = 0; i < parameter.Count; i++)
            {
                // Skips reqData and sign and casts every other value to string. Example output:
                // deviceId=888888&localMac=M&sn=M&terminalId=&terminalType=PC-BALANCE&timestamp=T.
                if (akeys[i].ToString() != "reqData" && akeys[i].ToString() != "sign")
                {
                    var v = (string)parameter[akeys[i]];
                    data.Append(akeys[i] + "=" + v + "&");
                }
            }
            // Only the trailing separator is removed; an empty value still appears as "key=".
            string s = data.ToString().TrimEnd('&');
            byte[] bytes = Encoding.UTF8.GetBytes(s);
            var result = Convert.ToBase64String(bytes, 0, bytes.Length);
            // Only the first 128 characters of the Base64 text enter the hash, so fields beyond
            // that point do not affect the signature.
            if (result.Length > 128)
            {
                result = result.Substring(0, 128);
            }
            // Two characters are dropped from each end of the salt before it is appended, so
            // GetSign needs a salt of at least four characters.
            salt = salt.Substring(2, salt.Length - 2);
            salt = salt.Substring(0, salt.Length - 2);
            return GetMD5(result + salt);//生成签名 
        }

        /// <summary>
		/// MD5加密
		/// </summary>
		/// <param name="encypStr"></param>
		/// <returns></returns>
		public string GetMD5(string encypStr)
        {
            var md5 = new MD5CryptoServiceProvider();
            byte[] bytValue;
            try
            {
                bytValue = System.Text.Encoding.UTF8.GetBytes(encypStr);
            }
            catch (Exception)
            {
                // GB2312 is used only if UTF-8 encoding throws.
                bytValue = System.Text.Encoding.GetEncoding("GB2312").GetBytes(encypStr);
            }
            byte[] bytHash = md5.ComputeHash(bytValue);
            // BitConverter yields dash-separated pairs such as "AB-CD"; removing the dashes and
            // lowercasing gives 32 hex characters for the 16-byte hash.
            return BitConverter.ToString(bytHash).Replace("-", "").ToLower();
        }

        /// <summary>
        /// 获取物理网卡的硬件地址
        /// </summary>
        /// <param name="ErrMsg">失败返回的错误内容，成功为空</param>
        /// <returns></returns>
        public string GetNetAdapterInfo(out string ErrMsg)
        {
            ErrMsg = "";
            try
            {
                // Adapters are scanned in the order returned, and the first one classified as a
                // wired PCI card wins.
                NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
                if (adapters != null)
                {
                    foreach (NetworkInterface card in adapters)
                    {
                        string stues = "未知网卡";
                        IPInterfaceProperties ip = card.GetIPProperties();//ip配置信息
                        PhysicalAddress pa = card.GetPhysicalAddress();//获取当前绑定ip的mac地址
                        // Skips adapters whose address string is shorter than 7 characters, such
                        // as an empty one, and any whose name contains "vmware" in any case.
                        if (pa != null && pa.ToString().Length >= 7 && card.Name.ToLower().IndexOf("vmware") <= -1)
                        {
                            // The adapter's Connection registry key, found by card.Id, supplies
                            // PnpInstanceID and MediaSubType; it is opened read-only, and a
                            // missing key leaves the card unclassified.
                            string key = "SYSTEM\\CurrentControlSet\\Control\\Network\\{4D36E972-E325-11CE-BFC1-08002BE10318}\\" + card.Id + "\\Connection";
                            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key, false);
                            if (rk != null)
                            {
                                String servicename = rk.GetValue("PnpInstanceID", "").ToString();
                                int i = Convert.ToInt32(rk.GetValue("MediaSubType", 0));
                                // Only a PnpInstanceID starting with "PCI" on a non-wireless
                                // interface type counts as a physical card; the MediaSubType
                                // branches label other cards, but none of those labels leads to a
                                // return.
                                if (servicename.Length > 3 && servicename.Substring(0, 3) == "PCI")
                                {
                                    if (card.NetworkInterfaceType.ToString().ToLower().IndexOf("wireless") == -1)
                                        stues = "物理网卡";
                                    else
                                        stues = "无线网卡";
                                }
                                else if (i == 1 || i == 0) stues = "虚拟网卡";
                                else if (i == 2 || card.NetworkInterfaceType.ToString().ToLower().IndexOf("wireless") > -1) stues = "无线网卡";
                                else if (i == 7) stues = "蓝牙";
                            }
                            StringBuilder stb = new StringBuilder();
                            foreach (UnicastIPAddressInformation ipadd in ip.UnicastAddresses)
                            {
                                if (ipadd.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                                    stb.Append(string.Format("Ip Address: {0}", ipadd.Address) + "\r\n");
                            }
                            // PhysicalAddress.ToString gives uppercase hex digits with no
                            // separators, for example 001122AABBCC.
                            if (stues == "物理网卡") return card.GetPhysicalAddress().ToString();//得到mac地址
                        }
                    }
                }
                // Reached when no adapter qualifies.
                ErrMsg = "未找到本机物理网卡地址！";
                return "";
            }
            catch (Exception er)
            {
                ErrMsg = er.Message;
                return "";
            }
        }

        //关闭某个进程，kill--是否结束进程并等待，false-返回是否存在目标进程
        public bool KillPoress(string exeName, bool kill)
        {
            bool result = false;
            try
            {
                // Matching uses ProcessName, which has no .exe extension, so callers pass
                // "km_updatecom".
                Process[] processList = Process.GetProcesses();
                foreach (Process pro in processList)
                {
                    //找到相应进程
                    if (pro.ProcessName == exeName)
                    {
                        result = true;
                        if (kill)
                        {
                            // Each matching process is killed and then waited for, so none is
                            // still exiting when the loop moves on.
                            pro.Kill();

                            pro.WaitForExit(); //wait for the process to exit
                        }
                    }
                }

                // In kill mode the result is true whether or not a process was found, meaning the
                // target is gone; in probe mode it tells whether one was running.
                if ((!result) && (kill))
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                // An exception, for example from Kill, stops the scan; it is logged and the result
                // reached so far is returned.
                Km_Log.WriteLog("查找进程异常:" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 是否在更新
        /// </summary>
        /// <returns></returns>
        public bool IsUpdating()
        {
            // Calls KillPoress in probe mode only, so nothing is terminated.
            if (KillPoress("km_updatecom", false))
            {
                return true;
            }
            return false;
        }
    }

    #region 检查版本
    /// <summary>
    /// Shape of the upgrade API's JSON response; code drives all branching in the checks above, and
    /// msg is shown on failure.
    /// </summary>
    public class Iot
    {
        public bool success { get; set; }
        public int code { get; set; }
        public string msg { get; set; }
        public string resultCode { get; set; }
        public IotData data { get; set; }
    }

    /// <summary>
    /// Payload under data; only fullUrl and needUpgrade are read in this class.
    /// </summary>
    public class IotData
    {
        public int forceUpdate { get; set; }
        public bool needUpgrade { get; set; }
        public string fullUrl { get; set; }
        public string version { get; set; }
        public double size { get; set; }
        public DateTime updateTime { get; set; }
        public long id { get; set; }
        public string remark { get; set; }

    }
    #endregion
}

/*
 * Collects helpers that convert between objects, dictionaries and '&'-joined key=value strings,
 * trim and measure text, read machine identifiers, map DataTable rows onto objects, run
 * BinaryFormatter round trips, manage processes and look for a free local port. Machine
 * identifiers come from network interfaces, the registry and cmd.exe or wmic output. The methods
 * are independent apart from a few chains. StringToModel relies on GetObject for type conversion,
 * and several identifier getters rely on the two RunCmd overloads and pick fixed line indexes from
 * their output. GetFirstAvailablePort calls PortIsAvailable, which re-reads PortIsUsed on every
 * probe, and GetStopwatch keeps one shared static Stopwatch between calls.
 */
using K.Core.Cache;
using K.Core.Common;
using K.Core.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace K.Core.Tools
{
    public static class CommHelper
    {
        /// <summary>
        /// atring to dic
        /// </summary>
        /// <param name="vaule"></param>
        /// <returns></returns>
        public static Dictionary<string, string> StringToDictionary(string vaule) {
            // A null argument throws here, and an empty string gives null rather than an empty
            // dictionary.
            if (vaule.Length < 1)
                return null;
            Dictionary<string, string> _new = new Dictionary<string, string>();
            // Each '&'-separated item becomes an entry only if '=' splits it into exactly two
            // parts, so "a=1&b=2=3&c" yields just a→1; a repeated key makes Add throw.
            string[] strs = vaule.Split('&');
            foreach (var item in strs) {
                var kvstrs = item.Split('=');
                if (kvstrs.Length == 2)
                    _new.Add(kvstrs[0], kvstrs[1]);
            }
            return _new;
        }

        /// <summary>
        /// Writes every public property as Name=Value followed by '&amp;' and skips names listed in
        /// filers, so the text ends in '&amp;' unless nothing was written. A null property value
        /// writes "Name=", and StringToModel can read the result back.
        /// </summary>
        public static string ModelToString<T>(T model, string[] filers) {
            StringBuilder builder = new StringBuilder();
            PropertyInfo[] infos = model.GetType().GetProperties();
            foreach (var item in infos) {
                if (filers != null && filers.Contains(item.Name))
                    continue;
                builder.Append(string.Format("{0}={1}&", item.Name, item.GetValue(model, null)));
            }
            return builder.ToString();
        }

        /// <summary>
        /// Joins the pairs in the order the caller sorted them, skipping keys in filers, then
        /// removes the one trailing '&amp;'. {a:1,b:2} gives "a=1&amp;b=2", and null or empty input
        /// gives an empty string.
        /// </summary>
        public static string DicToString(IOrderedEnumerable<KeyValuePair<string, string>> model, string[] filers) {
            StringBuilder builder = new StringBuilder();
            if (model != null && model.Count() > 0) {
                foreach (var item in model) {
                    if (filers != null && filers.Contains(item.Key))
                        continue;
                    builder.Append(item.Key + "=" + item.Value + "&");
                }
            }
            if (builder.Length > 0)
                builder = builder.Remove(builder.Length - 1, 1);
            return builder.ToString();
        }

        /// <summary>
        /// 分割
        /// </summary>
        /// <param name="str"></param>
        /// <param name="filer"></param>
        /// <returns></returns>
        public static string[] Split(this string str, string filer) {
            // Every character of filer acts as its own separator, so "a,b;c".Split(",;") gives a,
            // b and c; empty entries are kept.
            char[] strs = new char[filer.Length];
            for (int i = 0; i < filer.Length; i++) {
                strs[i] = filer[i];
            }
            return str.Split(strs);
        }

        /// <summary>
        /// Parses like StringToDictionary but skips items with no '=' and keeps only the first two
        /// parts of longer items, so "a=1=2" sets a to "1". Duplicate keys still make Add throw.
        /// </summary>
        public static T StringToModel<T>(string value) {
            string[] kvs = value.Split('&');
            string[] kv = null;
            Dictionary<string, string> _new = new Dictionary<string, string>();
            foreach (var item in kvs) {
                kv = item.Split('=');
                if (kv.Length < 2)
                    continue;
                _new.Add(kv[0], kv[1]);
            }
            Assembly ass = Assembly.GetAssembly(typeof(T));
            // Creating the instance through its assembly by full name needs a public parameterless
            // constructor. Matching properties are then set through GetObject, and properties
            // without a matching key keep their defaults.
            T model = (T)ass.CreateInstance(typeof(T).FullName);
            PropertyInfo[] infos = model.GetType().GetProperties();
            foreach (var pty in infos) {
                foreach (var item in _new) {
                    if (pty.Name == item.Key) {
                        pty.SetValue(model, GetObject(pty, item.Value), null);
                        break;
                    }
                }
            }
            return model;
        }

        /// <summary>
        /// Picks a conversion by the lower-cased CLR type name, so an Int32 property gets
        /// Convert.ToInt32(value). Unlisted types such as decimal, and nullable types whose name is
        /// Nullable`1, reach default and receive the raw string. A malformed value makes the
        /// Convert call throw.
        /// </summary>
        static object GetObject(PropertyInfo p, string value) {
            switch (p.PropertyType.Name.ToLower()) {
                case "int16":
                    return Convert.ToInt16(value);

                case "int32":
                    return Convert.ToInt32(value);

                case "int64":
                    return Convert.ToInt64(value);

                case "string":
                    return Convert.ToString(value);

                case "datetime":
                    return Convert.ToDateTime(value);

                case "boolean":
                    return Convert.ToBoolean(value);

                case "char":
                    return Convert.ToChar(value);

                case "double":
                    return Convert.ToDouble(value);

                default:
                    return value;
            }
        }

        public static string RemoveSp(string str) {
            var builder = new StringBuilder();
            for (var i = 0; i < str.Length; i++) {
                // Keeps ASCII digits, code points 65 to 122 (the letters plus the six symbols
                // between 'Z' and 'a'), '.' and '_', and drops everything else, so "a-b c.d"
                // becomes "abc.d".
                if ((str[i] >= 48 && str[i] <= 57) || (str[i] >= 65 && str[i] <= 122) || str[i] == 46 || str[i] == 95) {
                    builder.Append(str[i]);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Cuts to a budget of len units in which a character above code 128 takes two units; each
        /// such character lowers the budget by one.
        /// </summary>
        public static string CutString(string str, bool withEllipsis, int len = 20) {
            if (str == null || str.Length == 0 || len <= 0) {
                return string.Empty;
            }
            var slen = str.Length;
            var nfind = 0;
            // For "你好abc" with len 4, the first wide character lowers len to 3 and the second to
            // 2, so the loop stops at nfind 2. The result is "你好", plus "..." when withEllipsis is
            // set.
            for (; nfind < len && nfind < slen; nfind++) {
                if (str[nfind] > 128) {
                    len--;
                }
            }

            // The ellipsis is added only when something was cut; a string that fits comes back
            // unchanged.
            if (nfind < slen) {
                return withEllipsis ? (str.Substring(0, nfind) + "...") : str.Substring(0, nfind);
            }
            return str;
        }

        /// <summary>
        /// 获取MAC地址
        /// </summary>
        /// <returns></returns>
        public static string GetMacAddress() {
            try {
                // MachineNumber is asked first, and getmac output through cmd.exe is used only
                // when it returns null or empty.
                string macAddress = MachineNumber.NetworkInfo();

                if (String.IsNullOrEmpty(macAddress)) {
                    var str = RunCmd("getmac /nh");
                    if (str != null) {
                        // Splitting on '\r' and '\n' separately leaves empty entries between them,
                        // and the output also holds cmd's banner and echoed command; the fixed
                        // index 10 counts all of these. The address is the text before the first
                        // space, and a line without a space makes Substring throw.
                        var strs = str.Split(new char[] { '\r', '\n' });
                        if (strs.Length > 10) {
                            var temp = strs[10].Trim();
                            macAddress = temp.Substring(0, temp.IndexOf(' '));
                        }
                    }
                }
                return macAddress;
            }
            catch {
                return "unknow";
            }
        }

        /// <summary>
        /// Returns two elements. [0] is the hyphenated MAC of the first up, non-loopback interface
        /// that has an IPv4 address, and [1] is that interface's addresses run together without
        /// separators.
        /// </summary>
        public static string[] GetActiveMacAddress() {
            string macAddress = string.Empty;
            string ip = string.Empty;
            try {
                NetworkInterface[] nics = NetworkInterface.
                           GetAllNetworkInterfaces();
                if (nics == null || nics.Length < 1) {
                    // No interfaces at all gives an array of two nulls, not empty strings.
                    return new string[2];
                }

                var tempNics = nics.Where(c => c.NetworkInterfaceType != NetworkInterfaceType.Loopback
                    && c.OperationalStatus == OperationalStatus.Up);
                List<string> macAddressList = new List<string>();
                foreach (NetworkInterface ni in tempNics) {
                    // The list is reset for each interface, so only the chosen interface's bytes
                    // survive the break below.
                    macAddressList = new List<string>();
                    var temp = ni.GetIPProperties().UnicastAddresses;

                    string tempipv = string.Empty;
                    string tempipv6 = string.Empty;
                    foreach (var item in temp) {
                        if (item.Address.AddressFamily == AddressFamily.InterNetwork)
                            tempipv = tempipv + item.Address.ToString();
                        else {
                            // IPv6 text loses its '%' scope suffix and all colons, so "fe80::1%12"
                            // contributes "fe801". IPv4 addresses are appended as written.
                            string ipv6 = item.Address.ToString();
                            int scopeIndex = ipv6.IndexOf('%');
                            if (scopeIndex >= 0)
                                ipv6 = ipv6.Remove(scopeIndex);
                            tempipv6 = tempipv6 + ipv6.Replace("::", "").Replace(":", "");
                        }
                    }
                    // ip is overwritten for each interface. If none has IPv4, it holds the last
                    // interface's text while the MAC stays empty.
                    ip = tempipv + tempipv6;
                    if (temp.Any(addr => addr.Address.AddressFamily == AddressFamily.InterNetwork)) {
                        byte[] macAddress1 = ni.GetPhysicalAddress().GetAddressBytes();

                        // Each byte becomes two upper-case hex digits, and these are joined with
                        // '-' after the loop.
                        for (int i = 0; i < macAddress1.Length; i++) {
                            string str = macAddress1[i].ToString("X2");

                            macAddressList.Add(str);
                        }

                        break;
                    }
                }
                if (macAddressList.Count > 0) {
                    macAddress = string.Join("-", macAddressList);
                }
            }
            catch (Exception ex) {
                // On failure the MAC is emptied, but ip keeps whatever was built before the
                // exception.
                macAddress = "";
            }
            return new[] { macAddress, ip };
        }

        /// <summary>
        /// Lists the MAC of every interface whatever its status: Ethernet first, then Wi-Fi, then
        /// the rest in their original order, since OrderBy is stable. Interfaces with no physical
        /// address give an empty string and are skipped. Distinct keeps the first of repeated
        /// addresses, and any exception yields an empty list.
        /// </summary>
        public static List<string> GetActiveMacAddressAll() {
            try {
                NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
                if (nics.Length == 0)
                    return new List<string>();
                var activeNics = nics.OrderBy(x => x.NetworkInterfaceType.ToOrderInt());

                List<string> rs = new List<string>();

                foreach (NetworkInterface ni in activeNics) {
                    var macBytes = ni.GetPhysicalAddress().GetAddressBytes();
                    var macs = macBytes.Select(addressByte => addressByte.ToString("X2")).ToList();
                    var mac = string.Join("-", macs);
                    if (!string.IsNullOrEmpty(mac))
                        rs.Add(mac);
                }

                return rs.Distinct().ToList();
            }
            catch (Exception ex) {
                return new List<string>();
            }
        }

        public static string GetIPAddress() {
            try {
                return MachineNumber.GetIP();
            }
            catch {
                return "unknow";
            }
        }

        /// <summary>
        /// 取CPU编号
        /// </summary>
        /// <returns></returns>
        public static string GetCPUSerialNumber() {
            // There is no try here, so exceptions from MachineNumber reach the caller.
            return MachineNumber.GetCPUNumber();
        }

        public static string GetHardDiskSerialNumber() {
            try {
                string str = "";

                // Sends the wmic processor-id query through cmd.exe and returns output line index
                // 5 untrimmed. It returns an empty string when there are fewer than six lines or
                // anything fails.
                var result = RunCmd("wmic cpu get processorid");

                if (result != null) {
                    var strs = result.Split(new char[] { '\r', '\n' });
                    if (strs.Length > 5) {
                        str = strs[5];
                    }
                }

                return str;
            }
            catch {
                return "";
            }
        }

        /// <summary>
        /// Follows the same pattern with the BIOS serial-number query: line index 5 untrimmed, or
        /// an empty string.
        /// </summary>
        public static string GetBiosNumber() {
            try {
                string str = "";

                var result = RunCmd("wmic bios get serialnumber");
                if (result != null) {
                    var strs = result.Split(new char[] { '\r', '\n' });
                    if (strs.Length > 5) {
                        str = strs[5];
                    }
                }
                return str;
            }
            catch (Exception ex) {
                return "";
            }
        }

        public static string GetMachineName() {
            return Environment.MachineName;
        }

        /// <summary>
        /// Returns an identifier stored in the 64-bit HKLM view under the Cryptography key. The
        /// first call writes a new GUID followed by the current UTC file time, and later calls read
        /// that value back, so it stays the same across runs.
        /// </summary>
        public static string GetDeviceId() {
            string guid = "";
            var regbase = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);
            // Opening with ReadWriteSubTree needs write access to HKLM. Failures while opening,
            // reading or writing are not caught and reach the caller.
            var reg = regbase.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography", Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
            object obj = reg.GetValue("kposGuid");
            if (obj == null) {
                guid = Guid.NewGuid().ToString() + DateTime.UtcNow.ToFileTimeUtc().ToString();
                reg.SetValue("kposGuid", guid);
            }
            else { guid = reg.GetValue("kposGuid").ToString(); }
            regbase.Close();
            reg.Close();
            return guid.ToString();
        }

        public static string GetBiosUUID() {
            return MachineNumber.GetBiosSN();
        }

        /// <summary>
        /// run shell
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        static string RunCmd(string cmd) {
            // Runs one command in a hidden cmd.exe with all three streams redirected. It returns
            // everything cmd printed, including the banner and echoed prompts, and callers pick
            // lines from that text by fixed index.
            var p = new Process {
                StartInfo = {
                        CreateNoWindow = true,
                        FileName = "cmd.exe",
                        UseShellExecute = false,
                        RedirectStandardError = true,
                        RedirectStandardInput = true,
                        RedirectStandardOutput = true
                    }
            };
            p.Start();
            p.StandardInput.WriteLine(cmd);
            // Writing "exit" ends the shell; without it, ReadToEnd would keep waiting for cmd to
            // close its output.
            p.StandardInput.WriteLine("exit");
            var result = p.StandardOutput.ReadToEnd();
            p.Close();
            return result;
        }

        /// <summary>
        /// Starts a hidden cmd.exe, enters wmic's interactive prompt, then sends each entry of pars
        /// as a wmic command.
        /// </summary>
        static string RunCmd(string[] pars) {
            try {
                Process p = new Process();
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.FileName = "cmd.exe";
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.Start();
                p.StandardInput.WriteLine("wmic.exe");
                foreach (var str in pars) {
                    p.StandardInput.WriteLine(str);
                }
                // Closing standard input ends both wmic and cmd, which lets ReadToEnd return; any
                // exception gives an empty string.
                p.StandardInput.Close();
                string result = p.StandardOutput.ReadToEnd();
                p.Close();

                return result;
            }
            catch (Exception ex) {
                return "";
            }
        }

        /// <summary>
        /// 获取加载动画时间间隔
        /// </summary>
        /// <returns></returns>
        public static int GetLoadingDelayTime() {
            return 50;
        }

        /// <summary>
        /// Builds one T per row by copying each column whose name matches a writable property.
        /// Values are assigned as stored, without conversion, so a column type not assignable to
        /// the property makes SetValue throw. DBNull cells leave the property at its default.
        /// </summary>
        public static IList<T> ConvertToModel<T>(DataTable dt) where T : class, new() {
            //定义集合
            IList<T> ts = new List<T>();

            string tempName = "";
            foreach (DataRow dr in dt.Rows) {
                T t = new T();
                // 获得此模型的公共属性
                PropertyInfo[] propertys = t.GetType().GetProperties();
                foreach (PropertyInfo pi in propertys) {
                    tempName = pi.Name;  // 检查DataTable是否包含此列

                    if (dt.Columns.Contains(tempName)) {
                        // 判断此属性是否有Setter
                        if (!pi.CanWrite) continue;
                        object value = dr[tempName];
                        if (value != DBNull.Value)
                            pi.SetValue(t, value, null);
                    }
                }
                ts.Add(t);
            }
            return ts;
        }

        /// <summary>
        /// datatable to ObservableCollection
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static ObservableCollection<T> ToObservableCollection<T>(DataTable dt) where T : class, new() {
            // The property list is read once; for each row only string and int or int? properties
            // are filled, and every other type keeps its default.
            PropertyInfo[] propertys = typeof(T).GetProperties();
            ObservableCollection<T> data = new ObservableCollection<T>();
            string tempName = string.Empty;
            foreach (DataRow row in dt.Rows) {
                T t = new T();
                foreach (PropertyInfo pi in propertys) {
                    try {
                        tempName = pi.Name;
                        if (!pi.CanWrite)
                            continue;
                        // Every property is looked up as a column. A missing column, or a value
                        // int.Parse rejects, throws inside the try and is swallowed, so that
                        // property keeps its default.
                        object value = row[tempName];
                        if (value == null)
                            continue;
                        // A DBNull cell is not null, so a string property receives DBNull's empty
                        // text, and an int property fails to parse and stays 0.
                        if (pi.PropertyType == typeof(string))
                            pi.SetValue(t, value.ToString(), null);
                        else if (pi.PropertyType == typeof(int) || pi.PropertyType == typeof(int?))
                            pi.SetValue(t, int.Parse(value.ToString()), null);
                    }
                    catch (Exception) {

                    }
                }
                data.Add(t);
            }
            return data;
        }

        /// <summary>
        /// 取得COM列表
        /// </summary>
        /// <returns></returns>
        public static List<string> GetComList() {
            // The list always starts with the placeholder entry, followed by each value under
            // HKLM\Hardware\DeviceMap\SerialComm, which holds port names such as COM1. If the key
            // is absent, only the placeholder is returned.
            var list = new List<string>();
            list.Add("无");
            //在本机的HKEY_LOCAL_MACHINE下打开子健HARDWARE/DEVICEMAP/SERIALCOMM
            Microsoft.Win32.RegistryKey keyCom = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Hardware\\DeviceMap\\SerialComm");
            if (keyCom != null) {
                //获取该子健下的所有键值
                string[] sSubKeys = keyCom.GetValueNames();
                foreach (string sName in sSubKeys) {
                    string sValue = (string)keyCom.GetValue(sName);
                    list.Add(sValue);
                }
            }
            return list;
        }

        /// <summary>
        /// 取运行总时间
        /// </summary>
        /// <returns></returns>
        static Stopwatch sw = new Stopwatch();
        /// <summary>
        /// Returns the milliseconds since the previous call and restarts the shared stopwatch.
        /// Because the stopwatch starts unstarted, calls at 0, 120 and 300 ms return "0", "120" and
        /// "180".
        /// </summary>
        public static string GetStopwatch() {
            if (sw != null) {
                sw.Stop();
                var result = sw.ElapsedMilliseconds.ToString();
                sw.Restart();
                return result;
            }
            return string.Empty;
        }

        /// <summary>
        /// Asks wmic for the processor id and the system product UUID in one session and returns
        /// output lines index 2 and 7 untrimmed. Fewer than ten lines gives an empty list.
        /// </summary>
        public static List<string> GetDeviceInfo() {
            List<string> rs = new List<string>();
            var str = RunCmd(new[] { "cpu get processorid", "csproduct get UUID" });
            if (str != null) {
                var strs = str.Split(new char[] { '\r', '\n' });
                if (strs.Length > 9) {
                    rs.Add(strs[2]);
                    rs.Add(strs[7]);
                }
            }
            return rs;
        }

        /// <summary>  
        /// 对集合中的每个元素执行指定操作  
        /// </summary>  
        /// <typeparam name="T"></typeparam>  
        /// <param name="action">操作的委托</param>  
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action) {
            if (source == null) {
                throw new ArgumentNullException("source");
            }
            if (action == null) {
                throw new ArgumentNullException("action");
            }
            // Runs eagerly in enumeration order; an exception from action stops the loop at that
            // element.
            foreach (T element in source) {
                action(element);
            }
        }

        /// <summary>
        /// Produces BinaryFormatter output as Base64 text. The object's type must be marked
        /// serializable, and any failure returns null.
        /// </summary>
        public static string Serialize<T>(T obj) {
            try {
                BinaryFormatter _serializer = new BinaryFormatter();
                MemoryStream _memory = new MemoryStream();
                _serializer.Serialize(_memory, obj);
                _memory.Position = 0;
                var bytes = new byte[_memory.Length];
                _memory.Read(bytes, 0, bytes.Length);
                _memory.Flush();
                _memory.Close();

                return Convert.ToBase64String(bytes);
            }
            catch (Exception ex)
            { }

            return null;
        }

        public static T Desrialize<T>(T obj, string str) {
            try {
                // The obj argument only carries the type: it is reset to default first, so a bad
                // Base64 string or a type mismatch returns default(T) rather than the value passed
                // in.
                obj = default(T);

                BinaryFormatter _serializer = new BinaryFormatter();
                MemoryStream _memory = new MemoryStream(Convert.FromBase64String(str));
                obj = (T)_serializer.Deserialize(_memory);
                _memory.Flush();
                _memory.Close();
            }
            catch (Exception ex)
            { }

            return obj;
        }

        /// <summary>
        /// Returns raw bytes that DeserializeObject can reverse, or null on any failure.
        /// </summary>
        public static byte[] SerializeObject(object obj) {
            try {
                IFormatter formatter = new BinaryFormatter();
                byte[] rs;
                using (Stream ms = new MemoryStream()) {
                    formatter.Serialize(ms, obj);
                    rs = new byte[ms.Length];
                    rs = ((MemoryStream)ms).ToArray();
                }
                return rs;
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Returns null on any failure, including a null array, whose Length access throws inside
        /// the try.
        /// </summary>
        public static object DeserializeObject(byte[] byt) {
            try {
                IFormatter formatter = new BinaryFormatter();
                object obj = null;
                using (Stream ms = new MemoryStream(byt, 0, byt.Length)) {
                    obj = formatter.Deserialize(ms);
                }
                return obj;
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Replacing turns each '&amp;' into "~#" so a value can sit inside the '&amp;'-joined
        /// strings above without being split, and restoring reverses it. The round trip is exact
        /// only when the text had no "~#" of its own, and null or empty text comes back unchanged.
        /// </summary>
        public static string ReplaceOrRestoreExceptionString(this string str, bool isReplace) {
            string _str = str;
            if (!string.IsNullOrEmpty(_str)) {
                if (isReplace) {
                    _str = str.Replace("&", "~#");
                }
                else {
                    _str = str.Replace("~#", "&");
                }
            }
            return _str;
        }

        public static void KillServer() {
            try {
                Process[] processes = System.Diagnostics.Process.GetProcessesByName("possrv.win32");
                if (processes != null && processes.Length != 0) {
                    // Only the first process found with this name is killed; any others keep
                    // running.
                    processes[0].Kill();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// True when at least one process with this name exists; an error counts as not running.
        /// </summary>
        public static bool GetServer() {
            bool isRunning = false;
            try {
                Process[] processes = System.Diagnostics.Process.GetProcessesByName("possrv.win32");
                if (processes != null && processes.Length != 0) {
                    isRunning = true;
                }
            }
            catch (Exception ex)
            {
            }
            return isRunning;

        }

        public static bool CheckProcess(string str) {
            bool isRunning = false;
            try {
                Process[] processes = System.Diagnostics.Process.GetProcessesByName(str);
                if (processes != null && processes.Length != 0) {
                    isRunning = true;
                }
            }
            catch (Exception ex)
            {
            }
            return isRunning;
        }

        /// <summary>
        /// Any running instance named processName is killed before processPath starts. Kill does
        /// not wait for exit, so the old process may still be closing when the new one starts, and
        /// Process.Start errors reach the caller.
        /// </summary>
        public static void LaunchProcess(string processName, string processPath) {
            if (CheckProcess(processName)) {
                KillProcess(processName);
            }
            Process.Start(processPath);
        }

        public static void KillProcess(string processName) {
            try {
                Process[] processes = System.Diagnostics.Process.GetProcessesByName(processName);
                if (processes != null && processes.Length != 0) {
                    // The whole loop sits inside one try, so a failed Kill skips the remaining
                    // processes.
                    foreach (Process p in processes) {
                        p.Kill();
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Probes ports from beginPort up to 49999 and returns the first one not seen in use, or
        /// -1. Each probe takes a fresh system snapshot, and a port found free can still be taken
        /// before the caller binds it.
        /// </summary>
        public static int GetFirstAvailablePort(int beginPort = 20000) {
            int maxPort = 50000;

            for (int i = beginPort; i < maxPort; i++) {
                if (PortIsAvailable(i))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Returns boxed ints that may repeat: TCP listener ports, UDP listener ports and the local
        /// ports of active TCP connections, with no distinction between them.
        /// </summary>
        public static System.Collections.IList PortIsUsed() {
            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            IPEndPoint[] ipsTCP = ipGlobalProperties.GetActiveTcpListeners();
            IPEndPoint[] ipsUDP = ipGlobalProperties.GetActiveUdpListeners();
            TcpConnectionInformation[] tcpConnInfoArray = ipGlobalProperties.GetActiveTcpConnections();
            System.Collections.IList allPorts = new System.Collections.ArrayList();
            foreach (IPEndPoint ep in ipsTCP) allPorts.Add(ep.Port);
            foreach (IPEndPoint ep in ipsUDP) allPorts.Add(ep.Port);
            foreach (TcpConnectionInformation conn in tcpConnInfoArray) allPorts.Add(conn.LocalEndPoint.Port);
            return allPorts;
        }

        /// <summary>
        /// A port counts as taken if it appears in any of those tables, TCP or UDP.
        /// </summary>
        public static bool PortIsAvailable(int port) {
            bool isAvailable = true;
            foreach (int p in PortIsUsed()) {
                if (p == port) {
                    isAvailable = false;
                    break;
                }
            }
            return isAvailable;
        }

        /// <summary>
        /// Encodes the bitmap as PNG whatever its source format and returns the encoded bytes.
        /// </summary>
        public static byte[] ImageToByteArray(Bitmap bmp) {
            using (MemoryStream ms = new MemoryStream()) {
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                return ms.ToArray();
            }
        }

        public static DataTable ToDataTable(DataRow[] rows) {
            // Null or empty input gives null. Otherwise the first row's table supplies the schema,
            // so the rows are expected to share it.
            if (rows == null || rows.Length == 0) return null;
            DataTable tmp = rows[0].Table.Clone();  // 复制DataRow的表结构
            foreach (DataRow row in rows)
                tmp.ImportRow(row);  // 将DataRow添加到DataTable中
            return tmp;
        }

        /// <summary>
        /// Builds branch code + POS id + local time as yyyyMMddHHmmss, so two calls in the same
        /// second give the same value. If reading the user throws, the GUID made first is returned
        /// instead.
        /// </summary>
        public static string GetFlowNo()
        {
            var pid = Guid.NewGuid().ToString();
            try
            {
                pid = GlobalClass.User.Branch_Code + GlobalClass.User.Pos_Id + DateTime.Now.ToString("yyyyMMddHHmmss");
                return pid;
            }
            catch (Exception ex)
            { }
            return pid;
        }

        /// <summary>
        /// 获取字符长度
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int StrLen(string str)
        {
            if (str == null)
            {
                return 0;
            }
            // A whitespace-only string counts one unit per character.
            if (string.IsNullOrWhiteSpace(str))
            {
                return str.Length;
            }
            else
            {
                int length = 0;
                // ASCIIEncoding writes '?' (63) for each non-ASCII character, so a 63 byte whose
                // source character is not '?' marks a wide character and counts twice. "a中?" gives
                // 1 + 2 + 1 = 4.
                byte[] bs = new ASCIIEncoding().GetBytes(str);

                for (int i = 0; i <= bs.Length - 1; i++)
                {
                    char c = '\0';
                    if (i < str.Length)
                    {
                        c = str[i];
                    }
                    if (bs[i] == 63 && c != '?')
                    {
                        length++;
                    }
                    length++;
                }

                return length;
            }

        }

        /// <summary>
        /// Gives the sort key used by GetActiveMacAddressAll: Ethernet 0, Wi-Fi 1, everything else
        /// int.MaxValue.
        /// </summary>
        static int ToOrderInt(this NetworkInterfaceType networkInterfaceType)
        {
            switch (networkInterfaceType)
            {
                case NetworkInterfaceType.Ethernet:
                    return 0;
                case NetworkInterfaceType.Wireless80211:
                    return 1;
                default:
                    return int.MaxValue;
            }
        }
    }
}

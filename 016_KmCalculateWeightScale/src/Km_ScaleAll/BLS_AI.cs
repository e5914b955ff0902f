/*
 * Connects to a scale through a native SDK kept in a subfolder of the program directory and
 * exposes the common scale operations on top of it. Open copies a manifest.json from that
 * subfolder into the program directory when the program directory lacks one, then runs the SDK
 * init and a parameter read. SendTare, SendZero and Close each issue a single SDK command. Every
 * native call runs with the process current directory switched to the SDK subfolder and switched
 * back afterwards. Readings come from no native call: GetScaleReturnParams parses a JSON text file
 * in the program directory and divides its weights by ten to the power of the reported decimal
 * places.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class BLS_AI : CalulateWeight
    {
        /// <summary>
        /// The program directory: it is made current again after each native call, and it is where
        /// GetScaleReturnParams looks for the reading file.
        /// </summary>
        private string realpath = Application.StartupPath; // 实际路径
        /// <summary>
        /// Made the process current directory for the duration of every native call.
        /// </summary>
        private string tmpPath = Application.StartupPath + "\\ScaleAIFileBLS"; // SDK所在路径

        public static string ScaleNameType = "佰伦斯 RSA1560WN 1560-PC秤*BLS_AI";
        public static string ScaleTip = "1、对设置项无要求，选秤即可\r\n        注意：打印使用驱动打印，选择打印类型即可";

        /// <summary>
        /// Relative library path, loaded on the first call to any SDK function; each function
        /// returns an int that the checks below treat as success when 0, and writes its text into
        /// caller-supplied StringBuilder buffers.
        /// </summary>
        private const string DllPath = @"ScaleAIFileBLS\\sdm-ai-sdk.dll";
        [DllImport(DllPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        private static extern int term_init(StringBuilder error);
        [DllImport(DllPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        private static extern int read_total_parameter_command(StringBuilder responseData, StringBuilder error);
        [DllImport(DllPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        private static extern int close_term_init(StringBuilder error);
        [DllImport(DllPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        private static extern int shelling_command(StringBuilder responseData, StringBuilder error);
        [DllImport(DllPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        private static extern int zero_set_command(StringBuilder responseData, StringBuilder error);

        /// <summary>
        /// Default serial settings, returned as a new dictionary on each call.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>(){
                {"WeighPort", "COM1"},
                {"BaudRate", "9600"},
                {"DataLength", "8"},
                {"StopLength", "1"},
                {"OddEven", "0"},
            };
        }

        /// <summary>
        /// 参数初始化
        /// </summary>
        /// <param name="comParams">称重参数</param>
        public override void ScaleInit(string[] comParams)
        {
            // comParams is not read; in line with the tip that no settings are needed, init only
            // resets the status members.
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        /// <summary>
        /// Set true only after term_init returns 0, and false again in Close; Open and Close check
        /// it so the SDK is initialised and closed once.
        /// </summary>
        public bool isOpen = false;


        /// <summary>
        /// 打开称
        /// </summary>
        public override void Open()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (!isOpen)
                {
                    // 1024-character buffers for the SDK to write response and error text into;
                    // the StringBuilder capacity sets how much room the marshaller provides.
                    var sb = new StringBuilder(1024);
                    var sbError = new StringBuilder(1024);
                    string destFileName = Path.Combine(tmpPath, "manifest.json");
                    string sourceFileName = Path.Combine(realpath, "manifest.json");
                    // destFileName is the copy in the SDK folder and sourceFileName the one in the
                    // program folder, so the copy runs from the SDK folder into the program
                    // folder. It happens only when the program folder has no manifest, so an
                    // existing file there is never overwritten.
                    if (File.Exists(destFileName) && !File.Exists(sourceFileName))
                    {
                        File.Copy(destFileName, sourceFileName);
                    }

                    // The current directory is process-wide, so each exit from this block (the
                    // failure return, the normal path and the catch) switches it back to realpath;
                    // any new exit path must do the same.
                    Directory.SetCurrentDirectory(tmpPath);
                    var state = term_init(sbError);
                    Km_ScaleLog.WriteLog(string.Format("佰伦斯 RSA1560WN 1560-PC秤 设备初始化 {0} 返回码 {1}",
                        (state == 0 ? "连接成功" : "连接失败"), state), "", null);
                    if (state != 0)
                    {
                        Km_ScaleLog.WriteLog(string.Format("内容 {0}", sbError), "", null);
                        Messages = string.Format("佰伦斯 RSA1560WN 1560-PC秤 设备初始化失败 返回码 {0}", state);
                        this.Returns = ScaleFunctionReturnValue.FAILED;
                        Directory.SetCurrentDirectory(realpath);
                        return;
                    }
                    // The device is marked open before the parameter read, whose int result is not
                    // checked; error text from that read only sets Messages, and Returns stays
                    // SUCCESS.
                    isOpen = true;

                    read_total_parameter_command(sb, sbError);
                    Directory.SetCurrentDirectory(realpath);

                    Km_ScaleLog.WriteLog(string.Format("read_total_parameter_command---sbResponseData:{0}---sbError:{1}",
                        sb, sbError), "", null);
                    if (!string.IsNullOrEmpty(sbError.ToString()))
                    {
                        Messages = sbError.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Directory.SetCurrentDirectory(realpath);
                Messages = "佰伦斯 RSA1560WN 1560-PC秤 设备初始化异常: " + ex.Message;
                Km_ScaleLog.WriteLog(Messages, "", null);
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 关闭称
        /// </summary>
        public override void Close()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Close reports the SDK return code in Messages and clears isOpen whatever that
                // code is.
                if (isOpen)
                {
                    var sbError = new StringBuilder(1024);
                    Directory.SetCurrentDirectory(tmpPath);
                    var state = close_term_init(sbError);
                    Directory.SetCurrentDirectory(realpath);

                    isOpen = false;
                    Messages = string.Format("佰伦斯 RSA1560WN 1560-PC秤 设备关闭 : {0}", state);
                    this.Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch (Exception ex)
            {
                Messages = "佰伦斯 RSA1560WN 1560-PC秤 设备关闭异常: " + ex.Message;
                Km_ScaleLog.WriteLog(Messages, "", null);
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 获取称重结果
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            decimal TareWeight = 0;
            // Weight stays -1 when the file text deserialises to null, for example the literal
            // null; empty or whitespace text gives 0 instead.
            decimal Weight = -1;
            bool IsStable = false;
            bool IsZero = false;
            bool IsSuttle = false;
            bool IsOverLoad = false;
            bool IsBelowLoad = false;
            dictParams = new Dictionary<string, string>();

            try
            {
                // 读取设备回调通知写入的0x000c0008数据
                var fileFullName = realpath + "\\0x000c0008.txt";
                // A missing file ends the call early with an empty dictParams and SUCCESS, so
                // callers must handle a result that has none of the usual keys.
                if (!File.Exists(fileFullName))
                {
                    return;
                }
                var text = "";
                // ReadWrite sharing lets the file open while another handle is writing it; the
                // whole length is read with one Read and decoded as UTF-8.
                using (var fileStreams = new FileStream(fileFullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    byte[] buffs = new byte[fileStreams.Length];
                    var reads = fileStreams.Read(buffs, 0, buffs.Length);
                    text = Encoding.UTF8.GetString(buffs);
                }

                if (!string.IsNullOrWhiteSpace(text))
                {
                    // Any non-null object sets stable, zero and net to true and overload and
                    // below-load to false, whatever the JSON fields say. The double values are
                    // cast to decimal, which throws OverflowException for NaN or out-of-range
                    // values and lands in the catch.
                    var weightField = JsonConvert.DeserializeObject<WeightField>(text);
                    if (weightField != null)
                    {
                        IsStable = true;
                        IsZero = true;
                        IsSuttle = true;
                        IsOverLoad = false;
                        IsBelowLoad = false;

                        // Despite its name, voltage here holds decimalPlace truncated to int, not
                        // the voltage property.
                        var voltage = (int)weightField.decimalPlace;
                        Weight = (decimal)weightField.symbolsSuttleWeight;
                        TareWeight = (decimal)weightField.symbolsTare;

                        #region 按小数点位数换算重量

                        if (voltage != 0)
                        {
                            // 除10的n次方
                            decimal division;
                            // Builds 10^n as text: decimalPlace 3 pads "1" to "1000", so a
                            // symbolsSuttleWeight of 1250 becomes 1.25. For n = -1 the width is 0
                            // and the text stays "1"; below -1, PadRight throws into the catch.
                            // From 29 up the number exceeds decimal's range, so TryParse fails,
                            // division stays 0 and no scaling is done.
                            decimal.TryParse("1".PadRight(voltage + 1, '0'), out division);
                            if (division != 0)
                            {
                                Weight /= division;
                                TareWeight /= division;
                            }
                        }

                        #endregion
                    }
                }
                else
                {
                    // Empty text is treated as an idle scale: weight and tare 0, and not stable.
                    IsStable = false;
                    TareWeight = 0;
                    Weight = 0;
                }
            }
            catch (Exception ex)
            {
                // After an exception the dictionary is still filled below with whatever values
                // were assigned so far, while Returns reports FAILED.
                Messages = "佰伦斯 RSA1560WN 1560-PC秤 称重结果解析异常: " + ex.Message;
                Km_ScaleLog.WriteLog(Messages, "", null);
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }

            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", Weight.ToString());
            dictParams.Add("TareWeight", TareWeight.ToString());
            // ErrorMessage carries the inherited MessageOut, which nothing in this class assigns.
            dictParams.Add("ErrorMessage", MessageOut);
        }

        /// <summary>
        /// 去皮
        /// </summary>
        /// <param name="rbuf"></param>
        public override void SendTare(string rbuf)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                var sb = new StringBuilder(1024);
                var sbError = new StringBuilder(1024);
                Directory.SetCurrentDirectory(tmpPath);
                // rbuf is ignored; the tare command runs inside the same directory switch as Open,
                // and any non-zero return code sets FAILED after the code and both buffers are
                // logged.
                var state = shelling_command(sb, sbError);
                Directory.SetCurrentDirectory(realpath);

                Km_ScaleLog.WriteLog(string.Format("佰伦斯 RSA1560WN 1560-PC秤 去皮: {0}---sbResponseData:{1}---sbError:{2}",
                    state, sb, sbError), "", null);
                if (state != 0)
                {
                    Messages = "佰伦斯 RSA1560WN 1560-PC秤 去皮 操作失败";
                    this.Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception ex)
            {
                // Restores the directory when the native call throws, because the switch back
                // inside the try is skipped in that case.
                Directory.SetCurrentDirectory(realpath);
                Messages = "佰伦斯 RSA1560WN 1560-PC秤 去皮 操作异常: " + ex.Message;
                Km_ScaleLog.WriteLog(Messages, "", null);
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 去零
        /// </summary>
        public override void SendZero()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                var sb = new StringBuilder(1024);
                var sbError = new StringBuilder(1024);
                Directory.SetCurrentDirectory(tmpPath);
                // Same sequence as SendTare, using the zero command.
                var state = zero_set_command(sb, sbError);
                Directory.SetCurrentDirectory(realpath);

                Km_ScaleLog.WriteLog(string.Format("佰伦斯 RSA1560WN 1560-PC秤 置零: {0}---sbResponseData:{1}---sbError:{2}",
                    state, sb, sbError), "", null);
                if (state != 0)
                {
                    Messages = "佰伦斯 RSA1560WN 1560-PC秤 置零 操作失败";
                    this.Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception ex)
            {
                // Restores the directory when the native call throws, because the switch back
                // inside the try is skipped in that case.
                Directory.SetCurrentDirectory(realpath);
                Messages = "佰伦斯 RSA1560WN 1560-PC秤 置零 操作异常: " + ex.Message;
                Km_ScaleLog.WriteLog(Messages, "", null);
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        #region 其他

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo
        public class WeightField
        {
            /// <summary>
            /// 小数点位数
            /// </summary>
            public double decimalPlace { get; set; }

            /// <summary>
            /// 计量结果状态
            /// </summary>
            public int meterageResultState { get; set; }

            /// <summary>
            /// 符号位净重
            /// </summary>
            public double symbolsSuttleWeight { get; set; }

            /// <summary>
            /// 符号位皮重
            /// </summary>
            public double symbolsTare { get; set; }

            /// <summary>
            /// 电子秤单位，0为千克，1为斤
            /// </summary>
            public int unit { get; set; }

            /// <summary>
            /// 电池电压
            /// </summary>
            public double voltage { get; set; }
        }

        #endregion

    }
}

/*
 * Drives a price-computing scale through a native library loaded with P/Invoke instead of a
 * managed serial port. ScaleInit stores the baud rate, data bits and port name. Open calls
 * CreateComm and then openport with the port name and baud rate, and Close undoes them in reverse
 * with closeport and destoryComm. GetScaleReturnParams polls GetWeight, strips the unit from the
 * returned text and converts it to kilograms. The class keeps its own isOpen flag, separate from
 * the inherited IsOpened, and only Open and Close consult it.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class AclasPS1X : CalulateWeight
    {
        public static string ScaleNameType = "顶尖-PS1X-计价秤*AclasPS1X";
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、其他设置无要求\r\n注意：打印使用指令打印，可根据情况自行选择";
        #region 顶尖专属DLL调用
        /// <summary>
        /// The imports name no CharSet or CallingConvention, so strings go as ANSI under the
        /// default Winapi convention. If the library or an entry point cannot be found, the call
        /// throws DllNotFoundException or EntryPointNotFoundException. Every calling method here
        /// catches that and reports FAILED.
        /// </summary>
        [DllImport("PS1DLL.dll", EntryPoint = "CreateComm")]
        private extern static void CreateComm();
        [DllImport("PS1DLL.dll", EntryPoint = "destoryComm")]
        private extern static void destoryComm();
        [DllImport("PS1DLL.dll", EntryPoint = "closeport")]
        private extern static void closeport();
        [DllImport("PS1DLL.dll", EntryPoint = "openport")]
        private extern static bool openport(string iCom, int iBaud);
        /// <summary>
        /// Returns IntPtr so the text can be copied with Marshal.PtrToStringAnsi and the native
        /// buffer left to the library. With a string return type, the marshaller would free that
        /// buffer itself.
        /// </summary>
        [DllImport("PS1DLL.dll", EntryPoint = "GetWeight")]
        private extern static IntPtr GetWeight();
        [DllImport("PS1DLL.dll", EntryPoint = "GetAllValue")]
        private extern static string GetAllValue();
        [DllImport("PS1DLL.dll", EntryPoint = "Peelskin")]
        private extern static Boolean Peelskin();
        [DllImport("PS1DLL.dll", EntryPoint = "ClearZero")]
        private extern static Boolean ClearZero();
        [DllImport("PS1DLL.dll", EntryPoint = "SendPrice")]
        private extern static Boolean SendPrice(double price);
        [DllImport("PS1DLL.dll", EntryPoint = "GetKeyAndWeight")]
        private extern static string GetKeyAndWeight();
        [DllImport("PS1DLL.dll", EntryPoint = "GetTotalValue")]
        private extern static string GetTotalValue();

        [DllImport("PS1DLL.dll", EntryPoint = "DownLoadPlu")]
        private extern static Boolean DownLoadPlu(string fileName);
        [DllImport("PS1DLL.dll", EntryPoint = "UpLoadPlu")]
        private extern static Boolean UpLoadPlu(string fileName);
        #endregion               

        /// <summary>
        /// Set only by a successful openport and cleared by Close. A failed openport leaves it
        /// false, so the next Open runs CreateComm and openport again.
        /// </summary>
        public bool isOpen = false;

        #region  电子秤实现规范
        /// <summary>
        /// ScaleInit reads only baud rate, data bits and port name, and openport receives only port
        /// name and baud rate. The data-length, stop and parity values here therefore have no
        /// effect in this class.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>
            {
                { "WeighPort",  "COM1"},
                { "BaudRate",   "9600"},
                { "DataLength", "7"},
                { "StopLength", "0"},
                { "OddEven",    "0"}
            };
        }

        //初始化界面状态
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Add throws on a duplicate key, so ControlParams must start without these keys. All
            // state indicators are hidden, the zero and tare keys are false, and only the weight
            // figures are shown.
            ControlParams.Add("PanelWeightState", "false");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");
            ControlParams.Add("lblWeightState", "false");
            ControlParams.Add("plStable", "false");
            ControlParams.Add("lblStable", "false");
            ControlParams.Add("plZero", "false");
            ControlParams.Add("lblZero", "false");
            ControlParams.Add("plSuttle", "false");
            ControlParams.Add("lblSuttle", "false");
            ControlParams.Add("lblScaleWeight", "true");
            ControlParams.Add("lblNumScaleWeight", "true");
            ControlParams.Add("lblTareWeight", "false");
            ControlParams.Add("lblNumTareWeight", "false");
            ControlParams.Add("btnRefWeight", "false");
            ControlParams.Add("SendZero", "false");
            ControlParams.Add("SendTare", "false");
            ControlParams.Add("CleanTare", "false");
            ControlParams.Add("Interval", "300");
        }

        //模块1:电子秤初始化
        public override void ScaleInit(string[] comParams)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            // Execution continues into the try block after a null array; indexing it throws there,
            // and the catch leaves Returns FAILED with the exception text.
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("AclasPS1X的ScaleInit：", "初始参数为空");
                this.Messages = "AclasPS1X的ScaleInit：初始参数为空";
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
            try
            {
                //根据传入的comParams，设置称的初始化属性
                this.BaudRate = Convert.ToInt32(comParams[0].ToString());
                this.DataBits = Convert.ToInt32(comParams[1].ToString());
                this.PortName = Convert.ToString(comParams[2].ToString());                
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("AclasPS1X", "ScaleInit: " + ex.ToString());
                this.Messages = "AclasPS1X的ScaleInit：" + ex.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        //模块2:打开端口
        public override void Open()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (!isOpen)
                {
                    // CreateComm runs before every open attempt, including retries after a failed
                    // openport.
                    CreateComm();
                    isOpen = openport(this.PortName, this.BaudRate);
                    Km_ScaleLog.WriteLog("AclasPS1X", "请求打开端口状态：" + this.PortName + this.BaudRate.ToString());
                    if (!isOpen)
                    {
                        this.Messages = "AclasPS1X请求打开端口失败：" + this.PortName + this.BaudRate.ToString();
                        this.Returns = ScaleFunctionReturnValue.FAILED;
                    }
                    else
                    {
                        this.Messages = "AclasPS1X请求打开端口成功：" + this.PortName + this.BaudRate.ToString();
                        this.Returns = ScaleFunctionReturnValue.SUCCESS;
                    }
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("AclasPS1X", "请求打开端口状态异常：" + isOpen.ToString()+ex.Message);
                this.Messages = "AclasPS1X请求打开端口状态异常：" + isOpen.ToString()+ex.Message;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }        
        }

        //模块3:关闭端口
        public override void Close()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            Km_ScaleLog.WriteLog("AclasPS1X", "CloseBegin");            
            try
            {
                // Skipped while isOpen is false, so the teardown runs only after a successful
                // Open.
                if (isOpen)
                {
                    closeport();
                    destoryComm();
                    isOpen = false;
                    Km_ScaleLog.WriteLog("AclasPS1X", "Close关闭成功");
                    this.Messages = "AclasPS1X请求关闭端口成功";
                    this.Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch (Exception ex)
            {
                // MessageOut is appended to rather than replaced, so errors accumulate until a
                // successful reading clears it.
                this.MessageOut += "\n请求关闭端口过程出错。\n错误原因：" + ex.Message;
                Km_ScaleLog.WriteLog("AclasPS1X", "请求打开端口异常"+ex.Message);
                this.Messages = "AclasPS1X请求打开端口异常：" + ex.Message;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
            Km_ScaleLog.WriteLog("AclasPS1X", "CloseEnd");
        }

        //模块6:获取电子秤指定数据
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            decimal tareWeight;
            tareWeight = 0;
            // The value -1 marks that no weight was parsed, so a real reading of exactly -1 is
            // handled as a failure too. "1,250kg" becomes "1.250kg", is not grams, loses "kg" and
            // gives 1.250. "250G" counts as grams and gives 0.25. "1.2Kg" keeps its mixed-case
            // unit, fails to convert and leaves -1.
            decimal scaleWeight = -1;
            bool isScaleStable = false;
            bool isZeroScaleState = false;
            bool isSuttle =false;
            bool isOverLoad = false;
            bool isBelowLoad = false;
            string errorStr = string.Empty;
            string weight = string.Empty;
            dictParams = new Dictionary<string, string>();
            try
            {
                // Marshal.PtrToStringAnsi returns null for a zero pointer. The next test treats
                // that like an empty reply, so Weight stays -1 and the error branch runs.
                weight = Marshal.PtrToStringAnsi(GetWeight());
                if (weight != "" && weight != null)
                {
                    if (weight.Contains(","))
                    {
                        // Every comma becomes a dot, so the comma is read as the decimal point.
                        // "1,234.5" would become "1.234.5" and fail to convert.
                        weight = weight.Replace(",", ".");
                    }
                    // A gram value ("G" with no "kg") is divided by 1000 to give kilograms.
                    bool isGram = !weight.Contains("KG") && !weight.Contains("kg") && weight.Contains("G");
                    if (weight.Contains("KG"))
                    {
                        weight = weight.Replace("KG", "");
                    }
                    if (weight.Contains("kg"))
                    {
                        weight = weight.Replace("kg", "");
                    }
                    if (weight.Contains("G"))
                    {
                        weight = weight.Replace("G", "");
                    }
                    // Convert.ToDecimal uses the invariant culture. Text that is not a number throws
                    // and is reported by the catch, which leaves scaleWeight at -1.
                    scaleWeight = Convert.ToDecimal(weight.Trim(), CultureInfo.InvariantCulture);
                    if (isGram)
                    {
                        scaleWeight = scaleWeight / 1000m;
                    }
                    // Only means the text converted; the library's reply is not checked for any
                    // stability mark.
                    isScaleStable = true; //重量匹配解析成功
                }
            }
            catch (Exception exception)
            {
                Km_ScaleLog.WriteLog("AclasPS1X", "GetScaleReturnParams方法，电子秤称重：" + weight+exception.Message);
                this.Messages = "AclasPS1XGetScaleReturnParams方法，电子秤称重：" + weight + exception.Message;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
            // The same -1 test covers both an empty reply and a conversion error. After a caught
            // exception, Messages is therefore overwritten with this general text.
            if (scaleWeight != -1)
            {
                //电子秤读重正常
                this.MessageOut = string.Empty;
            }
            else
            {
                errorStr = "\n请求获取称重商品重量过程出错，请检查串口连接是否正确或电子秤类型选择正确。";
                this.MessageOut += errorStr;
                this.Messages = "AclasPS1X请求获取称重商品重量过程出错，请检查串口连接是否正确或电子秤类型选择正确。";
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
            // Filled on every path. Zero, net, overload and under-load are constant false,
            // TareWeight is 0, and Weight uses decimal.ToString with the current culture.
            dictParams.Add("IsStable", isScaleStable.ToString());
            dictParams.Add("IsZero", isZeroScaleState.ToString());
            dictParams.Add("IsSuttle", isSuttle.ToString());
            dictParams.Add("IsOverLoad", isOverLoad.ToString());
            dictParams.Add("IsBelowLoad", isBelowLoad.ToString());
            dictParams.Add("Weight", scaleWeight.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", this.MessageOut);
        }

        //模块7:去皮
        public override void SendTare(string rbuf)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Neither Peelskin's result nor isOpen is checked; Returns becomes FAILED only
                // when the call throws, for example when the library cannot be loaded.
                Peelskin();
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch(Exception ex)
            {
                this.Messages = "AclasPS1X去皮异常:" + ex.Message.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        //模块8:清零
        public override void SendZero()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Same pattern as SendTare: the bool from ClearZero is ignored, and only an
                // exception yields FAILED.
                ClearZero();
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                this.Messages = "AclasPS1X清零异常:" + ex.Message.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        #endregion
    
    }
}

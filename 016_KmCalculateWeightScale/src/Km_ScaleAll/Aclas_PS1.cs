/*
 * Reads a price-computing scale through native PS1DLL.dll functions, which handle the serial
 * connection themselves. ScaleInit stores baud rate, data bits and port name. Open creates the
 * DLL's port object and opens it by name and baud rate, and Close closes and destroys it; the
 * isOpen flag makes repeated calls to either one do nothing. GetScaleReturnParams fetches the
 * reading as ANSI text, cuts off a unit suffix, turns grams into kilograms and builds fresh status
 * flags on each call. SendTare and SendZero forward to the DLL's tare and zero functions.
 */
using Km_ScaleCommu;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    /// 顶尖ACLAS电子秤PS1计价秤，dll接口
    /// </summary>
    public class Aclas_PS1 : CalulateWeight
    {
        public static string ScaleNameType = "顶尖-ACLAS-PS1-计价秤*Aclas_PS1";
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、其他设置无要求\r\n注意：打印使用指令打印，可根据情况自行选择";
        /// <summary>
        /// isOpen records only whether openport succeeded for this instance. Open and Close check
        /// it so that they skip repeated calls.
        /// </summary>
        public bool isOpen = false;


        //1.创建串口
        [System.Runtime.InteropServices.DllImport("PS1DLL.dll")]
        private static extern void CreateComm();

        //2.删除串口
        [System.Runtime.InteropServices.DllImport("PS1DLL.dll")]
        private static extern void destoryComm();

        //3.关闭端口函数
        [System.Runtime.InteropServices.DllImport("PS1DLL.dll")]
        private static extern void closeport();

        //4.打开串口函
        //iCom:String   串口名（modis：COM3）
        //boud: int     通讯波特率(9600)
        [System.Runtime.InteropServices.DllImport("PS1DLL.dll")]
        private static extern bool openport(string iCom, int iBaud);

        //5.读取电子秤读数函数（字符串缓冲区）
        [System.Runtime.InteropServices.DllImport("PS1DLL.dll")]
        private static extern string GetWeight();

        /// <summary>
        /// This second import binds the same GetWeight entry point but returns the raw pointer.
        /// With a string return, the marshaler takes ownership of the native buffer and frees it.
        /// Through IntPtr, PtrToStringAnsi copies the text and leaves the buffer with the DLL.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PS1DLL.dll", EntryPoint = "GetWeight")]
        private static extern IntPtr GetWeightPtr();

        //6．获取电子秤所有返回值函数
        [System.Runtime.InteropServices.DllImport("PS1DLL.dll")]
        private static extern string GetAllValue();

        //7.去皮函数
        [System.Runtime.InteropServices.DllImport("PS1DLL.dll")]
        private static extern bool Peelskin();

        //8.清零函数
        [System.Runtime.InteropServices.DllImport("PS1DLL.dll")]
        private static extern bool ClearZero();

        //9.发送价格函数
        //price: double    要发送的价格 （ 12345.12 ）
        [System.Runtime.InteropServices.DllImport("PS1DLL.dll")]
        private static extern bool SendPrice(double price);

        //10.获取电子秤按键及重量
        [System.Runtime.InteropServices.DllImport("PS1DLL.dll")]
        private static extern string GetKeyAndWeight();

        //11.获取电子秤累计价格
        [System.Runtime.InteropServices.DllImport("PS1DLL.dll")]
        private static extern string GetTotalValue();

        //12.下载plu
        [System.Runtime.InteropServices.DllImport("PS1DLL.dll")]
        private static extern bool DownLoadPlu(string fileName);

        //13.上传plu
        [System.Runtime.InteropServices.DllImport("PS1DLL.dll")]
        private static extern bool UpLoadPlu(string fileName);


        /// <summary>
        /// 默认参数对应的电子秤类型（对应本类型的电子秤，必须提供默认串口参数属性功能，返回本类型电子秤默认参数）
        /// 供UI调用返回默认电子秤的串口参数
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> defaultArguments()
        {
            // The UI receives DataLength, StopLength and OddEven as well. ScaleInit reads only
            // baud rate, data bits and port name, and Open passes only port name and baud rate, so
            // data bits, stop bits and parity never reach the DLL.
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("WeighPort", "COM1");
            dict.Add("BaudRate", "9600");
            dict.Add("DataLength", "7");
            dict.Add("StopLength", "0");
            dict.Add("OddEven", "0");
            return dict;
        }


        /// <summary>
        /// 根据秤种控制界面组件
        /// </summary>
        /// <param name="ControlParams"></param>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // The state panel and the stable, zero and Suttle indicators are hidden here. This
            // matches GetScaleReturnParams, which never sets zero or Suttle from the scale. The
            // weight display stays visible. Dictionary.Add throws if any of these keys is already
            // present.
            ControlParams.Add("PanelWeightState", "false");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");
          
            ControlParams.Add("lblWeightState", "false");
            //
            ControlParams.Add("plStable", "false");
            ControlParams.Add("lblStable", "false");
            //
            ControlParams.Add("plZero", "false");
            ControlParams.Add("lblZero", "false");
            //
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

        /// <summary>
        /// 初始化电子秤参数
        /// </summary>
        /// <param name="comParams">电子秤的初始参数（波特率，数据位）</param>
        public override void ScaleInit(string[] comParams)
        {
            Messages = "";
            Returns = (int)ReturnEnum.Succee;
            // A null array is logged here, then indexing it inside the try throws. The catch then
            // rewrites Messages with the exception text and Returns stays Error.
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("Aclas_PS1的ScaleInit：", "初始参数为空", null);

                Messages = "Aclas_PS1的ScaleInit：初始参数为空";
                Returns = (int)ReturnEnum.Error;
            }
            // At least three entries are needed: baud rate, data bits and port name. Further
            // entries are ignored. A missing entry or a non-numeric number throws into the catch.
            try
            {
                //波特率
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                //数据位
                DataBits = Convert.ToInt32(comParams[1].ToString());
                //端口名
                PortName = Convert.ToString(comParams[2].ToString());

                Messages = "";
                Returns = (int)ReturnEnum.Succee;
            }
            catch (System.Exception ex)
            {
                Km_ScaleLog.WriteLog("Aclas_PS1", "ScaleInit: " + ex.ToString(), null);
                Messages = "Aclas_PS1的ScaleInit：" + ex.ToString();
                Returns = (int)ReturnEnum.Error;

            }
        }

        /// <summary>
        /// 打开串口
        /// </summary>
        public override void Open()
        {
            Messages = "";
            Returns = (int)ReturnEnum.Succee;
            try
            {
                // When the port is already open, Open does nothing more and keeps Success with an
                // empty Messages.
                if (isOpen == false)
                {
                    //前提，创建com端口
                    CreateComm();
                    // openport receives the whole port name, such as "COM3", together with the
                    // baud rate. Its bool result alone decides isOpen and the message below.
                    isOpen = openport(PortName, BaudRate);

                    Km_ScaleLog.WriteLog("Aclas_PS1", "请求打开端口状态：" + PortName + BaudRate.ToString(), null);
                    if (!isOpen)
                    {
                        Messages = "Aclas_PS1请求打开端口失败：" + PortName + BaudRate.ToString();
                        Returns = (int)ReturnEnum.Error;
                    }
                    else
                    {
                        Messages = "Aclas_PS1请求打开端口成功：" + PortName + BaudRate.ToString();
                        Returns = (int)ReturnEnum.Succee;
                    }

                }
            }
            catch (System.Exception ex)
            {
                Km_ScaleLog.WriteLog("AclasPS1X", "请求打开端口状态异常：" + isOpen.ToString() + ex.Message, null);

                Messages = "AclasPS1X请求打开端口状态异常：" + isOpen.ToString() + ex.Message;
                Returns = (int)ReturnEnum.Error;
            }
        }

        /// <summary>
        /// 关闭串口
        /// </summary>
        public override void Close()
        {
            Messages = "";
            Returns = (int)ReturnEnum.Succee;
            Km_ScaleLog.WriteLog("Aclas_PS1", "CloseBegin", null);
            try
            {
                // Only an open port is closed. When isOpen is false, Close just logs the begin and
                // end markers and reports Success. Clearing isOpen lets the next Open create and
                // open the port again.
                if (isOpen == true)
                {
                    closeport();
                    destoryComm();
                    isOpen = false;
                    Km_ScaleLog.WriteLog("Aclas_PS1", "Close关闭成功", null);
                    Messages = "Aclas_PS1请求关闭端口成功";
                    Returns = (int)ReturnEnum.Succee;
                }
            }
            catch (Exception ex)
            {
                // MessageOut is extended with += and not replaced. GetScaleReturnParams later
                // passes MessageOut on under the ErrorMessage key.
                MessageOut += "\n请求关闭端口过程出错。\n"
                          + "错误原因：" + ex.Message;
                Km_ScaleLog.WriteLog("Aclas_PS1", "请求打开端口异常" + ex.Message, null);
                Messages = "Aclas_PS1请求打开端口异常：" + ex.Message;
                Returns = (int)ReturnEnum.Error;
            }
            Km_ScaleLog.WriteLog("Aclas_PS1", "CloseEnd", null);

        }

        /// <summary>
        /// 获取电子秤返回数据 -封装秤头返回数据
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            Messages = "";
            Returns = (int)ReturnEnum.Succee;
            //定义皮重
            decimal TareWeight = 0;

            // These locals hide the inherited status members, so every call starts from Weight -1
            // with all flags false. The caller sees -1 when the DLL returns no text, when only a
            // unit remains, or when parsing throws.
            decimal Weight = -1;
            //定义秤稳定状态标志
            bool IsStable = false;
            bool IsZero = false;
            bool IsSuttle = false;
            bool IsOverLoad = false;
            bool IsBelowLoad = false;

            //电子秤返回数据
            string weightStr = string.Empty;
            dictParams = new Dictionary<string, string>();
            try
            {
                //Aclas秤
                weightStr = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(GetWeightPtr());//获取从电子秤返回的信息
                // Only one of the branches below runs. A reply with a comma has the comma turned
                // into a point, but any unit is then left in place. A reply without a comma is cut
                // at the first "KG", "kg" or "G": "1.250kg" becomes "1.250" and "500G" becomes
                // "500", which as grams is divided by 1000.
                bool isGram = false;
                if (!string.IsNullOrEmpty(weightStr) && weightStr != null)
                {
                    //小数
                    if (weightStr.Contains(","))
                    {
                        weightStr = weightStr.Replace(",", ".");
                    }
                    else if (weightStr.Contains("KG"))//包含KG的情况下
                    {
                        weightStr = weightStr.Substring(0, weightStr.IndexOf("KG"));
                    }
                    else if (weightStr.Contains("kg"))//包含kg的情况下
                    {
                        weightStr = weightStr.Substring(0, weightStr.IndexOf("kg"));
                    }
                    else if (weightStr.Contains("G"))//包含G
                    {
                        weightStr = weightStr.Substring(0, weightStr.IndexOf("G"));
                        isGram = true;
                    }

                    // A reply that held only a unit, such as "kg", is empty after the cut and is
                    // skipped. Weight then stays -1 and IsStable stays false.
                    if (!string.IsNullOrWhiteSpace(weightStr))
                    {
                        // Convert.ToDecimal uses the invariant culture. A leftover unit or other
                        // text throws and lands in the catch, which logs the raw reply.
                        Weight = Convert.ToDecimal(weightStr.Trim(), CultureInfo.InvariantCulture);
                        if (isGram)
                        {
                            // Decimal division keeps the value exact, so a parsed 500 becomes 0.5.
                            Weight = Weight / 1000m;
                        }
                        // IsStable becomes true for any reading that parses. No stability
                        // information is taken from the reply.
                        IsStable = true;
                    }
                }
            }
            catch (System.Exception e)
            {
                Km_ScaleLog.WriteLog("Aclas_PS1", "GetScaleReturnParams方法电子秤称重：" + weightStr + e.Message, null);
                Messages = "Aclas_PS1GetScaleReturnParams方法，电子秤称重：" + weightStr + e.Message;
                Returns = (int)ReturnEnum.Error;
            }

            // IsZero, IsSuttle, IsOverLoad and IsBelowLoad come from the locals and are always
            // false here, and the reported tare is always 0.
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            // Weight uses decimal's default formatting, so values such as -1, 0.5 or 1.250 keep
            // the decimal places produced by parsing and division.
            dictParams.Add("Weight", Weight.ToString());
            dictParams.Add("TareWeight", TareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);

        }

        /// <summary>
        /// 电子秤去包
        /// </summary>
        /// <param name="rbuf"></param>
        public override void SendTare(string rbuf)
        {
            Messages = "";
            Returns = (int)ReturnEnum.Succee;
            try
            {
                // Returns is Success whenever Peelskin returns without throwing, whatever bool it
                // returns.
                Peelskin();
                Messages = "";
                Returns = (int)ReturnEnum.Succee;
            }
            catch (Exception ex)
            {

                Messages = "Aclas_PS1去皮异常:" + ex.Message.ToString();
                Returns = (int)ReturnEnum.Error;
            }

        }

        /// <summary>
        /// 电子秤清零
        /// </summary>
        public override void SendZero()
        {
            Messages = "";
            Returns = (int)ReturnEnum.Succee;
            try
            {
                // As with tare, ClearZero's bool result does not affect Returns. Only an exception
                // turns it into Error.
                ClearZero();

                Messages = "";
                Returns = (int)ReturnEnum.Succee;
            }
            catch (Exception ex)
            {

                Messages = "Aclas_PS1清零异常:" + ex.Message.ToString();
                Returns = (int)ReturnEnum.Error;
            }

        }

    }
}

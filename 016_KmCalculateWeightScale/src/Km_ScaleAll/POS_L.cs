/*
 * Reads a scale through the exported functions of PosLSeries.dll. None of these functions takes a
 * port argument, so the baud rate, data bits and port name that ScaleInit stores are never passed
 * to the library here. Open and Close only flip isOpen, and reads, zero and tare calls go to the
 * DLL whatever that flag holds. Each method resets the inherited Messages and Returns on entry.
 * GetScaleReturnParams reports its outcome mainly through the dictionary it returns and
 * MessageOut.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO.Ports;
using System.Runtime.InteropServices;
using Km_CalculateWeightScale.Km_ScaleAll;
using Km_CalculateWeightScale;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class POS_L : CalulateWeight
    {
        public static string ScaleNameType = "台衡-POS_L-计价秤*POS_L";
        //下位机去零
        [DllImport("PosLSeries.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "SendZero")]
        private static extern int th_sendzero();
        //下位机去皮
        [DllImport("PosLSeries.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "SendTare")]
        private static extern int th_sendtare();
        //读重量
        [DllImport("PosLSeries.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "ReadWeight")]
        private static extern IntPtr th_readweight();

        /// <summary>
        /// Only Close reads this flag. Reads and zero or tare commands still reach the DLL after
        /// Close.
        /// </summary>
        public bool isOpen = false;
        public POS_L()
        {
 
        }
        /// <summary>
        /// Builds a new dictionary on every call, with all values as strings such as "9600".
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>{
               {"WeighPort", "COM1"},
               {"BaudRate", "9600"},
               {"DataLength", "8"},
               {"StopLength", "1"},
               {"OddEven", "1"}
              };
        }
        /// <summary>
        /// Adds fixed "true"/"false" flags and an Interval of "300". Dictionary.Add throws
        /// ArgumentException on a duplicate key, so a dictionary that already holds any of these
        /// keys makes the call throw.
        /// </summary>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            ControlParams.Add("PanelWeightState", "false");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");
            ControlParams.Add("lblWeightState", "false");
            ControlParams.Add("plStable", "false");
            ControlParams.Add("lblStable", "false");
            // 设置零点/去皮
            ControlParams.Add("plZero", "false");
            ControlParams.Add("lblZero", "false");
            // 净重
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
        /// Expects comParams in the order baud rate, data bits, port name. For example, {"9600",
        /// "8", "COM1"} gives BaudRate 9600, DataBits 8 and PortName "COM1". A null array passes
        /// the check below and throws when indexed, so the catch replaces the empty-parameter
        /// message with the exception text. Fewer than three entries, or a non-numeric first or
        /// second entry, also ends in FAILED.
        /// </summary>
        public override void ScaleInit(string[] comParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("POS_L的ScaleInit：", "初始参数为空", null);
                Messages = "POS_L的ScaleInit：初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            try
            {
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception E)
            {
                Km_ScaleLog.WriteLog("POS_L", "ScaleInit: " + E.ToString(), null);
                Messages = "POS_L的ScaleInit：" + E.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

        }


        /// <summary>
        /// 打开端口: the DLL opens the port on each call, so opening only marks the scale open.
        /// </summary>
        public override void Open()
        {
            isOpen = true;
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        /// <summary>
        /// Only clears isOpen, because no DLL close function is declared. Closing a scale that is
        /// not open leaves Messages empty and Returns at SUCCESS.
        /// </summary>
        public override void Close()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            Km_ScaleLog.WriteLog("POS_L", "CloseBegin", null);
            try
            {
                // 如果端口是打开的，则关闭端口
                if (isOpen == true)
                {
                    isOpen = false;
                    Km_ScaleLog.WriteLog("POS_L", "Close关闭成功", null);
                    Messages = "POS_L请求关闭端口成功";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch (Exception E)
            {
                MessageOut = MessageOut + "\n请求关闭端口过程出错。\n错误原因：" + E.Message;
                Km_ScaleLog.WriteLog("POS_L", "请求关闭端口异常" + E.Message, null);
                Messages = "POS_L请求关闭端口异常：" + E.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            Km_ScaleLog.WriteLog("POS_L", "CloseEnd", null);
        }


        /// <summary>
        /// 获取电子秤参数
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            decimal tare = 0;
            // -1 marks a failed read. It is replaced only when a 20-character reading reports
            // stable, and the check after the try chooses between clearing MessageOut and adding
            // error text.
            decimal weightValue = -1;

            bool isStable = false;
            bool isZero = false;
            bool isSuttle = false;
            bool isOverLoad = false;
            bool isBelowLoad = false;
            string restInfo = string.Empty;
            string errorInfo = string.Empty;
            string restStatus = string.Empty;

            dictParams = new Dictionary<string, string>();
            try
            {

                // A reading of any length other than 20 leaves every flag false and the weight at
                // -1.
                restInfo = Marshal.PtrToStringAnsi(th_readweight());
                if (restInfo.Length == 20 && restInfo.ToString() != "" && restInfo != null)
                {
                    restStatus = restInfo.Substring(4, 1);
                    // The status character at index 4 is read as a decimal digit and written in
                    // binary after three leading zeros. The last five characters are taken,
                    // without the final bit. For '6': 6 -> "110" -> "000110" -> "0011". Index 3 of
                    // that (the 2s bit) sets stable and index 2 (the 4s bit) sets zero, so both
                    // are true. A '0' or '1' yields only four characters, the Substring start
                    // becomes -1 and throws, and the weight stays -1.
                    restStatus = "000" + System.Convert.ToString(System.Convert.ToInt32(restStatus), 2);
                    restStatus = restStatus.Substring(restStatus.Length - 5, 4);
                    isStable = (restStatus.Substring(3, 1) == "1");
                    isZero = (restStatus.Substring(2, 1) == "1");
                    // An unstable reading keeps weight -1 and is reported as a failure below.
                    if (isStable)
                    {
                        // The six characters from index 5 are parsed with invariant culture, so
                        // '.' is the decimal separator. The weight is stored before the tare line
                        // runs, so an exception there still leaves this weight in place.
                        weightValue = Convert.ToDecimal(restInfo.Substring(5, 6), CultureInfo.InvariantCulture);
                        tare = Convert.ToDecimal(restInfo.Substring(restInfo.IndexOf('P'), 6), CultureInfo.InvariantCulture);
                    }
                }

            }
            catch (System.Exception E)
            {
                Km_ScaleLog.WriteLog("POS_L", "GetWeightFromScale的GetWeight方法，电子秤称重：" + restInfo + E.Message, null);

            }

            if (weightValue != -1)
            {
                MessageOut = string.Empty;
            }
            else
            {
                // MessageOut is cleared on a good read but appended to on a failed one.
                // Consecutive failures therefore pile up repeated error text until the next
                // successful read.
                errorInfo = "\n请求获取称重商品重量过程出错，请检查串口连接是否正确或电子秤类型选择正确。";
                MessageOut += errorInfo;
                Messages = "POS_L请求获取称重商品重量过程出错，请检查串口连接是否正确或电子秤类型选择正确。";
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            // isSuttle, isOverLoad and isBelowLoad are never set in this class, so their entries
            // are always "False". Weight and tare are written with current-culture ToString,
            // unlike the invariant parse above.
            dictParams.Add("IsStable", isStable.ToString());
            dictParams.Add("IsZero", isZero.ToString());
            dictParams.Add("IsSuttle", isSuttle.ToString());
            dictParams.Add("IsOverLoad", isOverLoad.ToString());
            dictParams.Add("IsBelowLoad", isBelowLoad.ToString());
            dictParams.Add("Weight", weightValue.ToString());
            dictParams.Add("TareWeight", tare.ToString());
            dictParams.Add("ErrorMessage", MessageOut);

            // Messages and Returns are reset after the dictionary is built. A failed read reaches
            // the caller only as Weight "-1" plus ErrorMessage.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
        }


        /// <summary>
        /// 设置去皮，要求读取有皮值
        /// </summary>
        public override void SendTare(string rbuf)
        {
            // rbuf is not used, and the DLL's int result is discarded. Returns becomes FAILED only
            // when the call throws, for example when PosLSeries.dll or its export cannot be found.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {

                th_sendtare();
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception E)
            {
                Messages = "POS_L去皮异常:" + E.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 设置零点
        /// </summary>
        public override void SendZero()
        {
            // As in SendTare, the result of SendZero is ignored and only an exception yields
            // FAILED.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                th_sendzero();
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception E)
            {
                Messages = "POS_L清零异常:" + E.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
    }
}

/*
 * Reads a price-computing scale through the OPOS Scale control object rather than a raw serial
 * port. Open opens the logical device "unitScale", claims it and enables it. GetScaleReturnParams
 * then polls ReadWeight and turns the control's integer live and tare weights into the string
 * dictionary the caller reads. SendTare, SendZero and CleanTare act on the same control, and Close
 * disables, releases and closes it. The isOpen flag and the shared control object s carry state
 * between these calls, so Open must succeed before any weighing call reaches a working device.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using OposScale_CCO;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class ACLASTSX3 : CalulateWeight
    {
        /// <summary>
        /// Guards Open and Close. Open does nothing while it is true and Close does nothing while
        /// it is false, so repeated calls do no harm. Open sets it true only after the claimed
        /// device reads back DeviceEnabled as true.
        /// </summary>
        public bool isOpen = false;
        /// <summary>
        /// OPOS control object used by every method. It is created with the instance, and Close
        /// closes it without replacing it, so a later Open reuses the same object.
        /// </summary>
        public OPOSScaleClass s = new OPOSScaleClass();

        /// <summary>
        /// Display text and class name joined by '*'; the part after the '*' matches this class's
        /// name.
        /// </summary>
        public static string ScaleNameType = "顶尖-TSX3-计价秤*ACLASTSX3";
        /// <summary>
        /// Setup steps shown to the user. The logical name they configure, unitScale, is the name
        /// Open passes to the OPOS control, so the two must stay the same.
        /// </summary>
        public static string ScaleTip = "1. 安装软件目录下的OPOS驱动: acscaleopos-setup.exe\r\n" +
          "  2. 运行SetupOPOS.exe，选择Scale, 鼠标右击, 设置New Physical Device\r\n" +
          "  设置Select Device Class : OS2\r\n      New Device Name : devOS2\r\n      New Logic Name : unitScale\r\n" +
          "  3. Next, 秤如果是串口接口的选择RS232\r\n  如果USB接口的选择USB,设置Select USB Device为当前USB设备\r\n" +
          "  4. 退出SetupOPOS.exe";
        /// <summary>
        /// Returns a new dictionary on each call, so callers may change it. These serial defaults
        /// do not reach the device: Open selects it by OPOS logical name.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>() {
                {"WeighPort","COM1"},
                {"BaudRate","9600"},
                {"DataLength","8"},
                {"StopLength","1"},
                {"OddEven","0"}
            };
        }

        /// <summary>
        /// Fills the caller's dictionary with visibility flags and a polling interval.
        /// Dictionary.Add throws on an existing key, so none of these keys may be present yet. Here
        /// the status panel, the tare labels and the zero and tare buttons are hidden, and only the
        /// live weight is shown, with Interval 300.
        /// </summary>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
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

        /// <summary>
        /// Expects comParams in the order baud rate, data bits, port name, e.g.
        /// {"9600","8","COM1"}. A null array sets FAILED, but execution goes on into the try block.
        /// Indexing the null array throws there, so the catch block's exception text becomes the
        /// final message. A non-numeric baud rate or data-bit value also ends in the catch block
        /// with FAILED.
        /// </summary>
        public override void ScaleInit(string[] comParams)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("ACLASTSX3的ScaleInit：", "初始参数为空");
                this.Messages = "ACLASTSX3的ScaleInit：初始参数为空";
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
            try
            {
                this.BaudRate = Convert.ToInt32(comParams[0].ToString());
                this.DataBits = Convert.ToInt32(comParams[1].ToString());
                this.PortName = Convert.ToString(comParams[2].ToString());
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("ACLASTSX3", "ScaleInit: " + ex.ToString());
                this.Messages = "ACLASTSX3的ScaleInit：" + ex.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void Open()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // When the device is already open, the method returns SUCCESS with an empty
                // message and leaves the device untouched.
                if (isOpen == false)
                {
                    // The order matters: open the logical device, then claim it with a 2000 ms
                    // timeout, and only then enable it. Each of these OPOS calls returns 0 on
                    // success.
                    if (s.Open("unitScale") == 0)
                    {
                        if (s.ClaimDevice(2000) == 0)
                        {
                            // These properties are set only after a successful claim.
                            // DeviceEnabled is then read back, and if it is false, isOpen is
                            // cleared again.
                            s.DeviceEnabled = true;
                            s.AsyncMode = true;
                            s.ZeroValid = true;
                            s.StatusNotify = 2;
                            isOpen = true ;
                            if (!s.DeviceEnabled)
                            {
                                // Each failure shows a modal message box, which blocks the calling
                                // thread until the user dismisses it.
                                MessageBox.Show("DeviceEnabled failed");
                                isOpen = false;
                            }
                        }
                        else
                        {
                            MessageBox.Show("ClaimDevice failed");
                            // A failed claim closes the device again, so the next Open starts from
                            // a closed control.
                            s.Close();
                            isOpen = false; 
                        }
                    }
                    else
                    {
                        MessageBox.Show("Open failed");
                        isOpen = false;
                    }

                    // PortName and BaudRate appear only in this text; they play no part in which
                    // device was opened.
                    Km_ScaleLog.WriteLog("ACLASTSX3", "请求打开端口状态：" + PortName + BaudRate);
                    if (isOpen == false)
                    {
                        this.Messages = "ACLASTSX3请求打开端口失败：" + PortName + BaudRate;
                        this.Returns = ScaleFunctionReturnValue.FAILED;
                    }
                    else
                    {
                        this.Messages = "ACLASTSX3请求打开端口成功：" + PortName + BaudRate;
                        this.Returns = ScaleFunctionReturnValue.SUCCESS;
                    }
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("ACLASTSX3", "请求打开端口状态异常：" + isOpen + ex.Message);
                this.Messages = "ACLASTSX3请求打开端口状态异常：" + isOpen + ex.Message;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void Close()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            Km_ScaleLog.WriteLog("ACLASTSX3", "CloseBegin");
            try
            {
                if (isOpen == true)
                {
                    if (s == null) return;
                    // Tears down in the reverse order of Open: disable, release the claim, close.
                    // isOpen is cleared only after all three calls return, so an exception leaves
                    // it true and a later Close tries again.
                    s.DeviceEnabled = false;
                    s.ReleaseDevice();
                    s.Close();
                    isOpen = false;
                    Km_ScaleLog.WriteLog("ACLASTSX3", "Close关闭成功");
                    this.Messages = "ACLASTSX3请求关闭端口成功";
                    this.Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch (Exception ex)
            {
                // MessageOut is appended to, not replaced, so close errors pile up with earlier
                // ones until GetScaleReturnParams clears it after a good reading.
                MessageOut = MessageOut + "\n请求关闭端口过程出错。\n错误原因：" + ex.Message;
                Km_ScaleLog.WriteLog("ACLASTSX3", "请求打开端口异常" + ex.Message);
                this.Messages = "ACLASTSX3请求打开端口异常：" + ex.Message;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
            Km_ScaleLog.WriteLog("ACLASTSX3", "CloseEnd");
        }

        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            //商品数据初始化
            decimal tareWeight = 0;
            // -1 marks "no reading". It stays -1 only if ReadWeight or one of the conversions
            // throws, and then the method reports FAILED.
            decimal weightOut = -1;
            bool IsStable = false;
            bool IsZero = false;
            bool IsSuttle = false;
            bool IsOverLoad = false;
            bool IsBelowLoad = false;

            string retString = string.Empty;
            string errorString = string.Empty;
            int iStatus = 0;

            dictParams = new Dictionary<string, string>();
            try
            {
                // Reads with a 50 ms timeout, then scales the control's integer weights by 0.001,
                // so a live weight of 1250 becomes 1.25.
                s.ReadWeight(out iStatus, 50);
                retString = Convert.ToString(s.ScaleLiveWeight * 0.001);
                tareWeight = Convert.ToDecimal(s.TareWeight * 0.001);

                // Formatting a double never gives an empty string, so this branch runs whenever
                // the reads succeed. Every such reading is marked stable, and it counts as net
                // (IsSuttle) whenever the tare is not zero. Convert.ToString and Convert.ToDecimal
                // both use the current culture, so the decimal separator survives the round trip.
                if ((retString != "") && (retString != null))
                {
                    weightOut = Convert.ToDecimal(retString.Trim());
                    IsStable = true;
                    IsSuttle = (tareWeight == 0.000M) ? false : true;
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("ACLASTSX3", "GetWeightFromScale的GetWeight方法，电子秤称重：" + retString + ex.Message);
            }

            // A good reading clears MessageOut. A failure appends to it, so the error text repeats
            // once per failed poll until a reading succeeds.
            if (weightOut != -1)
            {
                MessageOut = string.Empty;
            }
            else
            {
                errorString = "\n请求获取称重商品重量过程出错，请检查串口连接是否正确或电子秤类型选择正确。";
                MessageOut += errorString;
                this.Messages = "ACLASTSX3请求获取称重商品重量过程出错，请检查串口连接是否正确或电子秤类型选择正确。";
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }

            // This class never sets IsZero, IsOverLoad or IsBelowLoad, so they are always reported
            // as False. Weight and TareWeight use decimal's default formatting, not the "f3"
            // format used by AclasOS2X and AclasPBX_DZ.
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", weightOut.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }

        public override void SendTare(string rbuf)
        {
            int iStatus = 0;
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                s.ReadWeight(out iStatus, 50);
                // Works as a toggle. With no tare set, the current live weight becomes the tare;
                // with a tare set, the tare is cleared. The first ReadWeight refreshes
                // ScaleLiveWeight before it is copied, and the second refreshes the reading after
                // the change.
                if (s.TareWeight == 0)
                {
                    s.TareWeight = s.ScaleLiveWeight;
                }
                else
                {
                    s.TareWeight = 0;
                }
                s.ReadWeight(out iStatus, 50);
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (System.Exception ex)
            {
                this.Messages = "ACLASTSX3去皮异常:" + ex.Message.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void SendZero()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Zeroing goes straight to the device; only an exception makes this report FAILED.
                s.ZeroScale();
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                this.Messages = "ACLASTSX3清零异常:" + ex.Message.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void CleanTare(string rbuf)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Clears only the tare held by the control; unlike SendTare, this never sets a new
                // tare.
                s.TareWeight = 0;
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                this.Messages = "ACLASTSX3清皮异常:" + ex.Message.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

    }
}

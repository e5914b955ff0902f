/*
 * Abstract base for scale drivers. It holds the serial-port settings, the latest weight and status
 * flags, and two result members, Returns and Messages, through which every method reports success
 * or failure instead of returning a value. ScaleInit turns a five-element string array into port
 * settings, a derived Open builds the port from them, and the UI then polls GetScaleReturnParams,
 * which packs the flags and weight into a string dictionary. UIControl fills a second dictionary
 * that tells the UI which panels and buttons to show and gives the timed-read interval. Most other
 * methods are virtual placeholders that only record a not-implemented text, and Dispose closes the
 * port.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    /// 通用虚拟类
    /// </summary>
    public abstract class CalulateWeight : IDisposable
    {
        /// <summary>
        /// 电子秤是稳定显示0？
        /// </summary>
        public bool IsCheck;

        /// <summary>
        /// 打印机到底是PC家打印机，还是连接到电子秤上打印机？false=>PC上PC机打印,true=>scale上scale打印机
        /// </summary>
        public bool IsPCPrint;

        /// <summary>
        /// 返回的稳定性
        /// </summary>
        public bool IsStable = false;

        /// <summary>
        /// 返回的低于称重下限
        /// </summary>
        public bool IsBelowLoad = false;

        /// <summary>
        /// 返回的零位
        /// </summary>
        public bool IsZero = false;

        /// <summary>
        /// 返回的净重
        /// </summary>
        public bool IsSuttle = false;

        /// <summary>
        /// 返回的过载
        /// </summary>
        public bool IsOverLoad = false;

        /// <summary>
        /// 当前RS-232协议的端口名称
        /// </summary>
        public string PortName
        {
            get;
            set;
        }

        /// <summary>
        /// 当前RS-232协议的波特率
        /// </summary>
        public int BaudRate
        {
            get;
            set;
        }

        /// <summary>
        /// 当前RS-232协议的校验位
        /// </summary>
        public Parity MyParity
        {
            get;
            set;
        }

        /// <summary>
        /// 当前RS-232协议的停止位
        /// </summary>
        public StopBits StopBits
        {
            get;
            set;
        }

        /// <summary>
        /// 当前RS-232协议的数据位
        /// </summary>
        public int DataBits
        {
            get;
            set;
        }

        /// <summary>
        /// 当前 端口端口号 实例
        /// </summary>
        public System.IO.Ports.SerialPort SerialPortCurrentInstance
        {
            // Null until a derived Open assigns it; the base Close checks for null before it
            // closes the port.
            get;
            set;
        }

        /// <summary>
        /// 电子秤 读取的重量
        /// </summary>
        public decimal WeightOut
        {
            // Reads and writes the public weightOut field, so both names change the same stored
            // value.
            get
            {
                return weightOut;
            }
            set
            {
                weightOut = value;
            }
        }
        /// <summary>
        /// Starts at -1, so a status report made before any reading shows "-1"; SendPreTare writes
        /// this field directly.
        /// </summary>
        public decimal weightOut = -1;
        /// <summary>
        /// 去皮
        /// </summary>
        public decimal tareWeight = 0;

        /// <summary>
        /// Backing store for MessageOut, which GetScaleReturnParams reports under "ErrorMessage";
        /// it is separate from Messages, which carries each call's own result text.
        /// </summary>
        private string messageOut = string.Empty;

        /// <summary>
        /// 电子秤 返回的信息
        /// </summary>
        public string MessageOut
        {
            get
            {
                return this.messageOut;
            }
            set
            {
                this.messageOut = value;
            }
        }
        /// <summary>
        /// 端口（串口）是否已打开
        /// </summary>
        public bool IsOpened
        {
            // Cleared by Close once the port is closed; derived drivers copy the port's IsOpen
            // into it after opening and test it before writing.
            get;
            set;
        }

        /// <summary>
        /// 调用本地PC上的打印机接收电子秤的物流打印信息
        /// </summary>
        public string ReceiveInfo
        {
            get;
            set;
        }

        /// <summary>
        /// 打印是否剪切标签(用于存储参数值)
        /// </summary>
        public string Print_Cut = "1";

        /// <summary>
        /// 连续稳定性的检查
        /// </summary>
        public int j
        {
            // Call counter used only by the base GetScaleReturnParams when IsCheck is set; nothing
            // in this class resets it.
            get;
            set;
        }

        /// <summary>
        /// Outcome code of the most recent call, set to ScaleFunctionReturnValue.SUCCESS or FAILED;
        /// callers must read it after each call because the methods return void.
        /// </summary>
        public int Returns
        {
            get;
            set;
        }

        /// <summary>
        /// Text paired with Returns for the last call; the placeholder methods set a
        /// not-implemented text even when Returns is SUCCESS.
        /// </summary>
        public string Messages
        {
            get;
            set;
        }

        /// <summary>
        /// Fun 调用父窗体的UIControl
        /// </summary>
        /// <param name="ControlParams"></param>
        public virtual void UIControl(System.Collections.Generic.Dictionary<string, string> ControlParams)
        {
            // Uses Dictionary.Add, so the caller must pass a dictionary that holds none of these
            // keys, or an ArgumentException stops the method partway through with only some
            // entries added.
            ControlParams.Add("PanelWeightState", "true");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true"); //按键是否启用
            ControlParams.Add("lblWeightState", "true");
            ControlParams.Add("plStable", "true"); //显示是否启用
            ControlParams.Add("lblStable", "true");
            ControlParams.Add("plZero", "false");
            ControlParams.Add("lblZero", "false");
            ControlParams.Add("plSuttle", "false");
            ControlParams.Add("lblSuttle", "false");
            ControlParams.Add("lblScaleWeight", "true");//称重重量
            ControlParams.Add("lblNumScaleWeight", "true");
            ControlParams.Add("lblTareWeight", "false");//去皮重
            ControlParams.Add("lblNumTareWeight", "false");
            ControlParams.Add("btnRefWeight", "false");
            ControlParams.Add("SendZero", "true"); //清零按钮是否可用
            ControlParams.Add("SendTare", "true"); //去皮按钮是否可用
            ControlParams.Add("CleanTare", "false"); //清皮按钮是否可用
            ControlParams.Add("Interval", "100");//定时读取
        }

        /// <summary>
        /// 打开端口
        /// </summary>
        public virtual void Open()
        {
            // The base builds no port, so it reports FAILED; a driver overrides this to create and
            // open SerialPortCurrentInstance.
            this.Messages = "打开端口接口未实现！";
            this.Returns = ScaleFunctionReturnValue.FAILED;
        }

        /// <summary>
        /// 关闭端口
        /// </summary>
        public virtual void Close()
        {
            try
            {
                // Closes only a port that exists and is open, and IsOpened is cleared only in that
                // case.
                if (this.SerialPortCurrentInstance != null)
                {
                    if (this.SerialPortCurrentInstance.IsOpen == true)
                    {
                        this.SerialPortCurrentInstance.Close();
                        this.IsOpened = false;
                    }
                }
                Km_ScaleLog.WriteLog("端口状态：" + this.SerialPortCurrentInstance.IsOpen.ToString(), "");
            }
            catch (Exception ex)
            {
                // Close errors are logged and recorded in Messages instead of propagating, so
                // Dispose does not pass them on.
                Km_ScaleLog.WriteLog("关闭串口异常：", ex.Message.ToString());
                this.Messages = "关闭串口异常：" + ex.Message.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        /// <summary>
        /// 电子秤的基本的新参数
        /// </summary>
        /// <param name="comParams">参数</param>
        public virtual void ScaleInit(String[] comParams)
        {
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("ScaleInit：", "初始化参数不能为空！");
                this.Messages = "初始化参数不能为空！";
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }

            // Expects at least five strings in the order baud rate, data bits, port name, stop-bit
            // code, parity code; a shorter array or non-numeric numbers throw and land in the
            // catch, which reports FAILED and returns early.
            try
            {
                // For example {"9600", "8", "COM1", "1", "0"} sets 9600 baud, 8 data bits and port
                // COM1, and the switches below turn "1" and "0" into StopBits.One and Parity.None.
                this.BaudRate = Convert.ToInt32(comParams[0].ToString());
                this.DataBits = Convert.ToInt32(comParams[1].ToString());
                this.PortName = Convert.ToString(comParams[2].ToString());
                String _StopBits = Convert.ToString(comParams[3].ToString());
                String _Parity = Convert.ToString(comParams[4].ToString());

                //初始化串口
                switch (_StopBits)
                {
                    case "0":
                        this.StopBits = System.IO.Ports.StopBits.None;
                        break;

                    case "1":
                        this.StopBits = System.IO.Ports.StopBits.One;//1位停止位
                        break;

                    case "2":
                        this.StopBits = System.IO.Ports.StopBits.Two;//2位停止位
                        break;

                    case "3":
                        this.StopBits = System.IO.Ports.StopBits.OnePointFive;//1.5个停止位
                        break;

                    // Unrecognised stop-bit text, such as "1.5", falls back to None instead of
                    // failing initialisation.
                    default:
                        this.StopBits = System.IO.Ports.StopBits.None;
                        break;
                }

                //初始化串口
                switch (_Parity)
                {
                    case "0":
                        this.MyParity = System.IO.Ports.Parity.None;//无奇偶校验位
                        break;

                    case "1":
                        this.MyParity = System.IO.Ports.Parity.Odd;
                        break;

                    case "2":
                        this.MyParity = System.IO.Ports.Parity.Even;
                        break;

                    case "3":
                        this.MyParity = System.IO.Ports.Parity.Mark;
                        break;

                    case "4":
                        this.MyParity = System.IO.Ports.Parity.Space;
                        break;

                    // Unrecognised parity text likewise falls back to Parity.None without an
                    // error.
                    default:
                        this.MyParity = System.IO.Ports.Parity.None;
                        break;
                }

              

                // Logs the resolved settings, so the log shows the enum names actually chosen,
                // such as One and None, rather than the raw codes.
                Km_ScaleLog.WriteLog("***************************************", "");
                Km_ScaleLog.WriteLog("已配置参数", "");
                Km_ScaleLog.WriteLog("波特率:" + this.BaudRate.ToString(), "");
                Km_ScaleLog.WriteLog("数字位:" + this.DataBits.ToString(), "");
                Km_ScaleLog.WriteLog("端  口:" + this.PortName, "");
                Km_ScaleLog.WriteLog("停止位:" + this.StopBits.ToString(), "");
                Km_ScaleLog.WriteLog("校验位:" + this.MyParity.ToString(), "");
               
                Km_ScaleLog.WriteLog("***************************************", "");
            }
            catch (Exception Exp)
            {
                Km_ScaleLog.WriteLog("", "初始化ScaleInit异常: " + Exp.ToString());
                this.Messages = "初始化ScaleInit异常:" + Exp.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
                return;
            }

            // Reached only when every conversion succeeded; this clears any message left by an
            // earlier call.
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        /// <summary>
        /// 执行第一次发送命令
        /// </summary>
        public virtual void SendFirstCommandToScale()
        {
            // This and the printer, cash drawer, send, read, print and tare-weight placeholders
            // below report SUCCESS while doing nothing, so callers must read Messages to see that
            // nothing happened.
            this.Messages = "第一次执行命令接口未实现！";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        /// <summary>
        /// 初始化PC打印机
        /// </summary>
        public virtual void OpenPrinterInit()
        {
            this.Messages = "初始化PC打印机接口未实现！";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        /// <summary>
        /// 关闭PC打印机
        /// </summary>
        public virtual void ClosePrinter()
        {
            this.Messages = "关闭PC打印机接口未实现！";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        /// <summary>
        /// 打开钱箱
        /// </summary>
        public virtual void OpenCashDrawer()
        {
            this.Messages = "打开钱箱接口未实现！";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        /// <summary>
        /// 清零
        /// </summary>
        public virtual void SendZero()
        {
            // The zero, tare and clean-tare placeholders report FAILED, so a driver whose
            // UIControl enables these buttons needs its own versions to make them work.
            this.Messages = "清零接口未实现！";
            this.Returns = ScaleFunctionReturnValue.FAILED;
        }

        /// <summary>
        /// 去皮
        /// </summary>
        public virtual void SendTare(String rbuf)
        {
            this.Messages = "去皮接口未实现！";
            this.Returns = ScaleFunctionReturnValue.FAILED;
        }

        /// <summary>
        /// 清皮
        /// </summary>
        public virtual void CleanTare(String rbuf)
        {
            this.Messages = "清皮接口未实现！";
            this.Returns = ScaleFunctionReturnValue.FAILED;
        }

        /// <summary>
        /// 发送文本数据到电子秤
        /// </summary>
        /// <param name="text">数据</param>
        public virtual void SendDataToScale(String text)
        {
            // The string and byte overloads are separate virtuals; a driver that overrides only
            // one leaves the other as this placeholder.
            this.Messages = "发送文本数据到电子秤接口未实现！";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        /// <summary>
        /// 发送Byte数据到电子秤
        /// </summary>
        /// <param name="buffer">数据</param>
        public virtual void SendDataToScale(byte[] buffer)
        {
            this.Messages = "发送Byte数据到电子秤接口未实现！";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
        }



        /// <summary>
        /// 取电子秤称重重量（含皮重）
        /// </summary>
        public virtual void SendTareWeightCommandToScale()
        {
            this.Messages = "取重命令（含皮重）接口未实现！";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        /// <summary>
        /// 取电子秤称重重量（计价秤）
        /// </summary>
        public virtual void SendPriceCommandToScale(string priceParams)
        {
            this.Messages = "传单价取重命令接口未实现！";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
        }


        /// <summary>
        /// 获取电子秤返回信息
        /// </summary>
        /// <returns></returns>
        public virtual String GetDataFromScale()
        {
            this.Messages = "获取电子秤返回信息接口未实现！";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;

            return "";
        }

        /// <summary>
        /// 返回电子秤的称重状态参数
        /// </summary>
        public virtual void GetWeightFromScale(String[] comParams, String[] scaleParams, out decimal weightOut,out decimal tareWeight, out string messageOut)
        {
            // These assignments set the out parameters, which hide the weightOut, tareWeight and
            // messageOut fields of the same names, so the stored weight, tare and message stay
            // unchanged.
            weightOut = 0;
            tareWeight = 0;
            messageOut = null;

            this.Messages = "返回电子秤称重接口未实现！";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        /// <summary>
        /// 返回电子秤打印文本
        /// </summary>
        /// <param name="comParams">串口参数 波特率|字节位|串口|停止位|奇偶校验位</param>
        /// <param name="scaleParams">秤打印配置参数 打印机种类|纸张大小|最大字节长度|解析文件|是否打印|是否截短</param>
        /// <param name="printInfo">待打印的文本</param>
        /// <param name="printParams">打印机配置参数</param>
        public virtual void ScalePrintInfo(String[] comParams, String[] scaleParams, String printInfo, String[] printParams, out string messageOut)
        {
            messageOut = null;

            this.Messages = "电子秤打印文本接口未实现！";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        /// <summary>
        /// 预置去皮
        /// </summary>
        /// <param name="rbuf"></param>
        public virtual void SendPreTare(String rbuf)
        {
            // With no out parameters here, these names refer to the fields, so this placeholder
            // resets WeightOut to 0 and MessageOut to null.
            weightOut = 0;
            messageOut = null;

            this.Messages = "预置去皮接口未实现！";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        /// <summary>
        /// 清皮
        /// </summary>
        /// <param name="comParams"></param>
        /// <param name="scaleParams"></param>
        /// <param name="weightOut"></param>
        /// <param name="messageOut"></param>
        public virtual void ClearTare(String[] comParams, String[] scaleParams, out decimal weightOut, out string messageOut)
        {
            // The out parameters again hide the fields, so WeightOut and MessageOut keep their
            // values.
            weightOut = 0;
            messageOut = null;

            this.Messages = "清皮接口未实现！";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        /// <summary>
        /// 电子秤打印图片
        /// </summary>
        /// <param name="comParams"></param>
        /// <param name="scaleParams"></param>
        /// <param name="bmpFilePath"></param>
        /// <param name="bmpParams"></param>
        /// <param name="messageOut"></param>
        public virtual void ScalePrintPic(String[] comParams, String[] scaleParams, String bmpFilePath, String[] bmpParams, out string messageOut)
        {
            // Unlike the other placeholders, this one leaves Messages empty.
            messageOut = null;
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        /// <summary>
        /// 处理电子秤的界面参数
        /// </summary>
        /// <param name="dictParams">参数</param>
        public virtual void GetScaleReturnParams(out System.Collections.Generic.Dictionary<string, String> dictParams)
        {
            // With IsCheck set, j counts calls from 0; the reset first fires when j is 6, on the
            // seventh call, and since j keeps rising, every later call zeroes WeightOut and clears
            // IsStable.
            if (IsCheck)
            {
                if (j > 5)
                {
                    IsStable = false;
                    this.WeightOut = 0;
                }
                j++;
            }
            // A new dictionary is built on every call, so the keys cannot collide; values come
            // from ToString, giving "True"/"False" for flags and current-culture decimals such as
            // "12.345" or "12,345".
            dictParams = new System.Collections.Generic.Dictionary<string, String>();
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", WeightOut.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            // ErrorMessage carries MessageOut, which may be null; Messages and Returns are not
            // part of the dictionary.
            dictParams.Add("ErrorMessage", MessageOut);

            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        public void Dispose()
        {
            // Disposing only calls the virtual Close, so a derived Close runs here.
            this.Close();
        }

        /// <summary>
        /// Empty virtual that, unlike the other placeholders, leaves Returns and Messages
        /// untouched.
        /// </summary>
        public virtual void Print(System.Collections.Generic.Dictionary<string, String> printParams)
        {
        }
    }
}

/*
 * Drives a display through functions imported from a native library, keeping the port name, open
 * flag, last shown lines and two timers in static fields shared by all instances. Init initialises
 * the library with code page 936 and sets the open flag. Open opens the port at 9600 baud and
 * shows the welcome line. DisplayData turns "&"-separated text into at most two rows. DisplayItems
 * draws the rows, merges the non-empty ones into the stored lines and enables exactly one timer:
 * every 10 seconds either the items timer redraws the stored lines or the welcome timer redraws
 * the welcome line. Close clears the screen, closes the port and drops the flag, after which both
 * timer handlers return without drawing.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Timers;

namespace KmCustomerDisplay
{
    // PD500易通客显插件
    public class Pd500DeviceDisplay : IKmCustomerDisplay
    {
        private const int FILE_DOWN_BOOTLOGO = 1;
        private const int FILE_DOWN_BACKGROUND = 2;
        private const int FILE_DOWN_CENTERLOGO = 3;
        private const int ERR_SC_SUCCESS = 0;                 //操作正确
        private const int ERR_SC_NOTACTIVE = 1;               //尚未成功初始化
        private const int ERR_SC_BUSY = 2;                    //前一个命令仍未执行完,再次发送会出现冲突
        private const int ERR_SC_TIMEOUT = 3;                 //下命令后在规定时间内没有得到应答
        private const int ERR_DS_CHECKERR = 4;                //上传文件返回校验错误
        private const int ERR_DS_FILENOTEEXIST = 5;           //下载时Flash中无此文件
        private const int ERR_DS_WRONGFILENO = 6;             //下载文件序号应在取值范围之外
        private const int ERR_DS_DOWNFAILED = 7;              //上传文件操作失败,未进行下载
        private const int ERR_DS_ISEMPTY = 8;                 //播放或轮番播放操作时，序号码流为空
        private const int ERR_DS_FAILED = 9;                  //其它错误
        private const int ERR_DS_BAD_FORMAT = 10;             //坏的文件格式
        /// <summary>
        /// Stores the name first so DisplayItems can reopen with it later. DisplayItems runs
        /// whether or not OpenComm succeeded, and the method returns OpenComm's result.
        /// </summary>
        public bool Open(string portName)
        {
            comName = portName;
            // The fixed string "9600" converts to 9600.
            bool isSucess =  OpenComm(comName, Convert.ToInt16(baudRate));
            DisplayItems();
            return isSucess ;//假设打开时的端口已正确
        }

        /// <summary>
        /// DSP_Init's result code is not checked and the method always returns true. Setting the
        /// flag here means the DisplayItems call made from Open finds the display open and does not
        /// run Init and Open again.
        /// </summary>
        public bool Init()
        {
            DSP_Init();//初始化
            DSP_SetCodepage(936);//设置代码页 - 固定936（简体中文）
            isOpen = true;
            return true;
        }

        public bool DisplayData(string data, string displayCommand)
        {
            // Only these two commands do anything; any other command, null included, returns true
            // without touching the display.
            if (Array.IndexOf(new string[] { "PD500_TRUE", "PD500_FALSE" }, displayCommand) == -1)
                return true;
            // Null data shows the welcome line and clears the stored lines.
            if (data == null)
                DisplayItems();
            else
            {
                // Splits on "&" and keeps empty pieces. Example: "Apple 5.00&Total 5.00" with
                // PD500_TRUE shows two rows and enables the welcome timer instead of the items
                // timer. "&Total 6.00" with PD500_FALSE draws only row 2, keeps the stored row 1
                // and lets the items timer redraw both rows.
                string [] datas = data.Split(new string[]{"&"},StringSplitOptions.None);
                DisplayItems(datas,displayCommand.Equals("PD500_TRUE")?true:false);
            }          
            return true;

        }

        public bool OpenCurrencyBox()
        {
            return true;
        }

        public bool Close()
        {
            // The timers are not stopped here; their handlers check the flag cleared below and
            // skip drawing.
            DSP_ClearScreen();
            CloseComm();
            isOpen = false;
            return true;
        }

        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "PD500DeviceDisplay".ToUpper();
                    customerDisplayInfo.CustomerDisplayName = "PAVO_PD500 易通";
                    customerDisplayInfo.StopBits = StopBits.One;
                    customerDisplayInfo.BaudRate = 9600;
                    customerDisplayInfo.DataBits = 8;
                    customerDisplayInfo.IsCanUseSpeak = false;
                    customerDisplayInfo.IsCanDynamicPrice = false;
                    customerDisplayInfo.IsCanOpenCurrencyBox = false;
                    customerDisplayInfo.IsCanDoubleRowDisplay = false;
                    // Two rows matches the two-row limit in DisplayItems. The command table is
                    // empty because DisplayData accepts only its two fixed names.
                    customerDisplayInfo.DefaultDisplayCnt = 2;
                    customerDisplayInfo.DisplayCommand = new Dictionary<string, string>();
                }
                return customerDisplayInfo;
            }
        }
        
        #region DLL

        [DllImport("TPD500DLL.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool OpenComm(string sComm, int iBaudRate);

        [DllImport("TPD500DLL.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void CloseComm();

        [DllImport("TPD500DLL.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int DSP_Init();

        [DllImport("TPD500DLL.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int DSP_ClearScreen();

        [DllImport("TPD500DLL.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int DSP_Restart();

        [DllImport("TPD500DLL.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int DSP_GetFirmwareVersion();
        
        [DllImport("TPD500DLL.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int DSP_SetBaudrate(int baudrate);

        [DllImport("TPD500DLL.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int DSP_SetCharset(string charsetname); //string(拉丁字符，如USA)
        
        [DllImport("TPD500DLL.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int DSP_SetCodepage(int codepage);
        
        [DllImport("TPD500DLL.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int DSP_Display(string sText, int iCodepage);

        [DllImport("TPD500DLL.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int DSP_Display_At(string sText, int iCodepage, int iRow, int iColumn);
        
        [DllImport("TPD500DLL.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int DSP_UploadPicture(string FileName, string FilePathName);
        
        [DllImport("TPD500DLL.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int DSP_ShowPicture(int n);

        [DllImport("TPD500DLL.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int DSP_SetPlayed(int Reg); //0 off, 1 on.

        [DllImport("TPD500DLL.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int DSP_SetStandbyTime(int Time); //0- off, > 0 default standbay time

        [DllImport("TPD500DLL.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int DSP_SetPlayInterval(int Time);

        [DllImport("TPD500DLL.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int DSP_DisplayBinaryImage(string FilePathName, int X, int Y);

        [DllImport("TPD500DLL.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int DSP_DisplayQrCode(string Text, int X, int Y);

        [DllImport("TPD500DLL.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int DSP_DisplayQrCodeOnPicture(string Text, int X, int N);
        #endregion


        private bool isOpened = false;
        private string[] Charsets = new string[] { "USA", "France", "Germany", "UK", 
		    "Denmark I", "Sweden", "Italy", "Spain", "Japan", "Norway", "Denmark II", 
		    "Slavonic", "Russia" };

        private string[] Codepages = new string[] { "437", "737", "850", "852", "857", 
		    "858", "860", "863", "864", "865", "866", "874", "932", "936", "949", "950", 
		    "1250", "1251", "1252", "1253", "1254", "1255", "1256", "1257", "1258" };

        private string[] UploadPictures = new string[] { "P1.jpg", "P2.jpg", "P3.jpg", 
		    "P4.jpg", "P5.jpg", "P6.jpg", "P7.jpg", "P8.jpg", "P9.jpg", "P10.jpg", 
		    "Picture_logo.jpg", "logo_m0.jpg", "head_pic.jpg", "Guest.jpg" };

        private string[] AlignX = new string[] { "Left", "Center", "Right" };
        private string[] AlignY = new string[] { "Top", "Center", "Bottom" };
        private static string[] Baudrates = new string[] { "9600", "19200", "38400", "57600", "115200" };
        private static long itemsTime = 0;
        private static Timer itemsTimer = null;
        private static Timer welcomeTimer = null;
        #region 自定义方法
         /// <summary>
         /// Static, so the name from the most recent Open on any instance is used when DisplayItems
         /// has to reopen.
         /// </summary>
         private static string comName;
        private static readonly string baudRate = "9600";
        /// <summary>
        /// Set by Init, cleared by Close, and read by DisplayItems and both timer handlers.
        /// </summary>
        private static bool isOpen = false;
        private static CustomerDisplayInfo customerDisplayInfo;
        #region 临时保存当前客显文本.
        /// <summary>
        /// 显示内容
        /// </summary>
        private static string[] ItemsDisplay = null;
        #endregion
        /// <summary>
        /// Runs on a thread-pool thread every 10 seconds while enabled. It redraws at most the
        /// first two stored lines on rows 1 and 2, skipping empty ones, or the welcome line when
        /// nothing is stored.
        /// </summary>
        static void itemsTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if(!isOpen)
                    return;
                DSP_ClearScreen();
                if (ItemsDisplay != null)
                {
                    for (int i = 1; i <= (ItemsDisplay.Length > 2 ? 2 : ItemsDisplay.Length); i++)
                    {
                        if (string.IsNullOrEmpty(ItemsDisplay[i - 1]))
                            continue;
                        DSP_Display_At(ItemsDisplay[i - 1], 936, i, 1);
                    }                   
                }
                else
                {
                    DSP_Display_At("*****   欢迎光临   *****", 936, 1, 1);
                }  
            }
            catch (Exception ex)
            {
                Share.WriteLog("PD500", "DisplayItems 失败", ex);
            }
        }
        /// <summary>
        /// Runs every 10 seconds while enabled and always redraws the welcome line, whatever lines
        /// are stored.
        /// </summary>
        static void welcomeTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if(!isOpen)
                    return;
                DSP_ClearScreen();
                    DSP_Display_At("*****   欢迎光临   *****", 936, 1, 1);
                
            }
            catch (Exception ex)
            {
                Share.WriteLog("PD500", "DisplayItems 失败", ex);
            }
        }
        public void DisplayItems(string[] items=null,bool allowDel=false )
        {
            //判断DLL是否打开，客户端中，显示商品列表的时候被释放掉了
            if (!isOpen)
            {
                // Init runs before Open so the flag is already set when Open calls back into this
                // method.
                Init();
                // Falls back to the shared info's port name only when no Open has stored a name.
                Open(comName ?? CustomerDisplayInfo.PortName);
            }
            // Both timers are created together under a check on itemsTimer alone, so they exist as
            // a pair; neither runs until the finally block below enables one.
            if (itemsTimer == null)
            {
                itemsTimer = new Timer();
                itemsTimer.Interval = 10 * 1000;
                itemsTimer.Elapsed += new ElapsedEventHandler(itemsTimer_Elapsed);

                welcomeTimer = new Timer();
                welcomeTimer.Interval = 10 * 1000;
                welcomeTimer.Elapsed += new ElapsedEventHandler(welcomeTimer_Elapsed);
            }
            try
            {                
                // Both are stopped while the rows change, so no new tick starts during this
                // update.
                itemsTimer.Stop();
                welcomeTimer.Stop();
                // A three-piece input whose third piece is "key_wantClearG" skips the clear, so
                // the rows are written over the current content; the third piece is never shown,
                // because only the first two are.
                if (!(items != null && items.Length == 3 && items[2].Equals("key_wantClearG")))
                {
                    DSP_ClearScreen();
                }
                if (items != null)
                {
                    // Rows are 1-based: piece i-1 goes to row i, column 1, with code page 936, and
                    // an empty piece leaves its row as it is after the clear.
                    for (int i = 1; i <= (items.Length>2?2:items.Length); i++)
                    {
                        if (string.IsNullOrEmpty(items[i - 1]))
                            continue;
                        DSP_Display_At(items[i-1], 936, i, 1);
                    }
                    
                }
                else
                {
                    DSP_Display_At("*****   欢迎光临   *****", 936, 1, 1);
                }
                // Null input clears the stored lines, so the items timer falls back to the welcome
                // line.
                if (items == null)
                    ItemsDisplay = items;
                else
                {
                    // The stored array always has two slots. Non-empty pieces replace their slot
                    // and empty pieces keep the old text. Example: stored {"A","B"} and items
                    // {"","C"} give {"A","C"}, so the next items tick shows "A" on row 1 again
                    // although this call left that row blank.
                    if (ItemsDisplay == null)
                        ItemsDisplay = new string[2];
                    for (int i = 1; i <=(items.Length>2?2:items.Length); i++)
                    {
                        if (string.IsNullOrEmpty(items[i - 1]))
                            continue;
                        ItemsDisplay[i - 1] = items[i - 1];
                    }
                }
            }
            catch (Exception ex)
            {
                Share.WriteLog("PD500", "DisplayItems 失败", ex);
            }
            finally
            {
                // Placed in finally so the timers restart even after an error; allowDel true
                // enables only the welcome timer, and false enables only the items timer.
                itemsTimer.Enabled = !allowDel;
                welcomeTimer.Enabled = allowDel;
            }

        }
        #endregion

    }
}

/*
 * Drives a serial magnetic-card reader/writer through the native JINCARD7_km.dll and implements
 * the FendaRelClass operations for it. InitCard opens the port and records the driver's result in
 * the inherited IcDev field. ReadCard and WriteCard call InitCard first, so they reuse the port
 * while IcDev is 1 and reopen it otherwise. Each operation reports through the FendaRelParm it is
 * given: a bool result, a Message text chosen from the driver's return code, and for reads the
 * decoded track text in OutValule. ExitCard closes the port and resets IcDev so the next call
 * opens it again.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
namespace EvneTro.ZenvaRel
{ 
    /// <summary>  
    ///  数码纪元磁卡ck&*系列读写卡机动态库调用类定义
    /// </summary>
    public class FendaRelCKsje : FendaRelClass
    {
        /// <summary>
        /// Identifying string for this handler among the card-device handlers that share
        /// FendaRelClass.
        /// </summary>
        public static string CardType = "SJE系列磁卡CK&*FendaRelCKsje";

       //返回值:成功：1 失败：0 
           [DllImport("JINCARD7_km.dll", EntryPoint = "Init_com", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	       static extern int Init_com(byte[] com);

	    //返回值：成功：1 失败：0 

        [DllImport("JINCARD7_km.dll", EntryPoint = "close_com", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern int close_com();
	  
        /// <summary>
        /// Reads the given track into databuff, which the caller allocates; ReadCard treats a
        /// return of 1 as success and maps the negative codes to messages.
        /// </summary>
        [DllImport("JINCARD7_km.dll", EntryPoint = "Rcard", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	    static extern int Rcard([MarshalAs(UnmanagedType.LPArray)]byte[] databuff, int track); //读卡
    	

        /// <summary>
        /// Writes databuff to the given track; WriteCard treats a return of 1 as success and maps
        /// the same codes as ReadCard, except the per-track ones.
        /// </summary>
        [DllImport("JINCARD7_km.dll", EntryPoint = "Wcard",CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	    static extern int Wcard([MarshalAs(UnmanagedType.LPArray)]byte[] databuff, int track); //写卡
    	
     
      
        /// <summary> 
        /// 初始化读卡机设备
        /// </summary>
        public  override bool InitCard(FendaRelParm CardParm)
        {
            // Each branch below sets the result, and every false return comes with a Message for
            // the caller.
            bool success = true;
            try
            {
               // The DLL is checked first so a missing file gives a specific message instead of
               // the generic one from the catch below.
               if (!CheckDll(CardParm.SysDir + "\\JINCARD7_km.dll"))
               {
                   CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + @"]是否有动态库文件JINCARD7_km.dll";
                   return false;
               }

               // IcDev of 1 means an earlier call opened the port and nothing has closed it since,
               // so it is reused; Message is left unchanged on this path.
               if (IcDev == 1) 
               {
                   return true;
               }             
               // IcDev is reset before the native call, so if Init_com throws, the field is not
               // left at 1 and the next InitCard tries again.
               IcDev = -1;
               // The settings string is the value from GetCom plus one, then 9600 baud, no parity,
               // 8 data bits and 1 stop bit; for example, if GetCom returns 0 the string is
               // "1,9600,N,8,1".
               String portString = (GetCom(CardParm.CscComCK) + 1).ToString() + ",9600,N,8,1";
               byte[] Inimsg = System.Text.Encoding.ASCII.GetBytes(portString);
               // The driver's result is kept in IcDev; only 1 counts as an open port, so any other
               // code makes the next InitCard retry.
               IcDev = FendaRelCKsje.Init_com(Inimsg);
               if (IcDev == 1)
               {
                   success = true;
                   CardParm.Message = "设备初始化成功！";
               }
               else if (IcDev == 0)
               {
                   CardParm.Message = "通信失败！";
                   success = false;
               }
               else if (IcDev == -1)
               {
                   CardParm.Message = "串口打开错误！";
                   success = false;
               }
               else if (IcDev == -3)
               {
                   CardParm.Message = "串口设置错误！";
                   success = false;
               }
               else
               {
                   CardParm.Message = "设备初始化失败，其他异常错误！";
                   success = false;
               }
            }
            catch 
            {
                // Any exception, including one from the native call, becomes a false return with a
                // generic message instead of propagating.
                CardParm.Message = "设备初始化失败,发生异常!";
                success = false;
            }
            return success;
        }

        /// <summary>
        /// 读卡
        /// </summary>
        public  override bool ReadCard(FendaRelParm CardParm)
        {
            bool success = true;
            int retcode = -1;
            int m1card = 0;
            StringBuilder bufferString = new StringBuilder();
            // M1Snr is set to 0 on every read; this handler never fills it from the card.
            M1Snr = m1card;
            try
            {
                // When InitCard fails it has already set Message, so the else branch only clears
                // success.
                if (InitCard(CardParm))
                {
                    // The buffer is allocated fresh for each read, so any bytes the driver does
                    // not write stay zero.
                    byte[] rbuff = new byte[30 * 10];
                    //读取2道磁卡
                    retcode = FendaRelCKsje.Rcard(rbuff, 2);
                    // A return of 1 is success; -41 to -43 name the track that failed, and the
                    // other codes map to port, link, read, user-cancel, timeout or communication
                    // messages.
                    if (retcode == 1)
                    {
                        Encoding encode_outbuff = Encoding.GetEncoding("gb2312");
                        // The buffer is decoded as GB2312, and the zero bytes the driver leaves
                        // after the track data are trimmed off.
                        bufferString.Append(encode_outbuff.GetString(rbuff).TrimEnd('\0')); 
                        // No Message is set on success, so Message keeps what InitCard wrote,
                        // which is the success text only when the port was opened on this call.
                        success = true;
                    }
                    else if (retcode == -1)
                    {
                        CardParm.Message = "所选串行口打不开！";
                        success = false;
                    }
                    else if (retcode == -2)
                    {
                        CardParm.Message = "与磁卡读写机通信失败(磁卡机没有与主机连接或连接不正确)！";
                        success = false;
                    }
                    else if (retcode == -3)
                    {
                        CardParm.Message = "串口设置错误！";
                        success = false;
                    }
                    else if (retcode == -4)
                    {
                        CardParm.Message = "读卡错误！";
                        success = false;
                    }
                    else if (retcode == -41)
                    {
                        CardParm.Message = "第一磁道读卡失败！";
                        success = false;
                    }
                    else if (retcode == -42)
                    {
                        CardParm.Message = "第二磁道读卡失败！";
                        success = false;
                    }
                    else if (retcode == -43)
                    {
                        CardParm.Message = "第三磁道读卡失败！";
                        success = false;
                    }
                    else if (retcode == -5)
                    {
                        CardParm.Message = "用户 ESC 退出当前操作！";
                        success = false;
                    }
                    else if (retcode == -6)
                    {
                        CardParm.Message = "读卡操作超时，现退出当前操作！";
                        success = false;
                    }
                    else if (retcode == -8)
                    {
                        CardParm.Message = "通信失败！";
                        success = false;
                    }
                    else
                    {
                        CardParm.Message = "其他异常，读卡失败！";
                        success = false;
                    }
                }
                else
                {
                    success = false;
                }
            }
            catch
            {
                // CheckPwd is cleared only on the exception path; a failing return code leaves it
                // as it was.
                CardParm.CheckPwd = false;
                CardParm.Message = "读卡发生异常！";
                success = false;
            }
            // OutValule is always assigned: the decoded track text on success and an empty string
            // on any failure, so a failed read never leaves older data there.
            if (success == true)
            {
                CardParm.OutValule = bufferString.ToString();
            }
            else
            {
                CardParm.OutValule = "";
            }
            return success;
        }

        /// <summary>
        /// 写卡
        /// </summary>
        public override bool WriteCard(FendaRelParm CardParm)
        {
            bool success = true;
            int retcode = -1;
            // An empty InputValule returns false before the device is touched, and no Message is
            // set for this case.
            if (CardParm.InputValule.Length <= 0)
            {
                return false;
            }
            try
            {
                if (InitCard(CardParm))
                {
                    // The text is encoded with Encoding.Default and written to track 2, the same
                    // track ReadCard reads.
                    retcode = FendaRelCKsje.Wcard(System.Text.Encoding.Default.GetBytes(CardParm.InputValule), 2);
                    if (retcode == 1)
                    {
                        CardParm.Message = "写卡正确！";
                        success = true;
                    }
                    else if (retcode == -1)
                    {
                        CardParm.Message = "所选串行口打不开！";
                        success = false;
                    }
                    else if (retcode == -2)
                    {
                        CardParm.Message = "与磁卡读写机通信失败(磁卡机没有与主机连接或连接不正确)！";
                        success = false;
                    }
                    else if (retcode == -3)
                    {
                        CardParm.Message = "串口设置错误！";
                        success = false;
                    }
                    else if (retcode == -4)
                    {
                        CardParm.Message = "写卡错误！";
                        success = false;
                    }
                    else if (retcode == -5)
                    {
                        CardParm.Message = "用户 ESC 退出当前操作！";
                        success = false;
                    }
                    else if (retcode == -6)
                    {
                        CardParm.Message = "写卡操作超时，现退出当前操作！";
                        success = false;
                    }
                    else if (retcode == -8)
                    {
                        CardParm.Message = "通信失败！";
                        success = false;
                    }
                    else
                    {
                        CardParm.Message = "其他异常，读卡失败！";
                        success = false;
                    }
                }
                else
                {
                    success = false;
                }
            }
            catch
            {
                // As in ReadCard, CheckPwd is cleared only when an exception is caught.
                CardParm.CheckPwd = false;
                CardParm.Message = "写卡调用异常!";
                success = false;
            }
            // WriteCard leaves OutValule untouched, unlike ReadCard.
            return success;
        }

        /// <summary>
        /// 释放读卡机资源 
        /// </summary>
        public  override bool ExitCard(FendaRelParm CardParm)
        {            
            // The close result is ignored and ExitCard always returns true; resetting IcDev to -1
            // makes the next InitCard open the port again instead of taking the already-open
            // shortcut.
            FendaRelCKsje.close_com();
            this.IcDev = -1;
            return true;
        }

        /// <summary>
        /// 首次初始化读卡机设备
        /// </summary>
        public override bool FirstInitCard(FendaRelParm CardParm)
        {
            // No first-time setup is done here; the port is opened by InitCard when a read or
            // write needs it.
            return true;
        }
    }
}

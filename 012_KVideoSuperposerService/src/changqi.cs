/*
 * Adapts a native OSD library, wfOsd.dll, loaded through P/Invoke, to the VideoSuperposerClass
 * base by overriding its initialise, line-count, write, clear and exit steps. Each override passes
 * inherited connection values (IP, Port, SzcCode, Line) to the matching native call. Every
 * override catches exceptions and logs them through the inherited logger instead of throwing. Only
 * Connect and SetWord report success, as a bool built from the native return code.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

using NLog;

namespace K.VideoSuperposerService
{
    public class changqi : VideoSuperposerClass
    {
        //初始化
        [DllImport("wfOsd.dll")]
        public static extern int initWfSDK();

        //设置流行数
        [DllImport("wfOsd.dll")]
        public static extern int WFOSD_setOsdDisplayLineNum(uint uiLineNum);

        //写入
        [DllImport("wfOsd.dll")]
        public static extern int WFOSD_set(string szcIP, uint uiPort, byte[] szcOsd, uint iX, uint iY, string szcCode);

        //清除
        [DllImport("wfOsd.dll")]
        public static extern int WFOSD_clear(string szcIP, uint uiPort, string szcCode);

        //检测设备连接状态
        [DllImport("wfOsd.dll")]
        public static extern int WFOSD_GetDeviceSerial(string szcIP, uint uiPort, string szcCode);

        //退出清理。
        [DllImport("wfOsd.dll")]
        public static extern int exitWfSDK();

        /// <summary>
        /// Reset to zero after each successful write in SetWord.
        /// </summary>
        public int count = 0;

        public static string VideoSuperposerType = "畅奇*changqi";

        public changqi()
            : base()
        { 
            
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns>true 成功 or false 失败</returns>
        protected override bool Connect()
        {
            bool connected = false;
            try
            {
                // Only a result of 1 makes Connect return true; 0 is logged, and any other value
                // returns false with no log entry.
                int init = initWfSDK();
                if (init == 0)
                {
                    logger.Info("changqi", "初始化异常，Init:设备不在线");
                }
                else if (init == 1)
                {
                    logger.Info("changqi：", "连接成功！");
                    connected = true;
                }
            }
            catch (Exception e)
            {
                logger.Error("初始化异常，Init:" + e.ToString());
            }
            
            return connected;
        }

        /// <summary>
        /// 设置行数
        /// </summary>
        protected override void SetLine()
        {
            try
            {
                // The native return value is ignored, so a rejected line count goes unnoticed
                // unless the call throws.
                WFOSD_setOsdDisplayLineNum(Line);
            }
            catch (Exception e)
            {
                logger.Error("设置行数异常，SetLine:" + e.ToString());
            }
        }

        /// <summary>
        /// 写入
        /// </summary>
        /// <param name="txt">要显示的内容</param>
        /// <returns>true 成功 or false 失败</returns>
        protected override bool SetWord(string txt)
        {
            bool written = true;
            try
            {
                // Tabs become single spaces before encoding, so the device never receives a tab
                // byte.
                txt = txt.Replace("\t", " ");
                // The byte layout depends on the runtime's default encoding, which is what the
                // native call receives.
                byte[] szcOsd = System.Text.Encoding.Default.GetBytes(txt);
                // Both coordinates are zero, so text is always placed at the origin.
                uint X = uint.Parse("0");
                uint Y = uint.Parse("0");
                int result = WFOSD_set(IP, Port, szcOsd, X, Y, SzcCode);
                // Zero or negative means failure: -1 is logged as a connection failure and any
                // other such value as a write failure; a positive result counts as success.
                if (result <= 0)
                {
                    written = false;
                    if (result == -1)
                        logger.Error("叠加器异常，Write-连接失败:" + txt);
                    else
                    {
                        logger.Error("叠加器异常，Write-写入失败:" + txt);
                    }
                }
                else
                {
                    this.count = 0;
                    logger.Info("写入成功");
                }
            }
            catch (Exception e)
            {
                // An exception from the native call or from encoding also makes the write report
                // false.
                written = false;
                logger.Error("写入异常，Write:" + e.ToString());
            }
            return written;
        }

        /// <summary>
        /// 清除
        /// </summary>
        protected override void Clear()
        {
            try
            {
                int iRet = WFOSD_clear(IP, Port, SzcCode);
                // Only 1 counts as success, and a failure is logged, not returned.
                if (iRet != 1)
                {                     
                    logger.Error("叠加器异常，Clear失败:" + iRet.ToString());
                }
            }
            catch (Exception e)
            {
                logger.Error("清除异常，Clear:" + e.ToString());
            }
        }

        /// <summary>
        /// 退出清理
        /// </summary>
        protected override void Exit()
        {
            try
            {
                // The return code is discarded.
                exitWfSDK();
            }
            catch (Exception e)
            {
                logger.Error("退出异常，Exit:" + e.ToString());
            }
        }
    }
}

/*
 * A Label acting as one virtual key: a mouse press converts its Tag to a single byte and posts it
 * to the window that has focus in the foreground window's thread. It uses the same attach, post
 * and detach sequence as KeyBorder, but runs on mouse down and sends exactly one code.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.Controls.Controls
{
    /// <summary>
    /// 虚拟键盘;
    /// </summary>
    public class Keyboard : Label
    {
        private void SendKey(byte asiiCode)
        {

            AttachThreadInput(true); //线程输入附着，不重复抢占焦点
            int hWndKeyHoard = Win32API.GetFocus(); //获取焦点窗口句柄
            // Codes 8 and 13 go as message 256, a key-down; any other code goes as 0x0102, a
            // character message.
            if (asiiCode == Convert.ToByte("8") || asiiCode == Convert.ToByte("13"))
            {
                Win32API.PostMessage(hWndKeyHoard, 256, asiiCode, 0);
            }
            else
            {
                Win32API.PostMessage(hWndKeyHoard, 0x0102, asiiCode, 0); //必须用这条才行
            }
            AttachThreadInput(false);
            
        }

        /// <summary>
        /// 线程附加
        /// </summary>
        /// <param name="attach"></param>
        private void AttachThreadInput(bool attach)
        {
            Win32API.AttachThreadInput(Win32API.GetWindowThreadProcessId(Win32API.GetForegroundWindow(), 0),
              Win32API.GetCurrentThreadId(), Convert.ToInt32(attach));
        }

        /// <summary>
        /// 鼠标键盘方法中调用API函数
        /// 单击事件添加
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if ((e.Source as Label)?.Tag!=null)
            {
                // Convert.ToByte accepts a numeric Tag or a decimal string such as "65"; other
                // values throw.
                byte asiiCode = Convert.ToByte((e.Source as Label).Tag);
                SendKey(asiiCode);
            }
        }


        
        
    }
}

/*
 * Turns a mouse release on a Border into characters typed into whatever window holds keyboard
 * focus. OnMouseUp parses the Tag as one or more comma-separated decimal byte codes. SendKey then
 * attaches this thread's input to the foreground window's thread, posts one message per code to
 * the focused window, and detaches.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
namespace K.Controls.Controls
{
    public class KeyBorder : Border
    {

        // VK_BACK (08) BACKSPACE键(退格)
        // VK_RETURN (0D) ENTER键(回车)

        private void SendKey(byte[] asiiCode)
        {

            // Attaching first lets GetFocus report the focus held in the foreground window's
            // thread, not only in this thread.
            AttachThreadInput(true); //线程输入附着，不重复抢占焦点
            int hWndKeyHoard = Win32API.GetFocus(); //获取焦点窗口句柄
            if (asiiCode.Length<2)
            {
                // A single 8 or 13 is posted as message 256, a key-down; every other single code,
                // and every code in a multi-code Tag, goes as 0x0102, a character message.
                if (asiiCode[0] == Convert.ToByte("8") || asiiCode[0] == Convert.ToByte("13"))
                {
                    Win32API.PostMessage(hWndKeyHoard, 256, asiiCode[0], 0);
                }
                else
                {
                    Win32API.PostMessage(hWndKeyHoard, 0x0102, asiiCode[0], 0); //必须用这条才行
                }
            }
            else
            {
                for (int i = 0; i < asiiCode.Length; i++)
                {
                    Win32API.PostMessage(hWndKeyHoard, 0x0102, asiiCode[i], 0); //必须用这条才行
                }
            }
            
            AttachThreadInput(false);
        }

        private void AttachThreadInput(bool attach)
        {
            Win32API.AttachThreadInput(Win32API.GetWindowThreadProcessId(Win32API.GetForegroundWindow(), 0),
              Win32API.GetCurrentThreadId(), Convert.ToInt32(attach));
        }

        /// <summary>
        /// 鼠标键盘方法中调用API函数
        /// </summary>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            // A null source or a null Tag leaves block null, and nothing is sent.
            String block = ((e.Source as Border)?.Tag)?.ToString();
            String[] blocks = block?.Split(',');
            if (!String.IsNullOrEmpty(block))
            {
                byte[] asiiCode;
                if (blocks.Length>=2)
                {
                    asiiCode = new byte[blocks.Length];
                    for (int i = 0; i < blocks.Length; i++)
                    {
                        // Each part must be a decimal number from 0 to 255, or Convert.ToByte
                        // throws. Example: Tag "97,98" yields bytes 97 and 98, which are posted in
                        // that order.
                        asiiCode[i] = Convert.ToByte(blocks[i]);
                    }
                }
                else
                {
                    asiiCode = new byte[1]; ;
                    asiiCode[0] = Convert.ToByte(block);
                }
                SendKey(asiiCode);
            }
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
        }
    }
}

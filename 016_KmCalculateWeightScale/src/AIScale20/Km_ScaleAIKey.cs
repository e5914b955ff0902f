using Km_CalculateWeightScale.Common;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Km_CalculateWeightScale.AIScale20
{
    /// <summary>
    /// AI电子秤键盘操作方法
    /// 该类系统设置过程中调用
    /// </summary>
    public class Km_ScaleAIKey
    {
        #region 声明
        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        private const byte vKeyLButton = 0x01;//鼠标左键
        private const byte vKeyRButton = 0x02;//鼠标右键
        private const byte vKeyCancel = 0x03;//Cancel
        private const byte vKeyMButton = 0x04;//鼠标中键
        private const byte vKeyBack = 0x08;//BACKSPACE key
        private const byte vKeyTab = 0x09;//TAB key 
        private const byte vKeyClear = 0x0C;//CLEAR key
        private const byte vKeyReturn = 0x0D;//ENTER key
        private const byte vKeyShift = 0x10;//SHIFT key
        private const byte vKeyControl = 0x11;//CTRL key
        private const byte vKeyAlt = 0x12;//ALT key
        private const byte vKeyMenu = 0x12;//ALT key 
        private const byte vKeyPause = 0x13;//PAUSE key
        private const byte vKeyCapital = 0x14;//CAPS LOCK key
        private const byte vKeyEscape = 0x1B;//ESC key
        private const byte vKeySpace = 0x20;//SPACEBAR 
        private const byte vKeyPageUp = 0x21;//PAGE UP key
        private const byte vKeyEnd = 0x23;//END key
        private const byte vKeyHome = 0x24;//HOME key
        private const byte vKeyLeft = 0x25;//LEFT ARROW key
        private const byte vKeyUp = 0x26;//UP ARROW key
        private const byte vKeyRight = 0x27;//RIGHT ARROW key
        private const byte vKeyDown = 0x28;//DOWN ARROW key
        private const byte vKeySelect = 0x29;//SELECT key
        private const byte vKeyPrint = 0x2A;//PRINT key
        private const byte vKeyExecute = 0x2B;//EXECUTE key
        private const byte vKeySnapshot = 0x2C;//PRINT SCREEN key
        private const byte vKeyDelete = 0x2E;//DEL key
        private const byte vKeyHelp = 0x2F;//HELP key
        private const byte vKeyNumlock = 0x90;//NUM LOCK key

        //常用键 letter keys
        private const byte vKeyA = 0x41;//A key
        private const byte vKeyB = 0x42;//B key
        private const byte vKeyC = 0x43;//C key
        private const byte vKeyD = 0x44;//D key
        private const byte vKeyE = 0x45;//E key
        private const byte vKeyF = 0x46;//F key
        private const byte vKeyG = 0x47;//G key
        private const byte vKeyH = 0x48;//H key
        private const byte vKeyI = 0x49;//I key
        private const byte vKeyJ = 0x4A;//J key
        private const byte vKeyK = 0x4B;//K key
        private const byte vKeyL = 0x4C;//L key
        private const byte vKeyM = 0x4D;//M key
        private const byte vKeyN = 0x4E;//N key
        private const byte vKeyO = 0x4F;//O key
        private const byte vKeyP = 0x50;//P key
        private const byte vKeyQ = 0x51;//Q key
        private const byte vKeyR = 0x52;//R key
        private const byte vKeyS = 0x53;//S key
        private const byte vKeyT = 0x54;//T key
        private const byte vKeyU = 0x55;//U key
        private const byte vKeyV = 0x56;//V key
        private const byte vKeyW = 0x57;//W key
        private const byte vKeyX = 0x58;//X key
        private const byte vKeyY = 0x59;//Y key
        private const byte vKeyZ = 0x5A;//Z key

        private const byte vKey0 = 0x30;//0 key
        private const byte vKey1 = 0x31;//1 key
        private const byte vKey2 = 0x32;//2 key
        private const byte vKey3 = 0x33;//3 key
        private const byte vKey4 = 0x34;//4 key
        private const byte vKey5 = 0x35;//5 key
        private const byte vKey6 = 0x36;//6 key
        private const byte vKey7 = 0x37;//7 key
        private const byte vKey8 = 0x38;//8 key
        private const byte vKey9 = 0x39;//9 key

        private const byte vKeyNumpad0 = 0x60;//Numeric keypad 0 key
        private const byte vKeyNumpad1 = 0x61;//Numeric keypad 1 key
        private const byte vKeyNumpad2 = 0x62;//Numeric keypad 2 key
        private const byte vKeyNumpad3 = 0x63;//Numeric keypad 3 key 
        private const byte vKeyNumpad4 = 0x64;//Numeric keypad 4 key
        private const byte vKeyNumpad5 = 0x65;//Numeric keypad 5 key 
        private const byte vKeyNumpad6 = 0x66;//Numeric keypad 6 key 
        private const byte vKeyNumpad7 = 0x67;//Numeric keypad 7 key 
        private const byte vKeyNumpad8 = 0x68;//Numeric keypad 8 key 
        private const byte vKeyNumpad9 = 0x69;//Numeric keypad 9 key 

        private const byte vKeyMultiply = 0x6A;//Multiply key
        private const byte vKeyAdd = 0x6B;//Add key
        private const byte vKeySeparator = 0x6C;//Separator key
        private const byte vKeySubtract = 0x6D;//Subtract key
        private const byte vKeyDecimal = 0x6E;//Decimal key
        private const byte vKeyDivide = 0x6F;//Divide key

        private const byte vKeyF1 = 0x70;//F1 key
        private const byte vKeyF2 = 0x71;//F2 key
        private const byte vKeyF3 = 0x72;//F3 key
        private const byte vKeyF4 = 0x73;//F4 key
        private const byte vKeyF5 = 0x74;//F5 key
        private const byte vKeyF6 = 0x75;//F6 key
        private const byte vKeyF7 = 0x76;//F7 key
        private const byte vKeyF8 = 0x77;//F8 key
        private const byte vKeyF9 = 0x78;//F9 key
        private const byte vKeyF10 = 0x79;//F10 key
        private const byte vKeyF11 = 0x7A;//F11 key
        private const byte vKeyF12 = 0x7B;//F12 key

        private const int WM_SETTEXT = 0x000C;
        private const int WM_KEYDOWN = 0x0100;
        private const int VK_RETURN = 13;
        private const int VK_BACK = 0x10;
        #endregion
        #region PostMessage
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, string lParam);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr PostMessage(IntPtr hWnd, int msg, IntPtr wParam, string lParam);
        #endregion
        #region 键盘事件
        /// <summary>
        /// Sends input to whichever window has focus at that moment, not to a chosen window, so the
        /// checkout field must already be focused.
        /// </summary>
        private static void Keyboard_Press(byte keyName)
        {
            // The third argument is dwFlags: 0 sends a key-down and 2 (KEYEVENTF_KEYUP) the
            // matching key-up, so each call is one full tap with no key left held.
            keybd_event(keyName, 0, 0, 0);
            keybd_event(keyName, 0, 2, 0);
        }
        #endregion
        #region 商品编码输入方式

        public static void KeyPress(string operBar)
        {
            LoggerAI.LogInfo("Key Press:" + operBar);
            // The direct-message path is used only when key mode 1 is set, a scan handle has been
            // read from the INI file, and the ERP type is OTHERS; any other mix falls through to
            // simulated key presses.
            if (Km_WmAceSetting.KeyInputMode == 1 && Km_WmAceSetting.ErpHandle_Scan != 0 && Km_WmAceSetting.ErpFlag == ERPTYPE.OTHERS ) //商家ERP，自带的键盘需要对文本框直接输入
            {
                
                IntPtr handle = (IntPtr)Km_WmAceSetting.ErpHandle_Scan;
                // VK_BACK here is 0x10, which is SHIFT's code and not BACKSPACE (0x08), so this
                // key-down does not carry the BACKSPACE code.
                SendMessage(handle, WM_KEYDOWN, (IntPtr)vKeyBack, null);
                // WM_SETTEXT replaces the whole text of the target control, so any earlier
                // contents are overwritten in one step.
                SendMessage(handle, WM_SETTEXT, IntPtr.Zero, operBar);
                // Posted rather than sent, so ENTER is queued behind the text change and this call
                // does not wait for the ERP to handle it.
                PostMessage(handle, WM_KEYDOWN, (IntPtr)VK_RETURN, null);
                
                return;
            }

       
            // Only OTHERS and CS get a leading BACKSPACE tap; YD, ZY and ADV go straight to typing
            // the code.
            if (Km_WmAceSetting.ErpFlag == ERPTYPE.OTHERS || Km_WmAceSetting.ErpFlag == ERPTYPE.CS )
            {
                Keyboard_Press(vKeyBack);
            }

            // Lower-casing lets one set of cases cover both letter forms; virtual keys 0x41-0x5A
            // type lower case unless SHIFT or CAPS LOCK is active.
            operBar = operBar.ToLower();
            // Only 0-9 and a-z produce key presses; any other character, such as '-' or '.', is
            // dropped silently, and an empty code sends only ENTER.
            foreach (char code in operBar)
            {
                switch (code)
                {
                    // Digits go out as numeric-keypad keys (0x60-0x69), so whether they type
                    // digits can depend on the NUM LOCK state.
                    case '0':
                        Keyboard_Press(vKeyNumpad0);
                        break;
                    case '1':
                        Keyboard_Press(vKeyNumpad1);
                        break;
                    case '2':
                        Keyboard_Press(vKeyNumpad2);
                        break;
                    case '3':
                        Keyboard_Press(vKeyNumpad3);
                        break;
                    case '4':
                        Keyboard_Press(vKeyNumpad4);
                        break;
                    case '5':
                        Keyboard_Press(vKeyNumpad5);
                        break;
                    case '6':
                        Keyboard_Press(vKeyNumpad6);
                        break;
                    case '7':
                        Keyboard_Press(vKeyNumpad7);
                        break;
                    case '8':
                        Keyboard_Press(vKeyNumpad8);
                        break;
                    case '9':
                        Keyboard_Press(vKeyNumpad9);
                        break;
                    case 'a':
                        Keyboard_Press(vKeyA);
                        break;
                    case 'b':
                        Keyboard_Press(vKeyB);
                        break;
                    case 'c':
                        Keyboard_Press(vKeyC);
                        break;
                    case 'd':
                        Keyboard_Press(vKeyD);
                        break;
                    case 'e':
                        Keyboard_Press(vKeyE);
                        break;
                    case 'f':
                        Keyboard_Press(vKeyF);
                        break;
                    case 'g':
                        Keyboard_Press(vKeyG);
                        break;
                    case 'h':
                        Keyboard_Press(vKeyH);
                        break;
                    case 'i':
                        Keyboard_Press(vKeyI);
                        break;
                    case 'j':
                        Keyboard_Press(vKeyJ);
                        break;
                    case 'k':
                        Keyboard_Press(vKeyK);
                        break;
                    case 'l':
                        Keyboard_Press(vKeyL);
                        break;
                    case 'm':
                        Keyboard_Press(vKeyM);
                        break;
                    case 'n':
                        Keyboard_Press(vKeyN);
                        break;
                    case 'o':
                        Keyboard_Press(vKeyO);
                        break;
                    case 'p':
                        Keyboard_Press(vKeyP);
                        break;
                    case 'q':
                        Keyboard_Press(vKeyQ);
                        break;
                    case 'r':
                        Keyboard_Press(vKeyR);
                        break;
                    case 's':
                        Keyboard_Press(vKeyS);
                        break;
                    case 't':
                        Keyboard_Press(vKeyT);
                        break;
                    case 'u':
                        Keyboard_Press(vKeyU);
                        break;
                    case 'v':
                        Keyboard_Press(vKeyV);
                        break;
                    case 'w':
                        Keyboard_Press(vKeyW);
                        break;
                    case 'x':
                        Keyboard_Press(vKeyX);
                        break;
                    case 'y':
                        Keyboard_Press(vKeyY);
                        break;
                    case 'z':
                        Keyboard_Press(vKeyZ);
                        break;

                }
            }
            // Every code ends with ENTER, even when the switch pressed nothing.
            Keyboard_Press(VK_RETURN);

           
        }

        #endregion
        #region 普通按键输入方式
        /// <summary>
        /// Sends one raw virtual-key tap with no mapping, so the caller must pass a key code, not a
        /// character.
        /// </summary>
        public static void KeyPressNorMal(byte keyName)
        {
            Keyboard_Press(keyName);
        }
        #endregion
        #region 单个按键输入
        /// <summary>
        /// Unlike KeyPress, this ignores KeyInputMode and ErpFlag and always targets
        /// ErpHandle_Scan; if that is 0 the messages have no target window.
        /// </summary>
        public static void KeyPressExt(string operBar)
        {
            IntPtr handle = (IntPtr)Km_WmAceSetting.ErpHandle_Scan;
            SendMessage(handle, WM_SETTEXT, IntPtr.Zero, operBar);
            PostMessage(handle, WM_KEYDOWN, (IntPtr)VK_RETURN, null);
            LoggerAI.LogDetail("已发送 输入内容:" + operBar);
            
        }
        #endregion
       

       
    }
}

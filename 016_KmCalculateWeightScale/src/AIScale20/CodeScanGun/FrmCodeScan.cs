/*
 * Collects digits from a barcode scanner that types like a keyboard, by reading raw keyboard input
 * sent to this borderless form as WM_INPUT messages. WndProc passes each one to
 * ProcessMessageKeyBoard, which reads the key and the sending device's name, then adds the key to
 * the shared ScanInput buffer or clears it. Unknown devices are sorted into the scan-gun or
 * other-device list by the gap between two of their key presses. DoScanInput turns digit make
 * codes into characters and raises UeScan when make code 28 arrives.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Km_CalculateWeightScale.Common;
using System.Runtime.InteropServices;

namespace Km_CalculateWeightScale.AIScale20.CodeScanGun
{
    public partial class FrmCodeScan : Form
    {
        //扫码枪设备类
        public delegate void ScanBarCode(string ScanInfo);
        /// <summary>
        /// Raised with the digits gathered since the last make code 28; the buffer is cleared
        /// whether or not anyone subscribes.
        /// </summary>
        public event ScanBarCode UeScan;

        DeviceCollect Devices = Km_WmAceSetting.Devices;
        private Dictionary<string, DateTime> dic = new Dictionary<string, DateTime>();
        /// <summary>
        /// The one unknown device whose first key is waiting for a second key to be timed; null
        /// when nothing is pending.
        /// </summary>
        private DeviceVerify verify;//扫描枪验证
        /// <summary>
        /// Shared by all devices, so a key from a device in the other-device list wipes digits a
        /// scanner has started.
        /// </summary>
        private StringBuilder ScanInput = new StringBuilder();
        public FrmCodeScan()
        {
            InitializeComponent();
            if (WinAPI_KeyboardAndMouseInput.RegDevice(Handle))
            {
                LoggerAI.LogDetail("注册设备成功");
            }
            // Replaces the object taken from Km_WmAceSetting.Devices in the field initializer, so
            // each form starts with empty lists and learns every device again.
            Devices = new DeviceCollect();
            Devices.ScanGunDevice = new List<string>();
            Devices.OtherDevice = new List<string>();
        }

        protected override void WndProc(ref Message message)
        {
            if (message.Msg == WinAPI_KeyboardAndMouseInput.WM_INPUT)
            {
                ProcessMessageKeyBoard(message);
            }
            base.WndProc(ref message);
        }

        private void ProcessMessageKeyBoard(Message message)
        {
            uint dwSize = 0;

            // The first call passes no buffer and only sets dwSize to the size needed; the second
            // call copies the input into the buffer allocated from that size.
            WinAPI_KeyboardAndMouseInput.GetRawInputData(message.LParam, WinAPI_KeyboardAndMouseInput.RID_INPUT, IntPtr.Zero, ref dwSize,
                (uint)Marshal.SizeOf(typeof(WinAPI_KeyboardAndMouseInput.RAWINPUTHEADER)));

            IntPtr pRawInput = Marshal.AllocHGlobal((int)dwSize);

            WinAPI_KeyboardAndMouseInput.GetRawInputData(message.LParam, WinAPI_KeyboardAndMouseInput.RID_INPUT, pRawInput, ref dwSize,
                (uint)Marshal.SizeOf(typeof(WinAPI_KeyboardAndMouseInput.RAWINPUTHEADER)));

            WinAPI_KeyboardAndMouseInput.RAWINPUT raw =
                (WinAPI_KeyboardAndMouseInput.RAWINPUT)Marshal.PtrToStructure(pRawInput, typeof(WinAPI_KeyboardAndMouseInput.RAWINPUT));

            uint pcbSize = (uint)Marshal.SizeOf(typeof(WinAPI_KeyboardAndMouseInput.RID_DEVICE_INFO));

            // Same two-call pattern for the device info, whose bytes are later read as an ANSI
            // string and used as the device's name.
            WinAPI_KeyboardAndMouseInput.GetRawInputDeviceInfo(raw.header.hDevice, 0x20000007u, IntPtr.Zero, ref
            pcbSize);

            IntPtr pDeviceInfo = Marshal.AllocHGlobal((int)pcbSize);

            WinAPI_KeyboardAndMouseInput.GetRawInputDeviceInfo(raw.header.hDevice, 0x20000007u, pDeviceInfo, ref
            pcbSize);

            // Only key-down events count, so each press is handled once.
            if (raw.keyboard.Message == WinAPI_KeyboardAndMouseInput.WM_KEYDOWN)
            {
                string deviceName = Marshal.PtrToStringAnsi(pDeviceInfo);
                if (!string.IsNullOrEmpty(deviceName))
                {
                    if (Devices.ScanGunDevice.Contains(deviceName))
                    {
                        DoScanInput(raw.keyboard.MakeCode);
                    }
                    else if (Devices.OtherDevice.Contains(deviceName))
                    {
                        ClearScanInput();
                    }
                    else
                    {
                        // The key is buffered before the device is classified, so the first digits
                        // of a scan are kept while the check runs.
                        DoScanInput(raw.keyboard.MakeCode);
                        if (verify == null)
                        {
                            verify = new DeviceVerify { Name = deviceName, InputTime1 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss,fff") };
                        }
                        else
                        {
                            if (verify.Name == deviceName)
                            {
                                string time2 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss,fff");
                                // Example: a first key stamped at ,020 ms and a second at ,090 ms
                                // in the same second gives 70 ms, more than 50, so the device goes
                                // into the other-device list.
                                if ((GetDateTime(time2) - GetDateTime(verify.InputTime1)).TotalMilliseconds > 50) //时间区间大于50为人工输入，小于50为扫描枪输入
                                {
                                    Devices.OtherDevice.Add(deviceName);
                                    ClearScanInput();
                                }
                                else
                                {
                                    Devices.ScanGunDevice.Add(deviceName);
                                }
                                verify = null;
                            }
                            else
                            {
                                // A different device pressed in between becomes the pending device,
                                // keeping only its own key, and the earlier device starts over on its next key.
                                ClearScanInput();
                                // Make code 28 would raise UeScan for the new device with an empty
                                // buffer, so it is skipped here.
                                if (raw.keyboard.MakeCode != 28)
                                    DoScanInput(raw.keyboard.MakeCode);
                                verify = new DeviceVerify { Name = deviceName, InputTime1 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss,fff") };
                            }
                        }
                    }
                }
            }
            Marshal.FreeHGlobal(pRawInput);
            Marshal.FreeHGlobal(pDeviceInfo);
        }

        private void DoScanInput(ushort makeCode)
        {
            // Make codes 2 to 10 become digits 1 to 9 (5 appends "4"), 11 becomes "0", and any
            // other code except 28 is ignored.
            if (makeCode > 1 && makeCode < 11)
            {
                ScanInput.Append((makeCode - 1).ToString());
            }
            else if (makeCode == 11)
            {
                ScanInput.Append("0");
            }
            else if (makeCode == 28)
            {
                if (UeScan != null)
                    UeScan(ScanInput.ToString());
                ScanInput.Clear();
            }
        }

        private void ClearScanInput()
        {
            ScanInput.Clear();
        }

        public DateTime GetDateTime(string dateTime)
        {
            // Splits the string into seven parts in the order year, month, day, hour, minute,
            // second, millisecond; int.Parse throws if any part is not a number.
            string[] words = dateTime.Split(new[] { '-', ' ', ':', ',' });
            DateTime dt = new DateTime(int.Parse(words[0]), int.Parse(words[1]), int.Parse(words[2]),
                int.Parse(words[3]), int.Parse(words[4]), int.Parse(words[5]), int.Parse(words[6]));
            return dt;
        }
    }
}

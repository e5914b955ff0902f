using System;
using System.Reflection;
using System.Windows.Input;

namespace K.WindowShell
{
    public static class DisableWPFTouchAndStylus
    {
        /// <summary>
        /// 关闭 WPF 的触摸/手写笔支持：逐个移除平板设备
        /// </summary>
        public static void DisableWPFTabletSupport()
        {
            TabletDeviceCollection devices = Tablet.TabletDevices;
            // With no devices there is nothing to remove, so the reflection below is skipped.
            if (devices.Count == 0) return;
            Type inputManagerType = typeof(InputManager);
            object stylusLogic = inputManagerType.InvokeMember("StylusLogic",
                BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.NonPublic, null, InputManager.Current, null);
            // StylusLogic is non-public and reached by reflection. If it is absent, tablet support
            // is left on.
            if (stylusLogic == null) return;
            Type stylusLogicType = stylusLogic.GetType();
            while (devices.Count > 0)
            {
                // Removes index 0 on each pass; the loop ends once Count reaches zero.
                stylusLogicType.InvokeMember("OnTabletRemoved",
                    BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.NonPublic, null, stylusLogic, new object[] { (uint)0 });
            }
        }
    }
}

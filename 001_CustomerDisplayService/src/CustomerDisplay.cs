/*
 * Wraps one customer-display driver object obtained from CustomerDisplayFactory by its type
 * string, and copies the settings held in the Customer_Display_* properties onto that driver every
 * time CurrentInstance is read. OpenPort and ClosePort keep two flags, so repeated calls skip the
 * driver, and both act only when the display is active. CustomerDisplayShowData sends data on a
 * new thread and does not wait for it. Customer_Display_Type must be set before CurrentInstance is
 * first read, because GetCustomerDisplayInstance reads its Length while no instance is cached.
 */
using KmCustomerDisplay;
using System;

namespace CustomerDisplayService
{
    public class CustomerDisplay
    {
        /// <summary>
        /// 客显实例
        /// </summary>
        private IKmCustomerDisplay instance;
        /// <summary>
        /// 客显实例接口
        /// </summary>
        public IKmCustomerDisplay CurrentInstance
        {
            get
            {
                // Each read goes through GetCustomerDisplayInstance, so it may swap in a new
                // driver if the type changed and it rewrites the driver's settings before
                // returning.
                instance = GetCustomerDisplayInstance();
                return instance;
            }

        }
        /// <summary>
        /// 是否激活
        /// </summary>
        public bool Customer_Display_IsActive { get; set; }


        /// <summary>
        /// 客显类型
        /// </summary>
        public string Customer_Display_Type { get; set; }

        /// <summary>
        /// 客显端口
        /// </summary>
        public string Customer_Display_PortName { get; set; }

        /// <summary>
        /// 是否动态显示价格
        /// </summary>
        public bool Customer_Display_IsDynamicPrice { get; set; }

        /// <summary>
        /// 是否打开钱箱
        /// </summary>
        public bool Customer_Display_IsOpenCurrencyBox { get; set; }

        /// <summary>
        /// 是否语音播报
        /// </summary>
        public bool Customer_Display_IsUseSpeak { get; set; }

        /// <summary>
        /// 客显端口是否已经打开
        /// </summary>
        public bool customer_Display_IsOpenPort = false;
        /// <summary>
        /// 客显端口是否已经关闭
        /// </summary>
        private bool customer_Display_IsClosePort = false;

        public CustomerDisplay()
        {

        }

        /// <summary>
        /// 打开客显端口
        /// </summary>
        /// <returns></returns>
        public bool OpenPort()
        {
            // When the port is already open, or the display is inactive, the driver is not called
            // and the current flag is returned unchanged.
            if (!customer_Display_IsOpenPort && Customer_Display_IsActive)
            {
                try
                {
                    // The driver's Open result becomes the flag. If Open throws, the flag keeps
                    // its previous value of false, so the method returns false.
                    customer_Display_IsOpenPort = CurrentInstance.Open(Customer_Display_PortName);
                    if (customer_Display_IsOpenPort)
                    {
                        // Clearing the close flag lets the next ClosePort call reach the driver
                        // again.
                        customer_Display_IsClosePort = false;
                    }
                    if (!customer_Display_IsOpenPort)
                    {
                    }

                }
                catch (Exception)
                {
                }
            }
            return customer_Display_IsOpenPort;
        }

        /// <summary>
        /// 关闭客显端口
        /// </summary>
        /// <returns></returns>
        public bool ClosePort()
        {
            // Once a close has succeeded this flag stays set until the next successful open, so
            // later calls skip the driver and keep returning true.
            if (!customer_Display_IsClosePort && Customer_Display_IsActive)
            {
                try
                {
                    customer_Display_IsClosePort = CurrentInstance.Close();
                    if (!customer_Display_IsClosePort)
                    {
                    }
                }
                catch (Exception)
                {
                }
            }

            // A successful close clears the open flag so that OpenPort will call the driver again.
            if (customer_Display_IsClosePort)
            {
                customer_Display_IsOpenPort = false;
            }
            return customer_Display_IsClosePort;
        }
        /// <summary>
        /// 客显展示数据
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="commandType">数据类型</param>
        public bool CustomerDisplayShowData(string data, string commandType)
        {
            if (Customer_Display_IsActive)
            {
                try
                {
                    // A new thread is started for each call and the caller does not join it. The
                    // true returned below therefore says nothing about whether the display
                    // succeeded.
                    var task = new System.Threading.Thread(() =>
                    {
                        DisplayData(data, commandType);
                        GC.Collect();
                    });
                    task.Start();
                }
                catch (Exception)
                {

                }
            }
            bool result = true;
            return result;
        }
        /// <summary>
        /// Runs on the worker thread started by CustomerDisplayShowData. A failed result or an
        /// exception from the driver is swallowed here.
        /// </summary>
        private void DisplayData(string data, string commandType)
        {
            var isSuccess = false;
            string tempinfo = string.Empty;
            try
            {
                tempinfo = CurrentInstance.CustomerDisplayInfo.CustomerDisplayName;
                isSuccess = CurrentInstance.DisplayData(data, commandType);
                if (!isSuccess)
                {
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// 获取客显实例
        /// </summary>
        /// <returns>客显实例</returns>
        public IKmCustomerDisplay GetCustomerDisplayInstance()
        {
            // With no cached driver, a non-empty type makes the factory build one from the
            // upper-cased type. For example, "led8" is requested as "LED8". An empty type leaves
            // instance null, and the method returns null.
            if (instance == null)
            {
                if (Customer_Display_Type.Length > 0)
                {
                    if (instance == null || (instance.CustomerDisplayInfo.CustomerDisplayType.ToUpper() != Customer_Display_Type.ToUpper()))
                    {
                        instance = CustomerDisplayFactory.GetInstance(Customer_Display_Type.ToUpper());
                    }
                }
            }
            if (instance != null)
            {
                // The type comparison ignores case. If the configured type changes, say from
                // "LED8" to "LED9", a fresh driver from the factory replaces the cached one.
                if (instance.CustomerDisplayInfo.CustomerDisplayType.ToUpper() != Customer_Display_Type.ToUpper())
                {
                    instance = CustomerDisplayFactory.GetInstance(Customer_Display_Type.ToUpper());
                }

                // These values are copied on every call, so a property changed after the driver
                // was created reaches it at the next CurrentInstance read. CustomerDisplayName
                // receives the type string.
                instance.CustomerDisplayInfo.PortName = Customer_Display_PortName;
                instance.CustomerDisplayInfo.CustomerDisplayName = Customer_Display_Type;
                instance.CustomerDisplayInfo.IsUseSpeak = Customer_Display_IsUseSpeak;
                instance.CustomerDisplayInfo.IsDynamicPrice = Customer_Display_IsDynamicPrice;
                instance.CustomerDisplayInfo.IsOpenCurrencyBox = Customer_Display_IsOpenCurrencyBox;
            }
            else
            {
                instance = null;
            }

            return instance;
        }
    }
}

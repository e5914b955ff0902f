using K.Service.Dtos.Weight;
using System.Collections.Generic;

namespace K.Service
{
    /// <summary>
    /// 称重服务: lists the scale models, opens one of them and reads weight, zero, tare, the cash
    /// drawer and the printer through it.
    /// </summary>
    public interface IWeighService
    {
        /// <summary>
        /// 获取支持的计量秤
        /// </summary>
        List<ScaleTypeModel> GetDeviceTypes();

        /// <summary>
        /// 获取计量秤的默认串口参数
        /// </summary>
        ScaleInitParam GetDeviceDefArgs(string deviceType);

        /// <summary>
        /// 打开设备
        /// </summary>
        void Open(string deviceType, ScaleInitParam comParams);

        /// <summary>
        /// 关闭设备
        /// </summary>
        void Close();

        /// <summary>
        /// 读取重量
        /// </summary>
        WeightResult ReadWeight();

        /// <summary>
        /// 去皮
        /// </summary>
        void SendTare(string weight);

        /// <summary>
        /// 清零
        /// </summary>
        void SendZero();

        /// <summary>
        /// 打开钱箱
        /// </summary>
        void OpenCashDrawer();

        /// <summary>
        /// 打印
        /// </summary>
        void Print(byte[] buffer);
    }
}

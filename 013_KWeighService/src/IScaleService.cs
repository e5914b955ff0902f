using K.Service.Dtos.Weight;

namespace K.WeighService
{
    /// <summary>
    /// Selects how numeric data is written: decimal or hexadecimal.
    /// </summary>
    public enum DataEncodeMode : int
    {
        /// <summary>
        /// 10进制
        /// </summary>
        Dec = 0,

        /// <summary>
        /// 16进制
        /// </summary>
        Hex = 1
    }

    /// <summary>
    /// Common contract for every scale driver. Opening, weighing, tare and zero, printing and the
    /// cash drawer all go through it, so each driver must implement every member, even as a no-op.
    /// </summary>
    public interface IScaleService
    {
        ScaleInitParam DefaultArguments();

        ScaleTypeModel GetScaleType();

        void ScaleInit(ScaleInitParam param);

        void Open();

        void SetOpenStatus(bool isOpen);

        void Close();
        /// <summary>
        ///   Send Common Command
        /// </summary>
        void SendFirstCommandToScale();

        void SendZero();

        void SendTare(string rBuf);


        WeightResult ReadWeight();
        /// <summary>
        /// 打印初始化
        /// </summary>
        void OpenPrinterInit();

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="buffer"></param>
        void Print(byte[] buffer);
        /// <summary>
        ///   关闭打印机
        /// </summary>
        void ClosePrinter();

        /// <summary>
        /// 打开钱箱
        /// </summary>
        void OpenCashDrawer();
    }
}

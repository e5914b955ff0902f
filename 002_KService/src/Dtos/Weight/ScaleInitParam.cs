namespace K.Service.Dtos.Weight
{
    /// <summary>
    /// 串口参数, all as text: drivers override only the fields that differ from 9600 8N1 on COM1.
    /// StopBits "0".."3" = None/One/Two/OnePointFive; Parity "0".."4" = None/Odd/Even/Mark/Space.
    /// </summary>
    public class ScaleInitParam
    {
        public string Com { get; set; } = "COM1";

        public string BaudRate { get; set; } = "9600";

        public string DataBits { get; set; } = "8";

        public string StopBits { get; set; } = "1";

        public string Parity { get; set; } = "0";
    }
}

/*
 * Holds a packing scale reply: operate and assist text, box weight as a string, and a voice
 * prompt.
 */
namespace K.Model.Responses
{
    /// <summary>
    /// 包装称模型
    /// </summary>
    public class PackBoxModel
    {
        public string operate { set; get; }
        public string assist { set; get; }
        public string box_weight { get; set; }
        public string ai_voice { get; set; }        
    }
}

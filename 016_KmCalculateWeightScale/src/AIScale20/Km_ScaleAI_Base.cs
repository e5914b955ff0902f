namespace Km_CalculateWeightScale.AIScale20
{
    /// <summary>
    /// AI电子秤识别控制接口类 AI电子秤间所有的识别 控制 都使用该类 
    /// </summary>
    public abstract class Km_ScaleAI_Base
    {
        /// <summary>
        /// AI菜品识别
        /// </summary>
        /// <param name="requestinfo"></param>
        /// <returns></returns>
        public abstract Km_AIResult MachingItem(Km_AIRequest requestinfo);

        /// <summary>
        /// AI菜品识别
        /// </summary>
        /// <param name="requestinfo"></param>
        /// <returns></returns>
        public abstract Km_AIResult MachingItem_CallBack(Km_AIRequest requestinfo);
    }
}

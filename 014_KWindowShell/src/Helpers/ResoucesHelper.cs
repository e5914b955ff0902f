using K.Core.Common;

namespace K.WindowShell
{
    public static class ResoucesHelper
    {
        /// <summary>
        /// 练习模式
        /// </summary>
        public static bool IsPracticeModel()
        {
            // Read on every call; nothing is cached here.
            return GlobalClass.IsPractice;
        }
    }
}

/*
 * Message is overridden to a fixed text stating a ten-product limit, and there is no constructor
 * that takes a message.
 */
using System;

namespace K.AiService.exceptions
{
    /// <summary>
    /// 试用商品已满
    /// </summary>
    public class TrialItemFullException : Exception
    {
        /// <summary>
        /// 获取消息文本
        /// </summary>
        public override string Message
        {
            get { return "算法仅支持试用10个商品！\r\n如想试用更多商品，请联系服务商购买激活码！"; }
        }
    }
}

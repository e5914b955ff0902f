/*
 * Exception for an invalid interface command; the caller's text becomes the Message.
 */
using System;

namespace K.AiService.exceptions
{
    /// <summary>
    /// 接口命名非法异常
    /// </summary>
    public class CommandInvalidException : Exception
    {
        public CommandInvalidException(string msg)
            : base(msg)
        { }
    }
}

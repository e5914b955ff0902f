/*
 * Exception for an expired trial period; the caller's text becomes the Message.
 */
using System;

namespace K.AiService.exceptions
{
    /// <summary>
    /// 捆绑码试用期已过异常
    /// </summary>
    public class TrialPeriodExpiredException : Exception
    {
        public TrialPeriodExpiredException(string msg)
            : base(msg)
        { }
    }
}

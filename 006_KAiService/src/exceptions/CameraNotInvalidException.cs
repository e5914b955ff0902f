/*
 * Exception for camera connection failures; the caller's text becomes the Message.
 */
using System;

namespace K.AiService.exceptions
{
    /// <summary>
    /// 摄像头连接异常
    /// </summary>
    public class CameraNotInvalidException : Exception
    {
        public CameraNotInvalidException(string msg)
            : base(msg)
        { }
    }
}

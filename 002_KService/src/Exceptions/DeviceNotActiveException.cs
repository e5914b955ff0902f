using System;

namespace K.Service.Exceptions
{
    /// <summary>
    /// 设备未激活
    /// </summary>
    public class DeviceNotActiveException : Exception
    {
        /// <summary>
        /// Thrown for engine code 2002, so callers can tell a missing activation apart from other
        /// errors.
        /// </summary>
        public DeviceNotActiveException(string msg)
            : base(msg)
        { }
    }
}

/*
 * Wraps the exception a failed copy reports through FileCopyError.
 */
using System;

namespace K.Updater
{
    public class FileCopyErrorEventArgs : EventArgs
    {
        public Exception Error { get; set; }
    }
}

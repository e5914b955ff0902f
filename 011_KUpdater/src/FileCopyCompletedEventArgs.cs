/*
 * Carries a copy's error, cancelled flag and task id to FileCopyCompleted handlers, all held by
 * AsyncCompletedEventArgs.
 */
using System;
using System.ComponentModel;

namespace K.Updater
{
    public class FileCopyCompletedEventArgs :  AsyncCompletedEventArgs
    {
         public FileCopyCompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState)
        {
        }
    }
}

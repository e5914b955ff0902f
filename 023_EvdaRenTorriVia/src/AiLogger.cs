/*
 * Forwards log messages, tagged with a level, to a caller-supplied print callback. Each level
 * method funnels into LogPrint, which runs the callback on a task and waits at most 50 ms, so a
 * slow sink cannot stall the caller for long. Failures inside logging go to an attached debugger
 * instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EvdaRen.TorriVia
{
    /// <summary>
    /// 用于记录日志
    /// </summary>
    public class AiLogger
    {
        /// <summary>
        /// Print Level
        /// </summary>
        public enum Level
        {
            /// <summary>
            /// Numbering starts at 1; LogPrint also passes FatalLevel's value, 6, as the debugger
            /// log level.
            /// </summary>
            TraceLevel = 1,       // trace
            DebugLevel,           // debug
            InfoLevel,            // info
            WarnLevel,            // warn
            ErrorLevel,           // error
            FatalLevel,           // fatal
        }

        public delegate void Print(Level level, string msg);

        private static readonly Dictionary<Level, string> levelMap = new Dictionary<Level, string>()
        {
            {Level.TraceLevel, "T"},
            {Level.DebugLevel, "D"},
            {Level.InfoLevel,  "I"},
            {Level.WarnLevel,  "W"},
            {Level.ErrorLevel, "E"},
            {Level.FatalLevel, "F"}
        };

        public static string LevelToChar(Level l)
        {
            // Values outside the enum, such as a cast 0, map to an empty string.
            if (levelMap.ContainsKey(l))
            {
                return levelMap[l];
            }

            return "";
        }

        private Print printFunc;

        public void SetPrint(Print pf)
        {
            printFunc = pf;
        }

        private void LogPrint(Level level, string msg)
        {
            try
            {
                // After the 50 ms wait times out, the caller goes on while the callback keeps
                // running, so two messages can reach the sink out of order.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // Embedded NUL characters become the two visible characters backslash and
                        // zero. A null msg throws here and is only reported to the debugger.
                        msg = msg.Replace("\0", @"\0");
                        printFunc?.Invoke(level, msg);
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Debugger.Log((int)Level.FatalLevel, null, e.Message);
                    }
                }).Wait(50);
            }
            catch (Exception e)
            {
                System.Diagnostics.Debugger.Log((int)Level.FatalLevel, null, e.Message);
            }
        }

        public void Trace(string msg)
        {
            LogPrint(Level.TraceLevel, msg);
        }

        public void Debug(string msg)
        {
            LogPrint(Level.DebugLevel, msg);
        }

        public void Info(string msg)
        {
            LogPrint(Level.InfoLevel, msg);
        }

        public void Warn(string msg)
        {
            LogPrint(Level.WarnLevel, msg);
        }

        public void Error(string msg)
        {
            LogPrint(Level.ErrorLevel, msg);
        }

        public void Fatal(string msg)
        {
            LogPrint(Level.FatalLevel, msg);
        }
    }
}

/*
 * Hands out ILog loggers that build their message lazily and write one timestamped line per call
 * to System.Diagnostics.Trace. GetCurrentClassLogger reads the caller's stack frame to get a type
 * and passes it to GetLogger(Type), which passes type.FullName to GetLogger(string). Every call
 * creates a new TraceLogger, which keeps only its name.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace TormeRa.Core.Logging
{
    public enum LogLevel
    {
        Trace,
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }

    /// <summary>
    /// A named logger. Messages with format parameters are formatted only when written.
    /// </summary>
    public interface ILog
    {
        bool Log(LogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters);
    }

    /// <summary>
    /// Hands out loggers named after the calling class; they write through System.Diagnostics.Trace.
    /// </summary>
    public static class LogProvider
    {
        /// <summary>
        /// NoInlining keeps this method as its own frame, so StackFrame(1) is the direct caller; if
        /// it were inlined, frame 1 would be the caller's caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ILog GetCurrentClassLogger()
        {
            var frame = new StackFrame(1, false);
            // When the frame has no method or declaring type, the logger is named after
            // LogProvider itself.
            return GetLogger(frame.GetMethod()?.DeclaringType ?? typeof(LogProvider));
        }

        /// <summary>
        /// A null type throws here, when FullName is read.
        /// </summary>
        public static ILog GetLogger(Type type) => GetLogger(type.FullName);

        public static ILog GetLogger(string name) => new TraceLogger(name);

        private class TraceLogger : ILog
        {
            private readonly string _name;

            public TraceLogger(string name)
            {
                _name = name;
            }

            public bool Log(LogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters)
            {
                // A null message delegate writes nothing, but the call still returns true.
                if (messageFunc == null)
                {
                    return true;
                }

                var message = messageFunc();
                // Only a call with parameters goes through string.Format, so braces in a plain
                // message are printed as they are; "Saved {0} rows" with 3 gives "Saved 3 rows".
                if (formatParameters != null && formatParameters.Length > 0)
                {
                    message = string.Format(message, formatParameters);
                }

                // Local time to the millisecond, then the upper-cased level such as "WARN", then
                // the logger name and the message.
                var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {logLevel.ToString().ToUpperInvariant()} {_name} - {message}";
                if (exception != null)
                {
                    // The exception's full ToString text goes on the lines after the message.
                    line += Environment.NewLine + exception;
                }

                Trace.WriteLine(line);
                return true;
            }
        }
    }
}

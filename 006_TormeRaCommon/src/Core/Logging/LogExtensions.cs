/*
 * Shorthands over ILog.Log at Info and Error level, each wrapping its fixed message in a closure.
 * The Format and Exception variants pass args, so {0}-style placeholders are filled in. The plain
 * ones pass none, so their text is written unchanged.
 */
using System.Diagnostics;

namespace TormeRa.Core.Logging
{
    public static class LogExtensions
    {
        public static void Info(this ILog logger, string message) => logger.Log(LogLevel.Info, () => message);

        public static void InfoFormat(this ILog logger, string message, params object[] args) => logger.Log(LogLevel.Info, () => message, null, args);

        public static void InfoException(this ILog logger, string message, Exception exception, params object[] args) => logger.Log(LogLevel.Info, () => message, exception, args);

        public static void Error(this ILog logger, string message, Exception exception = null) => logger.Log(LogLevel.Error, () => message, exception);

        public static void ErrorFormat(this ILog logger, string message, params object[] args) => logger.Log(LogLevel.Error, () => message, null, args);

        public static void ErrorException(this ILog logger, string message, Exception exception, params object[] args) => logger.Log(LogLevel.Error, () => message, exception, args);

        /// <summary>
        /// Logs the message as an error followed by the caller's stack, leaving out the first
        /// skipFrames frames (this method and its helpers).
        /// </summary>
        public static void ErrorFormatWithStackTrace(this ILog logger, string message, int skipFrames = 1)
        {
            // With the default skipFrames of 1, this method's own frame is dropped and the trace
            // starts at the caller. A wrapper calling this must add its own frames to the count.
            // The stack is captured here, before Log runs, and includes file and line where
            // symbols allow.
            var stack = new StackTrace(skipFrames, true);
            logger.Log(LogLevel.Error, () => message + Environment.NewLine + stack);
        }
    }
}

/*
 * Builds log lines from a method name, a message and optional extra detail, and hands each line to
 * a logger named after the calling type. Start, finish and timing records go out at Trace level,
 * and the rest at Info or Error. Exceptions are passed to NLog alongside the text.
 */
using System;
using NLog;

namespace Jalmenex.Common.Tools.Logging
{
    /// <summary>
    /// Writes log records through NLog, one logger per calling type. Where the records go is set
    /// by the host's NLog configuration.
    /// </summary>
    public static class JalmenexLogging
    {
        public static void LogMethodStartingFinished(Type type, string method, string message, bool isStarting, string additionalInfo)
        {
            // The message gets a prefix: with isStarting true, method "Read" and message "load",
            // the line is "Read: started load".
            GetLogger(type).Trace(Format(method, (isStarting ? "started " : "finished ") + message, additionalInfo));
        }

        public static void LogElapsedTime(Type type, string method, TimeSpan elapsed)
        {
            GetLogger(type).Trace(Format(method, $"elapsed {elapsed}", string.Empty));
        }

        public static void LogInfoMessage(Type type, string method, string message, string additionalInfo = "")
        {
            GetLogger(type).Info(Format(method, message, additionalInfo));
        }

        public static void LogErrorMessage(Type type, string method, string message, string additionalInfo = "")
        {
            GetLogger(type).Error(Format(method, message, additionalInfo));
        }

        public static void LogInfoException(Type type, string method, string message, Exception exception, string additionalInfo = "")
        {
            GetLogger(type).Info(exception, Format(method, message, additionalInfo));
        }

        public static void LogErrorException(Type type, string method, string message, Exception exception, string additionalInfo = "")
        {
            GetLogger(type).Error(exception, Format(method, message, additionalInfo));
        }

        /// <summary>
        /// A null type falls back to a logger named after this class instead of failing.
        /// </summary>
        private static Logger GetLogger(Type type) => LogManager.GetLogger(type?.FullName ?? nameof(JalmenexLogging));

        /// <summary>
        /// Extra detail goes in parentheses only when present: ("Save", "done", "id 5") gives
        /// "Save: done (id 5)", while an empty or null detail gives "Save: done".
        /// </summary>
        private static string Format(string method, string message, string additionalInfo)
            => string.IsNullOrEmpty(additionalInfo) ? $"{method}: {message}" : $"{method}: {message} ({additionalInfo})";
    }
}

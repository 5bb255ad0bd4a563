/*
 * Writes error and info entries to one shared NLog logger, prefixing each with "class.method-" and
 * appending the extra arguments as JSON joined by "; ".
 */
using NLog;
using System;
using System.Linq;

namespace ConfigurationMaster.Services.Extensions
{
    public static class LogExtensions
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public static void LogException(this Exception e, string className, string methodName, params object[] data)
        {
            // Example: className "A", methodName "B", data {1, "x"} logs "Error at A.B-, 1; \"x\""
            // with the exception attached.
            Logger.Error(e, "Error at " + FormatMethodName(className, methodName) + ", " + FormatDataString(data));
        }
        public static void LogInfo(string className, string methodName, string message, params object[] data)
        {
            Logger.Info($"{FormatMethodName(className, methodName)} {message} {FormatDataString(data)}");
        }
        private static string FormatMethodName(string className, string methodName)
        {
            return className + "." + methodName + "-";
        }

        private static string FormatDataString(object[] data)
        {
            // An empty data array yields an empty string.
            return String.Join("; ", data.Select(x => System.Text.Json.JsonSerializer.Serialize(x)));
        }
    }
}

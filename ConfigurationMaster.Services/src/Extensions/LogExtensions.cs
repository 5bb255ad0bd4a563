/*
 * Writes error and info entries to one NLog logger, each prefixed with "Class.Method-" and
 * followed by the extra data objects serialized to JSON.
 */
using System.Text.Json;

namespace ConfigurationMaster.Services.Extensions;

public static class LogExtensions
{
    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

    public static void LogException(this Exception e, string className, string methodName, params object[] data)
    {
        // The exception goes to NLog as its own argument, so its details come with the entry and
        // are not only folded into the text.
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

    private static string FormatDataString(IEnumerable<object> data)
    {
        // Each object is JSON-serialized and the results are joined with "; ", so data (1, "a")
        // gives 1; "a" with the quotes kept, and no data gives an empty string.
        return string.Join("; ", data.Select(x => JsonSerializer.Serialize(x)));
    }
}

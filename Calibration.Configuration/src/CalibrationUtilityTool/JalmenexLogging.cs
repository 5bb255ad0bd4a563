/*
 * The calibration tool host's logging entry, with the call the validators make; records go to the
 * common JalmenexLogging.
 */
using System;

namespace CalibrationUtilityTool.Config.Logging
{
    internal static class JalmenexLogging
    {
        internal static void LogErrorMessage(Type type, string method, string parameters, string message, string additionalInfo)
        {
            Jalmenex.Common.Tools.Logging.JalmenexLogging.LogErrorMessage(type, method,
                string.IsNullOrEmpty(parameters) ? message : $"{message} [{parameters}]", additionalInfo);
        }
    }
}

/*
 * Extension methods on log4net's ILog that echo each message to the console and then pass it to
 * the logger at the matching level. Warnings and errors get a "WARNING: " or "ERROR: " prefix on
 * the console only, while the log entry relies on its level instead.
 */
using log4net;
using System;

namespace evrofen.ZalvarenLayer
{
    public static class LogHelper
    {
        public static void LogInfo(this ILog log, string message)
        {
            Console.WriteLine(message);
            log.Info(message);
        }

        public static void LogInfoFormat(this ILog log, string message, params object[] args)
        {
            // The same composite format string and arguments go to both outputs, so placeholders
            // such as {0} must match args for either call.
            Console.WriteLine(message, args);
            log.InfoFormat(message, args);
        }

        public static void LogWarning(this ILog log, string message)
        {
            Console.WriteLine("WARNING: " + message);
            log.Warn(message);
        }

        public static void LogWarningFormat(this ILog log, string message, params object[] args)
        {
            Console.WriteLine("WARNING: " + message, args);
            log.WarnFormat(message, args);
        }

        public static void LogError(this ILog log, Exception exception)
        {
            // The console shows only the exception's message, while log4net receives the whole
            // exception object.
            Console.WriteLine("ERROR: " + exception.Message);
            log.Error(exception);
        }

        public static void LogError(this ILog log, string message)
        {
            Console.WriteLine("ERROR: " + message);
            log.Error(message);
        }

        public static void LogErrorFormat(this ILog log, string message, params object[] args)
        {
            Console.WriteLine("ERROR: " + message, args);
            log.ErrorFormat(message, args);
        }
    }
}

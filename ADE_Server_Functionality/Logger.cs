/*
 * Writes exceptions and messages through one shared BaseLib Log, created in the application base
 * directory under the name Log.
 */
using System;
using BaseLib;

namespace ADE_Server_Functionality
{
    class Logger
    {
        private static Log _Logger = new Log(AppDomain.CurrentDomain.BaseDirectory, "Log");

        internal static void LogExeption(Exception e, string message)
        {
            _Logger.Write(e, message);
        }
        internal static void LogMessage(string message)
        {
            _Logger.Write(message);
        }
    }
}

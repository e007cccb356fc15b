using System;

namespace Encore.Logger
{
    /// <summary>
    /// Writes the program's errors to standard error.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Writes the type that logs, the message and the exception to standard error.
        /// </summary>
        public static void LogError(string message, Exception exception, Type type)
        {
            Console.Error.WriteLine(String.Format("ERROR {0}: {1}{2}{3}", type, message, Environment.NewLine, exception));
        }
    }
}

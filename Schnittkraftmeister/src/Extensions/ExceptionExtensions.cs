using System;

namespace Schnittkraftmeister.Extensions
{
    /// <summary>
    /// Exception extensions.
    /// </summary>
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Handler that receives the exceptions passed to <see cref="Log"/>.
        /// The implementation should specify the log file and handling of the exception.
        /// </summary>
        public static Action<Exception> Logger;

        /// <summary>
        /// Logs a general &lt;paramref name="exception"/&gt; exception into any log file.
        /// The implementation should specified the log file and handling of this exception.
        /// </summary>
        /// <param name="exception">The general exception to log.</param>
        public static void Log(this Exception exception)
        {
            // Logging is a no-op until a handler is assigned.
            if (Logger != null)
            {
                Logger(exception);
            }
        }
    }
}

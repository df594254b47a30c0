using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Crash
{
    /// <summary>
    /// What the product tells the crash report: its name, logo, support contact, extra files and
    /// the exceptions that are shown as a plain message instead of a crash report.
    /// </summary>
    public static class CrashCustom
    {
        private static readonly List<Type> ExceptionsShownAsMessage = new List<Type>();

        public static string ProductName { get; set; }

        public static Bitmap ProductLogo { get; set; }

        public static string SupportContact { get; set; }

        public static ICrashExtraFiles CrashExtraFiles { get; set; }

        public static string ApplicationPath { get; set; }

        public static void AddExceptionToShowAsMessage(Type exceptionType)
        {
            if (!ExceptionsShownAsMessage.Contains(exceptionType))
            {
                ExceptionsShownAsMessage.Add(exceptionType);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the exception, or one it wraps, is of a type shown as a message.
        /// </summary>
        internal static bool IsShownAsMessage(Exception exception, out Exception shown)
        {
            for (shown = exception; shown != null; shown = shown.InnerException)
            {
                Type type = shown.GetType();
                if (ExceptionsShownAsMessage.Any(t => t.IsAssignableFrom(type)))
                {
                    return true;
                }
            }
            return false;
        }
    }
}

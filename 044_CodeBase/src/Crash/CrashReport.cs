using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Crash
{
    /// <summary>
    /// Writes exception files: the exception, the product and the extra files the product names.
    /// </summary>
    public static class CrashReport
    {
        /// <summary>
        /// Gets or sets the tag of the product in the files' names, e.g. "product 3.75 company".
        /// </summary>
        public static string ExceptionPath { get; set; } = string.Empty;

        /// <summary>
        /// Saves the exception to a file in the temporary folder.
        /// </summary>
        /// <returns>The file written.</returns>
        public static string AutoSaveExceptionFile(Exception exception)
        {
            return AutoSaveExceptionFile(exception, null);
        }

        internal static string AutoSaveExceptionFile(Exception exception, string projectPath)
        {
            string filename = string.Format(CultureInfo.InvariantCulture, "{0}Exception {1} {2:yyyyMMdd HHmmss}.txt",
                Path.GetTempPath(), ExceptionPath, DateTime.Now);
            CreateExceptionFile(exception, filename, null, projectPath);
            return filename;
        }

        /// <summary>
        /// Writes the exception with the extra text to the file.
        /// </summary>
        public static void CreateExceptionFile(Exception exception, string filename, string extraText)
        {
            CreateExceptionFile(exception, filename, extraText, null);
        }

        private static void CreateExceptionFile(Exception exception, string filename, string extraText, string projectPath)
        {
            var text = new StringBuilder();
            text.AppendLine("Product: " + CrashCustom.ProductName);
            text.AppendLine("Application: " + CrashCustom.ApplicationPath);
            text.AppendLine("Date: " + DateTime.Now.ToString("u", CultureInfo.InvariantCulture));
            text.AppendLine("Support: " + CrashCustom.SupportContact);
            text.AppendLine();
            text.AppendLine(exception.ToString());
            if (!string.IsNullOrEmpty(extraText))
            {
                text.AppendLine();
                text.AppendLine(extraText);
            }
            if (CrashCustom.CrashExtraFiles != null)
            {
                foreach (CrashExtraFile file in CrashCustom.CrashExtraFiles.GetExtraFiles(projectPath))
                {
                    text.AppendLine();
                    text.AppendLine("--- " + file.Name + " (" + file.Path + ") ---");
                    if (file.Name.EndsWith(".txt", StringComparison.OrdinalIgnoreCase) && File.Exists(file.Path))
                    {
                        text.AppendLine(File.ReadAllText(file.Path));
                    }
                }
            }
            File.WriteAllText(filename, text.ToString());
        }
    }
}

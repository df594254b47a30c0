using System;
using System.Threading;
using System.Windows.Forms;

namespace Crash
{
    /// <summary>
    /// Catches the exceptions nobody handled: the ones the product names are shown as an error
    /// message, every other one is saved as a crash report and the user is told where.
    /// </summary>
    public static class HandleExceptions
    {
        private static Action<string> showError;
        private static Func<string> projectPath;

        /// <summary>
        /// Sets how an error message is shown and where the current project is.
        /// </summary>
        public static void SetCallbacks(Action<string> showErrorCallback, Func<string> projectPathCallback)
        {
            showError = showErrorCallback;
            projectPath = projectPathCallback;
        }

        public static void BindUnhandleExceptionsEvents()
        {
            Application.ThreadException += OnThreadException;
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
        }

        /// <summary>
        /// Shows the exception as an error message if it is one of the product's; else saves the
        /// crash report and tells the user the file.
        /// </summary>
        public static void ShowCrashReportDialog(Exception exception)
        {
            Exception shown;
            if (CrashCustom.IsShownAsMessage(exception, out shown) && showError != null)
            {
                showError(shown.Message);
                return;
            }
            string file = CrashReport.AutoSaveExceptionFile(exception, GetProjectPath());
            MessageBox.Show(
                exception.Message + Environment.NewLine + Environment.NewLine + file + Environment.NewLine + CrashCustom.SupportContact,
                CrashCustom.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private static string GetProjectPath()
        {
            try
            {
                return projectPath?.Invoke();
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ShowCrashReportDialog(e.Exception);
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject is Exception exception)
            {
                ShowCrashReportDialog(exception);
            }
        }
    }
}

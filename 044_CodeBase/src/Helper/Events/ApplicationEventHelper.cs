/*
 * Republishes the WinForms Application.Idle event and flags, through IsInIdle, when an Idle
 * handler is running.
 */
using System;
using System.Windows.Forms;

namespace CodeBase.Helper.Events
{
    public static class ApplicationEventHelper
    {
        /// <summary>
        /// Runs once, on first use of the class, so the Application.Idle hook exists before any
        /// handler is attached.
        /// </summary>
        static ApplicationEventHelper()
        {
            Application.Idle += OnApplicationIdle;
        }

        public static event EventHandler Idle;
        public static bool IsInIdle { get; private set; }

        private static void OnApplicationIdle(object sender, EventArgs e)
        {
            try
            {
                IsInIdle = true;
                Idle?.Invoke(sender, e);
            }
            finally
            {
                IsInIdle = false;
            }
        }
    }
}

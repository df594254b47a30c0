/*
 * Shows a splash form on its own background STA thread with its own message loop, while other
 * threads send progress through SetStatusInfo and end it with Close. The static _form and _thread
 * fields are the shared state: Show does nothing while a thread exists, and Close marshals the
 * form's Close call to the splash thread, then clears both fields. One overload builds the form
 * through SplashSetup.Factory; the other builds a SplashForm with a progress bar colour given as a
 * string.
 */
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.Diagnostics.CodeAnalysis;

using Evsatro.Forms;
using Evsatro.Resources;


namespace MasterTool
{
    internal static class Splasher
    {
        /// <summary>
        /// _form is written by the splash thread and read by callers on other threads; a non-null
        /// _thread marks a splash as started until Close clears it.
        /// </summary>
        private static SplashForm _form;
        private static Thread _thread;
        private static string _progressBarColor;

        /// <summary>
        /// Gets or sets the splash the product's user interface set up.
        /// </summary>
        public static SplashSetup SplashSetup { get; set; }

        /// <summary>
        /// Shows the splash made by <see cref="SplashSetup"/>.
        /// </summary>
        public static void Show(CultureInfo lang)
        {
            // Only one splash at a time: a second Show before Close does nothing.
            if (_thread != null)
            {
                return;
            }

            _thread = new Thread(new ThreadStart(SetupThreadProc));
            _thread.Name = "Splash";
            // A background thread cannot keep the process alive, and its UI culture sets the
            // language the splash is created in.
            _thread.IsBackground = true;
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.CurrentUICulture = lang;
            _thread.Start();
        }

        private static void SetupThreadProc()
        {
            // _form is assigned as Application.Run's argument is evaluated, so Close can find the
            // form once the splash loop starts.
            var form = (SplashForm)SplashSetup.Factory.CreateSplash();
            Application.Run(_form = form);
        }

        public static void Show(CultureInfo lang, string progressBarColor)
        {
            if (_thread != null)
            {
                return;
            }

            // Stored before the thread starts because ThreadProc reads it.
            _progressBarColor = progressBarColor;

            _thread = new Thread(new ThreadStart(ThreadProc));
            _thread.Name = "Splash";
            _thread.IsBackground = true;
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.CurrentUICulture = lang;
            _thread.Start();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "General exception catching is appropriate here")]
        public static void Close()
        {
            // Waits while the splash thread runs and has not yet shown the form, so the form it
            // shows is the one closed. Does nothing when no splash thread has been started.
            while (_thread != null && _thread.IsAlive && (_form == null || !_form.IsHandleCreated))
            {
                Thread.Sleep(10);
            }
            if (_form == null || _thread == null)
            {
                return;
            }

            // Close is marshalled to the splash thread, which owns the form; a failure there is
            // ignored, and the form is still disposed and the state cleared so a later Show can
            // start a new splash.
            try
            {
                _form.Invoke(new MethodInvoker(_form.Close));
            }
            catch
            {
            }
            finally
            {
                _form.Dispose();
                _form = null;
                _thread = null;
            }
        }

        public static void SetStatusInfo(string currentJob, int completedJobs, int totalJobs)
        {
            // Progress sent before the splash form exists is dropped.
            if (_form == null)
            {
                return;
            }
            _form.SetStatusInfo(currentJob, completedJobs, totalJobs);
            // DoEvents pumps the calling thread's message queue, not the splash thread's.
            Application.DoEvents();
        }

        private static void ThreadProc()
        {
            _form = new SplashForm();

            // The colour string is three semicolon-separated invariant integers, for example
            // 0;120;215 gives Color.FromArgb(0, 120, 215), used for both ends of the bar; a
            // missing part or a non-number throws on the splash thread.
            var sourceColors = _progressBarColor.Split(new char[] { ';' });
            int red = int.Parse(sourceColors[0], CultureInfo.InvariantCulture);
            int green = int.Parse(sourceColors[1], CultureInfo.InvariantCulture);
            int blue = int.Parse(sourceColors[2], CultureInfo.InvariantCulture);
            _form._progressBar.StartColor = System.Drawing.Color.FromArgb(red, green, blue);
            _form._progressBar.EndColor = System.Drawing.Color.FromArgb(red, green, blue);

            Application.Run(_form);
        }
    }
}

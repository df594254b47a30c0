// Stand-in for the time-zone text box control library: the text box and the callback it reports input errors through.
using System;
using System.Windows.Forms;

namespace tztb
{
    public class TZTextBox : TextBox
    {
        /// <summary>Gets the callback that shows an input error.</summary>
        public static Action<string> ErrorCallback { get; private set; }

        public static void SetCallbacksForTztb(Action<string> showError)
        {
            ErrorCallback = showError;
        }
    }
}

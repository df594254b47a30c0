// Stand-in for the UtilityUI control library: the numeric up-down and the callback it reports input errors through.
using System;
using System.Windows.Forms;

namespace UtilityUI.Controls
{
    public class NumericUpDownExtended : NumericUpDown
    {
        /// <summary>Gets the callback that shows an input error.</summary>
        public static Action<string> ErrorCallback { get; private set; }

        public static void SetCallbacksForUtilityUI(Action<string> showError)
        {
            ErrorCallback = showError;
        }
    }
}

/*
 * Mirrors the message box helpers under the Evsatro.Utilities name. Every member passes its
 * arguments unchanged, in the same order, to the like-named member of Utility.VeltebexMessageBox
 * and returns that member's result as is. No state lives here. ProductName is read and written
 * directly on the underlying class, so a change made through this class is seen by callers of
 * either class.
 */
using System.Windows.Forms;
using Utility = _3S.ElreVia.Utility;

namespace Evsatro.Utilities
{
    public static class VeltebexMessageBox
    {
        /// <summary>
        /// Both accessors pass through to the underlying property, and nothing is stored or checked
        /// here.
        /// </summary>
        public static string ProductName
        {
            get { return Utility.VeltebexMessageBox.ProductName; }
            set { Utility.VeltebexMessageBox.ProductName = value; }
        }

        /// <summary>
        /// This property is read-only here and returns whatever the underlying class yields.
        /// </summary>
        public static string DefaultCaption { get { return Utility.VeltebexMessageBox.DefaultCaption; } }

        public static void ShowMessage(string text)
        {
            Utility.VeltebexMessageBox.ShowMessage(text);
        }

        /// <summary>
        /// Both arguments are strings, text first and caption second, so swapping them still
        /// compiles.
        /// </summary>
        public static void ShowMessage(string text, string caption)
        {
            Utility.VeltebexMessageBox.ShowMessage(text, caption);
        }

        /// <summary>
        /// The owner overloads hand the IWin32Window on together with the other arguments.
        /// </summary>
        public static void ShowMessage(IWin32Window owner, string text)
        {
            Utility.VeltebexMessageBox.ShowMessage(owner, text);
        }

        public static void ShowMessage(IWin32Window owner, string text, string caption)
        {
            Utility.VeltebexMessageBox.ShowMessage(owner, text, caption);
        }

        /// <summary>
        /// The warning and error overloads follow the same four shapes as ShowMessage: text alone,
        /// text with caption, and each of those with an owner.
        /// </summary>
        public static void ShowWarning(string text)
        {
            Utility.VeltebexMessageBox.ShowWarning(text);
        }

        public static void ShowWarning(string text, string caption)
        {
            Utility.VeltebexMessageBox.ShowWarning(text, caption);
        }

        public static void ShowWarning(IWin32Window owner, string text)
        {
            Utility.VeltebexMessageBox.ShowWarning(owner, text);
        }

        public static void ShowWarning(IWin32Window owner, string text, string caption)
        {
            Utility.VeltebexMessageBox.ShowWarning(owner, text, caption);
        }

        public static void ShowError(string text)
        {
            Utility.VeltebexMessageBox.ShowError(text);
        }

        public static void ShowError(string text, string caption)
        {
            Utility.VeltebexMessageBox.ShowError(text, caption);
        }

        public static void ShowError(IWin32Window owner, string text)
        {
            Utility.VeltebexMessageBox.ShowError(owner, text);
        }

        public static void ShowError(IWin32Window owner, string text, string caption)
        {
            Utility.VeltebexMessageBox.ShowError(owner, text, caption);
        }

        /// <summary>
        /// The question overloads return the underlying DialogResult unchanged, so callers compare
        /// it with a result that matches the buttons they passed, for example DialogResult.Yes for
        /// MessageBoxButtons.YesNo.
        /// </summary>
        public static DialogResult ShowQuestion(string text, MessageBoxButtons buttons)
        {
            return Utility.VeltebexMessageBox.ShowQuestion(text, buttons);
        }

        public static DialogResult ShowQuestion(string text, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            return Utility.VeltebexMessageBox.ShowQuestion(text, buttons, defaultButton);
        }

        public static DialogResult ShowQuestion(string text, string caption, MessageBoxButtons buttons)
        {
            return Utility.VeltebexMessageBox.ShowQuestion(text, caption, buttons);
        }

        public static DialogResult ShowQuestion(string text, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton buttonDefault)
        {
            return Utility.VeltebexMessageBox.ShowQuestion(text, caption, buttons, buttonDefault);
        }

        public static DialogResult ShowQuestion(IWin32Window owner, string text, MessageBoxButtons buttons)
        {
            return Utility.VeltebexMessageBox.ShowQuestion(owner, text, buttons);
        }

        public static DialogResult ShowQuestion(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
        {
            return Utility.VeltebexMessageBox.ShowQuestion(owner, text, caption, buttons);
        }

        public static DialogResult ShowQuestion(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            return Utility.VeltebexMessageBox.ShowQuestion(owner, text, caption, buttons, defaultButton);
        }

        /// <summary>
        /// This overload takes no caption. The MessageBoxDefaultButton argument in fourth place,
        /// rather than a string, is what tells it apart from the owner, text, caption, buttons
        /// overload.
        /// </summary>
        public static DialogResult ShowQuestion(IWin32Window owner, string text, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            return Utility.VeltebexMessageBox.ShowQuestion(owner, text, buttons, defaultButton);
        }
    }
}

// Stand-in for the host platform: the host's message box, shown with the WinForms message box
// under the product name as caption.
using System.Windows.Forms;

namespace _3S.ElreVia.Utility
{
    public static class VeltebexMessageBox
    {
        public static string ProductName { get; set; }

        public static string DefaultCaption
        {
            get { return ProductName ?? string.Empty; }
        }

        public static void ShowMessage(string text)
        {
            ShowMessage(null, text, DefaultCaption);
        }

        public static void ShowMessage(string text, string caption)
        {
            ShowMessage(null, text, caption);
        }

        public static void ShowMessage(IWin32Window owner, string text)
        {
            ShowMessage(owner, text, DefaultCaption);
        }

        public static void ShowMessage(IWin32Window owner, string text, string caption)
        {
            MessageBox.Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void ShowWarning(string text)
        {
            ShowWarning(null, text, DefaultCaption);
        }

        public static void ShowWarning(string text, string caption)
        {
            ShowWarning(null, text, caption);
        }

        public static void ShowWarning(IWin32Window owner, string text)
        {
            ShowWarning(owner, text, DefaultCaption);
        }

        public static void ShowWarning(IWin32Window owner, string text, string caption)
        {
            MessageBox.Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static void ShowError(string text)
        {
            ShowError(null, text, DefaultCaption);
        }

        public static void ShowError(string text, string caption)
        {
            ShowError(null, text, caption);
        }

        public static void ShowError(IWin32Window owner, string text)
        {
            ShowError(owner, text, DefaultCaption);
        }

        public static void ShowError(IWin32Window owner, string text, string caption)
        {
            MessageBox.Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static DialogResult ShowQuestion(string text, MessageBoxButtons buttons)
        {
            return ShowQuestion(null, text, DefaultCaption, buttons, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult ShowQuestion(string text, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            return ShowQuestion(null, text, DefaultCaption, buttons, defaultButton);
        }

        public static DialogResult ShowQuestion(string text, string caption, MessageBoxButtons buttons)
        {
            return ShowQuestion(null, text, caption, buttons, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult ShowQuestion(string text, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton buttonDefault)
        {
            return ShowQuestion(null, text, caption, buttons, buttonDefault);
        }

        public static DialogResult ShowQuestion(IWin32Window owner, string text, MessageBoxButtons buttons)
        {
            return ShowQuestion(owner, text, DefaultCaption, buttons, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult ShowQuestion(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
        {
            return ShowQuestion(owner, text, caption, buttons, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult ShowQuestion(IWin32Window owner, string text, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            return ShowQuestion(owner, text, DefaultCaption, buttons, defaultButton);
        }

        public static DialogResult ShowQuestion(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(owner, text, caption, buttons, MessageBoxIcon.Question, defaultButton);
        }
    }
}

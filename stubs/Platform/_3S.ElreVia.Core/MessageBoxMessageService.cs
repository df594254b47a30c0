// Stand-in for the host platform: the message service of the windowed mode, which shows message boxes over the frame.
using System;
using System.Windows.Forms;

namespace _3S.ElreVia.Core
{
    public class MessageBoxMessageService : IMessageService5
    {
        public void Error(string stMessage)
        {
            Show(stMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void Warning(string stMessage)
        {
            Show(stMessage, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public void Information(string stMessage)
        {
            Show(stMessage, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public PromptResult Prompt(string stMessage, PromptChoice choice, PromptResult defaultResult)
        {
            var buttons = choice == PromptChoice.OKCancel ? MessageBoxButtons.OKCancel
                : choice == PromptChoice.YesNo ? MessageBoxButtons.YesNo
                : MessageBoxButtons.YesNoCancel;
            switch (Show(stMessage, buttons, MessageBoxIcon.Question))
            {
                case DialogResult.Yes: return PromptResult.Yes;
                case DialogResult.No: return PromptResult.No;
                case DialogResult.Cancel: return PromptResult.Cancel;
                default: return PromptResult.OK;
            }
        }

        public void Error(string stMessage, string stMessageKey, params object[] messageArguments)
        {
            Error(stMessage);
        }

        public void ErrorWithDetails(string stMessage, EventHandler detailsClickHandler, EventArgs detailsClickArgs)
        {
            Error(stMessage);
        }

        public void ErrorWithDetails(string stMessage, EventHandler detailsClickHandler, EventArgs detailsClickArgs, string stMessageKey, params object[] messageArguments)
        {
            Error(stMessage);
        }

        public void Warning(string stMessage, string stMessageKey, params object[] messageArguments)
        {
            Warning(stMessage);
        }

        public void Information(string stMessage, string stMessageKey, params object[] messageArguments)
        {
            Information(stMessage);
        }

        public PromptResult Prompt(string stMessage, PromptChoice choice, PromptResult defaultResult, string stMessageKey, params object[] messageArguments)
        {
            return Prompt(stMessage, choice, defaultResult);
        }

        /// <summary>The message box has no details button; the prompt is asked as it is.</summary>
        public PromptResult PromptWithDetails(string stMessage, PromptChoice choice, PromptResult defaultResult, EventHandler detailsClickHandler, EventArgs detailsClickArgs)
        {
            return Prompt(stMessage, choice, defaultResult);
        }

        /// <summary>The message box has no details button; the information is shown as it is.</summary>
        public void InformationWithDetails(string stMessage, EventHandler detailsClickHandler, EventArgs detailsClickArgs)
        {
            Information(stMessage);
        }

        private static DialogResult Show(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, Application.ProductName, buttons, icon);
        }
    }
}

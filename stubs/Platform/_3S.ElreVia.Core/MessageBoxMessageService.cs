// Stand-in for the host platform: the message service of the windowed mode, which shows message boxes over the frame.
using System.Windows.Forms;

namespace _3S.ElreVia.Core
{
    public class MessageBoxMessageService : IMessageService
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
                : choice == PromptChoice.YesNoCancel ? MessageBoxButtons.YesNoCancel
                : MessageBoxButtons.OK;
            switch (Show(stMessage, buttons, MessageBoxIcon.Question))
            {
                case DialogResult.Yes: return PromptResult.Yes;
                case DialogResult.No: return PromptResult.No;
                case DialogResult.Cancel: return PromptResult.Cancel;
                default: return PromptResult.OK;
            }
        }

        private static DialogResult Show(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, Application.ProductName, buttons, icon);
        }
    }
}

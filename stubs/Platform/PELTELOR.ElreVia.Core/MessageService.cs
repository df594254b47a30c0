// Stand-in for the host platform: the message service of a windowed program (message boxes).
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Core
{
    public class MessageService : IMessageService
    {
        public void Error(string stMessage, string stMessageKey)
        {
            MessageBox.Show(stMessage, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void Information(string stMessage, string stMessageKey)
        {
            MessageBox.Show(stMessage, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public PromptResult Prompt(string stMessage, PromptChoice choice, PromptResult defaultResult, string stMessageKey)
        {
            MessageBoxButtons buttons = choice == PromptChoice.OKCancel ? MessageBoxButtons.OKCancel
                : choice == PromptChoice.YesNo ? MessageBoxButtons.YesNo : MessageBoxButtons.YesNoCancel;
            switch (MessageBox.Show(stMessage, System.Windows.Forms.Application.ProductName, buttons, MessageBoxIcon.Question))
            {
                case DialogResult.OK: return PromptResult.OK;
                case DialogResult.Yes: return PromptResult.Yes;
                case DialogResult.No: return PromptResult.No;
                default: return PromptResult.Cancel;
            }
        }
    }
}

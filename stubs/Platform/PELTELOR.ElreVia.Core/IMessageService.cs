// Stand-in for the host platform: the message service that shows errors, information and prompts.
namespace PELTELOR.ElreVia.Core
{
    public interface IMessageService
    {
        void Error(string stMessage, string stMessageKey);

        void Information(string stMessage, string stMessageKey);

        PromptResult Prompt(string stMessage, PromptChoice choice, PromptResult defaultResult, string stMessageKey);
    }

    public enum PromptChoice
    {
        OKCancel,
        YesNo,
        YesNoCancel
    }

    public enum PromptResult
    {
        OK,
        Cancel,
        Yes,
        No
    }
}

// Stand-in for the host platform: the message service that shows errors, warnings and prompts to the user.
using System;

namespace _3S.ElreVia.Core
{
    public enum PromptChoice
    {
        OK,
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

    public interface IMessageService
    {
        void Error(string stMessage);

        void Warning(string stMessage);

        void Information(string stMessage);

        PromptResult Prompt(string stMessage, PromptChoice choice, PromptResult defaultResult);
    }

    public interface IMessageService2 : IMessageService
    {
        void Error(string stMessage, string stMessageKey, params object[] messageArguments);

        void Warning(string stMessage, string stMessageKey, params object[] messageArguments);

        void Information(string stMessage, string stMessageKey, params object[] messageArguments);

        PromptResult Prompt(string stMessage, PromptChoice choice, PromptResult defaultResult, string stMessageKey, params object[] messageArguments);
    }

    public interface IMessageService3 : IMessageService2
    {
        PromptResult Prompt(string stMessage, PromptChoice choice, PromptResult defaultResult, string stStoreResultText, string stStoredResultKey);

        void ResetStoredResult(string stStoredResultKey);
    }

    public interface IMessageService4 : IMessageService3
    {
        int MultipleChoicePrompt(string stMessage, string[] options, int nInitialSelection, bool bCancellable, string stMessageKey, params object[] messageArguments);
    }

    public interface IMessageService5 : IMessageService4
    {
        void ErrorWithDetails(string stMessage, EventHandler detailsClickHandler, EventArgs detailsClickArgs);

        void ErrorWithDetails(string stMessage, EventHandler detailsClickHandler, EventArgs detailsClickArgs, string stMessageKey, params object[] messageArguments);

        void WarningWithDetails(string stMessage, EventHandler detailsClickHandler, EventArgs detailsClickArgs);

        void InformationWithDetails(string stMessage, EventHandler detailsClickHandler, EventArgs detailsClickArgs);
    }
}

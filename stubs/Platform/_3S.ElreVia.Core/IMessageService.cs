// Stand-in for the host platform: the message service that shows message boxes and prompts
// (versions 1 to 5 of the interface; the later versions add nothing the parts call).
using System;

namespace _3S.ElreVia.Core
{
    public interface IMessageService
    {
        void Error(string stMessage);

        void Error(string stMessage, string stMessageKey, params object[] messageArguments);

        void ErrorWithDetails(string stMessage, EventHandler detailsClickHandler, EventArgs detailsClickArgs);

        void Warning(string stMessage);

        void Warning(string stMessage, string stMessageKey, params object[] messageArguments);

        void Information(string stMessage);

        void Information(string stMessage, string stMessageKey, params object[] messageArguments);

        PromptResult Prompt(string stMessage, PromptChoice choice, PromptResult defaultResult);

        PromptResult Prompt(string stMessage, PromptChoice choice, PromptResult defaultResult, string stMessageKey, params object[] messageArguments);
    }

    public interface IMessageService2 : IMessageService
    {
    }

    public interface IMessageService3 : IMessageService2
    {
    }

    public interface IMessageService4 : IMessageService3
    {
    }

    public interface IMessageService5 : IMessageService4
    {
        void ErrorWithDetails(string stMessage, EventHandler detailsClickHandler, EventArgs detailsClickArgs, string stMessageKey, params object[] messageArguments);

        /// <summary>A prompt with a button that calls the handler to show details.</summary>
        PromptResult PromptWithDetails(string stMessage, PromptChoice choice, PromptResult defaultResult, EventHandler detailsClickHandler, EventArgs detailsClickArgs);

        /// <summary>An information with a button that calls the handler to show details.</summary>
        void InformationWithDetails(string stMessage, EventHandler detailsClickHandler, EventArgs detailsClickArgs);
    }
}

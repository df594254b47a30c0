// Stand-in for the host platform: the message service parts ask for by injection: the engine's message service, whichever is set.
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core
{
    [TypeGuid("{0d6b3c55-41e9-4d8e-9a0c-7a3f5e2b9c11}")]
    [SystemInterface("_3S.ElreVia.Core.IMessageServiceWithKeys")]
    public class MessageServiceWithKeys : IMessageServiceWithKeys
    {
        private static IMessageService Engine => ComponentManager.Singleton.GetSystemInstance<IEngine>().MessageService;

        public void Error(string stMessage) => Engine.Error(stMessage);

        public void Error(string stMessage, string stMessageKey, params object[] messageArguments) => Engine.Error(stMessage, stMessageKey, messageArguments);

        public void ErrorWithDetails(string stMessage, EventHandler detailsClickHandler, EventArgs detailsClickArgs) => Engine.ErrorWithDetails(stMessage, detailsClickHandler, detailsClickArgs);

        public void Warning(string stMessage) => Engine.Warning(stMessage);

        public void Warning(string stMessage, string stMessageKey, params object[] messageArguments) => Engine.Warning(stMessage, stMessageKey, messageArguments);

        public void Information(string stMessage) => Engine.Information(stMessage);

        public void Information(string stMessage, string stMessageKey, params object[] messageArguments) => Engine.Information(stMessage, stMessageKey, messageArguments);

        public PromptResult Prompt(string stMessage, PromptChoice choice, PromptResult defaultResult) => Engine.Prompt(stMessage, choice, defaultResult);

        public PromptResult Prompt(string stMessage, PromptChoice choice, PromptResult defaultResult, string stMessageKey, params object[] messageArguments) =>
            Engine.Prompt(stMessage, choice, defaultResult, stMessageKey, messageArguments);
    }
}

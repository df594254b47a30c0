// Stand-in for the host platform: the keyed message service; it hands the messages to the engine's message service.
namespace PELTELOR.ElreVia.Core
{
    public class MessageServiceWithKeys : IMessageServiceWithKeys
    {
        public void Warning(string stMessage, string stMessageKey, params object[] arguments)
        {
            SystemInstances.MessageService?.Information(stMessage, stMessageKey);
        }

        public void Error(string stMessage, string stMessageKey, params object[] arguments)
        {
            SystemInstances.MessageService?.Error(stMessage, stMessageKey);
        }

        /// <summary>Without a message service the default answer stands.</summary>
        public PromptResult Prompt(string stMessage, PromptChoice choice, PromptResult defaultResult, string stMessageKey)
        {
            return SystemInstances.MessageService == null ? defaultResult : SystemInstances.MessageService.Prompt(stMessage, choice, defaultResult, stMessageKey);
        }

        public void Information(string stMessage, string stMessageKey, params object[] arguments)
        {
            SystemInstances.MessageService?.Information(stMessage, stMessageKey);
        }
    }
}

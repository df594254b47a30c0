// Stand-in for the host platform: the message service that names each message by a key.
namespace PELTELOR.ElreVia.Core
{
    public interface IMessageServiceWithKeys
    {
        void Warning(string stMessage, string stMessageKey, params object[] arguments);

        void Error(string stMessage, string stMessageKey, params object[] arguments);

        PromptResult Prompt(string stMessage, PromptChoice choice, PromptResult defaultResult, string stMessageKey);

        void Information(string stMessage, string stMessageKey, params object[] arguments);
    }
}
